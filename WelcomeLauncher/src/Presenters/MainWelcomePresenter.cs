using System.IO;
using System.Linq;
using OCL_Logging;
using OCL_Trapeze;
using OCL_UI;
using OCL_UI.Events;
using RapidRedact;

namespace WelcomeLauncher.Presenters
{
    /// <summary>
    /// Owns one instance of each screen for its lifetime, so switching screens reuses them rather
    /// than rebuilding them. Also holds the launcher's hidden engine and plugin for the project
    /// views' dialogs.
    /// </summary>
    public class MainWelcomePresenter
    {
        private OdlMainForm _OdlMainForm;

        public MainWelcomePresenter()
        {
            WelcomeView = new WelcomeView();
            ProjectsView = new ProjectsView();
            AboutView = new AboutView();
            UpdateDefaultFoldersButtonText();
        }

        public event ViewChangeHandler ViewChangeEvent;

        public IOdlView CurrentView { get; private set; }

        public WelcomeView WelcomeView { get; }

        public ProjectsView ProjectsView { get; }

        public AboutView AboutView { get; }

        public Trapeze Trapeze { get; set; }

        public TrapezePlugin TrapezePlugin { get; set; }

        /// <summary>
        /// Only the first call takes effect; later calls are logged and ignored, so the form can't
        /// be swapped once set.
        /// </summary>
        public void SetOdlMainForm(OdlMainForm OdlMainForm)
        {
            if (_OdlMainForm != null)
            {
                Log.Error("MainPresenter already has OdlMainForm set");
                return;
            }

            _OdlMainForm = OdlMainForm;
        }

        public void ChangeView(IOdlView view)
        {
            // Until the form is set, view changes are dropped and CurrentView stays unchanged.
            if (_OdlMainForm == null)
            {
                Log.Error("OdlMainForm hasn't been set");
                return;
            }

            _OdlMainForm.ViewsArea.Show(view);
            CurrentView = view;

            if (ViewChangeEvent == null)
            {
                Log.Warning("Nothing is listening for MainPresenter ViewChangeEvent");
                return;
            }

            ViewChangeEvent.Invoke(this, new ViewChangeEventArgs(view));
        }

        /// <summary>
        /// Saves the projects shown to the projects folder, each under its id, so the next start
        /// loads them again. Once a project is shown, the files of projects no longer shown go.
        /// </summary>
        public void PersistProjects()
        {
            var savedFilePaths = ProjectsView.ProjectViews.Select(v => v.Project.SaveToDir(Project.PersistedProjectsDir)).ToList();
            if (savedFilePaths.Any())
            {
                foreach (var filePath in Directory.GetFiles(Project.PersistedProjectsDir, "*.redactproj").Except(savedFilePaths))
                {
                    File.Delete(filePath);
                }
            }
        }

        /// <summary>
        /// The tile names the input folder once default folders are set up, otherwise it offers to
        /// set them up.
        /// </summary>
        public void UpdateDefaultFoldersButtonText()
        {
            WelcomeView.TileDefaultFolders.Description = Settings.DefaultFoldersEnabled
                ? $"Redact every file in {Settings.DefaultFoldersInputFolderPath}"
                : "Set up an input folder and output folders, then redact every file in the input folder";
        }
    }
}
