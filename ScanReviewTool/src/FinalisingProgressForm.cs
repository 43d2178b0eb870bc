/*
 * Runs the finalisation of the open redaction document behind a small progress dialog. It strips
 * OCR text and non-text highlighting, optionally numbers pages and extracts reporting data, and
 * saves a working copy. It then writes the redacted output and any audit copy in the way the
 * document type needs, and sends the results to the output destinations. Activation starts
 * FinaliseAsync once, and each stage reports through StepStarted, StepProgress and StepCompleted
 * or StepCancelled, which move a bar of 100 units per FinalisationSteps value and pump messages so
 * a Cancel click can set Cancelled. Stages check Cancelled after running and stop the chain when
 * it is set, and the dialog result is OK only when nothing cancelled.
 */
#region Systems

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Threading.Tasks;
using System.Windows.Forms;
using OCL_Persist;
using OCL_Trapeze;
using OCL_UI;
using RapidRedactSharedUI;
using RapidRedact;
using OCL_Logging;

using RenteRia;

#endregion

namespace ScanReviewTool
{
    /// <summary>
    /// Progress dialog that owns one finalisation run; the caller supplies the plugins, output
    /// paths and helpers, and reads Cancelled or the dialog result after the form closes itself.
    /// </summary>
    public class FinalisingProgressForm : OdlForm
    {
        #region Private Fields

        private readonly RedactionPlugin     _redactionPlugin;
        private readonly TrapezePlugin _trapezePlugin;
        private readonly Trapeze       _trapeze;

        /// <summary>
        /// Supplies the scratch file that watermarking writes into before copying it over the real
        /// output.
        /// </summary>
        private          TempFileHelper _tempFileHelper;

        private readonly Notifier        _notifier;
        private readonly OutputProcessor _outputProcessor;

        /// <summary>
        /// Required destination of the redacted output; the constructor rejects null.
        /// </summary>
        private readonly string _redactedFilePath;
        /// <summary>
        /// Reporting data destination; null skips the reporting step.
        /// </summary>
        private readonly string _reportDataFilePath;
        /// <summary>
        /// Audit copy destination; null means only the redacted output is produced, and both
        /// FinaliseRxf and FinaliseRRPDF branch on it.
        /// </summary>
        private readonly string _auditFilePath;
        /// <summary>
        /// True only when the PDF working-file feature is on and PDFs open fully; it lets a plain
        /// Pdf document be finalised like an Rxf and keeps SaveAsOk from retyping such a document
        /// to tiff.
        /// </summary>
        private readonly bool   _pdfWorkingFilesEnabled;
        /// <summary>
        /// Path the open document is saved to after the in-place edits and before the type-specific
        /// output is written.
        /// </summary>
        private readonly string _workingFilePath;

        /// <summary>
        /// Guards finalisation so it starts on the first activation only; each later activation of
        /// the form is ignored.
        /// </summary>
        private          bool   _firstActivation               = true;
        /// <summary>
        /// Passed to ApplyOcrTextRules at the start of FinaliseAsync; it has the same value as the
        /// step variable set just before that call.
        /// </summary>
        private const    FinalisationSteps FirstStep                = FinalisationSteps.RemoveOcrText;

        /// <summary>
        /// Width of one step on the progress bar, so progress within a step is shown in hundredths.
        /// </summary>
        private const    int    SubStepsPerStep = 100;

        private IContainer     components;
        private OdlProgressBar progressBar;
        private OdlButton      cancelButton;
        private OdlLabel       progressLabel;

        #endregion

        /// <summary>
        /// Set by the Cancel button, by StepCancelled and by the save or exception failures in
        /// FinaliseAsync; only the constructor sets it false, so once true every later stage
        /// returns early and output sending is skipped.
        /// </summary>
        public bool Cancelled { get; private set; }


        // Used to track the steps used to Finalise for the purposes of calling the correct methods in the correct order and to track progress
        private enum FinalisationSteps
        {
            /// <summary>
            /// Values start at 1 and follow the run order, so each step's number fixes its slot on
            /// the bar; not every path runs every step, so the bar can skip slots.
            /// </summary>
            RemoveOcrText = 1,
            RemoveNonTextAreas,
            AddPageNumbers,
            ExtractReportData,
            FindRedactedPages,
            CreateAuditCopy,
            RemoveRedactedPages,
            CreateRedactedCopy,
            ApplyRedactedPageObjects,
            ApplyAuditPageObjects,
            SendOutput,
            UpdateLicenseServerInfo,
            StepsComplete
        }

        #region Constructor -- FinalisingProgressForm(string redactedFilePath...)

        /// <summary>
        /// Only redactedFilePath is checked; the audit and report paths may be null to turn those
        /// outputs off. InitializeComponent has to run before the progress bar calls below, because
        /// they use the controls it creates. The bar starts at the opening of RemoveOcrText, which
        /// is value 100.
        /// </summary>
        public FinalisingProgressForm(RedactionPlugin redactionPlugin, TrapezePlugin trapezePlugin, Notifier notifier, string redactedFilePath, string auditFilePath, string reportDataFilePath, string workingFilePath, TempFileHelper tempFileHelper, Trapeze trapeze, OutputProcessor outputProcessor)
        {
            Cancelled = false;

            if (redactedFilePath == null)
                throw new ArgumentNullException(nameof(redactedFilePath), "Please provide a path for the redacted file.");
            
            InitializeComponent();

            _redactionPlugin = redactionPlugin;
            _trapezePlugin   = trapezePlugin;
            _trapeze         = trapeze;
            _tempFileHelper  = tempFileHelper;
            _notifier        = notifier;

            _outputProcessor = outputProcessor;

            _redactedFilePath    = redactedFilePath;
            _auditFilePath       = auditFilePath;
            _reportDataFilePath  = reportDataFilePath;
            _workingFilePath     = workingFilePath;

            // Read once here into a readonly field, so changes to these settings while the dialog
            // is open do not affect this run.
            _pdfWorkingFilesEnabled = Settings.PDFWorkingFileFeature && Settings.PDFFileOpenType == Settings.PDFFileOpenTypes.Full;

            SetProgressBarRange(FinalisationSteps.StepsComplete);
            SetProgressBarValue(FinalisationSteps.RemoveOcrText, 0);

            CustomisationHelper.Customise(this);
        }

