namespace RapidRedactSharedUI
{
    partial class SettingsRedactions
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SettingsRedactions));
            this.displayTintButton = new System.Windows.Forms.Button();
            this.templatesButton = new OCL_UI.OdlButton();
            this.templatesPathTextBox = new OCL_UI.OdlTextBoxSimple();
            this.templatesPathBrowseButton = new OCL_UI.OdlButton();
            this.clickActionLabel = new OCL_UI.OdlLabel();
            this.clickActionSelectRadioButton = new OCL_UI.OdlRadioButton();
            this.clickActionToolRadioButton = new OCL_UI.OdlRadioButton();
            this.displayTintCheckBox = new OCL_UI.OdlCheckBox();
            this.colorDialog = new System.Windows.Forms.ColorDialog();
            this.folderBrowserDialog = new System.Windows.Forms.FolderBrowserDialog();
            this.showAutoRedactionsCheckBox = new OCL_UI.OdlCheckBox();
            this.rectangleToolLabel = new OCL_UI.OdlLabel();
            this.rectangleColourButton = new System.Windows.Forms.Button();
            this.rectangleSamplePanel = new System.Windows.Forms.Panel();
            this.rectangleSampleButton = new System.Windows.Forms.Button();
            this.textToolGroupBox = new OCL_UI.OdlGroupBox();
            this.textSamplePictureBox = new System.Windows.Forms.PictureBox();
            this.textDirectionButton = new OCL_UI.OdlButton();
            this.textSamplePanel = new System.Windows.Forms.Panel();
            this.textSampleTextBox = new OCL_UI.OdlTextBoxSimple();
            this.fontStyleComboBox = new OCL_UI.OdlComboBoxSimple();
            this.pointSizeComboBox = new OCL_UI.OdlComboBoxSimple();
            this.fontNameComboBox = new OCL_UI.OdlComboBoxSimple();
            this.textBackColourButton = new System.Windows.Forms.Button();
            this.textColourLabel = new OCL_UI.OdlLabel();
            this.textBackColourLabel = new OCL_UI.OdlLabel();
            this.textColourButton = new System.Windows.Forms.Button();
            this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.labelTitle = new OCL_UI.OdlLabel();
            this.rectangleSamplePanel.SuspendLayout();
            this.textToolGroupBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.textSamplePictureBox)).BeginInit();
            this.textSamplePanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            this.SuspendLayout();
            // 
            // displayTintButton
            // 
            this.displayTintButton.BackColor = System.Drawing.Color.Yellow;
            resources.ApplyResources(this.displayTintButton, "displayTintButton");
            this.displayTintButton.Name = "displayTintButton";
            this.displayTintButton.UseVisualStyleBackColor = false;
            this.displayTintButton.Click += new System.EventHandler(this.displayTintButton_Click);
            // 
            // templatesButton
            // 
            this.templatesButton.IsSelected = false;
            resources.ApplyResources(this.templatesButton, "templatesButton");
            this.templatesButton.Name = "templatesButton";
            this.templatesButton.OdlButtonGroup = OCL_UI.OdlButtonGroup.Secondary;
            this.templatesButton.UseVisualStyleBackColor = true;
            this.templatesButton.Click += new System.EventHandler(this.templatesButton_Click);
            // 
            // templatesPathTextBox
            // 
            resources.ApplyResources(this.templatesPathTextBox, "templatesPathTextBox");
            this.templatesPathTextBox.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(50)))), ((int)(((byte)(55)))), ((int)(((byte)(63)))));
            this.templatesPathTextBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.templatesPathTextBox.ForeColor = System.Drawing.Color.White;
            this.templatesPathTextBox.Name = "templatesPathTextBox";
            this.templatesPathTextBox.TextChanged += new System.EventHandler(this.templatesPathTextBox_TextChanged);
            // 
            // templatesPathBrowseButton
            // 
            resources.ApplyResources(this.templatesPathBrowseButton, "templatesPathBrowseButton");
            this.templatesPathBrowseButton.IsSelected = false;
            this.templatesPathBrowseButton.Name = "templatesPathBrowseButton";
            this.templatesPathBrowseButton.OdlButtonGroup = OCL_UI.OdlButtonGroup.Secondary;
            this.templatesPathBrowseButton.UseVisualStyleBackColor = true;
            this.templatesPathBrowseButton.Click += new System.EventHandler(this.templatesPathBrowseButton_Click);
            // 
            // clickActionLabel
            // 
            resources.ApplyResources(this.clickActionLabel, "clickActionLabel");
            this.clickActionLabel.BackColor = System.Drawing.Color.Transparent;
            this.clickActionLabel.ForeColor = System.Drawing.Color.White;
            this.clickActionLabel.Name = "clickActionLabel";
            // 
            // clickActionSelectRadioButton
            // 
            resources.ApplyResources(this.clickActionSelectRadioButton, "clickActionSelectRadioButton");
            this.clickActionSelectRadioButton.BackColor = System.Drawing.Color.Transparent;
            this.clickActionSelectRadioButton.ForeColor = System.Drawing.Color.White;
            this.clickActionSelectRadioButton.Name = "clickActionSelectRadioButton";
            this.clickActionSelectRadioButton.TabStop = true;
            this.clickActionSelectRadioButton.UseVisualStyleBackColor = true;
            this.clickActionSelectRadioButton.CheckedChanged += new System.EventHandler(this.clickActionRadioButton_CheckedChanged);
            // 
            // clickActionToolRadioButton
            // 
            resources.ApplyResources(this.clickActionToolRadioButton, "clickActionToolRadioButton");
            this.clickActionToolRadioButton.BackColor = System.Drawing.Color.Transparent;
            this.clickActionToolRadioButton.ForeColor = System.Drawing.Color.White;
            this.clickActionToolRadioButton.Name = "clickActionToolRadioButton";
            this.clickActionToolRadioButton.TabStop = true;
            this.clickActionToolRadioButton.UseVisualStyleBackColor = true;
            this.clickActionToolRadioButton.CheckedChanged += new System.EventHandler(this.clickActionRadioButton_CheckedChanged);
            // 
            // displayTintCheckBox
            // 
            resources.ApplyResources(this.displayTintCheckBox, "displayTintCheckBox");
            this.displayTintCheckBox.BackColor = System.Drawing.Color.Transparent;
            this.displayTintCheckBox.ForeColor = System.Drawing.Color.White;
            this.displayTintCheckBox.Name = "displayTintCheckBox";
            this.displayTintCheckBox.UseVisualStyleBackColor = true;
            this.displayTintCheckBox.CheckedChanged += new System.EventHandler(this.displayTintCheckBox_CheckedChanged);
            // 
            // colorDialog
            // 
            this.colorDialog.AnyColor = true;
            this.colorDialog.SolidColorOnly = true;
            // 
            // showAutoRedactionsCheckBox
            // 
            resources.ApplyResources(this.showAutoRedactionsCheckBox, "showAutoRedactionsCheckBox");
            this.showAutoRedactionsCheckBox.BackColor = System.Drawing.Color.Transparent;
            this.showAutoRedactionsCheckBox.ForeColor = System.Drawing.Color.White;
            this.showAutoRedactionsCheckBox.Name = "showAutoRedactionsCheckBox";
            this.showAutoRedactionsCheckBox.UseVisualStyleBackColor = true;
            // 
            // rectangleToolLabel
            // 
            resources.ApplyResources(this.rectangleToolLabel, "rectangleToolLabel");
            this.rectangleToolLabel.BackColor = System.Drawing.Color.Transparent;
            this.rectangleToolLabel.ForeColor = System.Drawing.Color.White;
            this.rectangleToolLabel.Name = "rectangleToolLabel";
            // 
            // rectangleColourButton
            // 
            this.rectangleColourButton.BackColor = System.Drawing.Color.Yellow;
            resources.ApplyResources(this.rectangleColourButton, "rectangleColourButton");
            this.rectangleColourButton.Name = "rectangleColourButton";
            this.rectangleColourButton.UseVisualStyleBackColor = false;
            this.rectangleColourButton.BackColorChanged += new System.EventHandler(this.rectangleColourButton_BackColorChanged);
            this.rectangleColourButton.Click += new System.EventHandler(this.rectangleColourButton_Click);
            // 
            // rectangleSamplePanel
            // 
            this.rectangleSamplePanel.BackColor = System.Drawing.Color.White;
            this.rectangleSamplePanel.Controls.Add(this.rectangleSampleButton);
            resources.ApplyResources(this.rectangleSamplePanel, "rectangleSamplePanel");
            this.rectangleSamplePanel.Name = "rectangleSamplePanel";
            // 
            // rectangleSampleButton
            // 
            this.rectangleSampleButton.BackColor = System.Drawing.Color.Yellow;
            this.rectangleSampleButton.FlatAppearance.BorderColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(this.rectangleSampleButton, "rectangleSampleButton");
            this.rectangleSampleButton.Name = "rectangleSampleButton";
            this.toolTip.SetToolTip(this.rectangleSampleButton, resources.GetString("rectangleSampleButton.ToolTip"));
            this.rectangleSampleButton.UseVisualStyleBackColor = false;
            this.rectangleSampleButton.MouseEnter += new System.EventHandler(this.rectangleSampleButton_MouseEnter);
            this.rectangleSampleButton.MouseLeave += new System.EventHandler(this.rectangleSampleButton_MouseLeave);
            // 
            // textToolGroupBox
            // 
            resources.ApplyResources(this.textToolGroupBox, "textToolGroupBox");
            this.textToolGroupBox.BackColor = System.Drawing.Color.Transparent;
            this.textToolGroupBox.Controls.Add(this.textSamplePictureBox);
            this.textToolGroupBox.Controls.Add(this.textDirectionButton);
            this.textToolGroupBox.Controls.Add(this.textSamplePanel);
            this.textToolGroupBox.Controls.Add(this.fontStyleComboBox);
            this.textToolGroupBox.Controls.Add(this.pointSizeComboBox);
            this.textToolGroupBox.Controls.Add(this.fontNameComboBox);
            this.textToolGroupBox.Controls.Add(this.textBackColourButton);
            this.textToolGroupBox.Controls.Add(this.textColourLabel);
            this.textToolGroupBox.Controls.Add(this.textBackColourLabel);
            this.textToolGroupBox.Controls.Add(this.textColourButton);
            this.textToolGroupBox.ForeColor = System.Drawing.Color.White;
            this.textToolGroupBox.Name = "textToolGroupBox";
            this.textToolGroupBox.TabStop = false;
            // 
            // textSamplePictureBox
            // 
            resources.ApplyResources(this.textSamplePictureBox, "textSamplePictureBox");
            this.textSamplePictureBox.Name = "textSamplePictureBox";
            this.textSamplePictureBox.TabStop = false;
            // 
            // textDirectionButton
            // 
            this.textDirectionButton.IsSelected = false;
            resources.ApplyResources(this.textDirectionButton, "textDirectionButton");
            this.textDirectionButton.Name = "textDirectionButton";
            this.textDirectionButton.OdlButtonGroup = OCL_UI.OdlButtonGroup.Secondary;
            this.toolTip.SetToolTip(this.textDirectionButton, resources.GetString("textDirectionButton.ToolTip"));
            this.textDirectionButton.UseVisualStyleBackColor = true;
            this.textDirectionButton.Click += new System.EventHandler(this.textDirectionButton_Click);
            // 
            // textSamplePanel
            // 
            this.textSamplePanel.BackColor = System.Drawing.Color.Blue;
            this.textSamplePanel.Controls.Add(this.textSampleTextBox);
            resources.ApplyResources(this.textSamplePanel, "textSamplePanel");
            this.textSamplePanel.Name = "textSamplePanel";
            // 
            // textSampleTextBox
            // 
            this.textSampleTextBox.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(50)))), ((int)(((byte)(55)))), ((int)(((byte)(63)))));
            this.textSampleTextBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
            resources.ApplyResources(this.textSampleTextBox, "textSampleTextBox");
            this.textSampleTextBox.ForeColor = System.Drawing.Color.White;
            this.textSampleTextBox.Name = "textSampleTextBox";
            this.textSampleTextBox.TabStop = false;
            // 
            // fontStyleComboBox
            // 
            resources.ApplyResources(this.fontStyleComboBox, "fontStyleComboBox");
            this.fontStyleComboBox.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(50)))), ((int)(((byte)(55)))), ((int)(((byte)(63)))));
            this.fontStyleComboBox.DrawBorder = true;
            this.fontStyleComboBox.DrawMode = System.Windows.Forms.DrawMode.Normal;
            this.fontStyleComboBox.DropDownHeight = 200;
            this.fontStyleComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.fontStyleComboBox.ForeColor = System.Drawing.Color.White;
            this.fontStyleComboBox.FormattingEnabled = true;
            this.fontStyleComboBox.IsDroppedDown = false;
            this.fontStyleComboBox.MaxDropDownItems = 8;
            this.fontStyleComboBox.Name = "fontStyleComboBox";
            this.fontStyleComboBox.SelectedIndex = -1;
            this.fontStyleComboBox.SelectedItem = null;
            this.fontStyleComboBox.Sorted = false;
            this.fontStyleComboBox.SelectedIndexChanged += new System.EventHandler(this.textControl_ValueChanged);
            // 
            // pointSizeComboBox
            // 
            resources.ApplyResources(this.pointSizeComboBox, "pointSizeComboBox");
            this.pointSizeComboBox.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(50)))), ((int)(((byte)(55)))), ((int)(((byte)(63)))));
            this.pointSizeComboBox.DrawBorder = true;
            this.pointSizeComboBox.DrawMode = System.Windows.Forms.DrawMode.Normal;
            this.pointSizeComboBox.DropDownHeight = 200;
            this.pointSizeComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.pointSizeComboBox.ForeColor = System.Drawing.Color.White;
            this.pointSizeComboBox.FormattingEnabled = true;
            this.pointSizeComboBox.IsDroppedDown = false;
            this.pointSizeComboBox.MaxDropDownItems = 8;
            this.pointSizeComboBox.Name = "pointSizeComboBox";
            this.pointSizeComboBox.SelectedIndex = -1;
            this.pointSizeComboBox.SelectedItem = null;
            this.pointSizeComboBox.Sorted = false;
            this.pointSizeComboBox.TextChanged += new System.EventHandler(this.textControl_ValueChanged);
            // 
            // fontNameComboBox
            // 
            resources.ApplyResources(this.fontNameComboBox, "fontNameComboBox");
            this.fontNameComboBox.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(50)))), ((int)(((byte)(55)))), ((int)(((byte)(63)))));
            this.fontNameComboBox.DisplayMember = "Name";
            this.fontNameComboBox.DrawBorder = true;
            this.fontNameComboBox.DrawMode = System.Windows.Forms.DrawMode.Normal;
            this.fontNameComboBox.DropDownHeight = 200;
            this.fontNameComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.fontNameComboBox.ForeColor = System.Drawing.Color.Black;
            this.fontNameComboBox.FormattingEnabled = true;
            this.fontNameComboBox.IsDroppedDown = false;
            this.fontNameComboBox.MaxDropDownItems = 8;
            this.fontNameComboBox.Name = "fontNameComboBox";
            this.fontNameComboBox.SelectedIndex = -1;
            this.fontNameComboBox.SelectedItem = null;
            this.fontNameComboBox.Sorted = false;
            this.fontNameComboBox.SelectedIndexChanged += new System.EventHandler(this.textControl_ValueChanged);
            // 
            // textBackColourButton
            // 
            this.textBackColourButton.BackColor = System.Drawing.Color.Blue;
            resources.ApplyResources(this.textBackColourButton, "textBackColourButton");
            this.textBackColourButton.Name = "textBackColourButton";
            this.textBackColourButton.UseVisualStyleBackColor = false;
            this.textBackColourButton.BackColorChanged += new System.EventHandler(this.textControl_ValueChanged);
            this.textBackColourButton.Click += new System.EventHandler(this.textBackColourButton_Click);
            // 
            // textColourLabel
            // 
            resources.ApplyResources(this.textColourLabel, "textColourLabel");
            this.textColourLabel.BackColor = System.Drawing.Color.Transparent;
            this.textColourLabel.ForeColor = System.Drawing.Color.White;
            this.textColourLabel.Name = "textColourLabel";
            // 
            // textBackColourLabel
            // 
            resources.ApplyResources(this.textBackColourLabel, "textBackColourLabel");
            this.textBackColourLabel.BackColor = System.Drawing.Color.Transparent;
            this.textBackColourLabel.ForeColor = System.Drawing.Color.White;
            this.textBackColourLabel.Name = "textBackColourLabel";
            // 
            // textColourButton
            // 
            this.textColourButton.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(this.textColourButton, "textColourButton");
            this.textColourButton.Name = "textColourButton";
            this.textColourButton.UseVisualStyleBackColor = false;
            this.textColourButton.BackColorChanged += new System.EventHandler(this.textControl_ValueChanged);
            this.textColourButton.Click += new System.EventHandler(this.textColourButton_Click);
            // 
            // errorProvider
            // 
            this.errorProvider.ContainerControl = this;
            // 
            // labelTitle
            // 
            resources.ApplyResources(this.labelTitle, "labelTitle");
            this.labelTitle.BackColor = System.Drawing.Color.Transparent;
            this.labelTitle.ForeColor = System.Drawing.Color.White;
            this.labelTitle.Name = "labelTitle";
            // 
            // SettingsRedactions
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.rectangleSamplePanel);
            this.Controls.Add(this.labelTitle);
            this.Controls.Add(this.textToolGroupBox);
            this.Controls.Add(this.rectangleColourButton);
            this.Controls.Add(this.rectangleToolLabel);
            this.Controls.Add(this.showAutoRedactionsCheckBox);
            this.Controls.Add(this.displayTintCheckBox);
            this.Controls.Add(this.clickActionToolRadioButton);
            this.Controls.Add(this.clickActionSelectRadioButton);
            this.Controls.Add(this.clickActionLabel);
            this.Controls.Add(this.templatesPathBrowseButton);
            this.Controls.Add(this.templatesPathTextBox);
            this.Controls.Add(this.templatesButton);
            this.Controls.Add(this.displayTintButton);
            this.Name = "SettingsRedactions";
            this.Load += new System.EventHandler(this.SettingsRedactions_Load);
            this.rectangleSamplePanel.ResumeLayout(false);
            this.textToolGroupBox.ResumeLayout(false);
            this.textToolGroupBox.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.textSamplePictureBox)).EndInit();
            this.textSamplePanel.ResumeLayout(false);
            this.textSamplePanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Button displayTintButton;
        private OCL_UI.OdlButton templatesButton;
        private OCL_UI.OdlTextBoxSimple templatesPathTextBox;
        private OCL_UI.OdlButton templatesPathBrowseButton;
        private OCL_UI.OdlLabel clickActionLabel;
        private OCL_UI.OdlRadioButton clickActionSelectRadioButton;
        private OCL_UI.OdlRadioButton clickActionToolRadioButton;
        private OCL_UI.OdlCheckBox displayTintCheckBox;
        private System.Windows.Forms.ColorDialog colorDialog;
        private System.Windows.Forms.FolderBrowserDialog folderBrowserDialog;
        private OCL_UI.OdlCheckBox showAutoRedactionsCheckBox;
        private OCL_UI.OdlLabel rectangleToolLabel;
        private System.Windows.Forms.Button rectangleColourButton;
        private System.Windows.Forms.Panel rectangleSamplePanel;
        private System.Windows.Forms.Button rectangleSampleButton;
        private OCL_UI.OdlGroupBox textToolGroupBox;
        private System.Windows.Forms.Button textColourButton;
        private OCL_UI.OdlLabel textColourLabel;
        private OCL_UI.OdlLabel textBackColourLabel;
        private System.Windows.Forms.Button textBackColourButton;
        private OCL_UI.OdlComboBoxSimple fontStyleComboBox;
        private OCL_UI.OdlComboBoxSimple pointSizeComboBox;
        private OCL_UI.OdlComboBoxSimple fontNameComboBox;
        private OCL_UI.OdlButton textDirectionButton;
        private System.Windows.Forms.PictureBox textSamplePictureBox;
        private System.Windows.Forms.Panel textSamplePanel;
        private OCL_UI.OdlTextBoxSimple textSampleTextBox;
        private System.Windows.Forms.ErrorProvider errorProvider;
        private System.Windows.Forms.ToolTip toolTip;
        private OCL_UI.OdlLabel labelTitle;
    }
}
