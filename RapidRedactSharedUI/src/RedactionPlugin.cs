using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;

using OCL_Logging;
using OCL_Persist;
using OCL_Trapeze;
using OCL_UI;

using RapidRedact;
using RapidRedact.RedactPageWorkers;
using RapidRedact.Reporting;
using RapidRedact.SearchTargets;


namespace RapidRedactSharedUI
{
	/// <summary>
	/// The back-end functionality for the RapidRedact client and the RapidRedact plug-in for Audit Stream
	/// </summary>
	public class RedactionPlugin : IDisposable
	{

		// Custom commands
		public static CustomCommand ShowNonTextAreasCommand { get; private set; }
		public static CustomCommand SaveWorkingFileCommand { get; private set; }
		public static CustomCommand AutoRedactionsCommand { get; private set; }
		public static CustomCommand ExemptionCodesCommand { get; private set; }
		public static CustomCommand RedactPageCommand { get; private set; }
		public static CustomCommand ToolbarMenuCommand { get; private set; }

		// Properties
		private static readonly Dictionary<int, string> CustomStatusTextByCommandCode = new Dictionary<int, string>();
		private bool _pdfWorkingFilesEnabled = false;
		private bool _backgroundOcrEnabled = false;

		private bool _pageChanging = false;
		private int _preAppendPageCount = 0;
		private bool _preventPageChange = false;
		private RR_PictureAnnotation _watermarkAnnotation = null;
		private WinRect _lastWatermarkRect;
		private string _watermarkFileName = "";
		private bool _suppressWatermark = false;
        private bool finishedDocumentLoad;

        private EventHandler _annotationsChangedEvent;
        private AddPageHandler _progressChangedEvent;
		private ContextMenuHandler _thumbnailsMenuEvent;

		private const string _floatingToolbarName = "Review";
		private readonly TrapezePlugin _trapezePlugin;
		private readonly TrapezePreferences _trapezePreferences;
		private readonly RapidRedact.Notifier _notifier;
		private readonly TempFileHelper _tempFileHelper;


		private string _writableWorkingFilePath = null;


		// Redaction Target operation state data
        private int _savedWorkingFilePageNum = -1;
        private int _generation = 0; // Increment every time the redact targets change.
        private List<RapidRedact.SearchTarget> _searchTargets = new List<RapidRedact.SearchTarget>();
        private List<int> _autoRedactedPages = new List<int>();
        private List<int> _searchedPages = new List<int>();
        private Dictionary<int, List<RR_RectangleRedactionAnnotation>> _pendingAutoRedactions = new Dictionary<int, List<RR_RectangleRedactionAnnotation>>();
        private Dictionary<int, List<RapidRedact.TemplateRedaction>> _pendingFullPageRedactions = new Dictionary<int, List<RapidRedact.TemplateRedaction>>();
        private List<int> _ocrProcessedPages = new List<int>();
		private bool _applyAutoRedactionsOnPageChange = true;


		// OCR Text state data
		private const int MaxCachedOcrTextPages = 6; // Tweak as necessary: this is to protect against out-of-memory problems
		private bool _disposed;

		#region Caching OCR text

		private readonly Dictionary<int, OcrText> _cachedOcrTextByPage = new Dictionary<int, OcrText>();
		private readonly List<int> _mostRecentOcrTextPage = new List<int>(MaxCachedOcrTextPages);
		private string _pageObjectFileName = "_pageobj";

		#endregion

		#region Constructors etc

		static RedactionPlugin()
		{
			ShowNonTextAreasCommand = MakeCustomCommand(Command.CustomCommand1, "showHideNonTextAreas", "Highlight non-text areas");
			SaveWorkingFileCommand = MakeCustomCommand(Command.CustomCommand2, "saveWorkingFileButton", "Save current document as a working file");
			AutoRedactionsCommand = MakeCustomCommand(Command.CustomCommand3, "redactionTargetsDialog", "Change redaction targets or template for this document");
			ExemptionCodesCommand = MakeCustomCommand(Command.CustomCommand4, "exemptionCodeButton", "Edit exemption codes for the selected redaction");
			RedactPageCommand = MakeCustomCommand(Command.CustomCommand5, "redactPage", "Redact this whole page");
			ToolbarMenuCommand = MakeCustomCommand(Command.CustomCommand6, "redactToolbarMenu", "Display menu");
			SetStatusText(Command.UnredactPage, "Un-redact this page");
		}

		/// <summary>
		/// Get whether or not the working file is actually a PDF
		/// </summary>
		public bool IsPDFWorkingFile { get; private set; }

		/// <summary>
		/// Controls the availability of the "Save Working File" command
		/// when there are no pages in the document.
		/// </summary>
		public bool SaveWorkingFileEnabled
		{
			set => _trapezePlugin.Enable(SaveWorkingFileCommand, value);
		}

		/// <summary>
		/// Get the redaction marks annotation writable working file
		/// </summary>
		public string WritableWorkingFilePath => _writableWorkingFilePath;

		/// <summary>
		/// Controls whether or not "Annotation Created" events are suppressed.
		/// </summary>
		public bool SuppressAnnotationCreatedEvents { get; set; } = false;

		/// <summary>
		/// Determine if Save is being called from SaveWorkingCopyOK
		/// </summary>
		public bool Finalising { get; set; } = false;

		/// <summary>
		/// Controls the availability of the "Specify automatic redactions" command for changing search targets.
		/// </summary>
		public bool AutoRedactionsEnabled
		{
			// The command stays disabled unless search targets or templates are licensed.
			set => _trapezePlugin.Enable(AutoRedactionsCommand, (value && !NoAutoRedactionFeaturesLicensed()));
		}

		/// <summary>
		/// Determine if all Auto redaction features have been disabled.
		/// </summary>
		/// <returns></returns>
		public static bool NoAutoRedactionFeaturesLicensed()
		{
			if (RapidRedact.Feature.SearchTargets.Licensed) return false;
			if (RapidRedact.Feature.Templates.Licensed) return false;
			return true;
		}

		/// <summary>
		/// Set the custom name and the status text for a custom command.
		/// </summary>
		/// <param name="command"></param>
		/// <param name="customName"></param>
		/// <param name="statusText"></param>
		/// <returns></returns>
		private static CustomCommand MakeCustomCommand(CustomCommand command, string customName, string statusText)
		{
			command.CustomName = customName;
			SetStatusText(command, statusText);
			return command;
		}

		/// <summary>
		/// Set the status text for a trapeze command.
		/// </summary>
		/// <param name="command"></param>
		/// <param name="statusText"></param>
		private static void SetStatusText(Command command, string statusText)
		{
			// Dictionary.Add throws on a duplicate code, so each command's status text can be
			// registered only once, as the static constructor does.
			CustomStatusTextByCommandCode.Add(command.Code, statusText);
		}

