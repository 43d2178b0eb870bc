using System.IO;
using OCL_Persist;

namespace RapidRedact
{
	/// <summary>
	/// Temporary files of one area of the product, in a folder of its own under the product's
	/// temporary folder.
	/// </summary>
	public class RapidRedactTempFileHelper : TempFileHelper
	{
		public static string RootFolder => Path.Combine(Path.GetTempPath(), RapidRedact.ProductName);

		public RapidRedactTempFileHelper(string area) : base(Path.Combine(RootFolder, area))
		{
		}
	}
}
