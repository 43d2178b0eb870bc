using System.IO;

namespace WelcomeLauncher
{
    /// <summary>
    /// A job the launcher has handed to the Document Manager, kept under the id it gave back until
    /// the job completes. A job with no file is a scan.
    /// </summary>
    public class LauncherJob
    {
        private LauncherJob(int id, string filePath, bool isDefaultFoldersJob)
        {
            ID = id;
            FilePath = filePath;
            IsDefaultFoldersJob = isDefaultFoldersJob;
        }

        public int ID { get; }

        public string FilePath { get; }

        /// <summary>
        /// The file is one of a default-folders run, which goes on to the next file when it ends.
        /// </summary>
        public bool IsDefaultFoldersJob { get; }

        public bool IsScanJob => FilePath == null;

        public static LauncherJob MakeFileJob(int id, string filePath) => new LauncherJob(id, filePath, false);

        public static LauncherJob MakeDefaultFoldersJob(int id, string filePath) => new LauncherJob(id, filePath, true);

        /// <summary>
        /// The same job under the new id the Document Manager gave a retry.
        /// </summary>
        public static LauncherJob RemakeJob(int id, LauncherJob job) => new LauncherJob(id, job.FilePath, job.IsDefaultFoldersJob);

        public override string ToString() => IsScanJob ? $"{ID}: scan" : $"{ID}: {Path.GetFileName(FilePath)}";
    }
}
