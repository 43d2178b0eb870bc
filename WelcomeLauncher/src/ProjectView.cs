/*
 * A WinForms user control that shows one redaction project: a title bar with a redact button and a
 * three-dot menu, a row of count tiles for high-volume projects, and a details list of the
 * project's items. The constructor builds every child control, and Load sets fonts, runs the pixel
 * layout in RefreshView and, for ECM or ContentManager sources, starts a five-second timer that
 * re-reads the stored project. List rows are tracked in two dictionaries keyed by item id, so
 * status filters can move rows out of and back into the list without rebuilding them. The redact
 * button and item activation raise events carrying the chosen items, and the menu edits redaction
 * targets, exports a processed summary or forces a refresh.
 */
using OCL_Logging;
using OCL_Persist;
using OCL_UI;
using OCL_Trapeze;
using RapidRedact;
using RapidRedactSharedUI;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Threading.Tasks;
using System.Windows.Forms;
using WelcomeLauncher.Events;

namespace WelcomeLauncher
{
    /// <summary>
    /// Two display modes run through the whole class: when Project.IsHighVolume is true the list
    /// shows in-progress items plus summary tiles, otherwise it shows every project item filtered
    /// by the status toggles.
    /// </summary>
    public class ProjectView : UserControl, IOdlView
    {
        #region Private Fields

        private Panel _titlePanel;
        private Label _title;
        private OCL_UI.OdlButton _redactButton;
        private OCL_UI.OdlButton _threeDotButton;
        private ContextMenuStrip _threeDotMenu;
        private ToolStripMenuItem _showUnredactedMenuItem;
        private ToolStripMenuItem _showBeingRedactedMenuItem;
        private ToolStripMenuItem _showRedactedMenuItem;
        private ToolStripMenuItem _showUnsupportedMenuItem;
        private Panel _titleSepPanel;
        private Panel _summaryPanel;
        private ProjectViewSummaryTile _totalTile;
        private ProjectViewSummaryTile _unprocessedTile;
        private ProjectViewSummaryTile _inProgressTile;
        private ProjectViewSummaryTile _processedTile;
        private Panel _listTitlePanel;
        private Label _listTitle;
        private OCL_UI.OdlListView _listView;

        /// <summary>
        /// Passed to the redaction-targets dialog and its invoker so they can report messages
        /// against this control.
        /// </summary>
        private readonly MessageBoxNotifier _notifier;
        /// <summary>
        /// Created in the constructor but only enabled in ProjectView_Load for ECM and
        /// ContentManager projects, so other sources never poll.
        /// </summary>
        private readonly Timer _timer;
        /// <summary>
        /// Set for the whole of an async tick so a tick that fires while the previous refresh is
        /// still awaiting returns at once instead of overlapping it.
        /// </summary>
        private bool _timerTickStillRunning;
        /// <summary>
        /// Each StickyBool supplies the initial Checked state of its menu toggle and receives the
        /// new state when that toggle is clicked; the filter itself reads the menu items, not these
        /// fields.
        /// </summary>
        private StickyBool _showUnredacted = new StickyBool("Show Unredacted", true);
        private StickyBool _showBeingRedacted = new StickyBool("Show Being Redacted", true);
        private StickyBool _showRedacted = new StickyBool("Show Redacted", true);
        private StickyBool _showUnsupported = new StickyBool("Show Unsupported", true);
        /// <summary>
        /// Rows currently in _listView, keyed by item id; together with _hiddenProjectItems it
        /// should hold each id at most once, since both dictionaries are probed when looking a row
        /// up.
        /// </summary>
        private readonly Dictionary<string, ListViewItem> _visibleProjectItems = new Dictionary<string, ListViewItem>();
        /// <summary>
        /// Rows kept out of _listView because their status is filtered off; they stay alive here so
        /// they can be re-added without being rebuilt.
        /// </summary>
        private readonly Dictionary<string, ListViewItem> _hiddenProjectItems = new Dictionary<string, ListViewItem>();

        /// <summary>
        /// The ampersand makes R the keyboard mnemonic in each button caption.
        /// </summary>
        private const string _redactAllButtonText = "&Redact All";
        private const string _redactSelectedButtonText = "&Redact Selected";
        private const string _startRedactingButtonText = "Start &Redacting";

        /// <summary>
        /// -1 means no ContentManager version has been seen yet; the first refresh only records a
        /// baseline here.
        /// </summary>
        private int _localVersion = -1;
        /// <summary>
        /// Created only for ECM projects; it is drained for redaction notifications only when the
        /// project has no save location.
        /// </summary>
        private CompletionMonitor _projectMonitor;
        /// <summary>
        /// Pixel margin used throughout the layout code, both around controls and inside panels.
        /// </summary>
        private readonly int _offset = 10;

        private IContainer components;

        #endregion

        /// <summary>
        /// Project must be assigned before InitThreeDotMenu and InitView because both branch on its
        /// mode and source, and the menu must exist before InitView since adding items reads the
        /// toggles' Checked states.
        /// </summary>
        public ProjectView(Project project)
        {
            InitializeComponent();
            Project = project;
            InitThreeDotMenu();
            InitView();

            _notifier = new MessageBoxNotifier(this);
            // 5000 ms between refresh attempts; Timer_Tick also skips ticks while the parent form
            // lacks focus.
            _timer = new Timer { Interval = 5000 };
            _timer.Tick += Timer_Tick;
        }

        /// <summary>
        /// Replaced wholesale by refreshes and by the ECM save path, so other code should read it
        /// afresh rather than hold on to an old reference.
        /// </summary>
        public Project Project { get; private set; }

        public event Events.ProjectStartRedactingHandler ProjectStartRedacting;
        public event Events.ProjectItemActivatedHandler ProjectItemActivated;

        #region Public Methods

