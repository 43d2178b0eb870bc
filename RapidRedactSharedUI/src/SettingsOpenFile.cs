/*
 * A settings page that copies OCR level, PDF opening mode, watermark and OCR padding from the
 * shared Settings store into its controls, checks the user's choices, and writes them back. The
 * constructor builds the controls and fills the padding list. The Load handler applies the theme,
 * fills the controls from Settings and records whether the license was a trial. IsValid should
 * pass before Save, because Save's helpers throw when no option is chosen or the padding is out of
 * range. LicenceChanged reruns the Settings-to-controls pass so the page follows license changes.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using RapidRedact;

namespace RapidRedactSharedUI
{
    public class SettingsOpenFile : UserControl, ISettingsControl
    {
        private readonly ErrorProvider _errorProvider;
        /// <summary>
        /// The OCR group's designer caption, kept so it can be restored after an unlicensed state
        /// has replaced it.
        /// </summary>
        private readonly string _savedOcrControlText;

        private System.ComponentModel.IContainer components;
        private OCL_UI.OdlRadioButton useExistingSearchableTextRadioButton;
        private OCL_UI.OdlRadioButton ocrAllPagesRadioButton;
        private OCL_UI.OdlRadioButton ocrBlankPagesRadioButton;
        private OCL_UI.OdlGroupBox searchableTextGroupBox;
        private OCL_UI.OdlGroupBox tiffGroupBox;
        private OCL_UI.OdlButton checkRgbTiffJfifButton;
        private OCL_UI.OdlCheckBox watermarkCheckBox;
        private OCL_UI.OdlTextBoxSimple watermarkTextBox;
        private OCL_UI.OdlGroupBox OpenFileSequenceGroup;
        private OCL_UI.OdlRadioButton PreprocessPDFsButton;
        private OCL_UI.OdlRadioButton OpenPDFsAsRRPDFsButtons;
        private OCL_UI.OdlLabel labelTitle;
        private System.Windows.Forms.ToolTip OpenOptionsDisabledToolTip;
        private OCL_UI.OdlGroupBox officeGroupBox;
        private OCL_UI.OdlButton officeButton;
        private OCL_UI.OdlLabel paddingLabel;
        private OCL_UI.OdlComboBoxSimple paddingComboBox;

        public SettingsOpenFile(ErrorProvider errorProvider)
        {
            using (new OCL_Logging.LogTimer("SettingsOpenFile-Constructor"))
            {
                InitializeComponent();
                _errorProvider = errorProvider;
                // Must run after InitializeComponent and before anything changes the caption, or
                // the license message would be saved instead.
                _savedOcrControlText = searchableTextGroupBox.Text;
                // The preset items must exist before SetPaddingControl runs at Load, since it
                // searches Items for a matching amount.
                PopulatePaddingCombo();
            }
        }

        public bool IsWaterMarkEditable()
        {
            return !LicenseHelper.IsTrialLicense;
        }

        /// <summary>
        /// The &amp;&amp; stops early, so when no OCR option is chosen the padding is not checked
        /// and only one error is shown.
        /// </summary>
        public bool IsValid()
        {
            return SearchableTextIsValid() && PaddingIsValid();
        }

        public void Save()
        {
            // Throws InvalidOperationException if no OCR radio button is checked.
            Settings.OcrLevel = GetOcrLevelFromControls();
            if (IsWaterMarkEditable())
            {
                Settings.WatermarkText = watermarkTextBox.Text;
                Settings.AddWatermark = watermarkCheckBox.Checked;
            }

            // When the feature is off the group is hidden, so the stored open type is left
            // unchanged.
            if (Settings.PDFWorkingFileFeature)
            {
                Settings.PDFFileOpenType = GetPDFFileOpenTypeFromControls();
            }

            // Text that is not a number is saved as 0, while numbers outside 0 to 50 throw
            // ArgumentException.
            Settings.OcrPadding = GetPaddingFromControl();
        }

        public void LicenceChanged()
        {
            SetControlsFromSettings();
        }

        public string MenuText
        {
            get { return "Opening Documents"; }
        }

        /// <summary>
        /// A padding list item: the combo shows Name (its DisplayMember), and Amount is the number
        /// that is stored.
        /// </summary>
        private class PadAmount
        {
            public PadAmount(string name, int amount)
            {
                _name = name;
                _amount = amount;
            }

            public string Name
            {
                get { return _name; }
            }

            public int Amount
            {
                get { return _amount; }
            }

            private readonly string _name;
            private readonly int _amount;
        }

        /// <summary>
        /// SetPaddingControl maps the stored values 0, 2, 8 and 20 back to these named entries.
        /// </summary>
        private static readonly PadAmount PadAmountNone = new PadAmount("None", 0);
        private static readonly PadAmount PadAmountSmall = new PadAmount("Small", 2);
        private static readonly PadAmount PadAmountMedium = new PadAmount("Medium", 8);
        private static readonly PadAmount PadAmountLarge = new PadAmount("Large", 20);

        /// <summary>
        /// Inclusive bounds shared by validation, reading and setting the padding.
        /// </summary>
        private static readonly int MinPaddingAmount = 0;

        private static readonly int MaxPaddingAmount = 50;
        /// <summary>
        /// License trial state captured at Load and compared with the current state when the PDF
        /// open type is read.
        /// </summary>
        private bool _wasTrialFlag;

        private bool SearchableTextIsValid()
        {
            if (useExistingSearchableTextRadioButton.Checked || ocrBlankPagesRadioButton.Checked || ocrAllPagesRadioButton.Checked)
            {
                return true;
            }
            _errorProvider.SetError(searchableTextGroupBox, "Please choose which pages to OCR.");
            return false;
        }

        private bool PaddingIsValid()
        {
            // Whether zero, positive integer, or keyword
            if (!paddingComboBox.Enabled) return true;

            // Preset names are accepted first, so "Medium" passes. Otherwise the text must parse:
            // "8" passes, while "51", "-1" or "abc" set the error.
            var typedText = paddingComboBox.Text;
            for (int i = 0; i < paddingComboBox.Items.Count; i++)
            {
                var item = paddingComboBox.Items[i] as PadAmount;
                if (typedText == item.Name)
                {
                    return true;
                }
            }

            int padAmount;
            if (!int.TryParse(paddingComboBox.Text, out padAmount) || (padAmount < MinPaddingAmount) || (padAmount > MaxPaddingAmount))
            {
                _errorProvider.SetError(paddingComboBox, "Valid padding amounts are between 0 and 50");
                return false;
            }

            return true;
        }

        /// <summary>
        /// The three buttons share one group box, so at most one is checked and the first match
        /// decides.
        /// </summary>
        private Settings.OcrLevels GetOcrLevelFromControls()
        {
            if (useExistingSearchableTextRadioButton.Checked)
            {
                return Settings.OcrLevels.NoOcr;
            }

            if (ocrBlankPagesRadioButton.Checked)
            {
                return Settings.OcrLevels.OcrBlankPages;
            }

            if (ocrAllPagesRadioButton.Checked)
            {
                return Settings.OcrLevels.OcrAllPages;
            }

            // The error is set before the throw so the group is flagged on screen.
            _errorProvider.SetError(searchableTextGroupBox, "Please select a searchable text option.");

            throw new InvalidOperationException("No selection made for searchable text when opening a file.");
        }

        private Settings.PDFFileOpenTypes GetPDFFileOpenTypeFromControls()
        {
            // If the license was a trial at Load but is not now, the working-PDF mode is returned
            // whatever the radio buttons show.
            if (_wasTrialFlag && !LicenseHelper.IsTrialLicense) { return Settings.PDFFileOpenTypes.OpenWORKING_PDFs; }
            if (PreprocessPDFsButton.Checked)
            {
                return Settings.PDFFileOpenTypes.OpenPDFs;
            }

            if (OpenPDFsAsRRPDFsButtons.Checked)
            {
                return Settings.PDFFileOpenTypes.OpenWORKING_PDFs;
            }

            _errorProvider.SetError(searchableTextGroupBox, "Please select a PDF file open option.");

            throw new InvalidOperationException("No selection made for PDF file opening.");
        }

        /// <summary>
        /// Runs at Load and on every license change. Each visibility and enabled state is
        /// recomputed from Settings and the license.
        /// </summary>
        private void SetControlsFromSettings()
        {
            if (Settings.PDFWorkingFileFeature)
            {
                GetPDFFileOpenTypeFromSettings().Checked = true;
                OpenFileSequenceGroup.Visible = true;
            }
            else
            {
                OpenFileSequenceGroup.Visible = false;
                // Example: office group Top 200, sequence group Top 120, giving an offset of 80,
                // so the listed controls move up 80 and the page shrinks by 80. On a second call
                // the office group already sits at 120, so the offset is 0 and nothing moves
                // again.
                var offset = officeGroupBox.Top - OpenFileSequenceGroup.Top;
                officeGroupBox.Top -= offset;
                searchableTextGroupBox.Top -= offset;
                tiffGroupBox.Top -= offset;
                watermarkCheckBox.Top -= offset;
                watermarkTextBox.Top -= offset;
                Height -= offset;
            }

            officeButton.Enabled = Feature.PdfTronOfficeSupport.IsEnabled(LicenseHelper.Current);
            // May also disable the OCR group and change its caption, depending on the OCR license.
            GetSearchableTextRadioButtonFromSettings().Checked = true;

            watermarkTextBox.Visible = IsWaterMarkEditable();
            watermarkCheckBox.Visible = IsWaterMarkEditable();
            if (IsWaterMarkEditable())
            {
                // Setting the text fires watermarkTextBox_TextChanged, which sets the checkbox
                // from the text. The next line then replaces that with the stored flag.
                watermarkTextBox.Text = Settings.WatermarkText;
                watermarkCheckBox.Checked = Settings.AddWatermark;
                // Text that is blank or only whitespace forces the checkbox off, even if the
                // stored flag is true.
                if (watermarkTextBox.Text.Trim().Length < 1)
                {
                    watermarkCheckBox.Checked = false;
                }
            }
            else
            {
                // The watermark controls are hidden here, so this default text is display state
                // only and Save does not write it.
                watermarkTextBox.Text = Settings.DefaultWatermarkText;
            }
            SetPaddingControl(Settings.OcrPadding);
        }

        /// <summary>
        /// Unknown stored values log a warning and fall back to the preprocessing option.
        /// </summary>
        private RadioButton GetPDFFileOpenTypeFromSettings()
        {
            var pdfOpenType = Settings.PDFFileOpenType;
            switch (pdfOpenType)
            {
                case Settings.PDFFileOpenTypes.OpenPDFs:
                    return PreprocessPDFsButton;
                case Settings.PDFFileOpenTypes.OpenWORKING_PDFs:
                    return OpenPDFsAsRRPDFsButtons;
                default:
                    OCL_Logging.Log.Warning($"Unknown PDF File Open Type setting \"{pdfOpenType}\"");
                    return PreprocessPDFsButton;
            }
        }

        private RadioButton GetSearchableTextRadioButtonFromSettings()
        {
            // Without the OCR license the group is disabled and "use existing text" is checked, so
            // Save writes NoOcr.
            if (!RapidRedact.Feature.OCR.Licensed)
            {
                searchableTextGroupBox.Text = "OCR feature not in license";
                searchableTextGroupBox.Enabled = false;
                return useExistingSearchableTextRadioButton;
            }
            // Restores the designer caption when a later license change adds OCR.
            searchableTextGroupBox.Text = _savedOcrControlText;
            searchableTextGroupBox.Enabled = true;
            Settings.OcrLevels ocrLevel = Settings.OcrLevel;
            switch (ocrLevel)
            {
                case Settings.OcrLevels.NoOcr:
                    return useExistingSearchableTextRadioButton;
                case Settings.OcrLevels.OcrBlankPages:
                    return ocrBlankPagesRadioButton;
                case Settings.OcrLevels.OcrAllPages:
                    return ocrAllPagesRadioButton;
                // Unknown stored levels log a warning and fall back to OCR of blank pages.
                default:
                    OCL_Logging.Log.Warning($"Unknown OCR level setting \"{ocrLevel}\"");
                    return ocrBlankPagesRadioButton;
            }
        }

        private void SettingsOpenFile_Load(object sender, EventArgs e)
        {
            BackColor = OCL_UI.Theme.Current.Layer1BGC;
            OpenFileSequenceGroup.BackColor = OCL_UI.Theme.Current.Layer1BGC;
            searchableTextGroupBox.BackColor = OCL_UI.Theme.Current.Layer1BGC;
            labelTitle.Font = OCL_UI.Theme.Current.Heading2Font;
            
            SetControlsFromSettings();
            // Recorded after the controls are filled, so a later license upgrade can be detected
            // in GetPDFFileOpenTypeFromControls.
            _wasTrialFlag = LicenseHelper.IsTrialLicense;
        }

        private void searchableTextRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            // Wired to all three OCR buttons. Any change of choice clears the "choose which pages"
            // error.
            _errorProvider.SetError(searchableTextGroupBox, null);
        }

        private void watermarkCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            watermarkTextBox.Enabled = watermarkCheckBox.Checked;
        }

        private void watermarkTextBox_TextChanged(object sender, EventArgs e)
        {
            // While the checkbox is hidden (trial license), typing must not toggle it. Otherwise
            // any non-blank text checks it and blank text unchecks it.
            if (!watermarkCheckBox.Visible)
            {
                return;
            }
            watermarkCheckBox.Checked = watermarkTextBox.Text.Trim().Length > 0;
        }

        private void checkRgbTiffJfifButton_Click(object sender, EventArgs e)
        {
            var explanation1 = String.Format("JFIF images should always use a YCbCr color space but some software incorrectly creates JFIFs using RGB, whereby pages will display the wrong colors.");
            var explanation2 = String.Format("You can choose how {0} handles these pages using a {1}.", RapidRedact.RapidRedact.ProductName, "\"Check Image\" panel");
            var question = String.Format("Open the {0} for the next problem page?", "\"Check Image\" panel");
            var title = "Check RGB TIFF JFIF Images";
            var message = $"{explanation1}{Environment.NewLine}{Environment.NewLine}{explanation2}";
            // The default button is the second one (No), so pressing Enter does not clear the
            // stored values.
            var result = Notifier.AskYesNo(this, title, question, message, MessageBoxDefaultButton.Button2);
            if (result == DialogResult.Yes)
            {
                Settings.ClearRgbTiffJfifValues();
            }
        }

        private void officeButton_Click(object sender, EventArgs e)
        {
            var form = new ConversionSettingsForm();
            // Shown as a modal dialog owned by this control, so this page waits until it closes.
            form.ShowDialog(this);
        }

        private void PopulatePaddingCombo()
        {
            // Cleared first so a repeat call does not duplicate entries. Sorted is false, so the
            // list keeps this order.
            paddingComboBox.Items.Clear();
            paddingComboBox.Items.Add(PadAmountNone);
            paddingComboBox.Items.Add(PadAmountSmall);
            paddingComboBox.Items.Add(PadAmountMedium);
            paddingComboBox.Items.Add(PadAmountLarge);
        }

        /// <summary>
        /// Examples: "Large" gives 20, "15" gives 15, "abc" gives 0, "60" throws.
        /// </summary>
        private int GetPaddingFromControl()
        {
            var typedText = paddingComboBox.Text;
            for (int i = 0; i < paddingComboBox.Items.Count; i++)
            {
                var item = paddingComboBox.Items[i] as PadAmount;
                if (typedText == item.Name)
                {
                    return item.Amount;
                }
            }

            int padAmount = 0;
            if (!int.TryParse(paddingComboBox.Text, out padAmount))
            {
                return 0;
            }

            if (padAmount < MinPaddingAmount)
            {
                throw new ArgumentException(String.Format("The minimum padding size is {0}", MinPaddingAmount));
            }

            if (padAmount > MaxPaddingAmount)
            {
                throw new ArgumentException(String.Format("The maximum padding size is {0}", MaxPaddingAmount));
            }

            return padAmount;
        }

        /// <summary>
        /// Examples: 8 selects "Medium", 30 shows "30", and 75 (out of range) shows "0".
        /// </summary>
        private void SetPaddingControl(int value)
        {
            for (int i = 0; i < paddingComboBox.Items.Count; i++)
            {
                var item = paddingComboBox.Items[i] as PadAmount;
                if (value == item.Amount)
                {
                    paddingComboBox.SelectedItem = item;
                    return;
                }
            }

            if (value < MinPaddingAmount || value > MaxPaddingAmount)
            {
                value = 0;
            }

            paddingComboBox.Text = value.ToString();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                // components owns the tooltip, so disposing it releases the tooltip too.
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: resources supply sizes, positions and captions. The OCR radio buttons,
        /// watermark controls and buttons are wired to their handlers here, and Load is wired to
        /// SettingsOpenFile_Load.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SettingsOpenFile));
            this.ocrAllPagesRadioButton = new OCL_UI.OdlRadioButton();
            this.ocrBlankPagesRadioButton = new OCL_UI.OdlRadioButton();
            this.useExistingSearchableTextRadioButton = new OCL_UI.OdlRadioButton();
            this.searchableTextGroupBox = new OCL_UI.OdlGroupBox();
            this.tiffGroupBox = new OCL_UI.OdlGroupBox();
            this.checkRgbTiffJfifButton = new OCL_UI.OdlButton();
            this.watermarkCheckBox = new OCL_UI.OdlCheckBox();
            this.watermarkTextBox = new OCL_UI.OdlTextBoxSimple();
            this.OpenFileSequenceGroup = new OCL_UI.OdlGroupBox();
            this.PreprocessPDFsButton = new OCL_UI.OdlRadioButton();
            this.OpenPDFsAsRRPDFsButtons = new OCL_UI.OdlRadioButton();
            this.labelTitle = new OCL_UI.OdlLabel();
            this.OpenOptionsDisabledToolTip = new System.Windows.Forms.ToolTip(this.components);
            this.officeGroupBox = new OCL_UI.OdlGroupBox();
            this.officeButton = new OCL_UI.OdlButton();
            this.paddingLabel = new OCL_UI.OdlLabel();
            this.paddingComboBox = new OCL_UI.OdlComboBoxSimple();
            this.searchableTextGroupBox.SuspendLayout();
            this.tiffGroupBox.SuspendLayout();
            this.OpenFileSequenceGroup.SuspendLayout();
            this.officeGroupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // ocrAllPagesRadioButton
            // 
            resources.ApplyResources(this.ocrAllPagesRadioButton, "ocrAllPagesRadioButton");
            this.ocrAllPagesRadioButton.BackColor = System.Drawing.Color.Transparent;
            this.ocrAllPagesRadioButton.ForeColor = System.Drawing.Color.White;
            this.ocrAllPagesRadioButton.Name = "ocrAllPagesRadioButton";
            this.ocrAllPagesRadioButton.UseVisualStyleBackColor = true;
            this.ocrAllPagesRadioButton.CheckedChanged += new System.EventHandler(this.searchableTextRadioButton_CheckedChanged);
            // 
            // ocrBlankPagesRadioButton
            // 
            resources.ApplyResources(this.ocrBlankPagesRadioButton, "ocrBlankPagesRadioButton");
            this.ocrBlankPagesRadioButton.BackColor = System.Drawing.Color.Transparent;
            this.ocrBlankPagesRadioButton.ForeColor = System.Drawing.Color.White;
            this.ocrBlankPagesRadioButton.Name = "ocrBlankPagesRadioButton";
            this.ocrBlankPagesRadioButton.UseVisualStyleBackColor = true;
            this.ocrBlankPagesRadioButton.CheckedChanged += new System.EventHandler(this.searchableTextRadioButton_CheckedChanged);
            // 
            // useExistingSearchableTextRadioButton
            // 
            resources.ApplyResources(this.useExistingSearchableTextRadioButton, "useExistingSearchableTextRadioButton");
            this.useExistingSearchableTextRadioButton.BackColor = System.Drawing.Color.Transparent;
            this.useExistingSearchableTextRadioButton.Checked = true;
            this.useExistingSearchableTextRadioButton.ForeColor = System.Drawing.Color.White;
            this.useExistingSearchableTextRadioButton.Name = "useExistingSearchableTextRadioButton";
            this.useExistingSearchableTextRadioButton.TabStop = true;
            this.useExistingSearchableTextRadioButton.UseVisualStyleBackColor = true;
            this.useExistingSearchableTextRadioButton.CheckedChanged += new System.EventHandler(this.searchableTextRadioButton_CheckedChanged);
            // 
            // searchableTextGroupBox
            // 
            this.searchableTextGroupBox.BackColor = System.Drawing.Color.Transparent;
            this.searchableTextGroupBox.Controls.Add(this.useExistingSearchableTextRadioButton);
            this.searchableTextGroupBox.Controls.Add(this.ocrBlankPagesRadioButton);
            this.searchableTextGroupBox.Controls.Add(this.ocrAllPagesRadioButton);
            resources.ApplyResources(this.searchableTextGroupBox, "searchableTextGroupBox");
            this.searchableTextGroupBox.ForeColor = System.Drawing.SystemColors.ControlText;
            this.searchableTextGroupBox.Name = "searchableTextGroupBox";
            this.searchableTextGroupBox.TabStop = false;
            // 
            // tiffGroupBox
            // 
            this.tiffGroupBox.BackColor = System.Drawing.Color.Transparent;
            this.tiffGroupBox.Controls.Add(this.checkRgbTiffJfifButton);
            resources.ApplyResources(this.tiffGroupBox, "tiffGroupBox");
            this.tiffGroupBox.ForeColor = System.Drawing.SystemColors.ControlText;
            this.tiffGroupBox.Name = "tiffGroupBox";
            this.tiffGroupBox.TabStop = false;
            // 
            // checkRgbTiffJfifButton
            // 
            resources.ApplyResources(this.checkRgbTiffJfifButton, "checkRgbTiffJfifButton");
            this.checkRgbTiffJfifButton.IsSelected = false;
            this.checkRgbTiffJfifButton.Name = "checkRgbTiffJfifButton";
            this.checkRgbTiffJfifButton.OdlButtonGroup = OCL_UI.OdlButtonGroup.Secondary;
            this.checkRgbTiffJfifButton.UseVisualStyleBackColor = true;
            this.checkRgbTiffJfifButton.Click += new System.EventHandler(this.checkRgbTiffJfifButton_Click);
            // 
            // watermarkCheckBox
            // 
            resources.ApplyResources(this.watermarkCheckBox, "watermarkCheckBox");
            this.watermarkCheckBox.BackColor = System.Drawing.Color.Transparent;
            this.watermarkCheckBox.ForeColor = System.Drawing.Color.White;
            this.watermarkCheckBox.Name = "watermarkCheckBox";
            this.watermarkCheckBox.UseVisualStyleBackColor = true;
            this.watermarkCheckBox.CheckedChanged += new System.EventHandler(this.watermarkCheckBox_CheckedChanged);
            // 
            // watermarkTextBox
            // 
            resources.ApplyResources(this.watermarkTextBox, "watermarkTextBox");
            this.watermarkTextBox.BackColor = System.Drawing.SystemColors.ControlDark;
            this.watermarkTextBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.watermarkTextBox.ForeColor = System.Drawing.SystemColors.ControlText;
            this.watermarkTextBox.Name = "watermarkTextBox";
            this.watermarkTextBox.TextChanged += new System.EventHandler(this.watermarkTextBox_TextChanged);
            // 
            // OpenFileSequenceGroup
            // 
            this.OpenFileSequenceGroup.BackColor = System.Drawing.Color.Transparent;
            this.OpenFileSequenceGroup.Controls.Add(this.PreprocessPDFsButton);
            this.OpenFileSequenceGroup.Controls.Add(this.OpenPDFsAsRRPDFsButtons);
            resources.ApplyResources(this.OpenFileSequenceGroup, "OpenFileSequenceGroup");
            this.OpenFileSequenceGroup.ForeColor = System.Drawing.SystemColors.ControlText;
            this.OpenFileSequenceGroup.Name = "OpenFileSequenceGroup";
            this.OpenFileSequenceGroup.TabStop = false;
            // 
            // PreprocessPDFsButton
            // 
            resources.ApplyResources(this.PreprocessPDFsButton, "PreprocessPDFsButton");
            this.PreprocessPDFsButton.BackColor = System.Drawing.Color.Transparent;
            this.PreprocessPDFsButton.Checked = true;
            this.PreprocessPDFsButton.ForeColor = System.Drawing.Color.White;
            this.PreprocessPDFsButton.Name = "PreprocessPDFsButton";
            this.PreprocessPDFsButton.TabStop = true;
            this.PreprocessPDFsButton.UseVisualStyleBackColor = true;
            // 
            // OpenPDFsAsRRPDFsButtons
            // 
            resources.ApplyResources(this.OpenPDFsAsRRPDFsButtons, "OpenPDFsAsRRPDFsButtons");
            this.OpenPDFsAsRRPDFsButtons.BackColor = System.Drawing.Color.Transparent;
            this.OpenPDFsAsRRPDFsButtons.ForeColor = System.Drawing.Color.White;
            this.OpenPDFsAsRRPDFsButtons.Name = "OpenPDFsAsRRPDFsButtons";
            this.OpenPDFsAsRRPDFsButtons.UseVisualStyleBackColor = true;
            // 
            // labelTitle
            // 
            resources.ApplyResources(this.labelTitle, "labelTitle");
            this.labelTitle.BackColor = System.Drawing.Color.Transparent;
            this.labelTitle.ForeColor = System.Drawing.Color.Black;
            this.labelTitle.Name = "labelTitle";
            // 
            // OpenOptionsDisabledToolTip
            // 
            this.OpenOptionsDisabledToolTip.AutoPopDelay = 5000;
            this.OpenOptionsDisabledToolTip.InitialDelay = 200;
            this.OpenOptionsDisabledToolTip.ReshowDelay = 100;
            // 
            // officeGroupBox
            // 
            this.officeGroupBox.BackColor = System.Drawing.Color.Transparent;
            this.officeGroupBox.Controls.Add(this.officeButton);
            resources.ApplyResources(this.officeGroupBox, "officeGroupBox");
            this.officeGroupBox.ForeColor = System.Drawing.SystemColors.ControlText;
            this.officeGroupBox.Name = "officeGroupBox";
            this.officeGroupBox.TabStop = false;
            // 
            // officeButton
            // 
            resources.ApplyResources(this.officeButton, "officeButton");
            this.officeButton.IsSelected = false;
            this.officeButton.Name = "officeButton";
            this.officeButton.OdlButtonGroup = OCL_UI.OdlButtonGroup.Secondary;
            this.officeButton.UseVisualStyleBackColor = true;
            this.officeButton.Click += new System.EventHandler(this.officeButton_Click);
            // 
            // paddingLabel
            // 
            resources.ApplyResources(this.paddingLabel, "paddingLabel");
            this.paddingLabel.BackColor = System.Drawing.Color.Transparent;
            this.paddingLabel.ForeColor = System.Drawing.Color.Black;
            this.paddingLabel.Name = "paddingLabel";
            // 
            // paddingComboBox
            // 
            this.paddingComboBox.BackColor = System.Drawing.Color.FromArgb(50, 55, 63);
            this.paddingComboBox.DisplayMember = "Name";
            this.paddingComboBox.DrawBorder = true;
            this.paddingComboBox.DrawMode = System.Windows.Forms.DrawMode.Normal;
            this.paddingComboBox.DropDownHeight = 200;
            this.paddingComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDown;
            this.paddingComboBox.ForeColor = System.Drawing.Color.White;
            this.paddingComboBox.FormattingEnabled = true;
            this.paddingComboBox.IsDroppedDown = false;
            resources.ApplyResources(this.paddingComboBox, "paddingComboBox");
            this.paddingComboBox.MaxDropDownItems = 8;
            this.paddingComboBox.Name = "paddingComboBox";
            this.paddingComboBox.SelectedIndex = -1;
            this.paddingComboBox.SelectedItem = null;
            this.paddingComboBox.Sorted = false;
            // 
            // SettingsOpenFile
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.paddingComboBox);
            this.Controls.Add(this.paddingLabel);
            this.Controls.Add(this.officeGroupBox);
            this.Controls.Add(this.labelTitle);
            this.Controls.Add(this.OpenFileSequenceGroup);
            this.Controls.Add(this.watermarkTextBox);
            this.Controls.Add(this.watermarkCheckBox);
            this.Controls.Add(this.tiffGroupBox);
            this.Controls.Add(this.searchableTextGroupBox);
            this.Name = "SettingsOpenFile";
            this.Load += new System.EventHandler(this.SettingsOpenFile_Load);
            this.searchableTextGroupBox.ResumeLayout(false);
            this.searchableTextGroupBox.PerformLayout();
            this.tiffGroupBox.ResumeLayout(false);
            this.OpenFileSequenceGroup.ResumeLayout(false);
            this.OpenFileSequenceGroup.PerformLayout();
            this.officeGroupBox.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