        #endregion


        #region Private Methods -- Finalisation and Output


        /// <summary>
        /// Everything up to the await in the finally block runs synchronously on the UI thread, so
        /// a Cancel click is only seen through the Application.DoEvents calls in the progress
        /// helpers. The first four steps edit the open document in place, each followed by a
        /// Cancelled check. The document is then saved to the working path, and its output is
        /// produced by the routine that matches its type.
        /// </summary>
        private async Task FinaliseAsync()
        {
            // Captured before any redacted pages are removed, so output finalising and the licence
            // update are given the original page count.
            var pageCount = _trapezePlugin.PageCount;

            FinalisationSteps step;

            // Raised for the whole run and lowered again in the finally block, however the run
            // ends.
            _redactionPlugin.Finalising = true;

            try
            {
                try
                {
                    step = FinalisationSteps.RemoveOcrText;
                    ApplyOcrTextRules(FirstStep);
                    if(Cancelled)
                        return;

                    step = FinalisationSteps.RemoveNonTextAreas;
                    RemoveNonTextAreas(step);
                    if (Cancelled)
                        return;

                    step = FinalisationSteps.AddPageNumbers;
                    ApplyPageNumberRules(step);
                    if (Cancelled)
                        return;

                    step = FinalisationSteps.ExtractReportData;
                    ApplyReportingRules(step);
                    if (Cancelled)
                        return;


                    step = FinalisationSteps.CreateRedactedCopy;
                    bool errorOccurred;
                    // The working copy is saved before any page removal or output file is written;
                    // a reported error marks the run cancelled, and the finally block then closes
                    // the document and the form without sending output.
                    _trapezePlugin.SaveAs(_workingFilePath, out errorOccurred);
                    if(errorOccurred)
                    {
                        Cancelled = true;
                        return;
                    }

                    // Rxf goes through FinaliseRxf and RRPdf through FinaliseRRPDF; a plain Pdf is
                    // treated like Rxf only when working files are enabled, and any other type
                    // throws, which the catch below turns into a logged, cancelled run.
                    var documentType = _trapezePlugin.TypeOfCurrentDocument;
                    switch (documentType)
                    {
                        case DocumentTypes.Rxf:
                            FinaliseRxf(pageCount);
                            break;
                        case DocumentTypes.RRPdf:
                            FinaliseRRPDF(pageCount);
                            break;
                        default:
                            if (_pdfWorkingFilesEnabled && documentType == DocumentTypes.Pdf)
                            {
                                FinaliseRxf(pageCount);
                            }
                            else throw new InvalidOperationException($"Failed to finalise, unsupported document type ({documentType})");
                            break;
                    }

                }
                catch (Exception ex)
                {
                    // Exceptions from any of the steps above end up here, so a failure cancels the
                    // run instead of escaping the form.
                    Log.Error(ex, "Failed to Finalise");
                    Cancelled = true;
                }
            }
            finally
            {
                // Runs on every exit from the try, including the early returns after a cancelled
                // step.
                _trapezePlugin.CloseDocument();

                _redactionPlugin.Finalising = false;

                // Output is sent only for an uncancelled run. The Cancel button is disabled first
                // because the sending loop never checks Cancelled. The licence page count is
                // updated only when every output item was sent.
                if (!Cancelled)
                { 
                    step = FinalisationSteps.SendOutput;
                    cancelButton.Enabled = false;
                    if (await SendToOutputDestinations(pageCount))
                        UpdateLicenseServerPageCount(pageCount);
                }

                // Closing raises FormClosing, which turns Cancelled into the dialog result.
                Close();
            }
        }

