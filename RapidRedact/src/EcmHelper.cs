using NORDALIN;
using OCL_Logging;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using NORDALIN_UI;

namespace RapidRedact
{
    public static class EcmHelper
    {
        private static NORDALIN.Ecm _ecmInstance;
        private static NORDALIN.EcmUser _ecmCurrentUser;
        private static EcmIntegrationConfig _defaultConfig;
        private static EcmIntegrationConfig _documentConfig;
        private static string _linkId;

        private const int _currentConfigVersion = 1;
        private const string _ecmPrefix = "ECM:";

        private const string _renditionLinkId = "dsltA8";
        private const string _redactOutputLinkTypeId = "dsltA10";

        private const string _documentDefinitionId = "dotdA9";
        private const string _redactClientId = "redact-client";
        private const string _redactedDefinitionName = "redact:type:finaldoc";
        private const string _auditDefinitionName = "redact:type:auditdoc";
        private const string _workingDefinitionName = "redact:type:workingdoc";
        private const string _reportDefinitionName = "redact:type:reportdoc";
        private const string _opengovFileDefinitionName = "ois:type:opengovfile";
        private const string _projectDefinitionName = "redact:type:projectdoc";

        private const string _documentTypeName = "document";

        // Need to first check v25R2 names and then fallback to v25R1 names
        private const string _redactedDefinitionName2 = "redact_type_final_doc";
        private const string _auditDefinitionName2 = "redact_type_audit_doc";
        private const string _workingDefinitionName2 = "redact_type_working_doc";
        private const string _reportDefinitionName2 = "redact_type_report_doc";
        private const string _opengovFileDefinitionName2 = "ois_type_opengov_file";

        private const string _redactedDefinitionName3 = "redact_final_document";        // Missing ':type' in name!
        private const string _auditDefinitionName3 = "redact_audit_document";           // Missing ':type' in name!
        private const string _workingDefinitionName3 = "redact_working_document";       // Missing ':type' in name!
        private const string _reportDefinitionName3 = "redact_report";                   // Missing ':type' in name!

        private const string _projectFieldName = "redact:field:project";
        private const string _variablesFieldName = "redact:field:variables";
        private const string _inputContainerFieldName = "redact:field:inputcontainer";
        private const string _processedOriginalsContainerFieldName = "redact:field:processedoriginalscontainer";
        private const string _workingCopiesContainerFieldName = "redact:field:workingcopiescontainer";
        private const string _finalisedCopiesContainerFieldName = "redact:field:finalisedcopiescontainer";
        private const string _auditCopiesContainerFieldName = "redact:field:auditcopiescontainer";
        private const string _reportsContainerFieldName = "redact:field:reportscontainer";

        private const string _projectFieldName2 = "redact_project";
        private const string _variablesFieldName2 = "redact_variables";
        private const string _inputContainerFieldName2 = "redact_input_container";
        private const string _processedOriginalsContainerFieldName2 = "redact_processed_originals_container";
        private const string _workingCopiesContainerFieldName2 = "redact_working_copies_container";
        private const string _finalisedCopiesContainerFieldName2 = "redact_finalised_copies_container";
        private const string _auditCopiesContainerFieldName2 = "redact_audit_copies_container";
        private const string _reportsContainerFieldName2 = "redact_reports_container";

        /// <summary>
        /// Make sure we have a connection to ECM server
        /// </summary>
        /// <returns>True if connection made</returns>
        public static bool EnsureConnected()
        {
            return EcmInstance != null ? true : false;
        }

        /// <summary>
        /// Manage connection to ECM server
        /// </summary>
        public static NORDALIN.Ecm EcmInstance
        {
            get
            {
                // Sign-in runs only while no connection exists. A cancelled form login returns
                // null and is tried again on the next access.
                if (_ecmInstance == null)
                {
                    var ecmParams = new NORDALIN.EcmParams(Settings.EcmServerUrl);
                    switch (Settings.EcmAuthMethod)
                    {
                        case NORDALIN_UI.AuthMethod.Form:
                            var ecmForm = new FormAuthentication(Properties.Resources.Icon, Settings.EcmServerUrl)
                            {
                                AuthMethod = Settings.EcmAuthMethod,
                                Username = Settings.EcmUsername,
                            };

                            // Show the login window in front of our main window
                            Processes.ProcessLauncher.TrySetForegroundWindow(ecmForm);

                            // Show the login window
                            if (ecmForm.ShowDialog() != DialogResult.OK)
                                return null;

                            // Set the session ID and cookie container as created by the authentication process
                            Settings.EcmAuthMethod = ecmForm.AuthMethod;
                            Settings.EcmUsername = ecmForm.Username;
                            _ecmInstance = ecmForm.EcmInstance;

                            break;

                        case NORDALIN_UI.AuthMethod.Windows:
                            _ecmInstance = new NORDALIN.Ecm(ecmParams);
                            break;

                        case NORDALIN_UI.AuthMethod.OAuth:
                            ecmParams.Product = "Redact";
                            ecmParams.AuthType = EcmAuthType.OAuthImplicit;
                            ecmParams.OAuthParams = new EcmOAuthParams(Settings.EcmRedactClientId);
                            _ecmInstance = new NORDALIN.Ecm(ecmParams);
                            break;
                    }
                }
                return _ecmInstance;
            }
            set
            {
                // The old connection is disposed only when it is being replaced by a different
                // object.
                if (_ecmInstance != null && _ecmInstance != value)
                    _ecmInstance.Dispose();
                _ecmInstance = value;
            }
        }

        /// <summary>
        /// Load and cache the User for the Ecm connection
        /// </summary>
        public static async Task<NORDALIN.EcmUser> GetEcmCurrentUser()
        {
            // The user is cached for the whole process, and assigning a new EcmInstance does not
            // clear it.
            if (_ecmCurrentUser == null)
                _ecmCurrentUser = _ecmCurrentUser = await EcmInstance.GetCurrentUser();
            return _ecmCurrentUser;
        }

        /// <summary>
        /// Get the default ECM integration (and save if it doesn't exist)
        /// </summary>
        public static EcmIntegrationConfig DefaultConfig
        {
            get
            {
                if (_defaultConfig == null)
                    InitializeDefaultConfig();
                return _defaultConfig;
            }
            set
            {
                _defaultConfig = value;
            }
        }

        /// <summary>
        /// Get the current project's ECM integration (lazily initialise to save if it doesn't exist)
        /// </summary>
        public static EcmIntegrationConfig DocumentConfig
        {
            get
            {
                if (_documentConfig == null)
                    InitializeDocumentConfig();
                return _documentConfig;
            }
            set
            {
                _documentConfig = value;
            }
        }

        // Config is in the parent of the log folder (log dir is one sub folder deeper)
        public static string DefaultConfigFilePath => Path.Combine(Path.GetDirectoryName(Log.CurrentLogsDirectory), "default-ecm-integration-config.json");
        public static string DocumentConfigFilePath => Path.Combine(Path.GetDirectoryName(Log.CurrentLogsDirectory), "ecm-integration-config.json");

        /// <summary>
        /// Save the file to configFilePath
        /// </summary>
        public static void SaveConfig(EcmIntegrationConfig config, string configFilePath)
        {
            try
            {
                Log.Verbose($"Saving ECM integration config: {configFilePath}");

                var settings = new JsonSerializerSettings
                {
                    NullValueHandling = NullValueHandling.Ignore
                };
                var data = JsonConvert.SerializeObject(config, Formatting.Indented, settings);
                var dir = Path.GetDirectoryName(configFilePath);
                if (!Directory.Exists(dir))
                {
                    Directory.CreateDirectory(dir);
                }
                File.WriteAllText(configFilePath, data);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Error during SaveConfig");
            }
        }


        // Get Definition Ids and Name
        public static string DocumentDefinitionId => _documentDefinitionId;

