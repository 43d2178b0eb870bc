/*
 * Turns a parsed command line into a review job. The starting state depends on where pages come
 * from. The output base name is, in order of preference, the explicit base name, the source
 * document's file name with known prefixes stripped, or "Unnamed". Origin prefers _origin when it
 * is set and otherwise uses the command line's value.
 */
using OCL_Logging;
using RapidRedact;
using System;
using System.IO;

namespace ScanReviewTool
{
    public class ScanReviewJob
    {
        readonly ReviewToolCommandLine _cmd;
        protected string _origin;

        public ScanReviewJob(ReviewToolCommandLine cmd)
        {
            _cmd = cmd;
            State = GetInitialState(cmd.Source);
        }

        public int Id => _cmd.JobId;
        public Source Source => _cmd.Source;
        public string FriendlyName => GetDestinationBase();
        public JobState State { get; set; }
        public string SourcePath => _cmd.SourceFilePath;
        public string DestinationBase => GetDestinationBase();
        public string Origin => _origin ?? _cmd.Origin;

        /// <summary>
        /// Both Unknown and any unlisted source map to Error, but only the unlisted case is logged.
        /// </summary>
        private JobState GetInitialState(Source source)
        {
            switch (source)
            {
                case Source.Document:
                    return JobState.ReviewingCompleteDocument;
                case Source.Scanner:
                    return JobState.ReviewingWhileReceivingPages;
                case Source.Unknown:
                    return JobState.Error;
                default:
                    Log.Error($"Unrecognised source on command line {_cmd.Source}");
                    return JobState.Error;
            }
        }

        private string GetDestinationBase()
        {
            if (_cmd.HasBaseFileName) return _cmd.BaseFileName;

            // A scanner or unknown source with no explicit base name always yields "Unnamed".
            return (_cmd.Source == Source.Document) ? GetBaseNameFromFilePath(_cmd.SourceFilePath) : "Unnamed";
        }

        private string GetBaseNameFromFilePath(string sourceFilePath)
        {
            // Settings prefixes are tested before the fixed ones, and the first match in this
            // order wins.
            string[] prefixes = { Settings.CustomWorkingFileNamePrefix,
                                  Settings.CustomRedactedFileNamePrefix,
                                  Settings.CustomAuditFileNamePrefix,
                                  "W - ", "R - ", "A - " };

            string fileName = Path.GetFileNameWithoutExtension(sourceFilePath);
            // Each pass strips one prefix until nothing changes. For "R - W - Report", the passes
            // give "W - Report", then "Report", and then "Report" again, which ends the loop.
            string trimmedName = GetTrimmedName(fileName, prefixes);

            // Suppose we load a redacted file. The following loop will
            // remove the "W - ", the "R - " and the actual prefix...
            while (trimmedName != fileName)
            {
                fileName = trimmedName;
                trimmedName = GetTrimmedName(fileName, prefixes);
            }
            return trimmedName;
        }

        private string GetTrimmedName(string fileName, string[] prefixes)
        {
            foreach (string prefix in prefixes)
            {
                // Only the first matching prefix is removed per call, so nested prefixes need the
                // caller's loop.
                if (fileName.StartsWith(prefix)) return fileName.Substring(prefix.Length);
            }
            return fileName;
        }
    }
}
