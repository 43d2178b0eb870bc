/*
 * Presents the finalising options as a settings page: on Load or LicenceChanged it copies the
 * static Settings into the radio buttons and checkbox, and Save copies the control state back.
 * Licence checks run during loading and may disable, relabel or force a choice. The designer's
 * original labels and font are kept so they can be restored when a feature becomes licensed again.
 * The _loadComplete flag keeps the risk warning from firing while the controls are first being
 * filled.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using OCL_Logging;
using OCL_Trapeze;
using RenteRia;
using OCL_UI;
using RapidRedact;

namespace RapidRedactSharedUI
{
    public partial class SettingsFinalising : UserControl, ISettingsControl // Finalising
    {
        #region Members

        private readonly Form _parent;
        private readonly Notifier _notifier;
        private readonly ErrorProvider _errorProvider;
        private readonly TrapezePlugin _trapezePlugin;
        /// <summary>
        /// This field and the next three hold the designer's texts and font, so licence relabelling
        /// can later be undone.
        /// </summary>
        private readonly string _savedRemoveText;
        private readonly string _savedAllPagesText;
		private readonly string _savedPageNumberingText;
        private readonly Font _savedPageNumberingFont;
        /// <summary>
        /// Stays false until SettingsFinalising_Load has filled the controls, so checking the
        /// under-redaction button during the first load shows no warning.
        /// </summary>
        private bool _loadComplete;

        #endregion

        #region Life Cycle

        public SettingsFinalising( Form parent, Notifier notifier, ErrorProvider errorProvider, TrapezePlugin trapezePlugin )
        {
            using( new LogTimer( "SettingsFinalising-Constructor" ) )
                {
                    InitializeComponent();
                    _parent = parent;
                    _notifier = notifier;
                    _errorProvider = errorProvider;
                    _trapezePlugin = trapezePlugin;
                    // These reads must come after InitializeComponent, because the texts and font
                    // are applied from resources there.
                    _savedRemoveText = removeTextGroupBox.Text;
                    _savedAllPagesText = removeTextFromAllPagesRadioButton.Text;
                    _savedPageNumberingText = pageNumberingCheckBox.Text;
                    _savedPageNumberingFont = pageNumberingCheckBox.Font;
                    // Replaces the designer's transparent backgrounds with the current theme
                    // colour.
                    BackColor = Theme.Current.Layer1BGC;
                    fullPageGroupBox.BackColor = Theme.Current.Layer1BGC;
                    removeTextGroupBox.BackColor = Theme.Current.Layer1BGC;
                    thumbsGroupBox.BackColor = Theme.Current.Layer1BGC;
                }
        }

        #endregion

        #region Partial implementation of ISettingsControl

        public bool IsValid()
        {
            // Only the full-page choice is checked here; a missing remove-text choice is caught
            // later, inside Save.
            return FullPageRedactionIsValid();
        }

        public void Save()
        {
            SetSettingsFromControls();
        }

        #endregion


        #region Public members

        public void LicenceChanged()
        {
            SetControlsFromSettings();
        }

        public string MenuText => "Finalizing";

        /// <summary>
        /// Writes the settings one at a time. If SetRemoveTextFromControls throws, the two
        /// full-page settings are already written and the thumbnail and page-number settings are
        /// not. The error is shown through the notifier and not rethrown.
        /// </summary>
        private void SetSettingsFromControls()
        {
            try
                {
                    Settings.RemoveRedactedPages = fullPageRemoveRadioButton.Checked;
                    Settings.RedactedPageText = fullPageReplaceTextBox.Text;
                    SetRemoveTextFromControls();
                    Settings.ThumbnailsInOutput = updateThumbsRadioButton.Checked;
                    Settings.AddPageNumbers = pageNumberingCheckBox.Checked;
                }
            catch( Exception ex )
                {
                    _notifier.ShowError( "Review Settings", ex, "Failed to save finalizing settings" );
                }
        }

        #endregion

        #region Private members

        #region Validation

        private bool FullPageRedactionIsValid()
        {
            // Fails, and flags the group box, only when neither full-page radio button is checked.
            // FullPageTextIsValid accepts any text, including empty.
            if( fullPageRemoveRadioButton.Checked ) return true;
            if( fullPageReplaceRadioButton.Checked ) return FullPageTextIsValid();
            _errorProvider.SetError( fullPageGroupBox, "Please select an action for full-page redactions." );
            return false;
        }

        private bool FullPageTextIsValid()
        {
            return true;
        }

        #endregion

        #region Saving

        /// <summary>
        /// Maps the three choices to the two flags. All pages gives false/false, the current page
        /// gives true/false, and under redaction only gives true/true.
        /// </summary>
        private void SetRemoveTextFromControls()
        {
            if( removeTextFromAllPagesRadioButton.Checked )
                {
                    Settings.RetainOcrText = false;
                    Settings.RetainPageOcrText = false;
                    return;
                }

            if( removeTextFromPageRadioButton.Checked )
                {
                    Settings.RetainOcrText = true;
                    Settings.RetainPageOcrText = false;
                    return;
                }

            if( removeTextUnderRedactionRadioButton.Checked )
                {
                    Settings.RetainOcrText = true;
                    Settings.RetainPageOcrText = true;
                    return;
                }

            _errorProvider.SetError( removeTextGroupBox, "Please select how much searchable text to remove." );
            // Caught by SetSettingsFromControls, which reports it.
            throw new InvalidOperationException( "No option selected for removing searchable text." );
        }

        #endregion

        #region Load

        /// <summary>
        /// The text box is filled first because its TextChanged handler checks the replace button.
        /// The following GetFullPageButton call then sets the saved choice. In the reverse order, a
        /// saved Remove choice would be overwritten. Checking one radio button clears the others in
        /// its group.
        /// </summary>
        private void SetControlsFromSettings()
        {
            fullPageReplaceTextBox.Text = Settings.RedactedPageText;
            GetFullPageButton().Checked = true;
            GetThumbsButton().Checked = true;
            GetRemoveTextButton().Checked = true;
            pageNumberingCheckBox.Checked = GetAddPageNums();
        }

        #region Retrieving

        /// <summary>
        /// When unlicensed, the group is disabled and all pages is returned whatever Settings
        /// holds, so a later Save writes RetainOcrText false. When licensed, the saved labels are
        /// restored first, and then the flags are mapped back as in SetRemoveTextFromControls.
        /// </summary>
        private RadioButton GetRemoveTextButton()
        {
            if( !Feature.RetainOcrText.Licensed )
                {
                    removeTextGroupBox.Enabled = false;
                    removeTextGroupBox.Text = "Searchable text feature not in license";
                    removeTextFromAllPagesRadioButton.Text = "Remove searchable text from all pages";
                    return removeTextFromAllPagesRadioButton;
                }
            removeTextGroupBox.Enabled = true;
            removeTextGroupBox.Text = _savedRemoveText;
            removeTextFromAllPagesRadioButton.Text = _savedAllPagesText;
            if( !Settings.RetainOcrText ) return removeTextFromAllPagesRadioButton;
            if( !Settings.RetainPageOcrText ) return removeTextFromPageRadioButton;
            return removeTextUnderRedactionRadioButton;
        }

        private RadioButton GetFullPageButton()
        {
            return Settings.RemoveRedactedPages ? fullPageRemoveRadioButton : fullPageReplaceRadioButton;
        }

        private RadioButton GetThumbsButton()
        {
            return Settings.ThumbnailsInOutput ? updateThumbsRadioButton : removeThumbsRadioButton;
        }

        /// <summary>
        /// When unlicensed, the button is hidden and the checkbox is disabled, relabelled in
        /// italics and unchecked, so a later Save writes AddPageNumbers false. When licensed, the
        /// saved text and font are restored, which also removes the italic style.
        /// </summary>
        private bool GetAddPageNums()
        {
            if( !Feature.PageNumbering.Licensed )
                {
                    pageNumberingButton.Visible = false;
                    pageNumberingCheckBox.Enabled = false;
		    pageNumberingCheckBox.Text = "Page numbering feature not in license";
		    SetItalic( pageNumberingCheckBox );
		    return false;
                }
            pageNumberingButton.Visible = true;
            pageNumberingCheckBox.Enabled = true;
	    pageNumberingCheckBox.Text = _savedPageNumberingText;
	    pageNumberingCheckBox.Font = _savedPageNumberingFont;
            return Settings.AddPageNumbers;
        }

        private static void SetItalic( Control control )
        {
            // Builds a new font from the current one, keeping its existing style flags and adding
            // italic.
            control.Font = new System.Drawing.Font( control.Font, control.Font.Style | System.Drawing.FontStyle.Italic );
        }

        #endregion

        #endregion

        #region Services

        private void WarnAboutRemoveText()
        {
            _notifier.ShowWarning( "Searchable Text Warning",
                                   "If 'Remove searchable text only under redaction' is selected, there is the possibility of some apparently redacted text remaining findable in the final redacted document.\n\nIf YOU DO NOT WISH TO RUN THIS RISK you should choose another option." );
        }

        #region Full page redactions

        private void UpdateFullPageControls()
        {
            // The replacement text applies only to the replace choice, so the box is editable only
            // while that button is checked.
            fullPageReplaceTextBox.Enabled = fullPageReplaceRadioButton.Checked;
        }

        #endregion

        #endregion

        #endregion

        #region Event handlers

        private void SettingsFinalising_Load( object sender, EventArgs e )
        {
            SetControlsFromSettings();
            labelTitle.Font = Theme.Current.Heading2Font;
            // Set last, so the radio changes made by SetControlsFromSettings above do not raise
            // the warning.
            _loadComplete = true;
        }

        private void removeTextUnderRedactionRadioButton_CheckedChanged( object sender, EventArgs e )
        {
            _errorProvider.SetError( removeTextGroupBox, null );
            // CheckedChanged fires on both check and uncheck, so the Checked test limits the
            // warning to the moment this option becomes selected after loading.
            if( removeTextUnderRedactionRadioButton.Checked && _loadComplete ) WarnAboutRemoveText();
        }

        private void removeTextRadioButton_CheckedChanged( object sender, EventArgs e )
        {
            _errorProvider.SetError( removeTextGroupBox, null );
        }

        private void fullPageRadioButton_CheckedChanged( object sender, EventArgs e )
        {
            UpdateFullPageControls();
        }

        private void fullPageReplaceTextBox_TextChanged( object sender, EventArgs e )
        {
            // Any change to the text, including the one made by SetControlsFromSettings, selects
            // the replace option.
            fullPageReplaceRadioButton.Checked = true;
        }

        private void thumbSizeButton_Click( object sender, EventArgs e )
        {
            // Accepting the thumbnail size dialog also selects keeping thumbnails in the output.
            if( _trapezePlugin.ShowThumbnailSizePrefDialog( _parent ) == DialogResult.OK ) updateThumbsRadioButton.Checked = true;
        }

        private void pageNumberingButton_Click( object sender, EventArgs e )
	    {
            // Accepting the page-numbering settings dialog also turns page numbering on.
            if( PageNumberingLibWrapper.EditSettings( _parent ) == DialogResult.OK ) pageNumberingCheckBox.Checked = true;
	    }

        #endregion
    }
}