        public static string RedactedDefinitionName => _redactedDefinitionName;
        public static string AuditDefinitionName => _auditDefinitionName;
        public static string WorkingDefinitionName => _workingDefinitionName;
        public static string ReportDefinitionName => _reportDefinitionName;

        public static Dictionary<string, EcmDefinition> RedactDefinitionsById { get; private set; }
        public static Dictionary<string, EcmDefinition> RedactDefinitionsByName { get; private set; }

        public static string GetDefinitionId(string definitionName, string defaultDefinitionId = _documentDefinitionId)
        {
            var defByName = RedactDefinitionsByName;
            // An unknown name, or definitions that were never loaded and so map to no name, falls
            // back to the supplied default ID. A null map throws here, because this call does not
            // load it.
            return !defByName.ContainsKey(definitionName) ? defaultDefinitionId : defByName[definitionName].Id;
        }

        public enum RedactDocumentType { Redacted, Audit, Working, Report, Project }

        /// <summary>
        /// Retrieve the redact document definition type for the object identified by the supplied ID
        /// Use the cached values for faster retrieval, unless the cache hasn't been initialised.
        /// </summary>
        public static async Task<RedactDocumentType?> GetRedactDocumentTypeFromDefinitionId(string definitionId)
        {
            if (RedactDefinitionsById == null)
            {
                await LoadRedactDefinitions();
            }

            // IDs outside the loaded redact definitions give null, which marks an ordinary
            // document. Known IDs that match no case below throw.
            if (!RedactDefinitionsById.ContainsKey(definitionId))
            {
                return null;
            }

            switch (RedactDefinitionsById[definitionId].InternalName)
            {
                case _redactedDefinitionName:
                case _redactedDefinitionName2:
                case _redactedDefinitionName3:
                    return RedactDocumentType.Redacted;

                case _auditDefinitionName:
                case _auditDefinitionName2:
                case _auditDefinitionName3:
                    return RedactDocumentType.Audit;

                case _workingDefinitionName:
                case _workingDefinitionName2:
                case _workingDefinitionName3:
                    return RedactDocumentType.Working;

                case _reportDefinitionName:
                case _reportDefinitionName2:
                case _reportDefinitionName3:
                    return RedactDocumentType.Report;

                case _projectDefinitionName:
                    return RedactDocumentType.Project;
            }

            throw new NotImplementedException($"Redact Document Type not specified for ECM definition ID: {definitionId}");
        }

        /// <summary>
        /// Load the redactDefinitions containers from ECM
        /// </summary>
        public static async Task LoadRedactDefinitions()
        {
            // Both maps are rebuilt from scratch on every call. Add throws if the server returns
            // two definitions that map to the same canonical name, such as an old-style and a
            // new-style redacted type.
            RedactDefinitionsById = new Dictionary<string, EcmDefinition>();
            RedactDefinitionsByName = new Dictionary<string, EcmDefinition>();

            var ecm = EcmInstance;
            if (ecm == null)
                throw new Exception("Failed to load redact definitions. ECM instance is null");

            var defs = await ecm.GetDefinitions();
            foreach (var def in defs)
            {
                // Consider any V25R2 (and renamed during beta)
                switch (def.InternalName)
                {
                    case _redactedDefinitionName:
                    case _redactedDefinitionName2:
                    case _redactedDefinitionName3:
                        RedactDefinitionsById.Add(def.Id, def);
                        // Every name variant is stored under the colon-style name. Callers
                        // therefore look up by one name whichever naming scheme the server uses.
                        RedactDefinitionsByName.Add(_redactedDefinitionName, def);
                        break;

                    case _auditDefinitionName:
                    case _auditDefinitionName2:
                    case _auditDefinitionName3:
                        RedactDefinitionsById.Add(def.Id, def);
                        RedactDefinitionsByName.Add(_auditDefinitionName, def);
                        break;

                    case _workingDefinitionName:
                    case _workingDefinitionName2:
                    case _workingDefinitionName3:
                        RedactDefinitionsById.Add(def.Id, def);
                        RedactDefinitionsByName.Add(_workingDefinitionName, def);
                        break;

                    case _reportDefinitionName:
                    case _reportDefinitionName2:
                    case _reportDefinitionName3:
                        RedactDefinitionsById.Add(def.Id, def);
                        RedactDefinitionsByName.Add(_reportDefinitionName, def);
                        break;

                    case _projectDefinitionName:
                        RedactDefinitionsById.Add(def.Id, def);
                        RedactDefinitionsByName.Add(_projectDefinitionName, def);
                        break;
                }
            }
        }

        /// <summary>
        /// Identify ECM objects by path
        /// </summary>
        public static bool IsEcmPath(string path)
        {
            if (string.IsNullOrEmpty(path))
                return false;

            return path.StartsWith(_ecmPrefix, StringComparison.OrdinalIgnoreCase);
        }

        public static bool IsAlias(string id)
        {
            // The object kind is taken from the first letter of the ID, such as 'z', 'f' or 'q'. A
            // null ID throws.
            return id.StartsWith("z");
        }

        public static bool IsFolder(string id)
        {
            return id.StartsWith("f");
        }

        public static bool IsFile(string id)
        {
            return id.StartsWith("q");
        }

        public static bool IsFile(object tag)
        {
            return ToEcmFile(tag) != null;
        }

        /// <summary>
        /// The tag can be an EcmFile object or, once reloaded from a saved project, a JObject of the
        /// same shape.
        /// </summary>
        private static EcmFile ToEcmFile(object tag) => tag as EcmFile ?? (tag as JObject)?.ToObject<EcmFile>();

        /// <summary>
        /// Get the ECM object ID from an ECM path (<A123)
        /// </summary>
        public static string GetObjectId(string path)
        {
            if (!IsEcmPath(path))
                throw new ArgumentException("Failed to get ECM ID. The path is not a valid ECM path.");

            // For example, "ECM:fA12/:v#3" gives "fA12" once the prefix is cut, the text is split
            // on ':' and the trailing '/' is trimmed.
            var ecmIds = path.Substring(_ecmPrefix.Length).Split(':');
            return GetObjectId(ecmIds);
        }

        /// <summary>
        /// Get an ECM path from an ECM object ID
        /// </summary>
        public static string MakeEcmPath(string documentId, string versionId = null)
        {
            // For example, "qA5" with version "7" gives "ECM:qA5:v#7". GetObjectId reverses this
            // and drops the version part.
            return string.IsNullOrEmpty(versionId)
                ? $"{_ecmPrefix}{documentId}"
                : $"{_ecmPrefix}{documentId}:v#{versionId}";
        }

        /// <summary>
        /// Load the Document corresponding with the Working Copy linked to the provided Document
        /// </summary>
        public static async Task<EcmDocument> GetLinkedWorkingFile(string originalId)
        {
            var ecm = EcmInstance;

            var links = await ecm.GetDocumentLinks(originalId);

            if (RedactDefinitionsByName == null)
                await LoadRedactDefinitions();

            if (RedactDefinitionsByName.ContainsKey(WorkingDefinitionName))
            {
                var workingDefinitionId = RedactDefinitionsByName[WorkingDefinitionName].Id;

                foreach (var link in links)
                {
                    if (link.LinkType.Id != await EcmHelper.GetRedactOutputLinkTypeId())
                        continue;

                    var linkedDoc = await ecm.GetDocument(link.Target.Id);

                    if (linkedDoc.Definition.Id == workingDefinitionId)
                        return linkedDoc;
                }
            }

            return null;
        }

