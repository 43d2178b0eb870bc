namespace RapidRedactSharedUI
{
    partial class SettingsExemptionCodes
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

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SettingsExemptionCodes));
            this.colourButton = new System.Windows.Forms.Button();
            this.colorDialog = new System.Windows.Forms.ColorDialog();
            this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.sampleOuterPanel = new System.Windows.Forms.Panel();
            this.sampleInnerPanel = new System.Windows.Forms.Panel();
            this.saveFileDialog = new System.Windows.Forms.SaveFileDialog();
            this.labelTitle = new OCL_UI.OdlLabel();
            this.groupsGroupBox = new OCL_UI.OdlGroupBox();
            this.exCodesGroupPanel = new System.Windows.Forms.Panel();
            this.addGroupButton = new OCL_UI.OdlButton();
            this.exportGroupButton = new OCL_UI.OdlButton();
            this.deleteGroupButton = new OCL_UI.OdlButton();
            this.editGroupButton = new OCL_UI.OdlButton();
            this.upGroupButton = new OCL_UI.OdlButton();
            this.exCodeGroupsCheckedListBox = new System.Windows.Forms.CheckedListBox();
            this.dnGroupButton = new OCL_UI.OdlButton();
            this.appearanceLabel = new OCL_UI.OdlLabel();
            this.sampleLabel = new OCL_UI.OdlLabel();
            this.fontStyleComboBox = new OCL_UI.OdlComboBoxSimple();
            this.pointSizeComboBox = new OCL_UI.OdlComboBoxSimple();
            this.fontNameComboBox = new OCL_UI.OdlComboBoxSimple();
            this.showExCodesCheckBox = new OCL_UI.OdlCheckBox();
            this.fixedExCodeButton = new OCL_UI.OdlButton();
            this.fixedExCodeRadioButton = new OCL_UI.OdlRadioButton();
            this.lastUsedRadioButton = new OCL_UI.OdlRadioButton();
            this.dialogRadioButton = new OCL_UI.OdlRadioButton();
            this.menuRadioButton = new OCL_UI.OdlRadioButton();
            this.autoAddCheckBox = new OCL_UI.OdlCheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            this.sampleOuterPanel.SuspendLayout();
            this.sampleInnerPanel.SuspendLayout();
            this.groupsGroupBox.SuspendLayout();
            this.exCodesGroupPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // colourButton
            // 
            resources.ApplyResources(this.colourButton, "colourButton");
            this.colourButton.BackColor = System.Drawing.Color.FromArgb(255, 128, 0);
            this.colourButton.Name = "colourButton";
            this.colourButton.UseVisualStyleBackColor = false;
            this.colourButton.BackColorChanged += new System.EventHandler(this.control_ValueChanged);
            this.colourButton.Click += new System.EventHandler(this.colourButton_Click);
            // 
            // colorDialog
            // 
            this.colorDialog.AnyColor = true;
            this.colorDialog.SolidColorOnly = true;
            // 
            // errorProvider
            // 
            this.errorProvider.ContainerControl = this;
            // 
            // sampleOuterPanel
            // 
            resources.ApplyResources(this.sampleOuterPanel, "sampleOuterPanel");
            this.sampleOuterPanel.BackColor = System.Drawing.Color.White;
            this.sampleOuterPanel.Controls.Add(this.sampleInnerPanel);
            this.sampleOuterPanel.Name = "sampleOuterPanel";
            // 
            // sampleInnerPanel
            // 
            resources.ApplyResources(this.sampleInnerPanel, "sampleInnerPanel");
            this.sampleInnerPanel.BackColor = System.Drawing.Color.FromArgb(255, 128, 0);
            this.sampleInnerPanel.Controls.Add(this.sampleLabel);
            this.sampleInnerPanel.Name = "sampleInnerPanel";
            // 
            // saveFileDialog
            // 
            this.saveFileDialog.DefaultExt = "ini";
            resources.ApplyResources(this.saveFileDialog, "saveFileDialog");
            this.saveFileDialog.RestoreDirectory = true;
            // 
            // labelTitle
            // 
            resources.ApplyResources(this.labelTitle, "labelTitle");
            this.labelTitle.BackColor = System.Drawing.Color.Transparent;
            this.labelTitle.ForeColor = System.Drawing.Color.White;
            this.labelTitle.Name = "labelTitle";
            // 
            // groupsGroupBox
            // 
            resources.ApplyResources(this.groupsGroupBox, "groupsGroupBox");
            this.groupsGroupBox.BackColor = System.Drawing.Color.Transparent;
            this.groupsGroupBox.Controls.Add(this.exCodesGroupPanel);
            this.groupsGroupBox.ForeColor = System.Drawing.Color.White;
            this.groupsGroupBox.Name = "groupsGroupBox";
            this.groupsGroupBox.TabStop = false;
            // 
            // exCodesGroupPanel
            // 
            resources.ApplyResources(this.exCodesGroupPanel, "exCodesGroupPanel");
            this.exCodesGroupPanel.Controls.Add(this.addGroupButton);
            this.exCodesGroupPanel.Controls.Add(this.exportGroupButton);
            this.exCodesGroupPanel.Controls.Add(this.deleteGroupButton);
            this.exCodesGroupPanel.Controls.Add(this.editGroupButton);
            this.exCodesGroupPanel.Controls.Add(this.upGroupButton);
            this.exCodesGroupPanel.Controls.Add(this.exCodeGroupsCheckedListBox);
            this.exCodesGroupPanel.Controls.Add(this.dnGroupButton);
            this.exCodesGroupPanel.Name = "exCodesGroupPanel";
            // 
            // addGroupButton
            // 
            resources.ApplyResources(this.addGroupButton, "addGroupButton");
            this.addGroupButton.IsSelected = false;
            this.addGroupButton.Name = "addGroupButton";
            this.addGroupButton.OdlButtonGroup = OCL_UI.OdlButtonGroup.Secondary;
            this.addGroupButton.UseVisualStyleBackColor = true;
            this.addGroupButton.Click += new System.EventHandler(this.addGroupButton_Click);
            // 
            // exportGroupButton
            // 
            resources.ApplyResources(this.exportGroupButton, "exportGroupButton");
            this.exportGroupButton.IsSelected = false;
            this.exportGroupButton.Name = "exportGroupButton";
            this.exportGroupButton.OdlButtonGroup = OCL_UI.OdlButtonGroup.Secondary;
            this.exportGroupButton.UseVisualStyleBackColor = true;
            this.exportGroupButton.Click += new System.EventHandler(this.exportGroupButton_Click);
            // 
            // deleteGroupButton
            // 
            resources.ApplyResources(this.deleteGroupButton, "deleteGroupButton");
            this.deleteGroupButton.IsSelected = false;
            this.deleteGroupButton.Name = "deleteGroupButton";
            this.deleteGroupButton.OdlButtonGroup = OCL_UI.OdlButtonGroup.Secondary;
            this.deleteGroupButton.UseVisualStyleBackColor = true;
            this.deleteGroupButton.Click += new System.EventHandler(this.DeleteGroupButton_Click);
            // 
            // editGroupButton
            // 
            resources.ApplyResources(this.editGroupButton, "editGroupButton");
            this.editGroupButton.IsSelected = false;
            this.editGroupButton.Name = "editGroupButton";
            this.editGroupButton.OdlButtonGroup = OCL_UI.OdlButtonGroup.Secondary;
            this.editGroupButton.UseVisualStyleBackColor = true;
            this.editGroupButton.Click += new System.EventHandler(this.editGroupButton_Click);
            // 
            // upGroupButton
            // 
            resources.ApplyResources(this.upGroupButton, "upGroupButton");
            this.upGroupButton.IsSelected = false;
            this.upGroupButton.Name = "upGroupButton";
            this.upGroupButton.OdlButtonGroup = OCL_UI.OdlButtonGroup.Primary;
            this.upGroupButton.UseVisualStyleBackColor = true;
            this.upGroupButton.Click += new System.EventHandler(this.upGroupButton_Click);
            // 
            // exCodeGroupsCheckedListBox
            // 
            resources.ApplyResources(this.exCodeGroupsCheckedListBox, "exCodeGroupsCheckedListBox");
            this.exCodeGroupsCheckedListBox.FormattingEnabled = true;
            this.exCodeGroupsCheckedListBox.Name = "exCodeGroupsCheckedListBox";
            this.exCodeGroupsCheckedListBox.ThreeDCheckBoxes = true;
            this.exCodeGroupsCheckedListBox.SelectedIndexChanged += new System.EventHandler(this.exCodeGroupsCheckedListBox_SelectedIndexChanged);
            this.exCodeGroupsCheckedListBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.exCodeGroupsCheckedListBox_KeyDown);
            // 
            // dnGroupButton
            // 
            resources.ApplyResources(this.dnGroupButton, "dnGroupButton");
            this.dnGroupButton.IsSelected = false;
            this.dnGroupButton.Name = "dnGroupButton";
            this.dnGroupButton.OdlButtonGroup = OCL_UI.OdlButtonGroup.Primary;
            this.dnGroupButton.UseVisualStyleBackColor = true;
            this.dnGroupButton.Click += new System.EventHandler(this.dnGroupButton_Click);
            // 
            // appearanceLabel
            // 
            resources.ApplyResources(this.appearanceLabel, "appearanceLabel");
            this.appearanceLabel.BackColor = System.Drawing.Color.Transparent;
            this.appearanceLabel.ForeColor = System.Drawing.Color.White;
            this.appearanceLabel.Name = "appearanceLabel";
            // 
            // sampleLabel
            // 
            resources.ApplyResources(this.sampleLabel, "sampleLabel");
            this.sampleLabel.BackColor = System.Drawing.Color.Transparent;
            this.sampleLabel.ForeColor = System.Drawing.Color.White;
            this.sampleLabel.Name = "sampleLabel";
            // 
            // fontStyleComboBox
            // 
            resources.ApplyResources(this.fontStyleComboBox, "fontStyleComboBox");
            this.fontStyleComboBox.BackColor = System.Drawing.Color.FromArgb(50, 55, 63);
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
            this.fontStyleComboBox.SelectedIndexChanged += new System.EventHandler(this.control_ValueChanged);
            // 
            // pointSizeComboBox
            // 
            resources.ApplyResources(this.pointSizeComboBox, "pointSizeComboBox");
            this.pointSizeComboBox.BackColor = System.Drawing.Color.FromArgb(50, 55, 63);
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
            this.pointSizeComboBox.TextChanged += new System.EventHandler(this.control_ValueChanged);
            // 
            // fontNameComboBox
            // 
            resources.ApplyResources(this.fontNameComboBox, "fontNameComboBox");
            this.fontNameComboBox.BackColor = System.Drawing.Color.FromArgb(50, 55, 63);
            this.fontNameComboBox.DisplayMember = "Name";
            this.fontNameComboBox.DrawBorder = true;
            this.fontNameComboBox.DrawMode = System.Windows.Forms.DrawMode.Normal;
            this.fontNameComboBox.DropDownHeight = 200;
            this.fontNameComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.fontNameComboBox.ForeColor = System.Drawing.Color.White;
            this.fontNameComboBox.FormattingEnabled = true;
            this.fontNameComboBox.IsDroppedDown = false;
            this.fontNameComboBox.MaxDropDownItems = 8;
            this.fontNameComboBox.Name = "fontNameComboBox";
            this.fontNameComboBox.SelectedIndex = -1;
            this.fontNameComboBox.SelectedItem = null;
            this.fontNameComboBox.Sorted = false;
            this.fontNameComboBox.SelectedIndexChanged += new System.EventHandler(this.control_ValueChanged);
            // 
            // showExCodesCheckBox
            // 
            resources.ApplyResources(this.showExCodesCheckBox, "showExCodesCheckBox");
            this.showExCodesCheckBox.BackColor = System.Drawing.Color.Transparent;
            this.showExCodesCheckBox.ForeColor = System.Drawing.Color.White;
            this.showExCodesCheckBox.Name = "showExCodesCheckBox";
            this.showExCodesCheckBox.UseVisualStyleBackColor = true;
            // 
            // fixedExCodeButton
            // 
            resources.ApplyResources(this.fixedExCodeButton, "fixedExCodeButton");
            this.fixedExCodeButton.IsSelected = false;
            this.fixedExCodeButton.Name = "fixedExCodeButton";
            this.fixedExCodeButton.OdlButtonGroup = OCL_UI.OdlButtonGroup.Secondary;
            this.fixedExCodeButton.UseVisualStyleBackColor = true;
            this.fixedExCodeButton.Click += new System.EventHandler(this.fixedExCodeButton_Click);
            // 
            // fixedExCodeRadioButton
            // 
            resources.ApplyResources(this.fixedExCodeRadioButton, "fixedExCodeRadioButton");
            this.fixedExCodeRadioButton.BackColor = System.Drawing.Color.Transparent;
            this.fixedExCodeRadioButton.ForeColor = System.Drawing.Color.White;
            this.fixedExCodeRadioButton.Name = "fixedExCodeRadioButton";
            this.fixedExCodeRadioButton.TabStop = true;
            this.fixedExCodeRadioButton.UseVisualStyleBackColor = true;
            this.fixedExCodeRadioButton.CheckedChanged += new System.EventHandler(this.autoAddRadioButton_CheckedChanged);
            // 
            // lastUsedRadioButton
            // 
            resources.ApplyResources(this.lastUsedRadioButton, "lastUsedRadioButton");
            this.lastUsedRadioButton.BackColor = System.Drawing.Color.Transparent;
            this.lastUsedRadioButton.ForeColor = System.Drawing.Color.White;
            this.lastUsedRadioButton.Name = "lastUsedRadioButton";
            this.lastUsedRadioButton.TabStop = true;
            this.lastUsedRadioButton.UseVisualStyleBackColor = true;
            this.lastUsedRadioButton.CheckedChanged += new System.EventHandler(this.autoAddRadioButton_CheckedChanged);
            // 
            // dialogRadioButton
            // 
            resources.ApplyResources(this.dialogRadioButton, "dialogRadioButton");
            this.dialogRadioButton.BackColor = System.Drawing.Color.Transparent;
            this.dialogRadioButton.ForeColor = System.Drawing.Color.White;
            this.dialogRadioButton.Name = "dialogRadioButton";
            this.dialogRadioButton.TabStop = true;
            this.dialogRadioButton.UseVisualStyleBackColor = true;
            this.dialogRadioButton.CheckedChanged += new System.EventHandler(this.autoAddRadioButton_CheckedChanged);
            // 
            // menuRadioButton
            // 
            resources.ApplyResources(this.menuRadioButton, "menuRadioButton");
            this.menuRadioButton.BackColor = System.Drawing.Color.Transparent;
            this.menuRadioButton.ForeColor = System.Drawing.Color.White;
            this.menuRadioButton.Name = "menuRadioButton";
            this.menuRadioButton.TabStop = true;
            this.menuRadioButton.UseVisualStyleBackColor = true;
            this.menuRadioButton.CheckedChanged += new System.EventHandler(this.autoAddRadioButton_CheckedChanged);
            // 
            // autoAddCheckBox
            // 
            resources.ApplyResources(this.autoAddCheckBox, "autoAddCheckBox");
            this.autoAddCheckBox.BackColor = System.Drawing.Color.Transparent;
            this.autoAddCheckBox.ForeColor = System.Drawing.Color.White;
            this.autoAddCheckBox.Name = "autoAddCheckBox";
            this.autoAddCheckBox.UseVisualStyleBackColor = true;
            this.autoAddCheckBox.CheckedChanged += new System.EventHandler(this.autoAddCheckBox_CheckedChanged);
            // 
            // SettingsExemptionCodes
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.labelTitle);
            this.Controls.Add(this.groupsGroupBox);
            this.Controls.Add(this.appearanceLabel);
            this.Controls.Add(this.sampleOuterPanel);
            this.Controls.Add(this.fontStyleComboBox);
            this.Controls.Add(this.pointSizeComboBox);
            this.Controls.Add(this.fontNameComboBox);
            this.Controls.Add(this.showExCodesCheckBox);
            this.Controls.Add(this.colourButton);
            this.Controls.Add(this.fixedExCodeButton);
            this.Controls.Add(this.fixedExCodeRadioButton);
            this.Controls.Add(this.lastUsedRadioButton);
            this.Controls.Add(this.dialogRadioButton);
            this.Controls.Add(this.menuRadioButton);
            this.Controls.Add(this.autoAddCheckBox);
            this.Name = "SettingsExemptionCodes";
            this.Load += new System.EventHandler(this.SettingsExemptionCodes_Load);
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            this.sampleOuterPanel.ResumeLayout(false);
            this.sampleInnerPanel.ResumeLayout(false);
            this.sampleInnerPanel.PerformLayout();
            this.groupsGroupBox.ResumeLayout(false);
            this.exCodesGroupPanel.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private OCL_UI.OdlCheckBox autoAddCheckBox;
        private OCL_UI.OdlRadioButton menuRadioButton;
        private OCL_UI.OdlRadioButton dialogRadioButton;
        private OCL_UI.OdlRadioButton lastUsedRadioButton;
        private OCL_UI.OdlRadioButton fixedExCodeRadioButton;
        private OCL_UI.OdlButton fixedExCodeButton;
        private System.Windows.Forms.Button colourButton;
        private System.Windows.Forms.ColorDialog colorDialog;
        private System.Windows.Forms.CheckedListBox exCodeGroupsCheckedListBox;
        private OCL_UI.OdlButton upGroupButton;
        private OCL_UI.OdlButton dnGroupButton;
        private System.Windows.Forms.Panel exCodesGroupPanel;
        private OCL_UI.OdlCheckBox showExCodesCheckBox;
        private OCL_UI.OdlComboBoxSimple fontNameComboBox;
        private OCL_UI.OdlComboBoxSimple pointSizeComboBox;
        private OCL_UI.OdlComboBoxSimple fontStyleComboBox;
        private System.Windows.Forms.ErrorProvider errorProvider;
        private System.Windows.Forms.Panel sampleOuterPanel;
        private System.Windows.Forms.Panel sampleInnerPanel;
        private OCL_UI.OdlLabel sampleLabel;
        private OCL_UI.OdlButton exportGroupButton;
        private OCL_UI.OdlButton deleteGroupButton;
        private OCL_UI.OdlButton editGroupButton;
        private OCL_UI.OdlButton addGroupButton;
        private System.Windows.Forms.SaveFileDialog saveFileDialog;
        private OCL_UI.OdlLabel appearanceLabel;
        private OCL_UI.OdlGroupBox groupsGroupBox;
        private OCL_UI.OdlLabel labelTitle;
    }
}
