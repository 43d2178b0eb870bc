/*
 * Runs the launcher's main window. It builds a sidebar and welcome tiles, and turns clicks,
 * drag-and-drop and document-manager calls into redaction jobs, then follows those jobs to
 * completion. Files, folders, ECM ids and ContentManager records all end in RedactFile or
 * RedactRecord, which pick a processing method and get a job id from DocumentManager; Add stores
 * that id in CurrentJobsByID. The document manager reports back through callbacks registered in
 * Load, which marshal to the UI thread; JobCompleted then routes each result to the default-folder
 * run, the password retry or the project queues. Project items wait in _inProgressItemQueue and
 * _queue, and RedactNextInQueue starts them one at a time.
 */
using NORDALIN;
using OCL_CM_Common;
using OCL_Licensing;
using OCL_Logging;
using OCL_Persist;
using OCL_Trapeze;
using OCL_UI;
using RapidRedact;
using RapidRedact.Processes;
using RapidRedact.Reporting.Browser;
using RapidRedact.SearchTargets;
using RapidRedactSharedUI;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.Remoting;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Forms;
using WelcomeLauncher.Events;
using WelcomeLauncher.Presenters;


namespace WelcomeLauncher
{
    public partial class MainWelcomeForm : OdlMainForm
    {

        #region Fields

        /// <summary>
        /// Shared presenter that owns the welcome, projects and about views; this form drives view
        /// changes through it and hands it the trapeze objects at the end of Load.
        /// </summary>
        private readonly MainWelcomePresenter _mainPresenter = AllPresenters.MainWelcomePresenter;
        /// <summary>
        /// Maps each view that has a sidebar button to that button, so
        /// MainPresenter_ViewChangeEvent can highlight the right one; views with no entry leave the
        /// highlight unchanged.
        /// </summary>
        private readonly Dictionary<IOdlView, OdlButton> _buttonViewLookup = new Dictionary<IOdlView, OdlButton>();
        /// <summary>
        /// Button currently drawn as selected; null until the first mapped view is shown.
        /// </summary>
        private OdlButton _currentlySelectedButton;

        private OdlButton _menuButton;
        private OdlButton _welcomeButton;
        private OdlButton _projectsViewButton;
        private OdlButton _aboutButton;

        /// <summary>
        /// Single trapeze instance used for processing-method lookup, the plugin, settings, the
        /// about box and logging shutdown on close.
        /// </summary>
        private Trapeze trapeze = new RapidRedactTrapeze();
        /// <summary>
        /// Non-null only while a default-folder run is active; it is created in
        /// StartRedactingFromDefaultFolder and disposed and cleared by DeleteRedactFolderJob.
        /// </summary>
        private RedactFolderJob redactFolderJob;
        private RapidRedact.Notifier notifier;
        /// <summary>
        /// Jobs this form started, keyed by the id the document manager returned; JobCompleted
        /// removes an entry as soon as its result arrives.
        /// </summary>
        private Dictionary<int, LauncherJob> CurrentJobsByID = new Dictionary<int, LauncherJob>();
        private TrapezePlugin trapezePlugin;
        /// <summary>
        /// Remembered starting directory for the open-file dialog; it starts at the user's Personal
        /// folder and is updated after each pick.
        /// </summary>
        private StickyString m_originalFilesFolder = new StickyPath("Original files folder", Environment.SpecialFolder.Personal);
        private StickyBool m_closeWhenComplete = new StickyBool("Close welcome menu when work complete", false);
        /// <summary>
        /// Stays false until Load has restored the stored window position, so LocationChanged does
        /// not recompute the maximized bounds while the restore is moving the form.
        /// </summary>
        private bool _stickyWindowRestored = false;
        /// <summary>
        /// Time the context menu last closed; MenuButton_Click compares against it to avoid
        /// reopening the menu on the same click.
        /// </summary>
        private DateTime _contextMenuLastClosedWhen;

        /// <summary>
        /// Backing field for the lazily created DocumentManager property.
        /// </summary>
        private DocumentManagerInvocation documentManager;
        /// <summary>
        /// Project items waiting to be redacted, keyed by ProjectItem.GetId so repeated activations
        /// of the same item add it once.
        /// </summary>
        private readonly Dictionary<string, ProjectItem> _queue = new Dictionary<string, ProjectItem>();
        /// <summary>
        /// Items already in progress, keyed by their Id; RedactNextInQueue serves these before
        /// anything in _queue.
        /// </summary>
        private readonly Dictionary<string, InProgressProjectItem> _inProgressItemQueue = new Dictionary<string, InProgressProjectItem>();
        /// <summary>
        /// Last job a password was asked for; GetPasswordAndRetryFile uses it to tell a repeat
        /// prompt for the same file from a prompt for a new one.
        /// </summary>
        private LauncherJob mostRecentPasswordJob;
        /// <summary>
        /// Project whose StartRedacting event fired last; only a high-volume project here makes
        /// later completions fetch another document via RedactNext.
        /// </summary>
        private Project _currentProject;
        #endregion


        #region Constructors

        /// <summary>
        /// Builds the window, then applies branding, customisation, language and theme before
        /// linking the form to the shared presenter.
        /// </summary>
        public MainWelcomeForm()
        {
            // Must run first because every later step touches the designer-created controls, such
            // as contextMenuStrip.
            InitializeComponent();

            TitleBar.AddBranding(SharedResources.objective_redact_logo);

            CustomisationHelper.Customise(this);
            // Language is applied after InitializeComponent so the runtime localizer finds the
            // controls it renames.
            ApplyLanguage(this);

            BackColor = Theme.Current.Layer1BGC;
            ThemeHelper.InitializeMenu(contextMenuStrip);
            // Records the close time so a click on the menu button that closes the menu is not
            // treated as a request to open it again.
            contextMenuStrip.Closed += ContextMenuStrip_Closed;

            _mainPresenter.SetOdlMainForm(this);
            // Subscribing here, before Load calls ChangeView, means the first view change already
            // highlights its sidebar button.
            _mainPresenter.ViewChangeEvent += MainPresenter_ViewChangeEvent;
        }

        #endregion


        #region Properties

        /// <summary>
        /// Created on first access with whatever notifier holds at that moment, so nothing should
        /// read this before Load assigns notifier.
        /// </summary>
        private DocumentManagerInvocation DocumentManager
        {
            get
            {
                if (documentManager == null)
                {
                    documentManager = new DocumentManagerInvocation(notifier);
                }
                return documentManager;
            }
        }

        #endregion


        #region Methods

        #region Event Handlers

