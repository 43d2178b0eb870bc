using System;
using System.IO;
using OCL_CM_Common;
using OCL_Logging;
using RapidRedact;
namespace ScanReviewTool
{
    /// <summary>
    /// Review job whose source is a Content Manager record. _recordUri is the original record and
    /// _workingUri the working record (0 before there is one). The working record is checked out
    /// while it is reviewed, which is what "locked" means here.
    /// </summary>
    public class ContentManagerReviewJob : ScanReviewJob
    {
        private long _recordUri;
        private long _workingUri;
        private bool _workingCheckedOut;

        public ContentManagerReviewJob(ReviewToolCommandLine cmd) : base(cmd)
        {
            var uri = Convert.ToInt64(ContentManagerHelper.GetObjectId(cmd.Origin));
            var extension = Path.GetExtension(SourcePath).ToLower();
            var isWorkingFile = extension == ".rxf" ||
                                extension == ".rrpdf";

            if (isWorkingFile)
            {
                // A working file came from a working record, whose original is the record it is
                // related to
                if (!ContentManagerHelper.EnsureConnected())
                {
                    Log.Error("Failed to create ContentManagerReviewJob. Couldn't connect to Content Manager.", 1);
                    throw new Exception("Failed to get Content Manager connection.");
                }

                _workingUri = uri;
                SetDocOriginOfWorkingFile();
            }
            else
            {
                SetDocOrigin(uri);
            }
        }

        private ICmConnection _cm { get { return ContentManagerHelper.ContentManagerConnection; } }
        /// <summary>
        /// When no related original was found, the working record stands in as its own origin.
        /// </summary>
        private bool RedactLinksNotPossible { get { return _recordUri == _workingUri; } }

        /// <summary>
        /// Store the output as a new revision of the original's related record of that record type,
        /// or else as a new record related to the original. A finalised record takes no revisions.
        /// </summary>
        public long SendOutputItem(string filePath, long recordTypeUri, long originalUri, bool finalise,
            ContentManagerRedactOutputConfig config)
        {
            Log.Verbose("Sending Redact output item to Content Manager");

            // Outputs of the plain document record type can't be told from other records, so they
            // always become new records
            var uri = recordTypeUri == ContentManagerHelper.DocumentRecordTypeUri
                ? -1L : ContentManagerHelper.GetRelatedRecord(originalUri, recordTypeUri);
            if (uri != -1L && !SaveAsNewRevision(uri, filePath))
                uri = -1L;

            if (uri == -1L)
            {
                var container = string.IsNullOrEmpty(config.OutputContainer)
                    ? _cm.GetRecord(originalUri).ContainerUri
                    : Convert.ToInt64(config.OutputContainer);
                uri = _cm.CreateRecord(recordTypeUri, Path.GetFileNameWithoutExtension(filePath), filePath, container, originalUri);
                Log.Verbose($"Created new record: {uri}");
            }

            if (finalise)
                _cm.Finalise(uri);
            return uri;
        }

        /// <summary>
        /// Store the working file; a draft save keeps the working record checked out for later saves.
        /// </summary>
        public void SendWorkingFile(string filePath, long recordTypeUri, long originalUri,
            ContentManagerRedactOutputConfig config, bool draft)
        {
            Log.Verbose("Sending a working file to Content Manager");

            if (_workingCheckedOut)
            {
                _cm.CheckIn(_workingUri, filePath);
                _workingCheckedOut = false;
            }
            else
            {
                _workingUri = SendOutputItem(filePath, recordTypeUri, originalUri, false, config);
            }

            if (draft)
                EnsureWorkingFileLocked();
        }

        public void MoveOriginal()
        {
            var destination = ContentManagerHelper.DocumentConfig.ProcessedOriginals;
            if (String.IsNullOrEmpty(destination))
                return;

            if (RedactLinksNotPossible)
                return;

            _cm.SetContainer(_recordUri, Convert.ToInt64(destination));
        }

        public void EnsureWorkingFileLocked()
        {
            if (_workingUri == 0 || _workingCheckedOut)
                return;

            _cm.CheckOut(_workingUri);
            _workingCheckedOut = true;
        }

        public bool UnlockWorkingFile()
        {
            if (_workingCheckedOut)
            {
                Log.Verbose("Undoing checkout of the Content Manager working record");
                try
                {
                    _cm.UndoCheckOut(_workingUri);
                    _workingCheckedOut = false;
                }
                catch (Exception exc)
                {
                    Log.Error(exc, "Failed to undo checkout of the working record in Content Manager");
                    return false;
                }
            }
            return true;
        }

        public void UpdateProjectItemInfo(
            ProjectItemStatus newStatus, int? totalPages, int? pagesWithRedactions = null, int? totalRedactions = null)
        {
            using (var _ = new LogTimer("ContentManagerReviewJob-UpdateProjectItemInfo"))
            {
                var projectDocId = ContentManagerHelper.DocumentConfig.ProjectDocumentId;
                if (String.IsNullOrEmpty(projectDocId))
                {
                    Log.Verbose("Can't update project item status without project record");
                    return; // It's possible to just not have a project record at all...
                }

                var project = ContentManagerHelper.LockProject(projectDocId);
                try
                {
                    var id = _recordUri.ToString();
                    if (!project.Items.ContainsKey(id))
                    {
                        Log.Error("Can't update project item status if project item doesn't exist!");
                        return;
                    }

                    var item = project.Items[id];
                    item.Status = newStatus;
                    // A null count means "unchanged"
                    if (totalPages != null)
                        item.TotalPages = totalPages;
                    if (pagesWithRedactions != null)
                        item.PagesWithRedactions = pagesWithRedactions;
                    if (totalRedactions != null)
                        item.TotalRedactions = totalRedactions;

                    ContentManagerHelper.SaveProjectToContentManager(project);
                }
                finally
                {
                    if (project.HaveLock)
                        ContentManagerHelper.ReleaseLockWithRevert(project);
                }
            }
        }

        /// <summary>
        /// Check out and check in the file as the record's new revision; false when that fails.
        /// </summary>
        private bool SaveAsNewRevision(long uri, string filePath)
        {
            try
            {
                _cm.CheckOut(uri);
                _cm.CheckIn(uri, filePath);
                return true;
            }
            catch (Exception exc)
            {
                Log.Error(exc, "Failed to store a new revision of the Redact output in Content Manager");
                return false;
            }
        }

        private void SetDocOrigin(long uri)
        {
            _recordUri = uri;
            _origin = ContentManagerHelper.MakeContentManagerPath(uri.ToString());
        }

        private void SetDocOriginOfWorkingFile()
        {
            try
            {
                var related = _cm.GetRelatedRecords(_workingUri);
                if (related.Count > 1)
                {
                    Log.Warning("Unexpected extra relationships on Content Manager working record.");
                }
                SetDocOrigin(related.Count == 0 ? _workingUri : related[0].Uri);
            }
            catch (Exception exc)
            {
                Log.Error(exc, "Failed to determine original record of the working record in Content Manager");
                SetDocOrigin(_workingUri);
            }
        }
    }
}
