/*
 * Holds the shared plumbing of the partial SettingsTests class and the tests of single settings
 * pages. Each test instance snapshots every value under the settings key and the sticky-value key
 * when it is built. Dispose puts that snapshot back, because the pages write real user settings.
 * Each page test follows the same path: host the page on a shown form so its Load fills it from
 * the settings, set private controls through Field, check IsValid, call Save, assert the Settings
 * properties, and then show that a bad value fails IsValid.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;
using OCL_Persist;
using OCL_Trapeze;
using RapidRedact;
using RapidRedactSharedUI;
using Xunit;

namespace Tests.SettingsPages
{
    /// <summary>
    /// Each settings page reads the settings when it is shown and writes what its controls hold on Save.
    /// </summary>
    public partial class SettingsTests : IDisposable
    {
        // The pages write the user's settings: each test puts back the values it found.
        private static readonly string[] KeyPaths = { RapidRedact.RapidRedact.RegistryRoot + @"\Settings", StickyValue.RegistryKeyPath };
        /// <summary>
        /// A field initializer, so it runs once per test: xUnit builds a fresh instance for every
        /// test and disposes it afterwards. CreateSubKey opens the key or creates it, so a missing
        /// key snapshots as an empty map of value name to value.
        /// </summary>
        private readonly Dictionary<string, Dictionary<string, object>> _saved = KeyPaths.ToDictionary(path => path, path =>
        {
            using (var key = Registry.CurrentUser.CreateSubKey(path))
                return key.GetValueNames().ToDictionary(name => name, name => key.GetValue(name));
        });

        /// <summary>
        /// Values added since the snapshot are deleted first, then every saved value is written
        /// back.
        /// </summary>
        public void Dispose()
        {
            foreach (var saved in _saved)
            {
                using (var key = Registry.CurrentUser.CreateSubKey(saved.Key))
                {
                    foreach (var name in key.GetValueNames().Except(saved.Value.Keys))
                        key.DeleteValue(name);
                    foreach (var value in saved.Value)
                        key.SetValue(value.Key, value.Value);
                }
            }
        }

        /// <summary>
        /// GetField with NonPublic and Instance finds only fields declared on the runtime type
        /// itself, not private fields of its base classes. A wrong name makes GetField return null,
        /// and GetValue then throws.
        /// </summary>
        private static T Field<T>(object owner, string name) =>
            (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);

        /// <summary>Puts the page on a shown form, so its Load fills it from the settings.</summary>
        private static T Shown<T>(T page) where T : Control
        {
            // Adding the page to a form that is then shown creates the page's controls and raises
            // its Load.
            var host = new Form();
            host.Controls.Add(page);
            host.Show();
            Application.DoEvents();
            return page;
        }

        [Fact]
        public void OpeningDocumentsSaveWritesOcrPdfWatermarkAndPadding()
        {
            var page = Shown(new SettingsOpenFile(new ErrorProvider()));
            // The OCR group is locked without an OCR licence, but Save still writes what it holds.
            Field<RadioButton>(page, "ocrAllPagesRadioButton").Checked = true;
            // This radio button is asserted to store PDFFileOpenTypes.OpenPDFs.
            Field<RadioButton>(page, "PreprocessPDFsButton").Checked = true;
            // Non-empty watermark text also switches AddWatermark on.
            Field<TextBox>(page, "watermarkTextBox").Text = "CONFIDENTIAL";
            // The padding is typed as text and stored as the integer 12.
            Field<ComboBox>(page, "paddingComboBox").Text = "12";

            Assert.True(page.IsValid());
            page.Save();

            Assert.Equal(Settings.OcrLevels.OcrAllPages, Settings.OcrLevel);
            Assert.Equal(Settings.PDFFileOpenTypes.OpenPDFs, Settings.PDFFileOpenType);
            Assert.Equal("CONFIDENTIAL", Settings.WatermarkText);
            Assert.True(Settings.AddWatermark);
            Assert.Equal(12, Settings.OcrPadding);

            // A padding of 51 is refused where 12 passed.
            Field<ComboBox>(page, "paddingComboBox").Text = "51";
            Assert.False(page.IsValid());
        }

        [Fact]
        public void ReviewingSaveWritesPagingAndZoom()
        {
            var plugin = new TrapezePlugin();
            var page = Shown(new SettingsReviewing(null, new MessageBoxNotifier(null), new ErrorProvider(), plugin));
            Field<CheckBox>(page, "continuousMousePagingCheckBox").Checked = true;
            Field<CheckBox>(page, "continuousKeyPagingCheckBox").Checked = true;
            // The item text includes the leading space and must match a list item exactly for the
            // selection to take.
            Field<ComboBox>(page, "zoomComboBox").SelectedItem = " 50%";
            Field<CheckBox>(page, "zoomPageCheckBox").Checked = true;

            Assert.True(page.IsValid());
            page.Save();

            Assert.True(Settings.MouseWheelContinuousePaging);
            // Key paging is stored in the plugin's preferences rather than in a Settings property.
            Assert.True(plugin.GetPreferences().KeyPagingEnabled);
            Assert.Equal(TrapezePlugin.ZoomFitTo.NONE, Settings.ZoomFit);
            Assert.Equal(50f, Settings.ZoomFactor);
            Assert.True(Settings.ZoomEveryPage);
            // Settings hold the zoom as a percentage (50), while a plugin built from them applies
            // it as a fraction (0.5).
            Assert.Equal(0.5, RapidRedact.RapidRedact.MakeTrapezePlugin(page, new RapidRedactTrapeze(), new Panel()).ZoomFactor);

            // Clearing the selection makes Save use the typed text instead.
            Field<ComboBox>(page, "zoomComboBox").SelectedIndex = -1;
            var culture = Thread.CurrentThread.CurrentCulture;
            // In de-DE a comma is the decimal mark. Getting 12.5 from "12.5%" shows the parse does
            // not follow the current culture. The finally block restores the culture for later
            // tests.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE"); // a comma-decimal locale
            try
            {
                Field<ComboBox>(page, "zoomComboBox").Text = "12.5%";
                page.Save();
                Assert.Equal(12.5f, Settings.ZoomFactor);
            }
            finally { Thread.CurrentThread.CurrentCulture = culture; }
            Field<ComboBox>(page, "zoomComboBox").Text = "fifty";
            Assert.False(page.IsValid());
        }

        [Fact]
        public void OutputFilesSaveWritesColourCompressionPrefixesAndActions()
        {
            var page = Shown(new SettingsOutputFiles(new ErrorProvider()));
            // PDF dithering is asserted to set both ColourTypeForPdftoTiff to AutoBW and
            // DitherPdfDocument to true.
            Field<RadioButton>(page, "pdfDitheringRadioButton").Checked = true;
            // The lossy preset is asserted as JPEG compression for the Colour16_5 type.
            Field<RadioButton>(page, "bestLossyRadioButton").Checked = true;
            Field<RadioButton>(page, "customPrefixesRadioButton").Checked = true;
            // Index 2 of the add-colours list stores AddColoursActions.Dither.
            Field<ComboBox>(page, "addColoursComboBox").SelectedIndex = 2;
            Field<CheckBox>(page, "openNextFileCheckBox").Checked = true;

            page.Save();

            Assert.Equal(ColourType.AutoBW, Settings.ColourTypeForPdftoTiff);
            Assert.True(Settings.DitherPdfDocument);
            Assert.Equal(CompressionMethod.JPEG, Settings.GetCompression(ColourType.Colour16_5));
            Assert.True(Settings.UseCustomFileNamePrefixes);
            Assert.Equal(Settings.AddColoursActions.Dither, Settings.AddColoursAction);
            Assert.True(Settings.ShowOpenDialogAfterRedaction);

            // A new page reads the saved compression back as the lossy preset.
            Assert.True(Field<RadioButton>(Shown(new SettingsOutputFiles(new ErrorProvider())), "bestLossyRadioButton").Checked);
        }

        [Fact]
        public void FinalizingSaveWritesFullPageAndThumbnailChoices()
        {
            // Preset to true so the false after Save proves the page cleared it.
            Settings.RetainOcrText = true;
            var page = Shown(new SettingsFinalising(null, new MessageBoxNotifier(null), new ErrorProvider(), new TrapezePlugin()));
            Field<TextBox>(page, "fullPageReplaceTextBox").Text = "Withheld";
            // Removing redacted pages still saves the replacement text.
            Field<RadioButton>(page, "fullPageRemoveRadioButton").Checked = true;
            Field<RadioButton>(page, "removeThumbsRadioButton").Checked = true;

            Assert.True(page.IsValid());
            page.Save();

            Assert.True(Settings.RemoveRedactedPages);
            Assert.Equal("Withheld", Settings.RedactedPageText);
            Assert.False(Settings.ThumbnailsInOutput);
            Assert.False(Settings.RetainOcrText); // unlicensed: searchable text is removed from all pages
        }

        [Fact]
        public void DefaultFoldersSaveWritesTheFoldersAndTypes()
        {
            var page = Shown(new SettingsDefaultFolders(new ErrorProvider()));
            Field<CheckBox>(page, "enableDefaultFoldersheckBox").Checked = true;
            Field<TextBox>(page, "inputFolderPathTextBox").Text = "/tmp/in";
            Field<TextBox>(page, "redactedOutputFolderPathTextBox").Text = "/tmp/out";
            // The file type list holds OutputFormat values, so the enum itself is selected.
            Field<ComboBox>(page, "redactedOutputFileTypeComboBox").SelectedItem = OutputFormat.Tiff;
            Field<CheckBox>(page, "createAuditCopiesCheckBox").Checked = false;
            Field<CheckBox>(page, "createWorkingCopiesCheckBox").Checked = false;
            Field<CheckBox>(page, "createReportsCheckBox").Checked = false;
            Field<ComboBox>(page, "outputProfileComboBox").SelectedIndex = -1; // no output profile held
            Field<CheckBox>(page, "skipFinalizationCheckBox").Checked = true;

            Assert.True(page.IsValid());
            page.Save();

            Assert.True(Settings.DefaultFoldersEnabled);
            Assert.Equal("/tmp/in", Settings.DefaultFoldersInputFolderPath);
            Assert.Equal("/tmp/out", Settings.DefaultFoldersRedactedOutputFolderPath);
            Assert.Equal(OutputFormat.Tiff, Settings.DefaultFoldersRedactedOutputFileType);
            Assert.True(Settings.SkipFinalizationScreen);

            // The output folder may not be the input folder.
            Field<TextBox>(page, "redactedOutputFolderPathTextBox").Text = "/tmp/in";
            // Validation compares the two folder paths.
            Assert.False(page.IsValid());
        }

        [Fact]
        public void IntegrationsSaveWithTheEcmUrlClearedDropsTheEcmSignIn()
        {
            // Stored values are preset so that clearing the URL in the control visibly removes
            // them.
            Settings.EcmServerUrl = "http://127.0.0.1:9";
            Settings.EcmUsername = "reviewer";
            var page = Shown(new SettingsIntegrations(null, new TrapezePlugin(), new OCL_Trapeze.Trapeze()));
            // Clearing the server URL is asserted to empty the user name and reset the auth method
            // to None.
            Field<NORDALIN_UI.EcmServerControl>(page, "ecmServerControl").EcmServerUrl = "";
            Field<RadioButton>(page, "radioButtonComSdk").Checked = true;

            Assert.True(page.IsValid());
            page.Save();

            Assert.Equal("", Settings.EcmServerUrl);
            Assert.Equal("", Settings.EcmUsername);
            Assert.Equal(NORDALIN_UI.AuthMethod.None, Settings.EcmAuthMethod);
            Assert.Equal(Settings.ContentManagerConnectionType.ComSdk, Settings.ContentManagerConnection);
        }

        [Fact]
        public void EcmConfigurationOnAFreshInstallWritesTheDefaultsAndOpensThem()
        {
            // A fresh install: no config file and none read yet.
            var config = EcmHelper.DefaultConfigFilePath;
            var users = config + ".users";
            if (File.Exists(config))
                File.Move(config, users);
            EcmHelper.DefaultConfig = null;
            try
            {
                using (var opener = new RecordingOpener())
                {
                    var page = new SettingsIntegrations(null, new TrapezePlugin(), new OCL_Trapeze.Trapeze());
                    // The page is never shown. Its private click handler is called directly by
                    // reflection with a null sender.
                    page.GetType().GetMethod("ButtonRedactEcmConfig_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(page, new object[] { null, EventArgs.Empty });

                    // The path opened is the default config path.
                    Assert.Equal(config, opener.Opened());
                }
            }
            finally
            {
                // The file written by the handler is deleted and any earlier file is moved back.
                // Clearing the cache again makes later code reread the config.
                File.Delete(config);
                if (File.Exists(users))
                    File.Move(users, config);
                EcmHelper.DefaultConfig = null;
            }
        }
    }
}
