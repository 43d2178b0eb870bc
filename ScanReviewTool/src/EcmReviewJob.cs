using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using NORDALIN;
using OCL_Logging;
using RapidRedact;
namespace ScanReviewTool
{
    /// <summary>
    /// Review job whose source lives in the ECM repository. _documentId is the original document
    /// and _workingId the working copy. A non-null _workingVersionId means a draft version of the
    /// working copy is held open, which is what "locked" means here.
    /// </summary>
    public class EcmReviewJob : ScanReviewJob
    {
        private string _documentId;
        private string _workingId;
        private string _workingVersionId;
        private EcmDocument _original;
        private Dictionary<string, EcmDocument> _linkedDocuments;
        private Project _project;

        public EcmReviewJob(ReviewToolCommandLine cmd) : base(cmd)
        {
            var docId = EcmHelper.GetObjectId(cmd.Origin);
            var extension = Path.GetExtension(SourcePath).ToLower();
            var isWorkingFile = extension == ".rxf" ||
                                extension == ".rrpdf";

            if (isWorkingFile)
            {
                // It's assumed if the input is one of these file types, that it is the results of a Redact working
                // file, which means now we need to figure out the actual origin...
                if (!EcmHelper.EnsureConnected())
                {
                    Log.Error("Failed to create EcmReviewJob. Couldn't connect to ECM.", 1);
                    throw new Exception("Failed to get Objective ECM connection.");
                }

                _workingId = docId;
                // The constructor can't be async, so the link lookup runs on the thread pool and
                // blocks. This keeps the awaits in SetDocOriginOfWorkingFile from resuming on the
                // UI thread this constructor may be running on.
                Task.Run(() => SetDocOriginOfWorkingFile()).GetAwaiter().GetResult();
            }
            else
            {
                // Otherwise, just assume the origin is what we already have...
                SetDocOrigin(docId);
            }
        }

        private Ecm _ecm { get { return EcmHelper.EcmInstance; } }
        /// <summary>
        /// When no link to an original was found, the working copy stands in as its own origin.
        /// Links and moves relative to the original then have nothing to act on.
        /// </summary>
        private bool RedactLinksNotPossible { get { return _documentId == _workingId; } }
        private bool WorkingFileIsLocked { get { return _workingVersionId != null; } }

        /// <summary> Should be called prior to FinalizeProject </summary>
        public async Task PrepareForFinalization()
        {
            EcmHelper.EnsureConnected();

            await SetLinkedDocuments();
        }

        /// <summary> Should be called once in relation to the origin, during finalization </summary>
        public async Task<string> SendOutputItem(string filePath, EcmRedactDocumentConfig config, string definitionId, 
            bool draft = false)
        {
            Log.Verbose("Sending Redact output item to ECM");

            // First we determine if we've possibly already sent an output of this definition
            var result = await SaveAsNewVersion(filePath, config, definitionId, draft);
            if (!String.IsNullOrEmpty(result))
                return result;

            // Otherwise, treat it as a new document and send it to output
            // Will need to request the original document for linking purposes, if we haven't already
            if (_original == null)
                _original = await _ecm.GetDocument(_documentId);

            // Reached on every call whose definition has no existing linked output. The linked
            // outputs are read again on the next call, so a second send of this definition
            // becomes a new version of the document made here.
            var documentId = await EcmHelper.SaveDocument(_original, filePath, config, definitionId, draft);
            _linkedDocuments = null;
            return documentId;
        }

        /// <summary> Public method to be called by other classes </summary>
        public async Task<string> SendWorkingFile(string filePath, bool draft = false)
        {
            Log.Verbose("Sending a working file to ECM");

            var config = EcmHelper.DocumentConfig.Working;

            if (EcmHelper.RedactDefinitionsByName == null)
                await EcmHelper.LoadRedactDefinitions();

            var definitionId = EcmHelper.GetDefinitionId(EcmHelper.WorkingDefinitionName);
            if (!String.IsNullOrEmpty(_workingId) && !String.IsNullOrEmpty(_workingVersionId))
            {
                // The working copy already has an open version, so the file goes into that version
                // instead of creating a new document.
                EcmHelper.ReleaseVersion(_workingVersionId, filePath, config, draft);
            }
            else
            {
                // This is the first save of the working copy. It becomes a new version of any
                // existing linked working document or, failing that, a new document linked to the
                // original.
                _workingId = await SendOutputItem(filePath, config, definitionId, draft);
            }

            // A draft save checks out a new version at once, so the working copy stays locked for
            // later saves. A final save leaves it released.
            _workingVersionId = draft == false ? 
                null : _ecm.CreateDocumentVersion(_workingId, config.VersionReason);
            return _workingId;
        }

        public async Task MoveOriginal()
        {
            var destination = EcmHelper.DocumentConfig.ProcessedOriginals;
            if (String.IsNullOrEmpty(destination))
                return;

            if (RedactLinksNotPossible)
                return;

            var document = await _ecm.GetDocument(_documentId);
            await EcmHelper.MoveDocument(document, destination);
        }

