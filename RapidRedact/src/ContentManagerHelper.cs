using OCL_CM_Common;
using OCL_CM_NET_SDK;
using OCL_CM_Service_API;
using OCL_Logging;
using Newtonsoft.Json;
using System;
using System.IO;
using System.Linq;

namespace RapidRedact
{
    public static class ContentManagerHelper
    {
        private static ICmConnection _connection;
        private static ContentManagerIntegrationConfig _defaultConfig;
        private static ContentManagerIntegrationConfig _documentConfig;

        private const int _currentConfigVersion = 1;
        private const string _cmPrefix = "CM:";

        private const long _documentRecordTypeUri = 1;
        private const string _finalRecordTypeName = "Redacted Document";
        private const string _auditRecordTypeName = "Audit Copy";
        private const string _workingRecordTypeName = "Working Copy";
        private const string _reportRecordTypeName = "Redaction Report";
        private const string _projectRecordTypeName = "Redact Project";

        public const long NotFoundRecordTypeUri = -1;

        /// <summary>
        /// Make sure we have a connection to Content Manager
        /// </summary>
        /// <returns>True if connection made</returns>
        public static bool EnsureConnected()
        {
            return ContentManagerConnection != null;
        }

        /// <summary>
        /// Manage connection to Content Manager, made from the settings on first use. The COM SDK
        /// keeps no connection here.
        /// </summary>
        public static ICmConnection ContentManagerConnection
        {
            get
            {
                if (_connection == null)
                {
                    try
                    {
                        switch (Settings.ContentManagerConnection)
                        {
                            case Settings.ContentManagerConnectionType.NetSdk:
                                _connection = ContentManagerNetSdk.Connect(SettingsDatabase);
                                break;

                            case Settings.ContentManagerConnectionType.ServiceApi:
                                _connection = HandleServiceApiAuthentication();
                                break;
                        }
                    }
                    catch (Exception ex)
                    {
                        Log.Error(ex, "Failed to connect to Content Manager");
                    }
                }
                return _connection;
            }
            set
            {
                if (_connection != null && _connection != value)
                    _connection.Dispose();
                _connection = value;
            }
        }

        public static void DisposeConnection()
        {
            ContentManagerConnection = null;
        }

        /// <summary>
        /// Sign in to the Service API of the database in the settings
        /// </summary>
        public static ContentManagerServiceApi HandleServiceApiAuthentication()
        {
            return new ContentManagerServiceApi(SettingsDatabase);
        }

        private static CmDatabase SettingsDatabase =>
            new CmDatabase(Settings.ContentManagerDatabaseId, Settings.ContentManagerDatabaseServer, Settings.ContentManagerDatabasePort);

        /// <summary>
        /// Get the default Content Manager integration (and save if it doesn't exist)
        /// </summary>
        public static ContentManagerIntegrationConfig DefaultConfig
        {
            get
            {
                if (_defaultConfig == null)
                    _defaultConfig = LoadConfig(ConfigFilePath("default-cm-integration-config.json"), MakeDefaultConfig);
                return _defaultConfig;
            }
        }

        /// <summary>
        /// Get the current document's Content Manager integration (the default config when there is none)
        /// </summary>
        public static ContentManagerIntegrationConfig DocumentConfig
        {
            get
            {
                if (_documentConfig == null)
                    _documentConfig = LoadConfig(DocumentConfigFilePath, () => DefaultConfig);
                return _documentConfig;
            }
            set
            {
                _documentConfig = value;
            }
        }

        public static string DocumentConfigFilePath => ConfigFilePath("cm-integration-config.json");

        /// <summary>
        /// Save the file to configFilePath
        /// </summary>
        public static void SaveConfig(ContentManagerIntegrationConfig config, string configFilePath)
        {
            try
            {
                Log.Verbose($"Saving Content Manager integration config: {configFilePath}");
                Directory.CreateDirectory(Path.GetDirectoryName(configFilePath));
                File.WriteAllText(configFilePath, JsonConvert.SerializeObject(config, Formatting.Indented));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Error during SaveConfig");
            }
        }

        public static long DocumentRecordTypeUri => _documentRecordTypeUri;

        // Record types of the Redact outputs, looked up by name
        public static long FinalRecordTypeUri => FindRecordType(_finalRecordTypeName);
        public static long AuditRecordTypeUri => FindRecordType(_auditRecordTypeName);
        public static long WorkingRecordTypeUri => FindRecordType(_workingRecordTypeName);
        public static long ReportRecordTypeUri => FindRecordType(_reportRecordTypeName);

