using OCL_Trapeze;

namespace RapidRedact
{
	public enum ProcessingMethod
	{
		Document,
		InPlace,
		Print
	}

	/// <summary>
	/// How a file given to the product is redacted.
	/// </summary>
	public static class Document
	{
		/// <summary>
		/// TIFF and PDF files are opened as documents and working files are redacted in place; any
		/// other file is printed to the product page by page.
		/// </summary>
		public static ProcessingMethod GetProcessingMethod(string filePath, Trapeze trapeze)
		{
			switch (TrapezeFile.GetDocumentType(filePath))
			{
				case DocumentTypes.Tiff:
				case DocumentTypes.Pdf:
					return ProcessingMethod.Document;
				case DocumentTypes.RedactionWorkingFile:
				case DocumentTypes.PdfWorkingFile:
					return ProcessingMethod.InPlace;
				default:
					return ProcessingMethod.Print;
			}
		}
	}
}
