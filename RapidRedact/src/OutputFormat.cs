namespace RapidRedact
{
	/// <summary>
	/// The file type of an output sent to a default folder.
	/// </summary>
	public enum OutputFormat
	{
		Pdf,
		Tiff
	}
}