        /// <summary>
        /// Download the latest version of a document and return the local file path
        /// </summary>
        public static async Task<string> MakeDocumentFile(string documentId)
        {
            using (new LogTimer("EcmHelper-MakeDocumentFile"))
            {
                var ecm = EcmInstance;
                if (ecm == null)
                    throw new Exception("Failed to retrieve ECM document. ECM instance is null");

                // Use a random folder to save into (ensures unique name and will auto delete)
                var tempDir = IntegrationsHelper.GetTempDirPath("ECM");

                if (documentId.StartsWith("f"))
                    throw new Exception("Failed to retrieve ECM document, identifier is a folder not a document");

                // Get the document from ECM
                var document = await ecm.GetDocument(documentId);

                var fileName = $"{document.Name}";
                var extn = document.Extension;

                // If there is a rendition to use instead then download that
                if (extn != "rxf" && extn != "rrpdf" && extn != "pdf" && Settings.EcmUseRenditionIfExists)
                {
                    var renditions = await ecm.GetRenditions(documentId);
                    foreach (var rendition in renditions)
                    {
                        var type = Settings.EcmRenditionFileType;
                        if (rendition.Version.Id == document.LatestOpenableVersion.Id &&
                            rendition.FileType == type &&
                            rendition.Format == Settings.EcmRenditionFormat)
                        {
                            fileName = $"{document.Name}.{type}";
                            return await ecm.DownloadRendition(rendition, tempDir, fileName);
                        }
                    }
                }

                // If the document has an extension then add to the filename for the download
                if (!string.IsNullOrEmpty(document.Extension))
                    fileName = $"{document.Name}.{document.Extension}";

                // Download the latest version of the document
                return await ecm.DownloadDocument(document, tempDir, fileName);
            }
        }

        public static async Task<string> GetRedactOutputLinkTypeId()
        {
            try
            {
                // The link type is resolved once per process. A failure is also cached as the
                // fallback ID, so it is never retried.
                if (!string.IsNullOrEmpty(_linkId))
                    return _linkId;

                var links = await EcmInstance.GetLinkTypes();
                foreach (var link in links)
                {
                    if (link.Id == _redactOutputLinkTypeId)
                    {
                        _linkId = _redactOutputLinkTypeId;
                        return _linkId;
                    }
                }

                // The server offers no redact output link type, so output links use the rendition
                // link type instead.
                _linkId = _renditionLinkId; // Default to the version 25.1 value
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Error during GetRedactOutputLinkId");
                _linkId = _renditionLinkId; // Default to the version 25.1 value
            }
            return _linkId;
        }

        public static string GetRedactProjectLinkTypeId()
        {
            return "dsltA7";
        }

        /// <summary>
        /// Check if the supplied EcmDocument ID is a Redact Project
        /// </summary>
        public static async Task<bool> IsEcmDocumentRedactProject(string id)
        {
            using (new LogTimer("EcmHelper-IsEcmDocumentRedactProject"))
            {
                var ecm = EcmInstance;
                if (ecm == null)
                    throw new Exception("Failed to retrieve ECM folder. ECM instance is null");

                var document = await ecm.GetDocument(id);
                var definition = await ecm.GetDefinition(document.Definition.Id);
                return definition.InternalName == _projectDefinitionName;
            }
        }

        /// <summary>
        /// Load a Redact project from an ECM folder
        /// </summary>
        public static async Task<Project> CreateProjectFromEcmFolder(string folderId)
        {
            using (new LogTimer("EcmHelper-CreateProjectFromEcmFolder"))
            {
                var ecm = EcmInstance;
                if (ecm == null)
                    throw new Exception("Failed to retrieve ECM folder. ECM instance is null");

                var folder = await ecm.GetFolder(folderId);
                var folderChildren = await ecm.GetCollectionChildren(Ecm.EcmCollectionType.FolderContents, folderId);

                var project = new Project(ProjectSourceType.ECM, $"{folder}", folder, false)
                {
                    EcmIntegrationConfig = DefaultConfig,
                };

                foreach (var child in folderChildren)
                {
                    if (child.Type == _documentTypeName)
                    {
                        var document = await ecm.GetDocument(child.Id);
                        var item =
                            new ProjectItem(project, document)
                            {
                                Status = IntegrationsHelper.GetDefaultProjectItemStatus(document.Extension)
                            };
                        project.Items.Add(child.Id, item);
                    }
                }

                return project;
            }
        }

        /// <summary>
        /// Load a Redact project from a record in ECM
        /// </summary>
        public static async Task<Project> CreateProjectFromEcmFile(string fileId)
        {
            using (new LogTimer("EcmHelper-CreateProjectFromEcmFile"))
            {
                var ecm = EcmInstance;
                if (ecm == null)
                    throw new Exception("Failed to retrieve ECM folder. ECM instance is null");

                var ecmFile = await ecm.GetFile(fileId);
                var def = await ecm.GetDefinition(ecmFile.Definition.Id);
                switch (def.InternalName)
                {
                    case _opengovFileDefinitionName:
                    case _opengovFileDefinitionName2:
                        return await HandleOpenGovCaseFile(ecm, ecmFile);

                    default:
                        return await HandleECMFile(ecm, ecmFile);
                }
            }
        }

        /// <summary>
        /// Load a Redact project from an ECM record by identifying the supplied project record ID
        /// </summary>
        public static async Task<Project> CreateProjectFromEcmDocumentId(string documentId)
        {
            using (new LogTimer("EcmHelper-CreateProjectFromEcmDocumentId"))
            {
                var projectDocument = await EcmInstance.GetDocument(documentId);
                return await CreateProjectFromEcmDocument(projectDocument);
            }
        }

        /// <summary>
        /// Load a Redact project from an ECM record by identifying the supplied project record
        /// </summary>
        public static async Task<Project> CreateProjectFromEcmDocument(EcmDocument projectDocument)
        {
            using (new LogTimer("EcmHelper-CreateProjectFromEcmDocument"))
            {
                var ecm = EcmInstance;
                var tempDir = IntegrationsHelper.GetTempDirPath("ECM");
                var fileName = IntegrationsHelper.MakeSafeFileName(projectDocument.Name);
                if (!string.IsNullOrEmpty(projectDocument.Extension))
                {
                    fileName = $"{fileName}.{projectDocument.Extension}";
                }

                var projectFilePath = await ecm.DownloadDocument(projectDocument, tempDir, fileName);

                var result = Project.Load(projectFilePath);
                result.SaveLocation = projectDocument.Id;

                result.EcmDocument = projectDocument;

                if (result.EcmIntegrationConfig != null)
                {
                    result.EcmIntegrationConfig.ProjectDocumentId = projectDocument.Id;
                }

                return result;
            }
        }

        public static async Task<bool> RefreshProjectDocument(string projectDocumentId)
        {
            var project = await LockProject(projectDocumentId);

            try
            {
                var updated = await UpdateProjectItems(project);

                if (updated)
                {
                    ReleaseLockWithSave(project);
                }
                else
                {
                    ReleaseLockWithRevert(project);
                }

                return updated;
            }
            finally
            {
                // Revert if we have an unhandled exception remove the lock
                if (project.HaveLock)
                {
                    ReleaseLockWithRevert(project);
                }
            }
        }

        public static async Task<string> MoveDocument(EcmDocument document, string destination)
        {
            var ecm = EcmInstance;
            var folderId = await GetFolderId(document, destination);
            ecm.MoveDocument(document.Id, folderId);
            return folderId;
        }

        public static void ReleaseVersion(string versionId, string filePath, EcmRedactDocumentConfig config, bool draft = false)
        {
            var ecm = EcmInstance;
            EcmReleaseDocumentVersionParams documentParams;
            if (draft || config == null)
            {
                documentParams = new EcmReleaseDocumentVersionParams(filePath)
                {
                    CorporateValue = false,
                    Publish = false,
                };
            }
            else
            {
                documentParams = new EcmReleaseDocumentVersionParams(filePath)
                {
                    CorporateValue = config.CorporateValue,
                    Publish = config.Publish,
                };
            }

            ecm.ReleaseDocumentVersion(versionId, documentParams);
            Log.Verbose($"Released existing document version: ({versionId})");
        }

