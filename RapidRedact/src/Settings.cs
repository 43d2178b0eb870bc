/*
 * Exposes each user setting as a static property. Its getter reads a string value from the
 * registry key at KeyPath and parses it, and its setter turns the value into invariant text and
 * writes it. All reads go through GetString, which gives the caller's default when the key or
 * value is missing or is not a string. GetBool, GetInt, GetEnum and GetColour also fall back to
 * the default when parsing fails. Writes go through Set, which opens or creates the key on each
 * call and logs the change. The other parts of this partial class share these helpers and
 * AppDataFolder.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.IO;
using Microsoft.Win32;
using OCL_Logging;
using RapidRedactShared;

namespace RapidRedact
{
	/// <summary>
	/// The user's settings, kept in the current user's registry under RapidRedact.RegistryRoot. A
	/// value that is not stored gives its default. Each setting is saved when it is assigned.
	/// </summary>
	public static partial class Settings
	{
		/// <summary>
		/// Enum settings are stored by member name and read back by name through GetEnum. Renaming
		/// or removing a member makes an already stored name fail to parse, so the property's
		/// default is used.
		/// </summary>
		public enum AddColoursActions { Prompt, AddColours, UseNearestExisting, Dither }
		public enum LossyCompressActions { Prompt, Compress, Uncompressed }
		public enum BracketTypes { AngleBrackets, CurlyBrackets, Parentheses, SquareBrackets }
		public enum ExemptionCodeActions { NoAction, Menu, LastUsed, Fixed, Dialog }
		/// <summary>
		/// ComSdk (also called Connect) reaches Content Manager through the engine's TRIM connection.
		/// </summary>
		public enum ContentManagerConnectionType { ComSdk, Connect = ComSdk, NetSdk, ServiceApi }

		/// <summary>
		/// NoOcr keeps the text the document has; AnySource OCRs every page, PDF working files too.
		/// </summary>
		public enum OcrLevels { NoOcr, Off = NoOcr, OcrBlankPages, OcrAllPages, AnySource = OcrAllPages }

		/// <summary>
		/// OpenPDFs turns a PDF into an image working file; the other names open it as a PDF working file.
		/// </summary>
		public enum PDFFileOpenTypes { OpenPDFs, OpenWORKING_PDFs, Light = OpenWORKING_PDFs, Full = OpenWORKING_PDFs, PDFWorkingFile = OpenWORKING_PDFs }

		/// <summary>
		/// Exemption codes drawn on redactions.
		/// </summary>
		public class ExCodePreferences
		{
			/// <summary>
			/// ExCodePrefs builds a new Font on every read, whether or not a font is stored.
			/// </summary>
			public Font Font { get; set; }
			public Color FontColour { get; set; }
			public Color BorderColour { get; set; }
			/// <summary>
			/// Derived from Font each time and never stored on its own; reading it needs Font to be
			/// set.
			/// </summary>
			public float FontPointSize => Font.SizeInPoints;
			public bool RotateWithImage { get; set; }
		}

		/// <summary>
		/// The line from an exemption code to its redaction.
		/// </summary>
		public class ExCodeLinePreferences
		{
			public Color Colour { get; set; }
		}

		/// <summary>
		/// Every value read by GetString or written by Set lives directly under this subkey of
		/// HKEY_CURRENT_USER.
		/// </summary>
		private static readonly string KeyPath = RapidRedact.RegistryRoot + @"\Settings";
		/// <summary>
		/// The per-user local application data folder. ReportDataFolderPath defaults to a folder
		/// beneath it, and other parts of the class keep files there too.
		/// </summary>
		private static readonly string AppDataFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "RapidRedact");
		/// <summary>
		/// Read once, when the type is initialised. It must stay below KeyPath in this file,
		/// because static initialisers run in textual order and GetRegistryLightTheme reads the
		/// registry through KeyPath.
		/// </summary>
		private static readonly bool StartupLightTheme = GetRegistryLightTheme();

		public static string ProductName => RapidRedact.ProductName;
		public static string TrapezePreferencesRoot => RapidRedact.RegistryRoot + @"\Trapeze";
		public static string DefaultTiffFileExtension => ".tif";
		/// <summary>
		/// Also the default for WatermarkText, and it is the text used under a trial licence
		/// whatever AddWatermark says.
		/// </summary>
		public static string DefaultWatermarkText => "DRAFT";
		public static string DefaultTemplatesFolder => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), "RapidRedact Templates");
		/// <summary>
		/// Each read creates the folder if it is absent and returns its full path. A stored path
		/// replaces the default under AppDataFolder.
		/// </summary>
		public static string ReportDataFolderPath => Directory.CreateDirectory(GetString(nameof(ReportDataFolderPath), Path.Combine(AppDataFolder, "Reporting Data"))).FullName;

		/// <summary>
		/// Aliased enum members, such as OcrLevels.AnySource and OcrAllPages, share one value.
		/// Whichever name is written, GetEnum parses it to the same value.
		/// </summary>
		public static AddColoursActions AddColoursAction { get => GetEnum(nameof(AddColoursAction), AddColoursActions.Prompt); set => Set(nameof(AddColoursAction), value); }
		public static LossyCompressActions LossyCompressAction { get => GetEnum(nameof(LossyCompressAction), LossyCompressActions.Prompt); set => Set(nameof(LossyCompressAction), value); }
		public static ExemptionCodeActions ExemptionCodeAction { get => GetEnum(nameof(ExemptionCodeAction), ExemptionCodeActions.Menu); set => Set(nameof(ExemptionCodeAction), value); }
		public static OcrLevels OcrLevel { get => GetEnum(nameof(OcrLevel), OcrLevels.OcrBlankPages); set => Set(nameof(OcrLevel), value); }
		public static PDFFileOpenTypes PDFFileOpenType { get => GetEnum(nameof(PDFFileOpenType), PDFFileOpenTypes.OpenWORKING_PDFs); set => Set(nameof(PDFFileOpenType), value); }
		public static ContentManagerConnectionType ContentManagerConnection { get => GetEnum(nameof(ContentManagerConnection), ContentManagerConnectionType.NetSdk); set => Set(nameof(ContentManagerConnection), value); }
		public static NORDALIN_UI.AuthMethod EcmAuthMethod { get => GetEnum(nameof(EcmAuthMethod), NORDALIN_UI.AuthMethod.None); set => Set(nameof(EcmAuthMethod), value); }
		public static LogLevels LoggingLevel => GetEnum(nameof(LoggingLevel), LogLevels.Info);
		public static OutputFormat DefaultFoldersRedactedOutputFileType { get => GetEnum(nameof(DefaultFoldersRedactedOutputFileType), OutputFormat.Pdf); set => Set(nameof(DefaultFoldersRedactedOutputFileType), value); }
		public static OutputFormat DefaultFoldersAuditCopyFileType { get => GetEnum(nameof(DefaultFoldersAuditCopyFileType), OutputFormat.Pdf); set => Set(nameof(DefaultFoldersAuditCopyFileType), value); }
		/// <summary>
		/// Derived from the output type on every read and not stored separately.
		/// </summary>
		public static DocumentFormats DefaultFoldersRedactedFileFormat => ToDocumentFormat(DefaultFoldersRedactedOutputFileType);
		public static DocumentFormats DefaultFoldersAuditFileFormat => ToDocumentFormat(DefaultFoldersAuditCopyFileType);
		public static FontStyle TextRedactionFontStyle { get => GetEnum(nameof(TextRedactionFontStyle), FontStyle.Regular); set => Set(nameof(TextRedactionFontStyle), value); }

		public static bool AddPageNumbers { get => GetBool(nameof(AddPageNumbers), false); set => Set(nameof(AddPageNumbers), value); }
		public static bool AddWatermark { get => GetBool(nameof(AddWatermark), false); set => Set(nameof(AddWatermark), value); }
		/// <summary>
		/// Getter-only settings are read from the registry with a default, and this class never
		/// writes them. OpenReport is the one exception, since DeleteOpenReport clears it.
		/// </summary>
		public static bool AllowPersonalStamps => GetBool(nameof(AllowPersonalStamps), true);
		public static bool BackgroundOCR => GetBool(nameof(BackgroundOCR), true);
		public static bool BatchLoadPages => GetBool(nameof(BatchLoadPages), true);
		public static bool BatchLoadProgressBar => GetBool(nameof(BatchLoadProgressBar), true);
		public static bool DefaultFoldersDeleteInputFiles { get => GetBool(nameof(DefaultFoldersDeleteInputFiles), false); set => Set(nameof(DefaultFoldersDeleteInputFiles), value); }
		public static bool DefaultFoldersEnabled { get => GetBool(nameof(DefaultFoldersEnabled), false); set => Set(nameof(DefaultFoldersEnabled), value); }
		public static bool DefaultFoldersMakeAuditCopy { get => GetBool(nameof(DefaultFoldersMakeAuditCopy), false); set => Set(nameof(DefaultFoldersMakeAuditCopy), value); }
		public static bool DefaultFoldersMakeReport { get => GetBool(nameof(DefaultFoldersMakeReport), false); set => Set(nameof(DefaultFoldersMakeReport), value); }
		public static bool DefaultFoldersMakeWorkingCopy { get => GetBool(nameof(DefaultFoldersMakeWorkingCopy), false); set => Set(nameof(DefaultFoldersMakeWorkingCopy), value); }
		public static bool DisableTrapezeDebugWarnings => GetBool(nameof(DisableTrapezeDebugWarnings), true);
		public static bool DitherPdfDocument { get => GetBool(nameof(DitherPdfDocument), false); set => Set(nameof(DitherPdfDocument), value); }
		public static bool EcmUseRenditionIfExists => GetBool(nameof(EcmUseRenditionIfExists), false);
		public static bool Experimental => GetBool(nameof(Experimental), false);
		public static bool FixedExCodesShowLines { get => GetBool(nameof(FixedExCodesShowLines), false); set => Set(nameof(FixedExCodesShowLines), value); }
		public static bool HighVolumeProjects => GetBool(nameof(HighVolumeProjects), false);
		public static bool MouseWheelContinuousePaging { get => GetBool(nameof(MouseWheelContinuousePaging), false); set => Set(nameof(MouseWheelContinuousePaging), value); }
		public static bool MouseWheelZooms => GetBool(nameof(MouseWheelZooms), false);
		public static bool OpenReport => GetBool(nameof(OpenReport), false);
		public static bool PDFWorkingFileFeature => GetBool(nameof(PDFWorkingFileFeature), true);
		public static bool QuickStartNextDocument => GetBool(nameof(QuickStartNextDocument), false);
		public static bool RememberImageTool => GetBool(nameof(RememberImageTool), true);
		public static bool RememberWindowPositions => GetBool(nameof(RememberWindowPositions), true);
		public static bool RemoveExemptionCodesFromRedactedOutput { get => GetBool(nameof(RemoveExemptionCodesFromRedactedOutput), false); set => Set(nameof(RemoveExemptionCodesFromRedactedOutput), value); }
		public static bool RemoveRedactedPages { get => GetBool(nameof(RemoveRedactedPages), false); set => Set(nameof(RemoveRedactedPages), value); }
		public static bool RetainOcrText { get => GetBool(nameof(RetainOcrText), true); set => Set(nameof(RetainOcrText), value); }
		public static bool RetainPageOcrText { get => GetBool(nameof(RetainPageOcrText), true); set => Set(nameof(RetainPageOcrText), value); }
		public static bool SaveReportingData { get => GetBool(nameof(SaveReportingData), false); set => Set(nameof(SaveReportingData), value); }
		public static bool SelectRedactionOnClick { get => GetBool(nameof(SelectRedactionOnClick), true); set => Set(nameof(SelectRedactionOnClick), value); }
		public static bool ShowAutoRedactionDialog { get => GetBool(nameof(ShowAutoRedactionDialog), true); set => Set(nameof(ShowAutoRedactionDialog), value); }
		public static bool ShowNonTextAreas { get => GetBool(nameof(ShowNonTextAreas), false); set => Set(nameof(ShowNonTextAreas), value); }
		public static bool ShowOpenDialogAfterRedaction { get => GetBool(nameof(ShowOpenDialogAfterRedaction), false); set => Set(nameof(ShowOpenDialogAfterRedaction), value); }
		public static bool SkipFinalizationScreen { get => GetBool(nameof(SkipFinalizationScreen), false); set => Set(nameof(SkipFinalizationScreen), value); }
		/// <summary>
		/// True only when a non-empty folder path is stored; the default "" gives false.
		/// </summary>
		public static bool TemplateFolderIsSet => TemplateFolderPath.Length > 0;
		public static bool TextRedactionRotateWithImage { get => GetBool(nameof(TextRedactionRotateWithImage), true); set => Set(nameof(TextRedactionRotateWithImage), value); }
		public static bool ThumbnailsInOutput { get => GetBool(nameof(ThumbnailsInOutput), true); set => Set(nameof(ThumbnailsInOutput), value); }
		public static bool TrySetForegroundWindowOnJobComplete { get => GetBool(nameof(TrySetForegroundWindowOnJobComplete), true); set => Set(nameof(TrySetForegroundWindowOnJobComplete), value); }
		public static bool UseCustomFileNamePrefixes { get => GetBool(nameof(UseCustomFileNamePrefixes), false); set => Set(nameof(UseCustomFileNamePrefixes), value); }
		public static bool UseRedactionMixColour { get => GetBool(nameof(UseRedactionMixColour), false); set => Set(nameof(UseRedactionMixColour), value); }
		public static bool ZoomEveryPage { get => GetBool(nameof(ZoomEveryPage), false); set => Set(nameof(ZoomEveryPage), value); }

		/// <summary>
		/// The theme this process started with; a change is applied when a program next starts.
		/// </summary>
		public static bool LightTheme { get => StartupLightTheme; set => Set(nameof(LightTheme), value); }

		public static int BatchLoadSize => GetInt(nameof(BatchLoadSize), 0);
		public static int BatchLoadStart => GetInt(nameof(BatchLoadStart), 20);
		public static int ContentManagerDatabasePort { get => GetInt(nameof(ContentManagerDatabasePort), 0); set => Set(nameof(ContentManagerDatabasePort), value); }
		public static int OcrPadding { get => GetInt(nameof(OcrPadding), 2); set => Set(nameof(OcrPadding), value); }
		public static int TextRedactionFontSize { get => GetInt(nameof(TextRedactionFontSize), 12); set => Set(nameof(TextRedactionFontSize), value); }
		public static int TextRedactionRotation { get => GetInt(nameof(TextRedactionRotation), 0); set => Set(nameof(TextRedactionRotation), value); }
		/// <summary>
		/// Kept as invariant text, so 125.5 is stored as "125.5" whatever the user's decimal
		/// separator. This getter uses float.Parse rather than a TryParse helper, so stored text
		/// that does not parse throws instead of giving 100.
		/// </summary>
		public static float ZoomFactor { get => float.Parse(GetString(nameof(ZoomFactor), "100"), CultureInfo.InvariantCulture); set => Set(nameof(ZoomFactor), value.ToString(CultureInfo.InvariantCulture)); }

		public static string ContentManagerDatabaseId { get => GetString(nameof(ContentManagerDatabaseId), ""); set => Set(nameof(ContentManagerDatabaseId), value); }
		public static string ContentManagerDatabaseServer { get => GetString(nameof(ContentManagerDatabaseServer), ""); set => Set(nameof(ContentManagerDatabaseServer), value); }
		public static string CustomAuditFileNamePrefix { get => GetString(nameof(CustomAuditFileNamePrefix), "Audit Copy - "); set => Set(nameof(CustomAuditFileNamePrefix), value); }
		public static string CustomRedactedFileNamePrefix { get => GetString(nameof(CustomRedactedFileNamePrefix), "Redacted - "); set => Set(nameof(CustomRedactedFileNamePrefix), value); }
		public static string CustomReportFileNamePrefix => GetString(nameof(CustomReportFileNamePrefix), "Report - ");
		public static string CustomWorkingFileNamePrefix { get => GetString(nameof(CustomWorkingFileNamePrefix), "Working Copy - "); set => Set(nameof(CustomWorkingFileNamePrefix), value); }
		public static string DefaultFoldersAuditCopyFolderPath { get => GetString(nameof(DefaultFoldersAuditCopyFolderPath), ""); set => Set(nameof(DefaultFoldersAuditCopyFolderPath), value); }
		public static string DefaultFoldersInputFolderPath { get => GetString(nameof(DefaultFoldersInputFolderPath), ""); set => Set(nameof(DefaultFoldersInputFolderPath), value); }
		public static string DefaultFoldersRedactedOutputFolderPath { get => GetString(nameof(DefaultFoldersRedactedOutputFolderPath), ""); set => Set(nameof(DefaultFoldersRedactedOutputFolderPath), value); }
		public static string DefaultFoldersReportFolderPath { get => GetString(nameof(DefaultFoldersReportFolderPath), ""); set => Set(nameof(DefaultFoldersReportFolderPath), value); }
		public static string DefaultFoldersReportFormatCode { get => GetString(nameof(DefaultFoldersReportFormatCode), "html"); set => Set(nameof(DefaultFoldersReportFormatCode), value); }
		public static string DefaultFoldersReportTypeCode { get => GetString(nameof(DefaultFoldersReportTypeCode), "summary"); set => Set(nameof(DefaultFoldersReportTypeCode), value); }
		public static string DefaultFoldersWorkingCopyFolderPath { get => GetString(nameof(DefaultFoldersWorkingCopyFolderPath), ""); set => Set(nameof(DefaultFoldersWorkingCopyFolderPath), value); }
		public static string EcmRedactClientId => GetString(nameof(EcmRedactClientId), "redact-client");
		public static string EcmRenditionFileType => GetString(nameof(EcmRenditionFileType), "pdf");
		public static string EcmRenditionFormat => GetString(nameof(EcmRenditionFormat), "pdf");
		public static string EcmServerUrl { get => GetString(nameof(EcmServerUrl), ""); set => Set(nameof(EcmServerUrl), value); }
		public static string EcmUsername { get => GetString(nameof(EcmUsername), ""); set => Set(nameof(EcmUsername), value); }
		public static string FloatingToolbarLocation => GetString(nameof(FloatingToolbarLocation), "bottom");
		public static string RedactedPageText { get => GetString(nameof(RedactedPageText), "Page Redacted"); set => Set(nameof(RedactedPageText), value); }
		public static string RedactLanguageLocaleCode { get => GetString(nameof(RedactLanguageLocaleCode), "Default"); set => Set(nameof(RedactLanguageLocaleCode), value); }
		/// <summary>
		/// The default is null rather than "", so callers can tell an absent path from an empty
		/// one.
		/// </summary>
		public static string SharedStampsFilePath => GetString(nameof(SharedStampsFilePath), null);
		public static string TemplateFolderPath { get => GetString(nameof(TemplateFolderPath), ""); set => Set(nameof(TemplateFolderPath), value); }
		public static string TextRedactionFontName { get => GetString(nameof(TextRedactionFontName), "Arial"); set => Set(nameof(TextRedactionFontName), value); }
		public static string WatermarkText { get => GetString(nameof(WatermarkText), DefaultWatermarkText); set => Set(nameof(WatermarkText), value); }

		public static ExCodePreferences ExCodePrefs
		{
			// Each read builds a new object from four registry values. Changing the returned
			// object saves nothing until it is assigned back.
			get => new ExCodePreferences
			{
				Font = GetFont("ExCodeFont", new Font("Arial", 10f, FontStyle.Bold)),
				FontColour = GetColour("ExCodeFontColour", Color.Red),
				BorderColour = GetColour("ExCodeBorderColour", Color.Red),
				RotateWithImage = GetBool("ExCodeRotateWithImage", true)
			};
			set
			{
				// The font is stored as FontConverter's invariant string, which GetFont converts
				// back. The colours are stored as ARGB integers. Each Set is a separate registry
				// write and log entry.
				Set("ExCodeFont", new FontConverter().ConvertToInvariantString(value.Font));
				Set("ExCodeFontColour", value.FontColour.ToArgb());
				Set("ExCodeBorderColour", value.BorderColour.ToArgb());
				Set("ExCodeRotateWithImage", value.RotateWithImage);
			}
		}

		public static ExCodeLinePreferences ExCodeLinePrefs
		{
			get => new ExCodeLinePreferences { Colour = GetColour("ExCodeLineColour", Color.Red) };
			set => Set("ExCodeLineColour", value.Colour.ToArgb());
		}

		/// <summary>
		/// Reads the stored theme now, not the one this process started with.
		/// </summary>
		public static bool GetRegistryLightTheme() => GetBool(nameof(LightTheme), false);

		/// <summary>
		/// Passing null makes Set delete the value, so OpenReport returns to its default of false.
		/// </summary>
		public static void DeleteOpenReport() => Set(nameof(OpenReport), null);

		/// <summary>
		/// Forgets how the user chose to show each RGB TIFF page with JFIF compression.
		/// </summary>
		public static void ClearRgbTiffJfifValues()
		{
			// Works under TrapezePreferencesRoot, not KeyPath. The false argument makes a missing
			// subkey a no-op rather than an exception.
			Registry.CurrentUser.DeleteSubKeyTree(TrapezePreferencesRoot + @"\RGB TIFF JFIF", false);
		}

		/// <summary>
		/// Only Tiff maps to Tiff; every other OutputFormat gives Pdf.
		/// </summary>
		private static DocumentFormats ToDocumentFormat(OutputFormat format) => format == OutputFormat.Tiff ? DocumentFormats.Tiff : DocumentFormats.Pdf;

		private static string GetString(string name, string defaultValue)
		{
			// OpenSubKey opens the key read-only and gives null when it does not exist. In that
			// case the null-conditional call yields null and the default is returned.
			using (var key = Registry.CurrentUser.OpenSubKey(KeyPath))
			{
				// A value stored with another registry type, such as a DWORD, is not a string. The
				// as cast then gives null, so the default is used.
				return key?.GetValue(name) as string ?? defaultValue;
			}
		}

		/// <summary>
		/// bool.TryParse accepts "True" or "False" in any case, which matches what Set writes
		/// through Convert.ToString. Null or other text gives the default.
		/// </summary>
		private static bool GetBool(string name, bool defaultValue) => bool.TryParse(GetString(name, null), out bool value) ? value : defaultValue;

		/// <summary>
		/// Parses with the invariant culture and allows surrounding spaces and a leading sign. A
		/// number outside the int range fails to parse and gives the default.
		/// </summary>
		private static int GetInt(string name, int defaultValue) => int.TryParse(GetString(name, null), NumberStyles.Integer, CultureInfo.InvariantCulture, out int value) ? value : defaultValue;

		/// <summary>
		/// Enum.TryParse is case-sensitive here. It also accepts a numeric string, even one that
		/// matches no member, so "7" would parse to the value 7.
		/// </summary>
		private static T GetEnum<T>(string name, T defaultValue) where T : struct => Enum.TryParse(GetString(name, null), out T value) ? value : defaultValue;

		/// <summary>
		/// The default goes through GetInt as an ARGB integer. Color.FromArgb gives an unnamed
		/// colour, so a value read back equals Color.Red by ToArgb but not by Color's own equality,
		/// which also compares names.
		/// </summary>
		private static Color GetColour(string name, Color defaultValue) => Color.FromArgb(GetInt(name, defaultValue.ToArgb()));

		private static Font GetFont(string name, Font defaultValue)
		{
			var text = GetString(name, null);
			// No stored text gives the default Font; stored text is converted with FontConverter's
			// invariant parsing.
			return text == null ? defaultValue : (Font)new FontConverter().ConvertFromInvariantString(text);
		}

		/// <summary>
		/// Stores the value as invariant text; null removes it, so its default applies again.
		/// </summary>
		private static void Set(string name, object value)
		{
			// CreateSubKey opens the key for writing, creating it and its parents if needed; the
			// key is disposed after the single write.
			using (var key = Registry.CurrentUser.CreateSubKey(KeyPath))
			{
				if (value == null)
				{
					// The false argument makes deleting an absent value a no-op.
					key.DeleteValue(name, false);
				}
				else
				{
					// Convert.ToString with the invariant culture writes bools as "True" or
					// "False", enums by name and numbers with "." as the decimal point. These are
					// the forms the Get helpers parse.
					key.SetValue(name, Convert.ToString(value, CultureInfo.InvariantCulture));
				}
			}
			// Logged after the write, including when a value is deleted; a null value then formats
			// as empty text.
			Log.Verbose(string.Format("Setting {0} = {1}", name, value), 1);
		}
	}
}
