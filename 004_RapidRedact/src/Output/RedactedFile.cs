using RapidRedactShared;

namespace RapidRedact
{
	/// <summary>
	/// The redacted document.
	/// </summary>
	public class RedactedFile : BaseOutputItem, IOutputItem
	{
		public RedactedFile(DestinationType type) : base(type.Medium)
		{
			Format = type.Format;
		}

		public DocumentFormats Format { get; }

		protected override string Prefix => Settings.UseCustomFileNamePrefixes ? Settings.CustomRedactedFileNamePrefix : "R - ";

		protected override string FileNameExtension => Format == DocumentFormats.Tiff ? Settings.DefaultTiffFileExtension : ".pdf";

		protected override string BaseStickyName => "Redacted";

		public void ToDefaultFolder(string baseFileName)
		{
			SetUseDefaultFolders(MakeUniqueFilePath(Settings.DefaultFoldersRedactedOutputFolderPath, baseFileName));
		}
	}
}
