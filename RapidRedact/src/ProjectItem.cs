using System.ComponentModel;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;
using NORDALIN;

namespace RapidRedact
{
    /// <summary>
    /// One document of a project: a file, an ECM document or a Content Manager record, with its
    /// status and redaction counts. The counts are null until the item has been redacted.
    /// </summary>
    public class ProjectItem : INotifyPropertyChanged
    {
        private ProjectItemStatus _status;
        private int? _totalPages;
        private int? _pagesWithRedactions;
        private int? _totalRedactions;

        [JsonConstructor]
        private ProjectItem() { }

        public ProjectItem(Project project, string filePath)
        {
            Project = project;
            Source = ProjectSourceType.FileSystem;
            FilePath = filePath;
        }

        public ProjectItem(Project project, EcmDocument ecmDocument)
        {
            Project = project;
            Source = ProjectSourceType.ECM;
            EcmDocument = ecmDocument;
        }

        public ProjectItem(Project project, ContentManagerItem contentManagerItem)
        {
            Project = project;
            Source = ProjectSourceType.ContentManager;
            ContentManagerItem = contentManagerItem;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Not saved with the item; Project.Load sets it again.
        /// </summary>
        [JsonIgnore]
        public Project Project { get; internal set; }

        [JsonProperty]
        public ProjectSourceType Source { get; private set; }
        [JsonProperty]
        public string FilePath { get; private set; }
        [JsonProperty]
        public EcmDocument EcmDocument { get; private set; }
        [JsonProperty]
        public ContentManagerItem ContentManagerItem { get; private set; }

        public ProjectItemStatus Status { get => _status; set => Set(ref _status, value); }
        public int? TotalPages { get => _totalPages; set => Set(ref _totalPages, value); }
        public int? PagesWithRedactions { get => _pagesWithRedactions; set => Set(ref _pagesWithRedactions, value); }
        public int? TotalRedactions { get => _totalRedactions; set => Set(ref _totalRedactions, value); }

        /// <summary>
        /// The item's key in its project: the file path, the ECM document id or the record URI.
        /// </summary>
        public string GetId()
        {
            switch (Source)
            {
                case ProjectSourceType.ECM: return EcmDocument.Id;
                case ProjectSourceType.ContentManager: return ContentManagerItem.Uri;
                default: return FilePath;
            }
        }

        private void Set<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            field = value;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