        /// <summary>
        /// Identify Content Manager records by path
        /// </summary>
        public static bool IsContentManagerPath(string path)
        {
            if (string.IsNullOrEmpty(path))
                return false;

            return path.StartsWith(_cmPrefix, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Get the record URI from a Content Manager path (CM:123)
        /// </summary>
        public static string GetObjectId(string path)
        {
            if (!IsContentManagerPath(path))
                throw new ArgumentException("Failed to get Content Manager ID. The path is not a valid Content Manager path.");

            return path.Substring(_cmPrefix.Length);
        }

        /// <summary>
        /// Get a Content Manager path from a record URI
        /// </summary>
        public static string MakeContentManagerPath(string id)
        {
            return $"{_cmPrefix}{id}";
        }

        public static bool IsContainer(string id)
        {
            return Connection.GetRecord(Convert.ToInt64(id)).IsContainer;
        }

        public static bool IsProject(string id)
        {
            return IsProjectRecord(Connection.GetRecord(Convert.ToInt64(id)));
        }

        /// <summary>
        /// Export the record's document and return the local file path, in a folder of its own when
        /// uniqueFolder is set
        /// </summary>
        public static string MakeDocumentFile(string id, bool uniqueFolder)
        {
            using (new LogTimer("ContentManagerHelper-MakeDocumentFile"))
            {
                var tempDir = IntegrationsHelper.GetTempDirPath("CM");
                if (uniqueFolder)
                    tempDir = Directory.CreateDirectory(Path.Combine(tempDir, Guid.NewGuid().ToString("N"))).FullName;

                return Connection.ExportDocument(Convert.ToInt64(id), tempDir);
            }
        }

        /// <summary>
        /// The URI of the first record of the record type related to the record, -1 when there is none
        /// </summary>
        public static long GetRelatedRecord(long uri, long recordTypeUri)
        {
            var related = Connection.GetRelatedRecords(uri).FirstOrDefault(r => r.RecordTypeUri == recordTypeUri);
            return related?.Uri ?? -1L;
        }

        public static ContentManagerItem GetContentManagerItem(string id)
        {
            return ToItem(Connection.GetRecord(Convert.ToInt64(id)));
        }

        private static ContentManagerItem ToItem(CmRecord record)
        {
            return new ContentManagerItem
            {
                Uri = record.Uri.ToString(),
                RecordNumber = record.Number,
                Title = record.Title,
                CurrentVersionNumber = record.Revision,
            };
        }

        /// <summary>
        /// Load the Redact project of a Content Manager container, made and saved in the container
        /// when it has none
        /// </summary>
        public static Project CreateProjectFromContainer(string id)
        {
            using (new LogTimer("ContentManagerHelper-CreateProjectFromContainer"))
            {
                var uri = Convert.ToInt64(id);
                var projectRecord = Connection.GetContainedRecords(uri).FirstOrDefault(IsProjectRecord);
                if (projectRecord != null)
                {
                    return RefreshAndLoadProject(projectRecord.Uri.ToString());
                }

                var project = new Project(ProjectSourceType.ContentManager, Connection.GetRecord(uri).Title, id, false)
                {
                    // A copy, as saving the project sets its ProjectDocumentId
                    ContentManagerConfig = JsonConvert.DeserializeObject<ContentManagerIntegrationConfig>(JsonConvert.SerializeObject(DefaultConfig)),
                    Originals = id,
                    DefaultSaveLocation = id,
                };
                AddNewProjectItems(project);
                SaveProjectToContentManager(project);
                return project;
            }
        }

        /// <summary>
        /// Load a Redact project from its record in Content Manager
        /// </summary>
        public static Project CreateProjectFromRecord(string id)
        {
            using (new LogTimer("ContentManagerHelper-CreateProjectFromRecord"))
            {
                var projectFilePath = Connection.ExportDocument(Convert.ToInt64(id), IntegrationsHelper.GetTempDirPath("CM"));

                var result = Project.Load(projectFilePath);
                result.SaveLocation = id;
                if (result.ContentManagerConfig != null)
                {
                    result.ContentManagerConfig.ProjectDocumentId = id;
                }

                return result;
            }
        }

        /// <summary>
        /// Add the container's new records to the project record and return its current version
        /// </summary>
        public static ContentManagerItem RefreshProject(string id)
        {
            RefreshAndLoadProject(id);
            return GetContentManagerItem(id);
        }

        /// <summary>
        /// The project of the record, with the container's new records added and saved
        /// </summary>
        private static Project RefreshAndLoadProject(string id)
        {
            var project = LockProject(id);
            try
            {
                if (AddNewProjectItems(project))
                {
                    SaveProjectToContentManager(project);
                }
            }
            finally
            {
                if (project.HaveLock)
                {
                    ReleaseLockWithRevert(project);
                }
            }
            return project;
        }

        /// <summary>
        /// Save a Redact project to its record in Content Manager: a new record in the project's
        /// container, or a new revision of its record (releasing the project's checkout)
        /// </summary>
        public static void SaveProjectToContentManager(Project project)
        {
            var cm = Connection;
            var projectFilePath = project.SaveToDir(IntegrationsHelper.GetTempDirPath("CM"));

            if (string.IsNullOrEmpty(project.SaveLocation))
            {
                var recordType = FindRecordType(_projectRecordTypeName);
                if (recordType == NotFoundRecordTypeUri)
                    recordType = _documentRecordTypeUri;
                var uri = cm.CreateRecord(recordType, "Redact Project", projectFilePath, Convert.ToInt64(project.DefaultSaveLocation), 0);
                project.SaveLocation = uri.ToString();
                project.ContentManagerConfig.ProjectDocumentId = project.SaveLocation;
                return;
            }

            var projectUri = Convert.ToInt64(project.SaveLocation);
            if (!project.HaveLock)
                cm.CheckOut(projectUri);
            cm.CheckIn(projectUri, projectFilePath);
            project.HaveLock = false;
        }

        /// <summary>
        /// Check out the Redact project record and load the project from it
        /// </summary>
        public static Project LockProject(string projectDocumentId)
        {
            Connection.CheckOut(Convert.ToInt64(projectDocumentId));
            var project = CreateProjectFromRecord(projectDocumentId);
            project.HaveLock = true;
            return project;
        }

        /// <summary>
        /// Undo the checkout of the Redact project record, leaving it unchanged
        /// </summary>
        public static void ReleaseLockWithRevert(Project project)
        {
            Connection.UndoCheckOut(Convert.ToInt64(project.SaveLocation));
            project.HaveLock = false;
        }

        private static ICmConnection Connection =>
            ContentManagerConnection ?? throw new Exception("Failed to reach Content Manager. Content Manager connection is null");

        private static bool IsProjectRecord(CmRecord record)
        {
            return string.Equals(record.Extension, ".redactproj", StringComparison.OrdinalIgnoreCase);
        }

        private static long FindRecordType(string name)
        {
            var uri = ContentManagerConnection?.FindRecordType(name) ?? 0;
            return uri != 0 ? uri : NotFoundRecordTypeUri;
        }

        /// <summary>
        /// Track the records of the project's container that are not yet project items, leaving out Redact's outputs
        /// </summary>
        private static bool AddNewProjectItems(Project project)
        {
            if (string.IsNullOrEmpty(project.Originals))
                return false;

            bool updated = false;
            var outputRecordTypes = new[] { FinalRecordTypeUri, AuditRecordTypeUri, WorkingRecordTypeUri, ReportRecordTypeUri };
            foreach (var record in Connection.GetContainedRecords(Convert.ToInt64(project.Originals)))
            {
                var id = record.Uri.ToString();
                if (record.IsContainer || IsProjectRecord(record) || outputRecordTypes.Contains(record.RecordTypeUri) || project.Items.ContainsKey(id))
                    continue;

                var item = new ProjectItem(project, ToItem(record))
                {
                    Status = IntegrationsHelper.GetDefaultProjectItemStatus(record.Extension ?? "")
                };
                project.Items.Add(id, item);
                updated = true;
            }
            return updated;
        }

        private static string ConfigFilePath(string fileName)
        {
            // Config is in the parent of the log folder (log dir is one sub folder deeper)
            return Path.Combine(Path.GetDirectoryName(Log.CurrentLogsDirectory), fileName);
        }

        /// <summary>
        /// Load the config from filePath, or make and save a new one when it is missing, bad or of
        /// another version
        /// </summary>
        private static ContentManagerIntegrationConfig LoadConfig(string filePath, Func<ContentManagerIntegrationConfig> makeConfig)
        {
            try
            {
                if (File.Exists(filePath))
                {
                    Log.Verbose($"Loading Content Manager integration config: {filePath}");
                    var config = JsonConvert.DeserializeObject<ContentManagerIntegrationConfig>(File.ReadAllText(filePath));
                    if (config != null && config.Version == _currentConfigVersion)
                        return config;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Error during LoadConfig");
            }

            var newConfig = makeConfig();
            SaveConfig(newConfig, filePath);
            return newConfig;
        }

        /// <summary>
        /// Default config: every output a Document record in the original's container
        /// </summary>
        private static ContentManagerIntegrationConfig MakeDefaultConfig()
        {
            return new ContentManagerIntegrationConfig
            {
                Version = _currentConfigVersion,
                Redacted = new ContentManagerRedactOutputConfig { DefaultRecordTypeUri = _documentRecordTypeUri, OutputContainer = "" },
                Audit = new ContentManagerRedactOutputConfig { DefaultRecordTypeUri = _documentRecordTypeUri, OutputContainer = "" },
                Working = new ContentManagerRedactOutputConfig { DefaultRecordTypeUri = _documentRecordTypeUri, OutputContainer = "" },
                Reports = new ContentManagerRedactOutputConfig { DefaultRecordTypeUri = _documentRecordTypeUri, OutputContainer = "" },
                ProcessedOriginals = "",
            };
        }
    }
}
