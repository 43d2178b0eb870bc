using OCL_UI;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace RapidRedactSharedUI
{
    /// <summary>
    /// Control to manage Settings > Appearance options.
    /// </summary>
    public partial class SettingsAppearance : UserControl, ISettingsControl
    {
        private readonly RapidRedact.Notifier _notifier;// need to add the notification capability hook into the calls from Settings >  Appearance tab
        private string _initialTheme; // To force a restate of themes in app upon change only.
        private readonly string _darkThemeName = "Dark";
        private readonly string _lightThemeName = "Light";

        public SettingsAppearance( RapidRedact.Notifier notifier )
        {
            using (new OCL_Logging.LogTimer("SettingsAppearance-Constructor"))
            {
                InitializeComponent();
                _notifier = notifier;
            }
        }

        /// <summary>
        /// Basic validation - does not validate as there are only 2 values.
        /// </summary>
        /// <returns>True if settings is valid</returns>
        public bool IsValid()
        {
            return true;
        }

        /// <summary>
        /// Save settings
        /// Provided for compatibility, usually need to call the overloaded version
        /// </summary>
        public void Save()
        {
            // The change flag is discarded here; callers that must decide on a restart should use
            // the overload.
            Save( out _ );
        }

        /// <summary>
        /// Save settings.
        /// </summary>
        /// <param name="themeChanged">outparm whether theme has been changed as indicator for requirement for app restart</param>
        public void Save(out bool themeChanged)
        {
            SetSettingsFromControls(out themeChanged);
        }

        /// <summary>
        /// Called to notify that licence has changed - reset the controls with the setting
        /// </summary>
        public void LicenceChanged()
        {
            SetControlsFromSettings();
        }

        public string MenuText
        {
            get
            {
                return "Appearance";
            }
        }

        /// <summary>
        /// Gets current theme from control radiobutton and sets persisted setting in settings.
        /// Notifies if saving fails.
        /// </summary>
        /// <param name="themeChanged">On return indicates whether theme settings changed in control.</param>
        private void SetSettingsFromControls(out bool themeChanged)
        {
            bool localThemeChanged = false;
            try
            {
                // Any state other than light checked is saved as dark, including neither button
                // checked.
                string theme = this.lightThemeRadioButton.Checked ? _lightThemeName : _darkThemeName;// The control settings
                RapidRedact.Settings.LightTheme = (theme == _lightThemeName);
                // Compared with the theme read when the controls were last filled, not with the
                // previous save, so saving the same change twice still reports a change both
                // times.
                localThemeChanged = theme != _initialTheme;// - true when app has changed theme setting (read at load)
            }
            catch(Exception e ) 
            {
                // Errors are reported rather than rethrown, so Save never throws to the settings
                // dialog.
                _notifier.ShowError( "Appearance Settings", e, "Failed to save appearance settings");
            }
            // Set even when the try fails partway, so callers always get false after a save error
            // and never a stale value.
            themeChanged = localThemeChanged;
        }

        /// <summary>
        /// Includes management of themes
        /// </summary>
        private void SetControlsFromSettings()
        {
            SetThemeControls();
        }

        private void SetThemeControls()
        {
            bool lightTheme = RapidRedact.Settings.GetRegistryLightTheme();
            // Recorded here so Save can tell whether the user moved away from the stored theme;
            // LicenceChanged also resets this baseline.
            _initialTheme = lightTheme ? _lightThemeName : _darkThemeName;
            lightThemeRadioButton.Checked = lightTheme;
            // Both buttons are set explicitly so exactly one is checked even if the designer left
            // both unchecked.
            darkThemeRadioButton.Checked = !lightTheme;
        }

        private void SettingsAppearance_Load(object sender, EventArgs e)
        {
            try
            {
                // Theme colours are applied at load time, so the control follows whichever theme
                // is current when it is first shown.
                BackColor = Theme.Current.Layer1BGC; // Theme control for Settings Appearance control - so control is responsive either way if this is touched after the theme has changed
                labelTitle.Font = Theme.Current.Heading2Font;
                SetControlsFromSettings();
            }
            catch(Exception ex )
            {
                // Load errors are only logged, not shown, so the page still opens with whatever
                // state the controls had.
                OCL_Logging.Log.Error( ex, "Error during SettingsAppearance_Load" );
            }
        }

        private void DarkThemePictureBox_Click(object sender, EventArgs e)
        {
            try
            {
                // Checking one radio button clears its sibling through the shared container, so
                // the picture acts like the button.
                darkThemeRadioButton.Checked = true; 
            }
            catch (Exception ex)
            {
                OCL_Logging.Log.Error(ex, "Error during DarkThemePictureBox_Click");
            }
        }

        private void LightThemePictureBox_Click(object sender, EventArgs e)
        {
            try
            {
                lightThemeRadioButton.Checked = true;
            }
            catch (Exception ex)
            {
                OCL_Logging.Log.Error(ex, "Error during LightThemePictureBox_Click");
            }
        }
    }
}
