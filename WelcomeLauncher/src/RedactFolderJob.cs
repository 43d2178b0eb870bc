using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace WelcomeLauncher
{
    /// <summary>
    /// A default-folders run: the files of the input folder, redacted one at a time, with counts
    /// of how each ended. A file stays remaining until it is marked redacted or skipped.
    /// </summary>
    public class RedactFolderJob : IDisposable
    {
        private readonly List<string> _remainingFilePaths = new List<string>();

        public RedactFolderJob(string inputFolderPath, bool isScanning)
        {
            FolderExists = Directory.Exists(inputFolderPath);
            if (!FolderExists)
            {
                return;
            }

            _remainingFilePaths.AddRange(Directory.GetFiles(inputFolderPath).OrderBy(p => p, StringComparer.OrdinalIgnoreCase));
        }

        public bool FolderExists { get; }

        /// <summary>
        /// The file to redact next, or null when none remains.
        /// </summary>
        public string NextFilePath
        {
            get { lock (_remainingFilePaths) return _remainingFilePaths.FirstOrDefault(); }
        }

        public int RemainingFileCount
        {
            get { lock (_remainingFilePaths) return _remainingFilePaths.Count; }
        }

        public int RedactedFileCount { get; private set; }

        public int SkippedFileCount { get; private set; }

        /// <summary>
        /// Files redacted that could not be deleted afterwards; they are also counted as redacted.
        /// </summary>
        public int NotDeletedFileCount { get; private set; }

        public bool IncludesFile(string filePath) => IndexOf(filePath) >= 0;

        public void MarkFileRedacted(string filePath)
        {
            if (Remove(filePath)) RedactedFileCount++;
        }

        public void MarkFileSkipped(string filePath)
        {
            if (Remove(filePath)) SkippedFileCount++;
        }

        public void MarkFileDeleteFailed(string filePath)
        {
            NotDeletedFileCount++;
        }

        public void Dispose()
        {
        }

        private int IndexOf(string filePath)
        {
            lock (_remainingFilePaths)
            {
                return _remainingFilePaths.FindIndex(p => string.Equals(p, filePath, StringComparison.OrdinalIgnoreCase));
            }
        }

        private bool Remove(string filePath)
        {
            lock (_remainingFilePaths)
            {
                var index = IndexOf(filePath);
                if (index >= 0) _remainingFilePaths.RemoveAt(index);
                return index >= 0;
            }
        }
    }
}
