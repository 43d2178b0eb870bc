/*
 * Opens the help page in the user's default browser. ShowHelpPage looks up the browser executable
 * in the registry through GetBrowserExePath, records a usage count, and then starts that
 * executable with the help page address as its argument. GetBrowserExePath reads the user's chosen
 * handler for http links, then that handler's open command, and returns null whenever a step
 * yields nothing.
 */
using Microsoft.Win32;
using OCL_Logging;
using System;
using System.Diagnostics;
using System.IO;

namespace RapidRedact
{
    public static class HelpHelper
    {
        /// <summary>
        /// Every exception from the lookup or from starting the process is logged and then
        /// rethrown, so callers must handle the failure themselves.
        /// </summary>
        public static void ShowHelpPage()
        {
            try
            {
                var browser = GetBrowserExePath();

                Log.Count("ShowHelp");

                var indexPath = GetIndexHtmlPath();
                Process.Start(browser, indexPath);
            }
            catch (Exception e)
            {
                Log.Error(e, "An error occurred when attempting to show help");
                // The bare throw keeps the original stack trace for the caller.
                throw;
            }
        }

        private static string GetIndexHtmlPath()
        {
            return "https://help.example/redact/Content/RedactHelpCentre/Home.htm";
        }

        private static string GetBrowserExePath()
        {
            string progId;
            // Two registry reads are chained: the per-user http UserChoice key gives a ProgId, and
            // the class key named by that ProgId holds the launch command.
            using (RegistryKey registryKey = Registry.CurrentUser.OpenSubKey(@"Software\Microsoft\Windows\Shell\Associations\UrlAssociations\http\UserChoice"))
            {
                if (registryKey == null)
                {
                    Log.Error("Unable to get browser exe path as user choice key is null");
                    return null;
                }
                
                var progIdValue = registryKey.GetValue("Progid");
                if (progIdValue == null)
                {
                    Log.Error("Unable to get browser exe path as ProgId is null");
                    return null;
                }

                progId = progIdValue.ToString();
            }

            var commandKeyPath = progId + @"\shell\open\command";
            using (RegistryKey pathKey = Registry.ClassesRoot.OpenSubKey(commandKeyPath))
            {
                if (pathKey == null)
                {
                    Log.Error("Unable to get browser exe path as pathKey is null");
                    return null;
                }
                // If the command key has no default value, GetValue returns null and ToString
                // throws; this catch turns that into a logged null result.
                try
                {
                    var exePath = pathKey.GetValue(null).ToString().ToLower().Replace("\"", "");
                    if (!exePath.EndsWith(".exe"))
                    {
                        // A command line such as "C:\Apps\App.exe" -- "%1" becomes c:\apps\app.exe
                        // -- %1 once lowercased and stripped of quotes; this cut keeps everything
                        // up to the end of the last ".exe", giving c:\apps\app.exe.
                        exePath = exePath.Substring(0, exePath.LastIndexOf(".exe", StringComparison.Ordinal) + ".exe".Length);
                        var fileInfo = new FileInfo(exePath);
                    }
                    return exePath;
                }
                catch
                {
                    Log.Error("Unable to get browser exe path, registry value set incorrectly or unrecognized browser");
                    return null;
                }
            }
        }
    }
}
