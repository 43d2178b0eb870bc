/*
 * Checks the project model in two ways. First, a project built from a folder's top-level files is
 * saved as a .redactproj file and loaded back with the same id, title, items and search targets.
 * Second, item statuses map to display texts and raise PropertyChanged on change. Each test gets a
 * fresh temp folder that Dispose removes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using RapidRedact;
using Xunit;

namespace Tests.Projects
{
    public class ProjectTests : IDisposable
    {
        /// <summary>
        /// The project folder sits one level below a unique parent, so its own name stays "Case
        /// 12", which the load test expects back as the title, while separate runs never share a
        /// folder.
        /// </summary>
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "project-" + Guid.NewGuid().ToString("N"), "Case 12");

        public ProjectTests()
        {
            // Creating Sub also creates the project folder. Directory.GetFiles does not list Sub,
            // so only the two written files become items.
            Directory.CreateDirectory(Path.Combine(_dir, "Sub"));
        }

        public void Dispose()
        {
            // Deletes the unique parent rather than just the project folder, so nothing is left in
            // the temp directory.
            Directory.Delete(Path.GetDirectoryName(_dir), true);
        }

        [Fact]
        public void ProjectFromAFolderListsItsFilesAndIsLoadedBackWithTheSameItems()
        {
            var letter = Path.Combine(_dir, "letter.tif");
            File.WriteAllText(letter, "pages");
            File.WriteAllText(Path.Combine(_dir, "memo.pdf"), "pages");

            // As the launcher makes a project of a dropped folder: its top-level files.
            var project = new Project(ProjectSourceType.FileSystem, Path.GetFileNameWithoutExtension(_dir), _dir, false);
            foreach (var filePath in Directory.GetFiles(_dir))
                project.Items.Add(filePath, new ProjectItem(project, filePath));
            project.Items[letter].Status = ProjectItemStatus.Complete;
            project.Items[letter].TotalPages = 3;
            project.SetRedactionTargets(new List<SearchTarget> { new PlainTextSearchTarget(Guid.NewGuid(), "Invoice", false, true, new List<ExemptionCode>(), true) });

            // The file goes into the shared persisted-projects folder, not the test folder, which
            // is why the finally block deletes it by hand.
            var path = project.SaveToDir(Project.PersistedProjectsDir);
            try
            {
                var loaded = Project.Load(path);

                Assert.Equal(".redactproj", Path.GetExtension(path));
                Assert.Equal(new[] { project.Id, "Case 12", "File System" }, new[] { loaded.Id, loaded.Title, loaded.SourceName });
                Assert.Equal(ProjectSourceType.DocumentManager, loaded.Source);
                // Keys are compared sorted, so the test does not depend on the order of the loaded
                // dictionary.
                Assert.Equal(project.Items.Keys.OrderBy(k => k), loaded.Items.Keys.OrderBy(k => k));
                var item = loaded.Items[letter];
                // Each loaded item is expected to point back to the loaded project, not the
                // original, and to use its file path as its id.
                Assert.Same(loaded, item.Project);
                Assert.Equal(letter, item.GetId());
                // The status saved as Complete is expected to read as Redacted after loading.
                // TotalPages survives, and PagesWithRedactions, never set, stays null.
                Assert.Equal(ProjectItemStatus.Redacted, item.Status);
                Assert.Equal(3, item.TotalPages);
                Assert.Null(item.PagesWithRedactions);
                Assert.Equal("Invoice", ((PlainTextSearchTarget)loaded.GetRedactionTargets().Single()).PlainTextTarget);
                Assert.Null(loaded.GetRedactionTemplate());
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void StatusesSetByTheToolsShowUnderTheProjectListFilters()
        {
            // An item with no project is enough for status and change-notification checks.
            var item = new ProjectItem(null, "letter.tif");
            var changed = new List<string>();
            item.PropertyChanged += (s, e) => changed.Add(e.PropertyName);

            Assert.Equal("Unredacted", item.Status.GetDisplayText());
            item.Status = ProjectItemStatus.ReadyForRotation;
            Assert.Equal("Being Redacted", item.Status.GetDisplayText());
            item.Status = ProjectItemStatus.Complete;
            // Complete is expected to equal Completed, with the display text "Redacted".
            Assert.Equal(ProjectItemStatus.Completed, item.Status);
            Assert.Equal("Redacted", item.Status.GetDisplayText());
            // Two assignments give exactly two notifications, both named Status, and no other
            // property names.
            Assert.Equal(new[] { "Status", "Status" }, changed);
        }
    }
}
