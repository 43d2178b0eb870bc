/*
 * Checks the launcher's folder job and its welcome presenter without starting the launcher. Each
 * test gets a temp folder with three input files and a Redacted Files subfolder. A folder job is
 * stepped through as job-complete handling would mark files, the presenter switches views and
 * persists projects, and a project made of the folder's files is shown in the projects view.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using OCL_UI;
using RapidRedact;
using WelcomeLauncher;
using WelcomeLauncher.Presenters;
using Xunit;

namespace Tests.Launcher
{
    public class LauncherTests : IDisposable
    {
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "launcher-" + Guid.NewGuid().ToString("N"));

        public LauncherTests()
        {
            // The subfolder is a directory, not an input file, so the job counts only the three
            // files.
            Directory.CreateDirectory(Path.Combine(_dir, "Redacted Files"));
            // Written out of name order, so a.pdf coming first shows the job orders its files by
            // name.
            foreach (var name in new[] { "c.tif", "a.pdf", "b.docx" })
                File.WriteAllText(Path.Combine(_dir, name), "pages");
        }

        public void Dispose()
        {
            Directory.Delete(_dir, true);
        }

        [Fact]
        public void FolderRunGoesThroughTheInputFilesAndCountsHowEachEnded()
        {
            using (var job = new RedactFolderJob(_dir, false))
            {
                Assert.True(job.FolderExists);
                Assert.Equal(3, job.RemainingFileCount);

                // As the launcher's job-complete handling marks them: a.pdf redacted and deleted,
                // b.docx failed, c.tif redacted but its delete failed twice.
                Assert.Equal(Path.Combine(_dir, "a.pdf"), job.NextFilePath);
                // a.pdf is marked redacted and drops out, so NextFilePath moves on to b.docx.
                job.MarkFileRedacted(job.NextFilePath);
                var failed = job.NextFilePath;
                Assert.True(job.IncludesFile(failed));
                // Marking b.docx skipped removes it from the job, so IncludesFile turns false
                // afterwards.
                job.MarkFileSkipped(failed);
                // c.tif is marked delete-failed and then redacted, counting once as not deleted
                // and once as redacted.
                job.MarkFileDeleteFailed(job.NextFilePath);
                job.MarkFileRedacted(job.NextFilePath);

                Assert.Null(job.NextFilePath);
                Assert.False(job.IncludesFile(failed));
                Assert.Equal(new[] { 2, 1, 1, 0 },
                    new[] { job.RedactedFileCount, job.SkippedFileCount, job.NotDeletedFileCount, job.RemainingFileCount });
            }

            // A folder that doesn't exist gives a job with nothing to do rather than an exception.
            using (var missing = new RedactFolderJob(Path.Combine(_dir, "none"), false))
            {
                Assert.False(missing.FolderExists);
                Assert.Equal(0, missing.RemainingFileCount);
            }
        }

        [Fact]
        public void PresenterSwitchesViewsOnceTheMainFormIsSetAndTellsListeners()
        {
            var presenter = new MainWelcomePresenter();
            using (var form = new OdlMainForm())
            {
                form.Show();
                // Before SetOdlMainForm, ChangeView has no effect and CurrentView stays null.
                presenter.ChangeView(presenter.AboutView);
                Assert.Null(presenter.CurrentView);

                presenter.SetOdlMainForm(form);
                var told = new List<IOdlView>();
                // Subscribed only after the form is set, so just the next two changes are
                // recorded.
                presenter.ViewChangeEvent += (s, e) => told.Add(e.View);
                presenter.ChangeView(presenter.WelcomeView);
                presenter.ChangeView(presenter.ProjectsView);

                Assert.Same(presenter.ProjectsView, presenter.CurrentView);
                Assert.True(presenter.ProjectsView.Visible);
                Assert.False(presenter.WelcomeView.Visible);
                Assert.Equal(new IOdlView[] { presenter.WelcomeView, presenter.ProjectsView }, told);
            }
        }

        [Fact]
        public void DroppedFolderProjectShowsItsFilesInTheProjectsView()
        {
            // As the launcher makes a project of a dropped folder: its top-level files, unredacted.
            var project = new Project(ProjectSourceType.FileSystem, Path.GetFileName(_dir), _dir, false);
            // Items are keyed by their full path.
            foreach (var filePath in Directory.GetFiles(_dir))
                project.Items.Add(filePath, new ProjectItem(project, filePath));
            var presenter = new MainWelcomePresenter();

            presenter.ProjectsView.Add(new ProjectView(project));

            // Each project view holds one list view, whose second column holds the file names.
            var list = presenter.ProjectsView.ProjectViews.Single().Controls.OfType<OdlListView>().Single();
            Assert.Equal(new[] { "a.pdf", "b.docx", "c.tif" },
                list.Items.Cast<ListViewItem>().Select(i => i.SubItems[1].Text).OrderBy(n => n));
        }

        [Fact]
        public void ClosingKeepsOnlyTheProjectShownForTheNextStart()
        {
            // As the launcher shows one dropped folder after another, persisting them on close.
            var presenter = new MainWelcomePresenter();
            var first = new Project(ProjectSourceType.FileSystem, "first", _dir, false);
            var second = new Project(ProjectSourceType.FileSystem, "second", _dir, false);
            presenter.ProjectsView.Add(new ProjectView(first));
            // Persisting after each add shows that the second save replaces the first instead of
            // adding to it.
            presenter.PersistProjects();
            presenter.ProjectsView.Add(new ProjectView(second));
            presenter.PersistProjects();

            // The saved files sit in the shared PersistedProjectsDir, so they are deleted in
            // finally.
            var saved = Directory.GetFiles(Project.PersistedProjectsDir, "*.redactproj");
            try
            {
                Assert.Equal(new[] { second.Id }, saved.Select(path => Project.Load(path).Id));
            }
            finally
            {
                foreach (var path in saved)
                    File.Delete(path);
            }
        }
    }
}
