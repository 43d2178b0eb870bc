/*
 * Settings page for exemption codes. It covers how codes are added to new redactions (a check box
 * plus four radio buttons), an ordered, checkable list of code groups edited through dialogs, and
 * the font, size, style and colour of the codes, which are previewed in a live sample. The Load
 * handler and LicenceChanged fill the controls from the static Settings, IsValid checks them, and
 * Save writes them back. IsValid should pass before Save, because the getters Save uses throw on
 * an invalid selection. Action errors go to the injected error provider, while font and sample
 * errors go to the designer's own errorProvider. The fixed-codes dialog writes Settings as soon as
 * it closes, not in Save.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Text;
using System.Windows.Forms;
using JetBrains.Annotations;
using OCL_Logging;
using OCL_Persist;
using OCL_Trapeze;
using OCL_UI;
using RapidRedact;
using RapidRedact.ExCodeGroups;
using RapidRedactSharedUI.ExCodeGroups;
using static OCL_UI.Theme;

namespace RapidRedactSharedUI
{
    public partial class SettingsExemptionCodes : UserControl, ISettingsControl
    {
        /// <summary>
        /// Inclusive bounds enforced by GetPointSize: 5 and 999 pass, while 4 or 1000 throw.
        /// </summary>
        private const int MinPointSize = 5;
        private const int MaxPointSize = 999;

        private readonly Notifier _notifier;
        /// <summary>
        /// Injected provider used for the action check box and radio buttons, separate from the
        /// designer field errorProvider used for font and sample errors.
        /// </summary>
        private readonly ErrorProvider _errorProvider;
        private readonly TrapezePlugin _trapezePlugin;
        /// <summary>
        /// Designer caption and font of the auto-add check box, kept so a licensed pass can undo
        /// the italic "not in license" caption set by an unlicensed pass.
        /// </summary>
        private readonly string _savedAutoAddText;
        private readonly Font _savedAutoAddFont;

        public SettingsExemptionCodes(Notifier notifier, ErrorProvider errorProvider, TrapezePlugin trapezePlugin)
        {
            using (new LogTimer("SettingsExemptionCodes-Constructor"))
            {
                // The combo lists are filled here, before Load, so that SetControlsFromSettings
                // can select existing items in them.
                InitializeComponent();
                PopulateControls();

                _notifier = notifier;
                _errorProvider = errorProvider;
                _trapezePlugin = trapezePlugin;
                _savedAutoAddText = autoAddCheckBox.Text;
                _savedAutoAddFont = autoAddCheckBox.Font;
            }
        }

        /// <summary>
        /// The &amp;&amp; short-circuits, so only the first failing check sets its error message;
        /// later fields are not examined until it is fixed.
        /// </summary>
        public bool IsValid()
        {
            return AutoAddActionIsValid() && FontNameValid() && PointSizeValid() && FontStyleValid();
        }

        public void Save()
        {
            SetSettingsFromControls();
        }

        public void LicenceChanged()
        {
            SetControlsFromSettings();
        }

        public string MenuText => "Exemption Codes";

        /// <summary>
        /// An unchecked box means NoAction and is always valid. A checked box needs one radio
        /// button selected, and the fixed choice also needs stored codes.
        /// </summary>
        private bool AutoAddActionIsValid()
        {
            if (!autoAddCheckBox.Checked)
                return true;

            if (menuRadioButton.Checked)
                return true;

            if (dialogRadioButton.Checked)
                return true;

            if (lastUsedRadioButton.Checked)
                return true;

            if (fixedExCodeRadioButton.Checked)
                return FixedExCodesIsValid();

            _errorProvider.SetError(autoAddCheckBox, "Please select how exemption codes will be added to new redactions.");
            return false;
        }

        /// <summary>
        /// Reads Settings.FixedExCodes rather than a control, because fixedExCodeButton_Click
        /// stores the chosen codes there directly.
        /// </summary>
        private bool FixedExCodesIsValid()
        {
            if (!fixedExCodeRadioButton.Checked)
                return true;

            if (!IsEmpty(Settings.FixedExCodes))
                return true;

            _errorProvider.SetError(fixedExCodeButton, "Please select the exemption codes to be added to new redactions.");
            return false;
        }

        /// <summary>
        /// Uses the non-generic IEnumerable so any collection type works; it returns false as soon
        /// as one element is enumerated.
        /// </summary>
        private static bool IsEmpty(System.Collections.IEnumerable list)
        {
            foreach (object _ in list)
                return false;

            return true;
        }

        /// <summary>
        /// The validity checks reuse the getters and turn their exceptions into error messages next
        /// to the offending control.
        /// </summary>
        private bool FontNameValid()
        {
            try
            {
                GetFontFamily(fontNameComboBox);
                return true;
            }
            catch (Exception ex)
            {
                errorProvider.SetError(fontNameComboBox, ex.Message);
                return false;
            }
        }

        /// <summary>
        /// GetPointSize returns 12 for text that is not a number, so such text passes here and is
        /// later saved as 12.
        /// </summary>
        private bool PointSizeValid()
        {
            try
            {
                GetPointSize(pointSizeComboBox);
                return true;
            }
            catch (Exception ex)
            {
                errorProvider.SetError(pointSizeComboBox, ex.Message);
                return false;
            }
        }

        private bool FontStyleValid()
        {
            try
            {
                SettingsForm.GetFontStyle(fontStyleComboBox);
                return true;
            }
            catch (Exception ex)
            {
                errorProvider.SetError(fontStyleComboBox, ex.Message);
                return false;
            }
        }

        /// <summary>
        /// If GetActionFromControls throws, nothing is written. If GetFont throws, the action and
        /// groups have already been stored.
        /// </summary>
        private void SetSettingsFromControls()
        {
            Settings.ExemptionCodeAction = GetActionFromControls();
            Settings.ExemptionCodeGroups = GetGroupsFromControls();
            Settings.RemoveExemptionCodesFromRedactedOutput = !showExCodesCheckBox.Checked;

            // The preference object is read, changed and then assigned back, so the Settings
            // setter receives the new values.
            var preferences = Settings.ExCodePrefs;
            preferences.Font = GetFont();
            preferences.FontColour = colourButton.BackColor;
            // Border and line colours always follow the single colour button; there is no separate
            // control for them.
            preferences.BorderColour = colourButton.BackColor; // Set border colour to font colour
            preferences.RotateWithImage = true; // Always rotate until there is a setting
            Settings.ExCodePrefs = preferences;

            var linePreferences = Settings.ExCodeLinePrefs;
            linePreferences.Colour = colourButton.BackColor;
            Settings.ExCodeLinePrefs = linePreferences;
        }

        /// <summary>
        /// Maps the check box and radio buttons to an action. A checked box with no radio selected
        /// flags menuRadioButton and throws, so Save must follow a passing IsValid.
        /// </summary>
        private Settings.ExemptionCodeActions GetActionFromControls()
        {
            if (!autoAddCheckBox.Checked)
                return Settings.ExemptionCodeActions.NoAction;

            if (menuRadioButton.Checked)
                return Settings.ExemptionCodeActions.Menu;

            if (dialogRadioButton.Checked)
                return Settings.ExemptionCodeActions.Dialog;

            if (lastUsedRadioButton.Checked)
                return Settings.ExemptionCodeActions.LastUsed;

            if (fixedExCodeRadioButton.Checked)
                return Settings.ExemptionCodeActions.Fixed;

            _errorProvider.SetError(menuRadioButton, "Please select how exemption codes will be added to new redactions.");
            throw new InvalidOperationException("No selection made for adding exemption codes to new redactions.");
        }

        /// <summary>
        /// The list order is the display order after any moves. Each group's IsVisible is
        /// overwritten on the group object itself with the item's check state.
        /// </summary>
        private List<ExCodeGroup> GetGroupsFromControls()
        {
            var count = exCodeGroupsCheckedListBox.Items.Count;
            var list = new List<ExCodeGroup>(count);
            for (var i = 0; i < count; i++)
            {
                var group = ((GroupListBoxItem) exCodeGroupsCheckedListBox.Items[i]).Group;
                group.IsVisible = exCodeGroupsCheckedListBox.GetItemChecked(i);
                list.Add(group);
            }

            return list;
        }

        private Font GetFont()
        {
            var family = GetFontFamily(fontNameComboBox);
            var size = GetPointSize(pointSizeComboBox);
            var style = SettingsForm.GetFontStyle(fontStyleComboBox);
            return new Font(family, size, style);
        }

        /// <summary>
        /// Throws when nothing is selected or the selection is not a FontFamily; the validators
        /// show the message.
        /// </summary>
        [NotNull]
        private static FontFamily GetFontFamily([NotNull] OdlComboBoxSimple comboBox)
        {
            if (!(comboBox.SelectedItem is FontFamily family))
                throw new ArgumentException(@"Please select a font.");

            return family;
        }

        /// <summary>
        /// Examples: "4" throws the minimum message, "1000" throws the maximum message, "20"
        /// returns 20, and "" or "abc" return 12.
        /// </summary>
        private static int GetPointSize([NotNull] Control control)
        {
            // Allow invalid - to prevent error while user types - will be validate when saving
            if (!int.TryParse(control.Text, out var size))
                return 12;

            if (size < MinPointSize)
                throw new ArgumentException($@"The minimum size is {MinPointSize} point");

            if (size > MaxPointSize)
                throw new ArgumentException($@"The maximum size is {MaxPointSize} point");

            return size;
        }

        /// <summary>
        /// Setting these controls raises their change events, which run control_ValueChanged and so
        /// refresh the sample. The point size comes from FontPointSize rather than from the Font
        /// object.
        /// </summary>
        private void SetControlsFromSettings()
        {
            SetActionFromSettings();
            SetGroupsFromSettings();

            var preferences = Settings.ExCodePrefs;
            // A saved font name that is not installed yields null and leaves no selection, so
            // FontNameValid later reports "Please select a font."
            fontNameComboBox.SelectedItem = GetFontFamily(preferences.Font.Name);
            pointSizeComboBox.Text = preferences.FontPointSize.ToString();
            fontStyleComboBox.SelectedItem = preferences.Font.Style;
            colourButton.BackColor = Settings.ExCodePrefs.FontColour;
            showExCodesCheckBox.Checked = !Settings.RemoveExemptionCodesFromRedactedOutput;

            // When the feature is not licensed, the whole page is disabled and the check box
            // caption is replaced with italic text. The licensed branch restores the values
            // captured in the constructor.
            if (Feature.ExemptionCodes.Licensed)
            {
                Enabled = true;

                autoAddCheckBox.Font = _savedAutoAddFont;
                autoAddCheckBox.Text = _savedAutoAddText;
            }
            else
            {
                Enabled = false;
                SetItalic(autoAddCheckBox);
                autoAddCheckBox.Text = @"Exemption code feature not in license";
            }
        }

        /// <summary>
        /// A failure while reading the action is reported through the notifier. The radio button
        /// enabled state is still refreshed afterwards either way.
        /// </summary>
        private void SetActionFromSettings()
        {
            try
            {
                var actionButton = GetActionButtonFromSettings();
                autoAddCheckBox.Checked = actionButton != null;

                if (actionButton != null)
                    actionButton.Checked = true;
            }
            catch (Exception ex)
            {
                _notifier.ShowError("Exemption Code Action", ex, "Failed to read exemption code settings.");
            }

            SetActionControlsState();
        }

        /// <summary>
        /// Returns null for NoAction and also for any unknown value, which is logged, so the check
        /// box ends up unchecked in both cases.
        /// </summary>
        [CanBeNull]
        private RadioButton GetActionButtonFromSettings()
        {
            switch (Settings.ExemptionCodeAction)
            {
                case Settings.ExemptionCodeActions.NoAction: return null;
                case Settings.ExemptionCodeActions.Menu: return menuRadioButton;
                case Settings.ExemptionCodeActions.Dialog: return dialogRadioButton;
                case Settings.ExemptionCodeActions.LastUsed: return lastUsedRadioButton;
                case Settings.ExemptionCodeActions.Fixed: return fixedExCodeRadioButton;
                default:
                    Log.Warning($"Failed to get button, unknown exemption code action ({Settings.ExemptionCodeAction}) setting");
                    return null;
            }
        }

        /// <summary>
        /// Each item's initial check state comes from the group's IsVisible flag.
        /// </summary>
        private void SetGroupsFromSettings()
        {
            foreach (var group in Settings.ExemptionCodeGroups)
            {
                var item = new GroupListBoxItem(group);
                exCodeGroupsCheckedListBox.Items.Add(item, item.IsChecked);
            }

            SetGroupsControlsState();
        }

        /// <summary>
        /// ORs in Italic so that bold or other existing style bits are kept, and builds a new Font
        /// because Font objects cannot be changed in place.
        /// </summary>
        private static void SetItalic([NotNull] Control control)
        {
            control.Font = new Font(control.Font, control.Font.Style | FontStyle.Italic);
        }

        /// <summary>
        /// Exact, case-sensitive match against installed families; returns null when no family
        /// matches.
        /// </summary>
        [CanBeNull]
        private static FontFamily GetFontFamily([NotNull] string name)
        {
            foreach (var family in FontFamily.Families)
            {
                if (family.Name == name)
                    return family;
            }

            return null;
        }

        /// <summary>
        /// Point sizes are stored as strings because GetPointSize parses the combo's Text.
        /// </summary>
        private void PopulateControls()
        {
            PopulateFontNames(FontFamily.Families);
            PopulatePointSizes(8, 9, 10, 11, 12, 14, 16, 20, 24, 28, 36, 48, 72);
            // Includes the Bold|Italic combination. A saved style outside these four values
            // matches no item when selected by value.
            PopulateFontStyles(FontStyle.Regular, FontStyle.Bold, FontStyle.Italic, FontStyle.Bold | FontStyle.Italic);
        }

        private void PopulateFontNames(params FontFamily[] families)
        {
            fontNameComboBox.Items.Clear();
            foreach (var family in families)
                fontNameComboBox.Items.Add(family);
        }

        private void PopulatePointSizes(params int[] sizes)
        {
            pointSizeComboBox.Items.Clear();
            foreach (var size in sizes)
                pointSizeComboBox.Items.Add(size.ToString());
        }

        private void PopulateFontStyles(params FontStyle[] styles)
        {
            fontStyleComboBox.Items.Clear();
            foreach (var style in styles)
                fontStyleComboBox.Items.Add(style);
        }

        /// <summary>
        /// The radio buttons and the fixed-codes button are usable only while auto-add is checked.
        /// </summary>
        private void SetActionControlsState()
        {
            var enableActions = autoAddCheckBox.Checked;
            menuRadioButton.Enabled = enableActions;
            dialogRadioButton.Enabled = enableActions;
            lastUsedRadioButton.Enabled = enableActions;
            fixedExCodeRadioButton.Enabled = enableActions;
            fixedExCodeButton.Enabled = enableActions;
        }

        /// <summary>
        /// The custom palette is loaded from and saved to StickyCustomColours, and saved only on
        /// OK. Changing BackColor fires BackColorChanged, which updates the sample.
        /// </summary>
        private void EditExemptionCodeColour()
        {
            var customColours = new StickyCustomColours();
            colorDialog.CustomColors = customColours.Value;
            colorDialog.Color = colourButton.BackColor;
            if (colorDialog.ShowDialog(this) != DialogResult.OK)
                return;

            colourButton.BackColor = colorDialog.Color;
            customColours.Value = colorDialog.CustomColors;
        }

        /// <summary>
        /// With 3 items, index 0 enables Down only, index 2 enables Up only, and -1 (no selection)
        /// disables both. Groups that are not editable can be viewed but not deleted or exported.
        /// </summary>
        private void SetGroupsControlsState()
        {
            var index = exCodeGroupsCheckedListBox.SelectedIndex;
            var lastIndex = exCodeGroupsCheckedListBox.Items.Count - 1;
            var item = GetSelectedItem();
            var editable = item != null && item.Group.Editable;

            addGroupButton.Enabled = true;
            editGroupButton.Enabled = item != null;
            editGroupButton.Text = editable ? @"Edit" : @"View";
            deleteGroupButton.Enabled = editable;
            exportGroupButton.Enabled = editable;

            upGroupButton.Enabled = index > 0;
            dnGroupButton.Enabled = (index < lastIndex) && (index >= 0);
        }

        /// <summary>
        /// The inner panel acts as a one-pixel border, 2 pixels larger than the label and centred
        /// in the outer panel. For example, a 100x20 label in a 200x60 panel gives a 102x22 border
        /// at left 49, top 19. Any font error hides the border and shows the message.
        /// </summary>
        private void UpdateSample()
        {
            try
            {
                var fontColour = colourButton.BackColor;

                sampleLabel.Font = GetFont();
                sampleLabel.ForeColor = fontColour;
                // The label takes the outer panel's white background, so the chosen colour shows
                // only as text and border.
                sampleLabel.BackColor = sampleOuterPanel.BackColor;
                sampleInnerPanel.BackColor = fontColour;

                sampleInnerPanel.Width = sampleLabel.Width + 2;
                sampleInnerPanel.Height = sampleLabel.Height + 2;
                sampleInnerPanel.Left = (sampleOuterPanel.Width - sampleInnerPanel.Width) / 2;
                sampleInnerPanel.Top = (sampleOuterPanel.Height - sampleInnerPanel.Height) / 2;

                SetSampleError(null);
                sampleInnerPanel.Visible = true;
                sampleLabel.BringToFront();
            }
            catch (Exception ex)
            {
                SetSampleError(ex.Message);
                sampleInnerPanel.Visible = false;
            }
        }

        private void SetSampleError(string message)
        {
            errorProvider.SetError(sampleOuterPanel, message);
        }

        /// <summary>
        /// Passes both short and long names of every existing group to the dialog. A new group is
        /// appended at the end and starts checked.
        /// </summary>
        [CanBeNull]
        private GroupListBoxItem AddGroup()
        {
            var names = GetNames(null);
            var dialog = new EditExCodeGroupForm(null, names);
            if (dialog.ShowDialog(this) != DialogResult.OK)
                return null;

            var item = new GroupListBoxItem(dialog.Group);
            exCodeGroupsCheckedListBox.Items.Add(item, true);
            return item;
        }

        /// <summary>
        /// Excludes the edited group's own names. Refresh redraws the list so the item's ToString
        /// shows the new long name.
        /// </summary>
        private void EditGroup([NotNull] GroupListBoxItem item)
        {
            var names = GetNames(item.Group);
            var dialog = new EditExCodeGroupForm(item.Group, names);
            if (dialog.ShowDialog(this) != DialogResult.OK)
                return;

            item.Group = dialog.Group;
            exCodeGroupsCheckedListBox.Refresh();
        }

        [NotNull, ItemNotNull]
        private ICollection<string> GetNames([CanBeNull] ExCodeGroup excludeGroup)
        {
            var names = new List<string>();
            foreach (GroupListBoxItem item in exCodeGroupsCheckedListBox.Items)
            {
                var group = item.Group;
                // Identity comparison, so a different group object with equal names is still
                // included.
                if (ReferenceEquals(group, excludeGroup))
                    continue;

                names.Add(group.ShortName);
                names.Add(group.LongName);
            }

            return names;
        }

        /// <summary>
        /// Returns the item to select next: the same item if the user declines, the item now at the
        /// old index, or the new last item. Deleting index 2 of 3 selects index 1, and deleting the
        /// only item returns null.
        /// </summary>
        [CanBeNull]
        private GroupListBoxItem DeleteGroup([NotNull] GroupListBoxItem item)
        {
            var group = item.Group;
            var message = $@"Delete group ""{group.LongName}""?";
            if (_notifier.AskYesNo("Delete Group", message, MessageBoxDefaultButton.Button2) != DialogResult.Yes)
                return item;

            var index = exCodeGroupsCheckedListBox.Items.IndexOf(item);
            exCodeGroupsCheckedListBox.Items.Remove(item);
            var lastIndex = exCodeGroupsCheckedListBox.Items.Count - 1;
            if (lastIndex == -1)
                return null;

            return (GroupListBoxItem) exCodeGroupsCheckedListBox.Items[Math.Min(index, lastIndex)];
        }

        /// <summary>
        /// The directory starts from the remembered location, with Personal as the default. The
        /// chosen file path is stored back for the next export.
        /// </summary>
        private void ExportGroup([NotNull] GroupListBoxItem item)
        {
            var stickyDirectory = new StickyPath("Ex code group files", Environment.SpecialFolder.Personal);
            saveFileDialog.InitialDirectory = stickyDirectory.Value;

            saveFileDialog.FileName = item.Group.Name;
            if (saveFileDialog.ShowDialog(this) != DialogResult.OK)
                return;

            var path = saveFileDialog.FileName;
            stickyDirectory.Value = path;

            ExCodeIniHelper.WriteToFile(item.Group, path);
        }

        /// <summary>
        /// Applies theme colours and the heading font before filling the controls from Settings.
        /// </summary>
        private void SettingsExemptionCodes_Load(object sender, EventArgs e)
        {
            Log.Verbose("SettingsExemptionCodes_Load");

            BackColor = Current.Layer1BGC;
            labelTitle.Font = Current.Heading2Font;

            SetControlsFromSettings();
        }

        private void autoAddCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            SetActionControlsState();
            // Any change to the choice clears the earlier "select how" error.
            _errorProvider.SetError(autoAddCheckBox, null);
        }

        private void autoAddRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            _errorProvider.SetError(autoAddCheckBox, null);
        }

        /// <summary>
        /// Any result except Cancel is accepted. The codes go straight into Settings and the fixed
        /// radio button is selected, which clears the action error.
        /// </summary>
        private void fixedExCodeButton_Click(object sender, EventArgs e)
        {
            var form = new EditExCodesForm(_trapezePlugin)
            {
                ExemptionCodes = Settings.FixedExCodes, 
                ShowLine = Settings.FixedExCodesShowLines
            };

            var result = form.ShowDialog(this);
            if (result == DialogResult.Cancel)
                return;

            fixedExCodeRadioButton.Checked = true;
            Settings.FixedExCodes = form.ExemptionCodes;
            Settings.FixedExCodesShowLines = form.ShowLine;
        }

        private void exCodeGroupsCheckedListBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            SetGroupsControlsState();
        }

        /// <summary>
        /// Up and Down are enabled only when the move stays in range; see SetGroupsControlsState.
        /// Reselecting the item refreshes the button states.
        /// </summary>
        private void upGroupButton_Click(object sender, EventArgs e)
        {
            var index = exCodeGroupsCheckedListBox.SelectedIndex;
            var item = MoveGroup(index, index - 1);
            exCodeGroupsCheckedListBox.SelectedItem = item;
        }

        private void dnGroupButton_Click(object sender, EventArgs e)
        {
            var index = exCodeGroupsCheckedListBox.SelectedIndex;
            var item = MoveGroup(index, index + 1);
            exCodeGroupsCheckedListBox.SelectedItem = item;
        }

        /// <summary>
        /// The check state is read before removal because removing and inserting loses it; it is
        /// reapplied at the new index.
        /// </summary>
        private GroupListBoxItem MoveGroup(int oldIndex, int newIndex)
        {
            var item = (GroupListBoxItem) exCodeGroupsCheckedListBox.Items[oldIndex];
            var check = exCodeGroupsCheckedListBox.GetItemChecked(oldIndex);
            exCodeGroupsCheckedListBox.Items.Remove(item);
            exCodeGroupsCheckedListBox.Items.Insert(newIndex, item);
            exCodeGroupsCheckedListBox.SetItemChecked(newIndex, check);
            return item;
        }

        private void addGroupButton_Click(object sender, EventArgs e)
        {
            var item = AddGroup();
            if (item != null)
                exCodeGroupsCheckedListBox.SelectedItem = item;
        }

        /// <summary>
        /// The Edit button is enabled only while an item is selected.
        /// </summary>
        private void editGroupButton_Click(object sender, EventArgs e)
        {
            var item = GetSelectedItem();
            EditGroup(item);
        }

        private void DeleteGroupButton_Click(object sender, EventArgs e)
        {
            try
            {
                var item = GetSelectedItem();
                if (item == null)
                {
                    Log.Warning("DeleteGroupButton_Click called but not item selected");
                    return;
                }

                var next = DeleteGroup(item);
                if (next != null)
                    exCodeGroupsCheckedListBox.SelectedItem = next;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Error during DeleteGroupButton_Click");
            }
        }

        private void exportGroupButton_Click(object sender, EventArgs e)
        {
            var item = GetSelectedItem();
            ExportGroup(item);
        }

        /// <summary>
        /// Unlike the Delete button, this assigns the result even when it is null, which leaves no
        /// selection once the list is empty.
        /// </summary>
        private void exCodeGroupsCheckedListBox_KeyDown(object sender, KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                case Keys.Delete:
                    var item = GetSelectedItem();
                    if (item != null)
                        exCodeGroupsCheckedListBox.SelectedItem = DeleteGroup(item);
                    break;
            }
        }

        [CanBeNull]
        private GroupListBoxItem GetSelectedItem()
        {
            if (exCodeGroupsCheckedListBox.SelectedItem == null)
                return null;

            return (GroupListBoxItem) exCodeGroupsCheckedListBox.SelectedItem;
        }

        private void colourButton_Click(object sender, EventArgs e)
        {
            EditExemptionCodeColour();
        }

        /// <summary>
        /// Shared by the font combos and the colour button's BackColorChanged event, so sender is
        /// always a Control.
        /// </summary>
        private void control_ValueChanged(object sender, EventArgs e)
        {
            errorProvider.SetError((Control) sender, null);
            UpdateSample();
        }

        /// <summary>
        /// Wraps a group for the checked list. ToString supplies the displayed long name, and
        /// IsChecked is read only when the item is added.
        /// </summary>
        private class GroupListBoxItem
        {
            public GroupListBoxItem(ExCodeGroup group)
            {
                Group = group;
            }

            public ExCodeGroup Group { get; set; }

            public bool IsChecked => Group.IsVisible;

            public override string ToString() => Group.LongName;
        }
    }
}
