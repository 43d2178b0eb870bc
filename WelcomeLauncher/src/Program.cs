/*
 * Prepares logging, the registry paths of remembered values and the theme, then runs the welcome
 * form's message loop, logging and showing any exception that escapes it.
 */
using OCL_Logging;
using OCL_Persist;
using OCL_UI;
using RapidRedact;
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace WelcomeLauncher
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Log.ModuleName = "Welcome Launcher";
            Log.Level = Settings.LoggingLevel;

            // Set ahead of Application.Run, so every form built afterwards finds these paths in
            // place.
            StickyValue.RegistryKeyPath = Path.Combine(RapidRedact.RapidRedact.RegistryRoot, "Sticky Values");
            OncePerDay.RegistryKeyPath = Path.Combine(RapidRedact.RapidRedact.RegistryRoot, "Activities");

            Color fore = Color.FromArgb(255, 46, 191, 186);
            Color back = Color.FromArgb(255, 14, 176, 170);
            // Must come before any view is built, because their constructors read Theme.Current
            // colours and fonts.
            Theme.Initialize(Settings.LightTheme ? DefaultTheme.Grey : DefaultTheme.Dark, fore, back);

            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            try
            {
                Application.Run(new MainWelcomeForm());
                Log.Info("Welcome Launcher shutting down normally");
            }
            catch (Exception ex)
            {
                // The normal-shutdown entry is skipped on this path, and Main returns after the
                // error dialog.
                Log.Error(ex, "Failed to run Welcome Launcher.");
                Notifier.ShowError("Welcome Launcher", "An error occurred, the Welcome Launcher will now close.");
            }
        }
    }
}
