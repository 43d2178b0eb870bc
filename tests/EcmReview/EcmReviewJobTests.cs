using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using Microsoft.Win32;
using NORDALIN;
using RapidRedact;
using RapidRedactShared;
using ScanReviewTool;
using Xunit;

namespace Tests.EcmReview
{
    /// <summary>
    /// The Review Tool's ECM job, made as MainReviewForm makes it past the licence gate, against the
    /// ECM server stand-in on a free port.
    /// </summary>
    [Collection("EcmHelper")]
    public class EcmReviewJobTests : IDisposable
    {
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "ecmreview-" + Guid.NewGuid().ToString("N"));
        private readonly EcmServer.EcmServer _server;

        public EcmReviewJobTests()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            _server = new EcmServer.EcmServer(Path.Combine(_dir, "repository"), port);
            _server.Start();
            EcmHelper.EcmInstance = new NORDALIN.Ecm(new EcmParams(_server.Url));
            // As the launcher hands a dropped document over: the default config, no project.
            EcmHelper.DefaultConfig = null;
            EcmHelper.DocumentConfig = EcmHelper.DefaultConfig;
            EcmHelper.DocumentConfig.ProjectDocumentId = null;
        }

        public void Dispose()
        {
            EcmHelper.EcmInstance = null;
            EcmHelper.DefaultConfig = EcmHelper.DocumentConfig = null;
            _server.Dispose();
            Directory.Delete(_dir, true);
        }

        private string LocalFile(string name, string text)
        {
            var path = Path.Combine(_dir, name);
            File.WriteAllText(path, text);
            return path;
        }

        private EcmReviewJob NewJob(string documentId, string sourceFile) =>
            new EcmReviewJob(new ReviewToolCommandLine(new[] { "/job:1", "/source:Document", "/file:" + sourceFile, "/origin:" + EcmHelper.MakeEcmPath(documentId) }));

        [Fact]
        public async Task WorkingCopyIsUploadedAndLockedByADraftVersionAndASecondLockIsRefused()
        {
            var original = _server.Import(LocalFile("letter.tif", "pages"));
            var job = NewJob(original, LocalFile("letter.tif", "pages"));

            var workingId = await job.SendWorkingFile(LocalFile("W - letter.rxf", "w1"), true);

            Assert.Equal(workingId, (await EcmHelper.GetLinkedWorkingFile(original)).Id);
            var reviewer = NewJob(workingId, LocalFile("W - letter.rxf", "w1"));
            Assert.Equal(EcmHelper.MakeEcmPath(original), reviewer.Origin);
            Assert.Equal(403, Assert.Throws<EcmException>(() => reviewer.EnsureWorkingFileLocked()).StatusCode);

            Assert.True(job.UnlockWorkingFile());
            reviewer.EnsureWorkingFileLocked();
            await reviewer.SendWorkingFile(LocalFile("W - letter2.rxf", "w2"), true);
            var working = await EcmHelper.EcmInstance.GetDocument(workingId);
            Assert.Equal(2, working.CurrentVersionNumber);
            Assert.Equal("w2", File.ReadAllText(await EcmHelper.MakeDocumentFile(workingId)));
            Assert.Throws<EcmException>(() => NewJob(workingId, LocalFile("W - letter.rxf", "w2")).EnsureWorkingFileLocked());
        }

        [Fact]
        public async Task FinalisedOutputGoesBackLinkedToTheOriginalThenAsANewVersionOfIt()
        {
            var original = _server.Import(LocalFile("letter.tif", "pages"));
            var redacted = new RedactedFile(new DestinationType(DestinationMedia.Ecm, DocumentFormats.Pdf));
            foreach (var text in new[] { "r1", "r2" })
            {
                var job = NewJob(original, LocalFile("letter.tif", "pages"));
                await job.PrepareForFinalization();
                Assert.True(await OutputProcessor.SendToEcmOk(redacted, LocalFile("R - letter.pdf", text), job, null));
            }

            var link = (await EcmHelper.EcmInstance.GetDocumentLinks(original)).Single();
            var output = await EcmHelper.EcmInstance.GetDocument(link.Target.Id);
            Assert.Equal(new[] { "letter", "pdf", EcmHelper.GetDefinitionId(EcmHelper.RedactedDefinitionName) }, new[] { output.Name, output.Extension, output.Definition.Id });
            Assert.Equal(2, output.CurrentVersionNumber);
            Assert.Equal("r2", File.ReadAllText(await EcmHelper.MakeDocumentFile(output.Id)));
        }

        [Fact]
        public async Task HighVolumeProjectHandsOutTheNextUnprocessedItemAndASkipMovesItToProcessed()
        {
            var file = _server.AddFile("Case 12");
            var first = _server.Import(LocalFile("a.pdf", "a"), file);
            var second = _server.Import(LocalFile("b.pdf", "b"), file);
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
            Assert.True(project.IsHighVolume);

            // As the launcher's RedactNext, then the Review Tool's Skip button.
            EcmHelper.DocumentConfig = project.EcmIntegrationConfig;
            Assert.Equal(first, await EcmHelper.GetNextProjectDocumentId(project));
            var job = NewJob(first, LocalFile("a.pdf", "a"));
            Assert.True((await job.GetProject()).IsHighVolume);
            await job.UpdateProjectSkipDocument();
            Assert.Equal(second, await EcmHelper.GetNextProjectDocumentId(project));
            Assert.Null(await EcmHelper.GetNextProjectDocumentId(project));

            var saved = await EcmHelper.CreateProjectFromEcmFile(file);
            Assert.Equal(ProjectItemStatus.Skipped, saved.ProcessedItems[first].Status);
            Assert.Equal(new[] { second }, saved.InProgressItems.Keys);
        }
    }
}