        public static async Task<string> SaveDocument(EcmDocument original, string filePath, EcmRedactDocumentConfig config, string definitionId, bool draft = false)
        {
            var ecm = EcmInstance;

            var folderId = await GetFolderId(original, config.OutputFolder);
            if (folderId == null)
            {
                throw new DirectoryNotFoundException($"Failed to save to ECM. Output folder not found (path={config.OutputFolder}).");
            }

            string name;
            // With the prefixes setting on, the name comes from the local file. Otherwise the
            // original name is used, with the configured prefix and suffix added when they are
            // non-empty.
            if (config.UseFileNamePrefixesSetting)
            {
                name = Path.GetFileNameWithoutExtension(filePath);
            }
            else
            {
                name = original.Name;
                bool doesHavePrefix = !string.IsNullOrEmpty(config.NamePrefix);
                bool doesHaveSuffix = !string.IsNullOrEmpty(config.NameSuffix);
                if (doesHavePrefix && doesHaveSuffix)
                {
                    name = $"{config.NamePrefix}{original.Name}{config.NameSuffix}";
                }
                else if (doesHavePrefix)
                {
                    name = $"{config.NamePrefix}{original.Name}";
                }
                else if (doesHaveSuffix)
                {
                    name = $"{original.Name}{config.NameSuffix}";
                }
            }

            bool publish = false;
            bool corporateValue = false;
            if (!draft)
            {
                publish = config.Publish;
                corporateValue = config.CorporateValue;
            }

            // Upload the document (with WorkingCopy definition type so we know where it came from)
            var uploadParams = new EcmUploadDocumentParams(folderId, filePath)
            {
                Name = name,
                DefinitionId = definitionId,
                CorporateValue = corporateValue,
                Publish = publish
            };

            // Set the link type of the file to are rendition link (or Redact link type for newer versions)
            var system = true;
            var linkedTypeId = await GetRedactOutputLinkTypeId();
            var linkParams = new EcmBatchLinkParams(original.Id, linkedTypeId, system);

            // Make the call to upload the document
            var batchUploadParams = new EcmBatchUploadParams();
            batchUploadParams.BatchItems.Add(
                new Tuple<EcmUploadDocumentParams, EcmBatchLinkParams>(
                    uploadParams, linkParams));

            // One document and its link back to the original are sent as a single batch item. The
            // first result is the only one, and its exception is rethrown.
            var results = await ecm.UploadDocuments(
                batchUploadParams, (x, y) => { });
            var result = results.First();
            if (!result.Succeeded)
            {
                throw result.Exception;
            }

            // Return the new document ID
            var documentId = result.NewDocumentId;
            Log.Verbose($"Uploaded new document: {name} ({documentId})");
            return documentId;
        }

        /// <summary>
        /// Save a Redact project to it's source in ECM
        /// </summary>
        public static async Task<string> SaveProjectToEcmDocument(Project project, string versionId = null)
        {
            var ecm = EcmInstance;

            // Create a new temp directory to save our package to before uploading in to ECM (name will be unique for us)
            var projectFilePath = project.SaveToDir(IntegrationsHelper.GetTempDirPath("ECM"));

            // An existing project document gets a new version holding the project rather than a
            // new upload. In that case null is returned, and SaveProjectToEcmFile stops before
            // linking.
            if (!string.IsNullOrEmpty(project.SaveLocation))
            {
                // The caller's project is saved into the version the caller already holds open, or
                // else into the one LockProject opens; the locked copy it returns is discarded.
                project.PersistedDataVersion = versionId ?? (await LockProject(project.SaveLocation)).PersistedDataVersion;
                project.HaveLock = true;
                ReleaseLockWithSave(project);
                return null;
            }

            // Save in a new document
            // Get the Redact Project definition ID and upload our package to this document
            var name = "Redact Project";
            var uploadParams = new EcmUploadDocumentParams(project.DefaultSaveLocation, projectFilePath)
            {
                Name = name,
                DefinitionId = GetDefinitionId(_projectDefinitionName, DocumentDefinitionId),
            };

            var documentId = ecm.UploadDocument(uploadParams);
            project.SaveLocation = documentId;
            project.EcmIntegrationConfig.ProjectDocumentId = documentId;

            // Return the new document ID
            return documentId;
        }

        /// <summary>
        /// Save a Redact project to it's source in ECM
        /// </summary>
        public static async Task SaveProjectToEcmFile(Project project, string versionId = null)
        {
            try
            {
                Log.Verbose($"SaveProjectToEcm");
                if (project.Source != ProjectSourceType.ECM)
                {
                    Log.Warning($"Unable to save '{project.Source}' project '{project.Id}' to ECM");
                    return;
                }

                var ecm = EcmInstance;
                if (ecm == null)
                {
                    throw new Exception("Failed to save project to ECM. ECM instance is null");
                }

                var ecmFile = ToEcmFile(project.Tag);
                if (ecmFile == null)
                {
                    Log.Error("Unable to save Redact project to ECM. ECM file is null.");
                    return;
                }

                // Save in a new document
                var newDocumentId = await SaveProjectToEcmDocument(project, versionId);
                if (string.IsNullOrEmpty(newDocumentId))
                {
                    return;
                }

                // Link the newly created document to the source image.
                var links = await ecm.GetFileLinks(ecmFile.Id);

                // Add the new document as a link of this specific file
                var linkParams = new EcmLinkParams()
                {
                    TargetId = newDocumentId, // specifies the link target as a document (the document we just uploaded)
                    LinkTypeId = GetRedactProjectLinkTypeId(),
                    Note = "Created automatically by Objective Redact"
                };
                ecm.AddLink(ecmFile.Id, ecmFile.ETag, links, linkParams);

                // Get the unique Redact Variables identifier so we can store our project file name in ECM
                var redactVariables = await GetRedactVariables(ecm, ecmFile.Id);
                if (redactVariables == null)
                {
                    return;
                }

                // The catalogue values are read, then the project field is changed in memory, then
                // the values are written back. The write sends the whole list.
                var redactVariablesCatalogueValues = await ecm.GetElectronicObjectCatalogueValues(redactVariables.Id);
                await UpdateRedactProjectFieldValue(ecm, newDocumentId, redactVariablesCatalogueValues);

                // Update the catalogue associated with our unique electronic object, but has changed to point
                // to our new Redact Project record so this is properly linked.
                await ecm.UpdateElectronicObjectCatalogueValues(redactVariables.Id, redactVariablesCatalogueValues);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Error during SaveProjectToEcm");
            }
        }

