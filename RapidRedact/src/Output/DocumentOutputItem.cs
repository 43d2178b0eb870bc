using RapidRedactShared;

namespace RapidRedact
{
	/// <summary>
	/// An output item that is the document itself (redacted or audit copy), as PDF or TIFF.
	/// </summary>
	public abstract class DocumentOutputItem : BaseOutputItem
	{
		protected DocumentOutputItem(DestinationType type) : base(type.Medium)
		{
			Format = type.Format;
		}

		public DocumentFormats Format { get; }

		protected override string FileNameExtension => Format == DocumentFormats.Tiff ? Settings.DefaultTiffFileExtension : ".pdf";

		protected abstract string DefaultFolderPath { get; }

		public void ToDefaultFolder(string baseFileName)
		{
			SetUseDefaultFolders(MakeUniqueFilePath(DefaultFolderPath, baseFileName));
		}
	}
}
