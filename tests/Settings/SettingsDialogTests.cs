/*
 * Tests the whole settings dialog rather than single pages. OpenDialog presets the group to open
 * and shows a SettingsForm. Page takes the one page of a given type from the form's private menu,
 * and the Field reflection helper in SettingsPaneTests.cs reaches private controls. The tests
 * check several things: Cancel leaves a setting alone while OK writes it and the next dialog shows
 * it; a theme switch sets ThemeChanged; OK on an invalid page keeps the dialog open on that page;
 * and the licence, redaction and exemption code pages write their controls on Save.
 */
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using OCL_Persist;
using OCL_Trapeze;
using RapidRedact;
using RapidRedact.Licence_dialogs;
using RapidRedactSharedUI;
using Xunit;

namespace Tests.SettingsPages
{
    public partial class SettingsTests
    {
        /// <summary>Opens the settings dialog at a group, as the launcher does after presetting it.</summary>
        private static SettingsForm OpenDialog(string group)
        {
            // The group is written before the form is constructed. The class's Dispose restores
            // the sticky-value registry key along with the settings key.
            new StickyString("Selected settings group").Value = group;
            var form = new SettingsForm(new OCL_Trapeze.Trapeze(), new TrapezePlugin(), null);
            form.Show();
            // Pumps pending window messages so work queued while showing has run before the test
            // touches any control.
            Application.DoEvents();
            return form;
        }

        /// <summary>
        /// Single throws if the menu holds no page of type T or more than one, which fails the
        /// test.
        /// </summary>
        private static T Page<T>(SettingsForm form) => Field<SettingsMenu>(form, "_menu").SettingsContent.OfType<T>().Single();

        /// <summary>
        /// PerformClick runs the button's Click handler just as a user click would.
        /// </summary>
        private static void ClickOk(SettingsForm form) => Field<Button>(form, "okButton").PerformClick();

        [Fact]
        public void ValueChangedInTheDialogIsKeptAndShownByTheNextDialog()
        {
            // Taking the inverse of the stored value means the change is visible whatever state
            // the machine starts in.
            var wanted = !Settings.ZoomEveryPage;
            using (var form = OpenDialog("Reviewing"))
            {
                Field<CheckBox>(Page<SettingsReviewing>(form), "zoomPageCheckBox").Checked = wanted;
                // Cancel must not write, so the stored value is still the opposite of wanted.
                Field<Button>(form, "cancelButton").PerformClick();
            }
            Assert.Equal(!wanted, Settings.ZoomEveryPage);

            using (var form = OpenDialog("Reviewing"))
            {
                Field<CheckBox>(Page<SettingsReviewing>(form), "zoomPageCheckBox").Checked = wanted;
                ClickOk(form);
                // A DialogResult of OK means every page accepted its values and the dialog closed.
                Assert.Equal(DialogResult.OK, form.DialogResult);
            }

            Assert.Equal(wanted, Settings.ZoomEveryPage);
            // A third dialog reads the stored value back into the check box.
            using (var form = OpenDialog("Reviewing"))
            {
                Assert.Equal(wanted, Field<CheckBox>(Page<SettingsReviewing>(form), "zoomPageCheckBox").Checked);
            }
        }

        [Fact]
        public void ThemeChangedInTheDialogIsReportedForTheRestartOffer()
        {
            using (var form = OpenDialog("Appearance"))
            {
                // Choosing the theme opposite to the stored one guarantees that OK sees a real
                // change.
                var light = !Settings.GetRegistryLightTheme();
                Field<RadioButton>(Page<SettingsAppearance>(form), light ? "lightThemeRadioButton" : "darkThemeRadioButton").Checked = true;
                ClickOk(form);

                Assert.True(form.ThemeChanged);
                Assert.Equal(light, Settings.GetRegistryLightTheme());
            }
        }

