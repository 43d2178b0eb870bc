/*
 * The redacted document as an output item: its file name prefix, the key under which its folder
 * and open-after choice are remembered, and its default folder.
 */
namespace RapidRedact
{
	/// <summary>
	/// The redacted document.
	/// </summary>
	public class RedactedFile : DocumentOutputItem, IOutputItem
	{
		public RedactedFile(DestinationType type) : base(type)
		{
		}

		protected override string Prefix => Settings.UseCustomFileNamePrefixes ? Settings.CustomRedactedFileNamePrefix : "R - ";

		protected override string BaseStickyName => "Redacted";

		protected override string DefaultFolderPath => Settings.DefaultFoldersRedactedOutputFolderPath;
	}
}
