using System.Windows.Forms;

namespace RapidRedact
{
	/// <summary>
	/// Gives each of the product's windows the product's look.
	/// </summary>
	public static class CustomisationHelper
	{
		public static void Customise(Form form)
		{
			form.Icon = Properties.Resources.Icon;
		}
	}
}