        [Fact]
        public void DialogStaysOpenOnThePageThatRefusesItsValues()
        {
            using (var form = OpenDialog("Exemption Codes"))
            {
                // Fixed codes chosen, but no codes picked for them.
                Settings.FixedExCodes = new ExemptionCode[0];
                Field<CheckBox>(Page<SettingsExemptionCodes>(form), "autoAddCheckBox").Checked = true;
                Field<RadioButton>(Page<SettingsExemptionCodes>(form), "fixedExCodeRadioButton").Checked = true;
                var menu = Field<SettingsMenu>(form, "_menu");
                // SelectContent is private, so it is called by reflection to move the menu to
                // another page first. This lets the test see OK jump back to the page that refused
                // its values.
                menu.GetType().GetMethod("SelectContent", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(menu, new object[] { "Reviewing" });
                ClickOk(form);

                // DialogResult.None keeps the form open, and the menu is back on the failing page.
                Assert.Equal(DialogResult.None, form.DialogResult);
                Assert.Equal("Exemption Codes", menu.SelectedMenuText);
            }

            using (var form = OpenDialog("Default Folders"))
            {
                var page = Page<SettingsDefaultFolders>(form);
                Field<CheckBox>(page, "enableDefaultFoldersheckBox").Checked = true;
                Field<TextBox>(page, "inputFolderPathTextBox").Text = "";
                ClickOk(form);

                Assert.Equal(DialogResult.None, form.DialogResult);
                // The enable tick set on the refused page did not reach the settings.
                Assert.False(Settings.DefaultFoldersEnabled);
            }
        }

        [Fact]
        public void LicencePageListsNoFeaturesAndRefusesAnOfflineKey()
        {
            var notifier = new TestNotifier();
            var page = Shown(new SettingsLicence(null, notifier));
            var list = Field<ListView>(page, "featuresListView");
            // Items tagged with a Feature are licensed features, and none are listed without a
            // licence.
            Assert.DoesNotContain(list.Items.Cast<ListViewItem>(), item => item.Tag is Feature);

            // The timer ticks on the UI thread while the button's handler waits on the licence
            // dialog. It polls every 100 ms until the dialog is open, then types a key and accepts
            // it.
            var timer = new Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                var dialog = Application.OpenForms.OfType<FormEnterLicense>().FirstOrDefault();
                if (dialog == null)
                    return;
                // The timer is stopped first so a later tick cannot act on a second dialog.
                timer.Stop();
                // Single requires the dialog to hold exactly one text box.
                dialog.Controls.OfType<TextBox>().Single().Text = "ABCD-EFGH-1234-5678";
                ((Button)dialog.AcceptButton).PerformClick();
                // Closes the dialog in case accepting left it open, so PerformClick can return.
                dialog.Close();
            };
            timer.Start();
            Field<Button>(page, "buttonChangeOfflineLicense").PerformClick();

            // The refusal reached the user through the notifier.
            Assert.NotEmpty(notifier.Shown);
            Assert.False(Feature.OCR.Licensed);
            Assert.DoesNotContain(list.Items.Cast<ListViewItem>(), item => item.Tag is Feature);
        }

        [Fact]
        public void RedactionsSaveWritesTintRectangleAndClickAction()
        {
            var page = Shown(new SettingsRedactions(null, new TestNotifier(), new ErrorProvider(), new OCL_Trapeze.Trapeze(), null));
            Field<CheckBox>(page, "displayTintCheckBox").Checked = true;
            // The colour buttons hold their colour in BackColor, and Save reads it from there.
            Field<Button>(page, "displayTintButton").BackColor = Color.Red;
            Field<Button>(page, "rectangleColourButton").BackColor = Color.Blue;
            Field<CheckBox>(page, "showAutoRedactionsCheckBox").Checked = false;
            Field<RadioButton>(page, "clickActionToolRadioButton").Checked = true;

            page.Save();

            Assert.True(Settings.UseRedactionMixColour);
            // Colours are compared by ToArgb because Color equality also compares the colour's
            // name, so Color.Red would not equal an ARGB-built red.
            Assert.Equal(Color.Red.ToArgb(), Settings.RedactionMixColour.WindowsColour.ToArgb());
            Assert.Equal(Color.Blue.ToArgb(), Settings.RectangleRedactionColour.WindowsColour.ToArgb());
            Assert.False(Settings.ShowAutoRedactionDialog);
            Assert.False(Settings.SelectRedactionOnClick);
        }

        [Fact]
        public void ExemptionCodesSaveWritesActionColourAndOutputChoice()
        {
            var page = Shown(new SettingsExemptionCodes(new TestNotifier(), new ErrorProvider(), new TrapezePlugin()));
            Field<CheckBox>(page, "autoAddCheckBox").Checked = true;
            Field<RadioButton>(page, "lastUsedRadioButton").Checked = true;
            Field<Button>(page, "colourButton").BackColor = Color.Green;
            // The mapping is inverted: unticking the show option makes
            // RemoveExemptionCodesFromRedactedOutput true.
            Field<CheckBox>(page, "showExCodesCheckBox").Checked = false;

            Assert.True(page.IsValid());
            page.Save();

            Assert.Equal(Settings.ExemptionCodeActions.LastUsed, Settings.ExemptionCodeAction);
            Assert.Equal(Color.Green.ToArgb(), Settings.ExCodePrefs.FontColour.ToArgb());
            // One colour choice sets both the code font colour and the code line colour.
            Assert.Equal(Color.Green.ToArgb(), Settings.ExCodeLinePrefs.Colour.ToArgb());
            Assert.True(Settings.RemoveExemptionCodesFromRedactedOutput);
        }
    }
}