        /// <summary>
        /// Writes the output of an RRPdf document with one SaveAs to the redacted path, which also
        /// writes the audit copy when one is requested. If redacted pages are to be removed, they
        /// are then deleted from the open document and it is saved again with the audit path
        /// cleared. A TrapezeException cancels the run and skips watermarking; otherwise watermarks
        /// are applied to both files at the end.
        /// </summary>
        private void FinaliseRRPDF(int totalPages)
        {
            var step = FinalisationSteps.CreateAuditCopy;
            var message = "Making redacted output";
            try
            {
                List<int> redactedPageNums = null;
                if (Settings.RemoveRedactedPages)
                {
                    // The numbers come back highest first, which is the order RemoveRedactedPages
                    // requires.
                    redactedPageNums = GetRedactedPageNumbers(FinalisationSteps.FindRedactedPages, totalPages);
                    if (Cancelled)
                        return;
                }

                // Set Trapeze's output options according to the current settings
                SetTrapezePdfOutputQualityPreferences();

                _trapezePlugin.ToggleRapidRedactFileFlag();

                // Setting the audit path and marking the document changed before SaveAs makes that
                // one save produce the audit copy as well; the label text is changed to say so.
                if (_auditFilePath != null)
                {
                    _trapezePlugin.AuditCopyFilePath = _auditFilePath;
                    _trapezePlugin.DocumentChanged = true;
                    message = "Making redacted output and audit copy";
                }
                Log.TimingStart(message);
                StepStarted(step, message);
                _trapezePlugin.SaveAs(_redactedFilePath, out var errorOccurred);
                Log.TimingStop(message);

                if (errorOccurred)
                {
                    StepCancelled(step);
                    return;
                }
                // To avoid inconsistent page viewing, so null out the audit copy path and then add it after page deletion.
                if (Settings.RemoveRedactedPages)
                {
                    _trapezePlugin.AuditCopyFilePath = "";

                    RemoveRedactedPages(FinalisationSteps.RemoveRedactedPages, redactedPageNums);
                    if (Cancelled)
                        return;

                    // Saves the open document, now at the redacted path, with the redacted pages
                    // removed.
                    _trapezePlugin.Save();
                }
                // If the save left the audit file missing or empty, the redacted output is copied
                // over it.
                EnsureAuditCopyExists(_auditFilePath, _redactedFilePath);

            }
            catch (TrapezeException ex)
            {
                Log.Error(ex, "Failed to finalize pdf working file.");
                StepCancelled(step);
                return;
            }

            // Reached only when no stage above cancelled; an exception inside watermarking is
            // reported but does not cancel the run.
            ApplyWatermarks(_redactedFilePath, _auditFilePath);
        }
        
        /// <summary>
        /// Chooses among three ways to write the output. Without an audit copy, redacted pages are
        /// removed if the setting asks for it and a tiff is written to the redacted path. With an
        /// audit copy but no page removal, one SaveAs writes both files. With both, the audit copy
        /// is saved from the full document first, then redacted pages are removed and a final Save
        /// writes the redacted output.
        /// </summary>
        private void FinaliseRxf(int totalPages)
        {
            if (_auditFilePath == null)
            {
                ApplyRedactedPageRules(totalPages);
                if (Cancelled)
                    return;

                WriteAs(FinalisationSteps.CreateRedactedCopy, "Making redacted output", _redactedFilePath, DocumentTypes.Tiff);
                return;
            }

            if (!Settings.RemoveRedactedPages)
            {
                // When the audit copy is set after the Save () method will save both files
                SaveAs(FinalisationSteps.CreateRedactedCopy, "Making redacted output and audit copy", _auditFilePath, _redactedFilePath, DocumentTypes.Tiff);
                return;
            }

            
            // If we need to remove pages and create an audit copy, only save to the audit copy initially. We want to create the output copy only when all steps including page removal are completed.
            var pageNumbers = GetRedactedPageNumbers(FinalisationSteps.FindRedactedPages, totalPages);
            if (Cancelled)
                return;

            SaveAs(FinalisationSteps.CreateAuditCopy, "Making audit copy", _auditFilePath, _redactedFilePath, DocumentTypes.Tiff);
            if (Cancelled)
                return;

            // With nothing to remove, SaveAsOk has already saved the full document to the redacted
            // path, so no second save is needed.
            if (pageNumbers.Count == 0)
                return;

            RemoveRedactedPages(FinalisationSteps.RemoveRedactedPages, pageNumbers);
            if (Cancelled)
                return;

            // The audit path is cleared for this save so that the audit copy made above keeps the
            // pages that were removed.
            Save(FinalisationSteps.CreateRedactedCopy, "Making redacted output", "");
        }

        #endregion

        #region Private Methods -- Steps in Finalisation

        #region Applying pdf output preference
        /// <summary>
        /// Takes the preferences object from the caller or fetches it, so
        /// SetTrapezePdfOutputQualityPreferences can have both setters change one object. Mono
        /// output becomes Mono_dither when dithering is enabled; other colour types pass through
        /// unchanged.
        /// </summary>
        private void SetTrapezePdfToTiffColorPreference(TrapezePreferences prefs = null)
        {
            if (prefs == null)
                prefs = _trapezePlugin.GetPreferences();

            var colourType = Settings.ColourTypeForPdftoTiff;
            // If the colour type is mono ensure dithering is on. It not on, large black objects will not be reduced in size.
            if ((colourType == ColourType.Mono) && (Settings.DitherPdfDocument))
                colourType = ColourType.Mono_dither;

            prefs.PdfColorType = colourType;
        }

        /// <summary>
        /// Sets whether page OCR text is removed on output, which is the inverse of the
        /// RetainPageOcrText setting.
        /// </summary>
        private void SetTrapezeSearchabilityPreference(TrapezePreferences prefs = null)
        {
            if (prefs == null)
                prefs = _trapezePlugin.GetPreferences();

            prefs.RemovePageOCRText = !Settings.RetainPageOcrText;
        }

        /// <summary>
        /// Applies the configured PDF resolution and its units; a null argument falls back to
        /// fetching the preferences.
        /// </summary>
        private void SetTrapezeResolutionPreferences(TrapezePreferences prefs)
        {
            if (prefs == null)
                prefs = _trapezePlugin.GetPreferences();
            prefs.SetResolution(Settings.PdfResolution, Settings.PdfResolutionUnits);
        }

        /// <summary>
        /// Compression is set through the redaction plugin first, then a single preferences object
        /// receives the colour and resolution settings.
        /// </summary>
        private void SetTrapezePdfOutputQualityPreferences()
        {
            _redactionPlugin.SetTrapezeCompressionPreferences();

            var prefs = _trapezePlugin.GetPreferences();

            SetTrapezePdfToTiffColorPreference(prefs);

            SetTrapezeResolutionPreferences(prefs);

        }

        #endregion