        /// <summary>
        /// Startup sequence: restore the window, check the licence, build the sidebar, wire the
        /// tiles and drag targets, show the welcome view, register the document-manager callbacks,
        /// and finally create the trapeze plugin.
        /// </summary>
        private void MainWelcomeFormV2_Load(object sender, EventArgs e)
        {
            Log.Verbose(nameof(MainWelcomeFormV2_Load));

            // Every later message box goes through this notifier, so it is created before anything
            // here can report an error.
            notifier = new MessageBoxNotifier(this);

            Log.Verbose(string.Format("Main form width={0}, height={1}", Width, Height));
            Log.Verbose(string.Format("Main form ClientWidth={0}, ClientHeight={1}", ClientRectangle.Width, ClientRectangle.Height));

            // The location is restored before MaximizedBounds is recomputed and the size
            // afterwards, so the maximum size is worked out for the screen the form ends up on.
            if (Settings.RememberWindowPositions)
            {
                StickyWindow.RestoreLocation(this);
                MaximizedBounds = OdlTitleBar.RefreshMaxFormSize(this);
                StickyWindow.RestoreSize(this);
                TitleBar.RefreshMaxRestoreIcon();

                Log.Verbose(string.Format("Main form restored width={0}, height={1}", Width, Height));
                Log.Verbose(string.Format("Main form restored ClientWidth={0}, ClientHeight={1}", ClientRectangle.Width, ClientRectangle.Height));
            }
            // Set even when positions are not remembered, so LocationChanged starts recomputing
            // maximized bounds from this point on.
            _stickyWindowRestored = true;

            Refresh();

            // do licence validity check as soon as is practical at start-up
            if (!LicenseHelper.LicenceChecksOutOk(this, true))
            {
                // A failed licence check closes the window, and nothing below runs, so no buttons
                // or callbacks are set up.
                Close();
                return;
            }

            var licence = LicenseHelper.Current;
            if (Feature.PdfTronOfficeSupport.IsEnabled(LicenseHelper.Current))
            {
                Log.Verbose("PdfTronOfficeSupport feature flag is enabled");
            }

            Settings.TrySetForegroundWindowOnJobComplete = true;

            // Each sidebar button takes a name, a click handler and a normal and a hot image; the
            // menu button uses images 0 and 1 of buttonImageList.
            var buttonParams = new OdlSidebarButtonParams("menuButton", MenuButton_Click, buttonImageList.Images[0], buttonImageList.Images[1]);
            _menuButton = Sidebar.AddButtonToTop(buttonParams);
            toolTip.SetToolTip(_menuButton, "Menu");

            buttonParams = new OdlSidebarButtonParams("welcomeButton", WelcomeButton_Click, SharedResources.home_24, SharedResources.home_24_hot);
            _welcomeButton = Sidebar.AddButtonToTop(buttonParams);
            toolTip.SetToolTip(_welcomeButton, "Get Started");
            // Only the welcome, projects and about views are registered in the lookup; reports,
            // help and settings open dialogs, so they never become the selected button.
            _buttonViewLookup.Add(_mainPresenter.WelcomeView, _welcomeButton);

            // The projects button and its lookup entry exist only when the licence enables
            // RedactProjects; the projects view itself is still wired below for drag and drop.
            if (Feature.RedactProjects.IsEnabled(licence))
            {
                buttonParams = new OdlSidebarButtonParams("projectsButton", ProjectsViewButton_Click, buttonImageList.Images[4], buttonImageList.Images[5]);
                _projectsViewButton = Sidebar.AddButtonToTop(buttonParams);
                toolTip.SetToolTip(_projectsViewButton, "Projects");
                _buttonViewLookup.Add(_mainPresenter.ProjectsView, _projectsViewButton);
            }

            buttonParams = new OdlSidebarButtonParams("reportsButton", ReportsButton_Click, buttonImageList.Images[2], buttonImageList.Images[3]);
            var reportsButton = Sidebar.AddButtonToTop(buttonParams);
            toolTip.SetToolTip(reportsButton, "Reports");

            // The help and about buttons reuse the context-menu handlers, so the sidebar and the
            // menu behave the same way.
            buttonParams = new OdlSidebarButtonParams("helpButton", helpToolStripMenuItem_Click, SharedResources.help_16, SharedResources.help_16_hot);
            var helpButton = Sidebar.AddButtonToBottom(buttonParams);
            toolTip.SetToolTip(helpButton, "Help");

            buttonParams = new OdlSidebarButtonParams("aboutButton", aboutToolStripMenuItem_Click, SharedResources.about_16, SharedResources.about_16_hot);
            _aboutButton = Sidebar.AddButtonToBottom(buttonParams);
            toolTip.SetToolTip(_aboutButton, "About");
            _buttonViewLookup.Add(_mainPresenter.AboutView, _aboutButton);

            buttonParams = new OdlSidebarButtonParams("settingsButton", SettingsButton_Click, SharedResources.settings_gear_16, SharedResources.settings_gear_16_hot);
            var settingsButton = Sidebar.AddButtonToBottom(buttonParams);
            toolTip.SetToolTip(settingsButton, "Settings");


            _mainPresenter.WelcomeView.TileQuickStart.AddClickEventHandler(redactFileButton_Click);

            _mainPresenter.WelcomeView.TileQuickStart.AllowDrop = true;
            // The quick-start tile and the projects view share one set of drag handlers, so a drop
            // on either goes through TileQuickStart_DragDrop.
            _mainPresenter.WelcomeView.TileQuickStart.DragEnter += new DragEventHandler(TileQuickStart_DragEnter);
            _mainPresenter.WelcomeView.TileQuickStart.DragLeave += new EventHandler(TileQuickStart_DragLeave);
            _mainPresenter.WelcomeView.TileQuickStart.DragDrop += new DragEventHandler(TileQuickStart_DragDrop);

            _mainPresenter.ProjectsView.ProjectViewDragEnter += new DragEventHandler(TileQuickStart_DragEnter);
            _mainPresenter.ProjectsView.ProjectViewDragLeave += new EventHandler(TileQuickStart_DragLeave);
            _mainPresenter.ProjectsView.ProjectViewDragDrop += new DragEventHandler(TileQuickStart_DragDrop);
            // Persisted projects are read the first time the projects view loads, not here.
            _mainPresenter.ProjectsView.Load += ProjectsView_Load;

            _mainPresenter.WelcomeView.TileDefaultFolders.AddClickEventHandler(defaultFoldersButton_Click);
            _mainPresenter.WelcomeView.TileScan.AddClickEventHandler(scanButton_Click);
            _mainPresenter.WelcomeView.TileTrial.AddClickEventHandler(trialTile_Click);

            // Showing the welcome view raises ViewChangeEvent, which marks the welcome button as
            // selected.
            _mainPresenter.ChangeView(_mainPresenter.WelcomeView);
            _mainPresenter.WelcomeView.RefreshContent();
            Refresh();

            // first run is on first install - i.e. once per *installation*
            OncePerInstall oncePerInstall = new OncePerRapidRedactInstall();
            // Runs any first-run actions at most once per installation, as the OncePerInstall
            // type's comment says.
            oncePerInstall.CheckForFirstRun(this);

            // start the background server to listen for "Job Completed" event
            LauncherProxy.RegisterServer(DocumentManager_JobComplete, DocumentManager_PrintAbort, DocumentManager_ShutDown, DocumentManager_RedactProject, DocumentManager_StartNextDocument);

            // An expired licence still passed LicenceChecksOutOk above; the user is warned here
            // and the form stays open.
            if (licence.IsExpired)
            {
                string title = WelcomeLauncherStrings.MainWelcomeForm_LicenseExpiredTitle;
                string msg = string.Format(WelcomeLauncherStrings.MainWelcomeForm_LicenseExpiredMsg, Environment.NewLine);
                notifier.ShowWarning(title, msg);
            }

            // Created last because PerformTrimChecks and plugin set-up need the form to be fully
            // built; the presenter gets the plugin and the trapeze instance only afterwards.
            CreateTrapezePlugin();
            _mainPresenter.TrapezePlugin = trapezePlugin;
            _mainPresenter.Trapeze = trapeze;
        }

        /// <summary>
        /// Adds a view for every file in the persisted-projects directory; a file that fails to
        /// load is logged and skipped, and the rest are still shown.
        /// </summary>
        private void ProjectsView_Load(object sender, EventArgs e)
        {
            try
            {
                Log.Verbose(nameof(ProjectsView_Load));
                // Without the RedactProjects licence no persisted projects are shown, even if the
                // directory holds some.
                if (!Feature.RedactProjects.IsEnabled(LicenseHelper.Current))
                {
                    Log.Error("Redact projects not licensed");
                    return;
                }

                if (!Directory.Exists(Project.PersistedProjectsDir))
                {
                    Log.Verbose($"Projects directory '{Project.PersistedProjectsDir}' doesn't exist");
                    return;
                }

                // Every file in the directory is treated as a project file, whatever its
                // extension; Project.Load decides whether it is valid.
                var persistedProjectFilePaths = Directory.GetFiles(Project.PersistedProjectsDir);
                foreach (var persistedProjectFilePath in persistedProjectFilePaths)
                {
                    try
                    {
                        var project = Project.Load(persistedProjectFilePath);
                        var projectView = new ProjectView(project);
                        // Both events are wired for persisted projects, whereas
                        // AddProjectToProjectsView wires StartRedacting only for high-volume
                        // projects.
                        projectView.ProjectItemActivated += ProjectView_ItemActivated;
                        projectView.ProjectStartRedacting += ProjectView_StartRedacting;
                        _mainPresenter.ProjectsView.Add(projectView);
                    }
                    catch (Exception ex)
                    {
                        Log.Error(ex, "Failed to load/display persisted project");
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Error during ProjectsView_Load");
            }
        }

        /// <summary>
        /// Queues the activated items and starts exactly one document; the rest are started one at
        /// a time as each job completes and JobCompleted calls RedactNextInQueue again.
        /// </summary>
        private async void ProjectView_ItemActivated(object sender, ProjectItemActivatedEventArgs e)
        {
            try
            {
                Log.Verbose(nameof(ProjectView_ItemActivated));

                foreach (var item in e.Items)
                {
                    // Completed items are never queued again; any other status is queued once per
                    // id until it is taken off the queue.
                    if (item.Status != ProjectItemStatus.Completed)
                    {
                        // this method may be called several times in a short time
                        var id = item.GetId();
                        if (!_queue.ContainsKey(id))
                        {
                            _queue.Add(id, item);
                        }
                    }
                }

                foreach (var ipItem in e.InProgressItems)
                {
                    // this method may be called several times in a short time
                    if (!_inProgressItemQueue.ContainsKey(ipItem.Id))
                    {
                        _inProgressItemQueue.Add(ipItem.Id, ipItem);
                    }
                }

                // async void, so an exception after this await would not reach the caller; the
                // catch below is the only thing that sees it.
                await RedactNextInQueue();

            }
            catch (Exception ex)
            {
                Log.Error(ex, "Error during ProjectView_ItemActivated");
            }
        }

        /// <summary>
        /// Starts a high-volume project by fetching its next ECM document; errors, including
        /// non-ECM projects, are shown to the user rather than only logged.
        /// </summary>
        private async void ProjectView_StartRedacting(object sender, ProjectStartRedactingEventArgs e)
        {
            try
            {
                Log.Verbose(nameof(ProjectView_StartRedacting));
                // With QuickStartNextDocument on, document-manager StartNextDocument calls drive
                // the next document, so the window is not pulled to the front after each
                // completion.
                if (Settings.QuickStartNextDocument)
                {
                    Settings.TrySetForegroundWindowOnJobComplete = false;
                }
                _currentProject = e.Project;
                await RedactNext(_currentProject);
            }
            catch (Exception ex)
            {
                notifier.ShowError(WelcomeLauncherStrings.MainWelcomeForm_UnableToGetNextDocumentTitle, ex.Message);
            }
        }

        /// <summary>
        /// Reapplies the configured logging level each time the window gains focus, so a level
        /// changed in settings takes effect without a restart.
        /// </summary>
        private void MainWelcomeForm_Activated(object sender, EventArgs e)
        {
            Log.Verbose(nameof(MainWelcomeForm_Activated));
            CheckLoggingLevel();
        }

        /// <summary>
        /// On close, turns off trapeze logging, saves the window position and size, and writes the
        /// projects back to disk; a failure is logged so the close still completes.
        /// </summary>
        private void MainWelcomeForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            try
            {
                Log.Verbose(nameof(MainWelcomeForm_FormClosed));
                trapeze.DisableLogging();
                StickyWindow.Store(this);
                _mainPresenter.PersistProjects();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Error during MainWelcomeForm_FormClosed");
            }
        }

        /// <summary>
        /// Accepts plain file drops always, and ECM or ContentManager drops only when their
        /// integration is licensed; an accepted drag lights up both drop targets.
        /// </summary>
        private void TileQuickStart_DragEnter(object sender, DragEventArgs e)
        {
            var dataFormatOK =
                e.Data.GetDataPresent(DataFormats.FileDrop) ||
                (Feature.EcmIntegration.Licensed && EcmDragDropHelper.IsValidDragDropFormat(e.Data)) ||
                (Feature.ContentManagerIntegration.Licensed && ContentManagerDragDropHelper.IsValidDragDropFormat(e.Data))
                ;
            if (dataFormatOK)
            {
                e.Effect = DragDropEffects.Copy;
                _mainPresenter.WelcomeView.TileQuickStartDragDropIndication = true;
                _mainPresenter.ProjectsView.DragDropIndication = true;
            }
        }

        /// <summary>
        /// Clears the drop highlight on both targets, whichever one the drag left.
        /// </summary>
        private void TileQuickStart_DragLeave(object sender, EventArgs e)
        {
            _mainPresenter.WelcomeView.TileQuickStartDragDropIndication = false;
            _mainPresenter.ProjectsView.DragDropIndication = false;
        }

        /// <summary>
        /// Checks ECM data first, then ContentManager data, then plain files, so data that carries
        /// several formats is handled by the first match only.
        /// </summary>
        private async void TileQuickStart_DragDrop(object sender, DragEventArgs e)
        {
            try
            {
                _mainPresenter.WelcomeView.TileQuickStartDragDropIndication = false;
                _mainPresenter.ProjectsView.DragDropIndication = false;
                // The licence is not checked here; HandleEcmDrop and HandleContentManagerDrop
                // check it themselves and log if it is missing.
                if (EcmDragDropHelper.IsValidDragDropFormat(e.Data))
                {
                    await HandleEcmDrop(e);
                    return;
                }
                if (ContentManagerDragDropHelper.IsValidDragDropFormat(e.Data))
                {
                    HandleContentManagerDrop(e);
                    return;
                }
                if (e.Data.GetDataPresent(DataFormats.FileDrop))
                {
                    HandleFileDrop(e);
                    return;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Error during TileQuickStart_DragDrop");
            }
        }

        /// <summary>
        /// Called by the launcher proxy, possibly off the UI thread; the call is re-issued on the
        /// UI thread with the same arguments before any job state is touched.
        /// </summary>
        private async void DocumentManager_JobComplete(object sender, JobCompleteEventArgs e)
        {
            if (InvokeRequired)
            {
                // Invoke blocks the calling thread until the UI-thread call returns, which for
                // this async handler is at its first unfinished await.
                Invoke(new JobCompleteHandler(DocumentManager_JobComplete),
                    new object[] { sender, e });
                return;
            }

            try
            {
                await JobCompleted(e.JobID, e.Result);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Failed to handle \"Job complete\" from Document Manager");
            }
        }

        /// <summary>
        /// Marshals a print-abort notice to the UI thread and passes it to PrintAbort.
        /// </summary>
        private void DocumentManager_PrintAbort(object sender, EventArgs e)
        {
            if (InvokeRequired)
            {
                Invoke(new PrintAbortHandler(DocumentManager_PrintAbort),
                    new object[] { sender, e });
                return;
            }

            try
            {
                PrintAbort();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Failed to handle \"Print abort\" from Document Manager");
            }
        }

