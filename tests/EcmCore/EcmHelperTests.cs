using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using NORDALIN;
using RapidRedact;
using Xunit;

namespace Tests.EcmCore
{
    /// <summary>
    /// EcmHelper against the ECM server stand-in on a free port, signed in as the account running the
    /// tests. EcmHelper is static, so these tests run one at a time.
    /// </summary>
    [Collection("EcmHelper")]
    public class EcmHelperTests : Tests.Ecm.EcmServerTestBase
    {
        public EcmHelperTests()
        {
            EcmHelper.EcmInstance = new NORDALIN.Ecm(new EcmParams(_server.Url));
        }

        public override void Dispose()
        {
            // Cleared before base.Dispose stops the server and deletes the folder, so the static
            // instance is not left pointing at a stopped server.
            EcmHelper.EcmInstance = null;
            base.Dispose();
        }

        [Fact]
        public async Task DocumentIsDownloadedToATempFileForReview()
        {
            // LocalFile writes the file into the test folder; Import returns the new document's
            // repository id.
            var id = _server.Import(LocalFile("letter.txt", "Dear Sir"));

            var path = await EcmHelper.MakeDocumentFile(id);

            Assert.Equal("letter.txt", Path.GetFileName(path));
            Assert.Equal("Dear Sir", File.ReadAllText(path));
            // MakeEcmPath and GetObjectId must round-trip, giving back the same id.
            Assert.Equal(id, EcmHelper.GetObjectId(EcmHelper.MakeEcmPath(id, "dvA3")));
            // "fA1" is the folder that the other tests import into, so reading it as a document
            // must fail; xUnit's ThrowsAsync matches the exact type Exception, not a subclass.
            await Assert.ThrowsAsync<Exception>(() => EcmHelper.MakeDocumentFile("fA1"));
        }

        [Fact]
        public async Task ProjectFromAFolderListsItsDocuments()
        {
            var letter = _server.Import(LocalFile("letter.pdf", "pages"));
            var interview = _server.Import(LocalFile("interview.MP4", "video"));

            var project = await EcmHelper.CreateProjectFromEcmFolder("fA1");

            // The title is the folder's name with its id in brackets.
            Assert.Equal(new[] { "Documents (fA1)", "ECM" }, new[] { project.Title, project.SourceName });
            // OrderBy(k => k == interview) sorts false before true and is stable, so the expected
            // order holds whatever order the dictionary keys come in.
            Assert.Equal(new[] { letter, interview }, project.Items.Keys.OrderBy(k => k == interview));
            Assert.Equal(ProjectItemStatus.Unredacted, project.Items[letter].Status);
            // The document name is kept without its extension.
            Assert.Equal("letter", project.Items[letter].EcmDocument.Name);
            // The MP4 item is marked Unsupported, while the pdf is Unredacted.
            Assert.Equal(ProjectItemStatus.Unsupported, project.Items[interview].Status);
        }

        [Fact]
        public async Task ProjectItemStatusIsUpdatedUnderTheProjectDocumentsLock()
        {
            var letter = _server.Import(LocalFile("letter.pdf", "pages"));
            var project = await EcmHelper.CreateProjectFromEcmFolder("fA1");
            project.DefaultSaveLocation = "fA1";
            await EcmHelper.LoadRedactDefinitions();
            var projectDocumentId = await EcmHelper.SaveProjectToEcmDocument(project);
            // The first save returns the new project document's id; the save below returns null.
            Assert.True(await EcmHelper.IsEcmDocumentRedactProject(projectDocumentId));
            // Saved again, as a refreshed project is: a new version of its document.
            Assert.Null(await EcmHelper.SaveProjectToEcmDocument(project));

            // As the Review Tool marks a finalised item.
            var locked = await EcmHelper.LockProject(projectDocumentId);
            // While the project is locked, another version cannot be created through the Ecm
            // instance.
            Assert.Throws<EcmException>(() => EcmHelper.EcmInstance.CreateDocumentVersion(projectDocumentId, "Other"));
            locked.Items[letter].Status = ProjectItemStatus.Complete;
            locked.Items[letter].TotalRedactions = 4;
            EcmHelper.ReleaseLockWithSave(locked);

            var loaded = await EcmHelper.CreateProjectFromEcmDocumentId(projectDocumentId);
            Assert.Equal(new[] { project.Id, projectDocumentId, projectDocumentId }, new[] { loaded.Id, loaded.SaveLocation, loaded.EcmIntegrationConfig.ProjectDocumentId });
            // Three versions: one from the first save, one from the second save and one from the
            // save on release.
            Assert.Equal(3, loaded.EcmDocument.CurrentVersionNumber);
            // The Complete status set on the locked copy reads back as Redacted.
            Assert.Equal(ProjectItemStatus.Redacted, loaded.Items[letter].Status);
            Assert.Equal(4, loaded.Items[letter].TotalRedactions);
            // After the release, the copy no longer holds the lock.
            Assert.False(locked.HaveLock);
        }

