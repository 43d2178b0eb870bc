namespace RapidRedact
{
	/// <summary>
	/// The audit copy: the document with its redactions shown but not applied.
	/// </summary>
	public class AuditCopy : DocumentOutputItem, IOutputItem
	{
		public AuditCopy(DestinationType type) : base(type)
		{
		}

		protected override string Prefix => Settings.UseCustomFileNamePrefixes ? Settings.CustomAuditFileNamePrefix : "A - ";

		protected override string BaseStickyName => "Audit";

		protected override string DefaultFolderPath => Settings.DefaultFoldersAuditCopyFolderPath;
	}
}