        /// <summary>
        /// Marshals a shut-down request to the UI thread; ShutDownHandler closes the form whatever
        /// the Force flag says.
        /// </summary>
        private void DocumentManager_ShutDown(object sender, ShutDownEventArgs e)
        {
            if (InvokeRequired)
            {
                Invoke(new RapidRedact.ShutDownHandler(DocumentManager_ShutDown),
                    new object[] { sender, e });
                return;
            }

            try
            {
                ShutDownHandler(e.Force);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Failed to handle \"Shut down\" from Document manager");
            }
        }

        private void ContextMenuStrip_Closed(object sender, ToolStripDropDownClosedEventArgs e)
        {
            _contextMenuLastClosedWhen = DateTime.Now;
        }

        /// <summary>
        /// Moves the selected state from the old sidebar button to the button mapped to the new
        /// view; views without a button, and reselecting the current button, change nothing.
        /// </summary>
        private void MainPresenter_ViewChangeEvent(object sender, OCL_UI.Events.ViewChangeEventArgs e)
        {
            try
            {
                Log.Verbose(nameof(MainPresenter_ViewChangeEvent));

                if (!_buttonViewLookup.ContainsKey(e.View))
                {
                    return;
                }

                var newButton = _buttonViewLookup[e.View];
                if (_currentlySelectedButton == newButton)
                {
                    return;
                }

                if (_currentlySelectedButton != null)
                {
                    _currentlySelectedButton.IsSelected = false;
                }
                newButton.IsSelected = true;
                _currentlySelectedButton = newButton;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Error during MainPresenter_ViewChangeEvent");
            }
        }