        /// <summary>
        /// The searchability preference is set before either early return, so it is in place for
        /// every document type. OCR text is then cleared from all pages unless the document is
        /// RRPdf, or retaining OCR text is both licensed and switched on. A failure shows an error
        /// and cancels the run.
        /// </summary>
        private  void ApplyOcrTextRules(FinalisationSteps step)
        { 
            SetTrapezeSearchabilityPreference();

            // When converting pdf images to tiffs there is no ocr text or editable text - no need to remove them.
            if (_trapezePlugin.TypeOfCurrentDocument == DocumentTypes.RRPdf)
                return; 

            if (Feature.RetainOcrText.Licensed && Settings.RetainOcrText)
                return; 

            Log.TimingStart("Removing searchable text");
            try
            {
                StepStarted(step, "Removing searchable text");
                _trapezePlugin.ClearOcrText();
                StepCompleted(step);
            }
            catch (Exception ex)
            {
                _notifier.ShowError("OCT Text", ex, "A problem occurred while clearing OCR text.");
                StepCancelled(step);
            }
            finally
            {
                Log.TimingStop("Removing searchable text");
            }
        }

        /// <summary>
        /// Deletes every annotation in the NonText source group across all pages, so non-text area
        /// highlighting does not reach the output; any failure shows an error and cancels.
        /// </summary>
        private void RemoveNonTextAreas(FinalisationSteps step)
        {
            Log.TimingStart("Removing non-text area highlighting");
            try
            {
                StepStarted(step, "Removing non-text area highlighting");
                var sourceGroup = RR_Annotation.SourceGroupName("NonText");
                _trapezePlugin.DeleteAnnotationsFromAllPages(sourceGroup);
                StepCompleted(step);
            }
            catch (Exception ex)
            {
                _notifier.ShowError("OCT Text", ex, "A problem occurred while removing non-text areas.");
                StepCancelled(step);
            }
            finally
            {
                Log.TimingStop("Removing non-text area highlighting");
            }
        }

        /// <summary>
        /// Runs only when page numbering is both licensed and enabled. If the user cancels the
        /// numbering, or it throws, the run is cancelled. The page numbers used are recorded only
        /// after a completed numbering.
        /// </summary>
        private void ApplyPageNumberRules(FinalisationSteps step)
        {
            if (!Feature.PageNumbering.Licensed)
                return;

            if (!Settings.AddPageNumbers)
                return;

            Log.TimingStart("Adding page numbers");
            try
            {
                StepStarted(step, "Adding page numbers");
                if (NumberPagesOk())
                {
                    PageNumberingLibWrapper.RecordPageNumbersUsed(_trapezePlugin);
                    StepCompleted(step);
                }
                else
                {
                    StepCancelled(step);
                }
            }
            catch (Exception ex)
            {
                _notifier.ShowError("Page Numbering", ex, "A problem occurred while numbering pages.");
                StepCancelled(step);
            }
            finally
            {
                Log.TimingStop("Adding page numbers");
            }
        }

        /// <summary>
        /// Returns false when the numbering reports through its out flag that it was cancelled.
        /// </summary>
        private bool NumberPagesOk()
        {
            PageNumberingLibWrapper.NumberPages(_trapezePlugin, out var wasCanceled);
            return !wasCanceled;
        }

        /// <summary>
        /// Runs only when reporting is licensed and a report path was given. An access-denied error
        /// gets a message naming the path, and any other error reports that nothing was saved; both
        /// cancel the run.
        /// </summary>
        void ApplyReportingRules(FinalisationSteps step)
        {
            if (!Feature.Reporting.Licensed)
                return;
            if (_reportDataFilePath == null)
                return;

            StepStarted(step, "Extracting reporting data");

            try
            {
                if (ExtractReportingDataOk(step, "Extracting reporting data", _reportDataFilePath))
                    StepCompleted(step);
                else
                    StepCancelled(step);
            }
            catch (UnauthorizedAccessException ex)
            {
                var detailedMessage = $"Failed to save reporting data; do you have privileges to write to \"{_reportDataFilePath}\"?";
                _notifier.ShowError("Reporting Data", ex, detailedMessage);
                StepCancelled(step);
            }
            catch (Exception ex)
            {
                _notifier.ShowError("Reporting Data", ex, "An error occurred while writing the reporting data; no reporting data was saved.");
                StepCancelled(step);
            }
        }

        /// <summary>
        /// Builds a reporting document from the current search targets and template and adds each
        /// page in turn. The file is written only after the last page, so a cancel partway through
        /// writes nothing and returns false.
        /// </summary>
        private bool ExtractReportingDataOk(FinalisationSteps step, string stepDescription, string destFilePath)
        {
            Log.Verbose("Finalising: Extracting report data.");

            var searchTargets = _redactionPlugin.GetSearchTargets();
            var template = _redactionPlugin.Template;

            var reportingDocument = new RapidRedact.Reporting.ReportingDocument(_trapezePlugin, searchTargets, template);

            // Progress is shown as page n of PageCount; with 8 pages, page 2 gives a fraction of
            // 0.25 and a bar value of 100 × (4 + 0.25) = 425 for ExtractReportData.
            for (var pageNum = 1; pageNum <= _trapezePlugin.PageCount; pageNum++)
            {
                Log.TimingStart(stepDescription);
                StepProgress(step, pageNum, _trapezePlugin.PageCount, stepDescription);
                reportingDocument.AddPage(pageNum, _trapezePlugin);
                Log.TimingStop(stepDescription);
                if (CancelWasClicked())
                {
                    StepCancelled(step);
                    return false;
                }
            }
            reportingDocument.Write(destFilePath);
            Log.Info("Finalising: Extracted report data successfully.");
            return true;
        }

