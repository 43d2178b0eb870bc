using RapidRedactShared;

namespace RapidRedact
{
	/// <summary>
	/// The audit copy: the document with its redactions shown but not applied.
	/// </summary>
	public class AuditCopy : BaseOutputItem, IOutputItem
	{
		public AuditCopy(DestinationType type) : base(type.Medium)
		{
			Format = type.Format;
		}

		public DocumentFormats Format { get; }

		protected override string Prefix => Settings.UseCustomFileNamePrefixes ? Settings.CustomAuditFileNamePrefix : "A - ";

		protected override string FileNameExtension => Format == DocumentFormats.Tiff ? Settings.DefaultTiffFileExtension : ".pdf";

		protected override string BaseStickyName => "Audit";

		public void ToDefaultFolder(string baseFileName)
		{
			SetUseDefaultFolders(MakeUniqueFilePath(Settings.DefaultFoldersAuditCopyFolderPath, baseFileName));
		}
	}
}