        public void EnsureWorkingFileLocked()
        {
            // Nothing to lock before a working copy exists, and nothing to do if a version is
            // already open. So repeated calls create at most one version.
            if (_workingId == null || String.IsNullOrEmpty(_workingVersionId) == false)
                return;
            
            _workingVersionId = _ecm.CreateDocumentVersion(_workingId, EcmHelper.DocumentConfig.Working.VersionReason);
        }

        public bool UnlockWorkingFile()
        {
            if (WorkingFileIsLocked)
            {
                Log.Verbose("Unlocking the ECM working file");
                try
                {
                    // Reverting discards the open version. The id is cleared only on success, so a
                    // failed unlock still reports the file as locked.
                    _ecm.RevertDocumentVersion(_workingId);
                    _workingVersionId = null;
                }
                catch (Exception exc)
                {
                    Log.Error(exc, "Failed to unlock the working file in ECM");
                    return false;
                }
            }
            return true;
        }

        public async Task UpdateProjectItemInfo(
            ProjectItemStatus newStatus, int? totalPages, int? pagesWithRedactions = null, int? totalRedactions = null)
        {
            using (var _ = new LogTimer("EcmReviewJob-UpdateProjectItemStatus"))
            {
                var projectDocId = EcmHelper.DocumentConfig.ProjectDocumentId;
                if (String.IsNullOrEmpty(projectDocId))
                {
                    Log.Verbose("Can't update project item status without project file ECM ID");
                    return; // It's possible to just not have a project file at all...
                }

                var project = await EcmHelper.LockProject(projectDocId);
                try
                {
                    if (project.IsHighVolume) // HighVolume implementation
                    {
                        // In high-volume projects, a document is tracked in InProgressItems until
                        // it is redacted or skipped. After that it moves to ProcessedItems.
                        if (!project.InProgressItems.ContainsKey(_documentId))
                        {
                            Log.Error($"Expected document '{_documentId}' to be in 'in progress' list");
                            return;
                        }

                        var current = await EcmHelper.GetEcmCurrentUser();
                        switch (newStatus)
                        {
                            // Statuses other than Working, Redacted and Skipped leave the
                            // high-volume project unchanged. The finally block still saves and
                            // releases the lock.
                            default:
                                return;
                            case ProjectItemStatus.Working:
                                project.InProgressItems[_documentId].UpdatedBy = current.Name;
                                project.InProgressItems[_documentId].UpdatedWhen = DateTime.UtcNow;
                                project.InProgressItems[_documentId].HasWorkingCopy = true;
                                break;

                            case ProjectItemStatus.Redacted:
                            case ProjectItemStatus.Skipped:
                                // _original is not set when every output went out as a new
                                // version of one already linked, so it is fetched here.
                                if (_original == null)
                                    _original = await _ecm.GetDocument(_documentId);
                                project.InProgressItems.Remove(_documentId);
                                var processedItem = new ProcessedProjectItem()
                                {
                                    Status = newStatus,
                                    Name = _original.Name,
                                    Extension = _original.Extension,
                                    ProcessedBy = current.Name,
                                    ProcessedWhen = DateTime.UtcNow
                                };
                                // Dictionary.Add throws if the document is already in
                                // ProcessedItems, for example when it is processed twice.
                                project.ProcessedItems.Add(_documentId, processedItem);
                                break;
                        }
                    }
                    else // Standard implementation
                    {
                        if (!project.Items.ContainsKey(_documentId))
                        {
                            Log.Error("Can't update project item status if project item doesn't exist!");
                            return;
                        }

                        var item = project.Items[_documentId];
                        item.Status = newStatus;
                        // A null count means "unchanged", so a status-only update keeps the
                        // earlier counts.
                        if (totalPages != null)
                            item.TotalPages = totalPages;
                        if (pagesWithRedactions != null)
                            item.PagesWithRedactions = pagesWithRedactions;
                        if (totalRedactions != null)
                            item.TotalRedactions = totalRedactions;
                    }
                }
                finally
                {
                    // Runs on every exit, including the early returns, so the project lock is
                    // always released and the project saved.
                    EcmHelper.ReleaseLockWithSave(project);
                }
            }
        }

        public async Task<Project> GetProject()
        {
            using (var _ = new LogTimer("EcmReviewJob-GetProject"))
            {
                // Cached for the life of the job, so later changes to the project in ECM are not
                // seen here.
                if (_project != null)
                    return _project;

                var documentId = EcmHelper.DocumentConfig.ProjectDocumentId;
                if (String.IsNullOrEmpty(documentId))
                {
                    Log.Info("Can't get project due to no project file ECM ID");
                    return null;
                }

                return _project = await EcmHelper.CreateProjectFromEcmDocumentId(documentId);
            }
        }

