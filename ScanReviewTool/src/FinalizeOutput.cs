/*
 * Builds one collapsible section of the finalize screen for a single output kind: a heading panel
 * (a checkbox, or a plain label for the redacted document) above a vertical stack of
 * FinalizeDestination controls. Load builds the heading, and the redacted section gets one
 * destination at once. For the other kinds, checking the box adds a destination and unchecking
 * removes them all. RefreshControls is the single layout pass that fits the width, restacks
 * destinations and sets the height. Settable properties are read when each destination is created;
 * only Job also reaches existing ones.
 */
using OCL_Persist;
using RapidRedact;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace ScanReviewTool
{
    public partial class FinalizeOutput : UserControl
    {
        /// <summary>
        /// Vertical gap in pixels left below each destination.
        /// </summary>
        private const int _destControlsPadding = 2;

        /// <summary>
        /// Fixed at construction; chooses the heading text, checkbox or label, and which
        /// default-folder setting EnableOutputs checks.
        /// </summary>
        FinalizeOutputEnum _output;
        /// <summary>
        /// Destinations in the order added; OutputItems and RefreshControls follow this order, and
        /// the redacted-only members read its first entry.
        /// </summary>
        List<FinalizeDestination> _destinationControls = new List<FinalizeDestination>();

        /// <summary>
        /// When false, RefreshControls shrinks the control to the heading height, leaving
        /// destinations as children outside the visible area.
        /// </summary>
        private bool _isExpanded;

        private Panel _headingPanel;
        private Control _headingTitle;
        private OCL_UI.OdlButton _expandButton;

        /// <summary>
        /// Y for the next destination; 0 means none is placed, and AddDestination then starts just
        /// below the heading.
        /// </summary>
        private int _nextDestControlY;

        /// <summary>
        /// Stored under a key per output kind, starting false; every CheckedChanged writes it, and
        /// EnableOutputs reads it back when default folders are off.
        /// </summary>
        private StickyBool _rememberChecked;

        private ScanReviewJob _job;

        public FinalizeOutput(FinalizeOutputEnum output)
        {
            InitializeComponent();

            _output = output;

            Margin = new Padding(0);

            _rememberChecked = new StickyBool($"Finalize {_output} Checked", false);
        }


        #region "Public Properties"

        /// <summary>
        /// Destinations created later get the current job through their constructor instead.
        /// </summary>
        public ScanReviewJob Job
        {
            get => _job;
            set
            {
                _job = value;

                foreach (var destination in _destinationControls)
                {
                    destination.Job = value;
                }
            }
        }

        /// <summary>
        /// Like the three flags below, this is copied into a destination only when AddDestination
        /// creates it.
        /// </summary>
        public string CurrentWorkingFileSavePath { get; internal set; }

        public bool IsPdfWorkingFile { get; set; }

        public bool TrimAvailable { get; set; }

        public bool UseDefaultFolders { get; set; }

        /// <summary>
        /// A new list with one item per destination; empty while an unchecked output has none.
        /// </summary>
        public List<IOutputItem> OutputItems
        {
            get
            {
                List<IOutputItem> outputItems = new List<IOutputItem>();

                foreach (var destination in _destinationControls)
                {
                    outputItems.Add(destination.OutputItem);
                }

                return outputItems;
            }
        }

        /// <summary>
        /// Null for non-redacted outputs. First throws on an empty list, so this, Searchable and
        /// RefreshRedactedOutputDefinitions need the destination that Load creates.
        /// </summary>
        public RedactedOutputDefinition RedactedOutputDefinition
        {
            get
            {
                if (_output != FinalizeOutputEnum.Redacted)
                { return null; }

                FinalizeDestination destination = _destinationControls?.First();

                return destination?.RedactedOutputDefinition;
            }
        }

        public bool Searchable
        {
            get
            {
                if (_output != FinalizeOutputEnum.Redacted)
                { return false; }

                FinalizeDestination destination = _destinationControls?.First();

                if (destination == null)
                { return false; }
                else
                { return destination.Searchable; }
            }
        }

        #endregion "Public Properties"


        #region "Public Methods"

        public void RefreshRedactedOutputDefinitions()
        {
            if (_output != FinalizeOutputEnum.Redacted)
            { return; }

            FinalizeDestination destination = _destinationControls?.First();

            destination?.RefreshRedactedOutputDefinitions();

        }

        #endregion "Public Methods"


        #region "Public Events"

        /// <summary>
        /// Each new destination is subscribed with the delegate this event holds at that moment, so
        /// handlers must be attached before Load builds the redacted destination.
        /// </summary>
        public event EventHandler RedactedOutputDefinitionsButton_Click;

        #endregion "Public Events"


        #region "Private Methods"

        /// <summary>
        /// Only the label form gets a destination immediately; checkbox forms wait for
        /// CheckedChanged.
        /// </summary>
        private void AddControls(string text, bool checkbox = true)
        {
            AddHeading(text, checkbox);

            if (!checkbox)
            {
                AddDestination();
            }

        }

        private void AddHeading(string text, bool checkbox = true)
        {
            _headingPanel = new Panel()
            {
                BackColor = OCL_UI.Theme.Current.Layer1BGC,
                Size = new System.Drawing.Size(100, 41),
            };

            const int heading_y = 12;

            if (checkbox)
            {
                _headingTitle = new OCL_UI.OdlCheckBox()
                {
                    Text = text,
                    Size = new System.Drawing.Size(100, 17),
                    Location = new System.Drawing.Point(5, heading_y),
                    Anchor = AnchorStyles.Left | AnchorStyles.Right,
                };

                ((_headingTitle as OCL_UI.OdlCheckBox)).CheckedChanged += FinalizeOutput_CheckedChanged;
            }
            else
            {
                _headingTitle = new OCL_UI.OdlLabel()
                {
                    Text = text,
                    Font = OCL_UI.Theme.Current.TextFont,
                    Size = new System.Drawing.Size(100, 17),
                    Location = new System.Drawing.Point(5, heading_y),
                    TextAlign = System.Drawing.ContentAlignment.MiddleLeft,
                    Anchor = AnchorStyles.Left | AnchorStyles.Right,
                };
            }

            const int expandButton = 17;

            _expandButton = new OCL_UI.OdlButton()
            {
                Name = "buttonExpand",
                Size = new System.Drawing.Size(expandButton, expandButton),
                Anchor = AnchorStyles.Right,
            };

            // Outside experimental mode, expansion only changes through InitOutput and the
            // checkbox handler.
            if (!RapidRedact.Settings.Experimental)
            {
                _expandButton.Visible = false;
            }

            _expandButton.Click += ExpandButton_Click;

            _headingPanel.Controls.Add(_headingTitle);
            _headingPanel.Controls.Add(_expandButton);

            const int xPadding = 8;

            // The heading is laid out at its nominal 100 px width and anchors follow later
            // resizes: the button lands at 100 - 17 - 8 = 75 and the title gets 75 - 2 - 5 = 68
            // px.
            int expandButtonX = _headingPanel.Width - _expandButton.Width - xPadding;

            _expandButton.Location = new System.Drawing.Point(expandButtonX, heading_y);

            _headingTitle.Width = expandButtonX - 2 - _headingTitle.Location.X;

            // One-pixel separator on the heading's bottom row, y = 40.
            Panel border = new Panel()
            {
                BackColor = OCL_UI.Theme.Current.Layer2BGC,
                Size = new System.Drawing.Size(_headingPanel.Width, 1),
                Location = new System.Drawing.Point(0, _headingPanel.Height - 1),
                Anchor = AnchorStyles.Left | AnchorStyles.Right,
            };

            _headingPanel.Controls.Add(border);

            Controls.Add(_headingPanel);
        }

        /// <summary>
        /// Creates a destination from the current property values, wires its events and places it
        /// below the last one: with a 41 px heading and 60 px destinations, the first sits at y 41
        /// and the next at 41 + 60 + 2 = 103.
        /// </summary>
        private FinalizeDestination AddDestination()
        {
            if (_nextDestControlY == 0)
                _nextDestControlY = _headingPanel.Height;

            FinalizeDestination destCtrl = new FinalizeDestination(_output, IsPdfWorkingFile, UseDefaultFolders, TrimAvailable, _job)
            {
                Location = new System.Drawing.Point(0, _nextDestControlY),
                CurrentWorkingFileSavePath = CurrentWorkingFileSavePath,
            };

            destCtrl.AddDestinationButton_Click += Destination_AddDestinationButton_Click;
            destCtrl.RedactedOutputDefinitionsButton_Click += RedactedOutputDefinitionsButton_Click;
            // A destination that changes height triggers a full restack so those below it move.
            destCtrl.HeightRefresh += DestinationControl_HeightRefresh;

            destCtrl.Size = new System.Drawing.Size(Width, destCtrl.Height);

            _destinationControls.Add(destCtrl);
            Controls.Add(destCtrl);

            _nextDestControlY = destCtrl.Location.Y + destCtrl.Height + _destControlsPadding;

            return destCtrl;
        }

        private void DestinationControl_HeightRefresh(object sender, EventArgs e)
        {
            try
            {
                RefreshControls();
            }
            catch (Exception error)
            {
                OCL_Logging.Log.Error(error, "Error during DestinationControl_HeightRefresh");
            }
        }

        /// <summary>
        /// Leaves _nextDestControlY unchanged; the caller resets it.
        /// </summary>
        private void RemoveDestination(FinalizeDestination destination)
        {
            Controls.Remove(destination);
            _destinationControls.Remove(destination);
        }

        /// <summary>
        /// Also called by the hosting view when its panel's client size changes.
        /// </summary>
        public void RefreshControls()
        {
            // While the vertical bar shows, the width drops by the system bar width, e.g. 1405 -
            // 17 = 1388 for a 17 px bar, so no horizontal scrolling is needed.
            if (Parent != null && Parent is ScrollableControl)
            {
                if ((Parent as ScrollableControl).VerticalScroll.Visible)
                {
                    Width = Parent.Width - SystemInformation.VerticalScrollBarWidth;
                }
                else
                {
                    Width = Parent.Width;
                }
            }

            // Before Load builds the heading, only the width is set.
            if (_headingPanel == null)
            { return; }

            _headingPanel.Width = Width;

            if (_isExpanded)
            {
                int controlHeight = 0;

                // Re-laid from just below the heading in list order, so gaps left by removals
                // close up.
                foreach (var destination in _destinationControls)
                {
                    destination.Width = Width;
                    destination.Top = _headingPanel.Height + controlHeight;
                    controlHeight += destination.Height + _destControlsPadding;
                }

                // Heading 41, one destination of height 60: 41 + 2 + (60 + 2) = 105. This is 2
                // more than AddDestination would give. Destinations are restacked here as well as
                // resized.
                _nextDestControlY = _headingPanel.Height + _destControlsPadding + controlHeight;

                Height = _nextDestControlY;
            }
            else
            {
                Height = _headingPanel.Height;
            }
        }

        /// <summary>
        /// Applies to audit, working copy and report only. Without default folders, globally or for
        /// this view, the remembered state is restored; with them, the output's own setting can
        /// only turn the box on. Setting Checked to true runs FinalizeOutput_CheckedChanged, which
        /// adds the first destination and expands the section.
        /// </summary>
        private void EnableOutputs()
        {
            try
            {
                if (_output == FinalizeOutputEnum.Redacted)
                { return; }

                if (!Settings.DefaultFoldersEnabled || !UseDefaultFolders)
                {
                    (_headingTitle as OCL_UI.OdlCheckBox).Checked = _rememberChecked.Value;
                    return;
                }

                switch (_output)
                {
                    case FinalizeOutputEnum.Audit:
                        if (Settings.DefaultFoldersMakeAuditCopy)
                        {
                            (_headingTitle as OCL_UI.OdlCheckBox).Checked = true;
                        }
                        break;
                    case FinalizeOutputEnum.Working:
                        if (Settings.DefaultFoldersMakeWorkingCopy)
                        {
                            (_headingTitle as OCL_UI.OdlCheckBox).Checked = true;
                        }
                        break;
                    case FinalizeOutputEnum.Report:
                        if (Settings.DefaultFoldersMakeReport)
                        {
                            (_headingTitle as OCL_UI.OdlCheckBox).Checked = true;
                        }
                        break;
                    default:
                        OCL_Logging.Log.Error($"Unexpected finalize output value '{_output}'");
                        break;
                }
            }
            catch (Exception error)
            {
                OCL_Logging.Log.Error(error, "Error during EnableOutputs");
            }
        }

        /// <summary>
        /// Redacted returns before EnableOutputs because its heading has no checkbox; an unknown
        /// kind throws, and FinalizeOutput_Load logs it.
        /// </summary>
        private void InitOutput()
        {
            switch (_output)
            {
                case FinalizeOutputEnum.Audit:
                    AddControls("AUDIT COPY");
                    break;
                case FinalizeOutputEnum.Working:
                    AddControls("WORKING COPY");
                    break;
                case FinalizeOutputEnum.Report:
                    AddControls("REPORT");
                    break;
                case FinalizeOutputEnum.Redacted:
                    _isExpanded = true;
                    AddControls("REDACTED DOCUMENT", false);
                    return;
                default:
                    throw new NotImplementedException($"Unsupported FinalizeOutputEnum value: {_output}");
            }

            EnableOutputs();
        }

        #endregion "Private Methods"


        #region Event Handlers

        /// <summary>
        /// Sizes to the parent after InitOutput so the heading and any initial destination take the
        /// full width.
        /// </summary>
        private void FinalizeOutput_Load(object sender, EventArgs e)
        {
            try
            {
                BackColor = OCL_UI.Theme.Current.Layer1BGC;

                InitOutput();

                RefreshControls();
            }
            catch (Exception error)
            {
                OCL_Logging.Log.Error(error, "Failed to handle FinalizeOutput_Load");
            }
        }

        /// <summary>
        /// Shows or hides the stack without adding or removing destinations.
        /// </summary>
        private void ExpandButton_Click(object sender, EventArgs e)
        {
            try
            {
                _isExpanded = !_isExpanded;

                RefreshControls();
            }
            catch (Exception error)
            {
                OCL_Logging.Log.Error(error, "Failed to handle ExpandButton_Click");
            }
        }

        private void Destination_AddDestinationButton_Click(object sender, EventArgs e)
        {
            try
            {
                AddDestination();
            }
            catch (Exception error)
            {
                OCL_Logging.Log.Error(error, "Failed to handle Destination_AddDestinationButton_Click");
            }
        }

        /// <summary>
        /// Records the state, then either appends one destination and expands, or removes every
        /// destination, resets the next Y to 0 and collapses; checking again therefore starts over
        /// with one destination.
        /// </summary>
        private void FinalizeOutput_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                CheckBox checkBox = _headingTitle as CheckBox;

                _rememberChecked.Value = checkBox.Checked;

                if (checkBox.Checked)
                {
                    FinalizeDestination destCtrl = AddDestination();
                    checkBox.Tag = destCtrl;
                    _isExpanded = true;
                }
                else
                {
                    // A copy is iterated because RemoveDestination removes from
                    // _destinationControls, and changing a list during foreach throws.
                    foreach (var destination in new List<FinalizeDestination>(_destinationControls))
                    {
                        RemoveDestination(destination);
                    }

                    _nextDestControlY = 0;
                    _isExpanded = false;
                }
                RefreshControls();
            }
            catch (Exception error)
            {
                OCL_Logging.Log.Error(error, "Failed to handle FinalizeOutput_CheckedChanged");
            }
        }

        #endregion Event Handlers
    }
}
