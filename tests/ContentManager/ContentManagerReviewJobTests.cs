/*
 * Drives ContentManagerReviewJob, built from a Review Tool command line whose origin is a Content
 * Manager path, against the base class's database. The tests cover three things: storing finalised
 * output as a record related to the original, check-out locking of a working record shared by two
 * jobs, and writing an item's progress back into the project record while a ProjectView watches
 * that record's version.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using OCL_CM_Common;
using OCL_UI;
using RapidRedact;
using RapidRedact.Reporting;
using RapidRedactShared;
using ScanReviewTool;
using WelcomeLauncher;
using Xunit;

namespace Tests.ContentManager
{
    [Collection("ContentManager")]
    public class ContentManagerReviewJobTests : ContentManagerTestBase
    {
        /// <summary>
        /// The /origin argument names the record the job works on and /file a local copy of its
        /// document; the job number and source are fixed for every test.
        /// </summary>
        private static ContentManagerReviewJob NewJob(long uri, string sourceFile) =>
            new ContentManagerReviewJob(new ReviewToolCommandLine(new[] { "/job:1", "/source:Document", "/file:" + sourceFile,
                "/origin:" + ContentManagerHelper.MakeContentManagerPath(uri.ToString()) }));

        [Fact]
        public void FinalisedOutputIsStoredAsARecordRelatedToTheOriginal()
        {
            var job = NewJob(_original, NewFile("Letter.tif", "original"));
            var config = ContentManagerHelper.DocumentConfig.Redacted;

            // SendOutputItem returns the number of the new record, which the checks below match
            // against the original's single related record.
            var uri = job.SendOutputItem(NewFile("R - Letter.pdf", "redacted"), config.DefaultRecordTypeUri, _original, true, config);

            // Single also proves the original has exactly one related record after one upload.
            var output = _cm.GetRelatedRecords(_original).Single();
            Assert.Equal(uri, output.Uri);
            Assert.Equal("R - Letter", output.Title);
            Assert.Equal(_container, output.ContainerUri);
            Assert.True(output.Final);
            // The stored content is checked by exporting the new record back into the test folder
            // and reading the file.
            Assert.Equal("redacted", File.ReadAllText(_cm.ExportDocument(uri, _folder)));

            // A report whose upload fails, here to a record that is gone, is not counted as sent.
            var report = new ReportOutputItem(ReportType.GetTypeForCode("redaction list"), DestinationMedia.ContentManager) { Path = ContentManagerHelper.MakeContentManagerPath("999") };
            // Minimal report data: a one-page redacted document with no redactions, just enough
            // for the "redaction list" report to be built before its upload is tried.
            var reportData = NewFile("Letter.xml", "<RapidRedact><RedactedDocument version=\"3\" pages=\"1\"><AutoRedacts /><Redactions /></RedactedDocument></RapidRedact>");
            var processor = new OutputProcessor(new List<IOutputItem> { report }, null, null, null, reportData, null, new RapidRedactTempFileHelper("CmTests"), new TestNotifier(), null, job);
            // Result blocks until the send task completes, giving false for the failed upload.
            Assert.False(processor.SendOutputItemOk(1).Result);
        }

        [Fact]
        public void CheckedOutWorkingRecordRefusesASecondCheckoutUntilClosed()
        {
            var first = NewJob(_original, NewFile("Letter.tif", "original"));
            // The first job creates the working record as a related record of the original and
            // then releases it, so later jobs can open it by its own number.
            first.SendWorkingFile(NewFile("W - Letter.rxf", "w1"), 1, _original, ContentManagerHelper.DocumentConfig.Working, true);
            var working = _cm.GetRelatedRecords(_original).Single().Uri;
            Assert.True(first.UnlockWorkingFile());

            var reviewer = NewJob(working, NewFile("W - Letter.rxf", "w1"));
            var other = NewJob(working, NewFile("W - Letter.rxf", "w1"));
            // A job opened on the working record reports the original's path as its Origin, so the
            // working record is resolved back to the record it was made from.
            Assert.Equal(ContentManagerHelper.MakeContentManagerPath(_original.ToString()), reviewer.Origin);
            reviewer.EnsureWorkingFileLocked();
            // While the reviewer holds the check-out, a second job's attempt throws CmException.
            Assert.Throws<CmException>(() => other.EnsureWorkingFileLocked());

            // Storing a new working file through the holder raises the record's revision to 2 and
            // keeps the lock, as the repeated throw shows.
            reviewer.SendWorkingFile(NewFile("W - Letter.rxf", "w2"), 1, _original, ContentManagerHelper.DocumentConfig.Working, true);
            Assert.Equal(2, _cm.GetRecord(working).Revision);
            Assert.Throws<CmException>(() => other.EnsureWorkingFileLocked());

            Assert.True(reviewer.UnlockWorkingFile());
            // Once the reviewer unlocks, the other job can check the record out without an
            // exception.
            other.EnsureWorkingFileLocked();
        }

        [Fact]
        public void FinalisedItemIsUpdatedInTheProjectRecord()
        {
            var project = ContentManagerHelper.CreateProjectFromContainer(_container.ToString());
            // The project's own config replaces the default, so the job below writes to the
            // project record by its settings.
            ContentManagerHelper.DocumentConfig = project.ContentManagerConfig;
            var view = new ProjectView(project);
            // RefreshContentManagerProject is private, so it is reached by reflection and called
            // with false.
            var refresh = typeof(ProjectView).GetMethod("RefreshContentManagerProject", BindingFlags.NonPublic | BindingFlags.Instance);
            refresh.Invoke(view, new object[] { false }); // as the launcher's timer does: the first only notes the version

            NewJob(_original, NewFile("Letter.tif", "original")).UpdateProjectItemInfo(ProjectItemStatus.Complete, 3, 1, 2);

            var item = ContentManagerHelper.CreateProjectFromRecord(project.SaveLocation).Items[_original.ToString()];
            Assert.Equal(ProjectItemStatus.Complete, item.Status);
            Assert.Equal(3, item.TotalPages);
            // After one item update the project record's current version is 2, and the next
            // refresh sees that change and returns true.
            Assert.Equal(2, ContentManagerHelper.GetContentManagerItem(project.SaveLocation).CurrentVersionNumber);
            Assert.True((bool)refresh.Invoke(view, new object[] { false }));
            // The row is found by its title in column 1; column 3 must now show the 3 total pages
            // passed to UpdateProjectItemInfo.
            var row = view.Controls.OfType<OdlListView>().Single().Items.Cast<ListViewItem>().Single(r => r.SubItems[1].Text == "Letter");
            Assert.Equal("3", row.SubItems[3].Text);
        }
    }
}
