/*
 * Drives the ECM client against a server that EcmServerTestBase starts on a free port over an
 * empty repository. Each test uploads files written into its own folder and checks, through the
 * client's calls, version release and download, batch uploads with links, and the refusal of a
 * second draft version.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using NORDALIN;
using Xunit;

namespace Tests.Ecm
{
    /// <summary>
    /// The ECM client against the server stand-in, started on a free port over a new repository.
    /// </summary>
    public class EcmClientTests : EcmServerTestBase
    {
        private readonly NORDALIN.Ecm _ecm;

        public EcmClientTests()
        {
            _ecm = new NORDALIN.Ecm(new EcmParams(_server.Url));
        }

        public override void Dispose()
        {
            // The client is disposed before the base class stops the server and deletes the
            // folder.
            _ecm.Dispose();
            base.Dispose();
        }

        /// <summary>
        /// Uploads into folder fA1, names the document after the file without its extension, and
        /// returns the new document id.
        /// </summary>
        private string Upload(string name, string text) =>
            _ecm.UploadDocument(new EcmUploadDocumentParams("fA1", LocalFile(name, text)) { Name = Path.GetFileNameWithoutExtension(name) });

        [Fact]
        public async Task DownloadGivesTheLatestReleasedVersion()
        {
            var id = Upload("letter.txt", "first");
            // A draft version is created and then released with new content, so the current
            // version number becomes 2.
            var versionId = _ecm.CreateDocumentVersion(id, "Edit");
            _ecm.ReleaseDocumentVersion(versionId, new EcmReleaseDocumentVersionParams(LocalFile("letter2.txt", "second")));

            var document = await _ecm.GetDocument(id);
            var path = await _ecm.DownloadDocument(document, Path.Combine(_dir, "out"), "letter.txt");

            Assert.Equal(2, document.CurrentVersionNumber);
            Assert.Equal("second", File.ReadAllText(path));
        }

        [Fact]
        public async Task BatchUploadLinksEachOutputToItsOriginalAndReportsAFailedItem()
        {
            var originalId = Upload("scan.tif", "pages");
            var batch = new EcmBatchUploadParams();
            // The first item publishes a PDF under a definition id and links it back to the
            // original with link type dsltA10.
            batch.BatchItems.Add(Tuple.Create(new EcmUploadDocumentParams("fA1", LocalFile("scan-redacted.pdf", "redacted")) { Name = "scan-redacted", DefinitionId = "dotdA10", Publish = true },
                new EcmBatchLinkParams(originalId, "dsltA10", true)));
            // The second item targets folder fA999, which the new repository doesn't have, so it
            // fails with 404 while the first still succeeds.
            batch.BatchItems.Add(Tuple.Create(new EcmUploadDocumentParams("fA999", LocalFile("audit.pdf", "audit")), new EcmBatchLinkParams(originalId, "dsltA10", true)));

            // The progress callback is ignored; results come back in the order the items were
            // added.
            var results = await _ecm.UploadDocuments(batch, (done, total) => { });

            Assert.True(results[0].Succeeded);
            Assert.Equal(404, ((EcmException)results[1].Exception).StatusCode);
            var output = await _ecm.GetDocument(results[0].NewDocumentId);
            Assert.Equal(new[] { "dotdA10", "pdf", "fA1" }, new[] { output.Definition.Id, output.Extension, output.Parent.Id });
            // The link is checked from both ends: the original points at the output, and the
            // output points back at the original.
            var fromOriginal = (await _ecm.GetDocumentLinks(originalId)).Single();
            Assert.Equal(new[] { output.Id, "dsltA10" }, new[] { fromOriginal.Target.Id, fromOriginal.LinkType.Id });
            Assert.Equal(originalId, (await _ecm.GetDocumentLinks(output.Id)).Single().Target.Id);
        }

        [Fact]
        public void ASecondDraftVersionIsRefusedUntilTheFirstIsReverted()
        {
            var id = Upload("working.rxf", "marks");
            _ecm.CreateDocumentVersion(id, "Review");

            // While a draft exists a second CreateDocumentVersion is refused with 403;
            // RevertDocumentVersion drops the draft so a new one can be made.
            var refused = Assert.Throws<EcmException>(() => _ecm.CreateDocumentVersion(id, "Review"));
            Assert.Equal(403, refused.StatusCode);

            _ecm.RevertDocumentVersion(id);
            Assert.NotNull(_ecm.CreateDocumentVersion(id, "Review"));
        }
    }
}
