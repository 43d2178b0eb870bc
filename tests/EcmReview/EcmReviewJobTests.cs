/*
 * Drives EcmReviewJob against the ECM server held by the base class, through EcmHelper's static
 * state. The constructor sets that state and Dispose clears it, so each test starts connected with
 * no document config. Each test builds jobs with NewJob from the same switches the Review Tool
 * receives, then checks what the server holds afterwards: working-file versions and locks,
 * redacted output linked to the original, and project item status. The tests share that static
 * state, so they sit in the EcmHelper collection, which keeps xUnit from running them in parallel
 * with each other.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Microsoft.Win32;
using NORDALIN;
using NORDALIN_UI;
using OCL_Trapeze;
using OCL_UI;
using RapidRedact;
using RapidRedact.Reporting;
using RapidRedactShared;
using RapidRedactSharedUI;
using ScanReviewTool;
using WelcomeLauncher;
using Xunit;

namespace Tests.EcmReview
{
    /// <summary>
    /// The Review Tool's ECM job, made as MainReviewForm makes it past the licence gate, against the
    /// ECM server stand-in on a free port.
    /// </summary>
    [Collection("EcmHelper")]
    public class EcmReviewJobTests : Tests.Ecm.EcmServerTestBase
    {
        public EcmReviewJobTests()
        {
            // The EcmHelper calls below go through this static instance, so it must be set before
            // any of them.
            EcmHelper.EcmInstance = new NORDALIN.Ecm(new EcmParams(_server.Url));
            // As the launcher hands a dropped document over: the default config, no project.
            EcmHelper.DefaultConfig = null;
            // DocumentConfig copies DefaultConfig after DefaultConfig is nulled, so both start
            // null; tests that need a project's settings assign DocumentConfig themselves.
            EcmHelper.DocumentConfig = EcmHelper.DefaultConfig;
        }

        public override void Dispose()
        {
            EcmHelper.EcmInstance = null;
            // Cleared before base.Dispose so that no static reference to this test's connection
            // outlives it into the next test in the collection.
            EcmHelper.DefaultConfig = EcmHelper.DocumentConfig = null;
            base.Dispose();
        }

        /// <summary>
        /// Gives the Review Tool's switches: job 1, a document source, the local copy as /file and
        /// the ECM path of documentId as /origin, which ties the job to that server document.
        /// </summary>
        private EcmReviewJob NewJob(string documentId, string sourceFile) =>
            new EcmReviewJob(new ReviewToolCommandLine(new[] { "/job:1", "/source:Document", "/file:" + sourceFile, "/origin:" + EcmHelper.MakeEcmPath(documentId) }));

        [Fact]
        public async Task WorkingCopyIsUploadedAndLockedByADraftVersionAndASecondLockIsRefused()
        {
            var original = _server.Import(LocalFile("letter.tif", "pages"));
            var job = NewJob(original, LocalFile("letter.tif", "pages"));

            // The checks below show that this send links the working copy to the original and
            // leaves it locked by this job.
            var workingId = await job.SendWorkingFile(LocalFile("W - letter.rxf", "w1"), true);

            Assert.Equal(workingId, (await EcmHelper.GetLinkedWorkingFile(original)).Id);
            var reviewer = NewJob(workingId, LocalFile("W - letter.rxf", "w1"));
            // A job opened on the working file reports the original's ECM path as its Origin, not
            // the working file's own path.
            Assert.Equal(EcmHelper.MakeEcmPath(original), reviewer.Origin);
            // The first job still holds the lock, so the second job's attempt to take it fails
            // with status 403.
            Assert.Equal(403, Assert.Throws<EcmException>(() => reviewer.EnsureWorkingFileLocked()).StatusCode);

            // Once the first job releases the lock, the reviewer can take it, and its send adds
            // version 2 to the same document instead of creating a new one.
            Assert.True(job.UnlockWorkingFile());
            reviewer.EnsureWorkingFileLocked();
            await reviewer.SendWorkingFile(LocalFile("W - letter2.rxf", "w2"), true);
            var working = await EcmHelper.EcmInstance.GetDocument(workingId);
            Assert.Equal(2, working.CurrentVersionNumber);
            Assert.Equal("w2", File.ReadAllText(await EcmHelper.MakeDocumentFile(workingId)));
            // The reviewer never unlocks, so a fresh job on the same document is still refused
            // after the second version is in.
            Assert.Throws<EcmException>(() => NewJob(workingId, LocalFile("W - letter.rxf", "w2")).EnsureWorkingFileLocked());
        }

        [Fact]
        public async Task FinalisedOutputGoesBackLinkedToTheOriginalThenAsANewVersionAndTheItemIsCompleted()
        {
            var original = _server.Import(LocalFile("letter.tif", "pages"));
            // The project, its default save location fA1 and its redact definitions are saved to
            // ECM before the jobs run, so the item status can be read back from that saved
            // document at the end.
            var project = await EcmHelper.CreateProjectFromEcmFolder("fA1");
            project.DefaultSaveLocation = "fA1";
            // The definitions are loaded so that GetDefinitionId can resolve the redacted
            // definition name checked below.
            await EcmHelper.LoadRedactDefinitions();
            var projectDocumentId = await EcmHelper.SaveProjectToEcmDocument(project);
            // From here the static DocumentConfig is the saved project's config instead of null.
            EcmHelper.DocumentConfig = project.EcmIntegrationConfig;
            var items = new List<IOutputItem> { new RedactedFile(new DestinationType(DestinationMedia.Ecm, DocumentFormats.Pdf)) };
            // Each of two rounds uses a fresh job and sends twice, so there are four sends in all.
            // That is why the redacted document ends at version 4 with the last round's text, %PDF
            // r2.
            foreach (var text in new[] { "%PDF r1", "%PDF r2" })
            {
                var job = NewJob(original, LocalFile("letter.tif", "pages"));
                await job.PrepareForFinalization();
                var output = new OutputProcessor(items, null, LocalFile("R - letter.pdf", text), null, null,
                    new RedactionsData { PagesWithRedactions = 1, TotalRedactions = 2 }, null, null, null, job);
                // The first send of the first round creates the redacted document linked to the
                // original; every later send adds a version to it.
                Assert.True(await output.SendOutputItemOk(1));
                // As a second redacted copy would be sent: a new version of the first.
                Assert.True(await output.SendOutputItemOk(1));
                // The page total of 3 passed here and the 2 redactions in RedactionsData are the
                // values the project item shows afterwards.
                await output.FinalizeOutput(3);
            }

            // Single() also proves that four sends left one link on the original, not four.
            var redacted = await EcmHelper.EcmInstance.GetDocument((await EcmHelper.EcmInstance.GetDocumentLinks(original)).Single().Target.Id);
            Assert.Equal(new[] { "letter", "pdf", EcmHelper.GetDefinitionId(EcmHelper.RedactedDefinitionName) }, new[] { redacted.Name, redacted.Extension, redacted.Definition.Id });
            Assert.Equal(4, redacted.CurrentVersionNumber);
            Assert.Equal("%PDF r2", File.ReadAllText(await EcmHelper.MakeDocumentFile(redacted.Id)));
            // The project is reloaded from its ECM document, so the status checked is the saved
            // one, not an in-memory copy.
            var item = (await EcmHelper.CreateProjectFromEcmDocumentId(projectDocumentId)).Items[original];
            Assert.Equal(new object[] { ProjectItemStatus.Complete, 3, 2 }, new object[] { item.Status, item.TotalPages, item.TotalRedactions });
        }

        [Fact]
        public async Task HighVolumeProjectHandsOutTheNextUnprocessedItemAndASkipMovesItToProcessed()
        {
            var file = _server.AddFile("Case 12");
            var first = _server.Import(LocalFile("a.pdf", "a"), file);
            var second = _server.Import(LocalFile("b.pdf", "b"), file);
            // The high-volume setting is read from the current user's registry when the project is
            // made. It is written just before and removed in finally, so it cannot leak into other
            // tests even if creation throws.
            const string key = RapidRedact.RapidRedact.RegistryRoot + @"\Settings";
            using (var settings = Registry.CurrentUser.CreateSubKey(key))
                settings.SetValue(nameof(Settings.HighVolumeProjects), "True");
            Project project;
            try
            {
                project = await EcmHelper.CreateProjectFromEcmFile(file);
            }
            finally
            {
                using (var settings = Registry.CurrentUser.CreateSubKey(key))
                    settings.DeleteValue(nameof(Settings.HighVolumeProjects), false);
            }
            // IsHighVolume shows that the registry value was read during creation.
            Assert.True(project.IsHighVolume);

            // As the launcher's RedactNext, then the Review Tool's Skip button.
            EcmHelper.DocumentConfig = project.EcmIntegrationConfig;
            // The first document is handed out first.
            Assert.Equal(first, await EcmHelper.GetNextProjectDocumentId(project));
            var job = NewJob(first, LocalFile("a.pdf", "a"));
            Assert.True((await job.GetProject()).IsHighVolume);
            // The skip goes through the job, which loads the project itself. After it, the next
            // call hands out the second document and a third call returns null, because a
            // handed-out item is no longer unprocessed.
            await job.UpdateProjectSkipDocument();
            Assert.Equal(second, await EcmHelper.GetNextProjectDocumentId(project));
            Assert.Null(await EcmHelper.GetNextProjectDocumentId(project));

            var saved = await EcmHelper.CreateProjectFromEcmFile(file);
            Assert.Equal(ProjectItemStatus.Skipped, saved.ProcessedItems[first].Status);
            Assert.Equal(new[] { second }, saved.InProgressItems.Keys);
            // This reads the list view that ProjectView builds; the single in-progress row carries
            // the document id as its text.
            var inProgress = new ProjectView(saved).Controls.OfType<OdlListView>().Single().Items.Cast<ListViewItem>();
            Assert.Equal(second, inProgress.Single().Text);

            // Finalised again after an earlier run sent its redacted output, so only a new version goes out.
            SynchronizationContext.SetSynchronizationContext(null);
            var items = new List<IOutputItem> { new RedactedFile(new DestinationType(DestinationMedia.Ecm, DocumentFormats.Pdf)) };
            // The first pass sends without finalising, as an earlier run would; the second sends
            // again and finalises with 1 page.
            foreach (var finalise in new[] { false, true })
            {
                var reviewJob = NewJob(second, LocalFile("b.pdf", "b"));
                await reviewJob.PrepareForFinalization();
                var output = new OutputProcessor(items, null, LocalFile("R - b.pdf", "%PDF"), null, null, new RedactionsData(), null, null, null, reviewJob);
                Assert.True(await output.SendOutputItemOk(1));
                if (finalise)
                    await output.FinalizeOutput(1);
            }
            var processed = (await EcmHelper.CreateProjectFromEcmFile(file)).ProcessedItems[second];
            // The item moves to the processed items as Redacted and keeps the name b, from b.pdf
            // without its extension.
            Assert.Equal(new object[] { ProjectItemStatus.Redacted, "b" }, new object[] { processed.Status, processed.Name });
        }

        [Fact]
        public async Task LaunchersProjectStartWritesTheProjectsConfigThatTheReviewToolReads()
        {
            var file = _server.AddFile("Case 12");
            var first = _server.Import(LocalFile("a.pdf", "a"), file);
            var project = await EcmHelper.CreateProjectFromEcmFile(file);
            // The config file is deleted first, so the file the Review Tool reads later can only
            // be the one RedactNext writes.
            File.Delete(EcmHelper.DocumentConfigFilePath);

            // The launcher's start of the project's next document.
            using (var launcher = new MainWelcomeForm())
            {
                // As in the integrations test below, clearing the context keeps the awaited
                // continuations from being posted to another thread's WinForms context.
                SynchronizationContext.SetSynchronizationContext(null);
                // RedactNext is private, so it is called by reflection and its returned Task is
                // awaited.
                await (Task)typeof(MainWelcomeForm).GetMethod("RedactNext", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(launcher, new object[] { project });
            }
            // As the Review Tool process starts, with no config in memory.
            EcmHelper.DefaultConfig = EcmHelper.DocumentConfig = null;
            // With both configs null, the job can only find the project through the config file
            // that RedactNext wrote.
            var reviewed = await NewJob(first, LocalFile("a.pdf", "a")).GetProject();
            // The file is removed again so that it does not carry into other tests.
            File.Delete(EcmHelper.DocumentConfigFilePath);

            // The ?. keeps a null project from throwing before the assert, so a miss shows up as
            // an Id mismatch.
            Assert.Equal(project.Id, reviewed?.Id);
        }

        [Fact]
        public void IntegrationsPaneSignsInToTheServerAndSaveHandsTheClientOn()
        {
            // Save changes process-wide Settings, so the four values it touches are kept as a
            // tuple and restored in finally.
            var saved = (Settings.EcmServerUrl, Settings.EcmAuthMethod, Settings.EcmUsername, Settings.ContentManagerConnection);
            try
            {
                var page = new SettingsIntegrations(null, new TrapezePlugin(), new OCL_Trapeze.Trapeze());
                var host = new Form();
                host.Controls.Add(page);
                host.Show();
                // DoEvents lets the shown form create its handles and run its load events before
                // the private controls are reached.
                Application.DoEvents();
                // The control stays disabled without the ECM licence; its Authenticate handler is called behind that gate.
                var control = (EcmServerControl)typeof(SettingsIntegrations).GetField("ecmServerControl", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(page);
                control.EcmServerUrl = _server.Url;
                control.AuthMethod = AuthMethod.Windows;
                // Mono posts WinForms continuations to the process's first UI thread, which may be another test's.
                SynchronizationContext.SetSynchronizationContext(null);
                // Invoke returns before sign-in finishes, so the loop below polls EcmInstance for
                // up to 200 × 50 ms, which is ten seconds.
                typeof(EcmServerControl).GetMethod("Authenticate_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(control, new object[] { null, EventArgs.Empty });
                for (var i = 0; i < 200 && control.EcmInstance == null; i++)
                    Thread.Sleep(50);
                // With Windows authentication, the username is taken from the user running the
                // process.
                Assert.Equal(Environment.UserName, control.Username);
                ((RadioButton)typeof(SettingsIntegrations).GetField("radioButtonComSdk", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(page)).Checked = true;

                // The COM SDK radio is checked first, and IsValid must pass before Save.
                Assert.True(page.IsValid());
                page.Save();

                Assert.Equal(new object[] { _server.Url, AuthMethod.Windows, Environment.UserName }, new object[] { Settings.EcmServerUrl, Settings.EcmAuthMethod, Settings.EcmUsername });
                // Save hands EcmHelper the control's own signed-in client, the same object and not
                // a new connection.
                Assert.Same(control.EcmInstance, EcmHelper.EcmInstance);
                host.Dispose();
            }
            finally
            {
                (Settings.EcmServerUrl, Settings.EcmAuthMethod, Settings.EcmUsername, Settings.ContentManagerConnection) = saved;
            }
        }
    }
}