        /// <summary>
        /// Used only on the path without an audit copy: it finds the redacted pages and removes
        /// them from the open document before WriteAs writes it. It does nothing when page removal
        /// is switched off.
        /// </summary>
        private void ApplyRedactedPageRules(int totalPages)
        {
            // Note: these are performed from last to first, otherwise removing a page earlier in the document will change page numbers

            if (!Settings.RemoveRedactedPages)
                return;

            var redactedPageNums = GetRedactedPageNumbers(FinalisationSteps.FindRedactedPages, totalPages);
            if (Cancelled)
                return;

            RemoveRedactedPages(FinalisationSteps.RemoveRedactedPages, redactedPageNums);
        }

        #region Watermarking

        /// <summary>
        /// Watermarks are applied only when the redaction plugin reports they are needed. The open
        /// document is closed first, then each output file is rewritten with the watermark, the
        /// redacted copy before the audit copy. Any exception is logged, and the user is told the
        /// outputs exist but may lack watermarks; Cancelled is not set.
        /// </summary>
        private void ApplyWatermarks(string redactedFilePath, string auditFilePath)
        {
            if (!_redactionPlugin.WatermarkNeeded())
                return;

            // The redacted file is now too big to remain in memory so unload it
            _redactionPlugin.CloseDocument();

            try
            {
                using (new LogTimer("Adding watermarks"))
                {
                    Log.Verbose("Adding watermarks to redacted file.");
                    var step = FinalisationSteps.ApplyRedactedPageObjects;
                    var message = "Adding page objects: Redacted copy";
                    StepStarted(step, message);
                    ApplyWatermarks(redactedFilePath, step, message);
                    if (Cancelled)
                        return;

                    if (auditFilePath != null)
                    {
                        Log.Verbose("Adding watermarks to audit file.");
                        step = FinalisationSteps.ApplyAuditPageObjects;
                        message = "Adding page objects: Audit copy";
                        StepStarted(step, message);
                        ApplyWatermarks(auditFilePath, step, message);
                        if (Cancelled)
                            return;
                    }
                    // Marks completion against whichever step ran last, which is the audit step
                    // when an audit copy exists.
                    StepCompleted(step);
                    Log.Verbose("Finalising: Added watermarks successfully.");
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Failed to apply watermarks to output files.");
                _notifier.ShowError("Watermark", "An error occurred adding watermarks. Output files have been created, but some may not be watermarked. This does not affect the integrity of the redactions.");

            }
        }

        /// <summary>
        /// Rewrites one tiff page by page into a temporary file and copies it back over the
        /// original only after every page is done. Each page image is taken without annotations,
        /// watermarked, recompressed for its colour type and appended, with its OCR text when that
        /// is retained. A cancel returns before the copy, so the original stays untouched and the
        /// finally block still deletes the temporary file.
        /// </summary>
        private void ApplyWatermarks(string filePath, FinalisationSteps step, string stepDescription)
        {
            var dType = TrapezeFile.GetDocumentType(filePath);
            // Non-tiff input throws, and the calling overload catches it and reports a watermark
            // failure.
            if (dType != DocumentTypes.Tiff)
                throw new NotImplementedException("Final watermarks cannot be applied unless the file is a tiff");

            // Create a temp file to work in and then copy the file to the original after watermarking is complete. 
            // This handles read-only sources and deals with filenames.
            var tempFilePath = _tempFileHelper.CreateFile("watermark.tiff");
            const TiffDocument.CopyTiffFlags copyFlags = 0;
            try
            {
                var wMark = Settings.Watermark;
                using (var sourceDocument = TiffDocument.OpenExisting(filePath))
                using (var destDocument = TiffDocument.CreateNew(tempFilePath, overwriteExisting: true))
                {
                    var pageCount = sourceDocument.PageCount;
                    destDocument.SetTotalPages(pageCount);
                    for (var pageNum = 1; pageNum <= pageCount; pageNum++)
                    {
                        StepProgress(step, pageNum, pageCount, stepDescription);
                        OcrText pageText = null;
                        var dib = sourceDocument.GetDibWithoutAnnotations(pageNum, false);
                        try
                        {
                            if (Settings.RetainOcrText)
                                pageText = sourceDocument.GetOcrText(pageNum);

                            wMark.Apply(dib);

                            // Compression is chosen for each page from the colour type of its
                            // watermarked image.
                            var compression = Settings.GetCompression(_trapeze.GetDIBColourType(dib));
                            destDocument.AppendPage(sourceDocument, pageNum, copyFlags, pageText, dib, compression);
                        }
                        finally
                        {
                            // Each page's image and OCR text are disposed even when watermarking
                            // or appending throws.
                            dib.Dispose();
                            pageText?.Dispose();
                        }

                        if (CancelWasClicked())
                        {
                            StepCancelled(step);
                            return;
                        }
                    }
                }
                // Runs after the using blocks have disposed both documents, so the temporary file
                // is complete and closed when it overwrites the original.
                File.Copy(tempFilePath, filePath, true);
            }
            finally
            {
                File.Delete(tempFilePath);
            }
        }

        #endregion

        #region Writing/Saving

        /// <summary>
        /// Writes the open document to filePath as documentType and reports the step as completed
        /// or cancelled from the result.
        /// </summary>
        private void WriteAs(FinalisationSteps step, string stepDescription, string filePath, DocumentTypes documentType)
        {
            Log.TimingStart(stepDescription);
            StepStarted(step, stepDescription);

            if (WriteAsOk(filePath, documentType))
                StepCompleted(step);
            else
                StepCancelled(step);

            Log.TimingStop(stepDescription);
        }

        /// <summary>
        /// The form is hidden during the write and shown again in finally, even if the write
        /// throws.
        /// </summary>
        private bool WriteAsOk(string filePath, DocumentTypes documentType)
        {
            Visible = false;
            try
            {
                return _trapezePlugin.WriteFile(filePath, documentType);
            }
            finally
            {
                Visible = true;
            }
        }

        /// <summary>
        /// Wraps SaveAsOk with timing and step reporting; a false result cancels the run.
        /// </summary>
        private void SaveAs(FinalisationSteps step, string stepDescription, string auditFilePath, string redactedFilePath, DocumentTypes documentType)
        {
            Log.TimingStart(stepDescription);
            StepStarted(step, stepDescription);

            if (SaveAsOk(auditFilePath, redactedFilePath, documentType))
                StepCompleted(step);
            else
                StepCancelled(step);

            Log.TimingStop(stepDescription);
        }

        /// <summary>
        /// Saves the open document to the redacted path first. It then sets the output type, the
        /// audit path and the changed flag and calls Save, which writes the audit copy too. A
        /// reported error or a TrapezeException returns false. On success, a missing or empty audit
        /// file is filled by copying the redacted output.
        /// </summary>
        private bool SaveAsOk(string auditFilePath, string redactedFilePath, DocumentTypes documentType)
        {
            // First save with the ".tif" extension, doing a full save to ensure that subsequent saved copies are correct.
            // (SaveAs doesn't copy things like deleted page/annotation information.)
            try
            {

                _trapezePlugin.SaveAs(redactedFilePath, out var errorOccurred);
                if (errorOccurred)
                    return false;
            }
            catch (TrapezeException ex)
            {
                Log.Error(ex, "Failed to set redacted file path using SaveAs().");
                return false;
            }

            // Use Trapeze's save method to create a tif copy with all our changes.

            try
            { 
                // If pdf working files feature is enabled, the file will be saved to pdf to allow the user to edit further, if this is required the document must be set back to tiff
                // See ScanReviewToolBroker.OnDocumentSaving() for more information
                if (!_pdfWorkingFilesEnabled || _trapezePlugin.TypeOfCurrentDocument != DocumentTypes.Pdf)
                {
                    _trapezePlugin.TypeOfCurrentDocument = documentType;
                }

                _trapezePlugin.AuditCopyFilePath = auditFilePath;
                _trapezePlugin.DocumentChanged = true;
                if (!_trapezePlugin.Save()) 
                    return false;

            }
            catch (TrapezeException ex)
            {
                Log.Error(ex, "Failed to finalise document using Save().");
                return false;
            }

            EnsureAuditCopyExists(auditFilePath, redactedFilePath);

            return true;
        }

        // In a few places below we use Trapeze's Save() method to finalize the open document.
        // Extensive testing revealed that each step-save needs the same structure:
        //
        //   StepStarted()
        //   _trapezePlugin.AuditCopyFilePath = <something>; _trapezePlugin.DocumentChanged = true
        //   _trapezePlugin.Save()
        //   StepCompleted() / StepCancelled()
        //

        //   Any deviation from this (e.g. the Save() after StepCompleted()) risk Save() not being called (because the audit copy setting is no longer applied) or being applied twice - I'm not sure why.
        //   Anyone revisiting this should feel free to refactor it, but I'd recommend maintaining this structure unless you are willing to be conversant with Trapeze behaviour and do more testing
        //   than I did to get this result.

        void Save(FinalisationSteps step, string stepDescription, string auditFilePath)
        {
            Log.TimingStart(stepDescription);
            StepStarted(step, stepDescription);

            if (SaveOk(auditFilePath))
                StepCompleted(step);
            else
                StepCancelled(step);

            Log.TimingStop(stepDescription);
        }

        /// <summary>
        /// Hides the form around the save, as WriteAsOk does, and returns the result of Save;
        /// FinaliseRxf passes an empty auditFilePath when no audit copy should be written.
        /// </summary>
        bool SaveOk(string auditFilePath)
        {
            Visible = false;
            try
            {
                _trapezePlugin.AuditCopyFilePath = auditFilePath;
                _trapezePlugin.DocumentChanged = true;
                return _trapezePlugin.Save();
            }
            finally
            {
                Visible = true;
            }
        }

        /// <summary>
        /// Returns at once for a null or empty path. Otherwise, when the audit file is missing or
        /// has length 0, it is replaced by a copy of the redacted output; an existing non-empty
        /// audit file is left as it is.
        /// </summary>
        private void EnsureAuditCopyExists(string auditFilePath, string redactedFilePath)
        {
            // At the point where we call Save (DocumentType.Tiff, trapeze, en)
            // we do not yet have a non-zero-length auditfile.
            // hence we need to make a copy using the redacted file.
            // Checking auditFilePath length > 0 doesn't ensure that a valid audit file exists.
            // Perhaps Trapeze saves auditfile in the output folder, but we need to check the save folder.
            // Check that the file exists, and that it has non-zero length before attempting to copy redacted copy as audit.

            if (string.IsNullOrEmpty(auditFilePath))
                return;

            var needToWriteFile = !File.Exists(auditFilePath) || new FileInfo(auditFilePath).Length == 0;
            if (!needToWriteFile)
                return;
            
            File.Copy(redactedFilePath, auditFilePath, true);
        }

        #endregion


        /// <summary>
        /// Walks the pages from last to first, so the list comes back in descending order, which
        /// RemoveRedactedPages checks for. The label counts down too: with 10 pages it shows 10 of
        /// 10 first and 1 of 10 last. On cancel, the pages found so far are returned with Cancelled
        /// set, and every caller checks Cancelled before using them.
        /// </summary>
        private List<int> GetRedactedPageNumbers(FinalisationSteps step, int totalPages)
        {
            StepStarted(step, "Finding redacted pages");
            var redactedPageNums = new List<int>();
            for (var pageNumber = _trapezePlugin.PageCount; pageNumber >= 1; pageNumber--)
            {
                Log.TimingStart("Finding redacted pages");
                StepProgress(step, pageNumber, totalPages, "Finding redacted pages");
                if (_trapezePlugin.PageIsRedacted(pageNumber))
                    redactedPageNums.Add(pageNumber);

                Log.TimingStop("Finding redacted pages");
                if (CancelWasClicked())
                {
                    StepCancelled(step);
                    return redactedPageNums;
                }
            }
            StepCompleted(step);
            return redactedPageNums;
        }

        // This method removes the given list of page numbers from the Trapeze document.
        private void RemoveRedactedPages(FinalisationSteps step, List<int> pageNums)
        {
            var message = $"Removing {pageNums.Count} redacted pages";
            StepStarted(step, message);

            // Removing every page would leave an empty output, so this case cancels the run and
            // tells the user instead; an empty list against a document that has pages just
            // completes.
            if (pageNums.Count == _trapezePlugin.PageCount)
            {
                StepCancelled(step);
                message = "All pages have been redacted and removed, there are no pages remaining.\n\nNo redacted output can be created.";
                _notifier.ShowInfo("No Redacted Output", message);
                return;
            }

            var pagesRemoved = 0;
            _trapezePlugin.KeepRedactedPages = false;

            // Starts above any page number so the first entry always passes, and each later entry
            // must be strictly lower. For [9, 5, 2], pages 9, 5 and 2 are removed in turn, while
            // [5, 9] or a repeated 5 stops at the second entry and cancels.
            var lastPageDone = int.MaxValue;

            // This assumes that the list of redaction page numbers are unique and,
            // crucially, in reverse order, such that we do not need to adjust
            // our page numbers after each removal.
            foreach (var pageNum in pageNums)
            {
                Log.TimingStart(message);

                if (pageNum >= lastPageDone)
                {
                    StepCancelled(step);
                    message = $"Unexpected page order; failed to remove page {pageNum}, page {lastPageDone} has previously been removed.";
                    _notifier.ShowInfo("Removing Pages", message);
                    return;
                }

                // Counts removed pages rather than page numbers, so the second of three removals
                // shows 2 of 3.
                StepProgress(step, pagesRemoved + 1, pageNums.Count, "Removing redacted page");
                // Removes the single page pageNum; the pages above it are already gone, so lower
                // numbers still refer to the same pages.
                _trapezePlugin.RemovePages(pageNum, pageNum);

                Log.TimingStop(message);
                if (CancelWasClicked())
                {
                    StepCancelled(step);
                    return;
                }

                lastPageDone = pageNum;
                pagesRemoved++;
            }

            StepCompleted(step);
        }


        // Wrapper for the Application.DoEvents() call that also checks the Cancelled state in one operation
        // Note: not sure this is necessary anymore as event handling has been removed, but it seems harmless and would simply return a boolean saying whether a cancel event has already happened.
        private bool CancelWasClicked()
        {
            // Processes pending messages, including a queued Cancel click whose handler sets
            // Cancelled, before the flag is read.
            Application.DoEvents();
            return Cancelled;
        }

        /// <summary>
        /// Sends each output item by its 1-based index, stopping at the first failure or exception
        /// and returning false, which skips the licence update. Once all items are sent,
        /// FinalizeOutput is awaited with the page count; a failure there is only logged and the
        /// method still returns true. With zero items the loop is skipped and only the finalising
        /// call runs.
        /// </summary>
        private async Task<bool> SendToOutputDestinations(int pagesRedacted)
        {
            var step = FinalisationSteps.SendOutput;
            const string stepDescription = "Saving output item";
            StepStarted(step, stepDescription);

            var itemCount = _outputProcessor.GetOutputItemCount();
            Log.Verbose($"SendToOutputDestinations: item count = {itemCount}");

            var count = 1;
            try
            {
                while (count <= itemCount)
                {
                    StepProgress(step, count, itemCount, stepDescription);
                        var success = await _outputProcessor.SendOutputItemOk(count);
                        
                        if (!success)
                        {
                            Log.Error("Failed to send output item to destination.");
                            StepCancelled(step);
                            return false;
                        }
                        count++;
                    }
            }
            catch (Exception ex)
            {
                // Items from count onward were not sent: with 5 items and a throw while sending
                // item 3, 5 − 3 + 1 = 3 are reported.
                var unsentItems = itemCount - count + 1;
                Log.Error(ex, $"Failed to send documents to output destinations - {unsentItems} documents not sent.");
                StepCancelled(step);
                return false;
            }

            try
            {
                await _outputProcessor.FinalizeOutput(pagesRedacted);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Failed to tidy up final output.");
            }

            StepCompleted(step);

            return true;
        }

        /// <summary>
        /// Passes the page count captured at the start of FinaliseAsync to the licence helper; it
        /// runs only after every output item was sent.
        /// </summary>
        private void UpdateLicenseServerPageCount(int pagesFinalized)
        {
            var step = FinalisationSteps.UpdateLicenseServerInfo;
            const string stepDescription = "Updating redaction data";
            StepStarted(step, stepDescription);
            LicenseHelper.LogFinalizedPages(pagesFinalized);
            StepCompleted(step);
        }


        #region Progress updates

        /// <summary>
        /// Shows the description and moves the bar to the start of the step, for example 500 for
        /// FindRedactedPages, then pumps messages so the change paints and a Cancel click can be
        /// handled.
        /// </summary>
        private void StepStarted(FinalisationSteps step, string description)
        {
            progressLabel.Text = description;
            SetProgressBarValue(step, 0.0);
            Application.DoEvents();
            Log.Verbose($"Finalising: {step} started. Message = \"{description}\"");
        }

        /// <summary>
        /// Multiplying by 1.0 makes the division floating point, so 1 of 4 gives a fraction of 0.25
        /// rather than 0.
        /// </summary>
        private void StepProgress(FinalisationSteps step, int value, int max, string description)
        {
            progressLabel.Text = $@"{description} {value} of {max}";
            SetProgressBarValue(step, value / (1.0 * max));
            Application.DoEvents();
        }

        /// <summary>
        /// Appends to whatever text the label already holds, and fills the bar to the end of the
        /// step, which is also the start of the next step.
        /// </summary>
        private void StepCompleted(FinalisationSteps step)
        {
            progressLabel.Text += @" - completed";
            SetProgressBarValue(step, 1.0);
            Application.DoEvents();
            Log.Info($"Finalising: {step} completed");
        }

        /// <summary>
        /// Sets Cancelled, which the callers check to stop the run, and marks the label; the bar is
        /// left where it is.
        /// </summary>
        private void StepCancelled(FinalisationSteps step)
        {
            Cancelled = true;
            progressLabel.Text += @" - cancelled";
            Application.DoEvents();
            Log.Info($"Finalising: {step} cancelled");

        }

        /// <summary>
        /// Called once, from the constructor, with StepsComplete.
        /// </summary>
        private void SetProgressBarRange(FinalisationSteps maxStep)
        {
            progressBar.Minimum = 0;
            progressBar.Maximum = SubStepsPerStep * (int)maxStep;
        }

        /// <summary>
        /// Sets the progress bar value for a given completion amount at the current step
        /// </summary>
        /// <param name="step"></param>
        /// <param name="stepFraction">This can be any counter number from 0.0 to 1.0</param>
        private void SetProgressBarValue(FinalisationSteps step, double stepFraction)
        {
            // Maps a step and a fraction onto the bar, for example step 3 at 0.5 gives 100 * 3.5 =
            // 350. The range is 0 to SubStepsPerStep * StepsComplete, so 1300 with thirteen steps.
            // Every step value from 1 to 12 at a fraction of 0.0 to 1.0 stays inside it, so the
            // setter never gets a value past Maximum.
            progressBar.Value = (int)(SubStepsPerStep * ((int)step + stepFraction));
        }


        #endregion
        #endregion

        #region Form Events and Click Handlers

        /// <summary>
        /// Starts finalisation on the first activation only; later activations return at once.
        /// </summary>
        private void FinalisingProgressForm_Activated(object sender, EventArgs e)
        {
            if (!_firstActivation)
                return;

            _firstActivation = false;
            FinaliseAsync();
        }

        /// <summary>
        /// Only sets the flag; the running stage cancels itself at its next check of Cancelled.
        /// </summary>
        private void cancelButton_Click(object sender, EventArgs e)
        {
            Log.Verbose("FinalisingProgressForm: cancelButton_Click");
            Cancelled = true;
        }

        /// <summary>
        /// Maps Cancelled to the dialog result, so a caller sees OK only for a run that finished
        /// without any cancel.
        /// </summary>
        private void FinalisingProgressForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            Log.Verbose("FinalisingProgressForm_FormClosing");
            DialogResult = Cancelled ? DialogResult.Cancel : DialogResult.OK;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();

            base.Dispose(disposing);
        }

