// Stand-in for the maker's OCL_Persist library (cannot be had): temporary files kept in a folder
// per tag, and plain file utilities.
using System;
using System.Collections.Generic;
using System.IO;
using OCL_Logging;

namespace OCL_Persist
{
    public class TempFileHelper : IDisposable
    {
        private readonly List<string> _files = new List<string>();

        public TempFileHelper(string folder)
        {
            Folder = folder;
            Directory.CreateDirectory(Folder);
        }

        public string Folder { get; }

        /// <summary>A new unique path in this helper's folder, named fileName, or with fileName as its
        /// extension when it is only an extension.</summary>
        public string CreateFile(string fileName)
        {
            string name = fileName.StartsWith(".") ? Guid.NewGuid().ToString("N") + fileName : fileName;
            string dir = Path.Combine(Folder, Guid.NewGuid().ToString("N").Substring(0, 8));
            Directory.CreateDirectory(dir);
            string path = Path.Combine(dir, name);
            _files.Add(path);
            return path;
        }

        public void DeleteFile(string path)
        {
            DeleteTempFile(path);
            _files.Remove(path);
        }

        public static void DeleteTempFile(string path)
        {
            try
            {
                if (File.Exists(path))
                {
                    File.Delete(path);
                }
                string dir = Path.GetDirectoryName(path);
                if (Directory.Exists(dir) && Directory.GetFileSystemEntries(dir).Length == 0)
                {
                    Directory.Delete(dir);
                }
            }
            catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException)
            {
                Log.Warning($"Could not delete temporary file {path}: {ex.Message}");
            }
        }

        public void Dispose()
        {
            foreach (var file in _files.ToArray())
            {
                DeleteFile(file);
            }
        }
    }

    public static class FileHelper
    {
        public static void DeleteFile(string path)
        {
            if (File.Exists(path))
            {
                File.SetAttributes(path, FileAttributes.Normal);
                File.Delete(path);
            }
        }

        /// <summary>Deletes the files in folder that match pattern; false if any could not be deleted.</summary>
        public static bool DeleteFiles(string folder, string pattern, bool recursive)
        {
            if (!Directory.Exists(folder))
            {
                return true;
            }
            bool allDeleted = true;
            foreach (var file in Directory.GetFiles(folder, pattern,
                         recursive ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly))
            {
                try
                {
                    DeleteFile(file);
                }
                catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException)
                {
                    Log.Warning($"Could not delete {file}: {ex.Message}");
                    allDeleted = false;
                }
            }
            return allDeleted;
        }

        /// <summary>Creates and returns a file in folder with a name that is not yet taken. fileNameOrExt
        /// is a file name, or only an extension.</summary>
        public static string CreateUniqueFilePath(string folder, string fileNameOrExt)
        {
            Directory.CreateDirectory(folder);
            bool extOnly = fileNameOrExt.StartsWith(".");
            string stem = extOnly ? "File" : Path.GetFileNameWithoutExtension(fileNameOrExt);
            string ext = extOnly ? fileNameOrExt : Path.GetExtension(fileNameOrExt);
            for (int i = 0; ; i++)
            {
                string path = Path.Combine(folder, i == 0 && !extOnly ? stem + ext : $"{stem} ({i}){ext}");
                try
                {
                    using (new FileStream(path, FileMode.CreateNew))
                    {
                    }
                    return path;
                }
                catch (IOException) when (File.Exists(path))
                {
                }
            }
        }

        /// <summary>path relative to folder, or path itself when it is not under folder.</summary>
        public static string GetRelativePath(string path, string folder)
        {
            string full = Path.GetFullPath(path);
            string root = Path.GetFullPath(folder).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
            return full.StartsWith(root, StringComparison.OrdinalIgnoreCase) ? full.Substring(root.Length) : path;
        }
    }
}
