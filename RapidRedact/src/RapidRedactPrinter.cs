using OCL_Logging;

namespace RapidRedact
{
	/// <summary>
	/// Prints a file to the product's virtual printer, whose pages go to the Document Manager's
	/// printer job. The printer is a device driver that is not installed here, so printing to it is
	/// not available and callers take their fallback.
	/// </summary>
	public static class RapidRedactPrinter
	{
		public static bool TryPrint(string filePath)
		{
			Log.Warning(string.Format("Cannot print {0}: printing to the {1} printer is not available", filePath, Settings.ProductName), 1);
			return false;
		}
	}
}
