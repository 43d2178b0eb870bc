/*
 * Builds a throwaway Content Manager database for each test, holding a container record "Case 7"
 * with one child record "Letter" backed by a file on disk, and points the static
 * ContentManagerHelper at it. The tests then check two things: exporting a record to a local file
 * for review, and building a project from the container, including that building it again gives
 * the same project.
 */
using System;
using System.IO;
using System.Linq;
using OCL_CM_Common;
using OCL_CM_NET_SDK;
using RapidRedact;
using Xunit;

namespace Tests.ContentManager
{
    // A database in a temp folder holding a container with one record, as the launcher and the Review
    // Tool reach it once past the ContentManagerIntegration gate. ContentManagerHelper is static, so the
    // Content Manager tests run one at a time (one collection).
    public abstract class ContentManagerTestBase
    {
        /// <summary>
        /// xunit creates a new instance for every test, so the GUID folder gives each test its own
        /// database and fresh record numbers.
        /// </summary>
        protected readonly string _folder = Path.Combine(Path.GetTempPath(), "cm-tests-" + Guid.NewGuid().ToString("N"));
        protected readonly ICmConnection _cm;
        protected readonly long _container;
        protected readonly long _original;

        protected ContentManagerTestBase()
        {
            _cm = ContentManagerNetSdk.Connect(new CmDatabase("T1", _folder));
            // Both statics are reset here because a test may leave them changed;
            // FinalisedItemIsUpdatedInTheProjectRecord, for one, swaps DocumentConfig for the
            // project's config.
            ContentManagerHelper.ContentManagerConnection = _cm;
            ContentManagerHelper.DocumentConfig = ContentManagerHelper.DefaultConfig;
            _container = _cm.CreateRecord(2, "Case 7", null, 0, 0);
            _original = _cm.CreateRecord(1, "Letter", NewFile("letter.tif", "original"), _container, 0);
        }

        protected string NewFile(string name, string text)
        {
            // Each file gets its own GUID subfolder, so one test can create the same name several
            // times without overwriting, as the review job tests do with "W - Letter.rxf".
            var path = Path.Combine(_folder, Guid.NewGuid().ToString("N"), name);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, text);
            return path;
        }
    }

    [Collection("ContentManager")]
    public class ContentManagerHelperTests : ContentManagerTestBase
    {
        [Fact]
        public void RecordIsExportedToATempFileForReview()
        {
            Assert.False(ContentManagerHelper.IsContainer(_original.ToString()));
            Assert.True(ContentManagerHelper.IsContainer(_container.ToString()));

            var path = ContentManagerHelper.MakeDocumentFile(_original.ToString(), true);

            // The exported name comes from the record title "Letter" plus the stored file's
            // extension ".tif", not from the stored name "letter.tif".
            Assert.Equal("Letter.tif", Path.GetFileName(path));
            Assert.Equal("original", File.ReadAllText(path));
            // This is a round trip: MakeContentManagerPath wraps the record number, and
            // GetObjectId must give back the same number.
            Assert.Equal(_original.ToString(), ContentManagerHelper.GetObjectId(ContentManagerHelper.MakeContentManagerPath(_original.ToString())));
        }

        [Fact]
        public void ProjectIsMadeFromAContainerOnce()
        {
            // A second child whose .mp4 file is expected to be listed but marked Unsupported,
            // while the .tif original is Unprocessed.
            _cm.CreateRecord(1, "Interview", NewFile("interview.mp4", "video"), _container, 0);

            var project = ContentManagerHelper.CreateProjectFromContainer(_container.ToString());

            Assert.Equal("Case 7", project.Title);
            Assert.Equal(ProjectItemStatus.Unprocessed, project.Items[_original.ToString()].Status);
            Assert.Equal(ProjectItemStatus.Unsupported, project.Items.Values.Single(i => i.ContentManagerItem.Title == "Interview").Status);
            Assert.True(ContentManagerHelper.IsProject(project.SaveLocation));
            // Stores a final redacted record in the container, related to the original. Building
            // the project again must reuse the saved project and still list two items, so the
            // redacted output is not added as a third item.
            _cm.CreateRecord(ContentManagerHelper.FinalRecordTypeUri, "R - Letter", NewFile("R - Letter.pdf", "redacted"), _container, _original);
            var again = ContentManagerHelper.CreateProjectFromContainer(_container.ToString());
            Assert.Equal(project.SaveLocation, again.SaveLocation);
            Assert.Equal(2, again.Items.Count);
        }
    }
}
