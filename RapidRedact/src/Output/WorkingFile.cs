/*
 * The working copy as an output item: the .rxf extension, its own prefix, its remembered folder
 * and open-after choice, and its default folder.
 */
using RapidRedactShared;

namespace RapidRedact
{
	/// <summary>
	/// The working copy, from which redacting can be resumed.
	/// </summary>
	public class WorkingFile : BaseOutputItem, IOutputItem
	{
		public const string Ext = ".rxf";

		public WorkingFile(DestinationMedia medium = DestinationMedia.File) : base(medium)
		{
		}

		protected override string Prefix => Settings.UseCustomFileNamePrefixes ? Settings.CustomWorkingFileNamePrefix : "W - ";

		protected override string FileNameExtension => Ext;

		protected override string BaseStickyName => "Working";

		/// <summary>
		/// Reserves a free name in the configured working-copy folder and makes it the item's Path.
		/// With the default prefix, base name "report" gives "W - report.rxf" when that name is
		/// free.
		/// </summary>
		public void ToDefaultFolder(string baseFileName)
		{
			SetUseDefaultFolders(MakeUniqueFilePath(Settings.DefaultFoldersWorkingCopyFolderPath, baseFileName));
		}
	}
}