        /// <summary>
        /// Lays every child out from the current size. Example for Width 800: controlWidth is 780,
        /// the title panel sits at (10,10) sized 780x50, the three-dot button at x 746, y 13, the
        /// redact button at x 616, and the title label at y 15 is 596 wide; without the summary
        /// section the list starts at y 60 and fills down to 10 pixels above the bottom.
        /// </summary>
        public void RefreshView()
        {
            try
            {
                Log.Verbose("ProjectView-RefreshView");

                // The control is hidden and the parent shows a wait cursor while sizes change; the
                // finally block always reverses both, even when layout throws.
                if (Parent != null) Parent.Cursor = Cursors.WaitCursor;
                Hide();

                // The control fills its scrollable parent, minus the scrollbar width when a
                // vertical bar is showing, so that content does not sit under the bar.
                if (Parent != null && Parent is ScrollableControl)
                {
                    if ((Parent as ScrollableControl).VerticalScroll.Visible)
                        Width = Parent.Width - SystemInformation.VerticalScrollBarWidth;
                    else
                        Width = Parent.Width;

                    Height = Parent.Height;
                }

                var controlWidth = Width - _offset * 2;
                var titlePanelHeight = 50;

                _titlePanel.Location = new Point(_offset, _offset);
                _titlePanel.Size = new Size(controlWidth, titlePanelHeight);

                var buttonHeight = 24;
                var buttonWidth = 24;
                // Buttons are placed from the right edge inward: the three-dot button first, then
                // the redact button one margin to its left.
                var buttonX = _titlePanel.Width - _offset - buttonWidth;
                var centerY = (_titlePanel.Height / 2) - (buttonHeight / 2);

                _threeDotButton.Location = new Point(buttonX, centerY);
                _threeDotButton.Size = new Size(buttonWidth, buttonHeight);

                buttonWidth = 120;
                buttonX = _threeDotButton.Location.X - _offset - buttonWidth;
                _redactButton.Location = new Point(buttonX, centerY);
                _redactButton.Size = new Size(buttonWidth, buttonHeight);

                var labelHeight = 20;
                centerY = (_titlePanel.Height / 2) - (labelHeight / 2);
                _title.Location = new Point(_offset, centerY);
                // The title label stops one margin short of the redact button so long titles do
                // not run under it.
                _title.Size = new Size(_redactButton.Location.X - (_offset * 2), labelHeight);

                var nextY = _titlePanel.Location.Y + _titlePanel.Height;
                // Only high-volume projects create the separator, summary panel and list title, so
                // these fields are null otherwise and must not be touched outside this check.
                if (Project.IsHighVolume)
                {
                    // The one-pixel separator overlaps the title panel's last row, and
                    // BringToFront keeps it drawn above that panel.
                    _titleSepPanel.Location = new Point(_offset, nextY - 1);
                    _titleSepPanel.Size = new Size(controlWidth, 1);
                    _titleSepPanel.BringToFront();

                    RefreshProjectSummaryView(controlWidth, nextY);

                    // The list title is placed one margin below the summary panel, whose height
                    // RefreshProjectSummaryView has just set.
                    nextY = _summaryPanel.Location.Y + _summaryPanel.Height + _offset;
                    _listTitlePanel.Location = new Point(_offset, nextY);
                    _listTitlePanel.Size = new Size(controlWidth, titlePanelHeight);
                    centerY = (_listTitlePanel.Height / 2) - (labelHeight / 2);
                    _listTitle.Location = new Point(_offset, centerY);
                    _listTitle.Size = new Size(_listTitlePanel.Width - (_offset * 2), labelHeight);

                    nextY = _listTitlePanel.Location.Y + _listTitlePanel.Height;
                }

                _listView.Location = new Point(_offset, nextY);
                // The list height takes whatever is left below nextY, keeping a bottom margin
                // equal to _offset.
                _listView.Size = new Size(controlWidth, Height - _offset - nextY);
            }
            catch (Exception e)
            {
                Log.Error(e, "Error during RefreshView");
            }
            finally
            {
                Show();
                if (Parent != null) Parent.Cursor = Cursors.Default;
            }
        }

        #endregion

        #region Protected Methods

        /// <summary>
        /// Stops the timer first so no tick can start a refresh against a disposed control, then
        /// disposes the ECM completion monitor when one was created.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                _timer.Stop();
                if (components != null)
                {
                    components.Dispose();
                }

                if (_projectMonitor != null)
                {
                    _projectMonitor.Dispose();
                }
            }

            base.Dispose(disposing);
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// The only wiring done here is the Load handler, which performs the size-dependent setup
        /// once the control is sited.
        /// </summary>
        private void InitializeComponent()
        {
            SuspendLayout();
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            Name = "ProjectsView";
            Load += ProjectView_Load;
            ResumeLayout(false);
        }

        /// <summary>
        /// Builds the title bar, the optional summary section and the list, then fills the list
        /// from Project; the redact button starts disabled as Redact All and is enabled once rows
        /// exist, except in high-volume mode where it is always enabled as Start Redacting.
        /// </summary>
        private void InitView()
        {
            Log.Verbose("ProjectView-InitView");
            Margin = new Padding(0);

            _titlePanel = new Panel { BackColor = Theme.Current.FieldBGC };
            Controls.Add(_titlePanel);

            var imageList1 = new ImageList { ColorDepth = ColorDepth.Depth32Bit, ImageSize = new Size(16, 16) };
            // Picks the dots icon that suits the current theme; the button only uses the image at
            // index 0.
            var image = Settings.LightTheme ? SharedResources.three_dots_16_2 : SharedResources.three_dots_16;
            imageList1.Images.Add(image, Color.Transparent);
            imageList1.Images.Add(image, Color.Transparent);

            _threeDotButton = new OCL_UI.OdlButton
            {
                OdlButtonGroup = OdlButtonGroup.Secondary,
                ImageList = imageList1,
                ImageIndex = 0,
                Name = "threeDotButton"
            };
            _threeDotButton.Click += ThreeDotButton_Click;
            _titlePanel.Controls.Add(_threeDotButton);

            _redactButton = new OCL_UI.OdlButton
            {
                OdlButtonGroup = OdlButtonGroup.Primary,
                Name = "redactButton",
                Text = _redactAllButtonText,
                Enabled = false
            };
            _redactButton.Click += RedactButton_Click;
            _titlePanel.Controls.Add(_redactButton);

            if (Project.IsHighVolume)
            {
                _redactButton.Text = _startRedactingButtonText;
                _redactButton.Enabled = true;
            }

            _title = new Label { Text = Project.Title, ForeColor = Theme.Current.LabelTC };
            _titlePanel.Controls.Add(_title);

            if (Project.IsHighVolume)
            {
                _titleSepPanel = new Panel { BackColor = Theme.Current.Layer1BGC };
                Controls.Add(_titleSepPanel);

                InitProjectSummary();
            }

            CreateListView();
            // Populates rows immediately so the list is complete before the first layout.
            AddOrUpdateProjectItems(Project);

            // Only ECM projects get a completion monitor; CheckForProjectItemStatusNotifications
            // returns false without one.
            if (Project.Source == ProjectSourceType.ECM && _projectMonitor == null)
            {
                _projectMonitor = new CompletionMonitor();
            }
        }

        /// <summary>
        /// Creates the four count tiles and fills their values at once; their positions and sizes
        /// are set later in RefreshProjectSummaryView, called from RefreshView.
        /// </summary>
        private void InitProjectSummary()
        {
            _summaryPanel = new Panel { BackColor = Theme.Current.FieldBGC };
            Controls.Add(_summaryPanel);

            _totalTile = new ProjectViewSummaryTile { Heading = "Total" };
            _summaryPanel.Controls.Add(_totalTile);

            _unprocessedTile = new ProjectViewSummaryTile { Heading = "Unprocessed" };
            _summaryPanel.Controls.Add(_unprocessedTile);

            _inProgressTile = new ProjectViewSummaryTile { Heading = "In Progress" };
            _summaryPanel.Controls.Add(_inProgressTile);

            _processedTile = new ProjectViewSummaryTile { Heading = "Processed" };
            _summaryPanel.Controls.Add(_processedTile);

            RefreshProjectSummary();
        }

