using OCL_CommandLine;
using OCL_Licensing;
using OCL_Logging;
using OCL_Trapeze;
using OCL_UI;
using OCL_Persist;
using RapidRedact;
using RapidRedact.RedactPageWorkers;
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace ScanReviewTool
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            Log.ModuleName = "Review Tool";
            Log.Level = Settings.LoggingLevel;

            #if DEBUG
            DebugSettings();
            #endif

            StickyValue.RegistryKeyPath = Path.Combine(RapidRedact.RapidRedact.RegistryRoot, "Sticky Values");
            OncePerDay.RegistryKeyPath = Path.Combine(RapidRedact.RapidRedact.RegistryRoot, "Activities");

            #region misc
            Color fore, back;
            fore = System.Drawing.Color.FromArgb(255, 46, 191, 186);
            back = System.Drawing.Color.FromArgb(255, 14, 176, 170);
            Theme.Initialize(Settings.LightTheme ? DefaultTheme.Grey : DefaultTheme.Dark, fore, back);

            Log.Verbose($"ECM integration config version: {EcmHelper.DocumentConfig.Version}");

            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            #endregion misc

            try
            {
                Application.Run(new MainReviewForm(new ReviewToolCommandLine(args)));
                Log.Info("Review Tool shutting down normally");

                RedactPageWorker.LetWorkersEnd();
            }
            catch (CommandLineException ex)
            {
                Log.Info($"Invalid Review Tool command line: {ex.Message}");

                Notifier.ShowError("Review Tool",
                        $"The command line is invalid.{Environment.NewLine}{Environment.NewLine}{ex.Message}");
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Failed to run Review Tool.");

                Notifier.ShowError("Review Tool",
                                       $"An error occurred, the document will now close.");
            }

            Trapeze.LogAnyLeaks();
        }

        [Conditional("DEBUG")]
        private static void DebugSettings()
        {
            Log.AlertLevel = LogLevels.MethodStartEnd;
        }
    }
}
