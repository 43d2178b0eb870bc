using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using NORDALIN;
using RapidRedact.SearchTargets;

namespace RapidRedact
{
    /// <summary>
    /// Documents to redact from one source (a folder, an ECM folder or file, a Content Manager
    /// container), saved as JSON in a .redactproj file. A high-volume project tracks its documents
    /// by id in the unprocessed, in progress, processed and errored collections, not in Items.
    /// </summary>
    public class Project
    {
        public static string PersistedProjectsDir =>
            Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), RapidRedact.ProductName, "Projects");

        [JsonConstructor]
        private Project() { }

        /// <summary>
        /// The source data (a folder path, an EcmFolder, an EcmFile or a record id) is kept in Tag.
        /// </summary>
        public Project(ProjectSourceType source, string title, object sourceData, bool isHighVolume)
        {
            Id = Guid.NewGuid().ToString().ToUpper();
            Source = source;
            Title = title;
            Tag = sourceData;
            IsHighVolume = isHighVolume;
        }

        public string Id { get; set; }
        public string Title { get; set; }
        public ProjectSourceType Source { get; set; }
        public bool IsHighVolume { get; set; }
        /// <summary>
        /// Once the project is loaded back from its file, an object here is a JObject.
        /// </summary>
        public object Tag { get; set; }

        /// <summary>
        /// The id of the project's own document in the repository; null until it is saved there.
        /// </summary>
        public string SaveLocation { get; set; }
        /// <summary>
        /// Where the project's document is made when it is first saved.
        /// </summary>
        public string DefaultSaveLocation { get; set; }
        public string Originals { get; set; }
        public string ProcessedOriginals { get; set; }
        public string WorkingCopies { get; set; }
        public string RedactedCopies { get; set; }
        public string AuditCopies { get; set; }
        public string Reports { get; set; }
        public EcmIntegrationConfig EcmIntegrationConfig { get; set; }
        public ContentManagerIntegrationConfig ContentManagerConfig { get; set; }

        public Dictionary<string, ProjectItem> Items { get; } = new Dictionary<string, ProjectItem>();
        public List<string> UnprocessedItemIds { get; } = new List<string>();
        public Dictionary<string, InProgressProjectItem> InProgressItems { get; } = new Dictionary<string, InProgressProjectItem>();
        public Dictionary<string, ProcessedProjectItem> ProcessedItems { get; } = new Dictionary<string, ProcessedProjectItem>();
        public Dictionary<string, ProcessedProjectItem> ErroredItems { get; } = new Dictionary<string, ProcessedProjectItem>();

        [JsonProperty]
        private string RedactionTargetsXml { get; set; }
        [JsonProperty]
        private string RedactionTemplateXml { get; set; }

        /// <summary>
        /// The version of the project's document in ECM it was loaded from; not saved.
        /// </summary>
        [JsonIgnore]
        public EcmDocument EcmDocument { get; set; }
        /// <summary>
        /// True while this copy holds the repository lock (an open draft version or a checkout);
        /// PersistedDataVersion is then the draft version's id. Neither is saved.
        /// </summary>
        [JsonIgnore]
        public bool HaveLock { get; set; }
        [JsonIgnore]
        public string PersistedDataVersion { get; set; }

        [JsonIgnore]
        public string SourceName
        {
            get
            {
                switch (Source)
                {
                    case ProjectSourceType.ECM: return "ECM";
                    case ProjectSourceType.ContentManager: return "Content Manager";
                    default: return "File System";
                }
            }
        }

        public List<SearchTarget> GetRedactionTargets()
        {
            return SearchTargetXmlHelper.GetSearchTargets(RedactionTargetsXml);
        }

        public void SetRedactionTargets(List<SearchTarget> searchTargets)
        {
            RedactionTargetsXml = SearchTargetXmlHelper.GetXml(searchTargets);
        }

        /// <summary>
        /// Null when the project has no template.
        /// </summary>
        public Template GetRedactionTemplate()
        {
            return TemplateHelper.GetTemplate(RedactionTemplateXml);
        }

        public void SetRedactionTemplate(Template template)
        {
            RedactionTemplateXml = TemplateHelper.GetXml(template);
        }

        /// <summary>
        /// Writes the project to dir\{Id}.redactproj, making the folder if needed, and returns the
        /// file path; saving again replaces the file.
        /// </summary>
        public string SaveToDir(string dir)
        {
            Directory.CreateDirectory(dir);
            var filePath = Path.Combine(dir, $"{Id}.redactproj");
            File.WriteAllText(filePath, JsonConvert.SerializeObject(this, Formatting.Indented));
            return filePath;
        }

        public static Project Load(string filePath)
        {
            var project = JsonConvert.DeserializeObject<Project>(File.ReadAllText(filePath));
            foreach (var item in project.Items.Values)
            {
                item.Project = project;
            }
            return project;
        }
    }
}