        public static async Task<string> GetNextProjectDocumentId(Project project)
        {
            using (new LogTimer("EcmHelper-GetNextProjectDocumentId"))
            {
                if (project.Source != ProjectSourceType.ECM)
                {
                    throw new Exception($"Invalid project source {project.Source}");
                }

                var ecm = EcmInstance;
                if (ecm == null)
                {
                    throw new Exception("Failed to get next document ID. ECM instance is null");
                }

                // Lock the project
                project = await LockProject(project.SaveLocation);

                try
                {
                    // Items are taken in set order until one is found that still needs work. Only
                    // that item is returned and left in progress; items skipped along the way are
                    // recorded as processed, in progress or errored.
                    while (project.UnprocessedItemIds.Count != 0)
                    {
                        // Pick first available item to process at the end
                        string documentId = project.UnprocessedItemIds.First();

                        // Get the document linked to this file version
                        var document = await ecm.GetDocument(documentId);

                        // Remove document ID that could be a project
                        project.UnprocessedItemIds.Remove(documentId);

                        // Ignore redact project and redact outputs
                        if (RedactDefinitionsById.ContainsKey(document.Definition.Id))
                        {
                            continue;
                        }

                        // Check if we've already processed this document using ECM linked outputs
                        var linkedOutputs = await GetLinkedDocuments(document);

                        // Even if we've already done the work, we may still have to track the amended item.
                        if (linkedOutputs.ContainsKey(RedactDocumentType.Redacted))
                        {
                            // We've already made a final copy
                            var rd = linkedOutputs[RedactDocumentType.Redacted];
                            var redactUser = await ecm.GetUser(rd.UpdatedBy.Id);

                            var processedItem = new ProcessedProjectItem()
                            {
                                Status = ProjectItemStatus.Redacted,
                                Name = document.Name,
                                Extension = document.Extension,
                                ProcessedBy = redactUser.Name,
                                ProcessedWhen = rd.DateUpdated
                            };
                            project.ProcessedItems.Add(documentId, processedItem);
                            continue;
                        }

                        // Unknown if the user redacted this file previously, but how it only exists as working copy?
                        else if (linkedOutputs.ContainsKey(RedactDocumentType.Working))
                        {
                            // Work in progress so have more to do
                            var wd = linkedOutputs[RedactDocumentType.Working];
                            var workingUser = await ecm.GetUser(wd.UpdatedBy.Id);

                            var inProgressItem = new InProgressProjectItem(document.Id, document.Name, wd.DateUpdated, workingUser.Name, true);
                            project.InProgressItems.Add(documentId, inProgressItem);
                            continue;
                        }

                        // So, not been processed before
                        var status = IntegrationsHelper.GetDefaultProjectItemStatus(document.Extension);
                        var user = await GetEcmCurrentUser();
                        var item = new ProcessedProjectItem()
                        {
                            Status = status,
                            Name = document.Name,
                            Extension = document.Extension,
                            ProcessedBy = user.Name,
                            ProcessedWhen = DateTime.UtcNow
                        };

                        switch (status)
                        {
                            case ProjectItemStatus.Unprocessed:
                                var record = new InProgressProjectItem(document.Id, document.Name, DateTime.UtcNow, user.Name, false);
                                project.InProgressItems.Add(documentId, record);
                                // Returning from inside the try still runs the finally block. The
                                // project is saved, with this item now in InProgressItems, before
                                // the ID reaches the caller.
                                return documentId;

                            // Mark as errored and then go to next item
                            case ProjectItemStatus.Unsupported:
                                project.ErroredItems.Add(documentId, item);
                                break;

                            // Use our default status to mark this as an errored document
                            default:
                                Log.Error($"Unexpected status {status} during GetNextDocumentId {documentId}");
                                project.ErroredItems.Add(documentId, item);
                                break;
                        }
                    }

                    // All work must be done already
                    return null;
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "Error during GetNextDocumentId");
                    return null;
                }
                finally
                {
                    // Save and release the project lock
                    ReleaseLockWithSave(project);
                }
            }
        }

        /// <summary>
        /// Lock the Redact project in ECM and ensure we recover if locked by another user
        /// </summary>
        public static async Task<Project> LockProject(string projectDocumentId)
        {
            using (new LogTimer("EcmHelper-LockProject"))
            {
                if (string.IsNullOrEmpty(projectDocumentId))
                {
                    throw new Exception($"Unable to get project lock as project ID not specified");
                }

                // With approx a 30 second window
                var numAttempts = 30;
                var msDelay = 1000;
                int i;

                string versionId = null;
                // Each attempt tries to open a new draft version of the project document, and that
                // new version is what acts as the lock. 30 attempts with a 1000 ms sleep means the
                // caller waits about 30 seconds before giving up. Thread.Sleep blocks the calling
                // thread for that whole time, including a UI thread.
                for (i = 0; i < numAttempts && versionId == null; i++)
                {
                    try
                    {
                        var version = "Objective Redact updating";
                        versionId = EcmInstance.CreateDocumentVersion(projectDocumentId, version);
                    }
                    catch (Exception ex)
                    {
                        // Wait for file to be unlocked
                        Log.Info($"Expect exception when project already locked: {ex.Message}");

                        Thread.Sleep(msDelay);
                    }
                }

                // Didn't get the lock
                if (versionId == null)
                {
                    Log.Error($"Failed to lock project '{projectDocumentId}' after {i} attempts ({msDelay} ms wait between attempts)");

                    throw new TimeoutException($"Failed to lock Redact project document '{projectDocumentId}' in ECM." +
                        "\n\nPlease check who has this document locked as they may need to manually \"UNDO EDIT\" in ECM.");
                }

                // The project is downloaded only after the version exists, so the copy that gets
                // edited is the one that is locked. PersistedDataVersion holds the open version
                // ID, and ReleaseLockWithSave releases it later.
                var projectDocument = await EcmInstance.GetDocument(projectDocumentId);
                var project = await CreateProjectFromEcmDocument(projectDocument);
                project.PersistedDataVersion = versionId;
                project.HaveLock = true;
                return project;
            }
        }

        /// <summary>
        /// Save the project to ECM and release the lock
        /// </summary>
        public static void ReleaseLockWithSave(Project project)
        {
            using (new LogTimer("EcmHelper-ReleaseLockWithSave"))
            {
                if (!project.HaveLock)
                {
                    throw new Exception($"Failed to release lock with save because project isn't locked");
                }

                // Save into a new temp location with unique name so we don't need to worry about overwriting
                var tempDir = IntegrationsHelper.GetTempDirPath("ECM");
                var filepath = project.SaveToDir(tempDir);
                // Passing a null config releases the version as a draft with Publish and
                // CorporateValue both false. Project saves therefore never take the per-type
                // publish settings.
                ReleaseVersion(project.PersistedDataVersion, filepath, null);

                project.HaveLock = false;
                project.PersistedDataVersion = null;
            }
        }

        /// <summary>
        /// Release the lock from the project in ECM and revert the checkout
        /// </summary>
        public static void ReleaseLockWithRevert(Project project)
        {
            using (new LogTimer("EcmHelper-ReleaseLockWithRevert"))
            {
                if (!project.HaveLock)
                {
                    throw new Exception($"Failed to release lock with revert because project isn't locked");
                }

                // Reverting discards the draft version opened by LockProject, so nothing is
                // written back. HaveLock is cleared after the call, which means a failed revert
                // still leaves the project marked as locked.
                EcmInstance.RevertDocumentVersion(project.SaveLocation);

                project.HaveLock = false;
                project.PersistedDataVersion = null;
            }
        }

