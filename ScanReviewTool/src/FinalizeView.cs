/*
 * Lays out the finalize screen: four FinalizeOutput sections, one per output kind, stacked
 * top-down in a scrolling flow panel above OK and Cancel buttons. The sections are created in the
 * constructor but only added to the panel in Load, which fires their own Load. The write-only
 * properties and the definitions event, which this view just forwards to particular sections, must
 * therefore be set before then. OutputItems gathers every section's items, and OK and Cancel are
 * relayed unchanged to the owner's handlers.
 */
using OCL_UI;
using RapidRedact;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace ScanReviewTool
{
    public partial class FinalizeView : UserControl, IOdlView
    {


        FinalizeOutput _redactedOutput;
        FinalizeOutput _auditOutput;
        FinalizeOutput _reportOutput;
        FinalizeOutput _workingCopyOutput;

        public FinalizeView()
        {
            try
            {
                InitializeComponent();

                Dock = DockStyle.Fill;

                _redactedOutput = new FinalizeOutput(FinalizeOutputEnum.Redacted);
                _auditOutput = new FinalizeOutput(FinalizeOutputEnum.Audit);
                _reportOutput = new FinalizeOutput(FinalizeOutputEnum.Report);
                _workingCopyOutput = new FinalizeOutput(FinalizeOutputEnum.Working);
            }
            catch (Exception error)
            {
                OCL_Logging.Log.Error(error, "Error during FinalizeView construction");
            }
        }


        #region "Public Events"

        /// <summary>
        /// Forwarded to the redacted section only; see its event for why handlers must be attached
        /// before load.
        /// </summary>
        public event EventHandler RedactedOutputDefinitionsButton_Click
        {
            add => _redactedOutput.RedactedOutputDefinitionsButton_Click += value;
            remove => _redactedOutput.RedactedOutputDefinitionsButton_Click -= value;
        }

        #endregion "Public Events"


        #region "Public Properties"

        /// <summary>
        /// The order is redacted, audit, report, working copy, which differs from the on-screen
        /// order set in Load.
        /// </summary>
        public List<IOutputItem> OutputItems
        {
            get
            {
                List<IOutputItem> outputItems = new List<IOutputItem>();

                outputItems.AddRange(_redactedOutput.OutputItems);
                outputItems.AddRange(_auditOutput.OutputItems);
                outputItems.AddRange(_reportOutput.OutputItems);
                outputItems.AddRange(_workingCopyOutput.OutputItems);

                return outputItems;
            }
        }

        /// <summary>
        /// Write-only; each section passes the job on to its destinations.
        /// </summary>
        public ScanReviewJob Job
        {
            set
            {
                _redactedOutput.Job = value;
                _auditOutput.Job = value;
                _reportOutput.Job = value;
                _workingCopyOutput.Job = value;
            }
        }

        /// <summary>
        /// Each of these write-only setters reaches only the sections it names: the save path goes
        /// to the working copy only, the PDF flag to the redacted section only, and trimming to the
        /// redacted and audit sections.
        /// </summary>
        public string CurrentWorkingFileSavePath
        {
            set
            {
                _workingCopyOutput.CurrentWorkingFileSavePath = value;
            }
        }

        public bool IsPdfWorkingFile
        {
            set
            {
                _redactedOutput.IsPdfWorkingFile = value;
            }
        }

        public bool TrimAvailable
        {
            set
            {
                _redactedOutput.TrimAvailable = value;
                _auditOutput.TrimAvailable = value;
            }
        }

        public bool UseDefaultFolders
        {
            set
            {
                _redactedOutput.UseDefaultFolders = value;
                _auditOutput.UseDefaultFolders = value;
                _reportOutput.UseDefaultFolders = value;
                _workingCopyOutput.UseDefaultFolders = value;
            }
        }

        public RedactedOutputDefinition RedactedOutputDefinition => _redactedOutput.RedactedOutputDefinition;

        public bool Searchable => _redactedOutput.Searchable;

        #endregion "Public Properties"


        #region "Public Methods"

        public void RefreshRedactedOutputDefinitions()
        {
            _redactedOutput.RefreshRedactedOutputDefinitions();
        }

        #endregion "Public Methods"


        #region "Public Events"

        public event EventHandler CancelButton_Click;

        public event EventHandler OkButton_Click;

        #endregion "Public Events"


        #region Event Handlers

        private void FinalizeView_Load(object sender, EventArgs e)
        {
            try
            {
                BackColor = OCL_UI.Theme.Current.Layer1BGC;

                flowLayoutPanelOutputs.BackColor = OCL_UI.Theme.Current.Layer1BGC;
                // The horizontal bar stays hidden; sections instead fit their width to the panel
                // in RefreshControls.
                flowLayoutPanelOutputs.HorizontalScroll.Visible = false;

                // Adding each section to the panel fires its Load, which builds its heading and
                // any initial destination.
                flowLayoutPanelOutputs.Controls.Add(_redactedOutput);
                flowLayoutPanelOutputs.Controls.Add(_auditOutput);
                flowLayoutPanelOutputs.Controls.Add(_workingCopyOutput);
                flowLayoutPanelOutputs.Controls.Add(_reportOutput);

                Refresh();
            }
            catch (Exception error)
            {
                OCL_Logging.Log.Error(error, "Failed to handle FinalizeView_Load");
            }
        }

        /// <summary>
        /// OK and Cancel pass the original button as sender; nothing happens if no handler is
        /// attached.
        /// </summary>
        private void buttonOk_Click(object sender, EventArgs e)
        {
            OkButton_Click?.Invoke(sender, e);
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            CancelButton_Click?.Invoke(sender, e);
        }

        /// <summary>
        /// The panel's client area changes when its vertical scroll bar appears or disappears or
        /// the view is resized, so each section re-fits its width.
        /// </summary>
        private void flowLayoutPanelOutputs_ClientSizeChanged(object sender, EventArgs e)
        {
            try
            {
                _redactedOutput.RefreshControls();
                _auditOutput.RefreshControls();
                _reportOutput.RefreshControls();
                _workingCopyOutput.RefreshControls();
            }
            catch (Exception error)
            {
                OCL_Logging.Log.Error(error, "Failed to handle flowLayoutPanelOutputs_ClientSizeChanged");
            }
        }

        #endregion
    }
}
