/*
 * A bottom-of-window control that hosts a Trapeze plug-in and the Finalize, Close, Redaction
 * Targets and optional Skip buttons. Each button click is relayed through a public event for an
 * outside listener, and any exception a listener throws is logged rather than propagated.
 * Initialize has to supply the plug-in before the control loads, because the Load handler sizes it
 * and adds it to the button panel. On every resize, the page-loading progress bar and label are
 * re-laid out depending on the control's width.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using OCL_UI;
using OCL_Logging;
using OCL_Trapeze;

namespace ScanReviewTool
{

    public partial class ReviewView : UserControl, IOdlView
    {
        /// <summary>
        /// Raised from the matching private click handlers with the button as sender; nothing
        /// happens when no listener is attached.
        /// </summary>
        public event EventHandler FinalizeButton_Click;
        public event EventHandler CloseButton_Click;
        public event EventHandler RedactionTargetsButton_Click;
        public event EventHandler SkipButton_Click;

        /// <summary>
        /// Read by ReviewView_Load; if Initialize has not run by then, the Add fails and the error
        /// is only logged.
        /// </summary>
        private TrapezePlugin _trapezePlugin;
        private OdlButton _skipButton;

        public ReviewView()
        {
            InitializeComponent();
            // Built here with the finalise button's size but kept out of every panel until
            // DisplaySkipButton adds it.
            _skipButton = new OdlButton() { Anchor = AnchorStyles.Right | AnchorStyles.Bottom, Name = "skipButton", Size = finaliseButton.Size, Text = "&Skip", OdlButtonGroup = OdlButtonGroup.SecondaryButton };
            _skipButton.Click += skipButton_Click;
        }

        public void Initialize(TrapezePlugin trapezePlugin)
        {
            _trapezePlugin = trapezePlugin;
        }

        public Panel PluginPlaceholderPanel => pluginPlaceholderPanel;
        public ProgressBar PageLoadingProgressBar => pageLoadingProgressBar;
        public OdlLabel ProgressLabel => progressLabel;
        public OdlButton FinaliseButton => finaliseButton;
        public OdlButton RedactionTargetsButton => redactionTargetsButton;
        public OdlButton SkipButton => _skipButton;

        public void DisplaySkipButton()
        {
            // Makes repeated calls no-ops, so the buttons are shifted left only once.
            if (splitContainer.Panel2.Controls.Contains(_skipButton)) return;

            splitContainer.Panel2.Controls.Add(_skipButton);
            _skipButton.TabIndex = 2;

            // Places Skip 10 px left of Finalize and moves Redaction Targets 10 px left of Skip.
            // With the designer layout, Finalize at X 524 and an 80 px Skip give Skip X 434, and
            // the 130 px Redaction Targets button lands at X 294.
            _skipButton.Location = new Point(finaliseButton.Location.X - _skipButton.Width - 10, finaliseButton.Location.Y);
            redactionTargetsButton.Location = new Point(_skipButton.Location.X - redactionTargetsButton.Width - 10, redactionTargetsButton.Location.Y);
        }

        private void ReviewView_Load(object sender, EventArgs e)
        {
            try
            {
                splitContainer.Panel2.BackColor = Theme.Current.Layer1BGC;
                // The plug-in takes the hidden placeholder panel's size and sits in the same panel
                // beside it.
                _trapezePlugin.Size = pluginPlaceholderPanel.Size;
                splitContainer.Panel2.Controls.Add(_trapezePlugin);

                progressLabel.BackColor = Theme.Current.Layer1BGC;
                // The designer's sample text is cleared and the bar hidden, so both start empty.
                progressLabel.Text = "";
                pageLoadingProgressBar.Visible = false;
            }
            catch(Exception ex)
            {
                Log.Error(ex, "Error during ReviewView_Load");
            }
        }
        
        private void finaliseButton_Click(object sender, EventArgs e)
        {
            try
            {
                if (FinalizeButton_Click != null) FinalizeButton_Click(sender, e);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Failed to handle finaliseButton_Click");
            }
        }

        private void closeButton_Click(object sender, EventArgs e)
        {
            try
            {
                if (CloseButton_Click != null) CloseButton_Click(sender, e);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Failed to handle closeButton_Click");
            }
        }

        private void redactionTargetsButton_Click(object sender, EventArgs e)
        {
            try
            {
                if (RedactionTargetsButton_Click != null) RedactionTargetsButton_Click(sender, e);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Failed to handle redactionTargetsButton_Click");
            }
        }

        private void skipButton_Click(object sender, EventArgs e)
        {
            try
            {
                if (SkipButton_Click != null) SkipButton_Click(sender, e);
            }
            catch (Exception ex)
            {
                string message = "Failed to handle skipButton_Click";
                Log.Error(ex, message);
            }
        }

        private void ReviewView_Resize(object sender, System.EventArgs e)
        {
            try
            {
                // Bar width for controls between 800 and 900 px wide; wider controls step up
                // below.
                int width = 150;

                // Narrow case, with everything left-aligned at X 10. At the designer's 700 px,
                // Redaction Targets is at X 388, so the bar gets Min(310, 338) = 310 and the label
                // 338.
                if (this.Width < 800)
                {
                    width = Math.Min(310, redactionTargetsButton.Location.X - 50);
                    pageLoadingProgressBar.Width = width;
                    pageLoadingProgressBar.Location = new System.Drawing.Point(10, pageLoadingProgressBar.Location.Y);
                    progressLabel.Width = redactionTargetsButton.Location.X - 50;
                    progressLabel.Location = new System.Drawing.Point(10, progressLabel.Location.Y);
                    progressLabel.TextAlign = ContentAlignment.TopLeft;
                }
                else
                {
                    // Width 1000 exactly still gets 250, because both tests are strict.
                    if (this.Width > 900) width = 250;
                    if (this.Width > 1000) width = 350;
                    int x = (this.Width / 2) - (width / 2);
                    pageLoadingProgressBar.Width = width;
                    pageLoadingProgressBar.Location = new System.Drawing.Point(x, pageLoadingProgressBar.Location.Y);

                    // The label is centred on the control's midpoint and reaches the Redaction
                    // Targets button. At Width 950 the right-anchored button sits at X 638 (388 +
                    // 250), giving width (638 - 475) * 2 = 326 and X 312; the bar is 250 wide at X
                    // 350.
                    width = (redactionTargetsButton.Location.X - this.Width / 2) * 2;
                    x = (this.Width / 2) - (width / 2);
                    progressLabel.Width = width;
                    progressLabel.Location = new System.Drawing.Point(x, progressLabel.Location.Y);
                    progressLabel.TextAlign = ContentAlignment.TopCenter;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Error during ReviewView_Resize");
            }
        }
    }
}
