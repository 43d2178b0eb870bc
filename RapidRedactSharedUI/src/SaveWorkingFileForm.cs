/*
 * Saves the plugin's working file while a marquee progress form stays open but starts off screen.
 * Load moves the form past the right edge of every screen. The first Activated event calls the
 * plugin's Save synchronously, records the result in Saved and closes the form. Each one-second
 * timer tick moves the form back to its stored left position, and closing stops the timer.
 */
using OCL_Trapeze;
using OCL_UI;
using RapidRedact;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;


namespace RapidRedactSharedUI
{
    public class SaveWorkingFileForm : OdlForm
    {
        #region Member Variables
        private readonly TrapezePlugin _plugin;

        /// <summary>
        /// The Left value stored by HideMe during Load and restored by ShowMe.
        /// </summary>
        private int _savedLeft;

        /// <summary>
        /// Ensures the save runs only once, even though moving the form back into view can activate
        /// it again.
        /// </summary>
        private bool _firstActivation = true;

        private IContainer components;
        private OdlProgressBar progressBar;
        private OdlLabel progressLabel;
        private Timer timer;
        #endregion


        #region Construction
        public SaveWorkingFileForm(TrapezePlugin plugin)
        {
            InitializeComponent();

            // perform 2nd stage of customisation
            CustomisationHelper.Customise(this);

            _plugin = plugin;
        }
        #endregion


        #region Properties
        /// <summary>
        /// Stays false unless the first activation has run and Save returned true.
        /// </summary>
        public bool Saved { get; private set; }
        #endregion


        #region Event Handlers
        private void SaveWorkingFileForm_Load(object sender, EventArgs e)
        {
            // hide this window, because this form needs to be visible to make
            // the save work properly even though it looks better hidden
            HideMe();
        }


        private void SaveWorkingFileForm_Activated(object sender, EventArgs e)
        {
            // only do this on the first activation, not any later one that
            // occurs when we move the window back into view
            if (!_firstActivation)
            {
                return;
            }

            _firstActivation = false;
            // Starts the timer, which keeps ticking every 1000 ms until FormClosing stops it.
            timer.Start();

            // synchronous save, which allows the next batch on the current batch to open properly
            Saved = _plugin.Save();
            Close();
        }


        private void timer_Tick(object sender, EventArgs e)
        {
            ShowMe();
        }


        private void SaveWorkingFileForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            timer.Stop();
        }
        #endregion


        #region Overrides
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion


        #region Private Methods
        /// <summary>
        /// Starts from the primary screen and keeps the largest right edge. Example: screens ending
        /// at 1920 and 3840 give 3840, so HideMe puts the form at 3841.
        /// </summary>
        private int GetMaxScreenRight()
        {
            int maxRight = Screen.PrimaryScreen.WorkingArea.Right;

            foreach (var screen in Screen.AllScreens)
            {
                maxRight = Math.Max(screen.WorkingArea.Right, maxRight);
            }

            return maxRight;
        }


        private void HideMe()
        {
            // hide the window by moving it past the right edge of the rightmost screen (off screen)
            _savedLeft = Left;
            Left = GetMaxScreenRight() + 1;
        }


        private void ShowMe()
        {
            // make the window visible
            Left = _savedLeft;
        }
        #endregion


        #region Windows Form Designer generated code
        private void InitializeComponent()
        {
            components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(SaveWorkingFileForm));
            progressBar = new OdlProgressBar();
            progressLabel = new OdlLabel();
            timer = new Timer(components);
            SuspendLayout();
            //
            // progressBar
            //
            resources.ApplyResources(progressBar, "progressBar");
            progressBar.Name = "progressBar";
            progressBar.Style = ProgressBarStyle.Marquee;
            //
            // progressLabel
            //
            resources.ApplyResources(progressLabel, "progressLabel");
            progressLabel.BackColor = Color.FromArgb(70, 77, 86);
            progressLabel.ForeColor = Color.White;
            progressLabel.Name = "progressLabel";
            //
            // timer
            //
            timer.Enabled = true;
            timer.Interval = 1000;
            timer.Tick += new EventHandler(timer_Tick);
            //
            // SaveWorkingFileForm
            //
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            ControlBox = false;
            Controls.Add(progressLabel);
            Controls.Add(progressBar);
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "SaveWorkingFileForm";
            ShowIcon = false;
            ShowInTaskbar = false;
            Sizable = false;
            Activated += new EventHandler(SaveWorkingFileForm_Activated);
            FormClosing += new FormClosingEventHandler(SaveWorkingFileForm_FormClosing);
            Load += new EventHandler(SaveWorkingFileForm_Load);
            ResumeLayout(false);
            PerformLayout();
        }
        #endregion
    }
}