		/// <summary>
		/// Load a new shared stamp file.
		/// </summary>
		/// <param name="notifier"></param>
		private void ReloadStamps(RapidRedact.Notifier notifier)
		{
			try
			{
				var sharedStampFile = RapidRedact.Settings.SharedStampsFilePath;

				if ((null != sharedStampFile) && !File.Exists(sharedStampFile))
				{
					notifier.ShowWarning("Shared Stamps Not Loaded", $"Has the shared stamp file been moved or deleted?\n\n\"{sharedStampFile}\"");
					sharedStampFile = null;
				}
				// Reload
				_trapezePlugin.ReloadStamps(sharedStampFile, RapidRedact.Settings.AllowPersonalStamps);
			}
			catch (Exception ex)
			{
				notifier.ShowWarning("Shared Stamps Not Loaded", ex.Message);
			}
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		public RedactionPlugin(TrapezePlugin plugin, RapidRedact.Notifier notifier, TempFileHelper tempFileHelper)
		{
			// Keep references to important objects we've been passed
			_trapezePlugin = plugin;
			_trapezePreferences = plugin.GetPreferences();
			_notifier = notifier;
			_tempFileHelper = tempFileHelper;

			// Set convert to pdf based on license
			_pdfWorkingFilesEnabled = RapidRedact.Settings.PDFWorkingFileFeature && RapidRedact.Settings.PDFFileOpenType == RapidRedact.Settings.PDFFileOpenTypes.Light;

			// Set background OCR based on license
			_backgroundOcrEnabled = RapidRedact.Settings.BackgroundOCR;

			// Set default
			IsPDFWorkingFile = false;

			// Load common items from user's shared stamp file
			ReloadStamps(notifier);

			// Hook events
			_trapezePlugin.PageChangingEvent += trapezePlugin_PageChanging;
			_trapezePlugin.PageChangedEvent += trapezePlugin_PageChanged;
			_trapezePlugin.PagesDeletedEvent += trapezePlugin_PagesDeleted;
			_trapezePlugin.PagesInsertedEvent += trapezePlugin_PagesInserted;
			_trapezePlugin.AnnotationCreatedEvent += trapezePlugin_AnnotationCreated;
			_trapezePlugin.AnnotationChangedEvent += trapezePlugin_AnnotationChanged;
			_trapezePlugin.CustomCommand1Event += trapezePlugin_ShowHideNonTextAreas;
			_trapezePlugin.CustomCommand5Event += trapezePlugin_RedactPage;
			_trapezePlugin.CommandCompleteEvent += trapezePlugin_CommandCompleted;
			_trapezePlugin.ImageSelectionChangedEvent += trapezePlugin_ImageSelectionChanged;
			_trapezePlugin.AddingAutoExemptionCodesEvent += trapezePlugin_AddingAutoExemptionCodes;
			_trapezePlugin.StatusTextChangingEvent += trapezePlugin_StatusTextChangingEvent;
			_trapezePlugin.ProgressEvent += trapezePlugin_ProgressEvent;
			_trapezePlugin.DocumentClosedEvent += _trapezePlugin_DocumentClosedEvent;
			_trapezePlugin.ContextMenuEvent += trapezePlugin_ContextMenuEvent;
		}

		/// <summary>
		/// Configure the plugin for use by RapidRedact.
		/// </summary>
		public void ConfigureForRapidRedact()
        {
			// Plugin stuff
			_trapezePlugin.Synchronous = true;

			// Highlight colour
			if (RapidRedact.Settings.UseRedactionMixColour)
            {
				_trapezePlugin.RedactionMixColour = RapidRedact.Settings.RedactionMixColour;
			}

			_trapezePlugin.MouseWheelZooms = RapidRedact.Settings.MouseWheelZooms;

			_trapezePlugin.PromptToSaveThumbChanges = false;
			_trapezePlugin.GenerateThumbnails = true;
			_trapezePlugin.ShowThumbnailsProgress = false;
			_trapezePlugin.SaveThumbnailChanges = true;
			_trapezePlugin.OverrideUpdateThumbnails = true;
			_trapezePlugin.RemoveTiffThumbnails = !RapidRedact.Settings.ThumbnailsInOutput;
			_trapezePlugin.RemoveExemptionCodesFromRedactedOutput = RapidRedact.Settings.RemoveExemptionCodesFromRedactedOutput;
			_trapezePlugin.NotificationsEnabled = true;
			_trapezePlugin.ExtPageNotificationsEnabled = true;
			_trapezePlugin.AutoProcessAccelerators = true;
			_trapezePlugin.UserAnnotationsAreRedactions = true;
			_trapezePlugin.MaxExemptionCodeFontSize = 72;
			_trapezePlugin.ExemptionCodeSizeMethod = TrapezePlugin.ExemptionCodeSizeMethods.FontSizeFromRedactionSize;
			_trapezePlugin.ExemptionCodeNotifications = true;
			_trapezePlugin.ProgressNotifications = true;
			_trapezePlugin.AnnotationTimesEnabled = true;
			_trapezePlugin.NewAnnotationGroups = GetManualRedactionGroups();
			_trapezePlugin.DefaultPrintRange = TrapezePlugin.PrintRange.All;
			_trapezePlugin.ShowMoreInfoButton = false;
			_trapezePlugin.SetCheckState(ShowNonTextAreasCommand, RapidRedact.Settings.ShowNonTextAreas);
			_trapezePlugin.CanOpenWorkingFile = true;
			_trapezePlugin.CanSaveRedactionsToOriginalDocument = true;

			// Preferences
			_trapezePreferences.TextAnnoDoubleClickShowsProperties = true;	// Need to double-click to release mouse now as in SDK 6
			_trapezePreferences.ShowBookmarksIn1PageDocs = false;
			_trapezePreferences.ShowBookmarksInMultiPageDocs = false;
			_trapezePreferences.ShowLossyWarningForInsertedFilePages = TrapezePreferences.CompressionWarningLevels.Never;
			_trapezePreferences.ShowOptionsWhenSavingFiles = false;

			// Compression
			SetTrapezeCompressionPreferences();

			// Make sure our own toolbar displays
			_trapezePlugin.ToolbarVisible = true;

			// Plugin's page display background colour
			_trapezePlugin.PageBackgroundColour = new TrapezeColour(Theme.Current.Layer1BGC);
		}

		public void RefreshToolPopupLocation()
        {
		}

		/// <summary>
		/// Set user's preferences to the TrapezePlugin for Image Compression.
		/// </summary>
		public void SetTrapezeCompressionPreferences()
        {
			var level = (int)RapidRedact.Settings.BlackAndWhiteCompression;
			_trapezePreferences.SetCompression(CompressionColorLevel.BlackAndWhite, level);

			level = (int)RapidRedact.Settings.Grey16Compression;
			_trapezePreferences.SetCompression(CompressionColorLevel.Grey16, level);

			level = (int)RapidRedact.Settings.Grey256Compression;

			_trapezePreferences.SetCompression(CompressionColorLevel.Grey256, level);

			level = (int)RapidRedact.Settings.Palette16Compression;
			_trapezePreferences.SetCompression(CompressionColorLevel.Palette16, level);

			level = (int)RapidRedact.Settings.Palette256Compression;
			_trapezePreferences.SetCompression(CompressionColorLevel.Palette256, level);

			level = (int)RapidRedact.Settings.Rgb24Compression;
			_trapezePreferences.SetCompression(CompressionColorLevel.RGB24, level);
		}

		private bool FloatingToolbarTop()
		{
			switch (RapidRedact.Settings.FloatingToolbarLocation.ToLower())
			{
				case "top":
					return true;

				case "bottom":
				default:
					return false;
			}
		}

		#endregion

		#region Loading document data

		/// <summary>
		/// Open the specified document.
        /// Closes any existing document that may be open.
        /// If the file is an RRPDF, make a working file copy of it.
        /// If the file is a supported file type, create a working file copy.
        /// If the file is an RXF, don't make a working file copy.
		/// </summary>
		/// <param name="filePath"></param>
        /// <param name="pageNum">The page number to open the file at</param>
		/// <returns>The type of document that (we determine) the file to be,
		///  so that RapidRedact can choose whether to run the add-page wizard
		///  (only when the file is a non-tiff, non-pdf image).</returns>
		public DocumentTypes Open(string filePath, int pageNum)
		{
			_trapezePlugin.Enable(RedactPageCommand, false);
			// We are now responsible for tidying up the old document
			Clear();

			// Remember the source file's full path
			SourceDocumentPath = Path.GetFullPath(filePath);

			var documentType = TrapezeFile.GetDocumentType(filePath);
			switch (documentType)
			{
				case DocumentTypes.Tiff:
					OpenTiff(filePath, pageNum);
					break;

				case DocumentTypes.Pdf:
					// When we are processing a PDF without converting the pdf to a TIFF, 
					// we must treat it like a working file so that all our Auto-redact features are supported.
					if (_pdfWorkingFilesEnabled)
					{
						IsPDFWorkingFile = true;
						OpenPDF(filePath, pageNum);
					}
					else
					{
						// PDFs can be opened here only when PDF working files are licensed and the
						// open type is Light.
						throw new ArgumentException($"Failed to open document: must process {documentType} files through Document Manager.");
					}
					break;

				case DocumentTypes.RedactionWorkingFile:
					OpenWorkingFile(filePath, pageNum);
					break;

				case DocumentTypes.PdfWorkingFile:
					IsPDFWorkingFile = true;
					OpenWorkingFile(filePath, pageNum);
					break;

				case DocumentTypes.RedactedSourceWorkingFile:
					var extension = Path.GetExtension(filePath);
					throw new ArgumentException($"Failed to open document: cannot open {extension} files");

				default:
					throw new ArgumentException($"Failed to open document: cannot open {documentType} files");
			}

			// If the document is a PDF working file
			// we want to remove thumbnail commands that triger a page changing event
			if (IsPDFWorkingFile)
			{
				_trapezePlugin.Enable(Command.ThumbInsertPageBefore, false);
				_trapezePlugin.Enable(Command.ThumbInsertPageAfter, false);
				_trapezePlugin.Enable(Command.DeletePages, false);
				_trapezePlugin.Enable(Command.ThumbMovePages, false);
			}


			// Page-redacted timing in RedactPageWorker_PageRedacted only stops once this is set.
			finishedDocumentLoad = true;
			Log.Verbose("Redaction plugin open file complete");
			return documentType;
		}

		/// <summary>
		/// Open a TIFF file for redacting.
		/// </summary>
		/// <param name="sourceTiffPath"></param>
		/// <param name="pageNum"></param>
		private void OpenTiff(string sourceTiffPath, int pageNum)
		{
			// Make a writable working copy of the file
			var tiffFileNameNoExt = Path.GetFileNameWithoutExtension(sourceTiffPath);
			var workingFilePath = _tempFileHelper.CreateFile(tiffFileNameNoExt) + RapidRedact.WorkingFile.Ext;
			// Any stale temporary file with the same name is overwritten.
			File.Copy(sourceTiffPath, workingFilePath, true);

			// Ensure the writable working copy is not in readonly (Document Manager apparently creates the temp file as read-only)
			var fileInfo = new FileInfo(workingFilePath);
			fileInfo.IsReadOnly = false;

			// Remember where the temp file is
			_writableWorkingFilePath = workingFilePath;

			// Now open the temp file (which as it's an RXF will be treated as a working file: auto-redaction stuff will be unavailable)
			_trapezePlugin.Open(_writableWorkingFilePath, false, pageNum);
			// The copied TIFF is treated as a working file from here on.
			_trapezePlugin.TypeOfCurrentDocument = DocumentTypes.RedactionWorkingFile;
			// Before we save, remove redaction thumbnails.
			// They aren't reliably removed when we remove/save, apparently. (Not completely sure why.)
			_trapezePlugin.RemoveTiffThumbnails = false;

			// Before restore:
			// Save the source file's bytes into the working copy as a user annotation, unredacted.
			_trapezePlugin.DocumentChanged = true;
			if (!_trapezePlugin.Save())
			{
				throw new RapidRedact.RapidRedactException("Failed to make input file into an RXF.");
			}
			// Restore for subsequent saves etc: tiff thumbnail annotations no longer hidden.
            _trapezePlugin.RemoveTiffThumbnails = !RapidRedact.Settings.ThumbnailsInOutput;
		}

		/// <summary>
		/// Open a PDF as a PDF working file.
		/// </summary>
		/// <param name="sourcePDFPath">The orignal PDF</param>
		/// <param name="pageNum">The page to display</param>
		private void OpenPDF(string sourcePDFPath, int pageNum) 
		{
			string pdfFileNameNoExt = Path.GetFileNameWithoutExtension(sourcePDFPath);
			string tempPDFFilePath = _tempFileHelper.CreateFile(pdfFileNameNoExt + ".rrpdf");
            Log.Verbose($"Converting PDF to RRPDF. ColorOption: {RapidRedact.Settings.ColourTypeForPdftoTiff}");
            var colorType = ColourType.RGB24;


            // On failure no working file path is set and nothing is opened.
            if (TrapezeFile.ConvertPDFtoRRPDFOKEx(sourcePDFPath, tempPDFFilePath, "", true, colorType, 0, null))
			{
				// Make it writable
				var fileInfo = new FileInfo(tempPDFFilePath);
				fileInfo.IsReadOnly = false;

				// Remember where the temp pdf file is
				_writableWorkingFilePath = tempPDFFilePath;

				_trapezePlugin.Open(_writableWorkingFilePath, false, pageNum);

				// The version marker is written straight after opening, so a working file made
				// from a PDF is recognised as current.
				WriteVersion(RapidRedact.RapidRedact.AssemblyVersion);

			}
		}

		/// <summary>
		/// Open an RXF as a working file.
		/// </summary>
		/// <param name="workingFilePath">the RRPDF working file</param>
		/// <param name="pageNum">The page to display</param>
		private void OpenWorkingFile(string workingFilePath, int pageNum)
		{
			// Make a writable working copy of the file
			var workingFileName = Path.GetFileName(workingFilePath);
			var copiedWorkingFilePath = _tempFileHelper.CreateFile(workingFileName);
			File.Copy(workingFilePath, copiedWorkingFilePath, true);

			// Ensure the writable working copy is not in readonly (Document Manager apparently creates the temp file as read-only)
			var fileInfo = new FileInfo(copiedWorkingFilePath);
			fileInfo.IsReadOnly = false;

			// Remember where the temp file is
			_writableWorkingFilePath = copiedWorkingFilePath;

            // Turn off auto-redacting while we determine if the search targets have changed
			AutoRedactOnPageChange = false;

			// Now open the temp file (the copied working file)
			_trapezePlugin.Open(_writableWorkingFilePath, false, pageNum);
		}

		#endregion

		#region Loading new pages

		/// <summary>
		/// Start generating a new empty document (as if the user opened a TIFF with no pages).
		/// </summary>
		public void New()
		{
			Clear();
			_trapezePlugin.CreateTiff("Unnamed");
			_trapezePlugin.Enable(RedactPageCommand, false);
		}

		/// <summary>
		/// Add the given page.
		/// </summary>
		/// <param name="owner"></param>
		/// <param name="pageFilePath"></param>
		public void AddPage(Form owner, string pageFilePath)
		{
			if (!IsACurrentDocument)
			{
				Log.Info($"Not adding page from file \"{Path.GetFileName(pageFilePath)}\" because no current document");
				return;
			}

			// The first page creates the working file through a dialog; later pages are appended
			// to it.
			if (_trapezePlugin.PageCount == 0)
			{
				AddFirstPage(owner, pageFilePath);
			}
			else
			{
				AddSubsequentPage(pageFilePath);
			}
		}

		/// <summary>
		/// Add the first page, using a Save dialog if the source file is not an RXF.
		/// </summary>
		/// <param name="owner">The main form, or null</param>
		/// <param name="pageFilePath">The input page file</param>
		private void AddFirstPage(Form owner, string pageFilePath)
		{
			Log.Verbose("AddFirstPage");
			var tiffFileName = Path.GetFileNameWithoutExtension(pageFilePath) + RapidRedact.WorkingFile.Ext;
			_writableWorkingFilePath = _tempFileHelper.CreateFile(tiffFileName);

			var form = new AddFirstPageForm(this._trapezePlugin, pageFilePath, this._writableWorkingFilePath);
			form.ShowDialog(owner);

			// Check that the image was at least inserted correctly
			if (!form.Saved)
			{
				throw new RapidRedact.RapidRedactException("Failed to make input file into an RXF.");
			}

            // Restore for subsequent saves etc: tiff thumbnail annotations no longer hidden.
            // This needs to happen after the save that's performed
            // in AddFirstPageForm.
			_trapezePlugin.RemoveTiffThumbnails = !RapidRedact.Settings.ThumbnailsInOutput;

            // Since we create the working file by saving the input image
            // in the AddFirstPageForm, we won't come back 
            // to SaveWorkingCopyOk here to ensure the working
            // copy gets searched for redaction targets
			EnsureCurrentPageSearched(false);
		}

		/// <summary>
		/// Add the input page and ensure it is redacted like the previous pages.
		/// </summary>
		private void AddSubsequentPage(string pageFilePath)
		{
			Log.Verbose("AddSubsequentPage");
			// Remember number of pages before, for search-and-replace checking in trapezePlugin_PagesInserted
			_preAppendPageCount = _trapezePlugin.PageCount;

			// Search-and-replace redact pages that need it
			var firstNewPageNum = _trapezePlugin.PageCount + 1;
			_trapezePlugin.AppendDocument(pageFilePath, false, false);
			MarkPageNotAutoRedacted(firstNewPageNum);
			EnsureBatchPagesAreSearched(firstNewPageNum, false);
		}

		/// <summary>
		/// Clean up after pages have been added using AddPage.
		/// </summary>
		/// <param name="notifier"></param>
		public void NoMorePages(RapidRedact.Notifier notifier, bool documentComplete)
        {
			// An incomplete document is reported in preference to an empty one.
			if (!documentComplete)
            {
				notifier.ShowMessage("Document Incomplete", "A problem occurred processing the document, one or more pages are missing.");
			}
			else if (_trapezePlugin.PageCount == 0)
			{
				notifier.ShowWarning("Empty Document", "A document with no pages has been opened for redaction.");
			}

			_trapezePlugin.Enable(SaveWorkingFileCommand, RapidRedact.Feature.SaveWorkingCopy.Licensed);

			finishedDocumentLoad = true;
		}

		#endregion

		#region Saving the output document

		/// <summary>
		/// Save a temporary version of the opened working file
		/// (or nothing if the document isn't a working file)
		/// for printing.
		/// Assumes SaveWorkingCopyOk has been called, so no changes pending.
		/// 
		/// Remember the current page, for use in Restore.
		/// </summary>
		/// <param name="owner"></param>
		/// <returns></returns>
		public bool Save(Form owner)
		{
			Log.Verbose("Saving the working file (trapeze plugin Save)");
			// The page number is recorded here so Restore reopens at the same page.
			_savedWorkingFilePageNum = _trapezePlugin.CurrentPageNum;
			// With no unsaved changes there is nothing to write, so the save counts as successful.
			if (_trapezePlugin.DocumentChanged)
			{
				var form = new SaveWorkingFileForm(_trapezePlugin);
				form.ShowDialog(owner);
				return form.Saved;
			}
			else
			{
				return true; // Can't save nothing-changed ;-)
			}
		}

		/// <summary>
		/// Restore after a temporary save performed in Save above.
		/// </summary>
		public void Restore()
		{
			Log.Verbose("Restoring the working file");
			_trapezePlugin.Open(_writableWorkingFilePath, false, _savedWorkingFilePageNum);
			_trapezePlugin.PromptToSaveThumbChanges = false;
			_trapezePlugin.GenerateThumbnails = true;
			_trapezePlugin.ShowThumbnailsProgress = false;
			_trapezePlugin.SaveThumbnailChanges = false;
			// Force redaction check for all just in case of any show-stopping pdf to tif conversion issues;
			ResetSearchedPages();
		}

		/// <summary>
		/// Convert the PDF to an RRPDF to be used as the source for the Working file
		/// </summary>
		/// <param name="source"></param>
		/// <returns></returns>
        public string ConvertPDFToWorkingFile(string source)
        {
			string rrpdf = source;
			var stopWatch = new Stopwatch();
			stopWatch.Start();
			try
			{
                var pdfFilenameNoExt = Path.GetFileNameWithoutExtension(source);
                var destinationfilePath = _tempFileHelper.CreateFile(pdfFilenameNoExt) + RapidRedact.WorkingFile.Ext;
				Log.Info($"Before Convert To RRPDF");

                if (TrapezeFile.ConvertPDFtoRRPDFOK(source, destinationfilePath, "", true, null))
				{
                    // The page is recorded before Restore, which reopens the working file at that
                    // page.
                    _savedWorkingFilePageNum = _trapezePlugin.CurrentPageNum;

					// Clear the 'read-only' flag on the output file
					var fileInfo = new FileInfo(destinationfilePath);
					fileInfo.IsReadOnly = false;
					rrpdf = destinationfilePath;
                    Restore();
                }
            }
			catch (TrapezeException)
			{
				_notifier.ShowError("Failed to make Working File", "Failed to convert a PDF to a working copy.");
			}
			catch (Exception ex)
			{
				_notifier.ShowError("Failed to make Working File", ex, "Failed to convert a PDF to a working copy file.");
			}
            finally
            {
				stopWatch.Stop();
				Log.Info($"After Convert to RRPDF");
			}
			// If conversion fails or throws, the source path is returned unchanged.
			return rrpdf;
		}

		/// <summary>
		/// Save a working copy file using the supplied filepath.
		/// Note filePath could be null.
		/// </summary>
		/// <param name="filePath">Where to save, or null</param>
		/// <param name="duringFinalisation">Is Save being called during Finalisation</param>
		/// <returns></returns>
		public bool SaveWorkingCopyOk(string filePath, bool duringFinalisation = false)
		{
			Log.Verbose("SaveWorkingCopyOk called");

			if (duringFinalisation)
            {
				// During finalisation the watermark is neither removed nor restored, and
				// exceptions from writing the markers are not caught here.
				WriteAutoRedactionsToCurrentDocument(_searchTargets, Template, _autoRedactedPages);
				return SaveWorkingFile(filePath);
			}

			// Save watermark state.
			var oldSuppress = SuppressWatermark;

			// The watermark is removed before the state markers are written and the file is saved,
			// and is restored in the finally block whether or not saving succeeds.
			try
			{
				SuppressWatermark = true;
				RemoveCurrentPageWatermark();
				WriteAutoRedactionsToCurrentDocument(_searchTargets, Template, _autoRedactedPages);

				return SaveWorkingFile(filePath);
			}
			catch (TrapezeException)
			{
				_notifier.ShowError("Failed to Save", "Trapeze failed to save the working copy.");
				return false;
			}
			catch (Exception ex)
			{
				_notifier.ShowError("Failed to Save", ex, "Failed to save a working copy.");
				return false;
			}
			finally
			{
				// Restore watermark state and display.
				SuppressWatermark = oldSuppress;
				CheckAndApplyWatermark(CurrentPageNum);
				UpdateDisplay();
			}
		}

		private bool SaveWorkingFile(string filePath)
        {
			Log.Verbose("SaveWorkingFile called (trapeze plugin SaveAs)");
			
			var ok = false;

			try
			{
				// SaveAs exceptions are reported to the user and turn into a false result; they do
				// not propagate.
				ok = _trapezePlugin.SaveAs(filePath);
			}
			catch (TrapezeException)
			{
				_notifier.ShowError("Failed to Save", "Failed to resave the working file.");
			}
			catch (Exception ex)
			{
				_notifier.ShowError("Failed to Save", ex, "Failed to resave the working file.");
			}
			return ok;
		}

		#endregion

		#region Functionality used by the form for showing the current page

		/// <summary>
		/// Get the type of document (including black mark/redacted source file)
		/// that the user originally opened.
		/// </summary>
		public DocumentTypes SourceDocumentType => _trapezePlugin.TypeOfCurrentDocument;

        /// <summary>
        /// Get the path of the document that the user originally opened.
        /// </summary>
		public string SourceDocumentPath { get; private set; }

		public bool NonTextAreasHighlighted
		{
			get => RapidRedact.Settings.ShowNonTextAreas;
			set
            {
				RapidRedact.Settings.ShowNonTextAreas = value;
				_trapezePlugin.SetCheckState(ShowNonTextAreasCommand, RapidRedact.Settings.ShowNonTextAreas);
				UpdateDisplay();
			}
		}

		/// <summary>
		/// Get the redaction annotations on the current page.
		/// </summary>
		public List<RR_Annotation> CurrentPageRedactions
		{
			get
			{
				var redactions = new List<RR_Annotation>();

				foreach (var annotation in _trapezePlugin.CurrentPageAnnotations)
				{
					if (ReportingHelper.IsRedaction(annotation))
					{
						redactions.Add(annotation);
					}
				}

				return redactions;
			}
		}

		/// <summary>
		/// Get the number of pages in the document.
		/// </summary>
		public int PageCount => _trapezePlugin.PageCount;

		/// <summary>
		/// Controls the current page number.
		/// </summary>
		public int CurrentPageNum
		{
			get => _trapezePlugin.CurrentPageNum;
			set
			{
				// Don't do anything if we ask to go to the current page
				if (value == _trapezePlugin.CurrentPageNum)
					return;

				_trapezePlugin.CurrentPageNum = value;
			}
		}

		/// <summary>
		/// Determine if the specified page has had the search targets applied to it.
		/// </summary>
		/// <param name="pageNum"></param>
		/// <returns></returns>
		public bool PageIsAutoRedacted(int pageNum)
        {
			var autoRedactedAlready = _autoRedactedPages.Contains(pageNum);
			Log.Verbose(autoRedactedAlready ? $"Automatic redactions have already been applied to page {pageNum}" : $"Automatic redactions have not yet been applied to page {pageNum}");
			return autoRedactedAlready;
		}

		/// <summary>
		/// Determine if the specified page has been searched for redaction targets/template.
		/// </summary>
		/// <param name="pageNum"></param>
		/// <returns></returns>
		public bool PageIsSearched(int pageNum)
		{
			var searchedAlready = _searchedPages.Contains(pageNum);
			Log.Verbose(searchedAlready ? $"Automatic redactions have already been prepared for page {pageNum}" : $"Automatic redactions have not yet been prepared for page {pageNum}");
			return searchedAlready;
		}

		/// <summary>
		/// Get any pending automatic redaction annotations for the specified page.
		/// </summary>
		/// <param name="pageNum"></param>
		/// <returns></returns>
		public List<RR_RectangleRedactionAnnotation> GetPendingAnnotations(int pageNum)
		{
			if (!_pendingAutoRedactions.ContainsKey(pageNum))
			{
				return null;
			}

			return _pendingAutoRedactions[pageNum];
		}

		/// <summary>
		/// Get any full-page redactions for the specified page. 
		/// There can only be full page redactions if the search targets are defined in a template.
		/// </summary>
		/// <param name="pageNum"></param>
		/// <returns></returns>
		public List<RapidRedact.TemplateRedaction> GetPendingFullPageRedactions(int pageNum)
        {
			var pendingFullPageRedactions = _pendingFullPageRedactions.ContainsKey(pageNum);
			Log.Verbose(pendingFullPageRedactions ? $"Automatic full page redactions are available for page {pageNum}" : $"There are no automatic full page redactions for page {pageNum}");

			if (!pendingFullPageRedactions)
			{
				return null;
			}

			return _pendingFullPageRedactions[pageNum];
		}

		/// <summary>
		/// Get the number of pages with auto-redactions in place.
		/// </summary>
		public int AutoRedactedPageCount => _autoRedactedPages.Count;

		/// <summary>
		/// Get the number of pages that are searched for redactions in the background.
		/// </summary>
		public int SearchedPageCount => _searchedPages.Count;

		/// <summary>
		/// Insert an annotation on the current page with the worker-specified groups.
		/// </summary>
		/// <param name="ann"></param>
		private int InsertAnnotationOnCurrentPage(RR_RectangleRedactionAnnotation ann)
		{
			var annoNum = _trapezePlugin.AddAnnotation(ann);
			_trapezePlugin.SetAnnotationGroups(annoNum, ann.Groups);
			return annoNum;
		}

		/// <summary>
		/// Add a whole-page redaction to the current page. 
		/// This feature is unavailable for TIFF and PDF files (but that could be revisited in the future).
		/// </summary>
		public void RedactCurrentPage()
        {
			// Whole-page redaction is allowed only when the delete-page command is enabled.
			if (!_trapezePlugin.IsEnabled(Command.DeletePage))
			{
				Log.Info("Dropped \"Redact current page\" request; \"Delete Page\" command is currently disabled.");
				return;
			}

			RedactCurrentPage(null);
		}

		private void RedactCurrentPage(RapidRedact.TemplateRedaction redaction)
        {
			// KeepRedactedPages turns the page removal into a whole-page redaction; it is reset in
			// finally so a later delete really deletes.
			_trapezePlugin.KeepRedactedPages = true;

			try
			{
				_trapezePlugin.RemoveCurrentPage();
			}
			catch (Exception ex)
			{
				_notifier.ShowError("Redact Page", $"Failed to redact the page.\n\n{ex.Message}");
			}
			finally
			{
				_trapezePlugin.KeepRedactedPages = false;
			}

			// Properties are set even if the removal failed. They are skipped with a warning
			// unless exactly one redacted-page annotation is found.
			SetRedactedPageProperties(redaction, Environment.UserName);
		}

		/// <summary>
		/// Set the "redacted by" user name and (if there is a matching redaction template)
		/// Source and Region properties on the whole page redacted annotation.
		/// </summary>
		/// <param name="redaction"></param>
		/// <param name="user"></param>
		private void SetRedactedPageProperties(RapidRedact.TemplateRedaction redaction, string user)
		{
			var redactedPageAnnotations = GetAnnotations(AnnotationTypes.RedactedPage);

			if (redactedPageAnnotations.Count != 1)
            {
				Log.Warning($"Failed to add properties to redacted page: found {redactedPageAnnotations.Count} \"redacted page\" annotations");
				return;
			}

			var redactedPageAnnotation = redactedPageAnnotations[0];

			// Always set the Redacted By property
			redactedPageAnnotation.SetProperty(RR_Annotation.Properties.SubType, user);
			_trapezePlugin.SetAnnotationGroups(redactedPageAnnotation.Num, redactedPageAnnotation.Groups);

            if (redaction == null)
            {
				return;
            }

            // Set source and region groups from template
            var groups = new List<string>();
			// The template's groups replace the user groups set just above.
			groups.Add(RR_Annotation.SourceGroupName(RapidRedact.Template.RedactionSource));
			groups.Add(RR_Annotation.MakeGroupName(RR_Annotation.Properties.RegionName, redaction.Name));
			_trapezePlugin.SetAnnotationGroups(redactedPageAnnotation.Num, groups);

            // Set exemption codes from template
            using (var trapezeCodes = redaction.TrapezeExCodes)
			{
				_trapezePlugin.SetExemptionCodes(redactedPageAnnotation.Num, trapezeCodes);
			}
        }

		/// <summary>
		/// Remove the current page's marked whole page redaction, if it had one.
		/// </summary>
		public void UnredactCurrentPage()
        {
			_trapezePlugin.Execute(Command.UnredactPage, false);
		}

        /// <summary>
        /// Delete the current page (regardless of whether or not it's redacted).
        /// Keep redactions that hide the deleted page.
        /// That deletion/invisibility is counted when RapidRedact saves an output document.
        /// </summary>
        public void DeleteCurrentPage()
		{
			try
			{
				// KeepRedactedPages is false, so the page is actually removed rather than
				// redacted.
				_trapezePlugin.KeepRedactedPages = false;
				_trapezePlugin.RemoveCurrentPage();
			}
			catch (Exception ex)
			{
				_notifier.ShowError("Delete Page", $"Failed to delete the page.\n\n{ex.Message}");
			}
		}

		/// <summary>
		/// Set the search targets, and start searching for and automatically redacting them in the background.
		/// Also removes "redaction" text marks (astericks) from the document if no searchtargets are requests.
		/// </summary>
		/// <param name="searchTargets"></param>
		public void SetAutoRedactions(List<RapidRedact.SearchTarget> searchTargets, RapidRedact.Template template)
        {
			Log.Verbose("SetAutoRedactions section 1");
			Log.TimingStart($"Auto-redact during processing");
            SetAutoRedactions(searchTargets, template, new List<int>());
		}

		public void SetAutoRedactions(List<RapidRedact.SearchTarget> searchTargets, RapidRedact.Template template, List<int> redactedPages)
		{
			Log.Verbose("SetAutoRedactions section 2");
			// Store search targets so they persist while worker is running.
			_searchTargets = searchTargets;

			// Store template so it persists while worker is running.
			Template = template;

			// Store any pages with auto redactions.
			_autoRedactedPages = redactedPages;

			// Clear previous worker's data.
			ClearSearchedPageCaches();

			// Abort any currently running previous workers. Add 1 to some data to make them "stale".
			_generation++;
			Log.Verbose("SetAutoRedactions: Aborting any previous workers");
            // DoEvents before and after the abort lets queued UI-thread callbacks from the old
            // workers run and be refused as stale before new workers start.
            Application.DoEvents();
            RedactPageWorker.AbortWorkers();
            Application.DoEvents();
            Log.Verbose("SetAutoRedactions: After abort workers");
            Thread.Sleep(1);


            // Start new workers.
            if (_backgroundOcrEnabled)
            {
                StartAutoRedacting();
            }

            // Update the displayed page.
            Log.Verbose("SetAutoRedactions: Before ensure current page is searched");
            EnsureCurrentPageSearched(false);
        }

		/// <summary>
		/// Clear the record of auto-redacted pages, and cancel any automatic redaction
		/// background worker that is running, then ensure the current page.
		/// (Don't loop through all pages, as doing that on unopened pages locks up 
		/// WIATrapeze as it tries to crank open the document.)
		/// </summary>
		public void ResetSearchedPages()
		{
			Log.Verbose($"ResetSearchedPages: Marking all pages as not auto-redacted.");
			// A fresh list is assigned rather than calling Clear, so a list handed in through
			// SetAutoRedactions is not emptied under its caller.
			_autoRedactedPages = new List<int>();
			ClearSearchedPageCaches();
			ClearOcrTextCache();
			ClearOcrProcessedPagesList();
			Log.Verbose("NotifyAnnotationsChanged from ResetSearchedPages");
			NotifyAnnotationsChanged(this);

			_generation++;

			Log.Verbose("ResetSearchedPages: Aborting any previous workers");
            RedactPageWorker.AbortWorkers();

			// During finalisation no timer is started, no workers are started and no page is
			// searched, because the working file is being closed.
			if (!Finalising)
			{ // No timer if closing the working file

				Log.TimingStart($"Auto-redact during processing");

				// Start new workers.
				if (_backgroundOcrEnabled)
				{
					StartAutoRedacting();
				}

				// Update the displayed page.
				Log.Verbose("ResetSearchedPages: Before ensure current page is searched");
				EnsureCurrentPageSearched(false);
			}
		}

		/// <summary>
		/// Start a master worker thread, that will start other worker threads in batches.
		/// </summary>
		private void StartAutoRedacting()
		{
			// Only one master worker runs at a time; an existing one is cancelled before a new one
			// starts.
			if (RedactPageWorker.MasterWorkerRunning())
			{
				RedactPageWorker.CancelWaitMasterWorker();
			}

			new RedactPageWorker(_trapezePlugin,
								 RedactPageWorker_ClearPage,
								 RedactPageWorker_RedactPage,
								 RedactPageWorker_GetPageProperties,
								 RedactPageWorker_GetOcrText,
								 RedactPageWorker_GetOcrRects,
								 RedactPageWorker_InsertRedactionAnnotation,
								 RedactPageWorker_PageRedacted,
								 RedactPageWorker_GetOkToSearchPage,
								 RedactPageWorker_UpdateProgress)
			{ 
				ShowWarningDelegate = RedactPageWorker_ShowWarning
			}.RedactAllPages(_generation, _searchTargets, Template);
		}

		/// <summary>
		/// Get the search targets most recently supplied to SetSearchTargets.
		/// </summary>
		public List<RapidRedact.SearchTarget> GetSearchTargets()
		{
			return _searchTargets;
		}

		#endregion

		#region Functionality to do with Exemption Codes


		/// <summary>
		/// Put text regions back the way they were :-O
		///  This needs more work e.g. on the return list as source codes should be placed back into the 'not-editable' list
		/// </summary>
		/// <param name="exemptionCodes">Current text regions exemption codes</param>
		/// <param name="showLine">The state of the show line flag which can be changed in the trapeze dialog and is need for the resulting output</param>
		/// <param name="hParentWindow">window handle of the parent form that launches the modal dialog box</param>
		/// <returns>list of modified exemption codes .... or the original codes if Cancel was used from the copy of the codes used in RR edit dialog </returns>
		public List<RapidRedact.ExemptionCode> EditExemptionCodes(List<RapidRedact.ExemptionCode> exemptionCodes, ref bool showLine, IntPtr hParentWindow)
		{
			var trapezeExemptionCodes = ExemptionCodeHelper.ToTrapezeFormat(exemptionCodes, showLine);

			try
			{
				_trapezePlugin.ShowExemptionCodeDialog(ref trapezeExemptionCodes, hParentWindow);
				showLine = trapezeExemptionCodes.ShowLine;
				return ExemptionCodeHelper.FromTrapezeFormat(trapezeExemptionCodes);
			}
			finally
			{
				trapezeExemptionCodes.Dispose();
			}
		}

		public RR_Annotation[] GetExemptionCodeAnnotations()
		{
			var result = new List<RR_Annotation>();
			foreach (var annotation in GetCandidateExemptionCodeAnnotations())
			{
				if (CanHaveExemptionCodes(annotation))
				{
					result.Add(annotation);
				}
			}

			return result.ToArray();
		}

		private IEnumerable<RR_Annotation> GetCandidateExemptionCodeAnnotations()
		{
			var selectedAnnotations = GetSelectedAnnotations();

			if (PageIsRedacted(out RR_Annotation redactedPageAnnotation))
			{
				selectedAnnotations[redactedPageAnnotation.Num] = redactedPageAnnotation;
			}

			if (selectedAnnotations.Count == 0)
			{
				AddMostRecentAnnotation(selectedAnnotations);
			}

			return selectedAnnotations.Values;
		}

		private void AddMostRecentAnnotation(Dictionary<int, RR_Annotation> candidates)
		{
			var lastAddedAnnotationNum = _trapezePlugin.LastAddedAnnotationNum;

			// A negative number means there is no last-added annotation.
			if (lastAddedAnnotationNum < 0)
            {
				// The plugin doesn't automatically select the last added annotation, nothing to do...
				return;
            }

            // The same annotation would otherwise be added twice, and Dictionary.Add throws on a
            // duplicate key.
            if (candidates.ContainsKey(lastAddedAnnotationNum))
            {
				// The last added annotation is already present in candidates, nothing to do...
				return;
			}

			var lastAddedAnnotation = new RR_Annotation(lastAddedAnnotationNum, _trapezePlugin);
			candidates.Add(lastAddedAnnotationNum, lastAddedAnnotation);
		}

		/// <summary>
		/// Determines if annotation has exemption codes.
		/// </summary>
		/// <param name="annotation"></param>
		/// <returns></returns>
		private bool CanHaveExemptionCodes(RR_Annotation annotation)
		{
			if (!Trapeze.CanHaveExemptionCodes(annotation.Type))
			{
				return false;
			}

			// The special state markers, non-text areas and image areas never take exemption
			// codes, even when their type allows them.
			switch (annotation.Source)
			{
				case RR_Annotation.Sources.NonText:
				case RR_Annotation.Sources.ImageArea:

				case RR_Annotation.Sources.RapidRedactVersion:
				case RR_Annotation.Sources.SearchTargets:
				case RR_Annotation.Sources.RedactionTemplate:
				case RR_Annotation.Sources.SearchedPages:
				case RR_Annotation.Sources.CurrentPage:
					return false;

				default:
					return true;
			}
		}

		public void EditExemptionCodes(RR_Annotation[] annotations, IntPtr hParentWindow)
		{
			if (annotations.Length == 0)
			{
				_notifier.ShowInfo("Edit Exemption Codes", $"Please select a redaction, then try editing exemption codes again.");
				return;
			}

			Log.Verbose($"Editing exemption codes for {annotations.Length} annotation(s)");
			GetExemptionCodes(annotations, out TrapezeExemptionCodes exemptionCodes);

			try
			{
				if (!exemptionCodes.HasValues())
				{
					exemptionCodes.ShowLine = GetShowLineDefault(annotations[0]);
				}
				_trapezePlugin.ShowExemptionCodeDialog(ref exemptionCodes, hParentWindow);
				foreach (var annotation in annotations)
				{
					_trapezePlugin.SetExemptionCodes(annotation.Num, exemptionCodes);
				}
				Log.Verbose("Edited exemption codes successfully");
			}
			finally
			{
				exemptionCodes.Dispose();
			}
		}

		private void GetExemptionCodes(IList<RR_Annotation> annotations, out TrapezeExemptionCodes exemptionCodes)
		{
			// The first annotation's codes are the starting point.
			var firstAnnotation = annotations[0];
			exemptionCodes = _trapezePlugin.GetExemptionCodes(firstAnnotation.Num);

			if (annotations.Count == 1)
			{
				return;
			}

			// If any selected annotation's codes differ, the dialog opens with blank codes
			// instead. The set chosen there is then applied to every selected annotation.
			foreach (var annotation in annotations)
			{
				if (MatchesExCodesOf(exemptionCodes, annotation.Num))
				{
					continue;
				}

				var showLineDefault = GetShowLineDefault(firstAnnotation);

				// The replaced codes object is disposed before it is overwritten, so it does not
				// leak.
				exemptionCodes.Dispose();
				exemptionCodes = new TrapezeExemptionCodes(showLineDefault);
			}
		}

		private bool MatchesExCodesOf(TrapezeExemptionCodes exemptionCodes1, int annotationNum)
		{
			using (var exemptionCodes2 = _trapezePlugin.GetExemptionCodes(annotationNum))
			{
				// Two annotations without codes count as matching. One with codes and one without
				// never match.
				if (exemptionCodes1.HasValues() != exemptionCodes2.HasValues())
				{
					return false;
				}

				if (!exemptionCodes1.HasValues())
				{
					return true;
				}

				exemptionCodes1.GetValues(out List<string> sourceCodes1, out List<string> replacementCodes1);
				exemptionCodes2.GetValues(out List<string> sourceCodes2, out List<string> replacementCodes2);
				// Source and replacement lists must match item by item, in the same order.
				return AreEqual(sourceCodes1, sourceCodes2) && AreEqual(replacementCodes1, replacementCodes2);
			}
		}

		private static bool AreEqual(IList<string> strings1, IList<string> strings2)
		{
			// Lists of different lengths never match.
			if (strings1.Count != strings2.Count)
			{
				return false;
			}

			for (var i = 0; i < strings1.Count; i++)
			{
				if (strings1[i] != strings2[i])
				{
					return false;
				}
			}

			return true;
		}

        private static bool GetShowLineDefault(RR_Annotation annotation)
		{
			// Whole-page redactions default to no show-line; all other redactions default to
			// showing it.
			return (annotation.Type != AnnotationTypes.RedactedPage);
		}

		#endregion



		#region Events

		/// <summary>
		/// Handle the event when a search page has been auto-redacted.
		/// </summary>
		public event PageAutoRedactedHandler PageAutoRedactedEvent;

		public void SetAboutBoxEventHandler(EventHandler aboutBoxEventHandler)
		{
			if (aboutBoxEventHandler == null)
			{
				throw new ArgumentNullException(nameof(aboutBoxEventHandler));
			}

			_trapezePlugin.AboutBoxEvent += aboutBoxEventHandler;
			_trapezePlugin.SetNotifyOnly(Command.ShowAboutBox);
		}

		public void SetHelpTopicsEventHandler(EventHandler helpTopicsEventHandler)
		{
			if (helpTopicsEventHandler == null)
			{
				throw new ArgumentNullException(nameof(helpTopicsEventHandler));
			}

			_trapezePlugin.HelpTopicsEvent += helpTopicsEventHandler;
			_trapezePlugin.SetNotifyOnly(Command.ShowHelpTopics);
		}

		public void SetToolbarMenuEventHandler(EventHandler toolbarMenuHandler)
		{
			if (toolbarMenuHandler == null)
			{
				throw new ArgumentNullException(nameof(toolbarMenuHandler));
			}

			_trapezePlugin.CustomCommand6Event += toolbarMenuHandler;
		}

		public void SetThumbnailsMenuEventHandler(ContextMenuHandler thumbsMenuHandler)
		{
			if (thumbsMenuHandler == null)
			{
				throw new ArgumentNullException(nameof(thumbsMenuHandler));
			}

			_thumbnailsMenuEvent += thumbsMenuHandler;
		}

		public void SetProgressHandler(AddPageHandler progressHandler)
        {
			if (progressHandler == null)
				throw new ArgumentNullException(nameof(progressHandler));
			_progressChangedEvent += progressHandler;
		}

		public void SetSaveWorkingFileEventHandler(EventHandler saveWorkingFileEventHandler)
		{
			if (saveWorkingFileEventHandler == null)
			{
				throw new ArgumentNullException(nameof(saveWorkingFileEventHandler));
			}

			_trapezePlugin.CustomCommand2Event += saveWorkingFileEventHandler;
		}

		public void SetReviewAutoRedactionsEventHandler(EventHandler handler)
		{
			if (handler == null) throw new ArgumentNullException();

			_trapezePlugin.CustomCommand3Event += handler;
		}

		public void SetReviewExemptionCodesEventHandler(EventHandler handler)
		{
			if (handler == null) throw new ArgumentNullException();

			_trapezePlugin.CustomCommand4Event += handler;
		}

		public void SetAnnotationsChangedNotification(EventHandler handler)
        {
			if (handler == null) throw new ArgumentNullException();

			_annotationsChangedEvent += handler;
		}

		private void NotifyAnnotationsChanged(object sender)
        {
			Log.Verbose("NotifyAnnotationsChanged");
			if (_annotationsChangedEvent != null)
			{
				_annotationsChangedEvent(sender, new EventArgs());
			}
		}

		private void ProgressChanged(AddPageEventArgs args)
        {
			if (_progressChangedEvent != null)
			{
				_progressChangedEvent(this, args);
			}
        }

		private List<String> GetManualRedactionGroups()
		{
			var groups = new List<String>(2);

			groups.Add(RR_Annotation.MakeGroupName(RR_Annotation.Properties.SubType, Environment.UserName));

			groups.Add(RR_Annotation.MakeGroupName(RR_Annotation.Properties.Origin, "Manual"));

			return groups;
		}

		/// <summary>
		/// Get the template most recently supplied to SetTemplate
		/// </summary>
		public RapidRedact.Template Template { get; private set; }

		private void ClearOcrProcessedPagesList()
		{
			_ocrProcessedPages.Clear();
		}

		private void OcrPageProcessed(int pageNum)
		{
			if (!_ocrProcessedPages.Contains(pageNum))
			{
				_ocrProcessedPages.Add(pageNum);
			}
		}

		private bool IsOcrPageProcessed(int pageNum)
		{
			return _ocrProcessedPages.Contains(pageNum);
		}

		#endregion

		#region Caching and retrieving OCR text for search target matching

		private void ClearOcrTextCache()
		{
			foreach (var text in _cachedOcrTextByPage.Values)
			{
				text.Dispose();
			}

			_cachedOcrTextByPage.Clear();
			_mostRecentOcrTextPage.Clear();
		}


		/// <summary>
		/// Clear the list of pending redactions, and the list of auto-redacted pages
		/// </summary>
		private void ClearSearchedPageCaches()
		{
			// We are clearing the cache so clean up the stored annotations
			foreach (var pageRedactions in _pendingAutoRedactions.Values)
            {
				foreach (var item in pageRedactions)
                {
					item.Dispose();
				}
            }

			// Clear all the caches
			_pendingAutoRedactions.Clear();
			_pendingFullPageRedactions.Clear();
			_searchedPages.Clear();
		}

		/// <summary>
		/// Completely clear the marking on the model that a page has been automatically redacted,
		/// so that the next time GotoPage is called the search targets are applied.
		/// </summary>
		/// <param name="pageNum">The page to mark unredacted.</param>
		private void ClearSearchedPageCaches(int pageNum)
		{
			ClearPendingRedactionsCaches(pageNum);
			_searchedPages.Remove(pageNum);
		}

		private void ClearPendingRedactionsCaches(int pageNum)
        {
			// We are clearing the cache so clean up the stored annotations
			if (_pendingAutoRedactions.ContainsKey(pageNum))
            {
				foreach (var annotation in _pendingAutoRedactions[pageNum])
                {
					annotation.Dispose();
				}
            }

			_pendingAutoRedactions.Remove(pageNum);
			_pendingFullPageRedactions.Remove(pageNum);
		}

		private void MarkPageNotAutoRedacted(int pageNum)
        {
			ClearSearchedPageCaches(pageNum);

			if (!_autoRedactedPages.Contains(pageNum))
            {
				return;
            }

			_autoRedactedPages.Remove(pageNum);
			Log.Verbose("NotifyAnnotationsChanged from MarkPageNotAutoRedacted");
			NotifyAnnotationsChanged(this);
		}

		#endregion

		#region Moving the auto-redacted page numbers

		/// <summary>
		/// Update the ChangedPageNums backup list to match the new page numbering after deleting some pages.
		/// </summary>
		private void UpdateAutoRedactedPageNums(PagesDeletedEventArgs e)
		{
			Log.Verbose(e.PageCount == 1
				? $"Re-numbering searched pages after deleting page {e.FirstPageNum}"
				: $"Re-numbering searched pages after deleting pages {e.FirstPageNum} to {(e.FirstPageNum + e.PageCount - 1)}");

			var deletedPages = new PageNumsAsRanges(e);

			var newAutoRedactedPageNums = new List<int>();
			foreach (var pageNum in _autoRedactedPages)
			{
				AddPageNumAfterDelete(pageNum, deletedPages, newAutoRedactedPageNums);
			}

			var newSearchedPageNums = new List<int>();
			foreach (var pageNum in _searchedPages)
			{
				AddPageNumAfterDelete(pageNum, deletedPages, newSearchedPageNums);
			}

			var newPendingAutoRedactions = new Dictionary<int, List<RR_RectangleRedactionAnnotation>>();
			foreach (var entry in _pendingAutoRedactions)
			{
				AddPageNumAfterDelete(entry.Key, deletedPages, entry.Value, newPendingAutoRedactions);
			}

			var newPendingFullPageRedactions = new Dictionary<int, List<RapidRedact.TemplateRedaction>>();
			foreach (var entry in _pendingFullPageRedactions)
			{
				AddPageNumAfterDelete(entry.Key, deletedPages, entry.Value, newPendingFullPageRedactions);
			}

			// The new collections replace the old ones only once all four have been rebuilt, so
			// the old collections are not changed while they are being read.
			_autoRedactedPages = newAutoRedactedPageNums;
			_searchedPages = newSearchedPageNums;
			_pendingAutoRedactions = newPendingAutoRedactions;
			_pendingFullPageRedactions = newPendingFullPageRedactions;
		}

		/// <summary>
		/// Add to the list of auto-redacted page numbers a page number that is based on a number of deleted pages.
		/// </summary>
		/// <param name="pageNum">An auto-redacted page number</param>
		/// <param name="deletedPages">The pages that have been deleted</param>
		/// <param name="newPageNums">A list of new page numbers after deletion of the pages</param>
		private void AddPageNumAfterDelete(int pageNum, PageNumsAsRanges deletedPages, List<int> newPageNums)
		{
			foreach (var pageRange in deletedPages.PageRanges)
			{
				// Check if the page number should go away:
				if (pageNum >= pageRange.First)
				{
					if (pageNum <= pageRange.Last)
					{
						return;
					}
					pageNum -= pageRange.PageCount;
				}
			}

			// Add to list
			newPageNums.Add(pageNum);
		}

		private void AddPageNumAfterDelete(int pageNum, PageNumsAsRanges deletedPages, List<RR_RectangleRedactionAnnotation> pageRedactions, Dictionary<int, List<RR_RectangleRedactionAnnotation>> newPendingRedactions)
		{
			foreach (var pageRange in deletedPages.PageRanges)
			{
				// Check if the page number should go away:
				if (pageNum >= pageRange.First)
				{
					if (pageNum <= pageRange.Last)
					{
						return;
					}
					pageNum -= pageRange.PageCount;
				}
			}

			// Add to dictionary
			newPendingRedactions.Add(pageNum, pageRedactions);
		}

		private void AddPageNumAfterDelete(int pageNum, PageNumsAsRanges deletedPages, List<RapidRedact.TemplateRedaction> pageRedactions, Dictionary<int, List<RapidRedact.TemplateRedaction>> newPendingRedactions)
		{
			foreach (var pageRange in deletedPages.PageRanges)
			{
				// Check if the page number should go away:
				if (pageNum >= pageRange.First)
				{
					if (pageNum <= pageRange.Last)
					{
						return;
					}
					pageNum -= pageRange.PageCount;
				}
			}

			// Add to dictionary
			newPendingRedactions.Add(pageNum, pageRedactions);
		}

		private void UpdateAutoRedactedPageNums(PagesInsertedEventArgs e)
		{
			Log.Verbose(e.PageCount == 1
				? $"Re-numbering auto-redacted pages after inserting page {e.FirstPageNum}"
				: $"Re-numbering auto-redacted pages after inserting pages {e.FirstPageNum} to {(e.FirstPageNum + e.PageCount - 1)}");

			var insertedPages = new PageNumsAsRanges(e);

			var newAutoRedactedPageNums = new List<int>();
			foreach (var pageNum in _autoRedactedPages)
			{
				AddPageNumAfterInsert(pageNum, insertedPages, newAutoRedactedPageNums);
			}

			var newSearchedPageNums = new List<int>();
			foreach (var pageNum in _searchedPages)
			{
				AddPageNumAfterInsert(pageNum, insertedPages, newSearchedPageNums);
			}

			var newPendingAutoRedactions = new Dictionary<int, List<RR_RectangleRedactionAnnotation>>();
			foreach (var entry in _pendingAutoRedactions)
			{
				AddPageNumAfterInsert(entry.Key, insertedPages, entry.Value, newPendingAutoRedactions);
			}

			var newPendingFullPageRedactions = new Dictionary<int, List<RapidRedact.TemplateRedaction>>();
			foreach (var entry in _pendingFullPageRedactions)
			{
				AddPageNumAfterInsert(entry.Key, insertedPages, entry.Value, newPendingFullPageRedactions);
			}

			_autoRedactedPages = newAutoRedactedPageNums;
			_searchedPages = newSearchedPageNums;
			_pendingAutoRedactions = newPendingAutoRedactions;
			_pendingFullPageRedactions = newPendingFullPageRedactions;

			Log.Verbose("NotifyAnnotationsChanged from UpdateAutoRedactedPageNums");
			NotifyAnnotationsChanged(this);
		}

		/// <summary>
		/// Add to the list of searched-page numbers a page number that is based on a number of inserted pages.
		/// </summary>
		/// <param name="pageNum">An auto-redacted page number</param>
		/// <param name="insertedPages">The pages that have been inserted</param>
		/// <param name="newSearchedPageNums">A list of new page numbers after insert of the pages</param>
		private void AddPageNumAfterInsert(int pageNum, PageNumsAsRanges insertedPages, List<int> newSearchedPageNums)
		{
			foreach (var pageRange in insertedPages.PageRanges)
			{
				// Check if the page number should move:
				if (pageNum >= pageRange.First)
				{
					pageNum += pageRange.PageCount;
				}
			}

			// Add to list
			newSearchedPageNums.Add(pageNum);
		}

		private void AddPageNumAfterInsert(int pageNum, PageNumsAsRanges insertedPages, List<RR_RectangleRedactionAnnotation> pageRedactions,
										   Dictionary<int, List<RR_RectangleRedactionAnnotation>> newPendingRedactions)
		{
			foreach (var pageRange in insertedPages.PageRanges)
			{
				// Check if the page number should move:
				if (pageNum >= pageRange.First)
				{
					pageNum += pageRange.PageCount;
				}
			}

			// Add to dictionary
			newPendingRedactions.Add(pageNum, pageRedactions);
		}

		private void AddPageNumAfterInsert(int pageNum, PageNumsAsRanges insertedPages, List<RapidRedact.TemplateRedaction> pageRedactions,
										   Dictionary<int, List<RapidRedact.TemplateRedaction>> newPendingRedactions)
		{
			foreach (var pageRange in insertedPages.PageRanges)
			{
				// Check if the page number should move:
				if (pageNum >= pageRange.First)
				{
					pageNum += pageRange.PageCount;
				}
			}

			// Add to dictionary
			newPendingRedactions.Add(pageNum, pageRedactions);
		}

		/// <summary>
		/// Apply the auto-redactions for the specified page.
		/// If there are none pending, do nothing. This is called during the "Page Changed" event so that they
		/// are not applied in the background whilst it is doing other things.
		/// </summary>
		/// <param name="pageNum"></param>
		private bool ApplyAutoRedactions(int pageNum)
		{
			// Redactions are applied only to the page on display, because insertion works on the
			// current page. For any other page this returns false and leaves its pending data in
			// place.
			if (pageNum != _trapezePlugin.CurrentPageNum)
			{
				return false;
			}

			try
			{
				// Blocks page changes while annotations are inserted, so every insertion lands on
				// pageNum.
				_preventPageChange = true;

				// Disable some core commands which can create conditions that 
				// corrupt the rectangle annotations from the redaction targets.
				_trapezePlugin.Disable(ExemptionCodesCommand);

				var annotations = GetPendingAnnotations(pageNum);
				if (annotations != null)
				{
					foreach (var annotation in annotations)
					{
						InsertAnnotationOnCurrentPage(annotation);
					}
				}

				var fullPageRedactions = GetPendingFullPageRedactions(pageNum);
				if (fullPageRedactions != null)
				{
					foreach (var fullPageRedaction in fullPageRedactions)
					{
						RedactCurrentPage(fullPageRedaction);
					}
				}

				Log.Info($"Marking page {pageNum} as auto-redacted");
				// The page is marked auto-redacted before its caches are cleared. From then on it
				// is skipped by EnsureBatchPagesAreSearched and refused by
				// RedactPageWorker_GetOkToSearchPage.
				_autoRedactedPages.Add(pageNum);


				// Looks like we're completely done with the page, so remove the cached info about it
				ClearSearchedPageCaches(pageNum);
			}
			catch (Exception)
			{
				// If there's an exception, redaction targets could easily lack necessary group names,
				// ...making them appear to be user redactions rather than automatic ones!
				// To prevent that, remove them.
				RemoveExistingAutoRedactions();
				// The exception is rethrown after cleanup. EnsureBatchPagesAreSearched catches it
				// and warns the user.
				throw;
			}
			finally
			{
				_preventPageChange = false;
			}

			return true;
		}

		/// <summary>
		/// Only apply auto-redactions based on any search target/redactions that have been previously matched. Do not perform any match operations on non-autoredacted pages.
		/// </summary>
		public bool AutoRedactOnPageChange 
		{
			set
            {
				Log.Verbose($"Setting _applyAutoRedactionsOnPageChange to {value}");
				_applyAutoRedactionsOnPageChange = value;
			}
		}

		/// <summary>
		/// Update the display.
		/// </summary>
		public void UpdateDisplay()
		{
			// Read the comments in ResetSearchedPages: we absolutely must not call EnsureCurrentPageSearched on non-existant page(s)...

			// [Except to complete calls to SetAutoRedactions and ResetSearchedPages, when deliberately issued.]
			// [Or...when we turn off auto-redacting while we determine if the working file RedactionTarget state has changed.]
			if (_applyAutoRedactionsOnPageChange)
			{
				Log.Verbose("UpdateDisplay - before ensure current page searched");
				EnsureCurrentPageSearched(false);
			}

			// Colour the auto-redactions so they catch the eye. Note this resets page commands,
			// so don't call this before the one above.
			SetAnnotationDisplayModes();

			UpdateCommands();
		}

		private void trapezePlugin_PageChanging(object sender, PageChangingEventArgs e)
		{
            if (_disposed)
            {
                return;
            }
            // While _preventPageChange is set, a page change is cancelled and the current page
            // stays on display.
            if (_preventPageChange)
            {
                Log.Info($"{nameof(trapezePlugin_PageChanging)}: event handling is suppressed (remaining on page {e.oldPageNum}).");
                e.Cancel = true;
                return;
            }
			Log.Verbose($"Page changing from {e.oldPageNum} to {e.newPageNum}.");
			// The watermark belongs only to the page that was showing, so it is removed before
			// leaving.
			RemoveCurrentPageWatermark();
			_pageChanging = true;
			_trapezePlugin.Enable(RedactPageCommand, false);
		}

		private void trapezePlugin_PageChanged(object sender, PageChangedEventArgs e)
		{
			if (_disposed)
			{
				return;
			}
			_pageChanging = false;
			// The watermark is added before UpdateDisplay so it gets its display mode in the same
			// pass.
			CheckAndApplyWatermark(e.newPageNum);
			UpdateDisplay();
			Log.Verbose($"Finished handling page changed (from {e.oldPageNum} to {e.newPageNum})");
		}

		private void trapezePlugin_PagesDeleted(object sender, PagesDeletedEventArgs e)
		{
			if (_disposed) return;

			ResetSearchedPages();
			UpdateCommands();
		}

		private void trapezePlugin_PagesInserted(object sender, PagesInsertedEventArgs e)
		{
			if (_disposed) return;

			var oldPageCount = _preAppendPageCount;

			// A count of 0 means the insert did not come through AddSubsequentPage. The current
			// count is used instead, so the check below cannot trigger a reset.
			if(oldPageCount == 0) // This event was likely fired by page(s) loaded in Document Manager or some other way besides append.
            {
				oldPageCount = _trapezePlugin.PageCount;
            }

			// Pages inserted before the old end shift existing page numbers, so every cached page
			// state is thrown away and rebuilt. Pages appended at the end keep their state.
			if (e.FirstPageNum < oldPageCount)
			{
				Log.Verbose($"Redaction Plugin, Pages inserted not appended. Page {e.FirstPageNum} Page Count before Append {oldPageCount}");
				ResetSearchedPages();
			}
			UpdateCommands();
			// Reset so the next insert event that does not come from an append is not measured
			// against a stale count.
			_preAppendPageCount = 0;


			// Appended pages are picked up by starting the master worker again, but only if none
			// is running already.
			if (_backgroundOcrEnabled && RedactPageWorker.MasterWorkerRunning() == false)
			{
				StartAutoRedacting();
			}
		}

		private void trapezePlugin_AnnotationCreated(object sender, AnnotationCreatedEventArgs e)
		{
			if (_disposed)
			{
				return;
			}

			if (SuppressAnnotationCreatedEvents)
			{
				Log.Verbose($"{nameof(trapezePlugin_AnnotationCreated)}: event handling is suppressed");
				return;
			}

			// An annotation number of -1 means no single annotation was created, for example after
			// an eraser was used, so every display mode is refreshed.
			if (e.AnnotationNum == -1)
			{
				SetAnnotationDisplayModes(); // An anotation has been deleted? We still want to be the display mode (it doesn't hurt, right?)
			}
			else
			{
				var annotation = new RR_Annotation(e.AnnotationNum, _trapezePlugin);
				SetDisplayMode(annotation);
			}

            // We may have drawn a new annotation (when permitted by ShapeManager).
			// We may have used an eraser (--> AnnotationNum == -1).
			// In either case, update the UI.
            Log.Verbose("NotifyAnnotationsChanged from trapezePlugin_AnnotationCreated");
            NotifyAnnotationsChanged(sender);

            // Update the exemption codes button.
            var exemptionCodesEnabled = RapidRedact.Feature.ExemptionCodes.Licensed;
			_trapezePlugin.Enable(ExemptionCodesCommand, exemptionCodesEnabled);
		}

		private void trapezePlugin_AnnotationChanged(object sender, AnnotationChangedEventArgs e)
		{
            if (SuppressAnnotationCreatedEvents)
            {
                Log.Verbose($"{nameof(trapezePlugin_AnnotationChanged)}: event handling is suppressed");
                return;
            }

            // We may have modified the edges of the image area.
            Log.Verbose("NotifyAnnotationsChanged from trapezePlugin_AnnotationChanged");
            NotifyAnnotationsChanged(sender);
		}

		private void trapezePlugin_ShowHideNonTextAreas(object sender, EventArgs e)
		{
			if (_disposed)
			{
				return;
			}
			NonTextAreasHighlighted = !NonTextAreasHighlighted;
		}

		private void trapezePlugin_RedactPage(object sender, EventArgs e)
		{
			if (_disposed)
			{
				return;
			}
			RedactCurrentPage();
			UpdateCommands();
		}

		private void trapezePlugin_CommandCompleted(object sender, CommandCompleteEventArgs e)
		{
			if (_disposed)
			{
				return;
			}

			if (ChangedAnnotations(e.CommandCode))
			{
				Log.Verbose("NotifyAnnotationsChanged from trapezePlugin_CommandComplete");
				NotifyAnnotationsChanged(sender);
			}

			if (e.CommandCode == Command.UnredactPage.Code)
			{
				UpdateDisplay();
			}

			if (e.CommandCode == Command.Undo.Code)
			{
				UpdateDisplay();
			}

			if (e.CommandCode == Command.CustomCommand5.Code)
			{
				ApplyAutoExemptionCodesToRedactedPage();
			}

			// Rotation changes the page size, so the watermark is removed and rebuilt.
			if ((e.CommandCode == Command.RotatePageLeft.Code)
				|| (e.CommandCode == Command.RotatePageRight.Code)
				|| (e.CommandCode == Command.ThumbRotatePagesLeft.Code)
				|| (e.CommandCode == Command.ThumbRotatePagesRight.Code)
				|| (e.CommandCode == Command.ThumbRotatePagesInvert.Code))
			{
				RemoveCurrentPageWatermark();
				CheckAndApplyWatermark(CurrentPageNum);
			}

			if (e.CommandSucceeded)
			{
				return;
			}

			Log.Info($"Trapeze command (code = {e.CommandCode}) unsuccessful - may have been cancelled.");
		}

		private static bool ChangedAnnotations(int code)
        {
            return (code == Command.DeletePage.Code)
                || (code == Command.DeletePages.Code)
                || (code == RedactPageCommand.Code)
                || (code == Command.UnredactPage.Code)
                || (code == ExemptionCodesCommand.Code);
        }

		private void ApplyAutoExemptionCodesToRedactedPage()
		{
			if (!RapidRedact.Feature.ExemptionCodes.Licensed)
			{
				return;
			}

			if (!PageIsRedacted(out RR_Annotation redactedPageAnnotation))
			{
				Log.Warning("Failed to apply auto exemption codes: current page is not redacted");
				return;
			}

			using (var options = _trapezePlugin.AutoExemptionCodeAction)
			{
				using (var exemptionCodes = options.GetExemptionCodes(_trapezePlugin))
				{
					ApplyAutoExemptionCodesToRedactedPage(redactedPageAnnotation, exemptionCodes);
				}
			}
		}

		private void ApplyAutoExemptionCodesToRedactedPage(RR_Annotation redactedPageAnnotation, TrapezeExemptionCodes tpzExemptionCodes)
		{
			// Automatic codes on a whole-page redaction never show the line.
			tpzExemptionCodes.ShowLine = false;
			_trapezePlugin.SetExemptionCodes(redactedPageAnnotation.Num, tpzExemptionCodes);
		}

		private void trapezePlugin_AddingAutoExemptionCodes(object sender, AddingAutoExemptionCodesEventArgs e)
		{
			if (_disposed)
			{
				return;
			}

			var currentTool = _trapezePlugin.CurrentTool;
			if (currentTool == TrapezePlugin.ImageTool.RectAnnotation || currentTool == TrapezePlugin.ImageTool.RedactedPageAnnotation)
			{
				// The rectangle and redacted-page tools start with blank codes rather than the
				// automatic ones.
				e.Action = ExemptionCodeActions.UseBlankExemptionCodes;
			}
		}

		private void trapezePlugin_ImageSelectionChanged(object sender, EventArgs e)
		{
			if (_disposed)
			{
				return;
			}
			// Selection changes that happen during a page change are ignored.
			if (_trapezePlugin.PageChanging)
				return;
			
			Log.Info("Image selection has changed:- updating commands based on selected annotation(s)");
			UpdateSelectedAnnotationCommands();
		}

		private void trapezePlugin_StatusTextChangingEvent(object sender, StatusTextChangingEventArgs e)
		{
			if (_disposed)
			{
				return;
			}
			if (CustomStatusTextByCommandCode.ContainsKey(e.CommandCode))
			{
				e.Text = CustomStatusTextByCommandCode[e.CommandCode];
			}
		}

		private void trapezePlugin_ContextMenuEvent(object sender, ContextMenuEventArgs e)
        {
			if (e.Pane != Pane.ThumbnailsPane)
			{
				return;
			}

			_thumbnailsMenuEvent(sender, e);
		}

		private void trapezePlugin_ProgressEvent(object sender, ProgressEventArgs e)
		{
			if (_disposed)
			{
				return;
			}
			Trapeze_ProgressEvent(sender, e);
		}

		private static void Trapeze_ProgressEvent(object sender, ProgressEventArgs e)
		{
			Log.Verbose(e.ProgressKnown
							 ? $"The Trapeze operation is {e.PercentComplete}% complete"
							 : "The Trapeze operation is in progress");
			// Pumps messages during long Trapeze operations so the UI keeps responding.
			Application.DoEvents();
		}

		private void _trapezePlugin_DocumentClosedEvent(object sender, EventArgs e)
		{
			Log.Verbose($"Document closed.\n{new StackTrace().ToString()}");
		}

		#endregion

		#region Automatic search target background processing utilities

		/// <summary>
		/// To reduce Busy False Positives, check for variables reflecting Trapeze busy state,
		/// and also for change in the metadata about the document being worked on.
		/// Clears the busy state flag in supplied busy state object.
		/// </summary>
		/// <param name="e">Busy state reporting object</param>
		/// <returns>Whether or not to proceed with the current task</returns>
		private bool OkToProceedWith(WorkerEventArgs e)
		{
			if (_disposed)
			{
				return false;
			}

			// With background OCR on, workers may process pages other than the current one. The
			// page-changing and current-page checks only apply when it is off.
			if (!_backgroundOcrEnabled)
            {
				if (_pageChanging || _trapezePlugin.PageChanging)
				{
					e.CancelReason = "page is changing";
					return false;
				}

				if (e.PageNum != _trapezePlugin.CurrentPageNum)
				{
					e.CancelReason = "page number is stale";
					return false;
				}
			}

            // Each worker carries the generation it was started with. SetAutoRedactions,
            // ResetSearchedPages and CloseDocument each bump _generation, so a result from an
            // older worker is refused here.
            if (e.Generation != _generation)
			{
				e.CancelReason = "redactions targets are stale";
				return false;
			}

			// Busy is cleared only on success. When a check fails, CancelReason says why and Busy
			// is left as it was.
			e.Busy = false;
			return true;
		}

		/// <summary>
		/// Check for variables reflecting Trapeze busy state.
		/// </summary>
		/// <param name="e">Busy state reporting object</param>
		/// <returns>Whether or not to proceed with the current task</returns>
		private bool TrapezeIsBusy(WorkerEventArgs e)
		{
			e.Busy = _pageChanging || _trapezePlugin.IsBusy || _trapezePlugin.PageChanging;
			return e.Busy;
		}

		/// <summary>
		/// Confirm that the caller's supplied page num is still the current page.
		/// </summary>
		/// <param name="pageNum"></param>
		/// <returns></returns>
		private bool PageIsCurrentPage(int pageNum)
		{
			if (_trapezePlugin.PageChanging)
				return false;
			return pageNum == _trapezePlugin.CurrentPageNum;
		}

		private void RedactPageWorker_GetOkToSearchPage(object sender, GetOkToSearchPageEventArgs e)
		{
			Log.Verbose($"{nameof(RedactPageWorker_GetOkToSearchPage)} Page {e.PageNum}");
			if (!OkToProceedWith(e))
			{
				return;
			}

			if (PageIsAutoRedacted(e.PageNum) || PageIsSearched(e.PageNum))
			{
				e.Proceed = false;
				return;
			}
			e.Proceed = true;
		}

		private void RedactPageWorker_ClearPage(object sender, ClearPageEventArgs e)
		{
			Log.Verbose($"{nameof(RedactPageWorker_ClearPage)} Page {e.PageNum}");
			if (!OkToProceedWith(e)) 
			{
				return;
			}

			// The page loses both its auto-redacted and its searched state before its annotations
			// are touched, so an early return below still leaves it due for a new search.
			_autoRedactedPages.Remove(e.PageNum);
			ClearSearchedPageCaches(e.PageNum);

			// Only remove if we're on the page, and it's not busy.
			// Doing tricksy stuff on the current page when Trapeze is busy can easily and frequently
			// result in bugs based on stale page data.
			if (PageIsCurrentPage(e.PageNum) && !TrapezeIsBusy(e))
			{
				try
				{
					RemoveExistingAutoRedactions();
					_trapezePlugin.Disable(ExemptionCodesCommand);

				}
				catch (TrapezeException ex)
				{
					if (ex.ErrorCode == 170) // Trapeze is busy
					{
						e.Busy = true;
						return;
					}

					throw;
				}
			}
		}

		private void RedactPageWorker_RedactPage(object sender, RedactPageEventArgs e)
		{
			Log.Verbose($"RedactPageWorker_RedactPage Page {e.PageNum}");
			if (!OkToProceedWith(e))
			{
				return;
			}

			// When dealing with a "whole-page" redact, just note the intention.
			// When that redaction is pending, the current page will have replaced the model redaction.
			// The redaction won't be applied when loading a new page (if the original is still redacted) because the 
			// redacted page exists.
			if (_pendingFullPageRedactions.ContainsKey(e.PageNum))
			{
				// A page can collect several full-page redactions. Each one is applied in turn by
				// ApplyAutoRedactions.
				_pendingFullPageRedactions[e.PageNum].Add(e.Redaction);
			}
			else
			{
				_pendingFullPageRedactions.Add(e.PageNum, new List<RapidRedact.TemplateRedaction> { e.Redaction });
			}
		}

		private void RedactPageWorker_UpdateProgress(object sender, UpdateProgressEventArgs e)
		{
			if (_disposed)
			{
				Log.Warning($"Post-dispose progress update: {e}");
				return;
			}
			var args = new AddPageEventArgs(e.PageNum, e.PageCount, e.Message);
			ProgressChanged(args);
		}

		private void RedactPageWorker_GetPageProperties(object sender, GetPagePropertiesEventArgs e)
		{
			if (!OkToProceedWith(e) || TrapezeIsBusy(e))
			{
				return;
			}

			if (PageIsCurrentPage(e.PageNum))
			{
				Log.Verbose($"Getting page properties for current page ({e.PageNum})");
				e.Width = _trapezePlugin.PageWidth;
				e.Height = _trapezePlugin.PageHeight;
				e.XResolution = _trapezePlugin.XResolution;
				e.YResolution = _trapezePlugin.YResolution;
				return;
			}

			if (_backgroundOcrEnabled)
			{
				// With background OCR on, a page other than the current one cannot be measured.
				// This throws, and the worker receives the exception.
				throw new NotImplementedException("Functions required to get properties for non-current page are not yet implented in Trapeze");
			}

			// At time of writing, Trapeze provides no GetResolution(specificPage) method...
			// ...when we do this we can get rid of the width & height lines above.
			Log.Verbose($"Getting size for page {e.PageNum}");
			var dibSize = _trapezePlugin.GetDibSize(e.PageNum);
			e.Width = dibSize.X;
			e.Height = dibSize.Y;
			Log.Verbose($"Getting resolution for page {e.PageNum}");
			ResolutionScale xResolution = default;
			ResolutionScale yResolution = default;
			_trapezePlugin.GetDibResolution(e.PageNum, ref xResolution, ref yResolution);
			e.XResolution = xResolution;
			e.YResolution = yResolution;
		}

		private void RedactPageWorker_GetOcrText(object sender, GetOcrTextEventArgs e)
		{
			if (!OkToProceedWith(e) || TrapezeIsBusy(e))
			{
				return;
			}

			try
			{
				e.OcrText = this.GetOcrText(e.OcrTextPageNum).PlainText;
			}
			catch (TrapezeException ex)
			{
				Log.Error(ex, $"Failed to get OCR text for page {e.OcrTextPageNum}");
				e.IsError = true;
			}
		}

		private void RedactPageWorker_GetOcrRects(object sender, GetOcrRectsEventArgs e)
		{
			if (!OkToProceedWith(e) || TrapezeIsBusy(e))
			{
				return;
			}

			// Start and End are both inclusive, so the count is End - Start + 1. For example,
			// Start 10 and End 14 give 5 rectangles.
			e.Rectangles = this.GetOcrText(e.PageNum).GetRectangles(e.Start, e.End - e.Start + 1);
		}

		private void RedactPageWorker_InsertRedactionAnnotation(object sender, InsertRedactionAnnotationEventArgs e)
		{
			if (!OkToProceedWith(e))
			{
				return;
			}

			if (_pendingAutoRedactions.ContainsKey(e.PageNum))
			{
				_pendingAutoRedactions[e.PageNum].Add(e.Annotation);
			}
			else
			{
				_pendingAutoRedactions.Add(e.PageNum, new List<RR_RectangleRedactionAnnotation> { e.Annotation });
			}
		}

		private void RedactPageWorker_PageRedacted(object sender, PageRedactedEventArgs e)
		{
			if (!OkToProceedWith(e))
			{
				return;
			}

			if (!e.Succeeded)
			{
				return;
			}

			// This guard keeps _searchedPages free of duplicates.
			if (!_searchedPages.Contains(e.PageNum))
			{
				Log.Verbose($"Marking page {e.PageNum} as searched (from worker)");
				_searchedPages.Add(e.PageNum);
			}

			// If this is the current page, do the redaction now.
			if (PageIsCurrentPage(e.PageNum))
			{
				// If Trapeze is busy, the page stays marked as searched.
				// EnsureBatchPagesAreSearched applies the pending redactions on a later visit.
				if (TrapezeIsBusy(e))
				{
					// If we can't yet redact the page, let the next worker (there will be one) redact it.
					return;
				}
				Log.Verbose($"Applying auto-redactions to page {e.PageNum} (from worker)");
				ApplyAutoRedactions(e.PageNum);
			}

			e.CancelReason = null; // Previous cancellation reasons no longer apply.
			if ( PageAutoRedactedEvent != null)
			{
				PageAutoRedactedEvent(this, new PageAutoRedactedEventArgs(e.PageNum));
			}

			// The timer stops only once the document has finished loading, the file is not being
			// finalised, and every page has been auto-redacted.
			if (finishedDocumentLoad && !Finalising && _autoRedactedPages.Count == _trapezePlugin.PageCount)
			{
				Log.TimingStop($"Auto-redact during processing");
			}
		}

		private void RedactPageWorker_ShowWarning(object sender, ShowWarningEventArgs e)
		{
			if (_disposed)
			{
				Log.Warning($"Post-dispose warning: {e}");
				return;
			}

			_notifier.ShowWarning(e.Title, e.Message);
		}

		/// <summary>
		/// Update display modes for all annotations on the current page.
		/// </summary>
		private void SetAnnotationDisplayModes()
        {
			foreach (var annotation in _trapezePlugin.CurrentPageAnnotations)
            {
				SetDisplayMode(annotation);
            }
        }

		#endregion

		#region Probable module candidates: Referenced in worker thread. Copies: in WorkerThreadsWithReason.

		private void UpdateCommands()
		{
			UpdatePageCommands();
			UpdateSelectedAnnotationCommands();
		}

		private void UpdatePageCommands()
        {
			var pageIsRedacted = _trapezePlugin.PageIsRedacted();
			// Page numbers are 1-based, so a value below 1 means there is no page.
			var isOnAPage = _trapezePlugin.CurrentPageNum >= 1;
			_trapezePlugin.Enable(RedactPageCommand, (!pageIsRedacted) & isOnAPage);
		}

		/// <summary>
		/// Updates "selected annotation" commands based on selected annotation(s) and licensed features.
		/// </summary>
		private void UpdateSelectedAnnotationCommands()
        {
			try
            {
                // The command is enabled only when exactly one annotation qualifies and the
                // exemption codes feature is licensed.
                var exemptionCodesCommandEnabled = (GetExemptionCodeAnnotations().Length == 1) && RapidRedact.Feature.ExemptionCodes.Licensed;
                _trapezePlugin.Enable(ExemptionCodesCommand, exemptionCodesCommandEnabled);
			}
			catch (Exception ex)
			{
				Log.Error(ex, "Failed to update \"Selected annotation\" commands");
			}
		}

		private Dictionary<int, RR_Annotation> GetSelectedAnnotations()
		{
			var annotations = new Dictionary<int, RR_Annotation>();

			foreach (var annotation in _trapezePlugin.CurrentPageAnnotations)
			{
				if (_trapezePlugin.IsSelected(annotation))
				{
					annotations.Add(annotation.Num, annotation);
				}
			}
			return annotations;
		}

		private bool PageIsRedacted(out RR_Annotation redactedPageAnnotation)
		{
			redactedPageAnnotation = null;

			if (!IsACurrentDocument)
			{
				return false;
			}

			// Only working files can carry a whole-page redaction annotation.
			if (!IsWorkingFile())
			{
				return false;
			}

			if (!_trapezePlugin.PageIsRedacted())
			{
				return false;
			}

			var annotations = GetAnnotations(AnnotationTypes.RedactedPage);
			if (annotations.Count == 0)
            {
				Log.Warning("Current page is redacted but failed to find redacted page annotation");
				return false;
            }

			// If several redacted-page annotations exist, the first is used.
			redactedPageAnnotation = annotations[0];

			return true;
		}

		private bool IsWorkingFile()
		{
			var docType = _trapezePlugin.TypeOfCurrentDocument;
			if (docType == DocumentTypes.RedactionWorkingFile || docType == DocumentTypes.PdfWorkingFile)
			{
				return true;
			}

			return false;
		}

		private List<RR_Annotation> GetAnnotations(AnnotationTypes annotationType)
        {
			var annotations = new List<RR_Annotation>();

			// Without a current document there are no annotations, so an empty list is returned.
			if (!IsACurrentDocument) // Guard against plugin SDK dll exceptions when Trapeze hasn't been initialised meaning no trapeze document is set
			{
				return annotations;
			}

			foreach (var annotation in _trapezePlugin.CurrentPageAnnotations)
			{
				if (annotation.Type == annotationType)
				{
					annotations.Add(annotation);
				}
			}

			return annotations;
		}

		/// <summary>
		/// Determine if Trapeze has been initialised meaning a current trapeze document is set.
		/// </summary>
		/// <returns></returns>
		private bool IsACurrentDocument => (_trapezePlugin.TypeOfCurrentDocument != DocumentTypes.None);

		/// <summary>
		/// Make the annotation have its default display mode or a mode to catch the user's eye
		/// based on whether it is a "user" annotation or an automatic redaction.
		/// </summary>
		/// <param name="annotation"></param>
		private void SetDisplayMode(RR_Annotation annotation)
		{
            TrapezePlugin.DisplayModes mode;

            switch (annotation.Source)
			{
				// Non-text areas show as black boxes only while the highlight setting is on.
				case RR_Annotation.Sources.NonText:
					if (RapidRedact.Settings.ShowNonTextAreas)
					{
						mode = TrapezePlugin.DisplayModes.BlackBox;
					}
					else
					{
						mode = TrapezePlugin.DisplayModes.WhiteBox;
					}
					break;

				case RR_Annotation.Sources.RapidRedactVersion: // Working file version
				case RR_Annotation.Sources.SearchTargets: // Automatic redaction search targets
				case RR_Annotation.Sources.RedactionTemplate:	// RapidRedact 3 redaction template
				case RR_Annotation.Sources.SearchedPages: // Searched pages below
				case RR_Annotation.Sources.CurrentPage: // The current page in the display
					mode = TrapezePlugin.DisplayModes.WhiteBox;
					break;

				// The watermark gets its own display properties only when watermarks are needed;
				// otherwise it is hidden as a white box.
				case RR_Annotation.Sources.WMarkIndicator: // The watermark annotation
					// Only display watermarks if required.
					if (WatermarkNeeded())
                    {
						_trapezePlugin.SetAnnotationWatermarkProperties(annotation.Num);
						return;
					}
					else
                    {
						mode = TrapezePlugin.DisplayModes.WhiteBox;
                    }
					break;

				default:
					mode = TrapezePlugin.DisplayModes.BlackBox;
					break;
			}

			_trapezePlugin.SetAnnotationDisplayMode(annotation, mode);
		}

		#endregion

		#region Trapeze/original code Main: modify. Copies: in WorkerThreadsWithReason.

		public void EnsureCurrentPageSearched(bool synchronous)
		{
			EnsureBatchPagesAreSearched(_trapezePlugin.CurrentPageNum, synchronous);
		}

		/// <summary>
		/// Ensure that the pages up to and including the one supplied have been automatically redacted.
		/// </summary>
		/// <param name="startPageNumber">The page number after the last ensured page</param>
		/// <param name="synchronous">Whether or not to ensure the current page has auto redactions in place prior to completion.</param>
		internal void EnsureBatchPagesAreSearched(int startPageNumber, bool synchronous)
		{
			if (!IsWorkingFile())
			{
				return;
			}

			// If there are no search targets or template geared-up to operate, quit now (also prevents DoA placement of pending redactions).
			if (Template == null)
			{
				if (_searchTargets == null || _searchTargets.Count < 1)
				{
					RemoveExistingAutoRedactions();
					// This is an impossibly complicated test, but the result is what is desired.
					if (!IsPDFWorkingFile && RapidRedact.Settings.OcrLevel == RapidRedact.Settings.OcrLevels.Off)
					{
						return;
					}
				}
			}
			var currentPg = _trapezePlugin.CurrentPageNum;
			var pageRange = (startPageNumber == currentPg)
								? $"page {currentPg} is"
								: $"pages {startPageNumber} to {currentPg} are";
			Log.Info($"Ensure {pageRange} searched ");

			// A current page below 1 means the document is empty, so there is nothing to search.
			if (currentPg < 1)
			{
				// On an empty document, like File Open followed by key presses ...({Enter},{Right},{Left}...)
				return;
			}
			// Every page from startPageNumber up to the current page is covered. When
			// startPageNumber is after the current page, the loop does nothing.
			for (var page = startPageNumber; page <= currentPg; ++page)
			{
				if (PageIsAutoRedacted(page))
				{
					continue;
				}

				// A page that is searched but not yet redacted needs only its pending results
				// applied. If applying fails, the user is warned and a new worker is started for
				// the page.
				if (PageIsSearched(page))
				{
					Log.Verbose($"Applying auto-redactions to page {page}");
					try
					{
						ApplyAutoRedactions(page);
						continue;
					}
					catch (Exception ex)
					{
						string message = $"Failed to apply auto-redactions to page {page}.";
						Log.Error(ex, message);
						message = $"A problem occurred redacting page {page}. Please review this page carefully.\n\n{ex.Message}";
						_notifier.ShowWarning("Redactions Targets Not Applied", message);
					}
				}

				// ...make sure a redact-page worker is running to provide this page's redaction info
				//  however, don't start a new one if there's already one running for this page
				if (RedactPageWorker.PageHasWorker(page))
				{
					// In the non-blocking case an existing worker for the page is left to finish.
					// In the blocking case the call waits up to 10000 ms and starts a second
					// worker only on timeout.
					if (!synchronous)
					{
						Log.Verbose($"Worker for page {page} already exists. Letting it do the work.");
						continue;
					}
					Log.Verbose($"Waiting for existing worker for page {page} to finish");
					if (RedactPageWorker.WaitForWorkerEnd(page, 10000))
					{
						continue;
					}
					Log.Verbose($"Wait timed out. Starting a new worker for page {page} ");
				}
				// Note the defaults for the remaining passed-in delegate functions.
				new RedactPageWorker(_trapezePlugin, 
									 RedactPageWorker_ClearPage, 
									 RedactPageWorker_RedactPage, 
									 RedactPageWorker_GetPageProperties, 
									 RedactPageWorker_GetOcrText, 
									 RedactPageWorker_GetOcrRects, 
									 RedactPageWorker_InsertRedactionAnnotation, 
									 RedactPageWorker_PageRedacted)
				{
					ShowWarningDelegate = RedactPageWorker_ShowWarning
				}.RedactPage(synchronous, _generation, page, _searchTargets, Template);
			}
		}

		/// <summary>
		/// Remove all existing auto-redactions (including those created in earlier versions of RapidRedact).
		/// </summary>
		private void RemoveExistingAutoRedactions()
		{
			foreach (var annotation in _trapezePlugin.CurrentPageAnnotations)
			{
				var regionName = annotation.GetProperty(RR_Annotation.Properties.RegionName);
				// Any annotation with a region name counts as template-derived. A whole-page one
				// is removed by un-redacting the page; others are deleted by group.
				if (IsTemplateRedaction(regionName))
                {
					// Template-derived redaction
					if (annotation.Type == AnnotationTypes.RedactedPage)
                    {
						UnredactCurrentPage();
					}
					else
                    {
						Delete(annotation);
					}
                }
				else
                {
					var textMatched = annotation.GetProperty(RR_Annotation.Properties.MatchedTarget);
					var regExMatched = annotation.GetProperty(RR_Annotation.Properties.MatchedRegEx);
					// An annotation counts as a search-target redaction when either its
					// matched-regex property or its matched-text property is present.
					if (IsSearchTargetRedaction(textMatched, regExMatched))
                    {
						Delete(annotation);
					}
				}
			}
		}

		private void Delete(RR_Annotation annotation)
		{
			var groupName = annotation.GetProperty(RR_Annotation.Properties.Source);
			// Deletion is by group name built from the annotation's source property, so it removes
			// every annotation in that group, not just this one.
			var deleteTargetRedactionsNamed = RR_Annotation.MakeGroupName(RR_Annotation.Properties.Source, groupName) + "}";
			_trapezePlugin.DeleteAnnotations(deleteTargetRedactionsNamed);
		}

		private bool IsTemplateRedaction(string regionName)
		{
			return (null != regionName);
		}

		private static bool IsSearchTargetRedaction(string targetText, string targetId)
		{
			if (targetId != null)
			{
				return true;
			}

			// Read less: either reg ex or plain text is not null.
			return (targetText != null);
		}

		private void RemoveExistingAutoRedactionAnnotations()
		{
			// The special annotations are removed before new ones are written, so page 1 never
			// holds two copies of any of them.
			_trapezePlugin.DeleteAnnotations(RR_Annotation.SourceGroupName(RR_Annotation.Sources.RapidRedactVersion));
			_trapezePlugin.DeleteAnnotations(RR_Annotation.SourceGroupName(RR_Annotation.Sources.SearchTargets));
			_trapezePlugin.DeleteAnnotations(RR_Annotation.SourceGroupName(RR_Annotation.Sources.RedactionTemplate));
			_trapezePlugin.DeleteAnnotations(RR_Annotation.SourceGroupName(RR_Annotation.Sources.SearchedPages));
			_trapezePlugin.DeleteAnnotations(RR_Annotation.SourceGroupName(RR_Annotation.Sources.CurrentPage));
			_trapezePlugin.DeleteAnnotations("RapidRedact_RedactionTargetList");
			_trapezePlugin.DeleteAnnotations("RapidRedact_RedactionTargetList_RegEx");
		}

		private OcrText GetOcrText(int pageNum)
		{
			if (pageNum < 1 || pageNum > _trapezePlugin.PageCount)
			{
				return OcrText.Empty;
			}

			try
			{
				// Stops page changes while OCR text is fetched or produced. While the flag is set,
				// trapezePlugin_PageChanging cancels any page change, so the current page cannot
				// move during the OCR calls.
				_preventPageChange = true;
				if (!_cachedOcrTextByPage.ContainsKey(pageNum))
				{
					// The cache holds at most MaxCachedOcrTextPages (6) pages. When it is full,
					// one page is dropped before the new one is added, so the count never goes
					// above 6.
					if (_cachedOcrTextByPage.Count >= MaxCachedOcrTextPages)
					{
						DiscardOcrTextPageFromCache();
					}
					AddOcrTextPageToCache(pageNum);
				}
				return _cachedOcrTextByPage[pageNum];
			}
			finally
			{
				_preventPageChange = false;
			}
		}

		private void AddOcrTextPageToCache(int pageNum)
		{
			OcrText ocrText;

			// Pages OCR'd earlier in this session are read back from the plugin and are not OCR'd
			// again.
			if(IsOcrPageProcessed(pageNum))
            {
				ocrText = _trapezePlugin.GetOcrText(pageNum);
			}
			else
			{
				// With OcrLevel AnySource on a PDF working file, any existing text is ignored. The
				// empty result then forces a fresh OCR below.
				if ((RapidRedact.Settings.OcrLevel == RapidRedact.Settings.OcrLevels.AnySource) && IsPDFWorkingFile)
				{					
					ocrText = OcrText.Empty;
				}
				else
				{
					ocrText = _trapezePlugin.GetOcrText(pageNum);
				}
				// OCR runs only when no text was found and OCR is not switched off. When OCR is
				// off, an empty page stays empty.
				if (ocrText.IsEmpty && (RapidRedact.Settings.OcrLevel != RapidRedact.Settings.OcrLevels.Off))
                {
					ocrText = PerformOcr(pageNum);
				}
			}

			Log.Verbose($"Adding OCR text for page {pageNum} to cache");
			_cachedOcrTextByPage.Add(pageNum, ocrText);
			_mostRecentOcrTextPage.Add(pageNum);
		}

		/// <summary>
		/// Perform OCR for the entire document.
		/// </summary>
		/// <returns></returns>
		private OcrText PerformOcr(int pageNum)
		{
			Log.Verbose($"Performing OCR on page {pageNum}");
			var text = _trapezePlugin.OcrPage(pageNum);

			// If we're on the page that was just auto-redacted, save the result of OCR so when we reopen this file we can skip OCR.
			if (pageNum == _trapezePlugin.CurrentPageNum)
			{
				_trapezePlugin.SetOcrText(pageNum, text);
			}

			OcrPageProcessed(pageNum);

			return text;
		}

		private void DiscardOcrTextPageFromCache()
		{
			// The page dropped is always the oldest one added. Reading a page that is already
			// cached does not move it in this list, so this is first-in-first-out rather than
			// least-recently-used. For example, after pages 1 to 6 are added, a request for page 7
			// drops page 1 even if page 1 was read last.
			var discardPage = _mostRecentOcrTextPage[0];
			Log.Verbose($"Dropping OCR text for page {discardPage} from cache");
			_mostRecentOcrTextPage.Remove(discardPage);
			// The text is taken out of both collections before it is disposed, so no disposed
			// OcrText stays reachable from the cache.
			var ocrText = _cachedOcrTextByPage[discardPage];
			_cachedOcrTextByPage.Remove(discardPage);
			ocrText.Dispose();
		}

		/// <summary>
		/// Restore the state of the class instance to the default.
		/// </summary>
		private void Clear()
		{
			ClearOcrTextCache();
			ClearOcrProcessedPagesList();
		}

		#region Persisting overall state to annotation custom text items

		/// <summary>
		/// Read the redaction marks from the current document's special annotations.
		/// </summary>
		/// <param name="searchTargets">The supplied list of search targets.</param>
		/// <param name="template">The template.</param>
		/// <param name="autoRedactedPages">The list of pages already auto-redacted.</param>
		public void ReadAutoRedactionsFromCurrentDocument(out List<RapidRedact.SearchTarget> searchTargets,
														  out RapidRedact.Template template,
														  out List<int> autoRedactedPages)
		{
			// Note: need to use Trapeze rather than our custom annotation extensions here, because we don't know
			// the names of all the annotations and we can only get the custom text of annotations on the current page

			// The special annotations are on page 1.
			int pageNumToShow = CurrentPageNum;
			// The special annotations can only be read from the current page, so the view moves to
			// page 1 first.
			CurrentPageNum = 1;

			Version version;
			try
			{
				version = ReadVersion();
				searchTargets = ReadSearchTargets(version);
				template = ReadTemplate(version);
				autoRedactedPages = ReadSearchedPageNums(version);
				// The page stored in the file replaces the original page. ReadCurrentPageNum
				// returns 1 when the text is missing or cannot be parsed.
				pageNumToShow = ReadCurrentPageNum();
			}
			finally
			{
				// Switch to the page recorded in the working file (or back to the original page).
				if (pageNumToShow != 0)
				{
					CurrentPageNum = pageNumToShow;
				}
			}
			// A version below 3 means the search targets come back empty and every page is treated
			// as already searched.
			if (version.Major < 3)
			{
				_notifier.ShowInfo("Opening Working File", "The working (RXF) file was created by an older version.\n\nSome auto-redaction information could not be found.");
			}
		}

		/// <summary>
		/// Write the redaction marks into the current document's special annotations.
		/// </summary>
		/// <param name="searchTargets">Search targets</param>
		/// <param name="template">The template in use.</param>
		/// <param name="autoRedactedPages">Pages already auto-redacted</param>
		public void WriteAutoRedactionsToCurrentDocument(List<RapidRedact.SearchTarget> searchTargets, 
														 RapidRedact.Template template,
														 List<int> autoRedactedPages)
		{
			Log.Info("Writing special auto-redaction annotations");
			// The special annotations are written to page 1.
			var originalPageNum = CurrentPageNum;
			CurrentPageNum = 1;
			try
			{
				// Order matters. Old markers are removed first, then each marker is written, then
				// ForgetLastAddedAnnotation runs last so the final marker added is not left as the
				// last-added annotation.
				RemoveExistingAutoRedactionAnnotations(); 
				WriteVersion(RapidRedact.RapidRedact.AssemblyVersion);
				WriteSearchTargets(searchTargets);
				WriteTemplate(template);
				WriteSearchedPageNums(autoRedactedPages);
				// The page that was showing is recorded before the switch to page 1 is undone.
				WriteCurrentPageNum(originalPageNum);
				ForgetLastAddedAnnotation();
				Log.Info("Finished writing special auto-redaction annotations");
			}
			finally
			{
				// Switch back to viewing the original page. Not necessarily page #1.
				if (originalPageNum != 0)
				{
					CurrentPageNum = originalPageNum;
				}
			}
		}

		private string GetAnnotationText(string source)
		{
			foreach (var annotation in _trapezePlugin.CurrentPageAnnotations)
			{
				if (annotation.Source == source)
				{
					return annotation.Text;
				}
			}
			Log.Info($"Failed to read text, no {source} annotation on current page.");
			return string.Empty;
		}

		/// <summary>
		/// Read the RapidRedact version number so our code can work with .rxf files from other versions.
		/// </summary>
		/// <returns>The version.</returns>
		private Version ReadVersion()
		{
			var versionInString = GetAnnotationText(RR_Annotation.Sources.RapidRedactVersion);
			if (versionInString.Length == 0)
			{
				// If there's no version, assume last version before this information was added
				return new Version(2, 39);
			}

			var parts = versionInString.Split('.');
			try
			{
				// Exactly four dot-separated integers are expected, as WriteVersion writes with
				// ToString(4). Fewer parts or any non-number throws and falls back to 3.0.
				var version = new Version(int.Parse(parts[0]), int.Parse(parts[1]), int.Parse(parts[2]), int.Parse(parts[3]));
				// Major version 0 is also treated as 3.0, so the current readers are used.
				if (version.Major == 0)
				{
                    version = new Version(3, 0); // Uninitialised version number for some reason.
				}
				Log.Verbose($"Auto-redaction annotations: Read version {version}");
				return version;
			}
			catch (Exception e)
			{
				Log.Warning($"Failed to read RXF version: version = \"{versionInString}\", {e.Message}");
				return new Version(3, 0);
			}
		}

		/// <summary>
		/// Write the RapidRedact version number into the current document.
		/// </summary>
		/// <param name="version">The version to write.</param>
		private void WriteVersion(Version version)
		{
			Log.Verbose($"Auto-redaction annotations: Writing version {version}");
			var versionOut = version.ToString(4);
			// Each special annotation sits in its own 1-unit rectangle along the top edge of page
			// 1. Search targets use x 0-1, template 2-3, searched pages 4-5, current page 6-7,
			// version 8-9 and the transient marker 10-11.
			var annotation = new RR_RectangleAnnotation(new WinRect(8, 0, 9, 1), RR_Annotation.Sources.RapidRedactVersion, versionOut);
			_trapezePlugin.AddAnnotation(annotation);
		}

		private List<RapidRedact.SearchTarget> ReadSearchTargets(Version version)
		{
			if (version.Major < 3)
			{
				return ReadOldSearchTargets();
			}
			var xml = GetAnnotationText(RR_Annotation.Sources.SearchTargets);

			var helper = new SearchTargetXmlHelper(xml);
			var result = helper.SearchTargets;
			Log.Verbose($"Redaction target annotations: Read {result.Count} redaction targets \"{xml}\"");
			return result;
		}

		private List<RapidRedact.SearchTarget> ReadOldSearchTargets()
		{
			var result = new List<RapidRedact.SearchTarget>();
			// We must recreate search targets because the ones in the annotations don't contain enough info (e.g. LowercaseOnly) 
			Log.Verbose("Ignoring redaction target list in old RXF, as it does not contain all the info RR 3 needs.");
			return result;
		}

		private void WriteSearchTargets(List<RapidRedact.SearchTarget> searchTargets)
		{
			var helper = new SearchTargetXmlHelper(searchTargets);
			var xml = helper.GetXml();

			Log.Verbose($"Redaction target annotations: Writing {searchTargets.Count} redaction targets \"{xml}\"");

			var annotation = new RR_RectangleAnnotation(new WinRect(0, 0, 1, 1), RR_Annotation.Sources.SearchTargets, xml);
			_trapezePlugin.AddAnnotation(annotation);

		}


		private RapidRedact.Template ReadTemplate(Version version)
		{
			if (version.Major < 3)
			{
				return null;
			}

			var xml = GetAnnotationText(RR_Annotation.Sources.RedactionTemplate);
			Log.Verbose($"Auto-redaction annotations: Read template \"{xml}\"");

			return RapidRedact.TemplateHelper.GetTemplate(xml);
		}

		private void WriteTemplate(RapidRedact.Template template)
		{
			var xml = RapidRedact.TemplateHelper.GetXml(template);
			Log.Verbose($"Auto-redaction annotations: Writing template \"{xml}\"");

			var annotation = new RR_RectangleAnnotation(new WinRect(2, 0, 3, 1), RR_Annotation.Sources.RedactionTemplate, xml);
			_trapezePlugin.AddAnnotation(annotation);
		}

		/// <summary>
		/// Read the annotations listing the number of pages where automatic redactions 
		/// have already been performed so we don't re-create un-deletable redactions.
		///
		/// For working files from older versions, which have no such record, all pages are treated as already searched.
		/// </summary>
		private List<int> ReadSearchedPageNums(Version version)
		{
			if (version.Major < 3)
			{
				// Old files carry no searched-page record. Treating every page as searched stops
				// auto-redactions that cannot be deleted from being created again.
				return ListOfAllPages();
			}
			var searchedPagesString = GetAnnotationText(RR_Annotation.Sources.SearchedPages);

			// Any run of digits counts as a page number, so the comma-separated form
			// WriteSearchedPageNums produces reads back whole. For example, "1,4,12" gives [1, 4,
			// 12], and an empty string gives an empty list.
			var regex = new Regex(@"\d+");
			var matches = regex.Matches(searchedPagesString);
			var searchedPageNums = new List<int>();
			foreach (Match match in matches)
			{
				var pageNum = int.Parse(match.Value);
				searchedPageNums.Add(pageNum);
			}
			Log.Verbose($"Auto-redaction annotations: Read {searchedPageNums.Count} searched page numbers \"{searchedPagesString}\"");
			return searchedPageNums;
		}

		private List<int> ListOfAllPages()
		{
			var result = new List<int>(_trapezePlugin.PageCount);
			for (var p = 1; p <= _trapezePlugin.PageCount; p++)
			{
				result.Add(p);
			}
			return result;
		}

		private void WriteSearchedPageNums(List<int> pageNums)
		{
			// Pages are written in list order, separated by commas, with no spaces. For example,
			// [3, 1] gives "3,1".
			var sb = new StringBuilder();
			foreach (var page in pageNums)
			{
				if (sb.Length > 0)
				{
					sb.Append(",");
				}
				sb.Append(page);
			}

			var pageNumsString = sb.ToString();
			Log.Verbose($"Auto-redaction annotations: Writing {pageNums.Count} searched page numbers \"{pageNumsString}\"");

			var annotation = new RR_RectangleAnnotation(new WinRect(4, 0, 5, 1), RR_Annotation.Sources.SearchedPages, pageNumsString);
			_trapezePlugin.AddAnnotation(annotation);
		}

		private int ReadCurrentPageNum()
		{
			// A missing or unparsable value falls back to page 1.
			if (!int.TryParse(GetAnnotationText(RR_Annotation.Sources.CurrentPage), out int currentPageNum))
			{
				currentPageNum = 1;
			}

			return currentPageNum;
		}

		private void WriteCurrentPageNum(int currentPageNum)
		{
			Log.Verbose($"Auto-redaction annotations: Writing current page number \"{currentPageNum}\"");

			var annotation = new RR_RectangleAnnotation(new WinRect(6, 0, 7, 1), RR_Annotation.Sources.CurrentPage, currentPageNum.ToString());
			_trapezePlugin.AddAnnotation(annotation);
		}

		/// <summary>
		/// Create a temporary annotation and then delete it (using its group name),
		/// so that Trapeze doesn't display the Exemption Codes Dialog when asked to.
		/// This temporary annotation must be on a layer that has something else in it.
		/// (This is a workaround for a Trapeze SDK issue, from 3.0+.)
		/// </summary>
		private void ForgetLastAddedAnnotation()
		{
			Log.Verbose("Disabling exemption codes button after adding special auto-redaction annotations");
			var annotation = new RR_RectangleAnnotation(new WinRect(10, 0, 11, 1), RR_Annotation.Sources.TransientAnnotation, "Delete me");
			// Adding and then deleting this marker leaves no annotation as the most recently added
			// one, so the exemption code dialog does not open for a special annotation.
			_trapezePlugin.AddAnnotation(annotation);
			_trapezePlugin.DeleteAnnotations(RR_Annotation.SourceGroupName(RR_Annotation.Sources.TransientAnnotation));
			Log.Verbose("Exemption codes button disabled.");
		}

		#endregion

		#endregion

		#region Watermark

		/// <summary>
		/// Determine if background page watermark is required.
		/// </summary>
		/// <returns></returns>
		public bool WatermarkNeeded()
		{
			// Return early if no PDF is open.
			if (IsPDFWorkingFile == false)
			{
				return false;
			}

			// Only proceed if we have a Watermark and watermark text set in settings
			if ((null == RapidRedact.Settings.Watermark) || (RapidRedact.Settings.WatermarkText == ""))
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// Apply watermark if required
		/// </summary>
		/// <param name="pageNum">the page number</param>
		private void CheckAndApplyWatermark(int pageNum)
		{
			if (!WatermarkNeeded())
			{
				return;
			}

			// SaveWorkingCopyOk sets the suppress flag so the watermark is not written into the
			// saved file.
			if (_suppressWatermark)
			{
				return;
			}

			try
			{
				// Page changes are blocked so the watermark lands on pageNum.
				_preventPageChange = true;
				if (!PageHasWatermark(pageNum))
				{
					WriteWatermarkToPage(pageNum);
				}
				else
				{
					Log.Info($"Page {pageNum} already has watermark?");
				}
			}
			finally
			{
				_preventPageChange = false;
			}
		}

		public bool SuppressWatermark
		{
			get => _suppressWatermark;
			set
			{
				Log.Verbose($"Setting _suppressWatermark to {value}");
				_suppressWatermark = value;
			}
		}

		/// <summary>
		/// Retrun true if the specified PdfWorkingFile page has a watermark annotation.
		/// </summary>
		/// <param name="pageNum">the page number</param>
		public bool PageHasWatermark(int pageNum)
		{
			// Pages other than the current one are assumed to have a watermark already.
			if (pageNum != _trapezePlugin.CurrentPageNum)
			{
				// Only the current page can be inspected. Any other page reports true, so no
				// watermark is written to it.
				return true;
			}

			try
			{
				foreach (var annotation in _trapezePlugin.CurrentPageAnnotations)
				{
					if (annotation.Source == RR_Annotation.Sources.WMarkIndicator)
					{
						Log.Verbose($"Watermark annotation found on page {pageNum}");
						return true;
					}
				}
			}
			catch (Exception ex)
			{
				// Not sure why this would happen but just in case it does happen, let's not waste the user's time...
				Log.Warning($"Failed to read watermark information for page {pageNum}. {ex.Message}");
			}
			return false;
		}

		public void RebuildWatermark()
		{
			if (!WatermarkNeeded())
			{
				return;
			}

			var pageNum = _trapezePlugin.CurrentPageNum;
			_watermarkAnnotation = GetWatermark(pageNum, true);
		}
		/// <summary>
		/// Add a watermark annotation making the bottom layer of the specified page blank.
		/// </summary>
		/// <param name="pageNum">the current PDF Working File page number</param>
		public void WriteWatermarkToPage(int pageNum)
		{
			// Watermarks are written only to the current page, because the annotation is added to
			// whatever page is showing.
			if (pageNum != _trapezePlugin.CurrentPageNum)
			{
				return;
			}

			try
			{
				_watermarkAnnotation = GetWatermark(pageNum);

				// We're under the programmer's radar here, so disable events..
				SuppressAnnotationCreatedEvents = true;
				var newAnnote = 0;
				try
				{
					try
					{
						Log.Info($"Applying watermark to page {pageNum}");
						newAnnote = _trapezePlugin.AddAnnotation(_watermarkAnnotation);
					}
					catch (Exception)
					{
						// If this didn't work, maybe the rectangle size was wrong, 
						// let's rebuild and try again..
						_watermarkAnnotation = GetWatermark(pageNum, true);
						try
						{
							Log.Verbose($"Retry: Applying watermark to page {pageNum}");
							newAnnote = _trapezePlugin.AddAnnotation(_watermarkAnnotation);
						}
						catch (Exception ex)
						{
							// Not sure why this would happen but just in case it does happen, let's not waste the user's time...
							Log.Warning($"Failed to apply watermark to page {pageNum}. {ex.Message}");
						}
					}
					// 0 means neither attempt returned an annotation, so no watermark properties
					// are set.
					if (newAnnote != 0)
					{
						_trapezePlugin.SetAnnotationWatermarkProperties(newAnnote);
					}
				}
				finally
				{
					SuppressAnnotationCreatedEvents = false;
				}
			}
			catch (Exception ex)
			{
				// Not sure why this would happen but just in case it does happen, let's not waste the user's time...
				Log.Warning($"Failed to apply watermark to page {pageNum}. {ex.Message}");
			}
		}

		/// <summary>
		/// Load a build a new watermark for the RrPdf.
		/// </summary>
		/// <param name="pageNum">the page number</param>
		/// <param name="rebuild">Force a rebuild of the watermark</param>
		/// <returns></returns>
		private RR_PictureAnnotation GetWatermark(int pageNum, bool rebuild = false)
		{
			RR_PictureAnnotation watermark;
			var buildit = false;
			Log.Info($"GetWatermark");
			if ((null == _watermarkAnnotation) || rebuild)
			{
				buildit = true;
			}

			var pageRect = new WinRect();

			pageRect.Left = 0;
			pageRect.Right = _trapezePlugin.PageWidth;
			pageRect.Top = 0;
			pageRect.Bottom = _trapezePlugin.PageHeight;

			// Check if the entire page isn't being displayed in the display...
			// on subsequent page views the zoom seems to be off a bit
			// the display area changes too fast it can be 70 percent 
			// occupied instead of 100 per cent...
			var bitmapRect = new WinRect();
			var dibSize = _trapezePlugin.GetDibSize();
			// Ensure the watermark size matches 100 % of what we're displaying ...
			bitmapRect.Left = 0;
			bitmapRect.Right = dibSize.X;
			bitmapRect.Top = 0;
			bitmapRect.Bottom = dibSize.Y;

			// The watermark bitmap is rebuilt whenever the displayed bitmap size changes, such as
			// after a rotation, even when the cached annotation exists.
			if (!bitmapRect.Equals(_lastWatermarkRect))
			{
				Log.Verbose($"GetWatermark size different old:{_lastWatermarkRect} new:{bitmapRect}");
				_lastWatermarkRect = bitmapRect;
				buildit = true;
			}

			if (!buildit)
			{
				watermark = _watermarkAnnotation;
			}
			else
			{
				// Remove the old watermark file if needed..
				if (_watermarkFileName != "")
				{
					RemoveWatermarkFile(_watermarkFileName);
				}

				_watermarkFileName = BuildWatermark(bitmapRect, RapidRedact.Settings.WatermarkText);

				var raRotation = AnnotationRotation.NoRotation;
				// Check to see if the picture is rotated from the original rectangle 
				// shape (width=height and height=width)
				if (bitmapRect.Width == pageRect.Height && bitmapRect.Height == pageRect.Width)
                {
					raRotation = AnnotationRotation.Rotat90;
                }

				watermark = new RR_PictureAnnotation(pageRect, 
													 RR_Annotation.Sources.WMarkIndicator, 
													 _watermarkFileName,
													 1, 
													 false, 
													 true, 
													 false, 
													 raRotation);
			}
			return watermark;
		}

		private void RemoveWatermarkFile(string filename)
		{
			if (filename == "")
			{
				return;
			}

			try
			{
				_tempFileHelper.DeleteFile(filename);
			}
			catch (Exception ex)
			{
				Log.Warning($"Unable to remove old page objects file. {ex.Message}");
			}
		}

		/// <summary>
		/// Create a new watermark "DIB" file.
		/// This is the new Trapeze way (build 698)
		/// </summary>
		/// <param name="pageRect">the page region</param>
		/// <param name="text">the watermark text</param>
		/// <returns>the file name created for the background watermark bitmap</returns>
		private string BuildWatermark(WinRect pageRect, string text)
		{
			Log.Info($"BuildWatermark");

			var bitmapFile = "";
			using (var handle = RapidRedact.Watermark.MakeBlankDIB(pageRect.Width, pageRect.Height))
			{
				RapidRedact.Settings.Watermark.Apply(handle);

				bitmapFile = _tempFileHelper.CreateFile(_pageObjectFileName);
				TrapezeFile.SaveDib(bitmapFile, handle, DocumentTypes.Tiff);
			}
			Log.Info($"BuildWatermark complete");
			return bitmapFile;
		}

		private void RemoveCurrentPageWatermark()
		{
			// The watermark group is deleted only once a watermark has been built in this session.
			if (_watermarkAnnotation != null)
			{
				Log.Info($"Removing watermark from current page ({_trapezePlugin.CurrentPageNum})");
				_trapezePlugin.DeleteAnnotations(RR_Annotation.SourceGroupName(RR_Annotation.Sources.WMarkIndicator));
			}
		}

		#endregion

		#region IDisposable

		/// <summary>
		/// Close the current document.
		/// </summary>
		public void CloseDocument()
		{
			_trapezePlugin.CloseDocument(false);
			Clear();
			// Bumping the generation makes results from any remaining worker stale after the
			// document closes.
			_generation++;
		}

		/// <summary>
		/// Dispose of resources.
		/// </summary>
		public void Dispose()
        {
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Finalizes an instance of the <see cref="RedactionPlugin"/> class.
		/// </summary>
		~RedactionPlugin()
        {
			Dispose(false);
		}

		/// <summary>
		/// The bulk of the clean-up code is implemented in Dispose(bool)
		/// </summary>
		/// <param name="disposing"></param>
		private void Dispose(bool disposing)
        {
			// Repeated Dispose calls do nothing.
			if (_disposed)
            {
				return;
            }

			// The document is closed and Trapeze shut down only on explicit Dispose. From the
			// finalizer, only logging is disabled.
			if (disposing)
			{
				// Dispose of all managed resources
				CloseDocument();

				// Clean up the plug-in
				_trapezePlugin.ShutDown();
			}

			// Disable logging
			_trapezePlugin.DisableLogging();

			// Set last. From here on, the event handlers and worker callbacks return at once.
			_disposed = true;
		}
		#endregion
	}
}