        /// <summary>
        /// Called from Load after InitView, so _title already exists; _listTitle exists only in
        /// high-volume mode, hence the null check. Both labels share one bold 11-point font.
        /// </summary>
        private void InitFonts()
        {
            var largerFont = new Font(Theme.Current.FontName, 11F, FontStyle.Bold);
            _title.Font = largerFont;

            if (_listTitle != null)
                _listTitle.Font = largerFont;
        }

        /// <summary>
        /// Menu contents depend on the project: every project gets Redaction Targets; high-volume
        /// projects add Export Processed Summary; other projects get the four status toggles; ECM
        /// projects also get Refresh Project. In high-volume mode the toggle fields stay null, so
        /// GetVisibleStatuses must not run for such projects. Failures are logged and leave a
        /// partly built menu.
        /// </summary>
        private void InitThreeDotMenu()
        {
            try
            {
                Log.Verbose("InitThreeDotMenu");
                _threeDotMenu = new ContextMenuStrip();
                ((ToolStripMenuItem)_threeDotMenu.Items.Add("Redaction Targets")).Click += RedactionTargetsMenuItem_Click;

                if (Project.IsHighVolume)
                {
                    ((ToolStripMenuItem)_threeDotMenu.Items.Add("Export Processed Summary")).Click += ExportProcessedSummaryMenuItem_Click;
                }
                else
                {
                    _threeDotMenu.Items.Add(new ToolStripSeparator());

                    _showUnredactedMenuItem = (ToolStripMenuItem)_threeDotMenu.Items.Add("Show Unredacted");
                    // Toggles start from their sticky values and are flipped by hand in their
                    // click handlers.
                    _showUnredactedMenuItem.Checked = _showUnredacted.Value;
                    _showUnredactedMenuItem.Click += ShowUnredactedMenuItem_Click;

                    _showBeingRedactedMenuItem = (ToolStripMenuItem)_threeDotMenu.Items.Add("Show Being Redacted");
                    _showBeingRedactedMenuItem.Checked = _showBeingRedacted.Value;
                    _showBeingRedactedMenuItem.Click += ShowBeingRedactedMenuItem_Click;

                    _showRedactedMenuItem = (ToolStripMenuItem)_threeDotMenu.Items.Add("Show Redacted");
                    _showRedactedMenuItem.Checked = _showRedacted.Value;
                    _showRedactedMenuItem.Click += ShowRedactedMenuItem_Click;

                    _showUnsupportedMenuItem = (ToolStripMenuItem)_threeDotMenu.Items.Add("Show Unsupported");
                    _showUnsupportedMenuItem.Checked = _showUnsupported.Value;
                    _showUnsupportedMenuItem.Click += ShowUnsupportedMenuItem_Click;

                    // The separator is added only when a Refresh Project item will follow it.
                    if (Project.Source == ProjectSourceType.ECM)
                    {
                        _threeDotMenu.Items.Add(new ToolStripSeparator());
                    }
                }

                if (Project.Source == ProjectSourceType.ECM)
                {
                    ((ToolStripMenuItem)_threeDotMenu.Items.Add("Refresh Project")).Click += RefreshProjectMenuItem_Click;
                }

                ThemeHelper.InitializeMenu(_threeDotMenu);
            }
            catch (Exception e)
            {
                Log.Error(e, "Error during InitThreeDotMenu");
            }
        }

        /// <summary>
        /// Width 0 hides a column, and -1 asks the WinForms list view to size the column to its
        /// longest entry.
        /// </summary>
        private void AddHeader(OdlListView list, string text, int width)
        {
            var header = new ColumnHeader
            {
                Name = $"header{text}",
                Text = text,
                Width = width,
            };
            
            list.Columns.Add(header);
        }

        /// <summary>
        /// Rebuilds a row from an array: the first value becomes the item text (first column) and
        /// the rest become subitems in order. Example: {"7", "a.pdf", "Redacted"} gives text "7"
        /// with subitems "a.pdf" and "Redacted". Throws ArgumentException when the array is empty.
        /// </summary>
        private void UpdateItem(ListViewItem item, params string[] itemParams)
        {
            if (itemParams.Length == 0)
                throw new ArgumentException("At least one item parameters must be specified");

            // Clearing first means a shorter array than before leaves no stale trailing columns.
            item.SubItems.Clear();
            item.Text = itemParams[0];

            for (int i = 1; i < itemParams.Length; ++i)
                item.SubItems.Add(itemParams[i]);
        }

        /// <summary>
        /// Creates the list and, for high-volume projects, its "In Progress" title panel; the
        /// initial bounds here are provisional and RefreshView replaces them.
        /// </summary>
        private void CreateListView()
        {
            if (Project.IsHighVolume)
            {
                _listTitlePanel = new Panel { BackColor = Theme.Current.FieldBGC };
                Controls.Add(_listTitlePanel);

                _listTitle = new Label { Text = "In Progress", ForeColor = Theme.Current.LabelTC };
                _listTitlePanel.Controls.Add(_listTitle);
            }

            _listView = new OdlListView
            {
                BorderStyle = BorderStyle.None,
                View = View.Details
            };
            _listView.SizeChanged += List_SizeChanged;
            _listView.ItemActivate += List_ItemActivate;
            _listView.ItemSelectionChanged += List_ItemSelectionChanged;

            AddListViewHeaders();

            _listView.Location = new Point(_offset, _offset);
            _listView.Size = new Size(Width - (_offset * 2), Height - (_offset * 2));
            Controls.Add(_listView);
        }

        /// <summary>
        /// Column order here must match the value order built by GetRowValues and
        /// GetInProgressItemRowValues. Any other source throws NotImplementedException, which is
        /// not caught on the constructor path.
        /// </summary>
        private void AddListViewHeaders()
        {
            switch (Project.Source)
            {
                case ProjectSourceType.DocumentManager:
                    // The DocumentManager ID column has width 0, matching the empty string
                    // GetRowValues puts there.
                    AddHeader(_listView, "ID", 0);
                    AddHeader(_listView, "Name", 400);
                    break;
                case ProjectSourceType.ECM:
                    AddEcmProjectHeaders();
                    break;
                case ProjectSourceType.ContentManager:
                    AddContentManagerHeaders();
                    break;
                default:
                    throw new NotImplementedException($"Unsupported project source '{Project.Source}'");
            }
        }

        /// <summary>
        /// Three ECM layouts: no save location gives ID, Name and Status; high-volume gives the
        /// five in-progress columns; otherwise the four common item columns follow ID and Name.
        /// </summary>
        private void AddEcmProjectHeaders()
        {
            AddHeader(_listView, "ID", 80);
            AddHeader(_listView, "Name", 400);
            if (Project.SaveLocation == null)
            {
                AddHeader(_listView, "Status", 200);
                return;
            }

            if(Project.IsHighVolume)
            {
                AddHeader(_listView, "Last Updated", 200);
                AddHeader(_listView, "Last Updated By", 200);
                AddHeader(_listView, "Has Working Copy", -1);
            }
            else
            {
                AddCommonProjectItemHeaders();
            }
        }

