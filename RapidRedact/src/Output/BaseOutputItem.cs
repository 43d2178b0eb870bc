using System;
using OCL_Persist;
using RapidRedactShared;

namespace RapidRedact
{
	/// <summary>
	/// What the output items share: file naming from a prefix and extension, and the folder and
	/// open-after choice remembered per kind of item (BaseStickyName).
	/// </summary>
	public abstract class BaseOutputItem
	{
		private bool? _openFile;

		protected BaseOutputItem(DestinationMedia medium)
		{
			Medium = medium;
		}

		protected abstract string Prefix { get; }

		protected abstract string FileNameExtension { get; }

		protected abstract string BaseStickyName { get; }

		public DestinationMedia Medium { get; }

		public virtual string Path { get; set; }

		/// <summary>
		/// Until set, the remembered choice for this kind of item.
		/// </summary>
		public bool OpenFile
		{
			get => _openFile ?? GetStickyOpenFile(false).Value;
			set => _openFile = value;
		}

		public bool SaveBesideOriginal { get; set; }

		/// <summary>
		/// A PDF or TIFF format gives its own extension; any other gives the item's extension.
		/// </summary>
		public string MakeFileName(string baseFileName, DocumentFormats format = DocumentFormats.DontCare)
		{
			var ext = format == DocumentFormats.Pdf ? ".pdf" : format == DocumentFormats.Tiff ? Settings.DefaultTiffFileExtension : FileNameExtension;
			return Prefix + baseFileName + ext;
		}

		/// <summary>
		/// In the folder given, or else in the folder last chosen for this kind of item.
		/// </summary>
		public string GetDefaultFilePath(string baseFileName, string folder)
		{
			return System.IO.Path.Combine(folder ?? GetStickyFolder().Value, MakeFileName(baseFileName));
		}

		/// <summary>
		/// Remembers the folder of the file path for this kind of item.
		/// </summary>
		public virtual void SetDefaultFolder(string filePath)
		{
			GetStickyFolder().Value = System.IO.Path.GetDirectoryName(filePath);
		}

		public void SetOpenFileDefault(bool defaultValue)
		{
			GetStickyOpenFile(defaultValue).Value = defaultValue;
		}

		public bool GetDefaultOpenFile()
		{
			return GetStickyOpenFile(false).Value;
		}

		protected void SetUseDefaultFolders(string filePath)
		{
			Path = filePath;
		}

		protected StickyBool GetStickyOpenFile(bool defaultValue)
		{
			return new StickyBool(BaseStickyName + " open file", defaultValue);
		}

		/// <summary>
		/// A unique path in the folder; the file made to reserve the name is deleted again.
		/// </summary>
		protected string MakeUniqueFilePath(string folder, string baseFileName)
		{
			var path = FileHelper.CreateUniqueFilePath(folder, MakeFileName(baseFileName));
			FileHelper.DeleteFile(path);
			return path;
		}

		private StickyPath GetStickyFolder()
		{
			return new StickyPath(BaseStickyName + " folder", Environment.SpecialFolder.MyDocuments);
		}
	}
}
