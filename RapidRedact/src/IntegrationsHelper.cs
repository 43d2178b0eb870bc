/*
 * Shared helpers for file handling. GetDefaultProjectItemStatus picks a starting status from a
 * file extension. GetTempDirPath builds a working folder name from a shared root and makes sure
 * the folder exists. MakeSafeFileName turns an arbitrary name into one the file system accepts.
 * None of the methods keep any state.
 */
using System.IO;

namespace RapidRedact
{
    public static class IntegrationsHelper
    {
        /// <summary>
        /// Marks known video and audio extensions as Unsupported and every other extension,
        /// including an empty one, as Unprocessed.
        /// </summary>
        public static ProjectItemStatus GetDefaultProjectItemStatus(string extension)
        {
            // Accepts the extension with or without a leading dot and in any case, so ".MP4" and
            // "mp4" both become "mp4"; a null extension throws here.
            extension = extension.TrimStart('.').ToLower();

            switch (extension)
            {
                case "webm":
                case "mkv":
                case "flv":
                case "vob":
                case "ogv":
                case "ogg":
                case "drc":
                case "gif":
                case "gifv":
                case "mng":
                case "avi":
                case "mts":
                case "m2ts":
                case "mov":
                case "qt":
                case "wmv":
                case "yuv":
                case "rm":
                case "rmvb":
                case "asf":
                case "amv":
                case "mp4":
                case "m4p":
                case "m4v":
                case "mpg":
                case "mp2":
                case "mpeg":
                case "mpe":
                case "mpv":
                case "m2v":
                case "svi":
                case "3gp":
                case "3g2":
                case "mxf":
                case "roq":
                case "nsv":
                case "f4v":
                case "f4p":
                case "f4a":
                case "f4b":
                    return ProjectItemStatus.Unsupported;
                
                case "aa":
                case "aac":
                case "aax":
                case "act":
                case "aiff":
                case "amr":
                case "ape":
                case "au":
                case "awb":
                case "dct":
                case "dss":
                case "dvf":
                case "flac":
                case "gsm":
                case "iklax":
                case "ivs":
                case "m4a":
                case "m4b":
                case "mmf":
                case "mp3":
                case "mpc":
                case "msv":
                case "nmf":
                case "nsf":
                case "oga":
                case "mogg":
                case "opus":
                case "ra":
                case "raw":
                case "sln":
                case "tta":
                case "voc":
                case "vox":
                case "wav":
                case "wma":
                case "wv":
                case "8svx":
                    // Audio unsupported files by default
                    return ProjectItemStatus.Unsupported;

                // Covers every extension not listed above.
                default:
                    return ProjectItemStatus.Unprocessed;
            }
        }

        public static string GetTempDirPath(string tag)
        {
            // The root and the tag are joined with a space rather than a path separator, so root
            // "R" and tag "job" give "R job".
            var path = $"{RapidRedactTempFileHelper.RootFolder} {tag}";
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }

            return path;
        }

        /// <summary>
        /// Replaces any invalid path characters with a space
        /// </summary>
        /// <param name="fileName">A file</param>
        /// <returns>A safe filename</returns>
        public static string MakeSafeFileName(string fileName)
        {
            var invalidChars = Path.GetInvalidFileNameChars();
            int invalidCharIndex = fileName.IndexOfAny(invalidChars);
            // Each pass replaces every occurrence of one invalid character at once and then
            // searches again; spaces are never invalid, so the loop ends. On Windows "a?b?c" takes
            // one pass and gives "a b c".
            while(invalidCharIndex >= 0)
            {
                var invalidChar = fileName[invalidCharIndex];
                fileName = fileName.Replace(invalidChar, ' ');
                invalidCharIndex = fileName.IndexOfAny(invalidChars);
            }

            return fileName;
        }
    }
}
