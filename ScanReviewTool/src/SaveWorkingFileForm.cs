/*
 * Saves the plug-in's working file behind a small progress form. The form loads parked just past
 * the right edge of every screen. On its first activation it starts a one-second timer, calls the
 * plug-in's Save synchronously, records the result in Saved and closes. A timer tick, which only
 * fires if the message loop runs meanwhile, moves the form back to where it loaded.
 */
using System;
using System.Windows.Forms;
using OCL_UI;
using OCL_Trapeze;
using RapidRedact;

namespace ScanReviewTool
{
    public partial class SaveWorkingFileForm : OdlForm
    {
        bool _firstActivation = true;
        readonly TrapezePlugin _plugin;
        int _savedLeft;

        public SaveWorkingFileForm(TrapezePlugin plugin)
        {
            InitializeComponent();
            CustomisationHelper.Customise(this);

            _plugin = plugin;
        }

        public bool Saved { get; private set; }

        private int GetMaxScreenRight()
        {
            int maxRight = Screen.PrimaryScreen.WorkingArea.Right;
            foreach (Screen screen in Screen.AllScreens)
                maxRight = Math.Max(screen.WorkingArea.Right, maxRight);
            return maxRight;
        }

        private void HideMe()
        {
            _savedLeft = Left;
            // The extra pixel puts the left edge beyond the rightmost working area of all
            // monitors.
            Left = GetMaxScreenRight() + 1;
        }

        private void ShowMe()
        {
            Left = _savedLeft;
        }

        private void SaveWorkingFileForm_Load(object sender, EventArgs e)
        {
            HideMe();
        }

        private void SaveWorkingFileForm_Activated(object sender, EventArgs e)
        {
            // Activated fires whenever the form regains focus, so this flag limits Save to a
            // single run.
            if (!_firstActivation) return;

            _firstActivation = false;
            timer.Start();
            Saved = _plugin.Save();
            Close();
        }

        private void timer_Tick(object sender, EventArgs e)
        {
            ShowMe();
        }

        private void SaveWorkingFileForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Stops the timer so no tick moves a closing form.
            timer.Stop();
        }
    }
}