        public async Task UpdateProjectSkipDocument()
        {
            using (var _ = new LogTimer("EcmReviewJob-UpdateProjectSkipDocument"))
            {
                var projectDocumentId = EcmHelper.DocumentConfig.ProjectDocumentId;
                if (String.IsNullOrEmpty(projectDocumentId))
                {
                    Log.Verbose("Can't update project item status without project file ECM ID");
                    return; // It's possible to just not have a project file at all...
                }

                var ecmCurrentUser = await EcmHelper.GetEcmCurrentUser();
                // Fetched before the project is locked, so the lock is not held during this
                // round-trip.
                _original = await _ecm.GetDocument(_documentId);
                var project = await EcmHelper.LockProject(projectDocumentId);
                try
                {
                    project.InProgressItems.Remove(_documentId);

                    var processedItem = new ProcessedProjectItem()
                    {
                        Status = ProjectItemStatus.Skipped,
                        Name = _original.Name,
                        Extension = _original.Extension,
                        ProcessedBy = ecmCurrentUser.Name,
                        ProcessedWhen = DateTime.UtcNow
                    };
                    project.ProcessedItems.Add(_documentId, processedItem);

                    // The save happens inside the try, so a failed save falls through to the
                    // revert path instead.
                    EcmHelper.ReleaseLockWithSave(project);
                }
                catch (Exception exc)
                {
                    Log.Error(exc, "UpdateProjectSkipDocument failed");
                    // Any failure, including a duplicate key in ProcessedItems, reverts the
                    // project instead of saving partial changes.
                    EcmHelper.ReleaseLockWithRevert(project);
                }
            }
        }

        private async Task<string> SaveAsNewVersion(string filePath, EcmRedactDocumentConfig config, 
            string definitionId, bool draft = false)
        {
            try
            {
                // Ignore this if the definition id is the "original documents" one
                if (definitionId == EcmHelper.DocumentDefinitionId)
                    return null; // Cannot call this method with the original documents.

                if (_linkedDocuments == null)
                    await SetLinkedDocuments();

                // This checks if the document being sent matches a definition that already
                // has a document linked to the origin
                if (_linkedDocuments.ContainsKey(definitionId))
                {
                    var docId = _linkedDocuments[definitionId].Id;

                    // Opening a version and releasing it with the file replaces the content of the
                    // existing linked output.
                    var docVersionId = _ecm.CreateDocumentVersion(docId, config.VersionReason);
                    EcmHelper.ReleaseVersion(docVersionId, filePath, config, draft);
                    return docId;
                }
            }
            catch (Exception exc)
            {
                // Failures are logged and swallowed. Returning null makes the caller fall back to
                // creating a new document.
                Log.Error(exc, "Failed to determine if Redact output already exists in ECM");
            }
            return null;
        }

        private void SetDocOrigin(string docId)
        {
            _documentId = docId;
            _origin = EcmHelper.MakeEcmPath(docId);
        }

        private async Task SetDocOriginOfWorkingFile()
        {
            if (_workingId == null)
                return; // this means we're processing something else, and we'll get the origin elsewhere

            // This is a bit weird, but the working-file link could point at another working-file...
            // We don't want to filter the linked documents by file-type because the Working Directory
            // doesn't own the source files... so instead we'll look at link type.
            try
            {
                var links = await _ecm.GetDocumentLinks(_workingId);
                // A working copy with no links is treated as the original itself.
                if (links.Count == 0)
                {
                    SetDocOrigin(_workingId);
                    return;
                }

                if (links.Count > 1)
                {
                    Log.Warning("Unexpected extra links on ECM working file.");
                }

                // Only the first link is used when there are several. It must be a Redact-output
                // link, otherwise the working copy is treated as its own origin.
                var link = links[0];
                if (link.LinkType.Id != await EcmHelper.GetRedactOutputLinkTypeId())
                {
                    throw new Exception($"Invalid link type ({link.LinkType.Id}:{link.LinkType.Name}).");
                }

                var docOrigin = await _ecm.GetDocument(link.Target.Id);
                SetDocOrigin(docOrigin.Id);
            }
            catch (Exception exc)
            {
                Log.Error(exc, "Failed to determine original document from working file link in ECM");
                // Any lookup failure falls back to the working copy as origin.
                // RedactLinksNotPossible then becomes true.
                SetDocOrigin(_workingId);
            }
        }

        private async Task SetLinkedDocuments()
        {
            if (EcmHelper.RedactDefinitionsById == null)
                await EcmHelper.LoadRedactDefinitions();

            var definitions = EcmHelper.RedactDefinitionsById;

            // Replaced on every call, so a refresh before finalization picks up outputs sent since
            // the last call.
            _linkedDocuments = new Dictionary<string, EcmDocument>();
            var links = await _ecm.GetDocumentLinks(_documentId);
            foreach (var link in links)
            {
                if (link.LinkType.Id != await EcmHelper.GetRedactOutputLinkTypeId())
                    continue;

                var result = await _ecm.GetDocument(link.Target.Id);
                // Keyed by definition id, so at most one output per definition can be linked. A
                // second linked output with the same definition makes Add throw.
                if (definitions.ContainsKey(result.Definition.Id))
                    _linkedDocuments.Add(result.Definition.Id, result);
            }
        }
    }
}