        /// <summary>
        /// Marshals a request to open a project source to the UI thread, where RedactProjectHandler
        /// sorts it by source type.
        /// </summary>
        private async void DocumentManager_RedactProject(object sender, RedactProjectEventArgs e)
        {
            if (InvokeRequired)
            {
                Invoke(new RapidRedact.RedactProjectHandler(DocumentManager_RedactProject),
                    new object[] { sender, e });
                return;
            }

            try
            {
                await RedactProjectHandler(e.SourceType, e.SourceData);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Failed to handle \"Redact Project\" from Document manager");
            }
        }

        /// <summary>
        /// Marshals a request for the next document to the UI thread; StartNextDocumentHandler
        /// ignores it unless QuickStartNextDocument is set.
        /// </summary>
        private async void DocumentManager_StartNextDocument(object sender, StartNextDocumentEventArgs e)
        {
            if (InvokeRequired)
            {
                Invoke(new RapidRedact.StartNextDocumentHandler(DocumentManager_StartNextDocument), new object[] { sender, e });
                return;
            }

            try
            {
                await StartNextDocumentHandler(e.JobId);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Failed to handle \"Start Next Document\" from Document manager");
            }
        }

        private void redactFileButton_Click(object sender, EventArgs e)
        {
            SelectFileAndRedact();
        }

        /// <summary>
        /// Opens the licence purchase page in a browser; failures are only logged.
        /// </summary>
        private void trialTile_Click(object sender, EventArgs e)
        {
            try
            {
                var pageUrl = LicenseHelper.PurchasePageUrl;
                ProcessLauncher.Browse(pageUrl, this);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Failed to handle trialTile_Click");
            }
        }

        private void defaultFoldersButton_Click(object sender, EventArgs e)
        {
            StartRedactingFromDefaultFolder();
        }

        private void scanButton_Click(object sender, EventArgs e)
        {
            ScanAndRedact();
        }

        private void ReportsButton_Click(object sender, EventArgs e)
        {
            try
            {
                Log.Count("ReportsButton_Click");
                ShowReportBrowser();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Error during ReportsButton_Click");
            }
        }

        /// <summary>
        /// Shows the context menu beside the menu button, unless it closed less than 500 ms ago.
        /// </summary>
        private void MenuButton_Click(object sender, EventArgs e)
        {
            try
            {
                Log.Count("MenuButton_Click");

                // Example: the menu closes at 10:00:00.200 because the menu button was clicked;
                // this click arrives at 10:00:00.250, which is before 10:00:00.700, so it returns
                // without reopening the menu.
                if (DateTime.Now < _contextMenuLastClosedWhen.AddMilliseconds(500))
                {
                    // the click that closed the menu must not re-open it straight away
                    return;
                }

                // Menu position is relative to _menuButton: 46 pixels to the right of its left
                // edge, level with its top.
                var position = new Point(46, 0);
                contextMenuStrip.Show(_menuButton, position);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Error during MenuButton_Click");
            }
        }

        private void SettingsButton_Click(object sender, EventArgs e)
        {
            try
            {
                Log.Count("SettingsButton_Click");
                ShowSettings();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Error during SettingsButton_Click");
            }
        }

        private void HelpButton_Click(object sender, EventArgs e)
        {
            try
            {
                Log.Count("HelpButton_Click");
                ShowHelpTopics();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Error during HelpButton_Click");
            }
        }

        /// <summary>
        /// Shows the about view inside the main window; the aboutButton in the sidebar and the
        /// About menu item both reach this method.
        /// </summary>
        private void AboutButton_Click(object sender, EventArgs e)
        {
            try
            {
                Log.Count(nameof(AboutButton_Click));
                _mainPresenter.ChangeView(_mainPresenter.AboutView);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Error during AboutButton_Click");
            }
        }

        private void WelcomeButton_Click(object sender, EventArgs e)
        {
            try
            {
                Log.Count(nameof(WelcomeButton_Click));
                _mainPresenter.ChangeView(_mainPresenter.WelcomeView);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Error during WelcomeButton_Click");
            }
        }

        private void ProjectsViewButton_Click(object sender, EventArgs e)
        {
            try
            {
                Log.Count(nameof(ProjectsViewButton_Click));
                _mainPresenter.ChangeView(_mainPresenter.ProjectsView);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Error during ProjectsViewButton_Click");
            }
        }

        private void quickStartToolStripMenuItem_Click(object sender, EventArgs e)
        {
            SelectFileAndRedact();
        }

        private void defaultFoldersToolStripMenuItem_Click(object sender, EventArgs e)
        {
            StartRedactingFromDefaultFolder();
        }

        private void scanToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ScanAndRedact();
        }

        private void ReportsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                Log.Count(nameof(ReportsToolStripMenuItem_Click));
                ShowReportBrowser();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Error during ReportsToolStripMenuItem_Click");
            }
        }

        /// <summary>
        /// Unlike the sidebar settings button, this path has no try/catch, so errors from the
        /// settings dialog are not caught here.
        /// </summary>
        private void settingsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Log.Count(nameof(settingsToolStripMenuItem_Click));
            ShowSettings();
        }

        private void helpToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ShowHelpTopics();
        }

        private void aboutToolStripMenuItem_Click(object sender, EventArgs e)
        {
            AboutButton_Click(sender, e);
        }

        private void closeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Recomputes MaximizedBounds when the form moves, so maximizing fits the screen the form
        /// is now on; this is skipped until Load has restored the stored position.
        /// </summary>
        private void MainWelcomeFormV2_LocationChanged(object sender, EventArgs e)
        {
            try
            {
                if (_stickyWindowRestored)
                {
                    MaximizedBounds = OdlTitleBar.RefreshMaxFormSize(this);
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Failed to handle location changed event");
            }
        }

        #endregion


        #region Private methods

        /// <summary>
        /// Localizes the form's controls to the stored locale code; on failure the setting is reset
        /// to "Default" so the next start does not fail the same way.
        /// </summary>
        private void ApplyLanguage(Form form)
        {
            var language = Settings.RedactLanguageLocaleCode;
            try
            {
                RuntimeLocalizer.ChangeCulture(form, language);
            }
            catch (Exception ex)
            {
                Settings.RedactLanguageLocaleCode = "Default";
                Log.Error(ex, $"Failed set language to {language}");
            }
        }

        /// <summary>
        /// Runs the trim checks, then adds an invisible plugin control to the form and initialises
        /// it with its ini file and the preferences root.
        /// </summary>
        private void CreateTrapezePlugin()
        {
            RapidRedact.RapidRedact.PerformTrimChecks(trapeze, this);

            trapezePlugin = new TrapezePlugin();
            trapezePlugin.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | AnchorStyles.Left | AnchorStyles.Right;
            trapezePlugin.BackColor = System.Drawing.SystemColors.ControlLight;
            trapezePlugin.Location = new System.Drawing.Point(13, 269);
            trapezePlugin.Name = "trapezePlugin";
            trapezePlugin.Size = new System.Drawing.Size(75, 23);
            trapezePlugin.TabIndex = 0;
            // The plugin control is never shown; it only needs to be a child of the form for
            // trapeze to use it.
            trapezePlugin.Visible = false;
            Controls.Add(trapezePlugin);

            trapeze.InitialisePlugin(trapezePlugin, "WelcomePlugin.ini",
                Settings.TrapezePreferencesRoot, RapidRedact.RapidRedact.ProductName);
        }

        /// <summary>
        /// Shows the report browser only when reporting is licensed and reporting data is saved, or
        /// when the user confirms the data location first.
        /// </summary>
        private void ShowReportBrowser()
        {
            if (!Feature.Reporting.Licensed)
            {
                var form = new ReportingNotLicensedForm();
                form.ShowDialog(this);
                return;
            }

            // When SaveReportingData is off, the browser opens only if the user OKs the
            // ReportingDataLocationForm; a cancel returns here.
            if (!Settings.SaveReportingData && !ConfirmReportingDataSettings())
            {
                return;
            }

            using (var form = new ReportBrowserForm())
            {
                form.ShowDialog(this);
            }
        }

        /// <summary>
        /// True only when the location dialog closes with OK; the form is disposed either way.
        /// </summary>
        private bool ConfirmReportingDataSettings()
        {
            using (var form = new ReportingDataLocationForm())
            {
                var result = form.ShowDialog(this);
                return result == DialogResult.OK;
            }
        }

        private void ShowHelpTopics()
        {
            DocumentManager.ShowHelpTopics();
        }

        private void ShowAbout()
        {
            try
            {
                using (var form = new AboutForm(trapeze))
                {
                    form.ShowDialog(this);
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Failed to handle about button click");
            }
        }

        /// <summary>
        /// Shows the settings dialog, then refreshes the welcome view because default-folder or
        /// other settings may have changed.
        /// </summary>
        private void ShowSettings()
        {
            var form = new SettingsForm(trapeze, trapezePlugin, DocumentManager);
            form.ShowDialog(this);
            _mainPresenter.UpdateDefaultFoldersButtonText();
            _mainPresenter.WelcomeView.RefreshContent();

            // A theme change is applied on the next start; answering Yes restarts the application
            // straight away.
            if (form.ThemeChanged)
            {
                string message = $"The new Theme setting will be applied to {ProductName} windows when next started.";
                string question = "Do you want to restart the Welcome Screen now?";

                if (notifier.AskYesNo("Theme Change", question, message,
                    MessageBoxDefaultButton.Button1) == DialogResult.Yes)
                {
                    Application.Restart();
                }
            }
        }

        private static void CheckLoggingLevel()
        {
            Log.Level = Settings.LoggingLevel;
        }

        /// <summary>
        /// Passes the dropped paths on to HandleFileSystemItem; any error, including one that the
        /// same method rethrows, is logged here.
        /// </summary>
        private void HandleFileDrop(DragEventArgs e)
        {
            try
            {
                _mainPresenter.WelcomeView.TileQuickStartDragDropIndication = false;
                var dropPaths = (string[]) e.Data.GetData(DataFormats.FileDrop);
                HandleFileSystemItem(dropPaths.ToList());
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Failed to handle drag and drop");
            }
        }

        /// <summary>
        /// Routes a single path: a .redactproj file opens as a project, any other file is redacted
        /// directly, and a folder becomes either a project or a default-folder run depending on the
        /// licence.
        /// </summary>
        private void HandleFileSystemItem(List<string> paths)
        {
            // only supporting one file or folder - as original functionality
            if (paths.Count() > 1)
            {
                notifier.ShowInfo("Not Supported", "Currently only opening one file/folder is supported.");
                return;
            }

            // Callers always pass at least one path; an empty list would make First throw here.
            var path = paths.First();

            // is this a *file?*
            if (File.Exists(path))
            {
                // Lower-casing makes the project test case-insensitive, so "Case.REDACTPROJ" is
                // treated as a project file.
                var extension = Path.GetExtension(path).ToLower();
                
                if (extension == ".redactproj")
                {
                    // project file
                    HandleProjectFile(path);
                    return;
                }
                
                // direct file redaction
                try
                {
                    var id = RedactFile(path, false, null);
                    var job = LauncherJob.MakeFileJob(id, path);
                    Add(job);
                }
                catch (Exception ex)
                {
                    // A file-in-use failure has already been reported to the user by
                    // RedactExceptionExpected; any other failure is rethrown to the caller.
                    if (RedactExceptionExpected(ex, path))
                    {
                        return;
                    }
                    throw;
                }
                return;
            }

            // is this a *folder?*
            if (Directory.Exists(path))
            {
                // With projects licensed, the folder becomes a project the user can work through;
                // otherwise the folder is redacted file by file through the default-folders run.
                if (Feature.RedactProjects.IsEnabled(LicenseHelper.Current))
                {
                    HandleDirectoryProjectApproach(path);
                }
                else
                {
                    HandleDirectoryDefaultFolderApproach(path);
                }
                return;
            }

            // not a file or a folder
            var title = WelcomeLauncherStrings.MainWelcomeForm_UnableToProcessPathTitle;
            // Reached for a path that is neither an existing file nor an existing folder, such as
            // one deleted after the drag began.
            var msg = string.Format(WelcomeLauncherStrings.MainWelcomeForm_UnableToProcessPathMsg, path);
            notifier.ShowError(title, msg);
        }

        /// <summary>
        /// Loads a project file and shows it; only FileSystem projects can be opened this way, and
        /// other sources get an error naming the source and title.
        /// </summary>
        private void HandleProjectFile(string filePath)
        {
            // Queued items from any earlier project are dropped before the new one is shown, so
            // activations cannot mix items from two projects.
            _queue.Clear();
            var project = Project.Load(filePath);
            if (project.Source != ProjectSourceType.FileSystem)
            {
                var title = WelcomeLauncherStrings.MainWelcomeForm_NotSupportedTitle;
                var msg = string.Format(WelcomeLauncherStrings.MainWelcomeForm_OpenMethodError,
                    project.SourceName, project.Title, ProductName);
                notifier.ShowError(title, msg);
                return;
            }
            AddProjectToProjectsView(project);
        }

        /// <summary>
        /// Builds an in-memory FileSystem project from the folder's top-level files only;
        /// subfolders are not scanned.
        /// </summary>
        private void HandleDirectoryProjectApproach(string dirPath)
        {
            _queue.Clear();
            // The project title is the last path part with any extension removed, so
            // "C:\Docs\Case.v2" gives "Case", and a path ending in a separator gives an empty
            // title.
            var dirName = Path.GetFileNameWithoutExtension(dirPath);
            var project = new Project(ProjectSourceType.FileSystem, dirName, dirPath, false);
            
            var filePaths = Directory.GetFiles(dirPath);
            foreach (var filePath in filePaths)
            {
                var projectItem = new ProjectItem(project, filePath);
                // Items are keyed by full file path, which Directory.GetFiles returns without
                // duplicates.
                project.Items.Add(filePath, projectItem);
            }
            
            AddProjectToProjectsView(project);
        }

        /// <summary>
        /// Points the default-folder input at the dropped folder and the output at its "Redacted
        /// Files" subfolder, then starts the run.
        /// </summary>
        private void HandleDirectoryDefaultFolderApproach(string dirPath)
        {
            Settings.DefaultFoldersInputFolderPath = dirPath;
            Settings.DefaultFoldersRedactedOutputFolderPath = Path.Combine(dirPath, "Redacted Files");
            StartRedactingFromDefaultFolder();
        }

        /// <summary>
        /// Reads the ECM ids from the drop and hands them to the handler for the licence in force;
        /// it returns early only when ECM integration is unlicensed.
        /// </summary>
        private async Task HandleEcmDrop(DragEventArgs e)
        {
            try
            {
                Log.Verbose(nameof(HandleEcmDrop));
                _mainPresenter.WelcomeView.TileQuickStartDragDropIndication = false;
                if (!Feature.EcmIntegration.Licensed)
                {
                    Log.Error($"{nameof(HandleEcmDrop)} shouldn't be called unless ECM integration is enabled");
                    return;
                }
                var ecmIds = EcmDragDropHelper.GetIds(e.Data);
                if (Feature.RedactProjects.Licensed)
                {
                    await HandleEcmDropProjectsEnabled(ecmIds);
                    return;
                }
                await HandleEcmDropProjectsDisabled(ecmIds);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Error during HandleEcmDrop");
            }
        }

        /// <summary>
        /// Handles each dropped id on its own: folders, files and project documents become
        /// projects, and anything else is opened as a single document.
        /// </summary>
        private async Task HandleEcmDropProjectsEnabled(List<string> ecmIds)
        {
            Log.Count("HandleEcmDropProjectsEnabled");
            foreach (var id in ecmIds)
            {
                try
                {
                    // Checked on every pass; a failed connection shows one error and stops the
                    // whole loop, so later ids are not tried.
                    if (!EcmHelper.EnsureConnected())
                    {
                        var title = WelcomeLauncherStrings.MainWelcomeForm_ErrorTitle;
                        notifier.ShowError(title, WelcomeLauncherStrings.MainWelcomeForm_UnableToConnectToEcmMsg);
                        return;
                    }

                    var currentId = id;
                    // if it is an alias resolve it
                    if (EcmHelper.IsAlias(currentId))
                    {
                        var alias = await EcmHelper.EcmInstance.GetAlias(currentId);
                        currentId = alias.Original.Id;
                    }

                    if (EcmHelper.IsFolder(currentId))
                    {
                        await HandleEcmFolder(currentId);
                        continue;
                    }

                    if (EcmHelper.IsFile(currentId))
                    {
                        await HandleEcmFile(currentId);
                        continue;
                    }

                    // Only ids that are neither folders nor files are checked for being a project
                    // document; the rest open as ordinary documents.
                    var isRedactProject = await EcmHelper.IsEcmDocumentRedactProject(currentId);
                    if (isRedactProject)
                    {
                        await HandleEcmRedactProject(currentId);
                        continue;
                    }

                    await HandleEcmDropDocument(currentId);
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "Failed to start ECM document");
                }
            }
        }

        /// <summary>
        /// Without projects, only one dropped id is allowed, and it must resolve to a plain
        /// document; folders and files get a "projects required" error.
        /// </summary>
        private async Task HandleEcmDropProjectsDisabled(List<string> ecmIds)
        {
            Log.Count("HandleEcmDropProjectsDisabled");
            // Example: three ids dropped gives one "not supported" message and nothing is opened;
            // an empty list reaches First and throws, and HandleEcmDrop's catch logs it.
            if (ecmIds.Count() > 1)
            {
                var title = WelcomeLauncherStrings.MainWelcomeForm_NotSupportedTitle;
                notifier.ShowInfo(title, WelcomeLauncherStrings.MainWelcomeForm_DragDropMultipleEcmObjectsMsg);
                return;
            }

            var id = ecmIds.First();
            if (!EcmHelper.EnsureConnected())
            {
                var title = WelcomeLauncherStrings.MainWelcomeForm_ErrorTitle;
                notifier.ShowError(title, WelcomeLauncherStrings.MainWelcomeForm_UnableToConnectToEcmMsg);
                return;
            }

            // if it is an alias resolve it
            if (EcmHelper.IsAlias(id))
            {
                var alias = await EcmHelper.EcmInstance.GetAlias(id);
                id = alias.Original.Id;
            }

            if (EcmHelper.IsFolder(id))
            {
                var title = WelcomeLauncherStrings.MainWelcomeForm_NotSupportedTitle;
                notifier.ShowError(title, WelcomeLauncherStrings.MainWelcomeForm_RedactProjectsRequired);
                return;
            }

            if (EcmHelper.IsFile(id))
            {
                var title = WelcomeLauncherStrings.MainWelcomeForm_NotSupportedTitle;
                notifier.ShowError(title, WelcomeLauncherStrings.MainWelcomeForm_RedactProjectsRequired);
                return;
            }

            await HandleEcmDropDocument(id);
        }

        /// <summary>
        /// Resets the ECM document config to the default and saves it before opening, so settings
        /// from an earlier project item are not reused for a standalone document.
        /// </summary>
        private async Task HandleEcmDropDocument(string id)
        {
            EcmHelper.DocumentConfig = EcmHelper.DefaultConfig;

            EcmHelper.SaveConfig(EcmHelper.DocumentConfig, EcmHelper.DocumentConfigFilePath);

            await HandleEcmDocument(id);
        }

        /// <summary>
        /// Makes a local file for the ECM document and starts a record job on it; it returns the
        /// job id, or -1 when the file is missing or already open.
        /// </summary>
        private async Task<int> HandleEcmDocument(string id)
        {
            Log.Verbose(nameof(HandleEcmDocument));

            string filePath = await EcmHelper.MakeDocumentFile(id);
            if (File.Exists(filePath))
            {
                try
                {
                    var origin = EcmHelper.MakeEcmPath(id);

                    // The origin path is passed with the local file so the job is tied to the ECM
                    // record rather than to the temporary copy.
                    return RedactRecord(origin, filePath);
                }
                catch (Exception ex)
                {
                    if (RedactExceptionExpected(ex, filePath))
                    {
                        return -1;
                    }
                    // Errors other than file-in-use reach the caller, which logs them.
                    throw;
                }

            }

            // A missing local file means the download did not produce one; the user is told which
            // path was expected.
            var title = WelcomeLauncherStrings.MainWelcomeForm_UnableToProcessPathTitle;
            var msg = string.Format(WelcomeLauncherStrings.MainWelcomeForm_UnableToProcessPathMsg, filePath);
            notifier.ShowError(title, msg);

            return -1;
        }

        /// <summary>
        /// Switches to the projects view with a loading message before the await, so the user sees
        /// progress while the project is built from the ECM file.
        /// </summary>
        private async Task HandleEcmFile(string id)
        {
            try
            {
                Log.Verbose(nameof(HandleEcmFile));
                _queue.Clear();
                _mainPresenter.ChangeView(_mainPresenter.ProjectsView);
                _mainPresenter.ProjectsView.DisplayLoadingMessage();
                var project = await EcmHelper.CreateProjectFromEcmFile(id);
                AddProjectToProjectsView(project);
            }
            catch (Exception ex)
            {
                // On failure the loading message is cleared and the welcome view is shown again,
                // so the projects view is not left stuck on the message.
                _mainPresenter.ProjectsView.ClearLoadingMessage();
                _mainPresenter.ChangeView(_mainPresenter.WelcomeView);
                Log.Error(ex, "Error during HandleEcmFile");
            }
        }

        /// <summary>
        /// Builds a project from an ECM folder and shows it; failures are only logged, with no
        /// message to the user.
        /// </summary>
        private async Task HandleEcmFolder(string folderId)
        {
            try
            {
                Log.Verbose("HandleEcmFolderDrop");
                _queue.Clear();
                var project = await EcmHelper.CreateProjectFromEcmFolder(folderId);
                AddProjectToProjectsView(project);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Error during HandleEcmFolderDrop");
            }
        }

        /// <summary>
        /// Builds a project from an ECM document that is itself a project definition; failures are
        /// only logged.
        /// </summary>
        private async Task HandleEcmRedactProject(string id)
        {
            try
            {
                Log.Verbose(nameof(HandleEcmRedactProject));
                _queue.Clear();
                var project = await EcmHelper.CreateProjectFromEcmDocumentId(id);
                AddProjectToProjectsView(project);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Error during HandleEcmFile");
            }
        }

        /// <summary>
        /// Reads the ContentManager ids from the drop and passes them all to HandleCMItem; more
        /// than one id is only logged as unexpected and is still processed.
        /// </summary>
        private int HandleContentManagerDrop(DragEventArgs e)
        {
            try
            {
                Log.Verbose(nameof(HandleContentManagerDrop));

                _mainPresenter.WelcomeView.TileQuickStartDragDropIndication = false;
                if (!Feature.ContentManagerIntegration.Licensed)
                {
                    Log.Error($"{nameof(HandleContentManagerDrop)} shouldn't be called unless Content Manager integration is enabled");
                    return -1;
                }
                var cmIds = ContentManagerDragDropHelper.GetIds(e.Data);
                if (!cmIds.Any())
                {
                    Log.Error("No Content Manager record IDs");
                    return -1;
                }
                if (cmIds.Count > 1)
                {
                    Log.Warning($"Unexpected number of Content Manager ids '{cmIds.Count}'");
                }
                HandleCMItem(cmIds);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Error during HandleContentManagerDrop");
            }

            return -1;
        }

        /// <summary>
        /// Connects once for the whole list, then treats each id as a container, a project record
        /// or a plain document.
        /// </summary>
        private void HandleCMItem(List<string> cmIds)
        {
            Log.Count("HandleCMDrop");
            if (!ContentManagerConnectedOk())
            {
                return;
            }

            foreach (var id in cmIds)
            {
                try
                {
                    if (ContentManagerHelper.IsContainer(id))
                    {
                        HandleContentManagerContainer(id);
                        continue;
                    }

                    if (ContentManagerHelper.IsProject(id))
                    {
                        HandleContentManagerProjectDocument(id);
                        continue;
                    }

                    HandleContentManagerDropDocument(id);
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "Error during HandleCMDrop");
                    notifier.ShowError("Error", $"Unable to handle Content Manager object ID '{id}'");
                }
            }
        }

        /// <summary>
        /// Resets the ContentManager document config to the default and saves it, for the same
        /// reason as HandleEcmDropDocument, then opens the record.
        /// </summary>
        private int HandleContentManagerDropDocument(string id)
        {
            ContentManagerHelper.DocumentConfig = ContentManagerHelper.DefaultConfig;

            ContentManagerHelper.SaveConfig(ContentManagerHelper.DocumentConfig, ContentManagerHelper.DocumentConfigFilePath);

            return HandleContentManagerDocument(id);
        }

        /// <summary>
        /// Writes the record to a local file and starts a record job; the result is the job id, or
        /// -1 when the file is missing or in use.
        /// </summary>
        private int HandleContentManagerDocument(string id)
        {
            var filePath = ContentManagerHelper.MakeDocumentFile(id, true);
            if (File.Exists(filePath))
            {
                try
                {
                    var origin = ContentManagerHelper.MakeContentManagerPath(id);

                    return RedactRecord(origin, filePath);
                }
                catch (Exception ex)
                {
                    if (RedactExceptionExpected(ex, filePath))
                    {
                        return -1;
                    }
                    throw;
                }
            }

            var title = WelcomeLauncherStrings.MainWelcomeForm_UnableToProcessPathTitle;
            var msg = string.Format(WelcomeLauncherStrings.MainWelcomeForm_UnableToProcessPathMsg, filePath);
            notifier.ShowError(title, msg);
            return -1;
        }

        /// <summary>
        /// Turns a ContentManager container into a project; failures are only logged.
        /// </summary>
        private void HandleContentManagerContainer(string id)
        {
            try
            {
                Log.Verbose(nameof(HandleContentManagerContainer));

                var project = ContentManagerHelper.CreateProjectFromContainer(id);
                HandleContentManagerProject(project);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Error during HandleContentManagerContainer");
            }
        }

        /// <summary>
        /// Turns a ContentManager project record into a project; failures are only logged.
        /// </summary>
        private void HandleContentManagerProjectDocument(string id)
        {
            try
            {
                Log.Verbose(nameof(HandleContentManagerProjectDocument));

                var project = ContentManagerHelper.CreateProjectFromRecord(id);
                HandleContentManagerProject(project);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Error during HandleContentManageProjectDocument");
            }
        }

        /// <summary>
        /// Shows a ContentManager project only when projects are licensed and the project has an
        /// Id; an empty Id is reported using the config's ProjectDocumentId.
        /// </summary>
        private void HandleContentManagerProject(Project project)
        {
            if (!Feature.RedactProjects.Licensed)
            {
                var title1 = WelcomeLauncherStrings.MainWelcomeForm_NotSupportedTitle;
                notifier.ShowError(title1, WelcomeLauncherStrings.MainWelcomeForm_RedactProjectsRequired);
                return;
            }

            if (string.IsNullOrEmpty(project.Id))
            {
                var itemDocId = project.ContentManagerConfig.ProjectDocumentId;
                var msg = string.Format(WelcomeLauncherStrings.MainWelcomeForm_InvalidProject, itemDocId);
                notifier.ShowError(WelcomeLauncherStrings.MainWelcomeForm_NotSupportedTitle, msg);
                return;
            }

            _queue.Clear();
            AddProjectToProjectsView(project);
        }

        /// <summary>
        /// Returns false after telling the user when the connection cannot be made; callers then
        /// stop.
        /// </summary>
        private bool ContentManagerConnectedOk()
        {
            if (!ContentManagerHelper.EnsureConnected())
            {
                var title = WelcomeLauncherStrings.MainWelcomeForm_ErrorTitle;
                var msg = WelcomeLauncherStrings.MainWelcomeForm_UnableToConnectToContentManagerMsg;
                notifier.ShowError(title, msg);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Wraps the project in a view, shows it and brings a minimized window back so the user
        /// sees the result of a drop or a remote request.
        /// </summary>
        private void AddProjectToProjectsView(Project project)
        {
            var projectView = new ProjectView(project);
            projectView.ProjectItemActivated += ProjectView_ItemActivated;
            // Only high-volume projects get StartRedacting, which starts a run of ECM documents
            // rather than single items.
            if (project.IsHighVolume)
            {
                projectView.ProjectStartRedacting += ProjectView_StartRedacting;
            }
            // The view is shown first: its first showing loads the persisted projects, which
            // would otherwise replace this one.
            _mainPresenter.ChangeView(_mainPresenter.ProjectsView);
            _mainPresenter.ProjectsView.Add(projectView);

            // bring the welcome screen back up if it is minimized
            if (WindowState == FormWindowState.Minimized)
            {
                WindowState = FormWindowState.Normal;
                ProcessLauncher.TrySetForegroundWindow(this);
            }
        }

        /// <summary>
        /// Lets the user pick one file, remembers the pick for the next dialog, and starts a file
        /// job; a cancelled dialog does nothing.
        /// </summary>
        private void SelectFileAndRedact()
        {
            // Clearing FileName stops the previous selection from being offered again.
            openFileDialog.FileName = string.Empty;
            openFileDialog.InitialDirectory = m_originalFilesFolder.Value;

            if (openFileDialog.ShowDialog(this) != DialogResult.OK)
            {
                return;
            }

            string msg;

            string filePath = openFileDialog.FileName;
            m_originalFilesFolder.Value = filePath;

            try
            {
                var jobId = RedactFile(filePath, false, null);
                var job = LauncherJob.MakeFileJob(jobId, filePath);
                Add(job);
            }
            catch (RemotingException ex)
            {
                msg = string.Format(WelcomeLauncherStrings.MainWelcomeForm_NotRedactedMsg, Environment.NewLine);
                notifier.ShowError(WelcomeLauncherStrings.MainWelcomeForm_NotRedactedTitle, msg);
                Log.Error(ex, $"Failed to redact file {filePath}");
            }
            catch (Exception ex)
            {
                if (RedactExceptionExpected(ex, filePath))
                {
                    return;
                }
                msg = string.Format(WelcomeLauncherStrings.MainWelcomeForm_OpenErrorMsg, Environment.NewLine, filePath, ex.Message);
                notifier.ShowError(WelcomeLauncherStrings.MainWelcomeForm_NotRedactedTitle, msg);
                Log.Error(ex, $"Failed to redact file {filePath}");
            }
        }

        /// <summary>
        /// Shows a licence message when scanning is unlicensed; otherwise it constructs a
        /// ScanningToolInvocation with an empty first argument and the notifier, keeping no
        /// reference to it.
        /// </summary>
        void ScanAndRedact()
        {
            if (!Feature.Scanning.Licensed)
            {
                // show not licensed message and stop
                var msgScaning = WelcomeLauncherStrings.MainWelcomeForm_ScaningLicenseMsg;
                notifier.ShowInfo(WelcomeLauncherStrings.MainWelcomeForm_ScaningLicenseTitle, msgScaning);
                return;
            }

            Log.Info("Starting Scanning tool");
            new ScanningToolInvocation("", notifier);
        }

        /// <summary>
        /// Starts a default-folder job for the run's next file; the job's completion later calls
        /// RedactFolderJobSucceeded, which picks the file after it.
        /// </summary>
        void RedactNextFileFromFolder()
        {
            string filePath = redactFolderJob.NextFilePath;

            try
            {
                var jobId = RedactFile(filePath, true, null);
                var job = LauncherJob.MakeDefaultFoldersJob(jobId, filePath);
                Add(job);
            }
            catch (Exception ex)
            {
                // For a file already open, the message is shown by RedactExceptionExpected and
                // nothing further is started here.
                if (RedactExceptionExpected(ex, filePath))
                {
                    return;
                }
                notifier.ShowError(WelcomeLauncherStrings.MainWelcomeForm_NotRedactedTitle,
                    string.Format(WelcomeLauncherStrings.MainWelcomeForm_OpenErrorDefaultMsg, Environment.NewLine, filePath, ex.Message));
                Log.Error(ex, $"Failed to redact file {filePath}");
            }
        }
        
        /// <summary>
        /// True only for a TrapezeException with error code 32, after telling the user the file is
        /// already open; any other exception returns false with no message.
        /// </summary>
        bool RedactExceptionExpected(Exception ex, string filePath)
        {
            const int fileInUseErrorCode = 32;
            var fileName = Path.GetFileName(filePath);
            var trapezeException = ex as TrapezeException;
            if (trapezeException != null && trapezeException.ErrorCode == fileInUseErrorCode)
            {
                notifier.ShowError(WelcomeLauncherStrings.MainWelcomeForm_NotRedactedTitle,
                    string.Format(WelcomeLauncherStrings.MainWelcomeForm_NotRedactedAlreadyOpenMsg, Environment.NewLine, fileName));
                return true;
            }
            
            return false;
        }

        /// <summary>
        /// Asks for a password and restarts the same file as a new job that keeps the old job's
        /// kind; scan jobs are only logged.
        /// </summary>
        void GetPasswordAndRetryFile(LauncherJob job)
        {
            if (job.IsScanJob)
            {
                Log.Warning($"Unexpected response: getting password for job {job}");
                return;
            }
            // Example: the first prompt for a.pdf has no previous job, so different is true; if
            // the password is wrong and a.pdf asks again, different is false; a prompt for b.pdf
            // sets it true again.
            var different = mostRecentPasswordJob == null || job.FilePath != mostRecentPasswordJob.FilePath;
            var form = new DocumentPasswordForm(job.FilePath, different);
            if (form.ShowDialog(this) != DialogResult.OK)
            {
                // Cancelling clears the memory, so the next prompt, even for the same file, counts
                // as a new one.
                mostRecentPasswordJob = null;
                return;
            }

            mostRecentPasswordJob = job;

            try
            {
                var jobId = RedactFile(job.FilePath, job.IsDefaultFoldersJob, form.Password);
                // RemakeJob builds the replacement job from the old one with the new id; Add
                // stores it so the next completion finds it.
                var newJob = LauncherJob.RemakeJob(jobId, job);

                Add(newJob);
            }
            catch (Exception ex)
            {
                notifier.ShowError(WelcomeLauncherStrings.MainWelcomeForm_NotRedactedTitle,
                    string.Format(WelcomeLauncherStrings.MainWelcomeForm_OpenPasswordErrorMsg, Environment.NewLine, job.FilePath, ex.Message));
                Log.Error(ex, $"Failed to re-make job {job}");
            }
        }

        /// <summary>
        /// Starts a default-folder run after checking the licence, the setting, the folder and the
        /// file count; only the first file is started here.
        /// </summary>
        void StartRedactingFromDefaultFolder()
        {
            if (!Feature.DefaultFolders.IsEnabled(LicenseHelper.Current))
            {
                var msgLic = WelcomeLauncherStrings.MainWelcomeForm_DefaultFoldersNotLicensedMsg;
                notifier.ShowInfo(WelcomeLauncherStrings.MainWelcomeForm_DefaultFoldersErrorTitle, msgLic);
                return;
            }

            // When default folders are turned off, the stored settings group is set to "Default
            // Folders" and the settings dialog is shown instead of starting a run.
            if (!Settings.DefaultFoldersEnabled)
            {
                const string selectedGroupStickyName = "Selected settings group";
                const string settingGroupDefaultFolders = "Default Folders";
                var selectedGroup = new StickyString(selectedGroupStickyName, "General");
                selectedGroup.Value = settingGroupDefaultFolders;
                ShowSettings();
                return;
            }

            var inputFolderPath = Settings.DefaultFoldersInputFolderPath;

            try
            {
                const bool isScanning = false;
                redactFolderJob = new RedactFolderJob(inputFolderPath, isScanning);
            }
            catch (Exception ex)
            {
                var msgErrorTitle = WelcomeLauncherStrings.MainWelcomeForm_DefaultFoldersErrorTitle;
                notifier.ShowError(msgErrorTitle, ex, WelcomeLauncherStrings.MainWelcomeForm_DefaultFoldersErrorMsg);
                return;
            }

            // The run object is disposed before the message, so redactFolderJob is null again
            // after any early exit below.
            if (!redactFolderJob.FolderExists)
            {
                DeleteRedactFolderJob();

                string msgError2 = string.Format(WelcomeLauncherStrings.MainWelcomeForm_DefaultFoldersNoneErrorMsg, Environment.NewLine, inputFolderPath);
                var msgTitle2 = WelcomeLauncherStrings.MainWelcomeForm_DefaultFoldersNoneErrorTitle;
                notifier.ShowInfo(msgTitle2, msgError2);
                return;
            }

            // An existing but empty input folder ends the run here with an information message.
            if (redactFolderJob.RemainingFileCount == 0)
            {
                DeleteRedactFolderJob();

                string msgError3 = string.Format(WelcomeLauncherStrings.MainWelcomeForm_DefaultFoldersNoFilesErrorMsg, inputFolderPath);
                var msgTitle3 = WelcomeLauncherStrings.MainWelcomeForm_DefaultFoldersNoneErrorTitle;
                notifier.ShowInfo(msgTitle3, msgError3);
                return;
            }

            RedactNextFileFromFolder();
        }

        /// <summary>
        /// Picks the processing method for the file and starts a job; the wait cursor is reset in
        /// finally, even when starting throws.
        /// </summary>
        private int RedactFile(string filePath, bool useDefaultFolders, string password)
        {
            Cursor = Cursors.WaitCursor;
            try
            {
                var method = RapidRedact.Document.GetProcessingMethod(filePath, trapeze);
                return StartFileJob(filePath, method, useDefaultFolders, password);
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Document and InPlace methods share one document-manager call; Print goes through the
        /// printer path and checks printing started; any other method throws with its name.
        /// </summary>
        private int StartFileJob(string filePath, ProcessingMethod method, bool useDefaultFolders, string password)
        {
            int jobId;
            var optionalRedactionTarget = (string) null;
            Log.Verbose($"Starting job of type ({method}) to redact file {filePath}");
            switch (method)
            {
                case ProcessingMethod.Document:
                case ProcessingMethod.InPlace:
                    jobId = DocumentManager.RedactFile(this, DestTypes.Default, filePath, useDefaultFolders, password,
                        false, false, optionalRedactionTarget);
                    Log.Info($"Started job No. {jobId} successfully");
                    break;
                case ProcessingMethod.Print:
                    jobId = DocumentManager.RedactFileFromPrinter(this, DestTypes.Default, filePath, useDefaultFolders, optionalRedactionTarget, false);
                    CheckPrintingStarted(filePath, jobId);
                    break;
                default:
                    throw new Exception(string.Format(WelcomeLauncherStrings.MainWelcomeForm_ProcessingMethodError, method));
            }

            return jobId;
        }

        /// <summary>
        /// Record counterpart of RedactFile: it uses the same method choice but passes the record's
        /// origin along with the local file.
        /// </summary>
        private int RedactRecord(string origin, string filePath)
        {
            Cursor = Cursors.WaitCursor;
            try
            {
                int jobId;
                var method = RapidRedact.Document.GetProcessingMethod(filePath, trapeze);
                Log.Verbose($"Starting job of type ({method}) to redact record {origin}");
                switch (method)
                {
                    case ProcessingMethod.Document:
                    case ProcessingMethod.InPlace:
                        jobId = DocumentManager.RedactRecord(this, DestTypes.Default, origin, filePath, true);
                        Log.Info($"Started job No. {jobId} successfully");
                        break;
                    case ProcessingMethod.Print:
                        jobId = DocumentManager.RedactRecordFromPrinter(this, DestTypes.Default, origin, filePath, true);
                        CheckPrintingStarted(filePath, jobId);
                        break;
                    default:
                        throw new Exception(string.Format(WelcomeLauncherStrings.MainWelcomeForm_ProcessingMethodError, method));
                }
                return jobId;
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Tries to print the file; on failure it tells the user, opens the file normally, cancels
        /// the printer job and, during a folder run, skips the file and moves on.
        /// </summary>
        private bool CheckPrintingStarted(string filePath, int jobID)
        {
            if (!RapidRedactPrinter.TryPrint(filePath))
            {
                var msgErrorMessage = string.Format(WelcomeLauncherStrings.MainWelcomeForm_PrintErrorMsg, Environment.NewLine, Path.GetFileName(filePath));
                notifier.ShowMessage(WelcomeLauncherStrings.MainWelcomeForm_PrintErrorTitle, msgErrorMessage);

                ProcessLauncher.Show(filePath, ProcessWindowStyle.Normal);
                DocumentManager.CancelPrinterJob(jobID);

                // The file is skipped only when it belongs to the active folder run; single-file
                // print failures just end here.
                if (redactFolderJob != null && redactFolderJob.IncludesFile(filePath))
                {
                    RedactFolderJobError(filePath);
                }
                return false;
            }

            Log.Info($"Started job No. {jobID} successfully");
            return true;
        }

        /// <summary>
        /// Stores a job under its id; an existing entry with that id is dropped first so the new
        /// job replaces it.
        /// </summary>
        private void Add(LauncherJob newJob)
        {
            int jobID = newJob.ID;

            if (CurrentJobsByID.ContainsKey(jobID))
            {
                var previousJob = CurrentJobsByID[jobID];
                Log.Info($"Duplicate ID, discarding job \"{previousJob}\"; probable Document Manager re-start");
                CurrentJobsByID.Remove(jobID);
            }

            CurrentJobsByID.Add(jobID, newJob);
        }

        /// <summary>
        /// Sets the project's search targets and template, then starts the item by source type,
        /// returning the job id or -1.
        /// </summary>
        async Task<int> RedactProjectItem(ProjectItem item)
        {
            var targets = item.Project.GetRedactionTargets();
            var template = item.Project.GetRedactionTemplate();
            // The sticky targets and template are set before the job starts, so they are in place
            // when the document opens.
            SearchTargetsHelper.SetStickySearchTargets(targets);
            SearchTargetsHelper.SetStickyTemplate(template);

            switch (item.Source)
            {
                case ProjectSourceType.FileSystem:
                    try
                    {
                        int jobId = RedactFile(item.FilePath, false, null);
                        var job = LauncherJob.MakeFileJob(jobId, item.FilePath);
                        Add(job);
                        return jobId;
                    }
                    catch (Exception ex)
                    {
                        if (RedactExceptionExpected(ex, item.FilePath))
                        {
                            return -1;
                        }
                        // Errors other than file-in-use are logged and the method falls through to
                        // return -1.
                        Log.Error(ex, $"Failed to redact file in {nameof(ProjectView_ItemActivated)}");
                    }
                    break;

                case ProjectSourceType.Ecm:
                    {
                        // Uses the project's own ECM config, saved to the config file before the
                        // document is fetched.
                        EcmHelper.DocumentConfig = item.Project.EcmIntegrationConfig;
                        EcmHelper.SaveConfig(EcmHelper.DocumentConfig, EcmHelper.DocumentConfigFilePath);
                        var documentId = item.EcmDocument.Id;
                        // if it is still in progress look for a working file
                        switch (item.Status)
                        {
                            // Items still being worked on open their linked working file when one
                            // exists, instead of the original document.
                            case ProjectItemStatus.Reworking:
                            case ProjectItemStatus.Redacting:
                            case ProjectItemStatus.Working:
                                var ipDocument = await EcmHelper.GetLinkedWorkingFile(item.EcmDocument.Id);
                                if (ipDocument != null)
                                {
                                    documentId = ipDocument.Id;
                                }
                                break;
                        }
                        return await HandleEcmDocument(documentId);
                    }

                case ProjectSourceType.ContentManager:
                    {
                        ContentManagerHelper.DocumentConfig = item.Project.ContentManagerConfig;
                        ContentManagerHelper.SaveConfig(ContentManagerHelper.DocumentConfig, ContentManagerHelper.DocumentConfigFilePath);

                        string cmRecordId = item.ContentManagerItem.Uri;
                        // The item's Uri must parse as a 64-bit number or Convert.ToInt64 throws;
                        // a result of -1 means no related working record, so the original record
                        // is used.
                        var related = ContentManagerHelper.GetRelatedRecord(Convert.ToInt64(cmRecordId), ContentManagerHelper.WorkingRecordTypeUri);
                        if (related != -1L)
                        {
                            cmRecordId = related.ToString();
                        }
                        return HandleContentManagerDocument(cmRecordId);
                    }

                default:
                    Log.Error($"Unsupported folder source '{item.Source}'");
                    break;
            }

            return -1;
        }

        /// <summary>
        /// Starts at most one document per call, choosing in this order: an in-progress item, then
        /// a queued item, then the next high-volume document.
        /// </summary>
        async Task RedactNextInQueue()
        {
            // give priority to re-opening any documents that are already in progress
            if (_inProgressItemQueue.Any())
            {
                var current = _inProgressItemQueue.First();
                // The entry is removed before the await, so a call that comes in during the fetch
                // cannot pick the same item.
                _inProgressItemQueue.Remove(current.Key);
                var documentId = current.Key;
                // In-progress items are treated as ECM document ids, so the linked working file is
                // looked up first, as in RedactProjectItem.
                var ipDocument = await EcmHelper.GetLinkedWorkingFile(documentId);
                if (ipDocument != null)
                {
                    documentId = ipDocument.Id;
                }
                await HandleEcmDocument(documentId);
                return;
            }
            if (_queue.Any())
            {
                // First takes whichever entry the dictionary enumerates first.
                var current = _queue.First();
                _queue.Remove(current.Key);

                Settings.TrySetForegroundWindowOnJobComplete = true;

                await RedactProjectItem(current.Value);
                return;
            }

            // With QuickStartNextDocument on, the next high-volume document is started by
            // StartNextDocumentHandler instead, so it is not started twice.
            if (Settings.QuickStartNextDocument)
            {
                return;
            }
            if (_currentProject != null && _currentProject.IsHighVolume)
            {
                await RedactNext(_currentProject);
            }
        }

        /// <summary>
        /// Sets the project's search targets and template, then opens the next ECM document in the
        /// project; a null id means there is nothing left and nothing starts.
        /// </summary>
        async Task RedactNext(Project project)
        {
            using (new LogTimer($"{nameof(MainWelcomeForm)}-{nameof(RedactNext)}"))
            {
                var targets = project.GetRedactionTargets();
                var template = project.GetRedactionTemplate();
                SearchTargetsHelper.SetStickySearchTargets(targets);
                SearchTargetsHelper.SetStickyTemplate(template);

                // Only ECM projects have a next-document source; others throw, and the callers
                // show that message to the user.
                if (project.Source != ProjectSourceType.Ecm)
                {
                    throw new NotImplementedException("Currently only Quillon ECM projects are supported");
                }

                EcmHelper.DocumentConfig = project.EcmIntegrationConfig;
                EcmHelper.SaveConfig(EcmHelper.DocumentConfig, EcmHelper.DocumentConfigFilePath);
                var documentId = await EcmHelper.GetNextProjectDocumentId(project);
                if (documentId == null) return;
                await HandleEcmDocument(documentId);
            }
        }

        /// <summary>
        /// Optionally deletes the redacted input file, marks it done and starts the next file, or
        /// reports and ends the run when none remain.
        /// </summary>
        void RedactFolderJobSucceeded(LauncherJob job)
        {
            if (Settings.DefaultFoldersDeleteInputFiles)
            {
                try
                {
                    File.Delete(job.FilePath);
                }
                catch (Exception ex)
                {
                    
                    // One retry after a one-second pause; if that also fails, the file is marked
                    // as not deleted so the final summary counts it.
                    Log.Error(ex, $"Failed to delete '{job.FilePath}' - waiting before trying again...");
                    System.Threading.Thread.Sleep(1000);
                    try
                    {
                        File.Delete(job.FilePath);
                    }
                    catch (Exception ex1)
                    {
                        Log.Error(ex1, "Second attempt to delete file failed");
                        redactFolderJob.MarkFileDeleteFailed(job.FilePath);
                    }
                    
                }
            }

            // Marked redacted whether or not the delete succeeded.
            redactFolderJob.MarkFileRedacted(job.FilePath);

            if (redactFolderJob.RemainingFileCount > 0)
            {
                RedactNextFileFromFolder();
            }
            else
            {
                NotifyRedactFolderComplete();
                DeleteRedactFolderJob();
            }
        }

        void RedactFolderJobCancelled(LauncherJob job)
        {
            NotifyRedactFolderCancelled();
            DeleteRedactFolderJob();
        }

        /// <summary>
        /// Marks the file skipped and continues the run, the same way as a success but without
        /// deleting anything.
        /// </summary>
        void RedactFolderJobError(string filePath)
        {
            redactFolderJob.MarkFileSkipped(filePath);

            if (redactFolderJob.RemainingFileCount > 0)
            {
                RedactNextFileFromFolder();
            }
            else
            {
                NotifyRedactFolderComplete();
                DeleteRedactFolderJob();
            }
        }

        /// <summary>
        /// Summarises the finished run; the remaining count is passed as 0 because no files are
        /// left.
        /// </summary>
        void NotifyRedactFolderComplete()
        {
            string files = GetFileCountsText(redactFolderJob.RedactedFileCount,
                redactFolderJob.SkippedFileCount, 0, redactFolderJob.NotDeletedFileCount);

            string msgText = string.Format(WelcomeLauncherStrings.MainWelcomeForm_DefaultCompleteMsg, Environment.NewLine, files);
            string msgTitle = WelcomeLauncherStrings.MainWelcomeForm_DefaultCompleteTitle;
            notifier.ShowInfo(msgTitle, msgText);
        }

        void NotifyRedactFolderCancelled()
        {
            string files = GetFileCountsText(redactFolderJob.RedactedFileCount, redactFolderJob.SkippedFileCount, redactFolderJob.RemainingFileCount,
                redactFolderJob.NotDeletedFileCount);

            string msgText = string.Format(WelcomeLauncherStrings.MainWelcomeForm_DefaultCancelledMsg, Environment.NewLine, files);
            string msgTitle = WelcomeLauncherStrings.MainWelcomeForm_DefaultCancelledTitle;
            notifier.ShowInfo(msgTitle, msgText);
        }

        void NotifyRedactFolderAborted()
        {
            string files = GetFileCountsText(redactFolderJob.RedactedFileCount, redactFolderJob.SkippedFileCount, redactFolderJob.RemainingFileCount,
                redactFolderJob.NotDeletedFileCount);

            string msgText = string.Format(WelcomeLauncherStrings.MainWelcomeForm_DefaultFailedMsg, Environment.NewLine, files);
            string msgTitle = WelcomeLauncherStrings.MainWelcomeForm_DefaultFailedTitle;
            notifier.ShowWarning(msgTitle, msgText);
        }

        /// <summary>
        /// Builds the summary lines in the order redacted, not deleted, skipped, remaining,
        /// omitting zero counts. Example: 3, 1 skipped, 0 remaining, 0 not deleted gives the "many"
        /// redacted line with 3, then the single-skip line.
        /// </summary>
        string GetFileCountsText(int redactedFileCount, int skippedFileCount, int remainingFileCount, int notDeletedFileCount)
        {
            var files = new StringBuilder();
            if (redactedFileCount != 0)
            {
                if (redactedFileCount == 1)
                {
                    files.AppendFormat(WelcomeLauncherStrings.MainWelcomeForm_FileCounts1, Environment.NewLine);
                }
                else
                {
                    files.AppendFormat(WelcomeLauncherStrings.MainWelcomeForm_FileCountsMany, Environment.NewLine, redactedFileCount);
                }
            }

            if (notDeletedFileCount != 0)
            {
                if (notDeletedFileCount == 1)
                {
                    files.AppendFormat(WelcomeLauncherStrings.MainWelcomeForm_FileNotDeleted1, Environment.NewLine);
                }
                else
                {
                    files.AppendFormat(WelcomeLauncherStrings.MainWelcomeForm_FileNotDeletedMany, Environment.NewLine, notDeletedFileCount);
                }
            }

            if (skippedFileCount != 0)
            {
                if (skippedFileCount == 1)
                {
                    files.AppendFormat(WelcomeLauncherStrings.MainWelcomeForm_FileSkip1, Environment.NewLine);
                }
                else
                {
                    files.AppendFormat(WelcomeLauncherStrings.MainWelcomeForm_FileSkipMany, Environment.NewLine, skippedFileCount);
                }
            }

            if (remainingFileCount != 0)
            {
                if (remainingFileCount == 1)
                {
                    files.AppendFormat(WelcomeLauncherStrings.MainWelcomeForm_FileNotRedacted1, Environment.NewLine);
                }
                else
                {
                    files.AppendFormat(WelcomeLauncherStrings.MainWelcomeForm_FileNotRedactedMany, Environment.NewLine, remainingFileCount);
                }
            }

            return files.ToString();
        }

        /// <summary>
        /// Callers must check redactFolderJob is non-null first; after this it is null, which is
        /// how PrintAbort and CheckPrintingStarted tell that no run is active.
        /// </summary>
        void DeleteRedactFolderJob()
        {
            redactFolderJob.Dispose();
            redactFolderJob = null;
        }

        /// <summary>
        /// Default-folder jobs continue the folder run; other jobs either reopen the file dialog or
        /// start the next queued project document, depending on ShowOpenDialogAfterRedaction.
        /// </summary>
        async Task JobSucceeded(LauncherJob job)
        {
            if (job.IsDefaultFoldersJob)
            {
                RedactFolderJobSucceeded(job);
            }
            else
            {
                if (Settings.ShowOpenDialogAfterRedaction)
                {
                    SelectFileAndRedact();
                }
                else
                {
                    await RedactNextInQueue();
                }
            }
        }

        /// <summary>
        /// Only a default-folder cancel needs action: it ends the whole run with a summary.
        /// </summary>
        void JobCancelled(LauncherJob job)
        {
            if (job.IsDefaultFoldersJob)
            {
                RedactFolderJobCancelled(job);
            }
        }

        /// <summary>
        /// Every failure is reported with the job and the result; a default-folder failure then
        /// skips that file and continues the run.
        /// </summary>
        void JobFailed(LauncherJob job, JobResult result)
        {
            string title = WelcomeLauncherStrings.MainWelcomeForm_NotRedactedDocTitle;
            string msg = string.Format(WelcomeLauncherStrings.MainWelcomeForm_NotRedactedDocMsg, Environment.NewLine, job, result);
            notifier.ShowError(title, msg);

            if (job.IsDefaultFoldersJob)
            {
                RedactFolderJobError(job.FilePath);
            }
        }

        /// <summary>
        /// Routes a finished job by its result; the entry is removed first, so a second report for
        /// the same id takes the unknown-id path.
        /// </summary>
        private async Task JobCompleted(int jobID, JobResult result)
        {
            // Ids not in CurrentJobsByID were not started through Add; a success still advances
            // the project queue, and a password request for them is only logged.
            if (!CurrentJobsByID.ContainsKey(jobID))
            {
                switch (result)
                {
                    case JobResult.Succeeded:
                        await RedactNextInQueue();
                        break;

                    case JobResult.WaitingForPassword:
                        Log.Error("Currently don't support password required scenario");
                        break;
                }
                return;
            }

            var job = CurrentJobsByID[jobID];
            CurrentJobsByID.Remove(jobID);

            switch (result)
            {
                case JobResult.Succeeded:
                    await JobSucceeded(job);
                    return;

                case JobResult.WasCancelled:
                    JobCancelled(job);
                    break;

                case JobResult.WaitingForPassword:
                    GetPasswordAndRetryFile(job);
                    break;

                default:
                    JobFailed(job, result);
                    break;
            }
        }

        /// <summary>
        /// A print abort ends any active folder run with a warning summary; otherwise the user is
        /// told to try again.
        /// </summary>
        void PrintAbort()
        {
            if (redactFolderJob != null)
            {
                NotifyRedactFolderAborted();
                DeleteRedactFolderJob();
                return;
            }

            var msg = string.Format(WelcomeLauncherStrings.MainWelcomeForm_PrinterErrorTryAgain, Environment.NewLine);
            notifier.ShowWarning(WelcomeLauncherStrings.MainWelcomeForm_NotRedactedDocTitle, msg);
        }

        void ShutDownHandler(bool force)
        {
            // in all cases - close
            Close();
        }

        /// <summary>
        /// Wraps the single source value in a list and sends it down the same path as a drop of
        /// that source type; errors are logged.
        /// </summary>
        private async Task RedactProjectHandler(ProjectSourceType sourceType, string sourceData)
        {
            try
            {
                Log.Verbose(nameof(RedactProjectHandler));
                switch (sourceType)
                {
                    case ProjectSourceType.FileSystem:
                        var itemList = new List<string>() { sourceData };
                        HandleFileSystemItem(itemList);
                        return;

                    case ProjectSourceType.Ecm:
                        var ecmIds = new List<string>() { sourceData };
                        if (Feature.RedactProjects.Licensed)
                        {
                            await HandleEcmDropProjectsEnabled(ecmIds);
                            return;
                        }
                        await HandleEcmDropProjectsDisabled(ecmIds);
                        return;

                    case ProjectSourceType.ContentManager:
                        var cmIds = new List<string>() { sourceData };
                        HandleCMItem(cmIds);
                        return;

                    default:
                        Log.Error($"Unsupported project source type '{sourceType}'");
                        return;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Error during RedactProjectHandler");
            }
        }

        /// <summary>
        /// Fetches the next high-volume document only when QuickStartNextDocument is on and the
        /// current project is high-volume; errors are shown to the user.
        /// </summary>
        private async Task StartNextDocumentHandler(int jobId)
        {
            if (!Settings.QuickStartNextDocument)
            {
                return;
            }

            Log.Verbose($"{nameof(StartNextDocumentHandler)}: {jobId}");

            try
            {
                if (_currentProject != null && _currentProject.IsHighVolume)
                {
                    await RedactNext(_currentProject);
                }
            }
            catch (Exception ex)
            {
                notifier.ShowError(WelcomeLauncherStrings.MainWelcomeForm_UnableToGetNextDocumentTitle, ex.Message);
            }
        }

        /// <summary>
        /// True while the job id is still held in CurrentJobsByID, that is, started here and not
        /// yet completed.
        /// </summary>
        bool IsFromThisLauncher(int jobID)
        {
            return CurrentJobsByID.ContainsKey(jobID);
        }

        #endregion

        #endregion
    }
}
