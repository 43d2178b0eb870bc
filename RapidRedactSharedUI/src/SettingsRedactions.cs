/*
 * Shows and edits the redaction options held in the static Settings object: the display tint, the
 * auto-redaction dialog, the click action, the rectangle colour, the template folder, and the text
 * tool's font, colours and rotation. The constructor fills the fixed combo lists. The Load event,
 * or IsValid if it runs first, copies Settings into the controls. Edits then refresh the rectangle
 * and text previews through change events. IsValid runs the field checks, and Save copies the
 * controls back into Settings. Licence features decide which controls are enabled and which
 * settings get written. Template and click-action errors go on the injected _errorProvider, while
 * font and preview errors go on the designer's own errorProvider, so each marker must be cleared
 * on the provider that set it.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using OCL_Logging;
using OCL_Trapeze;
using RapidRedact;

namespace RapidRedactSharedUI
{
    public partial class SettingsRedactions : UserControl, ISettingsControl
    {
        Form _parent;
        readonly Notifier _notifier;
        /// <summary>
        /// The injected provider, separate from the designer's errorProvider field; IsValidPath
        /// sets markers here and the template and click-action handlers clear them here.
        /// </summary>
        readonly ErrorProvider _errorProvider;
        readonly Trapeze _trapeze;
        readonly DocumentManagerInvocation _docManager;
        /// <summary>
        /// Holds the designer text so ShowAutoRedactions can restore it after it has been replaced
        /// by the licence message.
        /// </summary>
        readonly string _savedAutoRedactionsText;
        /// <summary>
        /// Holds the designer caption, which UpdateRectangleSample hides while the sample is
        /// hovered and restores afterwards.
        /// </summary>
        readonly string _rectangleSampleText;
        /// <summary>
        /// True only while the mouse is over the rectangle sample; it switches the sample from
        /// half-transparent to full colour.
        /// </summary>
        bool _rectangleSampleOpaque = false;
        /// <summary>
        /// Set at the end of the Load handler, so IsValid knows whether the controls still need
        /// filling from Settings.
        /// </summary>
        bool _loaded = false;
        /// <summary>
        /// Text rotation in degrees; the direction button cycles it through 0, 90 and 270, but it
        /// is also loaded unchecked from Settings.
        /// </summary>
        int _rotation = 0;

        public SettingsRedactions(Form parent, Notifier notifier, ErrorProvider errorProvider, Trapeze trapeze, DocumentManagerInvocation docManager)
        {
            using (new LogTimer("SettingsRedactions-Constructor"))
            {
                InitializeComponent();
                BackColor = OCL_UI.Theme.Current.Layer1BGC;
                textToolGroupBox.BackColor = OCL_UI.Theme.Current.Layer1BGC;
                _parent = parent;
                _notifier = notifier;
                _errorProvider = errorProvider;
                _trapeze = trapeze;
                _docManager = docManager;
                // Read after InitializeComponent because ApplyResources is what assigns these Text
                // values.
                _savedAutoRedactionsText = showAutoRedactionsCheckBox.Text;
                _rectangleSampleText = rectangleSampleButton.Text;
                // Don't call SetControlsFromSettings in the constructor since the Settings aren't loaded in the
                // Redaction By Example library.
                PopulateControls();
            }
        }

        public bool IsValid()
        {
            if (!_loaded)
            {
                // This method can be called before OnShown event, so need to make sure the settings are loaded.
                SetControlsFromSettings();
            }
            // Because && short-circuits, checking stops at the first failure, so one call sets at
            // most one new error marker.
            return TemplatePathValid() && FontNameValid() && PointSizeValid() && FontStyleValid();
        }

        public void Save()
        {
            // The Settings.Save is done by the SettingsForm after this control is Saved.
            SetSettingsFromControls();
        }

        public void LicenceChanged()
        {
            SetControlsFromSettings();
        }

        public string MenuText
        {
            get { return "Redactions"; }
        }

        /// <summary>
        /// A disabled box means the Templates feature is unlicensed, so the path is not checked.
        /// Reading the path also rewrites the text box as a side effect of
        /// GetTemplatePathFromControl.
        /// </summary>
        bool TemplatePathValid()
        {
            if (!templatesPathTextBox.Enabled)
            {
                return true;
            }
            string path = GetTemplatePathFromControl();
            return IsValidPath(path, templatesButton);
        }

        /// <summary>
        /// GetFontFamily throws when the selected item is not a FontFamily, and its message becomes
        /// the marker text.
        /// </summary>
        bool FontNameValid()
        {
            if (!fontNameComboBox.Enabled)
            {
                return true;
            }
            try
            {
                GetFontFamily(fontNameComboBox);
                return true;
            }
            catch (Exception exception)
            {
                errorProvider.SetError(fontNameComboBox, exception.Message);
                return false;
            }
        }

        /// <summary>
        /// Only out-of-range numbers fail here; text that does not parse falls back to 12 inside
        /// GetPointSize and passes.
        /// </summary>
        bool PointSizeValid()
        {
            if (!pointSizeComboBox.Enabled)
            {
                return true;
            }
            try
            {
                GetPointSize(pointSizeComboBox);
                return true;
            }
            catch (Exception exception)
            {
                errorProvider.SetError(pointSizeComboBox, exception.Message);
                return false;
            }
        }
        
        /// <summary>
        /// Any exception from SettingsForm.GetFontStyle counts as an invalid style and its message
        /// is shown.
        /// </summary>
        bool FontStyleValid()
        {
            if (!fontStyleComboBox.Enabled)
            {
                return true;
            }
            try
            {
                SettingsForm.GetFontStyle(fontStyleComboBox);
                return true;
            }
            catch (Exception exception)
            {
                errorProvider.SetError(fontStyleComboBox, exception.Message);
                return false;
            }
        }

        /// <summary>
        /// Valid means only that Path.GetFullPath accepts the string; the folder is not required to
        /// exist.
        /// </summary>
        bool IsValidPath(string path,  Control errorControl)
        {
            try
            {
                Path.GetFullPath(path);
                return true;
            }
            catch (Exception exception)
            {
                _errorProvider.SetError(errorControl, exception.Message);
                return false;
            }
        }

        /// <summary>
        /// Settings for unlicensed features are left untouched. The Get helpers throw on bad input,
        /// so this relies on IsValid having passed first.
        /// </summary>
        void SetSettingsFromControls()
        {
            Settings.UseRedactionMixColour = displayTintCheckBox.Checked;
            Settings.RedactionMixColour = new TrapezeColour(displayTintButton.BackColor);
            Settings.ShowAutoRedactionDialog = showAutoRedactionsCheckBox.Checked;
            Settings.RectangleRedactionColour = new TrapezeColour(rectangleColourButton.BackColor);
            if (Feature.Templates.Licensed)
            {
                Settings.TemplateFolderPath = GetTemplatePathFromControl();
            }
            Settings.SelectRedactionOnClick = clickActionSelectRadioButton.Checked;
            if (Feature.StampAndTextAnnotationTools.Licensed)
            {
                Settings.TextRedactionFontName = GetFontFamily(fontNameComboBox).Name;
                Settings.TextRedactionFontSize = GetPointSize(pointSizeComboBox);
                Settings.TextRedactionFontStyle = SettingsForm.GetFontStyle(fontStyleComboBox);
                Settings.TextRedactionFontColour = GetColour(textColourButton);
                Settings.TextRedactionBackColour = GetColour(textBackColourButton);
                Settings.TextRedactionRotation = _rotation;
                // Landscape is not supported in this version, all text is rotated.
                Settings.TextRedactionRotateWithImage = true;
            }
        }

        /// <summary>
        /// Path.Combine keeps an absolute entry as it is and roots a relative one under the default
        /// folder, so "Legal" becomes DefaultTemplatesFolder\Legal. The combined path is written
        /// back to the box, which fires TextChanged and clears the template error. Empty text is
        /// returned unchanged.
        /// </summary>
        string GetTemplatePathFromControl()
        {
            string path = templatesPathTextBox.Text;
            if (path.Length > 0)
            {
                path = Path.Combine(Settings.DefaultTemplatesFolder, path);
                templatesPathTextBox.Text = path;
            }
            return path;
        }
        
        static TrapezeColour GetColour(Control button)
        {
            return new TrapezeColour(button.BackColor);
        }

        /// <summary>
        /// Setting the colour buttons and combos here raises their change events, so the previews
        /// redraw several times with partly loaded values. The explicit UpdateTextSample at the
        /// end, after _rotation is set, draws the final state. When the text tool is unlicensed,
        /// the method returns early and the text controls keep whatever they held.
        /// </summary>
        void SetControlsFromSettings()
        {
            displayTintCheckBox.Checked = Settings.UseRedactionMixColour;
            // Set directly because CheckedChanged does not fire when the value is unchanged.
            displayTintButton.Enabled = displayTintCheckBox.Checked;
            displayTintButton.BackColor = Settings.RedactionMixColour.WindowsColour; 
            showAutoRedactionsCheckBox.Checked = ShowAutoRedactions();
            EnableTemplateControls(Feature.Templates.Licensed);
            // When the feature is unlicensed, the message sits in a disabled, italic box, and
            // TemplatePathValid skips it.
            templatesPathTextBox.Text = Feature.Templates.Licensed? Settings.TemplateFolderPath: "Templates feature not in license";
            clickActionSelectRadioButton.Checked = Settings.SelectRedactionOnClick;
            clickActionToolRadioButton.Checked = ! Settings.SelectRedactionOnClick;
            rectangleColourButton.BackColor = Settings.RectangleRedactionColour.WindowsColour;
            if (!Feature.StampAndTextAnnotationTools.Licensed)
            {
                textToolGroupBox.Enabled = false;
                textToolGroupBox.Text = "Text tool feature not in license";
                return;
            }
            // GetFontFamily returns null when no installed family has this exact name, which
            // leaves no selection; FontNameValid then reports "Please select a font."
            fontNameComboBox.SelectedItem = GetFontFamily(Settings.TextRedactionFontName);
            pointSizeComboBox.Text = Settings.TextRedactionFontSize.ToString();
            fontStyleComboBox.SelectedItem = Settings.TextRedactionFontStyle;
            textColourButton.BackColor = Settings.TextRedactionFontColour.WindowsColour; 
            textBackColourButton.BackColor = Settings.TextRedactionBackColour.WindowsColour;
            // This value is not checked here; a value GetRotateFlip rejects makes UpdateTextSample
            // hide the preview and show an error.
            _rotation = Settings.TextRedactionRotation;
            UpdateTextSample();
        }

        /// <summary>
        /// Also adjusts the checkbox itself. Unlicensed, it disables and italicises the box, shows
        /// the licence message and returns false. Licensed, it restores the theme font and saved
        /// text, which undoes an earlier unlicensed state after LicenceChanged.
        /// </summary>
        bool ShowAutoRedactions()
        {
            if (!Feature.SearchTargets.Licensed)
            {
                showAutoRedactionsCheckBox.Enabled = false;
                SetItalic(showAutoRedactionsCheckBox);
                showAutoRedactionsCheckBox.Text = "Redaction targets feature not enabled in license";
                return false;
            }
            showAutoRedactionsCheckBox.Enabled = true;
            showAutoRedactionsCheckBox.Font = OCL_UI.Theme.Current.TextFont;
            showAutoRedactionsCheckBox.Text = _savedAutoRedactionsText;
            return Settings.ShowAutoRedactionDialog;
        }

        void EnableTemplateControls(bool enabled)
        {
            templatesButton.Enabled = enabled;
            templatesPathTextBox.Enabled = enabled;
            templatesPathBrowseButton.Enabled = enabled;
            if (enabled)
            {
                templatesPathTextBox.Font = OCL_UI.Theme.Current.TextFont;
            }
            else
            {
                SetItalic(templatesPathTextBox);
            }
        }

        /// <summary>
        /// Builds a new font from the current one with Italic added to its style flags, so repeated
        /// calls leave it italic.
        /// </summary>
        static void SetItalic(Control control)
        {
            control.Font = new Font(control.Font, control.Font.Style | FontStyle.Italic);
        }

        /// <summary>
        /// Linear search over installed families by exact, case-sensitive name.
        /// </summary>
        static FontFamily GetFontFamily(string name)
        {
            foreach (FontFamily ff in FontFamily.Families)
            {
                if (ff.Name == name)
                {
                    return ff;
                }
            }
            return null;
        }

        /// <summary>
        /// The point sizes are stored as strings so that GetPointSize can parse the combo's Text.
        /// </summary>
        void PopulateControls()
        {
            PopulateFontNames(FontFamily.Families);
            PopulatePointSizes(8, 9, 10, 11, 12, 14, 16, 20, 24, 28, 36, 48, 72);
            PopulateFontStyles(FontStyle.Regular, FontStyle.Bold, FontStyle.Italic, FontStyle.Bold | FontStyle.Italic);
        }

        /// <summary>
        /// Stores FontFamily objects, not names; the designer's DisplayMember "Name" controls what
        /// is shown, and GetFontFamily(comboBox) casts the selection back.
        /// </summary>
        void PopulateFontNames(params FontFamily[] families)
        {
            fontNameComboBox.Items.Clear();
            foreach (FontFamily family in families)
            {
                fontNameComboBox.Items.Add(family);
            }
        }

        void PopulatePointSizes(params int[] sizes)
        {
            pointSizeComboBox.Items.Clear();
            foreach (int size in sizes)
            {
                pointSizeComboBox.Items.Add(size.ToString());
            }
        }
        
        /// <summary>
        /// The enum values are boxed as items, so selecting Settings.TextRedactionFontStyle matches
        /// by value; a style not in this list leaves no selection.
        /// </summary>
        void PopulateFontStyles(params FontStyle[] styles)
        {
            fontStyleComboBox.Items.Clear();
            foreach (FontStyle style in styles)
            {
                fontStyleComboBox.Items.Add( style );
            }
        }

        /// <summary>
        /// Settings are applied here, not in the constructor, and _loaded is set last so that
        /// IsValid stops reloading.
        /// </summary>
        void SettingsRedactions_Load(object sender, EventArgs e)
        {
            Log.Verbose("SettingsRedactions_Load", 1);
            SetControlsFromSettings();
            labelTitle.Font = OCL_UI.Theme.Current.Heading2Font;
            _loaded = true;
        }

        void displayTintCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            displayTintButton.Enabled = displayTintCheckBox.Checked;
        }

        void displayTintButton_Click(object sender, EventArgs e)
        {
            EditDisplayTint();
        }

        /// <summary>
        /// StickyCustomColours keeps the dialog's custom colours between uses. On cancel, neither
        /// the button nor the custom colours change. Assigning BackColor raises BackColorChanged,
        /// which refreshes the rectangle or text preview for the buttons wired to it.
        /// </summary>
        void EditColour(Button button)
        {
            StickyCustomColours sticky = new StickyCustomColours();
            colorDialog.CustomColors = sticky.Value;
            colorDialog.Color = button.BackColor;
            DialogResult result = colorDialog.ShowDialog(this);
            if (result != DialogResult.OK)
            {
                return;
            }
            button.BackColor = colorDialog.Color;
            sticky.Value = colorDialog.CustomColors;
        }

        void EditDisplayTint()
        {
            EditColour(displayTintButton);
        }

        void EditRectangleColour()
        {
            EditColour(rectangleColourButton);
        }

        /// <summary>
        /// The dialog starts at the current combined path, and only OK replaces the box text.
        /// </summary>
        void SelectTemplateFolderPath()
        {
            folderBrowserDialog.Description = "Please select the folder to be used to store the Redaction Templates.";
            folderBrowserDialog.SelectedPath = GetTemplatePathFromControl();
            DialogResult result = folderBrowserDialog.ShowDialog(this);
            if (result != DialogResult.OK)
            {
                return;
            }
            templatesPathTextBox.Text = folderBrowserDialog.SelectedPath;
        }

        /// <summary>
        /// An invalid path prompts for a folder once; if the result is still invalid, the method
        /// returns and leaves the error marker on templatesButton. Failures inside the template
        /// list form are reported through the notifier, not thrown.
        /// </summary>
        void EditTemplates()
        {
            string path = GetTemplatePathFromControl();
            if (!IsValidPath(path, templatesButton))
            {
                SelectTemplateFolderPath();
                path = GetTemplatePathFromControl();
                // Still not valid.
                if (!IsValidPath(path, templatesButton))
                {
                    return;
                }
            }
            try
            {
                TemplateListForm form = new TemplateListForm(TemplateHelper.GetAll(), _trapeze, _docManager, path, false); 
                // Note: Do NOT call _parent.Focus(), that was the cause of the re-entrancy problem.
                // Can't set Owner, because would then require Dialog to typecast Owner to Dialog
                // to use ShowDialog( Dialog ).
                form.ShowDialog(this);
            }
            catch (Exception ex)
            {
                _notifier.ShowError("Redaction Templates", ex, "Failed to edit templates.");
            }
        }

        void templatesButton_Click(object sender, EventArgs e)
        {
            EditTemplates();
        }

        void templatesPathBrowseButton_Click(object sender, EventArgs e)
        {
            SelectTemplateFolderPath();
        }

        void templatesPathTextBox_TextChanged(object sender, EventArgs e)
        {
            _errorProvider.SetError(templatesButton, null);
        }

        void clickActionRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            _errorProvider.SetError(clickActionLabel, null);
        }

        void rectangleColourButton_Click(object sender, EventArgs e)
        {
            EditRectangleColour();
        }

        void rectangleColourButton_BackColorChanged(object sender, EventArgs e)
        {
            UpdateRectangleSample();
        }

        /// <summary>
        /// Shared by font name and style selection, point size text, and both text colour buttons'
        /// BackColorChanged; it clears the sender's marker on the designer provider.
        /// </summary>
        void textControl_ValueChanged(object sender, EventArgs e)
        {
            errorProvider.SetError((Control)sender, null);
            UpdateTextSample();
        }

        void rectangleSampleButton_MouseEnter(object sender, EventArgs e)
        {
            _rectangleSampleOpaque = true;
            UpdateRectangleSample();
        }

        void rectangleSampleButton_MouseLeave(object sender, EventArgs e)
        {
            _rectangleSampleOpaque = false;
            UpdateRectangleSample();
        }

        /// <summary>
        /// Unhovered, the sample uses alpha 127 over the white panel: Yellow (255,255,0) becomes
        /// ARGB(127,255,255,0). Hovered, it shows the full colour without its caption. The
        /// FlatAppearance colours are given the same value so the button's own hover and press
        /// states do not change the colour.
        /// </summary>
        void UpdateRectangleSample()
        {
            Color backColour = rectangleColourButton.BackColor;
            Color sampleColour = _rectangleSampleOpaque ? backColour : Color.FromArgb(127, backColour);
            rectangleSampleButton.BackColor = sampleColour;
            rectangleSampleButton.FlatAppearance.MouseOverBackColor = sampleColour;
            rectangleSampleButton.FlatAppearance.MouseDownBackColor = sampleColour;
            rectangleSampleButton.Text = _rectangleSampleOpaque ? "" : _rectangleSampleText;
        }

        void textColourButton_Click(object sender, EventArgs e)
        {
            EditTextColour();
        }

        void textBackColourButton_Click(object sender, EventArgs e)
        {
            EditTextBackColour();
        }

        void EditTextColour()
        {
            EditColour(textColourButton);
        }

        void EditTextBackColour()
        {
            EditColour(textBackColourButton);
        }

        void textDirectionButton_Click(object sender, EventArgs e)
        {
            _rotation = GetNextTextDirection(_rotation);
            UpdateTextSample();
        }

        /// <summary>
        /// Cycles 0 → 90 → 270 → 0, so 180 is never produced; any other input, including 180,
        /// restarts at 0.
        /// </summary>
        static int GetNextTextDirection(int fromRotation)
        {
            switch (fromRotation)
            {
                case 0:
                    return 90;
                case 90:
                    return 270;
                case 270:
                default:
                    return 0;
            }
        }

        /// <summary>
        /// Draws the sample panel into a bitmap the size of its client area, rotates it and shows
        /// it in the picture box. A 90 or 270 rotation swaps the bitmap's width and height. Any
        /// failure, such as no font selected, a bad size or an unsupported rotation, hides the
        /// picture and puts the message on it.
        /// </summary>
        void UpdateTextSample()
        {
            try
            {
                FontFamily fontFamily = GetFontFamily(fontNameComboBox);
                float pointSize = GetPointSize(pointSizeComboBox);
                FontStyle fontStyle = SettingsForm.GetFontStyle(fontStyleComboBox);
                textSampleTextBox.Font = new Font(fontFamily, pointSize, fontStyle);
                textSampleTextBox.ForeColor = textColourButton.BackColor;
                textSampleTextBox.BackColor = textBackColourButton.BackColor;
                // The panel gets the same back colour so the margin around the text box matches in
                // the rendered bitmap.
                textSamplePanel.BackColor = textBackColourButton.BackColor;
                Rectangle rect = textSamplePanel.ClientRectangle;
                Bitmap bitmap = new Bitmap(rect.Width, rect.Height);
                textSamplePanel.DrawToBitmap(bitmap, rect);
                bitmap.RotateFlip(GetRotateFlip(_rotation));
                textSamplePictureBox.Image = bitmap;
                textSamplePictureBox.Visible = true;
                errorProvider.SetError(textSamplePictureBox, null);
            }
            catch (Exception exception)
            {
                errorProvider.SetError(textSamplePictureBox, exception.Message);
                textSamplePictureBox.Visible = false;
            }
        }

        /// <summary>
        /// The exception message is user-facing text, shown by FontNameValid and UpdateTextSample.
        /// </summary>
        static FontFamily GetFontFamily(OCL_UI.OdlComboBoxSimple comboBox)
        {
            FontFamily fontFamily = comboBox.SelectedItem as FontFamily;
            if (fontFamily == null)
            {
                throw new ArgumentException("Please select a font.");
            }
            return fontFamily;
        }

        /// <summary>
        /// Text that does not parse returns 12 rather than failing; parsed values must lie in
        /// 5..999 inclusive. For example, "4" throws the minimum message, "1000" throws the maximum
        /// message, and "abc" gives 12.
        /// </summary>
        static int GetPointSize(Control control)
        {
            const int minSize = 5;
            const int maxSize = 999;
            const int defaultSize = 12;
            int pointSize = 0;
            if (!int.TryParse(control.Text, out pointSize))
            {
                return defaultSize;
            }
            if (pointSize < minSize)
            {
                throw new ArgumentException($"The minimum size is {minSize} point");
            }
            if (pointSize > maxSize)
            {
                throw new ArgumentException($"The maximum size is {maxSize} point");
            }
            return pointSize;
        }

        /// <summary>
        /// Unlike GetNextTextDirection, this also accepts 180; any other value throws, and
        /// UpdateTextSample catches it.
        /// </summary>
        static RotateFlipType GetRotateFlip(int rotation)
        {
            switch (rotation)
            {
                case 0:
                    return RotateFlipType.RotateNoneFlipNone;
                case 90:
                    return RotateFlipType.Rotate90FlipNone;
                case 180:
                    return RotateFlipType.Rotate180FlipNone;
                case 270:
                    return RotateFlipType.Rotate270FlipNone;
                default:
                    throw new ArgumentException($"Invalid rotation value: {rotation}");
            }
        }
    }
}
