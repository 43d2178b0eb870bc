namespace ScanReviewTool
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Threading.Tasks;
    using OCL_Logging;
    using OCL_Persist;
    using OCL_Trapeze;
    using RapidRedact;
    using RapidRedact.Reporting;
    using RapidRedactShared;

    /// <summary>
    /// Object for managing sending a redaction job.
    /// </summary>
    public class OutputProcessor
    {
        private readonly List<IOutputItem> _outputItems;
        private readonly string _workingFilePath;
        private readonly string _redactedFilePath;
        private readonly string _auditFilePath;
        private readonly string _reportDataFilePath;
        private readonly RedactionsData _redactionsData;
        private readonly TempFileHelper _tempFileHelper;
        private readonly Notifier _notifier;
        private readonly TrapezePlugin _trapezePlugin;
        private readonly ScanReviewJob _job;
        private readonly string _origin;
        private readonly string _baseFileName;

        /// <summary>
        /// Gets the content manager record type corresponding to the given item.
        /// </summary>
        /// <param name="item">The output item to get the record type URI for.</param>
        /// <exception cref="ArgumentException">Unrecognized output item.</exception>
        /// <returns>The record type URI.</returns>
        public static long GetCMRecordTypeUri(IOutputItem item)
        {
            Log.Verbose("GetCMRecordTypeUri called");
            var cmConfig = ContentManagerHelper.DocumentConfig;

            // Each item type uses the record type found by ContentManagerHelper, falling back to
            // the configured default for that type only when the lookup reports not found.
            if (item is RedactedFile)
            {
                var recordType = ContentManagerHelper.FinalRecordTypeUri;
                return recordType != ContentManagerHelper.NotFoundRecordTypeUri ? recordType : cmConfig.Redacted.DefaultRecordTypeUri;
            }

            if (item is AuditCopy)
            {
                var recordType = ContentManagerHelper.AuditRecordTypeUri;
                return recordType != ContentManagerHelper.NotFoundRecordTypeUri ? recordType : cmConfig.Audit.DefaultRecordTypeUri;
            }

            if (item is WorkingFile)
            {
                var recordType = ContentManagerHelper.WorkingRecordTypeUri;
                return recordType != ContentManagerHelper.NotFoundRecordTypeUri ? recordType : cmConfig.Working.DefaultRecordTypeUri;
            }

            if (item is ReportOutputItem)
            {
                var recordType = ContentManagerHelper.ReportRecordTypeUri;
                return recordType != ContentManagerHelper.NotFoundRecordTypeUri ? recordType : cmConfig.Reports.DefaultRecordTypeUri;
            }

            // Any item type not handled above is rejected, so a new output type must be added to
            // this lookup as well as to the ECM and Content Manager config lookups.
            throw new ArgumentException($"Unrecognized output item type: {item.GetType()}");
        }

        /// <summary>
        /// Sends the given output item and file to the content manager.
        /// </summary>
        /// <param name="item">The output item object.</param>
        /// <param name="filePath">The path of the file to be sent (which may have been converted).</param>
        /// <param name="job">The relevant job.</param>
        /// <param name="notifier">The notifier for busy indicators and notifications.</param>
        /// <returns>True if the Content Manager upload succeeds.</returns>
        public static bool SendToContentManagerOk(IOutputItem item, string filePath, ScanReviewJob job, Notifier notifier)
        {
            using var _ = new LogTimer("SendToContentManagerOk");

            // Content Manager uploads need a ContentManagerReviewJob. A job of any other type is a
            // setup error and throws, and it is not caught by the try block below, so it never
            // turns into a false return.
            if (!(job is ContentManagerReviewJob cmJob))
            {
                throw new InvalidCastException("Unexpected job type.");
            }

            try
            {
                // The project number is the object ID taken from the item's destination path; if
                // it is not numeric, Convert.ToInt64 throws inside the try block and the upload
                // reports failure.
                var projectNumber = Convert.ToInt64(ContentManagerHelper.GetObjectId(item.Path));
                var recordType = GetCMRecordTypeUri(item);

                if (item is WorkingFile)
                {
                    // Working files go through their own upload call with the working config,
                    // while every other item is sent with its own output config and a flag that is
                    // true only for the redacted copy.
                    cmJob.SendWorkingFile(filePath, recordType, projectNumber, ContentManagerHelper.DocumentConfig.Working, true);
                }
                else
                {
                    var redactConfig = GetCMRedactDocumentConfig(item);
                    cmJob.SendOutputItem(filePath, recordType, projectNumber, item is RedactedFile, redactConfig);
                }

                return true;
            }
            catch (Exception exc)
            {
                Log.Error(exc, "Failed to send documents to Content Manager");
                notifier.ShowError("Output files not uploaded", "Failed to send all output to Content Manager");
                return false;
            }
        }

        /// <summary>
        /// Asynchronous method for uploading files to ECM.
        /// </summary>
        /// <param name="item">The item to be uploaded.</param>
        /// <param name="filePath">The location of the file on disk.</param>
        /// <param name="job">The review job being processed.</param>
        /// <param name="notifier">A notifier for displaying error notifications if anything goes wrong.</param>
        /// <returns>True if the operation succeeded, otherwise false.</returns>
        public static async Task<bool> SendToEcmOk(IOutputItem item, string filePath, ScanReviewJob job, Notifier notifier)
        {
            using var _ = new LogTimer("SendToEcmOk");

            // As with Content Manager, a job of the wrong type throws before the try block, so it
            // is not reported as a failed upload.
            if (!(job is EcmReviewJob ecmJob))
            {
                throw new InvalidCastException("Unexpected job type.");
            }

            try
            {
                if (item is WorkingFile)
                {
                    // The working file goes through a separate upload call without a definition
                    // ID; other items also pass the definition ID for their type.
                    await ecmJob.SendWorkingFile(filePath, false);
                }
                else
                {
                    var redactConfig = GetEcmRedactDocumentConfig(item);
                    var definitionId = GetEcmRedactDefinitionId(item);
                    await ecmJob.SendOutputItem(filePath, redactConfig, definitionId, false);
                }

                return true;
            }
            catch (Exception exc)
            {
                Log.Error(exc, "Failed to send documents to ECM");
                notifier.ShowError("Output files not uploaded", "Failed to send all output to ECM");
                return false;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="OutputProcessor"/> class.
        /// </summary>
        /// <param name="outputItems">The output items.</param>
        /// <param name="workingFilePath">Path to the working file.</param>
        /// <param name="redactedFilePath">Path to the redacted output.</param>
        /// <param name="auditFilePath">Path to the audit output file.</param>
        /// <param name="reportDataFilePath">Path to the output data file.</param>
        /// <param name="redactionsData">Data about the number of redactions made to the working file.</param>
        /// <param name="tempFileHelper">Object for tracking and deleting temporary files.</param>
        /// <param name="notifier">The notifier to be used.</param>
        /// <param name="trapezePlugin">Object used for sending files to TRIM.</param>
        /// <param name="job">Object that manages sending and finalising the review job.</param>
        /// <param name="origin">The origin to set on documents sent to TRIM.</param>
        public OutputProcessor(List<IOutputItem> outputItems, string workingFilePath, string redactedFilePath, string auditFilePath, string reportDataFilePath, RedactionsData redactionsData, TempFileHelper tempFileHelper, Notifier notifier, TrapezePlugin trapezePlugin, ScanReviewJob job, string origin = null)
        {
            _outputItems = outputItems;
            _workingFilePath = workingFilePath;
            _redactedFilePath = redactedFilePath;
            _auditFilePath = auditFilePath;
            _reportDataFilePath = reportDataFilePath;
            _redactionsData = redactionsData;
            _tempFileHelper = tempFileHelper;
            _notifier = notifier;
            _trapezePlugin = trapezePlugin;
            _job = job;
            _origin = origin;
            _baseFileName = _job.DestinationBase;
        }

        /// <summary>
        /// Gets the number of output items.
        /// </summary>
        /// <returns>The number of output items.</returns>
        public int GetOutputItemCount()
            => _outputItems.Count;

        /// <summary>
        /// Sends the output item with the given index.
        /// </summary>
        /// <param name="index">The index of the output item to send.</param>
        /// <exception cref="ArgumentOutOfRangeException">The item number is out of range.</exception>
        /// <exception cref="KeyNotFoundException">Failed to find output item.</exception>
        /// <returns>True if the item send was successful. Otherwise, false.</returns>
        public async Task<bool> SendOutputItemOk(int index)
        {
            var itemCount = _outputItems.Count;
            if (index < 1 || index > itemCount)
            {
                throw new ArgumentOutOfRangeException(nameof(index), (object)index, "Unexpected item number");
            }

            // The list may hold null entries, which are reported as KeyNotFoundException rather
            // than being passed on to SendItemOk, where item.GetType() would fail with a
            // NullReferenceException.
            var outputItem = _outputItems[index - 1];
            if (outputItem == null)
            {
                throw new KeyNotFoundException($"Failed to find output item {index}");
            }

            Log.Verbose($"Sending output item {index} of {itemCount}");

            return await SendItemOk(outputItem);
        }

        /// <summary>
        /// Completes any output tasks, such as moving the original file.
        /// </summary>
        /// <param name="pagesFinalized">The number of pages finalized during the process.</param>
        public async Task FinalizeOutput(int pagesFinalized)
        {
            // Only ECM and Content Manager jobs have a source document to move and a project item
            // to mark complete; for other jobs, finalising does nothing.
            if (_job is EcmReviewJob)
            {
                Log.Verbose("Finalising output for ECM review job");
                var ecmReviewJob = _job as EcmReviewJob;
                // The original is moved before the item is marked Complete, using this job's page
                // and redaction totals.
                await ecmReviewJob.MoveOriginal();
                await ecmReviewJob.UpdateProjectItemInfo(
                    ProjectItemStatus.Complete,
                    pagesFinalized,
                    _redactionsData.PagesWithRedactions,
                    _redactionsData.TotalRedactions);

                // A completion notification goes out only when no project document ID is
                // configured.
                if (string.IsNullOrEmpty(EcmHelper.DocumentConfig.ProjectDocumentId))
                {
                    CompletionMonitor.SendNotification(ecmReviewJob.Origin, false);
                }
            }
            else if (_job is ContentManagerReviewJob)
            {
                Log.Verbose("Finalising output for CM review job");
                var cmReviewJob = _job as ContentManagerReviewJob;
                // These Content Manager calls are synchronous, unlike the ECM calls above, so they
                // are not awaited.
                cmReviewJob.MoveOriginal();
                cmReviewJob.UpdateProjectItemInfo(
                    ProjectItemStatus.Complete,
                    pagesFinalized,
                    _redactionsData.PagesWithRedactions,
                    _redactionsData.TotalRedactions);
            }
            else
            {
                Log.Verbose("FinalizeOutput: no output needs finalizing");
            }
        }

        /// <summary>
        /// Sends the given output item to the final destination determined by the item medium.
        /// </summary>
        /// <param name="item">The output item to be sent.</param>
        /// <exception cref="ArgumentOutOfRangeException">Unexpected output item type.</exception>
        /// <returns>True if the attempt to send the item was successful, otherwise false.</returns>
        private async Task<bool> SendItemOk(IOutputItem item)
        {
            // Type checks run in a fixed order; an item matching none of the four known types is
            // rejected, so a new output item type needs its own branch here and in each config
            // lookup below.
            if (item is WorkingFile)
            {
                Log.Verbose($"Sending working output from {_workingFilePath} to {item.Path}");

                // The working file is never converted; it is sent in whatever format it is stored
                // in, unlike the redacted and audit copies, which honour their configured format.
                return await SendItemOk(item, _workingFilePath);
            }

            if (item is RedactedFile redactedFile)
            {
                Log.Verbose($"Sending redacted output from {_redactedFilePath} to {item.Path}");

                return await SendRedactedOk(redactedFile, _redactedFilePath);
            }

            if (item is AuditCopy auditCopy)
            {
                Log.Verbose($"Sending audit output from {_auditFilePath} to {item.Path}");

                return await SendAuditOk(auditCopy, _auditFilePath);
            }

            if (item is ReportOutputItem reportItem)
            {
                Log.Verbose($"Sending report output from {_reportDataFilePath} to {item.Path}");

                // Reports are built from the extracted report data rather than from a document
                // file, so they follow their own path and never reach the medium switch in
                // SendItemOk.
                return await SendReportOk(reportItem, _reportDataFilePath, _baseFileName);
            }

            throw new ArgumentOutOfRangeException(nameof(item), item.GetType(), "Unexpected output item type.");
        }

        /// <summary>
        /// Sends the given redacted output file according to the configured output format.
        /// </summary>
        /// <param name="redactedFile">The redacted file output object (which references the output given to the file service).</param>
        /// <param name="filePath">The path of the output file (which knows which paths were actually created by the file service).</param>
        /// <exception cref="ArgumentNullException">No output file was found.</exception>
        /// <exception cref="ArgumentOutOfRangeException">Unexpected output item format.</exception>
        /// <returns>True if the attempt to send the item was successful, otherwise false.</returns>
        private async Task<bool> SendRedactedOk(RedactedFile redactedFile, string filePath)
            => await SendItemOk(redactedFile, redactedFile.Format, filePath);

        /// <summary>
        /// Sends the given audit file according to the configured output format.
        /// </summary>
        /// <param name="auditCopy">The audit file output object (which reference the output given to the file service).</param>
        /// <param name="filePath">The path of the output file (which knows which paths were actually created by the file service).</param>
        /// <exception cref="ArgumentNullException">No output file was found.</exception>
        /// <exception cref="ArgumentOutOfRangeException">Unexpected output item format</exception>
        /// <returns>True if the attempt to send the item was successful, otherwise false.</returns>
        private async Task<bool> SendAuditOk(AuditCopy auditCopy, string filePath)
            => await SendItemOk(auditCopy, auditCopy.Format, filePath);

        /// <summary>
        /// Sends the file at the given file path as the given output item and format.
        /// </summary>
        /// <param name="item">The output item the file represents.</param>
        /// <param name="format">The format to send the file in, which may require conversion from the format in which the file is stored.</param>
        /// <param name="filePath">The location of the file to be sent.</param>
        /// <exception cref="ArgumentNullException">No output file was found.</exception>
        /// <exception cref="ArgumentOutOfRangeException">Unexpected output item format</exception>
        /// <returns>True if the attempt to send the item was successful, otherwise false.</returns>
        private async Task<bool> SendItemOk(IOutputItem item, DocumentFormats format, string filePath)
        {
            // A null path means no file was produced for this output, and sending stops here
            // before any conversion or destination is tried.
            if (filePath == null)
            {
                throw new ArgumentNullException(nameof(filePath), "Failed to send output, no output file was created.");
            }

            switch (format)
            {
                case DocumentFormats.LeaveUnchanged:
                    return await SendItemOk(item, filePath);
                case DocumentFormats.PDF:
                    return await SendItemAsPdfOk(item, filePath);
                case DocumentFormats.TIFF:
                    return await SendItemAsTiffOk(item, filePath);
                default:
                    throw new ArgumentOutOfRangeException(nameof(item), (object)format, "Unexpected output item format.");
            }
        }

        /// <summary>
        /// Sends the file at the given file path as the given output item in PDF format.
        /// </summary>
        /// <param name="item">The output item the file represents.</param>
        /// <param name="filePath">The location of the file to be sent.</param>
        /// <exception cref="ArgumentOutOfRangeException">Failed to send item; only PDF and TIFF are supported.</exception>
        /// <returns>True if the attempt to send the item was successful, otherwise false.</returns>
        private async Task<bool> SendItemAsPdfOk(IOutputItem item, string filePath)
        {
            // The target format decides whether a conversion is needed: a stored PDF goes out as
            // is, a stored TIFF is converted to PDF first, and any other stored type is rejected.
            switch (TrapezeFile.GetDocumentType(filePath))
            {
                case DocumentTypes.PDF:
                    return await SendItemOk(item, filePath);

                case DocumentTypes.TIFF:
                    return await CreateAndSendPdfOk(item, filePath);

                default:
                    throw new ArgumentOutOfRangeException(nameof(filePath), (object)filePath, "Failed to send item; only PDF and TIFF are supported.");
            }
        }

        /// <summary>
        /// Creates a PDF version of the output item and sends it.
        /// </summary>
        /// <param name="item">The output item the file represents.</param>
        /// <param name="filePath">The location of the TIFF file which is being converted.</param>
        /// <returns>True if the attempt to send the item was successful, otherwise false.</returns>
        private async Task<bool> CreateAndSendPdfOk(IOutputItem item, string filePath)
        {
            // The PDF is written to a temporary file named from the base file name and the item,
            // so the stored TIFF is left untouched.
            var tempFileName = item.MakeFileName(_baseFileName, DocumentFormats.PDF);
            var pdfPath = _tempFileHelper.CreateFile(tempFileName);
            try
            {
                // A failed conversion is reported as a failed send, and the temporary PDF is not
                // sent.
                if (!TrapezeFile.ConvertTIFFToPDFOK(filePath, pdfPath, null))
                {
                    return false;
                }

                return await SendItemOk(item, pdfPath);
            }
            finally
            {
                // The temporary PDF is deleted in the finally block, so it is removed whether the
                // send succeeds, returns false or throws; every destination must therefore have
                // finished with the file when the send returns.
                _tempFileHelper.DeleteFile(pdfPath);
            }
        }

        /// <summary>
        /// Sends the file at the given file path as the given output item in TIFF format.
        /// </summary>
        /// <param name="item">The output item the file represents.</param>
        /// <param name="filePath">The location of the file to be sent.</param>
        /// <exception cref="ArgumentOutOfRangeException">Failed to send item; only PDF and TIFF are supported.</exception>
        /// <exception cref="ArgumentOutOfRangeException">Failed to send item; Should never have to convert PDF to TIFF.</exception>
        /// <returns>True if the attempt to send the item was successful, otherwise false.</returns>
        private async Task<bool> SendItemAsTiffOk(IOutputItem item, string filePath)
        {
            // Only one conversion direction is supported: a stored TIFF goes out as is, while a
            // stored PDF requested as TIFF throws instead of being converted.
            switch (TrapezeFile.GetDocumentType(filePath))
            {
                case DocumentTypes.TIFF:
                    return await SendItemOk(item, filePath);

                case DocumentTypes.PDF:
                    throw new ArgumentOutOfRangeException(nameof(filePath), (object)filePath, "Failed to send item; Should never have to convert PDF to TIFF.");
                default:
                    throw new ArgumentOutOfRangeException(nameof(filePath), (object)filePath, "Failed to send item; only PDF and TIFF are supported.");
            }
        }

        /// <summary>
        /// Sends the item at the given path according to the configured output medium.
        /// Supported output items are all output files.
        /// </summary>
        /// <param name="item">The output item the file represents.</param>
        /// <param name="filePath">The location of the file to be sent.</param>
        /// <returns>True if the attempt to send the item was successful, otherwise false.</returns>
        private async Task<bool> SendItemOk(IOutputItem item, string filePath)
        {
            // The medium decides the destination. File, e-mail, print and TRIM use the plugin or
            // the file system directly, while ECM and Content Manager require the job to be of the
            // matching job type or the static sender throws InvalidCastException.
            switch (item.Medium)
            {
                case DestinationMedia.File:
                    return SentToFileOk(item, filePath);

                case DestinationMedia.Email:
                    return SendByEmailOk(filePath);

                case DestinationMedia.Print:
                    return SendToPrinterOk(filePath);

                case DestinationMedia.TRIM:
                    return SendToTrimOk(filePath);

                case DestinationMedia.ECM:
                    return await SendToEcmOk(item, filePath, _job, _notifier);

                case DestinationMedia.ContentManager:
                    return SendToContentManagerOk(item, filePath, _job, _notifier);

                default:
                    throw new ArgumentOutOfRangeException(nameof(item), item.Medium, "Unexpected output item medium.");
            }
        }

        /// <summary>
        /// Gets the ECM redact document config to be used for an item based on its output type.
        /// </summary>
        /// <param name="item">The output item being sent to ECM.</param>
        /// <exception cref="ArgumentException">Unrecognized output item type.</exception>
        /// <returns>The output type for the specified item.</returns>
        private static EcmRedactDocumentConfig GetEcmRedactDocumentConfig(IOutputItem item)
        {
            Log.Verbose("GetEcmRedactDocumentConfig called");

            if (item is RedactedFile)
            {
                return EcmHelper.DocumentConfig.Redacted;
            }

            if (item is AuditCopy)
            {
                return EcmHelper.DocumentConfig.Audit;
            }

            if (item is WorkingFile)
            {
                return EcmHelper.DocumentConfig.Working;
            }

            if (item is ReportOutputItem)
            {
                return EcmHelper.DocumentConfig.Reports;
            }

            throw new ArgumentException($"Unrecognized output item type: {item.GetType()}");
        }

        /// <summary>
        /// Gets the Redact document definition ID for an ECM item.
        /// </summary>
        /// <param name="item">The output item being uploaded.</param>
        /// <exception cref="ArgumentException">Unrecognized item output type.</exception>
        /// <returns>The ECM ID corresponding to the item's type.</returns>
        private static string GetEcmRedactDefinitionId(IOutputItem item)
        {
            Log.Verbose("GetEcmRedactDefinition called");
            string name;
            if (item is RedactedFile)
            {
                name = EcmHelper.RedactedDefinitionName;
            }
            else if (item is AuditCopy)
            {
                name = EcmHelper.AuditDefinitionName;
            }
            else if (item is WorkingFile)
            {
                name = EcmHelper.WorkingDefinitionName;
            }
            else if (item is ReportOutputItem)
            {
                name = EcmHelper.ReportDefinitionName;
            }
            else
            {
                throw new ArgumentException($"Unrecognized output item type: {item.GetType()}");
            }

            // Every definition lookup uses this fixed symbol together with the definition name for
            // the item's type.
            const string redactSymbol = "dotdA9";
            return EcmHelper.GetDefinitionId(name, redactSymbol);
        }

        /// <summary>
        /// Gets the content manager redact document config to be used for an item based on its output type.
        /// </summary>
        /// <param name="item">The output item being sent to content manager.</param>
        /// <exception cref="ArgumentException">Unrecognized output item type.</exception>
        /// <returns>The output type for the specified item.</returns>
        private static ContentManagerRedactOutputConfig GetCMRedactDocumentConfig(IOutputItem item)
        {
            Log.Verbose("GetCMRedactDocumentConfig called");
            if (item is RedactedFile)
            {
                return ContentManagerHelper.DocumentConfig.Redacted;
            }

            if (item is AuditCopy)
            {
                return ContentManagerHelper.DocumentConfig.Audit;
            }

            if (item is WorkingFile)
            {
                return ContentManagerHelper.DocumentConfig.Working;
            }

            if (item is ReportOutputItem)
            {
                return ContentManagerHelper.DocumentConfig.Reports;
            }

            throw new ArgumentException($"Unrecognized output item type: {item.GetType()}");
        }

        /// <summary>
        /// Returns true if the file (at the given temporary file path) was successfully sent to
        /// its final destination as a file with the specified path.
        /// </summary>
        /// <param name="item">The output item object representing the file.</param>
        /// <param name="filePath">The temporary location of the file to be sent.</param>
        private bool SentToFileOk(IOutputItem item, string filePath)
        {
            // The destination folder is created if it is missing, and an existing file at
            // item.Path is overwritten, so sending the same item again replaces the earlier copy.
            var outputDir = System.IO.Path.GetDirectoryName(item.Path);
            if (!System.IO.Directory.Exists(outputDir))
            {
                System.IO.Directory.CreateDirectory(outputDir);
            }

            System.IO.File.Copy(filePath, item.Path, true);

            // The file is opened only after the copy has succeeded; a failure to open it is shown
            // to the user but does not fail the send.
            if (item.OpenFile)
            {
                OpenFileInNewProcess(item.Path);
            }

            return true;
        }

        /// <summary>
        /// Sends the file at the given path as an email attachment.
        /// </summary>
        /// <param name="filePath">The path of the file to be sent as an email attachment.</param>
        /// <returns>True if the attempt to send the item was successful, otherwise false.</returns>
        private bool SendByEmailOk(string filePath)
        {
            try
            {
                // The file is opened in the plugin before the mail call, and the mail uses only
                // the file name, not the full path.
                _trapezePlugin.Open(filePath, true, 0);
                var fileName = System.IO.Path.GetFileName(filePath);
                return _trapezePlugin.SendByEmail(fileName);
            }
            catch (TrapezeException)
            {
                _notifier.ShowError("Failed to Send", "Failed to send the file; can you send emails from this computer?");
                return false;
            }
        }

        /// <summary>
        /// Sends the file at the given path to the printer.
        /// </summary>
        /// <param name="filePath">The path of the file to be sent to printer.</param>
        /// <returns>True if the attempt to send the item was successful, otherwise false.</returns>
        private bool SendToPrinterOk(string filePath)
        {
            _trapezePlugin.Open(filePath, true, 0);
            // Success here means only that the print dialog was not cancelled.
            _trapezePlugin.Print(TrapezePlugin.PrintDialogFlags.PrintToFile, out var wasCancelled);

            return !wasCancelled;
        }

        /// <summary>
        /// Sends the given file at the location to TRIM. The Origin property is set if it has
        /// been defined, otherwise a default value will be used.
        /// </summary>
        /// <param name="filePath">The location of the file to be sent to TRIM.</param>
        /// <returns>True if the attempt to send the item was successful, otherwise false.</returns>
        private bool SendToTrimOk(string filePath)
        {
            _trapezePlugin.Open(filePath, true, 0);

            // The origin is applied only when one was supplied; when it is empty, the document
            // keeps whatever origin the plugin gives it.
            if (!string.IsNullOrEmpty(_origin))
            {
                _trapezePlugin.DocOrigin = _origin;
            }

            // The copy is saved in the same type as the opened document, so no format change
            // happens on the way to TRIM.
            _trapezePlugin.DocumentSaveType = _trapezePlugin.TypeOfCurrentDocument;

            // Failure is checked at two levels: the command must run, and then its recorded result
            // must report success.
            if (!_trapezePlugin.Execute(Command.SaveCopyAs, true))
            {
                return false;
            }

            return _trapezePlugin.LastCommandResult.CommandSucceeded;
        }

        /// <summary>
        /// Sends the given report item output according to its configured output medium and format.
        /// </summary>
        /// <param name="reportItem">The report output item object (which references the output given to the file service).</param>
        /// <param name="reportDataFilePath">The path of the report data which will be placed in the report.</param>
        /// <param name="baseFileName">The base name of the document the report is about.</param>
        /// <exception cref="ArgumentNullException">No report data was found.</exception>
        /// <exception cref="ArgumentOutOfRangeException">Unexpected output item format.</exception>
        /// <returns>True if the attempt to send the item was successful, otherwise false.</returns>
        private async Task<bool> SendReportOk(ReportOutputItem reportItem, string reportDataFilePath, string baseFileName)
        {
            if (reportDataFilePath == null)
            {
                throw new ArgumentNullException(nameof(reportDataFilePath), "Failed to send report, no report data was extracted.");
            }

            // A new report is built for each send, taking the extracted data as its only document,
            // listed under the base file name.
            var report = reportItem.Type.MakeReport();

            // Add the file created by extraction.
            report.AddDocument(reportDataFilePath, baseFileName);

            switch (reportItem.Medium)
            {
                case DestinationMedia.File:
                    report.Write(reportItem.Path, reportItem.Format);
                    if (reportItem.OpenFile)
                    {
                        OpenFileInNewProcess(reportItem.Path);
                    }
                    break;

                case DestinationMedia.ECM:
                case DestinationMedia.ContentManager:
                    // For uploads, the report is written to a temporary file named from the base
                    // name plus the format's extension, and that file is deleted once the upload
                    // finishes or throws.
                    var tempFileName = baseFileName + reportItem.Format.FileExtension;
                    var tempFilePath = _tempFileHelper.CreateFile(tempFileName);
                    report.Write(tempFilePath, reportItem.Format);
                    try
                    {
                        if (reportItem.Medium == DestinationMedia.ECM)
                        {
                            // A failed ECM or Content Manager upload makes this method return
                            // false; the failure is also shown through the notifier.
                            if (!await SendToEcmOk(reportItem, tempFilePath, _job, _notifier))
                            {
                                return false;
                            }
                        }
                        else
                        {
                            if (!SendToContentManagerOk(reportItem, tempFilePath, _job, _notifier))
                            {
                                return false;
                            }
                        }
                    }
                    finally
                    {
                        _tempFileHelper.DeleteFile(tempFilePath);
                    }

                    break;
                // Reports can only be written to a file or uploaded; e-mail, print and TRIM
                // destinations are rejected here.
                default:
                    var msg = "Failed to send report, unsupported output destination.";
                    throw new ArgumentOutOfRangeException(nameof(reportItem), reportItem.Medium, msg);
            }

            return true;
        }

        /// <summary>
        /// Given a file path, tries to launch file so that it appears in a new window.
        /// </summary>
        /// <param name="filePath">The file path.</param>
        private void OpenFileInNewProcess(string filePath)
        {
            try
            {
                // Any failure to launch the file is shown to the user and then dropped, so the
                // output already sent still counts as a success.
                global::RapidRedact.Processes.ProcessLauncher.Show(filePath);
            }
            catch (Exception exception)
            {
                _notifier.ShowError("Open File", exception, $"Failed to open file \"{Path.GetFileName(filePath)}\"");
            }
        }
    }
}
