/*
 * Runs the main review window. It builds a review job from the command line and opens the
 * document, or starts an empty one that pages are added to as the document manager sends them. The
 * user redacts through a TrapezePlugin viewer wrapped by a RedactionPlugin, then finalises the
 * document or saves a working file. The constructor wires the presenter's views and picks the job
 * type from the origin; Load then calls Initialise, which configures both plugins, registers the
 * document-manager callbacks, opens the file and starts redacting. Finalising auto-redacts every
 * page, writes outputs to temp files and hands them to an OutputProcessor; closing asks to save,
 * unlocks repository working files and reports the job result. Shared state across these paths
 * includes _hasUnsavedWork, _workingFileSavePath, _expectedPageNum and _jobResult.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using OCL_Licensing;
using OCL_Logging;
using OCL_Persist;
using OCL_Trapeze;
using OCL_UI;
using OCL_UI.Events;
using RapidRedact;
using RapidRedact.Displays;
using RapidRedact.Processes;
using RapidRedact.RedactPageWorkers;
using RapidRedact.Reporting;
using RapidRedact.SearchTargets;
using RapidRedactShared;
using RapidRedactShared.Display;
using RapidRedactSharedUI;
using Drawing = System.Drawing;

namespace ScanReviewTool
{
    public sealed partial class MainReviewForm : OdlMainForm
    {
        #region Fields

        /// <summary>
        /// Tool menu items whose check marks UpdateToolbarMenu keeps exclusive.
        /// BuildImageToolMenuItemList fills the list, and the constructor only reaches that call
        /// after the licence and job checks pass.
        /// </summary>
        private List<ToolStripMenuItem> _imageToolMenuItems;
        /// <summary>
        /// Static, so it is built on the first lookup in GetCurrentZoomFactorMenuItem and reused
        /// afterwards. Keys are exact zoom factors, so only these six values map to a menu item.
        /// </summary>
        private static Dictionary<double, ToolStripMenuItem> _zoomFactorMenuItems;
        /// <summary>
        /// Built on first use in GetCurrentZoomFitMenuItem; maps each fit mode other than Factor to
        /// the menu item that should be checked.
        /// </summary>
        private static Dictionary<TrapezePlugin.ZoomFitTo, ToolStripMenuItem> _zoomFitToMenuItems;

        /// <summary>
        /// Remembers the image tool between sessions and defaults to the drag tool.
        /// SaveImageToolSelection writes it on close, and RestoreImageToolSelection reads it when a
        /// document is shown.
        /// </summary>
        private static readonly StickyImageTool StickyRedactionTool = new StickyImageTool("Redaction tool", TrapezePlugin.ImageTool.Drag);
        /// <summary>
        /// Name of the stamp in use when the stored tool is the stamp tool; the tool value alone
        /// cannot reselect a particular stamp.
        /// </summary>
        private static readonly StickyString StickyStampName = new StickyString("Current stamp");

        /// <summary>
        /// These readonly fields stay null when the constructor returns early on a licence or
        /// integration check. That is why the closing code checks _cmd and _job for null.
        /// </summary>
        private readonly ReviewToolCommandLine _cmd;
        private readonly DocumentManagerInvocation _documentManager;
        private readonly Presenters.MainReviewPresenter _mainPresenter = Presenters.AllPresenters.MainReviewPresenter;
        private readonly WaitForFirstPageForm _waitForFirstPageForm = new WaitForFirstPageForm();
        private readonly ScanReviewJob _job;
        private readonly MessageBoxNotifier _notifier;
        private readonly TempFileHelper _tempFileHelper;
        private readonly Trapeze _trapeze;
        private readonly TrapezePlugin _trapezePlugin;

        /// <summary>
        /// True while there are edits not yet written to a working file; FormClosing asks to save
        /// only when it is set. Load sets it before Initialise, so a newly opened document counts
        /// as unsaved until something clears it.
        /// </summary>
        private bool _hasUnsavedWork;
        private bool _isFromWorkingFile;
        /// <summary>
        /// Next page number docMgr_AddPage will accept, and any other number is rejected. It starts
        /// at 1 and is resynchronised from the viewer's page count after each add.
        /// </summary>
        private int _expectedPageNum = 1;
        private RedactionPlugin _redactionPlugin;
        /// <summary>
        /// Local path that a plain Save writes to. Null means there is no file-system target:
        /// repository jobs upload instead, and other jobs fall through to the Save As dialog.
        /// </summary>
        private string _workingFileSavePath;
        /// <summary>
        /// Reported to the document manager in FormClosed. It stays Cancelled unless Finalise
        /// succeeds or the skip button completes the job.
        /// </summary>
        private JobResult _jobResult = JobResult.Cancelled;
        private bool _firstActivation = true;
        /// <summary>
        /// Set once Load has restored the stored position and size, so LocationChanged does not
        /// recompute the maximised bounds while that restore is moving the window.
        /// </summary>
        private bool _stickyWindowRestored;
        /// <summary>
        /// Fixed at construction from two settings. GetOutputFormat allows finalising a PDF
        /// document only when this is true.
        /// </summary>
        private bool _pdfWorkingFilesEnabled;
        private bool _backgroundOCR;
        private bool _ispdfworkingfile;
        /// <summary>
        /// Time the last sidebar menu closed; MenuButton_Click ignores clicks within 500 ms of it.
        /// </summary>
        private DateTime _contextMenuLastClosedWhen;

        /// <summary>
        /// Menu with OK and Cancel, shown from the sidebar menu button while the finalise or
        /// output-definitions view is current.
        /// </summary>
        private ContextMenuStrip _finalizeMenu;
        private OdlButton _menuButton;

        private static readonly StickyBool StickyThumbsVisible = new StickyBool("Thumbnails visible in review tool", true);
        private readonly StickyString _rememberedRedactedOutputDefinition;
        /// <summary>
        /// Key last seen by the viewer's PreviewKeyDown; NonPluginControl_Enter reads it and clears
        /// it.
        /// </summary>
        private PreviewKeyDownEventArgs _lastPluginKey;
        /// <summary>
        /// Last window state other than minimised, recorded on Resize and put back on Activated.
        /// </summary>
        private FormWindowState _savedState;
        /// <summary>
        /// Batch-loading settings, read once in the static constructor. They shape the progress
        /// text and the progress bar.
        /// </summary>
        private static readonly bool _batchLoad;
        private static readonly int _batchSize;
        private static readonly int _batchStart;
        private static readonly bool _batchProgressBar;

        #endregion

        #region Initialisation

        /// <summary>
        /// Runs once per process before the type is first used, so later changes to the batch
        /// settings are not seen by this class for the rest of the process.
        /// </summary>
        static MainReviewForm()
        {
            _batchLoad = Settings.BatchLoadPages;
            _batchSize = Settings.BatchLoadSize;
            _batchStart = Settings.BatchLoadStart;
            _batchProgressBar = Settings.BatchLoadProgressBar;
        }

        /// <summary>
        /// Subscribes to the presenter's view events before any licence check, so these
        /// subscriptions exist even when construction stops early. InitializeComponent must run
        /// first because InitializeMenus, SetWindowTitle and SetFinaliseButtonState touch designer
        /// controls. The viewer, notifier, document manager and job are created only after the
        /// licence check passes.
        /// </summary>
        internal MainReviewForm(ReviewToolCommandLine cmd)
        {
            this.InitializeComponent();
            this._rememberedRedactedOutputDefinition = new StickyString("Last Redacted Output Definition");
            this._mainPresenter.SetOdlMainForm(this);
            this._mainPresenter.ViewChangeEvent += this.MainPresenter_ViewChangeEvent;
            this.TitleBar.AddBranding(SharedResources.objective_redact_logo);
            var view = this._mainPresenter.ReviewView;
            view.FinalizeButton_Click += this.finaliseButton_Click;
            view.CloseButton_Click += this.closeButton_Click;
            view.RedactionTargetsButton_Click += this.RedactionTargetsButton_Click;
            view.SkipButton_Click += this.SkipButton_Click;
            var finView = this._mainPresenter.FinalizeView;
            finView.CancelButton_Click += this.FinalizeView_CancelButton_Click;
            finView.OkButton_Click += this.FinalizeView_OkButton_Click;
            finView.RedactedOutputDefinitionsButton_Click += this.FinalizeView_RedactedOutputDefinitionsButton_Click;
            var redactionsView = this._mainPresenter.RedactedOutputDefinitionsView;
            redactionsView.OkButton_Click += this.RedactedOutputDefsView_OkButton_Click;
            redactionsView.CancelButton_Click += this.RedactedOutputDefsView_CancelButton_Click;

            CustomisationHelper.Customise(this);
            BackColor = Theme.Current.Layer1BGC;
            this.InitializeMenus();
            this.SetWindowTitle(null);

            _pdfWorkingFilesEnabled = Settings.PDFWorkingFileFeature && Settings.PDFFileOpenType == Settings.PDFFileOpenTypes.PDFWorkingFile;
            _backgroundOCR = Settings.BackgroundOCR;

            // A failed licence check ends construction here and leaves _trapezePlugin null, which
            // Initialise treats as the unlicensed state.
            if (!LicenseHelper.LicenceChecksOutOk(this, cmd.ShowLicenceMessages))
            {
                this.SetFinaliseButtonState(false, "A valid license is required in order to finalise redactions.");
                return;
            }

            var oncePerInstall = new OncePerRapidRedactInstall();
            oncePerInstall.CheckForFirstRun(this);

            // Forces text redactions and exemption codes to rotate with the page image. The
            // exemption preferences are read, changed and written back to Settings as a whole.
            Settings.TextRedactionRotateWithImage = true;
            var exemptionCodePrefs = Settings.ExCodePrefs;
            exemptionCodePrefs.RotateWithImage = true;
            Settings.ExCodePrefs = exemptionCodePrefs;

            _cmd = cmd;
            // The viewer plugin is created inside the review view's placeholder panel. Its focus
            // and key events are hooked so that arrow keys can be routed back to it (see
            // NonPluginControl_Enter).
            _trapeze = new RapidRedactTrapeze();
            _trapezePlugin = RapidRedact.RapidRedact.MakeTrapezePlugin(view, _trapeze, view.PluginPlaceholderPanel);
            this._trapezePlugin.Enter += trapezePlugin_Enter;
            this._trapezePlugin.Leave += trapezePlugin_Leave;
            this._trapezePlugin.PreviewKeyDown += trapezePlugin_PreviewKeyDown;
            view.Initialize(_trapezePlugin);
            redactionsView.Initialize(_trapeze);

            // The document-manager invocation reports its errors through the same message-box
            // notifier as the form.
            _notifier = new MessageBoxNotifier(this);
            _documentManager = new DocumentManagerInvocation(_notifier);

            // Chooses the job type from the command-line origin. A repository path needs the
            // matching integration licence; without it the constructor returns with finalising
            // disabled and _job still null. Anything else, including no origin at all, becomes a
            // plain ScanReviewJob.
            if (cmd.HasOrigin && EcmHelper.IsEcmPath(cmd.Origin))
            {
                if (!Feature.EcmIntegration.Licensed)
                {
                    Log.Error("Documents from ECM cannot be redacted unless ECM integration is licensed.");
                    this.SetFinaliseButtonState(false, "A license with ECM enabled is required in order to process documents from Veridian ECM.");
                    return;
                }
                _job = new EcmReviewJob(cmd);
            }
            else if (cmd.HasOrigin && ContentManagerHelper.IsContentManagerPath(cmd.Origin))
            {
                if (!Feature.ContentManagerIntegration.Licensed)
                {
                    Log.Error("Documents from Content Manager cannot be redacted unless Content Manager integration is licensed.");
                    this.SetFinaliseButtonState(false, "A license with Content Manager enabled is required in order to process documents from Content Manager.");
                    return;
                }
                _job = new ContentManagerReviewJob(cmd);
            }
            else
            {
                _job = new ScanReviewJob(cmd);
            }

            // Temp files are grouped under the job's friendly name, which also becomes the window
            // title.
            _tempFileHelper = new RapidRedactTempFileHelper(_job.FriendlyName);
            this.SetWindowTitle(_job.FriendlyName);
            this.BuildImageToolMenuItemList();

            // The review view is shown last, once the viewer and job exist.
            this._mainPresenter.ChangeView(view);
        }

        /// <summary>
        /// Called once, from Load. The form is disabled during setup. Any exception, such as the
        /// missing-file ArgumentException from OpenFile, is shown to the user and the form closes.
        /// A false result from InitialiseOk, which comes from the error job state, returns before
        /// the document-manager callbacks are registered or any file is opened.
        /// </summary>
        private void Initialise()
        {
            if (this._trapezePlugin == null)
            {
                this.SetWindowTitle("Not Licensed");
                this.SetFinaliseButtonState(false, "A license is required to proceed with redaction.");
                this.SetAutoRedactionButton(false, "A license is required to proceed with redaction.");
                return;
            }
            this.Enabled = false;
            try
            {
                if (!this.InitialiseOk(_job.State))
                {
                    return;
                }
                // From here on, pages, messages and shutdown requests from the document manager
                // arrive through these callbacks, possibly on another thread. Each handler
                // marshals the call to the UI thread itself.
                ReviewToolProxy.RegisterServer(this.docMgr_AddPage, this.docMgr_AllPagesSent, this.docMgr_ShowMessage, this.docMgr_GetJobID,
                    this.docMgr_ShutDown);
                DocumentTypes documentType = this.OpenFile();
                // Thumbnail visibility is restored before redacting starts; FormClosing stores it
                // back.
                this._trapezePlugin.ThumbnailPaneVisible = StickyThumbsVisible.Value;
                this.InitiateRedacting(documentType);

                // Auto-finalise is armed here for documents that are already complete;
                // page-by-page jobs also arm it in NoMorePages.
                this.CheckAutoFinalise();
            }
            catch (Exception exc)
            {
                var errorTitle = "Failed to Open Document";
                var msg = "Failed to open the document. Please report this error.";
                if (this._job is EcmReviewJob && exc is NORDALIN.EcmException)
                {
                    // A 403 status from the repository is read as a failure to lock the document
                    // and gets a more specific message; other errors keep the generic text.
                    var ecmCode = (exc as NORDALIN.EcmException).StatusCode;
                    if (ecmCode == 403)
                    {
                        msg = "Failed to lock the document. Do you already have the working copy open for review?";
                    }
                }

                this._notifier.ShowError(errorTitle, exc, msg);
                this.Enabled = true; // A disabled form ignores Close under Mono.
                this.Close();
            }
            finally
            {
                this.Enabled = true;
            }
        }

        /// <summary>
        /// Maps the job state to a plugin settings file name and two switches: whether the document
        /// is redacted and whether a working copy may be saved. Only a complete document can save a
        /// working copy, and only if the licence allows it. The error state loads no settings file
        /// and returns false, which stops Initialise. SetAutoRedactionButton runs here before
        /// _redactionPlugin exists on this first pass, which is why that method null-checks the
        /// plugin; ConfigureRedactionPlugin later sets the same flag from redactDocument.
        /// </summary>
        private bool InitialiseOk(JobState jobState)
        {
            string pluginIniFileName;
            bool redactDocument;
            bool saveWorkingCopy;
            LorrovikLicence licence = LicenseHelper.Current;

            switch (jobState)
            {
                case JobState.ReviewingWhileReceivingPages:
                    pluginIniFileName = "ReviewPlugin.ini";
                    redactDocument = true;
                    saveWorkingCopy = false;
                    this.ShowPageLoadingProgress(expectedPageNum: 1, totalPages: 0, addingPages: false);
                    SetAutoRedactionButton(true, "Edit Redaction Targets");
                    Application.DoEvents(); // Updates the UI before we start blocking (Useful if anything goes wrong.)
                    break;

                case JobState.ReviewingCompleteDocument:
                    pluginIniFileName = "ReviewPlugin.ini";
                    redactDocument = true;
                    saveWorkingCopy = Feature.SaveWorkingCopy.IsEnabled(licence);
                    SetAutoRedactionButton(true, "Edit Redaction Targets");
                    break;

                case JobState.Error:
                default:
                    pluginIniFileName = "";
                    redactDocument = false;
                    saveWorkingCopy = false;
                    SetAutoRedactionButton(false, "A fault has occurred; cannot change redaction targets.");
                    break;
            }

            // The viewer must be initialised with its settings file before ConfigureTrapezePlugin
            // enables, disables and removes commands on it.
            _trapeze.InitialisePlugin(_trapezePlugin, pluginIniFileName, Settings.TrapezePreferencesRoot, RapidRedact.RapidRedact.ProductName);
            this.ConfigureTrapezePlugin(licence);

            if (Settings.DisableTrapezeDebugWarnings)
            {
                _trapeze.DisableDebugMessages(Trapeze.DebugMessages.InconsistentPageSize);
            }

            // The redaction plugin wraps the viewer that was configured just above, and
            // ConfigureRedactionPlugin attaches its handlers.
            this._redactionPlugin = new RedactionPlugin(this._trapezePlugin, this._notifier, this._tempFileHelper);
            this.ConfigureRedactionPlugin(redactDocument, saveWorkingCopy);

            return redactDocument;
        }

        /// <summary>
        /// Themes both designer context menus and builds the OK/Cancel menu for the finalise views.
        /// That menu's items call the same handlers as the finalise view's buttons. Both sidebar
        /// menus record their closing time through MainMenuStrip_Closed, which feeds the click
        /// debounce in MenuButton_Click.
        /// </summary>
        private void InitializeMenus()
        {
            ThemeHelper.InitializeMenu(this.pluginThumbnailsContextMenuStrip);
            ThemeHelper.InitializeMenu(this.pluginToolbarContextMenuStrip);
            this.pluginToolbarContextMenuStrip.Closed += this.MainMenuStrip_Closed;

            _finalizeMenu = new ContextMenuStrip();
            _finalizeMenu.Items.Add("OK").Click += this.FinalizeView_OkButton_Click;
            _finalizeMenu.Items.Add("Cancel").Click += this.FinalizeView_CancelButton_Click;
            ThemeHelper.InitializeMenu(_finalizeMenu);
            _finalizeMenu.Closed += this.MainMenuStrip_Closed;
        }

        /// <summary>
        /// Applies licence features to viewer commands. Some commands are enabled or disabled to
        /// match licence flags, and others are removed outright. The viewer's own thumbnail menu is
        /// switched off; ConfigureRedactionPlugin registers plugin_ShowContextMenu, which shows
        /// this form's thumbnail menu instead.
        /// </summary>
        private void ConfigureTrapezePlugin(LorrovikLicence licence)
        {
            this._trapezePlugin.PageBackgroundColour = new TrapezeColour(Color.Azure);
            this._trapezePlugin.Enable(RedactionPlugin.SaveWorkingFileCommand, Feature.SaveWorkingCopy.IsEnabled(licence));
            // Auto-redaction stays enabled as long as at least one auto-redaction feature is
            // licensed.
            this._trapezePlugin.Enable(RedactionPlugin.AutoRedactionsCommand, !RedactionPlugin.NoAutoRedactionFeaturesLicensed());
            if (!Feature.ScribbleTool.IsEnabled(licence))
            {
                this._trapezePlugin.Disable(Command.ScribbleRedactionTool);
            }
            this._trapezePlugin.Enable(Command.StampAnnotationTool, Feature.StampAndTextAnnotationTools.IsEnabled(licence));
            this._trapezePlugin.Enable(Command.TextAnnotationTool, Feature.StampAndTextAnnotationTools.IsEnabled(licence));
            this._trapezePlugin.KeepRedactedPages = false;
            this._trapezePlugin.RedactedPageText = Settings.RedactedPageText;
            this._trapezePlugin.Enable(Command.AllExemptionCodeCommands, Feature.ExemptionCodes.IsEnabled(licence));
            this._trapezePlugin.Remove(Command.AllOcrCommands);
            this._trapezePlugin.Enable(Command.InsertPageBefore, Feature.InsertPages.IsEnabled(licence));
            this._trapezePlugin.Enable(Command.InsertPageAfter, Feature.InsertPages.IsEnabled(licence));
            this._trapezePlugin.Enable(Command.ThumbInsertPageBefore, Feature.InsertPages.IsEnabled(licence));
            this._trapezePlugin.Enable(Command.ThumbInsertPageAfter, Feature.InsertPages.IsEnabled(licence));
            this._trapezePlugin.Disable(Command.DragPageToThumbs);
            this._trapezePlugin.Remove(Command.AppendPage);
            this._trapezePlugin.Remove(Command.ReplacePage);
            this._trapezePlugin.Remove(Command.ThumbReplacePages);
            this._trapezePlugin.Remove(Command.SaveSelection);
            this._trapezePlugin.Remove(Command.ShowAboutBox);
            this._trapezePlugin.ThumbContextMenuEnabled = false;
        }

        /// <summary>
        /// Registers form callbacks for the redaction plugin's about, help, save, auto-redaction,
        /// exemption-code, menu, progress and annotation events. plugin_AnnotationsChanged is the
        /// path that marks work unsaved after each edit.
        /// </summary>
        private void ConfigureRedactionPlugin(bool redactDocument, bool saveWorkingCopy)
        {
            this._redactionPlugin.ConfigureForRapidRedact();
            this._redactionPlugin.SetAboutBoxEventHandler(this.plugin_AboutBox);
            this._redactionPlugin.SetHelpTopicsEventHandler(this.plugin_ShowHelpTopics);
            this._redactionPlugin.SetSaveWorkingFileEventHandler(this.plugin_SaveWorkingFile);
            this._redactionPlugin.SetReviewAutoRedactionsEventHandler(this.plugin_ReviewAutomaticRedactions);
            this._redactionPlugin.SetReviewExemptionCodesEventHandler(this.plugin_ReviewExemptionCodes);
            this._redactionPlugin.SetToolbarMenuEventHandler(this.plugin_ShowToolbarMenu);
            this._redactionPlugin.SetThumbnailsMenuEventHandler(this.plugin_ShowContextMenu);
            this._redactionPlugin.SetProgressHandler(this.plugin_ProgressChanged);
            this._redactionPlugin.SetAnnotationsChangedNotification(this.plugin_AnnotationsChanged);
            this._redactionPlugin.SaveWorkingFileEnabled = saveWorkingCopy;
            this._redactionPlugin.AutoRedactionsEnabled = redactDocument;
        }

        /// <summary>
        /// Returns the document type that the rest of setup branches on. A scan-notification job
        /// starts an empty document and returns PageByPage; its pages then arrive through
        /// docMgr_AddPage. Otherwise the source file must exist, or an ArgumentException reaches
        /// Initialise, which reports it and closes the form.
        /// </summary>
        private DocumentTypes OpenFile()
        {
            if (this._job.Source == Source.ScanNotification)
            {
                Log.Verbose("Opening page by page job.");
                Log.TimingStart($"Loading {this._job.SourcePath}");
                Log.TimingStart($"First page");
                this._redactionPlugin.New();
                return DocumentTypes.PageByPage;
            }

            var filePath = _job.SourcePath;
            if (!File.Exists(filePath))
            {
                var fileName = Path.GetFileName(filePath);
                throw new ArgumentException($@"The file ""{fileName}"" does not exist. it may have been deleted.");
            }

            // The form is disabled while the file opens and re-enabled in the finally block, even
            // when opening throws.
            this.Enabled = false;
            try
            {
                Log.Verbose("Opening file job.");
                using (new LogTimer($"Loading {_job.SourcePath}"))
                {
                    // The document opens at page 1. If the window was minimised during loading, it
                    // is restored and brought to the foreground.
                    DocumentTypes documentType = this._redactionPlugin.Open(filePath, pageNum: 1);
                    this._ispdfworkingfile = _redactionPlugin.IsPDFWorkingFile;
                    if (WindowState == FormWindowState.Minimized)
                    {
                        WindowState = FormWindowState.Normal;
                        ProcessLauncher.TrySetForegroundWindow(this);
                    }
                    // RedFax and RedDistil are the working-file types. For repository jobs the
                    // working file is locked and the save path is cleared, so saves go back to the
                    // repository. For local jobs the opened file becomes the save target, so a
                    // plain Save overwrites it.
                    if (documentType == DocumentTypes.RedFax || documentType == DocumentTypes.RedDistil)
                    {
                        if (this._job is EcmReviewJob)
                        {
                            (this._job as EcmReviewJob).EnsureWorkingFileLocked();
                            this._workingFileSavePath = null;
                        }
                        else if(this._job is ContentManagerReviewJob)
                        {
                            (this._job as ContentManagerReviewJob).EnsureWorkingFileLocked();
                            this._workingFileSavePath = null;
                        }
                        else
                        {
                            this._workingFileSavePath = filePath;
                        }
                    }

                    return documentType;
                }
            }
            finally
            {
                this.Enabled = true;
            }
        }

        /// <summary>
        /// Restores the remembered tool first. For a page-by-page job the viewer has no pages yet,
        /// so this does nothing, and AddPage repeats it when page 1 arrives. Finalising is enabled
        /// only for a complete document; page-by-page jobs get it in NoMorePages.
        /// </summary>
        private void InitiateRedacting(DocumentTypes documentType)
        {
            Log.Verbose("InitiateRedacting");
            this.RestoreImageToolSelection(StickyRedactionTool);

            if (documentType == DocumentTypes.RedFax || documentType == DocumentTypes.RedDistil)
            {
                this.ResumeRedactingWorkingFile();
            }
            else
            {
                this.InitiateRedactingNewFile();
            }

            var finaliseButtonEnabled = this._job.State == JobState.ReviewingCompleteDocument;
            this.SetFinaliseButtonState(finaliseButtonEnabled, "Finalize the redacted document.");
        }

        /// <summary>
        /// Reuses the redaction targets stored in the working file and ignores any targets file
        /// given on the command line, with a warning. Auto-redaction on page change is switched off
        /// while those targets are applied and switched back on afterwards. The document is marked
        /// saved because it matches the file just opened.
        /// </summary>
        private void ResumeRedactingWorkingFile()
        {
            Log.Verbose("ResumeRedactingWorkingFile");

            if (_cmd.HasTargetsFile)
            {
                this._notifier.ShowWarning("Redaction Targets",
                    "A Redaction Targets file was provided for reviewing a Working File.\n\n" +
                    RapidRedact.RapidRedact.ProductName +
                    " will use the redaction targets from the Working File instead of the Redaction Targets file");
            }

            this._isFromWorkingFile = true;
            this._redactionPlugin.AutoRedactOnPageChange = false;
            this.GetAutoRedactionsFromDocument();
            this.SetHasUnsavedWork(false);
            this._redactionPlugin.AutoRedactOnPageChange = true;
            this._redactionPlugin.UpdateDisplay();
        }

        /// <summary>
        /// Picks the targets for a new document from the first available of: a targets file on the
        /// command line; the remembered targets and template, when the targets dialog is turned off
        /// in settings; or the targets dialog. Nothing is set when no auto-redaction feature is
        /// licensed or the dialog is cancelled.
        /// </summary>
        private void InitiateRedactingNewFile()
        {
            Log.Verbose("InitiateRedactingNewFile");

            if (RedactionPlugin.NoAutoRedactionFeaturesLicensed())
            {
                return;
            }

            if (this._cmd.HasTargetsFile)
            {
                // A targets file carries no template, so null is passed for it.
                var searchTargets = GetSearchTargetsFromFile(this._cmd.TargetsFilePath);
                this._redactionPlugin.SetAutoRedactions(searchTargets, null);
            }
            else if (!Settings.ShowAutoRedactionDialog)
            {
                // If we're not asking for autoredactions then we're going to use the
                // sticky search targets and template from last time
                var searchTargets = SearchTargetsHelper.GetStickySearchTargets();
                var template = SearchTargetsHelper.GetStickyTemplate();
                this._redactionPlugin.SetAutoRedactions(searchTargets, template);
            }
            else
            {
                var form = new AutomaticRedactionsForm(this._trapezePlugin, this._notifier, this._trapeze, this._documentManager);
                if (form.ShowDialog(this) != DialogResult.OK)
                {
                    return;
                }
                this._redactionPlugin.SetAutoRedactions(form.SearchTargets, form.Template);
            }
        }

        /// <summary>
        /// A null or empty name leaves just the fixed product title and a blank title bar;
        /// otherwise the name is put in front of the window text.
        /// </summary>
        private void SetWindowTitle(string documentName)
        {
            if (string.IsNullOrEmpty(documentName))
            {
                this.Text = "Veridian Redact";
                this.TitleBar.TitleText = "";
            }
            else
            {
                this.Text = $"{documentName} - Veridian Redact";
                this.TitleBar.TitleText = documentName;
            }
        }

        /// <summary>
        /// Parses the XML targets file. The reader is closed when the using block ends, after
        /// SearchTargets has been read.
        /// </summary>
        private List<SearchTarget> GetSearchTargetsFromFile(string filePath)
        {
            using (TextReader textReader = new StreamReader(filePath))
            {
                var helper = new SearchTargetXmlHelper(textReader);
                return helper.SearchTargets;
            }
        }

        /// <summary>
        /// Accepts pages strictly in order and throws InvalidDataException otherwise;
        /// docMgr_AddPage turns that exception into a hidable message. Progress is shown twice:
        /// before the add as "Adding" with the incremented number, and after it as "Loading" for
        /// the next page. For example, page 1 of 10 arriving with _expectedPageNum at 1 raises it
        /// to 2, which hides the wait-for-first-page form. The page is then added, and the number
        /// is set to the viewer's page count plus one.
        /// </summary>
        private void AddPage(int pageNum, int totalPages, string pageFilePath)
        {
            bool pageIsOutOfOrder = pageNum != this._expectedPageNum;
            if (pageIsOutOfOrder)
            {
                throw new InvalidDataException($"Cannot add page {pageNum} when we are expecting page {this._expectedPageNum}");
            }

            this._expectedPageNum++;
            this.ShowPageLoadingProgress(this._expectedPageNum, totalPages, true);

            this._redactionPlugin.AddPage(this, pageFilePath);

            // The expected number is taken from the viewer rather than the counter, so it matches
            // the pages the viewer actually holds after the add.
            int currentPageCount = this._trapezePlugin.PageCount;
            this._expectedPageNum = currentPageCount + 1;
            this.ShowPageLoadingProgress(this._expectedPageNum, totalPages, false);

            // Page 1 is the earliest point at which the remembered tool can be applied, because
            // RestoreImageToolSelection does nothing while the viewer has no pages.
            if (pageNum == 1)
            {
                this.RestoreImageToolSelection(StickyRedactionTool);
                Log.TimingStop($"First page");
            }
        }

        /// <summary>
        /// Runs when the document manager reports that all pages are sent. It saves the document,
        /// clears the progress display, enables finalising, tells the plugin whether the document
        /// arrived complete, and marks the job complete. The state change stops FormClosing warning
        /// about a partial document. CheckAutoFinalise runs after the button is enabled, so the
        /// first timer tick can finalise straight away.
        /// </summary>
        private void NoMorePages(bool documentIsComplete)
        {
            this._redactionPlugin.Save(this);
            this.ShowPageLoadingComplete();
            this.SetFinaliseButtonState(true, "Finalize the redacted document.");

            this._redactionPlugin.NoMorePages(this._notifier, documentIsComplete);
            this._job.State = JobState.ReviewingCompleteDocument;
            this.CheckAutoFinalise();

            Log.TimingStop($"Loading {_job.SourcePath}");
        }

        /// <summary>
        /// Updates the wait form, the progress label and the progress bar for the page number about
        /// to load.
        /// </summary>
        private void ShowPageLoadingProgress(int expectedPageNum, int totalPages, bool addingPages)
        {
            ShowFirstPageForm(expectedPageNum);
            this._mainPresenter.ReviewView.ProgressLabel.Text = MakeProgressMessage(expectedPageNum, totalPages, addingPages);
            SetProgressBar(expectedPageNum, totalPages);
        }

        /// <summary>
        /// The wait form is up only while page 1 is awaited; any later number hides it.
        /// </summary>
        private void ShowFirstPageForm(int expectedPageNum)
        {
            if (expectedPageNum == 1)
            {
                this._waitForFirstPageForm.Show(this);
            }
            else
            {
                this._waitForFirstPageForm.Hide();
            }
        }

        /// <summary>
        /// Builds the status text for the next expected page. Before the first page arrives it
        /// reports waiting, worded by the total. After that, an unknown total (0) gives "page N",
        /// or "pages N+" once batch loading has started. With a known total, a number past the last
        /// page reports all pages loaded; otherwise batch loading gives a page range.
        /// </summary>
        private static string MakeProgressMessage(int expectedPageNum, int totalPages, bool addingPages)
        {
            string addOrLoad = "Loading";
            if (addingPages)
            {
                addOrLoad = "Adding";
            }
            if (expectedPageNum > 1)
            {
                if (totalPages == 0)
                {
                    if (_batchLoad && expectedPageNum >= _batchStart)
                    {
                        return $"{addOrLoad} pages {expectedPageNum}+";
                    }
                    return $"{addOrLoad} page {expectedPageNum}";
                }
                if (expectedPageNum > totalPages)
                {
                    return "All pages loaded";
                }
                // The batch size comes from the setting, or from a tenth of the document when the
                // setting is 0. It is then raised to at least 10, cut to the pages remaining and
                // capped at 40. For example, with size 0, a total of 200 and page 10 expected, 200
                // / 10 = 20 and 190 pages remain, giving "Loading pages 10-30 of 200 pages". With
                // a total of 50 and page 48 expected, 5 is raised to 10 and cut to 2, giving
                // "pages 48-50".
                if (_batchLoad && expectedPageNum >= _batchStart)
                {
                    int remainingPagesInDocument = totalPages - expectedPageNum;
                    int nextBatchSize = _batchSize;
                    if (nextBatchSize == 0)
                    {
                        nextBatchSize = totalPages / 10;
                    }
                    if (nextBatchSize < 10)
                    {
                        nextBatchSize = 10;
                    }
                    if (remainingPagesInDocument < nextBatchSize)
                    {
                        nextBatchSize = remainingPagesInDocument;
                    }
                    if (nextBatchSize > 40)
                    {
                        nextBatchSize = 40;
                    }
                    // A batch of 0 or 1 pages, such as the last page where nothing remains, falls
                    // back to the single-page message.
                    if (nextBatchSize > 1)
                    {
                        var endPageNum = expectedPageNum + nextBatchSize;
                        return $"{addOrLoad} pages {expectedPageNum}-{endPageNum} of {totalPages} pages";
                    }
                }
                return $"{addOrLoad} page {expectedPageNum} of {totalPages} pages";
            }
            switch (totalPages)
            {
                case 0:
                    return "Waiting for first page";

                case 1:
                    return "Waiting for first and only page";

                default:
                    return $"Waiting for the first of {totalPages} pages";
            }
        }

        /// <summary>
        /// The bar appears on page 1: as a marquee when the total is unknown, and as blocks
        /// otherwise. It is hidden once batch loading starts if the batch progress-bar setting is
        /// off, and again once the expected page passes the total. The value counts pages already
        /// loaded, so expecting page 4 of 10 gives 3 of 10.
        /// </summary>
        private void SetProgressBar(int expectedPageNum, int totalPages)
        {
            var view = this._mainPresenter.ReviewView;
            if (expectedPageNum == 1)
            {
                view.PageLoadingProgressBar.Visible = true;
                view.PageLoadingProgressBar.Style = (totalPages == 0) ? ProgressBarStyle.Marquee : ProgressBarStyle.Blocks;
            }
            if (totalPages == 0) return; // Not possible to show any progress
            if (_batchLoad && !_batchProgressBar && expectedPageNum >= _batchStart)
            {
                // Have requested to not show progress bar in this situation
                view.PageLoadingProgressBar.Visible = false;
                return;
            }
            if (expectedPageNum > totalPages)
            {
                view.PageLoadingProgressBar.Visible = false;
                return;
            }

            view.PageLoadingProgressBar.Maximum = totalPages;
            view.PageLoadingProgressBar.Value = expectedPageNum - 1;
        }

        /// <summary>
        /// Called once all pages are in; hides every loading indicator.
        /// </summary>
        private void ShowPageLoadingComplete()
        {
            this._waitForFirstPageForm.Hide();
            this._mainPresenter.ReviewView.ProgressLabel.Text = "";
            this._mainPresenter.ReviewView.PageLoadingProgressBar.Visible = false;
        }

        /// <summary>
        /// Reads the targets, template and exemption codes saved inside the opened working file,
        /// and applies all three.
        /// </summary>
        private void GetAutoRedactionsFromDocument()
        {
            Log.Verbose("GetAutoRedactionsFromDocument");

            _redactionPlugin.ReadAutoRedactionsFromCurrentDocument(
                out List<SearchTarget> targets, out Template template, out List<int> exemptionCodes);
            this._redactionPlugin.SetAutoRedactions(targets, template, exemptionCodes);
        }

        /// <summary>
        /// A document opened from a working file cannot be finalised without the working-copy
        /// licence; this overrides whatever the caller asked for. The toolbar menu item mirrors the
        /// button's state.
        /// </summary>
        private void SetFinaliseButtonState(bool enabled, string toolTipText)
        {
            if (this._isFromWorkingFile && !Feature.SaveWorkingCopy.Licensed)
            {
                enabled = false;
                toolTipText = "Your license does not allow RXF files to be finalized";
            }
            this.SetControlState(this._mainPresenter.ReviewView.FinaliseButton, enabled, toolTipText);
            this.finaliseRedactionsToolStripMenuItem.Enabled = enabled;
        }

        /// <summary>
        /// Forces the button off, with an explanatory tooltip, when no auto-redaction feature is
        /// licensed. The redaction plugin may not exist yet during InitialiseOk, so its flag is
        /// updated only when it does.
        /// </summary>
        private void SetAutoRedactionButton(bool enabled, string toolTipText)
        {
            if (RedactionPlugin.NoAutoRedactionFeaturesLicensed())
            {
                toolTipText = "Redaction target features (including templates) are not included in license.";
                enabled = false;
            }
            OdlButton control = this._mainPresenter.ReviewView.RedactionTargetsButton;
            this.SetControlState(control, enabled, toolTipText);
            if (this._redactionPlugin != null)
            {
                this._redactionPlugin.AutoRedactionsEnabled = enabled;
            }
        }

        private void SetControlState(Control control, bool enabled, string toolTipText)
        {
            control.Enabled = enabled;
            this.toolTip.SetToolTip(control, toolTipText);
        }

        /// <summary>
        /// Re-read on every activation, so a changed logging level applies without a restart.
        /// </summary>
        private static void CheckLoggingLevel()
        {
            Log.Level = Settings.LoggingLevel;
        }

        /// <summary>
        /// Copies the viewer's enabled state for a command onto a menu item.
        /// </summary>
        private void EnableMenuItem(ToolStripItem item, OCL_Trapeze.Command command)
        {
            item.Enabled = this._trapezePlugin.IsEnabled(command);
        }

        /// <summary>
        /// Runs each time the thumbnail menu opens. Submenu items are refreshed only when their
        /// parent is enabled; otherwise they keep their last state behind the disabled parent.
        /// Delete and move pages follow the insert-before item, so they share its licence and
        /// command state.
        /// </summary>
        private void UpdateThumbnailsMenu()
        {
            var pageCount = this._trapezePlugin.PageCount;
            var currentPageNum = this._trapezePlugin.CurrentPageNum;
            int selectedPageCount = this._trapezePlugin.ThumbnailSelectionCount;

            this.EnableMenuItem(this.copyPagesThumbsMenuItem, Command.ThumbCopyPages);
            this.EnableMenuItem(this.insertBeforeThumbsMenuItem, Command.ThumbInsertPageBefore);
            if (this.insertBeforeThumbsMenuItem.Enabled)
            {
                this.EnableMenuItem(this.insertScanBeforeThumbsMenuItem, Command.ThumbInsertPagesScanBefore);
                this.EnableMenuItem(this.insertFilesBeforeThumbsMenuItem, Command.ThumbInsertPagesFilesBefore);
                this.EnableMenuItem(this.insertPasteBeforeThumbsMenuItem, Command.ThumbInsertPagesPasteBefore);
            }
            this.EnableMenuItem(this.insertAfterThumbsMenuItem, Command.ThumbInsertPageAfter);
            if (this.insertAfterThumbsMenuItem.Enabled)
            {
                this.EnableMenuItem(this.insertScanAfterThumbsMenuItem, Command.ThumbInsertPagesScanAfter);
                this.EnableMenuItem(this.insertFilesAfterThumbsMenuItem, Command.ThumbInsertPagesFilesAfter);
                this.EnableMenuItem(this.insertPasteAfterThumbsMenuItem, Command.ThumbInsertPagesPasteAfter);
            }
            this.deletePagesThumbsMenuItem.Enabled = this.insertBeforeThumbsMenuItem.Enabled;
            this.movePagesThumbsMenuItem.Enabled = this.insertBeforeThumbsMenuItem.Enabled;
            this.EnableMenuItem(this.rotateThumbsMenuItem, Command.ThumbRotatePagesCategory);
            if (this.rotateThumbsMenuItem.Enabled)
            {
                this.EnableMenuItem(this.rotateLeftThumbsMenuItem, Command.ThumbRotatePagesLeft);
                this.EnableMenuItem(this.rotateFlipThumbsMenuItem, Command.ThumbRotatePagesInvert);
                this.EnableMenuItem(this.rotateRightThumbsMenuItem, Command.ThumbRotatePagesRight);
            }
        }

        private void pluginThumbnailsContextMenuStrip_Opening(object sender, CancelEventArgs e)
        {
            this.UpdateThumbnailsMenu();
        }

        private void printThumbsMenuItem_Click(object sender, EventArgs e)
        {
            this._trapezePlugin.Execute(Command.PrintPages);
        }

        /// <summary>
        /// Thumbnail menu handlers pass straight through to viewer commands. Their enabled state
        /// was set by UpdateThumbnailsMenu as the menu opened.
        /// </summary>
        private void copyPagesThumbsMenuItem_Click(object sender, EventArgs e)
        {
            this._trapezePlugin.Execute(Command.ThumbCopyPages);
        }

        private void insertScanBeforeThumbsMenuItem_Click(object sender, EventArgs e)
        {
            this._trapezePlugin.Execute(Command.ThumbInsertPagesScanBefore);
        }

        private void insertFilesBeforeThumbsMenuItem_Click(object sender, EventArgs e)
        {
            this._trapezePlugin.Execute(Command.ThumbInsertPagesFilesBefore);
        }

        private void insertPasteBeforeThumbsMenuItem_Click(object sender, EventArgs e)
        {
            this._trapezePlugin.Execute(Command.ThumbInsertPagesPasteBefore);
        }

        private void insertScanAfterThumbsMenuItem_Click(object sender, EventArgs e)
        {
            this._trapezePlugin.Execute(Command.ThumbInsertPagesScanAfter);
        }

        private void insertFilesAfterThumbsMenuItem_Click(object sender, EventArgs e)
        {
            this._trapezePlugin.Execute(Command.ThumbInsertPagesFilesAfter);
        }

        private void insertPasteAfterThumbsMenuItem_Click(object sender, EventArgs e)
        {
            this._trapezePlugin.Execute(Command.ThumbInsertPagesPasteAfter);
        }

        private void deletePagesThumbsMenuItem_Click(object sender, EventArgs e)
        {
            this._trapezePlugin.Execute(Command.DeletePages);
        }

        private void movePagesThumbsMenuItem_Click(object sender, EventArgs e)
        {
            this._trapezePlugin.Execute(Command.ThumbMovePages);
        }

        private void rotateLeftThumbsMenuItem_Click(object sender, EventArgs e)
        {
            this._trapezePlugin.Execute(Command.ThumbRotatePagesLeft);
        }

        private void rotateFlipThumbsMenuItem_Click(object sender, EventArgs e)
        {
            this._trapezePlugin.Execute(Command.ThumbRotatePagesInvert);
        }

        private void rotateRightThumbsMenuItem_Click(object sender, EventArgs e)
        {
            this._trapezePlugin.Execute(Command.ThumbRotatePagesRight);
        }

        /// <summary>
        /// Maps the viewer's current tool to its menu item. None, or any tool not listed, returns
        /// null, and UpdateToolbarMenu then leaves the check marks as they were.
        /// </summary>
        private ToolStripMenuItem GetCurrentToolItem()
        {
            switch (this._trapezePlugin.CurrentTool)
            {
                case TrapezePlugin.ImageTool.Drag:
                    return this.dragToolStripMenuItem;

                case TrapezePlugin.ImageTool.Edit:
                    return this.editToolStripMenuItem;

                case TrapezePlugin.ImageTool.Rectangle:
                    return this.rectangleRedactionToolStripMenuItem;

                case TrapezePlugin.ImageTool.Scribble:
                    return this.scribbleRedactionToolStripMenuItem;

                case TrapezePlugin.ImageTool.Stamp:
                    return this.stampRedactionToolStripMenuItem;

                case TrapezePlugin.ImageTool.Text:
                    return this.textRedactionToolStripMenuItem;


                case TrapezePlugin.ImageTool.None:
                default:
                    return null;
            }
        }

        /// <summary>
        /// The list is only scanned to set each item's check mark, so the order has no effect.
        /// </summary>
        private void BuildImageToolMenuItemList()
        {
            this._imageToolMenuItems = new List<ToolStripMenuItem>
            {
                this.dragToolStripMenuItem,
                this.editToolStripMenuItem,
                this.rectangleRedactionToolStripMenuItem,
                this.scribbleRedactionToolStripMenuItem,
                this.stampRedactionToolStripMenuItem,
                this.textRedactionToolStripMenuItem
            };
        }

        /// <summary>
        /// A fixed-factor zoom is looked up by its exact factor; every other mode is looked up by
        /// its fit value.
        /// </summary>
        private ToolStripMenuItem GetCurrentZoomMenuItem()
        {
            TrapezePlugin.ZoomFitTo zoomFitTo = this._trapezePlugin.ZoomFit;
            if (zoomFitTo == TrapezePlugin.ZoomFitTo.Factor)
            {
                return this.GetCurrentZoomFactorMenuItem();
            }

            return this.GetCurrentZoomFitMenuItem(zoomFitTo);
        }

        /// <summary>
        /// The dictionary is built on the first call and reused afterwards. Lookup uses exact
        /// double equality, so a factor that is not one of the six preset values returns null and
        /// UpdateToolbarMenu changes no zoom check marks.
        /// </summary>
        private ToolStripMenuItem GetCurrentZoomFactorMenuItem()
        {
            if (_zoomFactorMenuItems == null)
            {
                _zoomFactorMenuItems = new Dictionary<double, ToolStripMenuItem>
                {
                    {0.25, this.zoom25ToolStripMenuItem},
                    {0.50, this.zoom50ToolStripMenuItem},
                    {0.75, this.zoom75ToolStripMenuItem},
                    {1.00, this.zoom100ToolStripMenuItem},
                    {2.00, this.zoom200ToolStripMenuItem},
                    {4.00, this.zoom400ToolStripMenuItem}
                };
            }

            double zoomFactor = this._trapezePlugin.ZoomFactor;
            if (_zoomFactorMenuItems.ContainsKey(zoomFactor))
            {
                return _zoomFactorMenuItems[zoomFactor];
            }
            return null;
        }

        /// <summary>
        /// An unknown fit value is logged as a warning and returns null instead of throwing, so the
        /// menu still opens.
        /// </summary>
        private ToolStripMenuItem GetCurrentZoomFitMenuItem(TrapezePlugin.ZoomFitTo zoomFitTo)
        {
            if (_zoomFitToMenuItems == null)
            {
                _zoomFitToMenuItems = new Dictionary<TrapezePlugin.ZoomFitTo, ToolStripMenuItem>
                {
                    {TrapezePlugin.ZoomFitTo.Height, this.zoomFitToHeightToolStripMenuItem},
                    {TrapezePlugin.ZoomFitTo.Width, this.zoomFitToWidthToolStripMenuItem},
                    {TrapezePlugin.ZoomFitTo.Window, this.zoomFitToWindowToolStripMenuItem},
                    {TrapezePlugin.ZoomFitTo.ReduceTo, this.zoomReduceToWindowToolStripMenuItem}
                };
            }

            if (_zoomFitToMenuItems.ContainsKey(zoomFitTo))
            {
                return _zoomFitToMenuItems[zoomFitTo];
            }

            Log.Warning($"Failed to get current zoom item: unexpected \"fit to\" value {zoomFitTo}");
            return null;
        }

        /// <summary>
        /// Rebuilt from viewer state each time the toolbar menu opens, so its items reflect the
        /// current page, zoom, tool and licence. Previous and next are enabled by page position: on
        /// page 1 of 3 only next is enabled.
        /// </summary>
        private void UpdateToolbarMenu()
        {
            var pageCount = this._trapezePlugin.PageCount;
            var currentPageNum = this._trapezePlugin.CurrentPageNum;
            this.nextPageToolStripMenuItem.Enabled = (currentPageNum < pageCount);
            this.previousPageToolStripMenuItem.Enabled = (currentPageNum > 1);

            ToolStripMenuItem zoomMenuItem = this.GetCurrentZoomMenuItem();
            if (zoomMenuItem != null)
            {
                foreach (ToolStripMenuItem zoomSubMenuItem in this.zoomToolStripMenuItem.DropDownItems)
                {
                    zoomSubMenuItem.Checked = (zoomSubMenuItem == zoomMenuItem);
                }
            }
            this.viewThumbnailsToolStripMenuItem.Checked = this._trapezePlugin.ThumbnailPaneVisible;

            // The stamp submenu is cleared and rebuilt each time, with a new "Stamps..." entry
            // followed by the viewer's stamps. Each stamp item's Tag carries its Stamp, which
            // stampToolStripMenuItem_Click reads.
            this.stampRedactionToolStripMenuItem.DropDownItems.Clear();
            this.stampRedactionToolStripMenuItem.DropDownItems.Add("Stamps...", null, this.stampsDialogToolStripMenuItem_Click);
            this._trapezePlugin.PopulateStampMenu(
                this.stampRedactionToolStripMenuItem.DropDownItems, this.stampToolStripMenuItem_Click);

            ToolStripMenuItem currentToolItem = this.GetCurrentToolItem();
            if (currentToolItem != null)
            {
                foreach (ToolStripMenuItem imageToolItem in this._imageToolMenuItems)
                {
                    imageToolItem.Checked = (imageToolItem == currentToolItem);
                }
            }

            this.deletePageToolStripMenuItem.Enabled &= this._trapezePlugin.PageCount > 1;

            this.EnableMenuItem(this.undoToolStripMenuItem, Command.Undo);
            this.EnableMenuItem(this.findToolStripMenuItem, Command.Find);
            this.EnableMenuItem(this.findNextToolStripMenuItem, Command.FindAgain);
            this.EnableMenuItem(this.restoreRedactedPageToolStripMenuItem, Command.UnredactPage);
            this.EnableMenuItem(this.scribbleRedactionToolStripMenuItem, Command.ScribbleRedactionTool);
            this.EnableMenuItem(this.stampRedactionToolStripMenuItem, Command.StampAnnotationTool);
            this.EnableMenuItem(this.textRedactionToolStripMenuItem, Command.TextAnnotationTool);

            // Deleting the current page is hidden entirely for PDF working files.
            this.deletePageToolStripMenuItem.Visible = !this._redactionPlugin.IsPDFWorkingFile;

            this.EnableMenuItem(this.redactPageToolStripMenuItem, RedactionPlugin.RedactPageCommand);
            this.EnableMenuItem(this.exemptionCodesToolStripMenuItem, RedactionPlugin.ExemptionCodesCommand);
            this.EnableMenuItem(this.showAutomaticRedactionsToolStripMenuItem, RedactionPlugin.AutoRedactionsCommand);

            this.EnableMenuItem(this.saveWorkingFileToolStripMenuItem, RedactionPlugin.SaveWorkingFileCommand);
            // Save As depends only on the licence, while plain Save mirrors the plugin's
            // save-working-file command.
            this.saveWorkingFileAsToolStripMenuItem.Enabled = this.IsWorkingCopySaveLicensed;

            // The same item switches highlighting on and off, so its text names the action the
            // next click performs.
            this.showNonTextAreasToolStripMenuItem.Text = this._redactionPlugin.NonTextAreasHighlighted ? "Hide non-text areas" : "Show non-text areas";
        }

        #endregion

        #region Document manager event handlers

        /// <summary>
        /// Called by the document manager, possibly off the UI thread; the call is re-sent
        /// synchronously to the UI thread with the same arguments. A failed page is reported as a
        /// hidable message and loading continues, with no message if the form is already disposed.
        /// The page's temp file is deleted whether or not the page was added.
        /// </summary>
        private void docMgr_AddPage(object sender, AddPageEventArgs e)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new AddPageHandler(this.docMgr_AddPage), sender, e);
                return;
            }

            try
            {
                this.AddPage(e.PageNum, e.TotalPages, e.FilePath);
            }
            catch (Exception exc)
            {
                if (this.IsDisposed)
                {
                    // Don't need to show an error.
                    return;
                }

                this._notifier.ShowHidableMessage(LogLevels.Info,
                    "Failed to Add Page",
                    $"A problem was encountered with page {e.PageNum}; it could not be included in the document.{Environment.NewLine}{Environment.NewLine}{exc.Message}",
                    "Failed to add page");
            }
            finally
            {
                TempFileHelper.DeleteTempFile(e.FilePath);
            }
        }

        /// <summary>
        /// The disposal check comes before Invoke because invoking on a disposed form throws.
        /// Errors from NoMorePages are only logged.
        /// </summary>
        private void docMgr_AllPagesSent(object sender, AllPagesSentEventArgs e)
        {
            if (this.IsDisposed)
            {
                return;
            }

            if (this.InvokeRequired)
            {
                this.Invoke(new AllPagesSentHandler(this.docMgr_AllPagesSent), sender, e);
                return;
            }

            try
            {
                this.NoMorePages(e.DocumentComplete);
            }
            catch (Exception exc)
            {
                Log.Error(exc, "Failed to handle \"All pages sent\" from document manager");
            }
        }

        /// <summary>
        /// Uses the same disposal guard and UI-thread marshalling as docMgr_AllPagesSent, then
        /// shows the message through the notifier.
        /// </summary>
        private void docMgr_ShowMessage(object sender, ShowMessageEventArgs e)
        {
            if (this.IsDisposed)
            {
                return;
            }

            if (this.InvokeRequired)
            {
                this.Invoke(new ShowMessageHandler(this.docMgr_ShowMessage), sender, e);
                return;
            }

            try
            {
                this._notifier.ShowMessage(e);
            }
            catch (Exception exc)
            {
                Log.Error(exc, "Failed to handle \"Show message\" from document manager");
            }
        }

        /// <summary>
        /// Answers directly, without marshalling, since it only reads the job id.
        /// </summary>
        private void docMgr_GetJobID(object sender, GetJobIdEventArgs e)
        {
            e.JobID = this._job.Id;
        }

        /// <summary>
        /// A forced shutdown clears the unsaved flag, so FormClosing closes without asking to save;
        /// otherwise the user is asked as usual.
        /// </summary>
        private void docMgr_ShutDown(object sender, ShutDownEventArgs e)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new ShutDownHandler(this.docMgr_ShutDown), sender, e);
                return;
            }

            try
            {
                if (e.Force)
                {
                    this._hasUnsavedWork = false;
                }
                this.Close();
            }
            catch (Exception exc)
            {
                Log.Error(exc, "Failed to handle \"Shut down\" from Document Manager");
            }
        }

        #endregion

        #region Main form event handlers

        /// <summary>
        /// Declared async void because it awaits the repository project lookup; Initialise itself
        /// runs synchronously before that lookup. The method restores the remembered window and
        /// adds the sidebar menu, help and about buttons. It then marks the work unsaved before
        /// Initialise, so a new document asks to be saved on close; opening a working file clears
        /// the flag again.
        /// </summary>
        private async void MainReviewForm_Load(object sender, EventArgs e)
        {
            if (Settings.RememberWindowPositions)
            {
                StickyWindow.RestoreLocation(this);
                // The maximised bounds are recomputed for the restored location before the size is
                // restored.
                this.MaximizedBounds = OdlTitleBar.RefreshMaxFormSize(this);
                StickyWindow.RestoreSize(this);
                this.TitleBar.RefreshMaxRestoreIcon();
            }
            this._stickyWindowRestored = true;

            var menuButtonParams = new OdlSidebarButtonParams("menuButton", this.MenuButton_Click,
                this.buttonImageList.Images[0], this.buttonImageList.Images[1]);
            this._menuButton = this.Sidebar.AddButtonToTop(menuButtonParams);
            this.toolTip.SetToolTip(this._menuButton, "Menu");

            var helpButtonParams = new OdlSidebarButtonParams("helpButton", this.helpToolStripMenuItem_Click,
                SharedResources.help_16, SharedResources.help_16_hot);
            var helpButton = this.Sidebar.AddButtonToBottom(helpButtonParams);
            this.toolTip.SetToolTip(helpButton, "Help");

            var aboutButtonParams = new OdlSidebarButtonParams("aboutButton", this.aboutToolStripMenuItem_Click,
                SharedResources.about_16, SharedResources.about_16_hot);
            var aboutButton = this.Sidebar.AddButtonToBottom(aboutButtonParams);
            this.toolTip.SetToolTip(aboutButton, "About");

            this._hasUnsavedWork = true;
            this.Initialise();

            // The skip button is offered only for repository jobs whose project is flagged high
            // volume.
            if (this._job is EcmReviewJob)
            {
                var project = await (this._job as EcmReviewJob).GetProject();
                if (project != null && project.IsHighVolume)
                {
                    this._mainPresenter.ReviewView.DisplaySkipButton();
                }
            }

            // Working files need the working-copy licence; without it the form closes right after
            // opening one. Resuming the working file already cleared the unsaved flag, so this
            // close does not ask to save.
            if (this._isFromWorkingFile && !Feature.SaveWorkingCopy.Licensed)
            {
                this._notifier.ShowWarning("Working Files Not Licensed",
                    "Your license does not include Working (.RXF) files, this document will now close." +
                    "\n\nContact your software supplier for an extended license that includes the ability to open and save Working Files.");
                this.Close();
                return;
            }
        }

        /// <summary>
        /// Tracks the last state other than minimised, so Activated can put the window back to
        /// maximised or normal as it was.
        /// </summary>
        private void MainReviewForm_Resize(object sender, EventArgs e)
        {
            if (this.WindowState != FormWindowState.Minimized)
            {
                _savedState = this.WindowState;
            }
        }

        /// <summary>
        /// A window that is activated while minimised is restored to its saved state and brought to
        /// the foreground.
        /// </summary>
        private void MainReviewForm_Activated(object sender, EventArgs e)
        {
            CheckLoggingLevel();

            if (this.WindowState == FormWindowState.Minimized)
            {
                WindowState = _savedState;
                ProcessLauncher.TrySetForegroundWindow(this);
            }

            if (!this._firstActivation)
            {
                return;
            }

            this._firstActivation = false;
        }

        /// <summary>
        /// With default folders on the command line and the finalisation screen turned off in
        /// settings, finalises straight away; otherwise shows the finalise view. The output
        /// definition is the one whose name matches the remembered name, or the first definition
        /// when none match. First throws when there are no definitions; like any failure here, that
        /// is only logged.
        /// </summary>
        private async void finaliseButton_Click(object sender, EventArgs e)
        {
            try
            {
                Log.Count("finaliseButton_Click");
                var autoFinalizingInformation = _cmd.UseDefaultFolders && Settings.SkipFinalizationScreen;
                if (autoFinalizingInformation)
                {
                    Log.Count($"UseDefaultFolders+SkipFinalizationScreen");
                    var definition = RedactedOutputDefinitions.Current.First();
                    foreach (RedactedOutputDefinition item in RedactedOutputDefinitions.Current)
                    {
                        if (item.Name == this._rememberedRedactedOutputDefinition.Value)
                        {
                            definition = item;
                            break;
                        }
                    }
                    this.ApplyOutputProfile(definition);
                    var outputItems = this.GetDefaultFolderOutputItems(this._job.DestinationBase);
                    await this.Finalise(outputItems);
                }
                else
                {
                    this.ShowFinalize();
                }
            }
            catch (Exception exc)
            {
                Log.Error(exc, "Error during finaliseButton_Click");
            }
        }

        private void closeButton_Click(object sender, EventArgs e)
        {
            Log.Verbose("closeButton_Click called");
            this.Close();
        }

        /// <summary>
        /// Returns to the review view without changing anything.
        /// </summary>
        private void FinalizeView_CancelButton_Click(object sender, EventArgs e)
        {
            try
            {
                this._mainPresenter.ChangeView(this._mainPresenter.ReviewView);
            }
            catch (Exception exc)
            {
                Log.Error(exc, "Failed to handle FinalizeView_CancelButton_Click");
            }
        }

        /// <summary>
        /// Applies the chosen output definition and the searchable choice to the global settings,
        /// remembers each default-folder path, then finalises with the view's output items. The
        /// view is hidden first; Finalise switches back to the review view if it does not complete.
        /// </summary>
        private async void FinalizeView_OkButton_Click(object sender, EventArgs e)
        {
            try
            {
                ViewsArea.HideView();
                var finalizeView = this._mainPresenter.FinalizeView;

                this.ApplyOutputProfile(finalizeView.RedactedOutputDefinition);
                Settings.RetainOcrText = finalizeView.Searchable;
                Settings.RetainPageOcrText = finalizeView.Searchable;

                foreach (IOutputItem outputItem in finalizeView.OutputItems)
                {
                    if (outputItem.Medium == DestinationMedia.DefaultFolder)
                    {
                        outputItem.SetDefaultFolder(outputItem.Path);
                    }
                }

                await this.Finalise(finalizeView.OutputItems);
            }
            catch (Exception exc)
            {
                Log.Error(exc, "Failed to handle FinalizeView_OkButton_Click");
            }
        }

        /// <summary>
        /// The sender is expected to be a button inside an OdlComboBox, and the combo's selected
        /// definition is opened expanded in the definitions view. Any other parent makes the cast
        /// yield null, and the resulting exception is logged.
        /// </summary>
        private void FinalizeView_RedactedOutputDefinitionsButton_Click(object sender, EventArgs e)
        {
            try
            {
                Log.Verbose("FinalizeView_RedactedOutputDefinitionsButton_Click called");
                RedactedOutputDefinition currentDefinition =
                    ((((sender as Control).Parent) as OdlComboBox).SelectedItem) as RedactedOutputDefinition;
                this._mainPresenter.RedactedOutputDefinitionsView.DefinitionToExpand = currentDefinition;
                this._mainPresenter.ChangeView(this._mainPresenter.RedactedOutputDefinitionsView);
            }
            catch (Exception exc)
            {
                Log.Error(exc, "Error during FinalizeView_RedactedOutputDefinitionsButton_Click");
            }
        }

        private void RedactedOutputDefsView_CancelButton_Click(object sender, EventArgs e)
        {
            try
            {
                this._mainPresenter.ChangeView(this._mainPresenter.FinalizeView);
            }
            catch (Exception exc)
            {
                Log.Error(exc, "Error during RedactedOutputDefsView_CancelButton_Click");
            }
        }

        /// <summary>
        /// Refreshes the finalise view's list, so edited or new definitions show before returning
        /// to it.
        /// </summary>
        private void RedactedOutputDefsView_OkButton_Click(object sender, EventArgs e)
        {
            try
            {
                this._mainPresenter.FinalizeView.RefreshRedactedOutputDefinitions();
                this._mainPresenter.ChangeView(this._mainPresenter.FinalizeView);
            }
            catch (Exception exc)
            {
                Log.Error(exc, "Error during RedactedOutputDefsView_OkButton_Click");
            }
        }

        #endregion

        #region Toolbar menu event handlers

        /// <summary>
        /// Refreshing on Opening picks up any state changes since the menu was last shown, before
        /// it appears.
        /// </summary>
        private void pluginToolbarContextMenuStrip_Opening(object sender, CancelEventArgs e)
        {
            this.UpdateToolbarMenu();
        }

        /// <summary>
        /// Always shows the finalise view, unlike the finalise button, which may skip it.
        /// </summary>
        private void finaliseRedactionsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                this.ShowFinalize();
            }
            catch (Exception exc)
            {
                Log.Error(exc, "Error during finaliseRedactionsToolStripMenuItem_Click");
            }
        }

        private async void saveWorkingFileToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Log.Count("saveWorkingFileToolStripMenuItem_Click");
            await this.SaveWorkingFileOk();
        }

        private async void saveWorkingFileAsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Log.Count("saveWorkingFileAsToolStripMenuItem_Click");
            await this.SaveWorkingFileAsOk();
        }

        /// <summary>
        /// Toolbar menu handlers run viewer commands or set viewer properties directly. Their
        /// enabled and checked states were set by UpdateToolbarMenu as the menu opened.
        /// </summary>
        private void printToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this._trapezePlugin.Execute(Command.Print);
        }

        private void previousPageToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this._trapezePlugin.Execute(Command.PreviousPage);
        }

        private void nextPageToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this._trapezePlugin.Execute(Command.NextPage);
        }

        private void zoomInToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this._trapezePlugin.Execute(Command.ZoomIn);
        }

        private void zoomOutToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this._trapezePlugin.Execute(Command.ZoomOut);
        }

        /// <summary>
        /// The fit mode or factor set by these handlers is what GetCurrentZoomMenuItem reads back
        /// to check the matching item.
        /// </summary>
        private void zoomFitToWindowToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this._trapezePlugin.ZoomFit = TrapezePlugin.ZoomFitTo.Window;
        }

        private void zoomFitToWidthToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this._trapezePlugin.ZoomFit = TrapezePlugin.ZoomFitTo.Width;
        }

        private void zoomFitToHeightToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this._trapezePlugin.ZoomFit = TrapezePlugin.ZoomFitTo.Height;
        }

        private void zoomReduceToWindowToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this._trapezePlugin.ZoomFit = TrapezePlugin.ZoomFitTo.ReduceTo;
        }

        private void zoom25ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this._trapezePlugin.ZoomFactor = 0.25;
        }

        private void zoom50ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this._trapezePlugin.ZoomFactor = 0.50;
        }

        private void zoom75ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this._trapezePlugin.ZoomFactor = 0.75;
        }

        private void zoom100ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this._trapezePlugin.ZoomFactor = 1.00;
        }

        private void zoom200ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this._trapezePlugin.ZoomFactor = 2.00;
        }

        private void zoom400ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this._trapezePlugin.ZoomFactor = 4.00;
        }

        private void rotateLeftToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this._trapezePlugin.Execute(Command.RotatePageLeft);
        }

        private void rotateInvertToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this._trapezePlugin.Execute(Command.RotatePageInvert);
        }

        private void rotateRightToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this._trapezePlugin.Execute(Command.RotatePageRight);
        }

        private void viewThumbnailsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this._trapezePlugin.Execute(Command.ShowThumbnailPane);
        }

        private void undoToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this._trapezePlugin.Execute(Command.Undo);
        }

        /// <summary>
        /// Setting CurrentTool is what GetCurrentToolItem reads the next time the menu opens to
        /// place the check mark.
        /// </summary>
        private void dragToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this._trapezePlugin.CurrentTool = TrapezePlugin.ImageTool.Drag;
        }

        private void editToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this._trapezePlugin.CurrentTool = TrapezePlugin.ImageTool.Edit;
        }

        private void rectangleRedactionToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this._trapezePlugin.CurrentTool = TrapezePlugin.ImageTool.Rectangle;
        }

        private void scribbleRedactionToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this._trapezePlugin.CurrentTool = TrapezePlugin.ImageTool.Scribble;
        }

        private void stampsDialogToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this._trapezePlugin.Execute(Command.EditStamps);
        }

        /// <summary>
        /// Selecting a stamp goes through SetCurrentStamp, which checks that the viewer accepted
        /// it.
        /// </summary>
        private void stampToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Stamp stamp = (Stamp)((ToolStripMenuItem)sender).Tag;
            this.SetCurrentStamp(stamp);
        }

        private void textRedactionToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this._trapezePlugin.CurrentTool = TrapezePlugin.ImageTool.Text;
        }

        private void deletePageToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this._trapezePlugin.Execute(Command.DeletePage);
        }

        private void redactPageToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this._redactionPlugin.RedactCurrentPage();
        }

        private void restoreRedactedPageToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this._redactionPlugin.UnredactCurrentPage();
        }

        private void exemptionCodesToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.ReviewExemptionCodes(this._redactionPlugin);
        }

        private void showAutomaticRedactionsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.ReviseAutomaticRedactions(this._redactionPlugin);
        }

        /// <summary>
        /// Switches highlighting; UpdateToolbarMenu relabels the item from the new state the next
        /// time the menu opens.
        /// </summary>
        private void showNonTextAreasToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this._redactionPlugin.NonTextAreasHighlighted = !this._redactionPlugin.NonTextAreasHighlighted;
        }

        private void findToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this._trapezePlugin.Execute(Command.Find);
        }

        private void findNextToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this._trapezePlugin.Execute(Command.FindAgain);
        }

        private void helpToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.ShowHelpTopics();
        }

        private void aboutToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.ShowAboutBox();
        }

        private void exitToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        #endregion

        #region Misc Events

        /// <summary>
        /// Declared async void, so anything the close decision depends on must be set on e before
        /// the first await. It saves thumbnail visibility, then, if there is a job with unsaved
        /// work, asks whether to save, warning when the document is still loading. Yes cancels this
        /// close, saves, and on success posts a new Close. The save cleared _hasUnsavedWork, so
        /// that second pass skips the question and goes on to unlocking and cleanup. No goes
        /// straight to the same cleanup, while Cancel or an unexpected result keeps the form open.
        /// </summary>
        private async void MainReviewForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            Log.Verbose("MainReviewForm_FormClosing");

            try
            {
                StickyThumbsVisible.Value = this._trapezePlugin.ThumbnailPaneVisible;

                if (this._job != null && this._hasUnsavedWork)
                {
                    string message = $"Do you want to save the redaction changes to {this._job.FriendlyName}?";
                    if(this._job.State != JobState.ReviewingCompleteDocument)
                    {
                        message = $"{message}{Environment.NewLine}Warning: The document has not finished loading. If you save now the working file will not contain all pages.";
                    }
                    var dialogResult = this._notifier.AskSave("Veridian Redact", message, default, MessageBoxIcon.Warning);
                    switch (dialogResult)
                    {
                        case DialogResult.Cancel:
                            Log.Verbose("User cancelled saving unsaved work.");
                            e.Cancel = true;
                            return;

                        case DialogResult.No:
                            Log.Verbose("Not saving unsaved work");
                            break;

                        case DialogResult.Yes:
                            Log.Verbose("Saving unsaved work");
                            e.Cancel = true; // So we have time to save asynchronously

                            var success = await this.SaveWorkingFileOk();
                            // A failed save returns with the close already cancelled, so the user
                            // stays in the review window with the work intact.
                            // Posted, because a Close nested in FormClosing skips FormClosed under Mono.
                            if (success) this.BeginInvoke(new Action(this.Close));
                            return;

                        default:
                            Log.Error($"Unexpected dialog result when closing main review form: {dialogResult}");
                            Log.Verbose("User cancelled saving unsaved work.");
                            e.Cancel = true;
                            return;
                    }
                }

                // Repository working files were locked when they were opened, so they are released
                // here. A failure only shows a message, and the close continues.
                if (this._job is EcmReviewJob && !(this._job as EcmReviewJob).UnlockWorkingFile())
                {
                    var msg = "An error occured trying to unlock the working file. You will need to unlock the document manually in ECM.";
                    this._notifier.ShowError("Failed to unlock Working File", msg);
                }
                else if (this._job is ContentManagerReviewJob)
                {
                    if (!(this._job as ContentManagerReviewJob).UnlockWorkingFile())
                    {
                        var msg = "An error occured trying to undo checkout of the working file. You will need to undo checkout manually in Content Manager.";
                        this._notifier.ShowError("Failed to unlock Working File", msg);
                    }
                    ContentManagerHelper.DisposeConnection();
                }

                // Remembers the tool for next time, stops the redaction workers and disposes the
                // redaction plugin. The null check covers a constructor that stopped before the
                // plugin was created.
                SaveImageToolSelection(StickyRedactionTool);
                RedactPageWorker.AbortWorkers();
                if (_redactionPlugin != null)
                {
                    this._redactionPlugin.Dispose();
                }
                e.Cancel = false;
                Log.Verbose("MainReviewForm_FormClosing complete.");
                return;
            }
            catch (Exception exc)
            {
                Log.Error(exc, "While closing Review form");
            }
        }

        /// <summary>
        /// Runs once the close is final. It stores the window position, deletes the source file
        /// when the command line asked for that, and reports the job result (Cancelled unless the
        /// job was finalised or skipped) to the document manager. The null checks cover a
        /// constructor that returned early.
        /// </summary>
        private void MainReviewForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            Log.Verbose("MainReviewForm_FormClosed");
            StickyWindow.Store(this);
            if(this._cmd != null && this._cmd.ThenDelete)
            {
                FileHelper.DeleteFile(this._cmd.SourceFilePath);
            }
            if (this._documentManager != null && this._job != null)
            {
                this._documentManager.JobComplete(this._job.Id, this._jobResult);
            }
        }

        #endregion

        #region Finalizing

        /// <summary>
        /// Copies the definition's colour type, dither, per-colour compressions and resolution into
        /// the global settings, where later output reads them; the resolution is always stored in
        /// inches. A null definition leaves the settings unchanged.
        /// </summary>
        private void ApplyOutputProfile(RedactedOutputDefinition settings)
        {
            if (settings != null)
            {
                Settings.ColourTypeForPdftoTiff = settings.GetColorType();
                Settings.DitherPdfDocument = settings.Dither;
                var compressions = settings.GetCompressions();
                foreach (var colourType in compressions.Keys)
                {
                    Settings.SetCompression(colourType, compressions[colourType]);
                }
                Settings.PdfResolution = settings.GetResolution();
                Settings.PdfResolutionUnits = MeasurementUnits.Inches;
            }
        }

        /// <summary>
        /// Refuses an empty document with a message, and an empty output list with a log entry.
        /// Otherwise it tells the document manager to start the next document and prepares the
        /// repository job if any output goes there. Then, with the form disabled, it auto-redacts
        /// and saves, makes temp paths for each output, saves the working copy and runs the
        /// progress dialog that hands everything to the OutputProcessor. Success marks the job
        /// complete and closes without asking to save. After an early return or an exception, the
        /// finally block restores the plugin, the current page and the review view; temp files are
        /// always deleted.
        /// </summary>
        private async Task Finalise(List<IOutputItem> outputItems)
        {
            if (this._trapezePlugin.PageCount == 0)
            {
                this._notifier.ShowInfo("Redacting Empty Document", "The document is empty." +
                                                                    "\nPlease ensure documents have at least one page before finalizing.");
                return;
            }

            if (outputItems == null || outputItems.Count == 0)
            {
                Log.Error("Null or empty output items list passed to Finalize");
                return;
            }

            this._documentManager.StartNextDocument(this._job.Id);
            if (this.CheckOutputToEcm(outputItems))
            {
                await (this._job as EcmReviewJob).PrepareForFinalization();
            }
            using (new LogTimer("Finalising " + this._job.SourcePath))
            {
                this.Enabled = false;
                var tempFiles = new List<string>();
                int originalPageNumValue = this._trapezePlugin.CurrentPageNum;
                try
                {
                    this._redactionPlugin.SuppressWatermark = true;
                    this._trapezePlugin.CurrentPageNum = originalPageNumValue; // Reset current page num after suppressing watermark

                    Log.Verbose($"Auto-redaction: {this._redactionPlugin.AutoRedactedPageCount} of {this._redactionPlugin.PageCount} pages completed before finalisation");
                    // Used only for logging: the pages not yet auto-redacted, against which the
                    // searched count is compared. With 10 pages and 7 auto-redacted, 3 remain.
                    var remaining = this._redactionPlugin.PageCount - this._redactionPlugin.AutoRedactedPageCount;
                    Log.Verbose($"Search: {this._redactionPlugin.SearchedPageCount} of {remaining} remaining pages completed before finalisation");

                    if (!this.AutoRedactAndSaveOk(out RedactionsData redactionsData))
                    {
                        return;
                    }

                    // The working, audit and report paths are null when no matching output is
                    // requested. The redacted path is required, and its helper throws otherwise,
                    // which the catch below reports.
                    var workingFilePath = this.GetWorkingFilePath(this._job.DestinationBase, outputItems, tempFiles);
                    var redactedFilePath = this.GetRedactedFilePath(this._job.DestinationBase, outputItems, tempFiles);
                    var auditFilePath = this.GetAuditFilePath(this._job.DestinationBase, outputItems, tempFiles);
                    var reportDataFilePath = this.GetReportDataFilePath(this._job.DestinationBase, outputItems, tempFiles);
                    // The working copy is written to its temp path here; the same path is then
                    // passed to the OutputProcessor.
                    if (!this.SaveOutputWorkingFileOk(outputItems, workingFilePath))
                    {
                        return;
                    }

                    var outputProcessor = new OutputProcessor(outputItems, workingFilePath, redactedFilePath, auditFilePath,
                        reportDataFilePath, redactionsData,
                        this._tempFileHelper, this._notifier, this._trapezePlugin, this._job,
                        _cmd.HasOrigin ? _cmd.Origin : null);

                    if (!this.FinaliseOk(redactedFilePath, auditFilePath, reportDataFilePath, _redactionPlugin.WritableWorkingFilePath, tempFiles, outputProcessor))
                    {
                        return;
                    }

                    this._jobResult = JobResult.Complete;
                    this._hasUnsavedWork = false; // This causes FormClosing to *not* ask about saving the working file
                    this.Enabled = true; // A disabled form ignores Close under Mono.
                    this.Close();
                }
                catch (Exception exc)
                {
                    this._notifier.ShowError("Finalize Redactions", exc,
                        "Failed to finalize the redactions.");
                }
                finally
                {
                    this._redactionPlugin.SuppressWatermark = false;

                    // _jobResult becomes Complete only after FinaliseOk succeeds, so this branch
                    // undoes every early return and exception. The saved page is reapplied only if
                    // it is still within the page count after the restore.
                    if (this._jobResult != JobResult.Complete)
                    {
                        // We failed to finalise for some reason
                        this._redactionPlugin.Restore();
                        if (originalPageNumValue > 0 && originalPageNumValue <= this._trapezePlugin.PageCount)
                        {
                            this._trapezePlugin.CurrentPageNum = originalPageNumValue;
                        }
                        this._mainPresenter.ChangeView(this._mainPresenter.ReviewView);
                    }
                    // Covers every path that the Get...Path helpers created as temp files. A
                    // report-data path kept by the SaveReportingData setting was never added to
                    // the list, so that file survives.
                    foreach (string tempFile in tempFiles)
                    {
                        this._tempFileHelper.DeleteFile(tempFile);
                    }
                    this.Enabled = true;
                }
            }
        }

        /// <summary>
        /// Builds the outputs for unattended finalising from settings: always a redacted file, plus
        /// an optional working copy, audit copy and report. Each is named from the job's base name
        /// in its default folder. A capacity of 4 is the most items this method can add.
        /// </summary>
        private List<IOutputItem> GetDefaultFolderOutputItems(string baseFileName)
        {       
            List<IOutputItem> outputItems = new List<IOutputItem>(4);

            if (Settings.DefaultFoldersMakeWorkingCopy)
            {
                var workingFile = new WorkingFile(DestinationMedia.DefaultFolder);
                workingFile.ToDefaultFolder(baseFileName);
                outputItems.Add(workingFile);
            }

            var redactedFile = new RedactedFile(new DestinationType(DestinationMedia.DefaultFolder, Settings.DefaultFoldersRedactedFileFormat));
            redactedFile.ToDefaultFolder(baseFileName);
            outputItems.Add(redactedFile);

            if (Settings.DefaultFoldersMakeAuditCopy)
            {
                var auditCopy = new AuditCopy(new DestinationType(DestinationMedia.DefaultFolder, Settings.DefaultFoldersAuditFileFormat));
                auditCopy.ToDefaultFolder(baseFileName);
                outputItems.Add(auditCopy);
            }

            if (Settings.DefaultFoldersMakeReport)
            {
                var report = new ReportOutputItem(ReportType.GetTypeForCode(Settings.DefaultFoldersReportTypeCode), DestinationMedia.DefaultFolder);
                report.ToDefaultFolder(baseFileName);
                outputItems.Add(report);
            }

            return outputItems;
        }

        /// <summary>
        /// Short-circuits: the plugin is saved only when the auto-redaction dialog was not
        /// cancelled. The dialog pass assigns redactionsData in either case.
        /// </summary>
        private bool AutoRedactAndSaveOk(out RedactionsData redactionsData)
        {
            return this.AutoRedactAllPagesOk(out redactionsData) &&
                   this._redactionPlugin.Save(this);
        }

        /// <summary>
        /// Runs auto-redaction over all pages in a modal dialog, where only Cancel counts as
        /// failure. The page that was current before the dialog is restored afterwards when its
        /// number is greater than 0.
        /// </summary>
        private bool AutoRedactAllPagesOk(out RedactionsData redactionsData)
        {
            var form = new AutoRedactAllPagesForm(this._redactionPlugin);
            var originalPageNum = this._redactionPlugin.CurrentPageNum;
            try
            {
                var dialogResult = form.ShowDialog(this);
                redactionsData = form.RedactionsData;
                return dialogResult != DialogResult.Cancel;
            }
            finally
            {
                if (originalPageNum > 0)
                {
                    this._redactionPlugin.CurrentPageNum = originalPageNum;
                }
            }
        }

        /// <summary>
        /// Returns true as soon as one output item uses DestinationMedia.Ecm; Finalise then
        /// prepares the repository job before writing anything.
        /// </summary>
        private bool CheckOutputToEcm(List<IOutputItem> outputItems)
        {
            foreach (IOutputItem outputItem in outputItems)
            {
                if (outputItem.Medium == DestinationMedia.Ecm)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Writes the working copy to the given temp path only when a WorkingFile output is
        /// present; having none counts as success. The method returns on the first such item, so
        /// later ones are never looked at.
        /// </summary>
        private bool SaveOutputWorkingFileOk(List<IOutputItem> outputItems, string savePath)
        {
            foreach (IOutputItem outputItem in outputItems)
            {
                if (outputItem is WorkingFile)
                {
                    return this._redactionPlugin.SaveWorkingCopyOk(savePath, false);
                }
            }

            return true;
        }

        /// <summary>
        /// Each path helper finds the first output item of exactly the given type, makes a file
        /// name from the base name, creates a temp file for it and records it in tempFiles so
        /// Finalise deletes it.
        /// </summary>
        private string GetWorkingFilePath(string baseFileName, List<IOutputItem> outputItems, List<string> tempFiles)
        {
            var workingFile = this.GetFirst(outputItems, typeof(WorkingFile)) as WorkingFile;
            if (workingFile == null)
            {
                return null;
            }
            var fileName = workingFile.MakeFileName(baseFileName);
            var tempFile = this._tempFileHelper.CreateFile(fileName);
            tempFiles.Add(tempFile);
            return tempFile;
        }

        /// <summary>
        /// Unlike the optional outputs, a redacted file is required. Its file name also takes the
        /// output format from GetOutputFormat.
        /// </summary>
        private string GetRedactedFilePath(string baseFileName, List<IOutputItem> outputItems, List<string> tempFiles)
        {
            var redactedFile = this.GetFirst(outputItems, typeof(RedactedFile));
            if (redactedFile == null)
            {
                throw new InvalidOperationException("Failed to finalise; no redacted output was specified.");
            }

            DocumentFormats outputFormat = this.GetOutputFormat();
            string fileName = redactedFile.MakeFileName(baseFileName, outputFormat);
            string tempFile = this._tempFileHelper.CreateFile(fileName);
            tempFiles.Add(tempFile);

            return tempFile;
        }

        private string GetAuditFilePath(string baseFileName, List<IOutputItem> outputItems, List<string> tempFiles)
        {
            var auditCopy = this.GetFirst(outputItems, typeof(AuditCopy));
            if (auditCopy == null)
            {
                return null;
            }

            var outputFormat = this.GetOutputFormat();
            var fileName = auditCopy.MakeFileName(baseFileName, outputFormat);
            var tempFile = this._tempFileHelper.CreateFile(fileName);
            tempFiles.Add(tempFile);

            return tempFile;
        }

        /// <summary>
        /// Working-file types finalise to TIFF, and a PDF finalises to PDF only when PDF working
        /// files are enabled. Any other type throws, and Finalise shows that as a failure.
        /// </summary>
        private DocumentFormats GetOutputFormat()
        {
            DocumentTypes type = this._trapezePlugin.TypeOfCurrentDocument;
            switch (type)
            {
                case DocumentTypes.RedDistil:
                    return DocumentFormats.Tiff;

                case DocumentTypes.RedFax:
                    return DocumentFormats.Tiff;

                case DocumentTypes.Pdf when this._pdfWorkingFilesEnabled:
                    return DocumentFormats.Pdf;

                default:
                    throw new InvalidOperationException($"Failed to finalise; cannot finalise from {type} format.");
            }
        }

        /// <summary>
        /// Returns null when reporting is not licensed. With SaveReportingData on, the data goes to
        /// a unique, kept path in the report folder whether or not a report is requested; otherwise
        /// a temp path is made only when a report output exists.
        /// </summary>
        private string GetReportDataFilePath(string baseFileName, List<IOutputItem> outputItems, List<string> tempFiles)
        {
            if (!Feature.Reporting.Licensed)
            {
                return null;
            }

            string fileName = $"{baseFileName}.xml";
            if (Settings.SaveReportingData)
            {
                // User wants it saved
                return FileHelper.CreateUniqueFilePath(Settings.ReportDataFolderPath, fileName);
            }

            bool needsToMakeReport = this.Includes(outputItems, typeof(ReportOutputItem));
            if (!needsToMakeReport)
            {
                return null;
            }

            // A report is required. Need a temp location for the report data until we have the data for the audit.
            var tempFile = this._tempFileHelper.CreateFile(fileName);
            tempFiles.Add(tempFile);
            return tempFile;
        }

        /// <summary>
        /// Adds the redacted file to the temp list, then runs the finalising progress dialog with
        /// auto-redaction on page change turned off for its duration. It returns true unless the
        /// dialog was cancelled; the flag is restored and the dialog disposed either way.
        /// </summary>
        private bool FinaliseOk(
            string redactedFilePath, string auditFilePath, string reportDataFilePath, string workingFilePath,
            List<string> tempFiles, OutputProcessor outputProcessor)
        {
            tempFiles.Add(redactedFilePath);
            var form = new FinalisingProgressForm(this._redactionPlugin, this._trapezePlugin, this._notifier,
                redactedFilePath, auditFilePath, reportDataFilePath, workingFilePath, this._tempFileHelper, this._trapeze, outputProcessor);
            this._redactionPlugin.AutoRedactOnPageChange = false;
            try
            {
                form.ShowDialog(this);
                return !form.Cancelled;
            }
            finally
            {
                this._redactionPlugin.AutoRedactOnPageChange = true;
                form.Dispose();
            }
        }

        /// <summary>
        /// Matches the exact runtime type, so a subclass of the requested type does not count.
        /// Returns null when nothing matches.
        /// </summary>
        private IOutputItem GetFirst(List<IOutputItem> outputItems, Type itemType)
        {
            foreach (IOutputItem outputItem in outputItems)
            {
                if (outputItem.GetType() == itemType)
                {
                    return outputItem;
                }
            }

            return null;
        }

        /// <summary>
        /// Uses the same exact-type match as GetFirst, but only reports whether a match exists.
        /// </summary>
        private bool Includes(List<IOutputItem> outputItems, Type itemType)
        {
            foreach (IOutputItem outputItem in outputItems)
            {
                if (outputItem.GetType() == itemType)
                {
                    return true;
                }
            }
            return false;
        }

        #endregion

        #region Plugin event handlers

        /// <summary>
        /// Tells the viewer that focus has entered or left it.
        /// </summary>
        private void trapezePlugin_Enter(object sender, EventArgs e)
        {
            this._trapezePlugin.Entering();
        }

        private void trapezePlugin_Leave(object sender, EventArgs e)
        {
            this._trapezePlugin.Leaving();
        }

        private void trapezePlugin_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            // See NonPluginControl_Enter()
            this._lastPluginKey = e;
        }

        /// <summary>
        /// If focus moved to another control right after an arrow key, with or without Shift, was
        /// pressed in the viewer, focus is handed back to the viewer. The stored key is cleared on
        /// every call, so only the key pressed just before this focus change counts.
        /// </summary>
        private void NonPluginControl_Enter(object sender, EventArgs e)
        {
            if (this._lastPluginKey == null)
            {
                return;
            }

            switch (this._lastPluginKey.KeyData)
            {
                case Keys.Left:
                case Keys.Up:
                case Keys.Right:
                case Keys.Down:
                case Keys.Shift | Keys.Left:
                case Keys.Shift | Keys.Up:
                case Keys.Shift | Keys.Right:
                case Keys.Shift | Keys.Down:
                    this._trapezePlugin.Focus();
                    break;
            }

            this._lastPluginKey = null;
        }

        #region Plugin constructor delegates

        private void plugin_AboutBox(object sender, EventArgs e)
        {
            this.ShowAboutBox();
        }

        private void plugin_ShowHelpTopics(object sender, EventArgs e)
        {
            this.ShowHelpTopics();
        }

        private async void plugin_SaveWorkingFile(object sender, EventArgs e)
        {
            Log.Count("plugin_SaveWorkingFile");
            await this.SaveWorkingFileOk();
        }

        private void plugin_ReviewAutomaticRedactions(object sender, EventArgs e)
        {
            this.ReviseAutomaticRedactions(this._redactionPlugin);
        }

        private void plugin_ReviewExemptionCodes(object sender, EventArgs e)
        {
            this.ReviewExemptionCodes(this._redactionPlugin);
        }

        /// <summary>
        /// Opens the toolbar menu at the viewer's top-left corner.
        /// </summary>
        private void plugin_ShowToolbarMenu(object sender, EventArgs e)
        {
            var controlPos = new Drawing.Point(0, 0);
            this.pluginToolbarContextMenuStrip.Show(this._trapezePlugin, controlPos);
        }

        /// <summary>
        /// Uses the overload that takes a screen location, so the event's mouse position is treated
        /// as a screen point.
        /// </summary>
        private void plugin_ShowContextMenu(object sender, ContextMenuEventArgs e)
        {
            var pos = new Drawing.Point(e.MouseX, e.MouseY);
            this.pluginThumbnailsContextMenuStrip.Show(pos);
        }

        /// <summary>
        /// Updates the bar from plugin progress and hides it when the last page is reached.
        /// Exceptions are swallowed.
        /// </summary>
        private void plugin_ProgressChanged(object sender, AddPageEventArgs e)
        {
            try
            {
                this.SetProgressBar(e.PageNum, e.TotalPages);
                if (e.PageNum == e.TotalPages)
                {
                    this._mainPresenter.ReviewView.PageLoadingProgressBar.Visible = false;
                }
            }
            catch (Exception)
            {
                bool closed = this.IsDisposed;
            }
        }

        /// <summary>
        /// Every annotation change marks the work unsaved, which also re-enables Save when saving
        /// working copies is licensed.
        /// </summary>
        private void plugin_AnnotationsChanged(object sender, EventArgs e)
        {
            this.SetHasUnsavedWork(true);
        }

        #endregion

        #endregion

        #region Image tools

        /// <summary>
        /// Stores the current tool, plus the stamp name when it is the stamp tool, so
        /// RestoreImageToolSelection can reselect both. Viewer errors are logged and do not
        /// interrupt the close.
        /// </summary>
        private void SaveImageToolSelection(StickyImageTool tool)
        {
            if (this._trapezePlugin == null)
            {
                return;
            }

            try
            {
                tool.Value = this._trapezePlugin.CurrentTool;

                if (this._trapezePlugin.CurrentTool == TrapezePlugin.ImageTool.Stamp)
                {
                    StickyStampName.Value = this._trapezePlugin.CurrentStampName;
                }
            }
            catch (TrapezeException exc)
            {
                Log.Error(exc, "Failed to save image tool selection.");
            }
        }

        /// <summary>
        /// Does nothing when remembering the tool is turned off or the viewer has no pages. A
        /// stored stamp tool is restored by setting the stamp name instead of the tool.
        /// </summary>
        private void RestoreImageToolSelection(StickyImageTool tool)
        {
            if (!Settings.RememberImageTool)
            {
                return;
            }
            if (this._trapezePlugin.PageCount == 0)
            {
                return;
            }

            if (tool.Value == TrapezePlugin.ImageTool.Stamp)
            {
                this.RestoreStampSelection(StickyStampName.Value);
                return;
            }

            this._trapezePlugin.CurrentTool = tool.Value;
        }

        /// <summary>
        /// A missing name is logged, and the current tool is left as it is.
        /// </summary>
        private void RestoreStampSelection(string stampName)
        {
            if (stampName == null)
            {
                Log.Warning("Current tool is stamp but no current stamp name found");
                return;
            }

            this._trapezePlugin.CurrentStampName = stampName;
        }

        /// <summary>
        /// Selects the stamp by id, then checks the name the viewer reports. A mismatch is only
        /// logged, while an exception also shows an error.
        /// </summary>
        private void SetCurrentStamp(Stamp stamp)
        {
            try
            {
                this._trapezePlugin.CurrentStampId = stamp.ID;
                if (this._trapezePlugin.CurrentStampName != stamp.Name)
                {
                    Log.Warning($"Failed to set current stamp: expected {stamp.Name}, actual {this._trapezePlugin.CurrentStampName}");
                }
            }
            catch (Exception exc)
            {
                Log.Error(exc, $"Failed to set current stamp to \"{stamp}\"");
                this._notifier.ShowError("Stamp not Changed", "Failed to set the current stamp");
            }
        }

        #endregion

        #region Menu command implementation

        /// <summary>
        /// Opens the targets dialog filled with the current targets and template; the plugin is
        /// updated only when the user confirms.
        /// </summary>
        private void ReviseAutomaticRedactions(RedactionPlugin redactionPlugin)
        {
            List<SearchTarget> searchTargets = redactionPlugin.GetSearchTargets();
            Template template = redactionPlugin.Template;
            var form = new AutomaticRedactionsForm(this._trapezePlugin, this._notifier, this._trapeze, this._documentManager, searchTargets, template);
            if (form.ShowDialog(this) != DialogResult.OK)
            {
                return;
            }
            redactionPlugin.SetAutoRedactions(form.SearchTargets, form.Template);
        }

        /// <summary>
        /// The form's window handle is passed so the plugin's exemption-code editor has this form
        /// as its owner.
        /// </summary>
        private void ReviewExemptionCodes(RedactionPlugin redactionPlugin)
        {
            RR_Annotation[] annotations = redactionPlugin.GetExemptionCodeAnnotations();
            redactionPlugin.EditExemptionCodes(annotations, this.Handle);
        }

        private void ShowAboutBox()
        {
            using (Form form = new AboutForm(this._trapeze))
            {
                form.ShowDialog(this);
            }
        }

        private void ShowHelpTopics()
        {
            this._documentManager.ShowHelpTopics();
        }

        /// <summary>
        /// Read from the current licence on each access, not cached.
        /// </summary>
        private bool IsWorkingCopySaveLicensed
        {
            get
            {
                LorrovikLicence licence = LicenseHelper.Current;
                return Feature.SaveWorkingCopy.IsEnabled(licence);
            }
        }

        /// <summary>
        /// Asks for a working-file location, starting from the last remembered location or the
        /// user's documents folder, with a name made from the job's base name. On OK the chosen
        /// path becomes the save target and is remembered; Cancel leaves both unchanged and returns
        /// false.
        /// </summary>
        private bool GetWorkingFileSavePathOk()
        {
            var savePath = new StickyPath("Interim working file", Environment.SpecialFolder.Personal);

            var workingFile = new WorkingFile();
            this.saveWorkingFileDialog.InitialDirectory = savePath.Value;
            this.saveWorkingFileDialog.FileName = workingFile.MakeFileName(this._job.DestinationBase);
            if (this.saveWorkingFileDialog.ShowDialog(this) == DialogResult.Cancel)
            {
                return false;
            }

            this._workingFileSavePath = this.saveWorkingFileDialog.FileName;

            savePath.Value = this._workingFileSavePath;
            return true;
        }

        /// <summary>
        /// Returns false when the dialog is cancelled. Otherwise the path is now set, so the
        /// SaveWorkingFileOk call writes to the file system.
        /// </summary>
        private async Task<bool> SaveWorkingFileAsOk()
        {
            bool success = this.GetWorkingFileSavePathOk();
            if (success)
            {
                success = await this.SaveWorkingFileOk();
            }
            return success;
        }

        /// <summary>
        /// Saves to the current target. Repository jobs connect first and upload when there is no
        /// local path. A plain job with no path goes to Save As, which sets the path and calls back
        /// here for a file-system write. A successful save clears the unsaved flag. The finally
        /// block clears the path for repository jobs, so a Save As path is used once and later
        /// saves go back to the repository.
        /// </summary>
        private async Task<bool> SaveWorkingFileOk()
        {
            bool ecmJob = this._job is EcmReviewJob;
            bool contentManagerJob = this._job is ContentManagerReviewJob;

            try
            {
                if (ecmJob)
                {
                    EcmHelper.EnsureConnected();
                }
                if (contentManagerJob)
                {
                    ContentManagerHelper.EnsureConnected();
                }
                this.Cursor = Cursors.WaitCursor;

                if (this._workingFileSavePath == null)
                {
                    if (ecmJob)
                    {
                        if (!await this.SaveWorkingFileToEcmOk())
                        {
                            return false;
                        }
                    }
                    else if (contentManagerJob)
                    {
                        if (!this.SaveWorkingFileToContentManagerOk())
                        {
                            return false;
                        }
                    }
                    else
                    {
                        return await this.SaveWorkingFileAsOk();
                    }
                }
                else if (!this.SaveWorkingFileToFileSystemOk(this._workingFileSavePath))
                {
                    return false;
                }

                this.SetHasUnsavedWork(false);
                return true;
            }
            finally
            {
                if (ecmJob || contentManagerJob)
                {
                    this._workingFileSavePath = null;
                }
                this.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// A false result from the plugin is passed on without a message; only an exception
        /// produces the error shown here.
        /// </summary>
        private bool SaveWorkingFileToFileSystemOk(string workingFileSavePath)
        {
            try
            {
                if (!this._redactionPlugin.SaveWorkingCopyOk(workingFileSavePath, false))
                {
                    return false;
                }

                return true;
            }
            catch (Exception exc)
            {
                Log.Error(exc, $"Failed to save copy of working file to {workingFileSavePath}");
                this._notifier.ShowError("Working file not Saved", "Failed to save the working file.");
                return false;
            }
        }

        /// <summary>
        /// Saves the working copy to the plugin's writable path, then writes the viewer to a
        /// separate temp file, which is sent as the working record. The project item is then set to
        /// ready for rotation, with the page count. Errors are logged and shown, and the method
        /// returns false. tempSavePath starts empty, so the finally block deletes only a temp file
        /// that was actually created.
        /// </summary>
        private bool SaveWorkingFileToContentManagerOk()
        {
            Log.Verbose("SaveWorkingFileToContentManagerOk");

            var tempSavePath = string.Empty;
            if (!(this._job is ContentManagerReviewJob contentManagerJob))
            {
                throw new InvalidCastException("Unexpected job type.");
            }

            try
            {
                // Save locally first
                if (!this._redactionPlugin.SaveWorkingCopyOk(this._redactionPlugin.WritableWorkingFilePath, false))
                {
                    return false;
                }

                var workingFile = new WorkingFile(DestinationMedia.ContentManager);
                var fileName = workingFile.MakeFileName(this._job.DestinationBase);
                tempSavePath = this._tempFileHelper.CreateFile(fileName);
                this._trapezePlugin.WriteFile(tempSavePath);

                // The record type comes from the working-file output, and the target record id
                // comes from the job's origin path.
                long docTypeUri = OutputProcessor.GetCMRecordTypeUri(workingFile);
                long id = Convert.ToInt64(ContentManagerHelper.GetObjectId(contentManagerJob.Origin));
                var redactOutputConfig = ContentManagerHelper.DocumentConfig.Working;

                contentManagerJob.SendWorkingFile(tempSavePath, docTypeUri, id, redactOutputConfig, true);

                contentManagerJob.UpdateProjectItemInfo(ProjectItemStatus.ReadyForRotation, this._trapezePlugin.PageCount);

                return true;
            }
            catch (Exception exc)
            {
                Log.Error(exc, "Failed to save copy of working file to Content Manager");
                this._notifier.ShowError("Working file not Saved", "Failed to save the working file in Content Manager");
                return false;
            }
            finally
            {
                if (!string.IsNullOrEmpty(tempSavePath))
                {
                    this._tempFileHelper.DeleteFile(tempSavePath);
                }
            }
        }

        /// <summary>
        /// Follows the same steps as SaveWorkingFileToContentManagerOk, except that the upload and
        /// the status update are awaited calls on the ECM job.
        /// </summary>
        private async Task<bool> SaveWorkingFileToEcmOk()
        {
            Log.Verbose("SaveWorkingFileToEcmOk");

            var tempSavePath = string.Empty;
            if (!(this._job is EcmReviewJob ecmJob))
            {
                throw new InvalidCastException("Unexpected job type.");
            }

            try
            {
                // Save locally first
                if (!this._redactionPlugin.SaveWorkingCopyOk(this._redactionPlugin.WritableWorkingFilePath, false))
                {
                    return false;
                }
                var workingFile = new WorkingFile(DestinationMedia.Ecm);
                var fileName = workingFile.MakeFileName(this._job.DestinationBase);
                tempSavePath = this._tempFileHelper.CreateFile(fileName);
                this._trapezePlugin.WriteFile(tempSavePath);

                await ecmJob.SendWorkingFile(tempSavePath, true);

                await ecmJob.UpdateProjectItemInfo(ProjectItemStatus.ReadyForRotation, this._trapezePlugin.PageCount);

                return true;
            }
            catch (Exception exc)
            {
                Log.Error(exc, "Failed to save copy of working file to ECM");
                this._notifier.ShowError("Working file not Saved", "Failed to save the working file in ECM");
                return false;
            }
            finally
            {
                if (!string.IsNullOrEmpty(tempSavePath))
                {
                    this._tempFileHelper.DeleteFile(tempSavePath);
                }
            }
        }

        /// <summary>
        /// Keeps the plugin's Save command in step with the flag when saving working copies is
        /// licensed; without the licence it stays as InitialiseOk set it.
        /// </summary>
        private void SetHasUnsavedWork(bool unsaved)
        {
            this._hasUnsavedWork = unsaved;
            if (this.IsWorkingCopySaveLicensed)
            {
                this._redactionPlugin.SaveWorkingFileEnabled = unsaved;
            }
        }

        /// <summary>
        /// Arms the timer only when the command line asks for auto-finalising; the first tick comes
        /// after 100 ms.
        /// </summary>
        private void CheckAutoFinalise()
        {
            if (!this._cmd.AutoFinalise)
            {
                return;
            }

            this.autoFinaliseTimer.Interval = 100;
            this.autoFinaliseTimer.Enabled = true;
        }

        /// <summary>
        /// While finalising is not yet possible, the timer polls every 10 seconds instead of every
        /// 100 ms; a page-by-page job, for example, keeps polling until NoMorePages enables the
        /// button. Once finalising is possible, the timer stops, and the document is either
        /// finalised to the default folders or the finalise view is shown to the user.
        /// </summary>
        private async void AutoFinaliseTimer_Tick(object sender, EventArgs e)
        {
            if (!this._mainPresenter.ReviewView.FinaliseButton.Enabled)
            {
                this.autoFinaliseTimer.Interval = 10000;
                return;
            }
            this.autoFinaliseTimer.Enabled = false;

            if (_cmd.UseDefaultFolders)
            {
                List<IOutputItem> outputItems = this.GetDefaultFolderOutputItems(this._job.DestinationBase);
                await this.Finalise(outputItems);
            }
            else
            {
                this.ShowFinalize();
            }
        }

        /// <summary>
        /// Passes the job, the current save path, the PDF working-file flag and the default-folder
        /// choice to the finalise view before showing it. TRIM output is offered only when it is
        /// licensed, available in the viewer, and the ContentManagerConnection setting is Connect.
        /// </summary>
        private void ShowFinalize()
        {
            try
            {
                var view = this._mainPresenter.FinalizeView;
                view.Job = this._job;
                view.CurrentWorkingFileSavePath = this._workingFileSavePath;
                view.IsPdfWorkingFile = this._redactionPlugin.IsPDFWorkingFile;
                view.UseDefaultFolders = this._cmd.UseDefaultFolders;
                var trim = Feature.TrimIntegration.Licensed
                    && RapidRedact.RapidRedact.TrimIsAvailable(this._trapeze, this._trapezePlugin)
                    && Settings.ContentManagerConnection == Settings.ContentManagerConnectionType.Connect;
                view.TrimAvailable = trim;
                this._mainPresenter.ChangeView(view);
            }
            catch (Exception exc)
            {
                Log.Error(exc, "Error during ShowFinalize");
            }
        }

        #endregion

        /// <summary>
        /// Shows the toolbar menu in the review view, and the OK/Cancel menu in the finalise or
        /// definitions views; other views get no menu. The close time checked below is recorded by
        /// MainMenuStrip_Closed, which both menus raise.
        /// </summary>
        private void MenuButton_Click(object sender, EventArgs e)
        {
            try
            {
                Log.Verbose("MenuButton_Click");

                // The context menu would be closed and then reopened if the menu button were clicked again;
                // this can be used to hide it.

                // Ignore clicks just after closing (needs to be faster than double click timout).
                if (DateTime.Now < _contextMenuLastClosedWhen.AddMilliseconds(500))
                {
                    return;
                }

                var hzPosition = 46; // Directly under the logo to the right of the "hamburger" menu button.
                var menuButtonPos = new Drawing.Point(hzPosition, 0);

                var currentView = this._mainPresenter.CurrentView;
                if (currentView == this._mainPresenter.ReviewView)
                {
                    this.pluginToolbarContextMenuStrip.Show(this._menuButton, menuButtonPos);
                }
                else if (currentView == this._mainPresenter.FinalizeView || currentView == this._mainPresenter.RedactedOutputDefinitionsView)
                {
                    this._finalizeMenu.Show(this._menuButton, menuButtonPos);
                }
            }
            catch (Exception exc)
            {
                Log.Error(exc, "Error during MenuButton_Click");
            }
        }

        private void RedactionTargetsButton_Click(object sender, EventArgs e)
        {
            // Same as "Select automatic redactions..."
            try
            {
                this.ReviseAutomaticRedactions(this._redactionPlugin);
            }
            catch (Exception exc)
            {
                Log.Error(exc, "Failed to handle redaction targets button click event");
            }
        }

        /// <summary>
        /// Only ECM jobs can be skipped. The document manager is told to start the next document,
        /// the project is updated, and the form closes as complete without asking to save. Other
        /// job types log an error and stay open.
        /// </summary>
        private async void SkipButton_Click(object sender, EventArgs e)
        {
            try
            {
                Log.Count("SkipButton_Click");
                this._documentManager.StartNextDocument(this._job.Id);
                if (this._job is EcmReviewJob)
                {
                    await (this._job as EcmReviewJob).UpdateProjectSkipDocument();
                }
                else
                {
                    Log.Error("Skip not implemented for other job types (only EcmReviewJob)");
                    return;
                }
                this._hasUnsavedWork = false;
                this._jobResult = JobResult.Complete;
                this.Close();
            }
            catch (Exception exc)
            {
                Log.Error(exc, "Error during SkipButton_Click");
            }
        }

        /// <summary>
        /// Once Load has restored the window, recomputes the maximised bounds after each move, and
        /// refreshes the location of the redaction plugin's tool popup.
        /// </summary>
        private void MainReviewForm_LocationChanged(object sender, EventArgs e)
        {
            try
            {
                if (this._stickyWindowRestored)
                {
                    this.MaximizedBounds = OdlTitleBar.RefreshMaxFormSize(this);
                }
                if (this._redactionPlugin != null)
                    this._redactionPlugin.RefreshToolPopupLocation();
            }
            catch (Exception exc)
            {
                Log.Error(exc, "Failed to handle location changed event");
            }
        }
        /// <summary>
        /// Shared by both sidebar menus; feeds the 500 ms click guard in MenuButton_Click.
        /// </summary>
        private void MainMenuStrip_Closed(object sender, ToolStripDropDownClosedEventArgs e)
        {
            _contextMenuLastClosedWhen = DateTime.Now;
        }

        /// <summary>
        /// Only logs the view change.
        /// </summary>
        private void MainPresenter_ViewChangeEvent(object sender, ViewChangeEventArgs e)
        {
            try
            {
                Log.Verbose("MainPresenter_ViewChangeEvent");
            }
            catch (Exception exc)
            {
                Log.Error(exc, "Error during MainPresenter_ViewChangeEvent");
            }
        }
    }
}