        private void AddContentManagerHeaders()
        {
            AddHeader(_listView, "Record Number", 120);
            AddHeader(_listView, "Title", 400);
            AddCommonProjectItemHeaders();
        }

        /// <summary>
        /// Matches the four values returned by GetCommonRowValues; the last column auto-sizes.
        /// </summary>
        private void AddCommonProjectItemHeaders()
        {
            AddHeader(_listView, "Status", 200);
            AddHeader(_listView, "Total Pages", 100);
            AddHeader(_listView, "Pages With Redactions", 160);
            AddHeader(_listView, "Total Redactions", -1);
        }

        /// <summary>
        /// High-volume: upserts every in-progress item, then removes any row whose id now appears
        /// in ProcessedItems from both dictionaries and the list. Otherwise: upserts every item and
        /// enables the redact button once the list holds a row. Errors are logged, not rethrown.
        /// </summary>
        private void AddOrUpdateProjectItems(Project project)
        {
            try
            {
                Log.Verbose("AddProjectItems");

                if (project.IsHighVolume)
                {
                    foreach (var item in project.InProgressItems.Values)
                    {
                        AddOrUpdateInProgressProjectItem(item);
                    }

                    // Keys are gathered first and removed afterwards because a Dictionary cannot
                    // be modified while it is being enumerated.
                    var toBeRemoved = new List<string>();
                    foreach (var pair in _visibleProjectItems)
                    {
                        if (project.ProcessedItems.ContainsKey(pair.Key))
                        {
                            _listView.Items.Remove(pair.Value);
                            toBeRemoved.Add(pair.Key);
                        }
                    }

                    foreach (var key in toBeRemoved)
                        _visibleProjectItems.Remove(key);

                    toBeRemoved.Clear();
                    foreach (var pair in _hiddenProjectItems)
                    {
                        if (project.ProcessedItems.ContainsKey(pair.Key))
                        {
                            _listView.Items.Remove(pair.Value);
                            toBeRemoved.Add(pair.Key);
                        }
                    }

                    foreach (var key in toBeRemoved)
                        _hiddenProjectItems.Remove(key);
                }
                else
                {
                    // A project without an item collection leaves the list and button untouched.
                    if (project.Items == null) return;

                    foreach (var item in project.Items.Values)
                    {
                        AddOrUpdateProjectItem(item);
                    }

                    if (_listView.Items.Count != 0)
                    {
                        _redactButton.Enabled = true;
                    }
                }
            }
            catch (Exception e)
            {
                Log.Error(e, "Error during AddProjectItems");
            }
        }
        
        /// <summary>
        /// Finds an existing row by id in either dictionary; a new row is always visible because
        /// high-volume mode has no status filter. An existing row gets the new item object as its
        /// Tag so activation hands out current data.
        /// </summary>
        private void AddOrUpdateInProgressProjectItem(InProgressProjectItem item)
        {
            ListViewItem lvItem = null;

            if (_visibleProjectItems.ContainsKey(item.Id))
            {
                lvItem = _visibleProjectItems[item.Id];
            }

            if (_hiddenProjectItems.ContainsKey(item.Id))
            {
                lvItem = _hiddenProjectItems[item.Id];
            }

            if (lvItem == null)
            { 
                lvItem = new ListViewItem
                {
                    Tag = item
                };
                _listView.Items.Add(lvItem);
                _visibleProjectItems.Add(item.Id, lvItem);
            }
            else
            {
                lvItem.Tag = item;
            }

            UpdateItem(lvItem, GetInProgressItemRowValues(item));
        }

        /// <summary>
        /// Finds or creates the row for an item, fills its columns, then lets
        /// UpdateVisibleProjectItem move it between the lists if the item's status no longer
        /// matches the current filter. A new row is placed directly in the visible or hidden
        /// dictionary according to its status.
        /// </summary>
        private void AddOrUpdateProjectItem(ProjectItem item)
        {
            var id = item.GetId();
            var visibleStatuses = GetVisibleStatuses();
            var visible = visibleStatuses.Contains(item.Status);

            ListViewItem lvItem = null;

            if (_visibleProjectItems.ContainsKey(id))
            {
                lvItem = _visibleProjectItems[id];
            }

            if (_hiddenProjectItems.ContainsKey(id))
            {
                lvItem = _hiddenProjectItems[id];
            }

            if (lvItem == null)
            {
                lvItem = new ListViewItem
                {
                    Tag = item
                };
                // The handler is attached only when the row is first created, when this item
                // object is seen for the first time.
                item.PropertyChanged += ProjectItem_PropertyChanged;

                if (visibleStatuses.Contains(item.Status))
                {
                    _listView.Items.Add(lvItem);
                    _visibleProjectItems.Add(id, lvItem);
                }
                else
                {
                    _hiddenProjectItems.Add(id, lvItem);
                }
            }
            else
            {
                lvItem.Tag = item;
            }

            UpdateItem(lvItem, GetRowValues(item));
            UpdateVisibleProjectItem(item, visibleStatuses);
        }

        /// <summary>
        /// Returns the status text and the three counts; a missing count becomes an empty cell.
        /// Example: TotalPages 12, PagesWithRedactions null, TotalRedactions 3 gives [status, "12",
        /// "", "3"].
        /// </summary>
        private List<string> GetCommonRowValues(ProjectItem item)
        {
            var rowValues = new List<string>
            {
                item.Status.GetDisplayText()
            };

            var totalPages = item.TotalPages.HasValue ? item.TotalPages.Value.ToString() : "";
            rowValues.Add(totalPages);

            var pagesRedacted = item.PagesWithRedactions.HasValue ? item.PagesWithRedactions.Value.ToString() : "";
            rowValues.Add(pagesRedacted);

            var totalRedactions = item.TotalRedactions.HasValue ? item.TotalRedactions.Value.ToString() : "";
            rowValues.Add(totalRedactions);

            return rowValues;
        }

        /// <summary>
        /// Builds the five high-volume ECM columns. UpdatedWhen is treated as UTC and shown in
        /// local time with the "g" short date and time pattern of the current culture; an absent
        /// time gives an empty cell, and HasWorkingCopy appears as True or False.
        /// </summary>
        private string[] GetInProgressItemRowValues(InProgressProjectItem item)
        {

            string updatedWhen = "";
            if(item.UpdatedWhen.HasValue)
            {
                var utcTime = item.UpdatedWhen.Value;
                var localTime = utcTime.ToLocalTime();
                updatedWhen = localTime.ToString("g");
            }

            var rowValues = new List<string>
            {
                item.Id,
                item.Name,
                updatedWhen,
                item.UpdatedBy,
                item.HasWorkingCopy.ToString()
            };
            return rowValues.ToArray();
        }

