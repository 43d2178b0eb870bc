/*
 * Appends a page file to the plugin's document and saves it to a working path, then closes. This
 * happens on the form's first activation. On load the form moves just past the right edge of every
 * screen. The timer's tick moves it back to its saved position. Saved passes the plugin's save
 * result to the caller.
 */
using System;
using System.Windows.Forms;
using OCL_Trapeze;
using OCL_UI;
using RapidRedact;

namespace RapidRedactSharedUI
{
    public partial class AddFirstPageForm : OdlForm
    {
        private readonly string _pageFilePath;
        private readonly TrapezePlugin _plugin;
        private readonly string _workingFilePath;
        /// <summary>
        /// Ensures the work runs only once, even if the form is activated again.
        /// </summary>
        private bool _firstActivation = true;
        /// <summary>
        /// Stores the Left value from before the form was moved off screen, for ShowMe to restore.
        /// </summary>
        private int _savedLeft;

        public AddFirstPageForm(TrapezePlugin plugin, string pageFilePath, string workingFilePath)
        {
            InitializeComponent();
            CustomisationHelper.Customise(this);

            _plugin = plugin;
            _pageFilePath = pageFilePath;
            _workingFilePath = workingFilePath;
        }

        /// <summary>
        /// Stays false until AddFirstPage has run, then holds the result of the final Save call.
        /// </summary>
        public bool Saved { private set; get; }

        void AddFirstPage()
        {
            // The steps run in order: append the page, save as the working path, mark the document
            // unique and changed, then save again.
            _plugin.AppendDocument(_pageFilePath, false, false);
            _plugin.RemoveTiffThumbnails = false;
            _plugin.SaveAs(_workingFilePath);
            _plugin.TypeOfCurrentDocument = DocumentTypes.Unique;
            _plugin.DocumentChanged = true;
            Saved =_plugin.Save();
        }

        int GetMaxScreenRight()
        {
            // Starts from the primary screen and keeps the largest right edge; working areas
            // ending at 1920 and 3840 give 3840.
            var maxRight = Screen.PrimaryScreen.WorkingArea.Right;

            foreach(var screen in Screen.AllScreens)
            {
                maxRight = Math.Max(screen.WorkingArea.Right, maxRight);
            }

            return maxRight;
        }

        void HideMe()
        {
            _savedLeft = Left;
            Left = GetMaxScreenRight() + 1;
        }

        void ShowMe()
        {
            Left = _savedLeft;
        }

        private void AddFirstPageForm_Load(object sender, EventArgs e)
        {
            HideMe();
        }

        private void AddFirstPageForm_Activated(object sender, EventArgs e)
        {
            if (!_firstActivation)
            {
                return;
            }

            // Cleared before the work starts, so an activation raised during it returns early.
            _firstActivation = false;
            timer.Start();
            AddFirstPage();
            // Closing raises FormClosing, which stops the timer.
            Close();
        }

        private void timer_Tick(object sender, EventArgs e)
        {
            ShowMe();
        }

        private void AddFirstPageForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            timer.Stop();
        }
    }
}