        /// <summary>
        /// Ensure config is loaded (from default location or saved), default config
        /// </summary>
        private static void InitializeDefaultConfig()
        {
            try
            {
                if (!File.Exists(DefaultConfigFilePath))
                {
                    CreateDefaultConfig();
                    return;
                }

                // Try to load config
                _defaultConfig = LoadConfig(DefaultConfigFilePath);
                if (_defaultConfig == null)
                {
                    // Recreate and overwrite a bad config
                    CreateDefaultConfig();
                    return;
                }

                // Upgrade config if necessary
                // Note: May want ability to not overwrite some values or to warn user of changes
                if (_defaultConfig.Version != _currentConfigVersion)
                {
                    CreateDefaultConfig();
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Error during InitializeDefaultConfig");
                // If the path or the save fails, the defaults are kept in memory only.
                _defaultConfig = MakeDefaultConfig();
            }
        }

        /// <summary>
        /// Ensure config is loaded (from project specific location or saved), use default config when no project specific config
        /// </summary>
        private static void InitializeDocumentConfig()
        {
            try
            {
                if (!File.Exists(DocumentConfigFilePath))
                {
                    CreateDocumentConfig();
                    return;
                }

                // Try to load config
                _documentConfig = LoadConfig(DocumentConfigFilePath);
                if (_documentConfig == null)
                {
                    // Recreate and overwrite a bad config
                    CreateDocumentConfig();
                    return;
                }

                // Upgrade config if necessary
                // Note: May want ability to not overwrite some values or to warn user of changes
                if (_documentConfig.Version != _currentConfigVersion)
                {
                    CreateDocumentConfig();
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Error during InitializeDocumentConfig");
                _documentConfig = MakeDefaultConfig();
            }
        }

        /// <summary>
        /// Create and save the default config file (parent template for configuration)
        /// </summary>
        private static void CreateDefaultConfig()
        {
            _defaultConfig = MakeDefaultConfig();
            SaveConfig(_defaultConfig, DefaultConfigFilePath);
        }

        /// <summary>
        /// Create and save the document config file (by default it will be a copy of the default config)
        /// </summary>
        private static void CreateDocumentConfig()
        {
            // The document config is the same object as the default config, not a copy. Changing
            // one changes the other until the config is reloaded.
            _documentConfig = DefaultConfig;
            SaveConfig(_documentConfig, DocumentConfigFilePath);
        }

        /// <summary>
        /// Default (dynamic) config based on the current version
        /// </summary>
        private static EcmIntegrationConfig MakeDefaultConfig()
        {
            return new EcmIntegrationConfig
            {
                Version = _currentConfigVersion,
                ClientId = _redactClientId,
                Redacted = MakeDefaultRedactDocumentConfig(),
                Audit = MakeDefaultRedactDocumentConfig(),
                Working = MakeDefaultRedactDocumentConfig(),
                Reports = MakeDefaultRedactDocumentConfig(),
                ProcessedOriginals = "",
            };
        }

        /// <summary>
        /// Default repeated settings for each document type
        /// </summary>
        private static EcmRedactDocumentConfig MakeDefaultRedactDocumentConfig()
        {
            return new EcmRedactDocumentConfig
            {
                Publish = true,
                CorporateValue = true,
                UseFileNamePrefixesSetting = false,
                NamePrefix = "",
                NameSuffix = "",
                VersionReason = "Update from Objective Redact",
                OutputFolder = "",
            };
        }

        /// <summary>
        /// Load the file from path and return the config
        /// </summary>
        private static EcmIntegrationConfig LoadConfig(string filePath)
        {
            try
            {
                Log.Verbose($"Loading ECM integration config: {filePath}");
                return JsonConvert.DeserializeObject<EcmIntegrationConfig>(File.ReadAllText(filePath));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Error during LoadConfig");
                return null;
            }
        }


        /// <summary>
        /// Cleanup the object Id by removing the trailing slash (/)
        /// </summary>
        private static string GetObjectId(string[] ids)
        {
            return ids[0].TrimEnd('/');
        }

        /// <summary>
        /// Get the folder ID for the document file based on definition or fall back on a folder in ECM
        /// </summary>
        private static async Task<string> GetFolderId(EcmDocument document, string folderPath)
        {
            var folderId = GetFolderIdFromEcmPath(folderPath);
            if (folderId != null)
            {
                return folderId;
            }

            using (new LogTimer("GetFolderIdFromRelativePath"))
            {
                return await GetFolderIdFromRelativePath(document.Parent.Id, folderPath);
            }
        }

        /// <summary>
        /// Get the file ID by parsing an ECM path
        /// </summary>
        private static string GetFolderIdFromEcmPath(string path)
        {
            if (!IsEcmPath(path))
            {
                return null;
            }

            var id = GetObjectId(path);
            if (!IsFolder(id))
            {
                throw new ArgumentException("The ECM object is not a folder.");
            }

            return id;
        }

        private static async Task<string> GetFolderIdFromRelativePath(string rootFolderId, string path)
        {
            var ecm = EcmInstance;
            if (ecm == null)
                throw new Exception("Failed to retrieve ECM folder. ECM instance is null");

            EcmFolder folder;

            // Drop leading and trailing / from path
            var relativePath = path.Trim('/');

            // If we're done then return our result
            if (relativePath == "")
            {
                return rootFolderId;
            }

            // Get relative folder name and remaining path for recursive call
            var folderName = relativePath.Split('/')[0];
            var nextPath = relativePath.Substring(folderName.Length).TrimStart('/');

            // Get the ID for the sub folder
            string folderId = null;
            if (folderName == "..")
            {
                folder = await ecm.GetFolder(rootFolderId);
                folderId = folder.Parent.Id;
            }
            else if (folderName == ".")
            {
                folderId = rootFolderId;
            }
            else
            {
                // Look up the subfolders (exclude documents)
                var folderChildren = await ecm.GetFolderChildren(rootFolderId);
                foreach (var child in folderChildren)
                {
                    // Ignore non-folder
                    if (child.Type != "folder")
                    {
                        continue;
                    }

                    // Check if we can use this one
                    folder = await ecm.GetFolder(child.Id);
                    // Folder names are matched without regard to case, and the first match wins.
                    if (string.Equals(folder.Name, folderName, StringComparison.OrdinalIgnoreCase))
                    {
                        // We know the folder then!
                        folderId = folder.Id;
                        break;
                    }
                }

                // Check if we didn't find a match to create a new folder
                if (folderId == null)
                {
                    try
                    {
                        // Create this new folder and use it's ID
                        folderId = ecm.CreateFolder(folderName, rootFolderId);
                    }
                    catch (Exception ex)
                    {
                        Log.Error(ex, $"Failed to create new ECM folder '{folderName}'");
                        return null;
                    }
                }
            }

            // Recursive method to get and create folders..
            return await GetFolderIdFromRelativePath(folderId, nextPath);
        }

        /// <summary>
        /// Get the existing Redact Project record based on the Redact Variables electronic object provided
        /// </summary>
        private static async Task<Project> GetExistingProjectFromVariables(List<EcmCatalogueValues> electronicObjectCatalogueValues)
        {
            try
            {
                var ecm = EcmInstance;
                foreach (var catalogueValue in electronicObjectCatalogueValues)
                {
                    foreach (var fieldValue in catalogueValue.FieldValues)
                    {
                        foreach (var value in fieldValue.Values)
                        {
                            // The first value of the project field is used, and it is loaded as
                            // the project document ID. Any error is logged and yields null, so a
                            // new project gets created.
                            var field = await ecm.GetField(fieldValue.Field.Id);
                            switch (field.InternalName)
                            {
                                case _projectFieldName:
                                case _projectFieldName2:
                                    // This is the redact Project field!
                                    return await CreateProjectFromEcmDocumentId(value.Value);
                            }
                        }
                    }
                }

                return null;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Error during GetExistingProject");
                return null;
            }
        }

        /// <summary>
        /// Get new document IDs from the project's inputs folder and add to the project
        /// This saves the project to it's SaveLocation when necessary.
        /// </summary>
        /// <param name="project">Project to update</param>
        /// <returns>True if the project was updated</returns>
        private static async Task<bool> UpdateProjectItems(Project project)
        {
            using (new LogTimer("UpdateProjectItems"))
            {
                var ecm = EcmInstance;
                if (ecm == null)
                    throw new Exception("Failed to retrieve ECM folder. ECM instance is null");

                // Assume we don't need to update the project
                bool updated = false;

                // If we're tracking by high volume processing then handle all under one object
                if (project.IsHighVolume && IsFile(project.Tag))
                {
                    // Process the record into we know the inputs, processed and outputs folders
                    var file = ToEcmFile(project.Tag);

                    // Iterate through inputs
                    var inputChildren = await ecm.GetCollectionChildren(Ecm.EcmCollectionType.InputContents, file.Id);
                    foreach (var child in inputChildren)
                    {
                        if (child.Type != _documentTypeName)
                        {
                            continue;
                        }

                        // Check if we're doing this object or we've done it
                        var isUnprocessed = project.UnprocessedItemIds.Contains(child.Id);
                        // An input is added only when it is in none of the four tracking
                        // collections. Re-running the refresh therefore never adds a duplicate
                        // key.
                        var isInProgress = project.InProgressItems.Keys.Contains(child.Id);
                        var isProcessed = project.ProcessedItems.Keys.Contains(child.Id);
                        var isErrored = project.ErroredItems.Keys.Contains(child.Id);
                        if (!(isUnprocessed || isInProgress || isProcessed || isErrored))
                        {
                            // Get the document linked to this file version
                            var document = await ecm.GetDocument(child.Id);

                            // Track which document this is
                            if (RedactDefinitionsById.ContainsKey(document.Definition.Id))
                            {
                                // It's one of our redact documents
                                continue;
                            }

                            // updated is set before the linked outputs are looked up. A document
                            // found to be already redacted or in progress still counts as a change
                            // to save.
                            updated = true;
                            var linkedOutputs = await GetLinkedDocuments(document);

                            // Even if we've already done the work, we may still have to track the amended item.
                            if (linkedOutputs.ContainsKey(RedactDocumentType.Redacted))
                            {
                                // We've already made a final copy
                                var rd = linkedOutputs[RedactDocumentType.Redacted];
                                var redactUser = await ecm.GetUser(rd.UpdatedBy.Id);

                                var processedItem = new ProcessedProjectItem()
                                {
                                    Status = ProjectItemStatus.Redacted,
                                    Name = document.Name,
                                    Extension = document.Extension,
                                    ProcessedBy = redactUser.Name,
                                    ProcessedWhen = rd.DateUpdated
                                };
                                project.ProcessedItems.Add(child.Id, processedItem);
                                continue;
                            }
                            else if (linkedOutputs.ContainsKey(RedactDocumentType.Working))
                            {
                                // Work in progress so have more to do
                                var wd = linkedOutputs[RedactDocumentType.Working];
                                var workingUser = await ecm.GetUser(wd.UpdatedBy.Id);

                                var inProgressItem = new InProgressProjectItem(document.Id, document.Name, wd.DateUpdated, workingUser.Name, true);
                                project.InProgressItems.Add(child.Id, inProgressItem);
                                continue;
                            }

                            // Add a project item and save
                            var status = IntegrationsHelper.GetDefaultProjectItemStatus(document.Extension);
                            var user = await GetEcmCurrentUser();
                            var item = new ProcessedProjectItem()
                            {
                                Status = status,
                                Name = document.Name,
                                Extension = document.Extension,
                                ProcessedBy = user.Name,
                                ProcessedWhen = DateTime.UtcNow
                            };

                            switch (status)
                            {
                                case ProjectItemStatus.Unprocessed:
                                    // This path stamps local time, while GetNextProjectDocumentId
                                    // stamps DateTime.UtcNow for the same kind of record.
                                    var record = new InProgressProjectItem(document.Id, document.Name, DateTime.Now, user.Name, false);
                                    project.InProgressItems.Add(child.Id, record);
                                    break;

                                // Mark as errored and then go to next item
                                case ProjectItemStatus.Unsupported:
                                    project.ErroredItems.Add(child.Id, item);
                                    break;

                                // Use our default status to mark this as an errored document
                                default:
                                    Log.Error($"Unexpected status {status} during UpdateProjectItems {child.Id}");
                                    project.ErroredItems.Add(child.Id, item);
                                    break;
                            }
                        }
                    }

                    // High volume projects return here and never look at the Originals folder
                    // below.
                    return updated;
                }

                if (string.IsNullOrEmpty(project.Originals))
                {
                    return false;
                }

                // Check if we have new files to process (documents only from '/Inputs/')
                var folderChildren = await ecm.GetFolderChildren(project.Originals);
                foreach (var child in folderChildren)
                {
                    var id = child.Id;
                    var type = child.Type;

                    // Not already added this one
                    if (!project.Items.ContainsKey(id))
                    {
                        // For an alias, the original's ID and type are used. The Items check above
                        // ran against the alias ID, so an original that is already an item would
                        // make Items.Add throw.
                        if (child.Type == "alias")
                        {
                            var alias = await ecm.GetAlias(child.Id);

                            // Work-around for an ECM bug fixed in 25.4.1
                            id = alias.Original.Id;
                            type = alias.Original.Type;
                        }

                        if (type == _documentTypeName)
                        {
                            var document = await ecm.GetDocument(id);

                            // Track project item
                            var item =
                                new ProjectItem(project, document)
                                {
                                    Status = IntegrationsHelper.GetDefaultProjectItemStatus(document.Extension)
                                };
                            // Items is keyed by the original's ID. Once an alias is resolved,
                            // later runs will see the alias ID as missing again.
                            project.Items.Add(id, item);
                            updated = true;
                        }
                    }
                }

                return updated;
            }
        }

        private static async Task<Project> GetExistingProjectFromEcmFile(Ecm ecm, EcmFile ecmFile)
        {
            // Look up in redact project and create from the record if it exists
            var redactProjectLinkTypeId = GetRedactProjectLinkTypeId();

            // Get the links associated with this image file
            var links = await ecm.GetFileLinks(ecmFile.Id);
            foreach (EcmLink link in links)
            {
                // Interested in redact project files only
                if (link.LinkType.Id != redactProjectLinkTypeId || link.Target.Type != _documentTypeName)
                {
                    continue;
                }

                var linkedDocument = await ecm.GetDocument(link.Target.Id);
                var type = await GetRedactDocumentTypeFromDefinitionId(linkedDocument.Definition.Id);

                // Only links whose target has the project definition count. Other redact document
                // types that use the project link type are skipped.
                if (type != null && type == RedactDocumentType.Project)
                {
                    // Bingo, load the record
                    return await CreateProjectFromEcmDocument(linkedDocument);
                }
            }

            return null;
        }

        private static async Task<Project> CreateNewProjectFromEcmFile(Ecm ecm, EcmFile ecmFile)
        {
            var project = new Project(ProjectSourceType.ECM, ecmFile.Name, ecmFile, false)
            {
                DefaultSaveLocation = ecmFile.Id,
                EcmIntegrationConfig = DefaultConfig,
            };

            // Save any inputs for processing
            var inputChildren = await ecm.GetCollectionChildren(Ecm.EcmCollectionType.InputContents, ecmFile.Id);

            // On new projects then set high volume to what the setting was for creating a project
            if (Settings.HighVolumeProjects)
            {
                Log.Info($"Creating High Volume Project for ECM File {ecmFile.Id}");
                project.IsHighVolume = true;

                foreach (var child in inputChildren)
                {
                    if (child.Type == _documentTypeName)
                    {
                        project.UnprocessedItemIds.Add(child.Id);
                    }
                }

                return project;
            }

            // Standard project then iterate through the ECM folder to build the items
            foreach (var child in inputChildren)
            {
                if (child.Type == _documentTypeName)
                {
                    var document = await ecm.GetDocument(child.Id);
                    var item =
                        new ProjectItem(project, document)
                        {
                            Status = IntegrationsHelper.GetDefaultProjectItemStatus(document.Extension)
                        };
                    project.Items.Add(child.Id, item);
                }
            }

            return project;
        }

        /// <summary>
        /// Create a new Redact project from a normal view ECM object
        /// </summary>
        private static async Task<Project> HandleECMFile(Ecm ecm, EcmFile ecmFile)
        {
            using (new LogTimer("HandleECMFile"))
            {
                if (RedactDefinitionsById == null)
                    await LoadRedactDefinitions();

                var project = await GetExistingProjectFromEcmFile(ecm, ecmFile);
                if (project == null)
                {
                    project = await CreateNewProjectFromEcmFile(ecm, ecmFile);
                    await SaveProjectToEcmFile(project);
                }
                return project;
            }
        }

        private static async Task<Project> HandleOpenGovCaseFile(Ecm ecm, EcmFile ecmFile)
        {
            // Don't change the version the record unless we need to
            Log.Verbose($"HandleOpenGovCaseFile");
            var errorMessage = $"File '{ecmFile.Id}' doesn't contain expected Redact Variables electronic object";

            // Which one do we have this time?
            var redactVariables = await GetRedactVariables(ecm, ecmFile.Id);
            if (redactVariables == null)
            {
                throw new ArgumentException(errorMessage);
            }

            var redactVariablesCatalogueValues = await ecm.GetElectronicObjectCatalogueValues(redactVariables.Id);
            var newProject = false;

            Project project = await GetExistingProjectFromVariables(redactVariablesCatalogueValues);
            if (project == null)
            {
                project = new Project(ProjectSourceType.ECM, ecmFile.Name, ecmFile, true)
                {
                    DefaultSaveLocation = redactVariables.Parent.Id,
                    EcmIntegrationConfig = DefaultConfig,
                };
                newProject = true;
            }

            if (string.IsNullOrEmpty(project.Id))
            {
                // Update allowed properties from the catalogue
                project.Source = ProjectSourceType.ECM;
                project.Id = Guid.NewGuid().ToString().ToUpper();
                project.Title = ecmFile.Name;
                project.Tag = ecmFile;
                project.DefaultSaveLocation = redactVariables.Parent.Id;
                project.EcmIntegrationConfig = DefaultConfig;

                newProject = true;
            }

            string versionId = null;
            try
            {
                // Only want to create a version update when the project isn't new (saves creating an extra version unnecessarily)
                if (!newProject)
                {
                    var version = "Update while opening in Objective Redact";
                    versionId = EcmInstance.CreateDocumentVersion(project.SaveLocation, version);
                }

                await SetProjectPropertiesFromCatalogue(ecm, project, redactVariablesCatalogueValues);

                // Check for updates and then save when new files found
                var updated = await UpdateProjectItems(project);
                if (newProject || updated)
                {
                    // This will release our lock, so no longer have to worry about the open version of the project file.
                    await SaveProjectToEcmFile(project, versionId);
                    versionId = null;
                }

                return project;
            }
            finally
            {
                // Just revert everything!
                if (versionId != null)
                {
                    EcmInstance.RevertDocumentVersion(project.SaveLocation);
                }
            }
        }

        private static async Task<EcmElectronicObject> GetRedactVariables(Ecm ecm, string ecmFileId)
        {
            // The file's catalogue points to a variables electronic object, and the project field
            // and container fields live there.
            var fileCatalogueValues = await ecm.GetFileCatalogueValues(ecmFileId);
            var redactVariablesId = await GetRedactVariablesId(ecm, fileCatalogueValues);
            return string.IsNullOrEmpty(redactVariablesId) ? null : await ecm.GetElectronicObject(redactVariablesId);
        }

        private static async Task<string> GetRedactVariablesId(Ecm ecm, List<EcmCatalogueValues> fileCatalogueValues)
        {
            Log.Verbose("GetRedactVariablesId");

            foreach (var catalogueValue in fileCatalogueValues)
            {
                foreach (var fieldValue in catalogueValue.FieldValues)
                {
                    foreach (var value in fieldValue.Values)
                    {
                        var field = await ecm.GetField(fieldValue.Field.Id);
                        switch (field.InternalName)
                        {
                            case _variablesFieldName:
                            case _variablesFieldName2:
                                // We've found out reference to the redact project variables!
                                return value.Value;
                        }
                    }
                }
            }

            return null;
        }

        private static async Task SetProjectPropertiesFromCatalogue(Ecm ecm, Project project, List<EcmCatalogueValues> electronicObjectCatalogueValues)
        {
            Log.Verbose("SetProjectPropertiesFromCatalogue");

            foreach (var catalogueValue in electronicObjectCatalogueValues)
            {
                foreach (var fieldValue in catalogueValue.FieldValues)
                {
                    foreach (var value in fieldValue.Values)
                    {
                        var field = await ecm.GetField(fieldValue.Field.Id);
                        switch (field.InternalName)
                        {
                            case _projectFieldName:
                            case _projectFieldName2:
                                project.SaveLocation = value.Value;
                                project.EcmIntegrationConfig.ProjectDocumentId = value.Value;
                                break;
                            case _inputContainerFieldName:
                            case _inputContainerFieldName2:
                                project.Originals = value.Value;
                                break;
                            case _processedOriginalsContainerFieldName:
                            case _processedOriginalsContainerFieldName2:
                                project.ProcessedOriginals = value.Value;
                                project.EcmIntegrationConfig.ProcessedOriginals = $"{EcmHelper._ecmPrefix}{value.Value}";
                                break;
                            case _workingCopiesContainerFieldName:
                            case _workingCopiesContainerFieldName2:
                                project.WorkingCopies = value.Value;
                                project.EcmIntegrationConfig.Working.OutputFolder = $"{EcmHelper._ecmPrefix}{value.Value}";
                                break;
                            case _finalisedCopiesContainerFieldName:
                            case _finalisedCopiesContainerFieldName2:
                                project.RedactedCopies = value.Value;
                                project.EcmIntegrationConfig.Redacted.OutputFolder = $"{EcmHelper._ecmPrefix}{value.Value}";
                                break;
                            case _auditCopiesContainerFieldName:
                            case _auditCopiesContainerFieldName2:
                                project.AuditCopies = value.Value;
                                project.EcmIntegrationConfig.Audit.OutputFolder = $"{EcmHelper._ecmPrefix}{value.Value}";
                                break;
                            case _reportsContainerFieldName:
                            case _reportsContainerFieldName2:
                                project.Reports = value.Value;
                                project.EcmIntegrationConfig.Reports.OutputFolder = $"{EcmHelper._ecmPrefix}{value.Value}";
                                break;
                        }
                    }
                }
            }

            if (string.IsNullOrEmpty(project.Originals))
            {
                // A project needs an input container. Without one, UpdateProjectItems would have
                // no folder to scan.
                throw new NotImplementedException("'Sensitive Documents to Redact' (redact:field:inputcontainer) must be specified in Redact Variables");
            }
        }

        private static async Task UpdateRedactProjectFieldValue(Ecm ecm, string newDocumentId, List<EcmCatalogueValues> redactVariablesCatalogueValues)
        {
            // Find the folder path in our variables and update
            foreach (var catalogueValue in redactVariablesCatalogueValues)
            {
                foreach (var fieldValue in catalogueValue.FieldValues)
                {
                    var field = await ecm.GetField(fieldValue.Field.Id);
                    switch (field.InternalName)
                    {
                        case _projectFieldName:
                        case _projectFieldName2:
                            // Existing values are replaced by the single new document ID. Only the
                            // first matching field is changed.
                            fieldValue.Values.Clear();
                            var value = new EcmValue()
                            {
                                Value = newDocumentId,
                            };
                            fieldValue.Values.Add(value);
                            // Returning here skips the error log below. That log is reached only
                            // when no project field exists.
                            return;
                    }
                }
            }

            Log.Error($"Field '{_projectFieldName}' not found");
        }

        // Returns a dictionary of redact document type and documents of each type linked to original document
        private static async Task<Dictionary<RedactDocumentType, EcmDocument>> GetLinkedDocuments(EcmDocument document)
        {
            var retVal = new Dictionary<RedactDocumentType, EcmDocument>();

            var redactLinkTypeId = await GetRedactOutputLinkTypeId();
            var links = await EcmInstance.GetDocumentLinks(document.Id);
            foreach (var link in links)
            {
                if (link.LinkType.Id != redactLinkTypeId)
                    continue;

                var linkedDocument = await EcmInstance.GetDocument(link.Target.Id);
                var type = await GetRedactDocumentTypeFromDefinitionId(linkedDocument.Definition.Id);

                if (type != null)
                {
                    switch (type)
                    {
                        case RedactDocumentType.Redacted:
                            // A redacted link ends the search at once. Later links are not read,
                            // and the working copy is reported only when no redacted link comes
                            // first.
                            retVal.Add(RedactDocumentType.Redacted, linkedDocument);
                            return retVal;
                        case RedactDocumentType.Working:
                            retVal.Add(RedactDocumentType.Working, linkedDocument);
                            // Add throws if two working copies are linked, because the key already
                            // exists.
                            break;
                    }
                }
            }

            return retVal;
        }

    }
}