        /// <summary>
        /// Builds a row for the item's source. DocumentManager rows get an empty ID and the file
        /// name, e.g. "C:\docs\a.pdf" becomes "a.pdf". ECM rows join name and extension, so
        /// "report" and "pdf" give "report.pdf", and add the common columns only when the project's
        /// tag is a file or the project is unsaved. An unknown source gives a single cell holding
        /// the error text.
        /// </summary>
        private string[] GetRowValues(ProjectItem item)
        {
            var rowValues = new List<string>();

            switch (item.Source)
            {
                case ProjectSourceType.DocumentManager:
                    rowValues.Add("");
                    rowValues.Add(Path.GetFileName(item.FilePath));
                    break;

                case ProjectSourceType.ECM:
                    rowValues.Add(item.EcmDocument.Id);
                    rowValues.Add($"{item.EcmDocument.Name}.{item.EcmDocument.Extension}");

                    if (EcmHelper.IsFile(item.Project.Tag) || item.Project.SaveLocation == null)
                    {
                        rowValues.AddRange(GetCommonRowValues(item));
                    }
                    break;

                case ProjectSourceType.ContentManager:
                    rowValues.Add(item.ContentManagerItem.RecordNumber);
                    rowValues.Add(item.ContentManagerItem.Title);
                    rowValues.AddRange(GetCommonRowValues(item));
                    break;

                default:
                    Log.Error($"Unsupported project source type '{item.Source}'");
                    rowValues.Add($"Unsupported project source type '{item.Source}'");
                    break;
            }

            return rowValues.ToArray();
        }

        /// <summary>
        /// Reads the toggle menu items rather than the sticky fields; those items exist only for
        /// projects that are not high-volume.
        /// </summary>
        private List<ProjectItemStatus> GetVisibleStatuses()
        {
            var visibleStatuses = new List<ProjectItemStatus>();
            if (_showBeingRedactedMenuItem.Checked) visibleStatuses.Add(ProjectItemStatus.BeingRedacted);
            if (_showRedactedMenuItem.Checked) visibleStatuses.Add(ProjectItemStatus.Redacted);
            if (_showUnredactedMenuItem.Checked) visibleStatuses.Add(ProjectItemStatus.Unredacted);
            if (_showUnsupportedMenuItem.Checked) visibleStatuses.Add(ProjectItemStatus.Unsupported);

            return visibleStatuses;
        }

        /// <summary>
        /// ECM refreshes are awaited; ContentManager refreshes run synchronously and their result
        /// is discarded. Other sources only log a warning.
        /// </summary>
        private async Task RefreshProject(bool checkForNewItems = false)
        {
            using (new LogTimer("RefreshProject"))
            {
                switch (Project.Source)
                {
                    case ProjectSourceType.ECM:
                        await RefreshEcmProject(checkForNewItems);
                        break;
                    case ProjectSourceType.ContentManager:
                        RefreshContentManagerProject(checkForNewItems);
                        break;
                    default:
                        Log.Warning("Refreshing currently only applies to projects from ECM or CM");
                        break;
                }
            }
        }

        /// <summary>
        /// Drains every pending monitor message until an empty or null one. A message
        /// "ECM:&lt;id&gt;" marks each item whose id matches case-insensitively as Redacted and
        /// refreshes its row, so "ECM:ab12" matches id "AB12"; messages without that prefix are
        /// dropped. Returns whether any item changed.
        /// </summary>
        private bool CheckForProjectItemStatusNotifications()
        {
            if (_projectMonitor == null || !_projectMonitor.MonitorActive)
            {
                return false;
            }

            var updated = false;
            var notification = _projectMonitor.GetNotification();
            while (!string.IsNullOrEmpty(notification))
            {
                if (notification.StartsWith("ECM:"))
                {
                    // Strips the four-character "ECM:" prefix, leaving only the id.
                    notification = notification.Substring(4);
                    foreach (var item in Project.Items.Values)
                    {
                        var id = item.GetId();
                        if (string.Compare(id, notification, true) == 0)
                        {
                            Log.Verbose("Project Item " + id + " status set to redacted");
                            item.Status = ProjectItemStatus.Redacted;
                            updated = true;
                            AddOrUpdateProjectItem(item);
                        }
                    }
                }

                notification = _projectMonitor.GetNotification();
            }

            return updated;
        }