        [Fact]
        public async Task FinalisedOutputGoesBackLinkedToItsOriginalInTheOutputFolder()
        {
            var ecm = EcmHelper.EcmInstance;
            var originalId = _server.Import(LocalFile("letter.tif", "pages"));
            var original = await ecm.GetDocument(originalId);
            var config = new EcmRedactDocumentConfig { OutputFolder = "Redacted", NameSuffix = " - Redacted", Publish = true };
            await EcmHelper.LoadRedactDefinitions();

            // The output takes the original's name plus NameSuffix and the local file's extension,
            // and goes into a folder named by OutputFolder.
            var id = await EcmHelper.SaveDocument(original, LocalFile("out.pdf", "redacted"), config, EcmHelper.GetDefinitionId(EcmHelper.RedactedDefinitionName));

            var output = await ecm.GetDocument(id);
            var folder = await ecm.GetFolder(output.Parent.Id);
            // The Redacted folder sits under fA1, which is the original's folder.
            Assert.Equal(new[] { "letter - Redacted", "pdf", "Redacted", "fA1" }, new[] { output.Name, output.Extension, folder.Name, folder.Parent.Id });
            Assert.Equal(EcmHelper.RedactDocumentType.Redacted, await EcmHelper.GetRedactDocumentTypeFromDefinitionId(output.Definition.Id));
            var link = (await ecm.GetDocumentLinks(originalId)).Single();
            // There is exactly one link from the original, and it points at the output with the
            // redact output link type.
            Assert.Equal(new[] { id, await EcmHelper.GetRedactOutputLinkTypeId() }, new[] { link.Target.Id, link.LinkType.Id });
        }

        [Fact]
        public async Task OpenGovCaseFileBecomesAHighVolumeProjectOfItsInputs()
        {
            // A case file whose Redact Variables object names the folder of its inputs.
            var repository = JObject.Parse(File.ReadAllText(Path.Combine(_dir, "repository", "repository.json")));
            // Adds a case file qA35 whose fdA30 field refers to eoA33; that object's fdA31 field
            // names the Inputs folder fA34, and its fdA32 field is empty.
            foreach (var item in JArray.Parse(@"[
                { 'Id': 'dotdA16', 'Type': 'definition', 'InternalName': 'ois:type:opengovfile' },
                { 'Id': 'fdA30', 'Type': 'field', 'InternalName': 'redact:field:variables' },
                { 'Id': 'fdA31', 'Type': 'field', 'InternalName': 'redact:field:inputcontainer' },
                { 'Id': 'fdA32', 'Type': 'field', 'InternalName': 'redact:field:project' },
                { 'Id': 'fA34', 'Type': 'folder', 'Name': 'Inputs', 'Parent': { 'Id': 'fA1', 'Type': 'folder' } },
                { 'Id': 'eoA33', 'Type': 'electronicobject', 'Parent': { 'Id': 'fA1', 'Type': 'folder' },
                  '_Catalogue': [ { 'FieldValues': [ { 'Field': { 'Id': 'fdA31' }, 'Values': [ { 'Value': 'fA34' } ] }, { 'Field': { 'Id': 'fdA32' }, 'Values': [] } ] } ] },
                { 'Id': 'qA35', 'Type': 'file', 'Name': 'Case 9', 'Parent': { 'Id': 'fA1', 'Type': 'folder' }, 'Definition': { 'Id': 'dotdA16' },
                  '_Catalogue': [ { 'FieldValues': [ { 'Field': { 'Id': 'fdA30' }, 'Values': [ { 'Value': 'eoA33' } ] } ] } ] } ]"))
                repository["Items"][(string)item["Id"]] = item;
            repository["Next"] = 40;
            Directory.CreateDirectory(Path.Combine(_dir, "opengov", "repository"));
            File.WriteAllText(Path.Combine(_dir, "opengov", "repository", "repository.json"), repository.ToString());
            // Start reads from dir/repository, so this second server runs over the edited copy,
            // and the using block disposes it.
            using (var server = Tests.Ecm.EcmTestServer.Start(Path.Combine(_dir, "opengov")))
            {
                var input = server.Import(LocalFile("letter.pdf", "pages"), "qA35");
                // Repointed to the second server; Dispose still clears it.
                EcmHelper.EcmInstance = new NORDALIN.Ecm(new EcmParams(server.Url));
                await EcmHelper.LoadRedactDefinitions();

                var project = await EcmHelper.CreateProjectFromEcmFile("qA35");

                Assert.True(project.IsHighVolume);
                // The single input appears either as unprocessed or as in progress.
                Assert.Equal(new[] { input }, project.UnprocessedItemIds.Concat(project.InProgressItems.Keys));

                // New inputs are saved into the version opened for the update, and that version is released.
                var added = server.Import(LocalFile("memo.pdf", "memo"), "qA35");
                // This call picks up the new input; the second call checks that it was saved.
                await EcmHelper.CreateProjectFromEcmFile("qA35");
                var reopened = await EcmHelper.CreateProjectFromEcmFile("qA35");
                // Ordering by id == added puts the first input before the added one.
                Assert.Equal(new[] { input, added }, reopened.UnprocessedItemIds.Concat(reopened.InProgressItems.Keys).OrderBy(id => id == added));
            }
        }
    }
}
