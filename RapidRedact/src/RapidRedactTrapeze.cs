using OCL_Trapeze;

namespace RapidRedact
{
	/// <summary>
	/// The imaging engine as the product uses it.
	/// </summary>
	public class RapidRedactTrapeze : Trapeze
	{
	}
}