        /// <summary>
        /// Sizes and texts come from the form's resources. CancelButton makes the Escape key
        /// trigger the cancel button. Activated and FormClosing are wired to start the run and to
        /// set the result.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new ComponentResourceManager(typeof(FinalisingProgressForm));
            progressBar = new OdlProgressBar();
            cancelButton = new OdlButton();
            progressLabel = new OdlLabel();
            SuspendLayout();
            // 
            // progressBar
            // 
            resources.ApplyResources(progressBar, "progressBar");
            progressBar.Name = "progressBar";
            // 
            // cancelButton
            // 
            resources.ApplyResources(cancelButton, "cancelButton");
            cancelButton.DialogResult = DialogResult.Cancel;
            cancelButton.IsSelected = false;
            cancelButton.Name = "cancelButton";
            cancelButton.OdlButtonGroup = OdlButtonGroup.Windows;
            cancelButton.UseVisualStyleBackColor = true;
            cancelButton.Click += cancelButton_Click;
            // 
            // progressLabel
            // 
            resources.ApplyResources(progressLabel, "progressLabel");
            progressLabel.BackColor = System.Drawing.Color.Transparent;
            progressLabel.ForeColor = System.Drawing.Color.White;
            progressLabel.Name = "progressLabel";
            // 
            // FinalisingProgressForm
            // 
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            CancelButton = cancelButton;
            Controls.Add(progressLabel);
            Controls.Add(cancelButton);
            Controls.Add(progressBar);
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "FinalisingProgressForm";
            ShowInTaskbar = false;
            Sizable = false;
            Activated += FinalisingProgressForm_Activated;
            FormClosing += FinalisingProgressForm_FormClosing;
            ResumeLayout(false);
        }

        #endregion

    }
}
