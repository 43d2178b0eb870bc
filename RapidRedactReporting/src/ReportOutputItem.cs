using OCL_Persist;
using OCL_Trapeze;
using RapidRedactShared;
using System;
using System.IO;
using System.Linq;

namespace RapidRedact.Reporting
{
	public class ReportOutputItem : BaseOutputItem, IOutputItem
	{
		public ReportOutputItem(ReportType type, DestinationMedia destination = DestinationMedia.None)
			: base(destination)
		{
			_type = type;
			// Use the default format for the report type unless one is explicitly set.
			this._format = null;
		}


		public ReportType Type
		{
			get
			{
				return _type;
			}
		}


		public ReportFormat Format
		{
			get
			{
				return GetFormat();
			}
			
			set
			{
				_format = value;
			}
		}
		

		/// <summary>
		/// Gets the default file format for this item.
		/// </summary>
		/// <returns>The format.</returns>
		public ReportFormat DefaultFormat
		{
			get
			{
				StickyString ext = GetStickyExt(_type);
				// The stored extension is mapped back to a format; an unknown or unsupported
				// extension falls back to the type default.
				return GetFormat(_type, ext.Value);
			}
		}


		protected override string Prefix
		{
			get
			{
				return Settings.UseCustomFileNamePrefixes ? Settings.CustomReportFileNamePrefix : "";
			}
		}


		protected override string FileNameExtension
		{
			get
			{
				return Format.FileExtension;
			}
		}


		public override string Path
		{
			get
			{
				return base.Path;
			}
			
			set
			{
				base.Path = value;
				// The format follows the extension of the new path, for example ".html" selects
				// HTML where the type supports it.
				SetReportFormat(value);
			}
		}
		
		
		protected override String BaseStickyName
		{
			get
			{
				return "Report";
			}
		}


		public void SetOpenFileDefault(bool defaultValue)
		{
			GetStickyOpenFile(Settings.OpenReport).Value = defaultValue;
			// The per-item sticky value replaces the old setting, which is then deleted.
			Settings.DeleteOpenReport();
		}


		public override void SetDefaultFolder(string filePath)
		{
			base.SetDefaultFolder(filePath);
			// Choosing a folder also records the extension the user picked, so it becomes the next
			// default format.
			SetDefaultFormat(filePath);
		}


		public void ToDefaultFolder(string baseFileName)
		{
			base.SetUseDefaultFolders(GetDefaultFolderFilePath(baseFileName));
		}

		
		public bool GetDefaultOpenFile()
		{
			return GetStickyOpenFile(Settings.OpenReport).Value;
		}



		/// <summary>
		/// Sets the format from a file path.
		/// </summary>
		/// <param name="filePath">Path to file.</param>
		private void SetReportFormat(string filePath)
		{
			string fileExt = System.IO.Path.GetExtension(filePath);
			_format = GetFormat(_type, fileExt);
		}
		
		
		/// <summary>
		/// Gets the format, or sets it to the default for the report type if not set.
		/// </summary>
		private ReportFormat GetFormat()
		{
			// A format not offered by this report type is ignored, and the type default is used
			// instead.
			foreach (ReportFormat format in _type.Formats)
			{
				if (format == _format)
				{
					return format;
				}
			}
			
			return _type.DefaultFormat;
		}


		/// <summary>
		/// Sets the format that will next be taken by default from a file path.
		/// </summary>
		/// <param name="filePath">Path to file.</param>
		private void SetDefaultFormat(string filePath)
		{
			StickyString pref = GetStickyExt(_type);
			string fileExt = System.IO.Path.GetExtension(filePath);
			pref.Value = fileExt;
		}
		

		/// <summary>
		/// Gets the sticky preference that holds a user's preference for the extension to use.
		/// </summary>
		/// <param name="type">The report type to get the sticky preference for.</param>
		/// <returns>The preference.</returns>
		private static StickyString GetStickyExt(ReportType type)
		{
			ReportFormat defaultFormat = type.DefaultFormat;
			// The preference is keyed per report type and starts out as the default format's
			// extension.
			return new StickyString("Report ext " + type.Code, defaultFormat.FileExtension);
		}


		/// <summary>
		/// Gets a format for a file extension.
		/// </summary>
		/// <param name="type">The report type to get the format for.</param>
		/// <param name="fileExt">The file extension.</param>
		private static ReportFormat GetFormat(ReportType type, string fileExt)
		{
			foreach (ReportFormat format in type.Formats)
			{
				// The comparison ignores case, so ".CSV" matches Csv.
				if (String.Compare(format.FileExtension, fileExt, StringComparison.OrdinalIgnoreCase) == 0)
				{
					return format;
				}
			}

			return type.DefaultFormat;
		}
		
		
		/// <summary>
		/// Get the file path to use for the default report folder.
		/// </summary>
		/// <param name="baseFileName">A representative file name, e.g. the name of the document being redacted.</param>
		/// <returns>The path, guaranteed to be unique.</returns>
		private string GetDefaultFolderFilePath(string baseFileName)
		{
			string folder = Settings.DefaultFoldersReportFolderPath;
			string fileName = MakeFileName(baseFileName);
			// A unique path is created on disk and then deleted, so that only the name is
			// reserved.
			String path = FileHelper.CreateUniqueFilePath(folder, fileName);
			FileHelper.DeleteFile(path);
			return path;
		}
		
		
		/// <summary>
		/// The report type of this item.
		/// </summary>
		private readonly ReportType _type;

		/// <summary>
		/// The format of this item.
		/// </summary>
		private ReportFormat _format;
	}
}