        /// <summary>
        /// An unsaved project only takes monitor notifications and redraws its rows. A saved one
        /// either asks EcmHelper to refresh the stored project document (checkForNewItems),
        /// stopping if that returns false, or fetches the document and rebuilds Project only when
        /// its version differs; rows are then re-synced for the project's mode.
        /// </summary>
        private async Task RefreshEcmProject(bool checkForNewItems = false)
        {
            if (string.IsNullOrEmpty(Project.SaveLocation))
            {
                CheckForProjectItemStatusNotifications();

                foreach (var item in Project.Items.Values)
                {
                    AddOrUpdateProjectItem(item);
                }
            }
            else
            {
                if (checkForNewItems)
                {
                    if (!await EcmHelper.RefreshProjectDocument(Project.SaveLocation))
                    {
                        return;
                    }
                }
                else
                {
                    var document = await EcmHelper.EcmInstance.GetDocument(Project.SaveLocation);
                    // With no cached ECM document the comparison is skipped and the project is
                    // always rebuilt.
                    if (Project.EcmDocument != null && Project.EcmDocument.CurrentVersionNumber == document.CurrentVersionNumber)
                    {
                        // No change so nothing to do
                        return;
                    }

                    // The new Project object reuses existing rows by id; the upserts below swap in
                    // its item objects as Tags.
                    Project = await EcmHelper.CreateProjectFromEcmDocument(document);
                }

                if(Project.IsHighVolume)
                {
                    RefreshProjectSummary();
                    AddOrUpdateProjectItems(Project);
                }
                else
                {
                    foreach (var item in Project.Items.Values)
                    {
                        AddOrUpdateProjectItem(item);
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds only when the stored record's version has moved past _localVersion. Example:
        /// baseline -1 and fetched version 3 sets the baseline to 3 and returns false; version 3
        /// again returns false; version 4 rebuilds, stores 4 and returns true. A lower version is
        /// logged and ignored. Returns false at once for an unsaved project.
        /// </summary>
        private bool RefreshContentManagerProject(bool checkForNewItems = false)
        {
            if (string.IsNullOrEmpty(Project.SaveLocation))
            {
                return false;
            }

            // checkForNewItems chooses ContentManagerHelper.RefreshProject over a plain read of
            // the stored record.
            var cmItem = checkForNewItems ? ContentManagerHelper.RefreshProject(Project.SaveLocation) :
                ContentManagerHelper.GetContentManagerItem(Project.SaveLocation);

            if (_localVersion == -1)
            {
                _localVersion = cmItem.CurrentVersionNumber;
                return false;
            }

            if (cmItem.CurrentVersionNumber < _localVersion)
            {
                Log.Error("Something has gone wrong, version in ECM should never be less that local version");
                return false;
            }

            if (cmItem.CurrentVersionNumber == _localVersion)
            {
                return false;
            }

            Project = ContentManagerHelper.CreateProjectFromRecord(Project.SaveLocation);
            _localVersion = cmItem.CurrentVersionNumber;

            if (Project.IsHighVolume)
            {
                RefreshProjectSummary();
                AddOrUpdateProjectItems(Project);
            }
            else
            {
                foreach (var item in Project.Items.Values)
                {
                    AddOrUpdateProjectItem(item);
                }
            }
            return true;
        }

        /// <summary>
        /// The total is the sum of unprocessed, in-progress and processed counts. The processed
        /// tile shows a count with a percentage to at most one decimal: 3 of 8 gives "3 (37.5%)", 1
        /// of 3 gives "1 (33.3%)". With none processed it shows "0 (0%)", which also avoids
        /// dividing by a zero total.
        /// </summary>
        private void RefreshProjectSummary()
        {
            var totalItems = Project.UnprocessedItemIds.Count + Project.InProgressItems.Count + Project.ProcessedItems.Count;

            _totalTile.Value = totalItems.ToString();
            _unprocessedTile.Value = Project.UnprocessedItemIds.Count.ToString();
            _inProgressTile.Value = Project.InProgressItems.Count.ToString();

            var processedValue = $"{Project.ProcessedItems.Count} (0%)";
            if (Project.ProcessedItems.Count > 0)
            {
                double percentage = (double)Project.ProcessedItems.Count / totalItems* 100;
                processedValue = $"{Project.ProcessedItems.Count} ({percentage:0.#}%)";
            }

            _processedTile.Value = processedValue;
        }

        /// <summary>
        /// Tiles must be laid out in this order because each one is placed relative to the one
        /// before it. The panel height comes from the first tile: 20 + 60 + 20 gives 100 pixels.
        /// </summary>
        private void RefreshProjectSummaryView(int areaWidth, int y)
        {
            _summaryPanel.Location = new Point(_offset, y);
            RefreshProjectSummaryTile(_totalTile);
            RefreshProjectSummaryTile(_unprocessedTile, _totalTile);
            RefreshProjectSummaryTile(_inProgressTile, _unprocessedTile);
            RefreshProjectSummaryTile(_processedTile, _inProgressTile);

            var summaryPanelHeight = _totalTile.Location.Y + _totalTile.Height + _offset * 2;
            _summaryPanel.Size = new Size(areaWidth, summaryPanelHeight);
        }

        /// <summary>
        /// Each tile is 160x60 at y 20; the first sits at x 20 and each later one 180 pixels to the
        /// right of its predecessor, giving x 20, 200, 380 and 560.
        /// </summary>
        private void RefreshProjectSummaryTile(ProjectViewSummaryTile tile,
            ProjectViewSummaryTile previousTile = null)
        {
            var tileHeight = 60;
            var tileWidth = 160;
            var tileX = _offset * 2;

            if (previousTile != null)
            {
                tileX = previousTile.Location.X + tileWidth + (_offset * 2);
            }

            tile.Location = new Point(tileX, _offset * 2);
            tile.Size = new Size(tileWidth, tileHeight);
            tile.RefreshControl();
        }

        /// <summary>
        /// Reapplies the status filter to every project item after a toggle changes, timing the
        /// pass in the log.
        /// </summary>
        private void UpdateVisibleProjectItems()
        {
            using(new LogTimer("ProjectView-UpdateVisibleProjectItems"))
            {
                var visibleStatuses = GetVisibleStatuses();
                foreach (var item in Project.Items.Values)
                {
                    UpdateVisibleProjectItem(item, visibleStatuses);
                }
            }
        }

        /// <summary>
        /// Only two cases change anything: a visible row whose status is now filtered out moves to
        /// _hiddenProjectItems, and a hidden row whose status is now shown moves back. Ids already
        /// in the right place, or in neither dictionary, are left alone.
        /// </summary>
        private void UpdateVisibleProjectItem(ProjectItem item, List<ProjectItemStatus> visibleStatuses)
        {
            var visible = visibleStatuses.Contains(item.Status);
            var id = item.GetId();

            if (_visibleProjectItems.ContainsKey(id) && visible)
            {
                return;
            }

            if (_hiddenProjectItems.ContainsKey(id) && !visible)
            {
                return;
            }


            if (_visibleProjectItems.ContainsKey(id) && visible == false)
            {
                var lvItem = _visibleProjectItems[id];
                // Remove takes the row out of the list view but keeps the object so it can be
                // re-added later.
                lvItem.Remove();
                _visibleProjectItems.Remove(id);
                _hiddenProjectItems.Add(id, lvItem);
                return;
            }

            if (_hiddenProjectItems.ContainsKey(id) && visible)
            {
                var lvItem = _hiddenProjectItems[id];
                // Re-added rows go to the end of the list, so their position can differ from
                // before they were hidden.
                _listView.Items.Add(lvItem);
                _hiddenProjectItems.Remove(id);
                _visibleProjectItems.Add(id, lvItem);
                return;
            }
        }

        /// <summary>
        /// Needs a saved project. For ECM the project is locked, which also reloads it into
        /// Project; targets and template are set, then the lock is released with a save. On failure
        /// the lock is released with a revert if it is still held. ContentManager projects are set
        /// and saved directly, and other sources do nothing.
        /// </summary>
        private async Task SaveSearchTargets(List<SearchTarget> searchTargets, Template template)
        {
            if (string.IsNullOrEmpty(Project.SaveLocation))
            {
                // No doc currently being reviewed. The user has hit the "Redaction Targets" menu option
                // From the welcome screen. No documents handed back to us.
                Log.Error("Can't save search targets if project isn't persisted");
                return;
            }

            switch (Project.Source)
            {
                case ProjectSourceType.ECM:
                    Project = await EcmHelper.LockProject(Project.SaveLocation);
                    try
                    {
                        Project.SetRedactionTargets(searchTargets);
                        Project.SetRedactionTemplate(template);
                        EcmHelper.ReleaseLockWithSave(Project);
                    }
                    catch (Exception e)
                    {
                        Log.Error(e, "Failed to save search targets to ECM project");
                        if (Project.HaveLock)
                        {
                            EcmHelper.ReleaseLockWithRevert(Project);
                        }
                    }
                    break;

                case ProjectSourceType.ContentManager:
                    Project.SetRedactionTargets(searchTargets);
                    Project.SetRedactionTemplate(template);
                    ContentManagerHelper.SaveProjectToContentManager(Project);
                    break;
            }
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// Runs once the control is sited, so RefreshView can size from Parent. The timer is
        /// enabled only for sources that refresh can update. Errors are logged so a failed setup
        /// does not end the load.
        /// </summary>
        private void ProjectView_Load(object sender, EventArgs e)
        {
            try
            {
                Log.Count("ProjectView_Load");
                BackColor = Theme.Current.Layer1BGC;

                InitFonts();
                RefreshView();

                if (Project.Source == ProjectSourceType.ECM || Project.Source == ProjectSourceType.ContentManager)
                {
                    _timer.Enabled = true;
                }
            }
            catch (Exception exception)
            {
                Log.Error(exception, "Error during ProjectView_Load");
            }
        }

        /// <summary>
        /// Keeps the last column stretched to the list's width whenever the list is resized.
        /// </summary>
        private void List_SizeChanged(object sender, EventArgs e)
        {
            try
            {
                Utilities.AutoSizeLastColumn(sender as OdlListView);
            }
            catch (Exception exception)
            {
                Log.Error(exception, "Error during List_SizeChanged");
            }
        }

        /// <summary>
        /// Collects the Tag of each selected row and raises ProjectItemActivated; high-volume rows
        /// go into InProgressItems and others into Items, so one of the two lists is always empty.
        /// Returns early when nothing is subscribed.
        /// </summary>
        private void List_ItemActivate(object sender, EventArgs e)
        {
            try
            {
                Log.Verbose("List_ItemActivate");

                if (ProjectItemActivated == null)
                {
                    Log.Warning("Nothing is listening for ProjectItemActivated");
                    return;
                }

                var items = new List<ProjectItem>();
                var inProgressItems = new List<InProgressProjectItem>();
                var listView = sender as OdlListView;
                foreach (ListViewItem item in listView.SelectedItems)
                {
                    if(Project.IsHighVolume)
                    {
                        inProgressItems.Add(item.Tag as InProgressProjectItem);

                    }
                    else
                    {
                        items.Add(item.Tag as ProjectItem);
                    }

                 
                }

                var eventArgs = new ProjectItemActivatedEventArgs();
                eventArgs.Items.AddRange(items);
                eventArgs.InProgressItems.AddRange(inProgressItems);
                ProjectItemActivated.Invoke(this, eventArgs);
            }
            catch (Exception exception)
            {
                Log.Error(exception, "Error during List_ItemActivate");
            }
        }

        /// <summary>
        /// Keeps the redact button in step with the list: disabled Redact All when it is empty,
        /// Redact All when nothing is selected, Redact Selected otherwise. High-volume projects
        /// keep their Start Redacting state untouched.
        /// </summary>
        private void List_ItemSelectionChanged(object sender, ListViewItemSelectionChangedEventArgs e)
        {
            try
            {
                Log.Verbose("List_ItemSelectionChanged");

                if (Project.IsHighVolume)
                {
                    return;
                }

                if (_listView.Items.Count == 0)
                {
                    _redactButton.Text = _redactAllButtonText;
                    _redactButton.Enabled = false;
                }
                else if (_listView.SelectedItems.Count == 0)
                {
                    _redactButton.Text = _redactAllButtonText;
                    _redactButton.Enabled = true;
                }
                else
                {
                    _redactButton.Text = _redactSelectedButtonText;
                    _redactButton.Enabled = true;
                }
            }
            catch (Exception exception)
            {
                Log.Error(exception, "Error during List_ItemSelectionChanged");
            }
        }

        /// <summary>
        /// Opens the menu under the button, or shifts it left when it would run past the right edge
        /// of the screen under the mouse. Example: button at screen x 1800, menu width 200, screen
        /// right 1920 gives menuRight 2000 and diff 80, so the menu opens BelowLeft from x 120.
        /// </summary>
        private void ThreeDotButton_Click(object sender, EventArgs e)
        {
            try
            {
                Log.Verbose("ThreeDotButton_Click");
                var button = sender as OdlButton;
                var screen = Screen.FromPoint(Control.MousePosition);
                var menuRight = button.PointToScreen(new Point(0, 0)).X + _threeDotMenu.Width;
                if (menuRight < screen.Bounds.Right)
                {
                    _threeDotMenu.Show(button, new Point(0, button.Height));
                }
                else
                {
                    var diff = menuRight - screen.Bounds.Right;
                    var point = new Point(_threeDotMenu.Width - diff, button.Height);
                    _threeDotMenu.Show(button, point, ToolStripDropDownDirection.BelowLeft);
                }
            }
            catch (Exception exception)
            {
                Log.Error(exception, "Error during ThreeDotButton_Click");
            }
        }

        /// <summary>
        /// Refreshes first so the targets and template loaded into the dialog come from the latest
        /// stored project, then saves only when the dialog returns OK. As an async void handler it
        /// catches everything itself, since exceptions could not reach a caller.
        /// </summary>
        private async void RedactionTargetsMenuItem_Click(object sender, EventArgs e)
        {
            Log.Verbose("RedactionTargetsMenuItem_Click");

            try
            {
                await RefreshProject(false);

                // Seeds the dialog's sticky state with this project's current targets and
                // template.
                RapidRedact.SearchTargets.SearchTargetsHelper.SetStickySearchTargets(Project.GetRedactionTargets());
                RapidRedact.SearchTargets.SearchTargetsHelper.SetStickyTemplate(Project.GetRedactionTemplate());

                var trapezePlugin = Presenters.AllPresenters.MainWelcomePresenter.TrapezePlugin;
                var tempFileHelper = new RapidRedactTempFileHelper(Project.Title);
                var trapeze = Presenters.AllPresenters.MainWelcomePresenter.Trapeze;
                var invoker = new DocumentManagerInvocation(_notifier);
                var arf = new AutomaticRedactionsForm(trapezePlugin, _notifier, trapeze, invoker);
                if (arf.ShowDialog(this) != DialogResult.OK)
                {
                    return;
                }

                await SaveSearchTargets(arf.SearchTargets, arf.Template);
            }
            catch (Exception exception)
            {
                Log.Error(exception, "Error during RedactionTargetsMenuItem_Click");
            }
        }

        /// <summary>
        /// Writes a tab-separated file with a header line, then one line per errored item followed
        /// by one per processed item. Cancelling the dialog writes nothing.
        /// </summary>
        private void ExportProcessedSummaryMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                Log.Verbose("ExportProcessedSummaryMenuItem_Click");

                var initialDir = new StickyPath("Export processed summary", Environment.SpecialFolder.Personal);
                var saveFileDialog = new SaveFileDialog
                {
                    FileName = $"Processed Documents Summary - {Project.Title} ({Project.DefaultSaveLocation}).tsv",
                    InitialDirectory = initialDir.Value,
                    Title = "Save Processed Documents Summary",
                    Filter = "Processed Documents Summary|*.tsv|All files|*.*",
                    FilterIndex = 1,
                    DefaultExt = "tsv",
                    RestoreDirectory = true
                };

                if (saveFileDialog.ShowDialog(this) != DialogResult.OK)
                {
                    return;
                }

                // Stores the chosen file path in the sticky value that seeds InitialDirectory the
                // next time.
                initialDir.Value = saveFileDialog.FileName;

                var summary = new List<string>();
                var sep = "\t";
                summary.Add($"ID{sep}Name{sep}Extension{sep}Processed By{sep}Processed Date{sep}Status");
                foreach (var pair in Project.ErroredItems)
                {
                    summary.Add(MakeExportSummaryLine(pair.Key, pair.Value, sep));
                }

                foreach (var pair in Project.ProcessedItems)
                {
                    summary.Add(MakeExportSummaryLine(pair.Key, pair.Value, sep));
                }
                File.WriteAllLines(saveFileDialog.FileName, summary);
            }
            catch (Exception exception)
            {
                Log.Error(exception, "Error during ExportProcessedSummaryMenuItem_Click");
            }
        }

        /// <summary>
        /// Builds one export line; ProcessedWhen is treated as UTC and written in local time using
        /// the "g" pattern, empty when absent. Example fields: id, name, extension, processor, time
        /// and status joined by tabs.
        /// </summary>
        private string MakeExportSummaryLine(string id, ProcessedProjectItem item, string sep)
        {
            string processedWhen = "";
            if (item.ProcessedWhen.HasValue)
            {
                var utcTime = item.ProcessedWhen.Value;
                var localTime = utcTime.ToLocalTime();
                processedWhen = localTime.ToString("g");
            }
            return $"{id}{sep}{item.Name}{sep}{item.Extension}{sep}{item.ProcessedBy}{sep}{processedWhen}{sep}{item.Status}";
        }

        /// <summary>
        /// Stops the timer so a tick does not start while this refresh runs; finally restarts it
        /// even when the refresh fails.
        /// </summary>
        private async void RefreshProjectMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                _timer.Stop();
                await RefreshProject(checkForNewItems: true);
            }
            catch (Exception exception)
            {
                Log.Error(exception, "Error during RefreshButton_Click");
            }
            finally
            {
                _timer.Start();
            }
        }

        /// <summary>
        /// Each toggle flips its own check, saves the new state to its sticky value, then reapplies
        /// the filter to every item.
        /// </summary>
        private void ShowUnsupportedMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                Log.Verbose("ShowUnsupportedMenuItem_Click");
                var menuItem = sender as ToolStripMenuItem;
                menuItem.Checked = !menuItem.Checked;
                _showUnsupported.Value = menuItem.Checked;
                UpdateVisibleProjectItems();
            }
            catch (Exception exception)
            {
                Log.Error(exception, "Error during ShowUnsupportedMenuItem_Click");
            }
        }

        private void ShowRedactedMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                Log.Verbose("ShowRedactedMenuItem_Click");
                var menuItem = sender as ToolStripMenuItem;
                menuItem.Checked = !menuItem.Checked;
                _showRedacted.Value = menuItem.Checked;
                UpdateVisibleProjectItems();
            }
            catch (Exception exception)
            {
                Log.Error(exception, "Error during ShowRedactedMenuItem_Click");
            }
        }

        private void ShowBeingRedactedMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                Log.Verbose("ShowBeingRedactedMenuItem_Click");
                var menuItem = sender as ToolStripMenuItem;
                menuItem.Checked = !menuItem.Checked;
                _showBeingRedacted.Value = menuItem.Checked;
                UpdateVisibleProjectItems();
            }
            catch (Exception exception)
            {
                Log.Error(exception, "Error during ShowBeingRedactedMenuItem_Click");
            }
        }

        private void ShowUnredactedMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                Log.Verbose("ShowUnredactedMenuItem_Click");
                var menuItem = sender as ToolStripMenuItem;
                menuItem.Checked = !menuItem.Checked;
                _showUnredacted.Value = menuItem.Checked;
                UpdateVisibleProjectItems();
            }
            catch (Exception exception)
            {
                Log.Error(exception, "Error during ShowUnredactedMenuItem_Click");
            }
        }

        /// <summary>
        /// Finds the changed item's row by reference equality on Tag and rebuilds its columns. Only
        /// rows in the list view are scanned, so a hidden row is refreshed later when
        /// AddOrUpdateProjectItem next runs for it.
        /// </summary>
        private void ProjectItem_PropertyChanged(object sender, EventArgs e)
        {
            try
            {
                Log.Verbose("ProjectItem_PropertyChanged");
                foreach (ListViewItem lvItem in _listView.Items)
                {
                    if (lvItem.Tag == sender)
                    {
                        UpdateItem(lvItem, GetRowValues(sender as ProjectItem));
                        break;
                    }
                }
            }
            catch (Exception exception)
            {
                Log.Error(exception, "Error during ProjectItem_PropertyChanged");
            }
        }

        /// <summary>
        /// Refreshes the project on each tick unless a previous tick is still awaiting or the
        /// parent form lacks focus.
        /// </summary>
        private async void Timer_Tick(object sender, EventArgs e)
        {
            if (_timerTickStillRunning)
            {
                return;
            }

            try
            {
                // The flag is set before the focus check so the finally block clears it on every
                // path, including the early return.
                _timerTickStillRunning = true;
                if (!ParentForm.ContainsFocus)
                {
                    return;
                }

                await RefreshProject();
            }
            catch (Exception exception)
            {
                Log.Error(exception, "Error during ProjectView-Timer_Tick");
            }
            finally
            {
                _timerTickStillRunning = false;
            }
        }

        /// <summary>
        /// High-volume projects raise ProjectStartRedacting with the project. Otherwise it sends
        /// the selected items, or every visible item when nothing is selected, through
        /// ProjectItemActivated; rows hidden by the filter are never included.
        /// </summary>
        private void RedactButton_Click(object sender, EventArgs e)
        {
            try
            {
                Log.Verbose("RedactButton_Click");

                if (Project.IsHighVolume)
                {
                    ProjectStartRedacting.Invoke(this, new ProjectStartRedactingEventArgs(Project));
                    return;
                }

                if (_listView.Items.Count == 0)
                {
                    return;
                }

                if (ProjectItemActivated == null)
                {
                    Log.Warning("Nothing is listening for ProjectItemActivated");
                    return;
                }

                var items = new List<ProjectItem>();

                if (_listView.SelectedItems.Count == 0)
                {
                    foreach (var key in _visibleProjectItems.Keys)
                    {
                        // Visible keys come from item.GetId(), so this lookup requires that
                        // Project.Items uses the same keys; a missing key throws and is logged by
                        // the catch below.
                        items.Add(Project.Items[key]);
                    }
                }
                else
                {
                    foreach (ListViewItem item in _listView.SelectedItems)
                    {
                        items.Add(item.Tag as ProjectItem);
                    }
                }

                var eventArgs = new ProjectItemActivatedEventArgs();
                eventArgs.Items.AddRange(items);
                ProjectItemActivated.Invoke(this, eventArgs);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Error during RedactButton_Click");
            }
        }

        #endregion

    }
}
