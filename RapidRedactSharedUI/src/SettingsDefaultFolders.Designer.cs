using System;

namespace RapidRedactSharedUI
{
    partial class SettingsDefaultFolders
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

		#region Component Designer generated code

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose( bool disposing )
        {
            if ( disposing && ( components != null ) )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SettingsDefaultFolders));
			this.folderBrowserDialog = new System.Windows.Forms.FolderBrowserDialog();
			this.labelTitle = new OCL_UI.OdlLabel();
			this.createAuditCopiesCheckBox = new OCL_UI.OdlCheckBox();
			this.createReportsCheckBox = new OCL_UI.OdlCheckBox();
			this.enableDefaultFoldersheckBox = new OCL_UI.OdlCheckBox();
			this.reportGroupBox = new OCL_UI.OdlGroupBox();
			this.reportTypeLabel = new OCL_UI.OdlLabel();
			this.reportFormatComboBox = new OCL_UI.OdlComboBoxSimple();
			this.reportTypeComboBox = new OCL_UI.OdlComboBoxSimple();
			this.reportFolderPathBrowseButton = new OCL_UI.OdlButton();
			this.reportFolderPathLabel = new OCL_UI.OdlLabel();
			this.reportFolderPathTextBox = new OCL_UI.OdlTextBoxSimple();
			this.createWorkingCopiesCheckBox = new OCL_UI.OdlCheckBox();
			this.auditCopyGroupBox = new OCL_UI.OdlGroupBox();
			this.auditCopyFileTypeLabel = new OCL_UI.OdlLabel();
			this.auditCopyFileTypeComboBox = new OCL_UI.OdlComboBoxSimple();
			this.auditCopyFolderPathBrowseButton = new OCL_UI.OdlButton();
			this.auditCopyFolderPathLabel = new OCL_UI.OdlLabel();
			this.auditCopyFolderPathTextBox = new OCL_UI.OdlTextBoxSimple();
			this.redactedOutputGroupBox = new OCL_UI.OdlGroupBox();
			this.outputProfileComboBox = new OCL_UI.OdlComboBoxSimple();
			this.skipFinalizationCheckBox = new OCL_UI.OdlCheckBox();
			this.redactedOutputFileTypeLabel = new OCL_UI.OdlLabel();
			this.redactedOutputFileTypeComboBox = new OCL_UI.OdlComboBoxSimple();
			this.redactedOutputFolderPathLabel = new OCL_UI.OdlLabel();
			this.redactedOutputFolderPathBrowseButton = new OCL_UI.OdlButton();
			this.redactedOutputFolderPathTextBox = new OCL_UI.OdlTextBoxSimple();
			this.inputFilesGroupBox = new OCL_UI.OdlGroupBox();
			this.deleteInputFilesCheckBox = new OCL_UI.OdlCheckBox();
			this.inputFolderPathBrowseButton = new OCL_UI.OdlButton();
			this.inputFolderPathTextBox = new OCL_UI.OdlTextBoxSimple();
			this.inputFolderPathLabel = new OCL_UI.OdlLabel();
			this.workingCopyGroupBox = new OCL_UI.OdlGroupBox();
			this.workingCopyFolderPathBrowseButton = new OCL_UI.OdlButton();
			this.workingCopyFolderPathLabel = new OCL_UI.OdlLabel();
			this.workingCopyFolderPathTextBox = new OCL_UI.OdlTextBoxSimple();
			this.reportGroupBox.SuspendLayout();
			this.auditCopyGroupBox.SuspendLayout();
			this.redactedOutputGroupBox.SuspendLayout();
			this.inputFilesGroupBox.SuspendLayout();
			this.workingCopyGroupBox.SuspendLayout();
			this.SuspendLayout();
			// 
			// labelTitle
			// 
			resources.ApplyResources(this.labelTitle, "labelTitle");
			this.labelTitle.BackColor = System.Drawing.Color.Transparent;
			this.labelTitle.ForeColor = System.Drawing.Color.White;
			this.labelTitle.Name = "labelTitle";
			// 
			// createAuditCopiesCheckBox
			// 
			resources.ApplyResources(this.createAuditCopiesCheckBox, "createAuditCopiesCheckBox");
			this.createAuditCopiesCheckBox.BackColor = System.Drawing.Color.Transparent;
			this.createAuditCopiesCheckBox.ForeColor = System.Drawing.Color.White;
			this.createAuditCopiesCheckBox.Name = "createAuditCopiesCheckBox";
			this.createAuditCopiesCheckBox.UseVisualStyleBackColor = true;
			this.createAuditCopiesCheckBox.CheckedChanged += new System.EventHandler(this.createAuditCopiesCheckBox_CheckedChanged);
			// 
			// createReportsCheckBox
			// 
			resources.ApplyResources(this.createReportsCheckBox, "createReportsCheckBox");
			this.createReportsCheckBox.BackColor = System.Drawing.Color.Transparent;
			this.createReportsCheckBox.ForeColor = System.Drawing.Color.White;
			this.createReportsCheckBox.Name = "createReportsCheckBox";
			this.createReportsCheckBox.UseVisualStyleBackColor = true;
			this.createReportsCheckBox.CheckedChanged += new System.EventHandler(this.createReportsCheckBox_CheckedChanged);
			// 
			// enableDefaultFoldersheckBox
			// 
			resources.ApplyResources(this.enableDefaultFoldersheckBox, "enableDefaultFoldersheckBox");
			this.enableDefaultFoldersheckBox.BackColor = System.Drawing.Color.Transparent;
			this.enableDefaultFoldersheckBox.ForeColor = System.Drawing.Color.White;
			this.enableDefaultFoldersheckBox.Name = "enableDefaultFoldersheckBox";
			this.enableDefaultFoldersheckBox.UseVisualStyleBackColor = true;
			// 
			// reportGroupBox
			// 
			resources.ApplyResources(this.reportGroupBox, "reportGroupBox");
			this.reportGroupBox.BackColor = System.Drawing.Color.Transparent;
			this.reportGroupBox.Controls.Add(this.reportTypeLabel);
			this.reportGroupBox.Controls.Add(this.reportFormatComboBox);
			this.reportGroupBox.Controls.Add(this.reportTypeComboBox);
			this.reportGroupBox.Controls.Add(this.reportFolderPathBrowseButton);
			this.reportGroupBox.Controls.Add(this.reportFolderPathLabel);
			this.reportGroupBox.Controls.Add(this.reportFolderPathTextBox);
			this.reportGroupBox.ForeColor = System.Drawing.Color.White;
			this.reportGroupBox.Name = "reportGroupBox";
			this.reportGroupBox.TabStop = false;
			// 
			// reportTypeLabel
			// 
			resources.ApplyResources(this.reportTypeLabel, "reportTypeLabel");
			this.reportTypeLabel.BackColor = System.Drawing.Color.Transparent;
			this.reportTypeLabel.ForeColor = System.Drawing.Color.White;
			this.reportTypeLabel.Name = "reportTypeLabel";
			// 
			// reportFormatComboBox
			// 
			resources.ApplyResources(this.reportFormatComboBox, "reportFormatComboBox");
			this.reportFormatComboBox.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(50)))), ((int)(((byte)(55)))), ((int)(((byte)(63)))));
			this.reportFormatComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.reportFormatComboBox.ForeColor = System.Drawing.Color.White;
			this.reportFormatComboBox.FormattingEnabled = true;
			this.reportFormatComboBox.Name = "reportFormatComboBox";
			this.reportFormatComboBox.SelectedIndexChanged += new System.EventHandler(this.reportFormatComboBox_SelectedIndexChanged);
			// 
			// reportTypeComboBox
			// 
			resources.ApplyResources(this.reportTypeComboBox, "reportTypeComboBox");
			this.reportTypeComboBox.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(50)))), ((int)(((byte)(55)))), ((int)(((byte)(63)))));
			this.reportTypeComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.reportTypeComboBox.ForeColor = System.Drawing.Color.White;
			this.reportTypeComboBox.FormattingEnabled = true;
			this.reportTypeComboBox.Name = "reportTypeComboBox";
			this.reportTypeComboBox.SelectedIndexChanged += new System.EventHandler(this.reportTypeComboBox_SelectedIndexChanged);
			// 
			// reportFolderPathBrowseButton
			// 
			resources.ApplyResources(this.reportFolderPathBrowseButton, "reportFolderPathBrowseButton");
			this.reportFolderPathBrowseButton.IsSelected = false;
			this.reportFolderPathBrowseButton.Name = "reportFolderPathBrowseButton";
			this.reportFolderPathBrowseButton.OdlButtonGroup = OCL_UI.OdlButtonGroup.Groupless;
			this.reportFolderPathBrowseButton.UseVisualStyleBackColor = true;
			this.reportFolderPathBrowseButton.Click += new System.EventHandler(this.reportFolderPathBrowseButton_Click);
			// 
			// reportFolderPathLabel
			// 
			resources.ApplyResources(this.reportFolderPathLabel, "reportFolderPathLabel");
			this.reportFolderPathLabel.BackColor = System.Drawing.Color.Transparent;
			this.reportFolderPathLabel.ForeColor = System.Drawing.Color.White;
			this.reportFolderPathLabel.Name = "reportFolderPathLabel";
			// 
			// reportFolderPathTextBox
			// 
			resources.ApplyResources(this.reportFolderPathTextBox, "reportFolderPathTextBox");
			this.reportFolderPathTextBox.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(50)))), ((int)(((byte)(55)))), ((int)(((byte)(63)))));
			this.reportFolderPathTextBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.reportFolderPathTextBox.ForeColor = System.Drawing.Color.White;
			this.reportFolderPathTextBox.Name = "reportFolderPathTextBox";
			this.reportFolderPathTextBox.TextChanged += new System.EventHandler(this.TextBox_TextChanged);
			// 
			// createWorkingCopiesCheckBox
			// 
			resources.ApplyResources(this.createWorkingCopiesCheckBox, "createWorkingCopiesCheckBox");
			this.createWorkingCopiesCheckBox.BackColor = System.Drawing.Color.Transparent;
			this.createWorkingCopiesCheckBox.ForeColor = System.Drawing.Color.White;
			this.createWorkingCopiesCheckBox.Name = "createWorkingCopiesCheckBox";
			this.createWorkingCopiesCheckBox.UseVisualStyleBackColor = true;
			this.createWorkingCopiesCheckBox.CheckedChanged += new System.EventHandler(this.createWorkingCopiesCheckBox_CheckedChanged);
			// 
			// auditCopyGroupBox
			// 
			resources.ApplyResources(this.auditCopyGroupBox, "auditCopyGroupBox");
			this.auditCopyGroupBox.BackColor = System.Drawing.Color.Transparent;
			this.auditCopyGroupBox.Controls.Add(this.auditCopyFileTypeLabel);
			this.auditCopyGroupBox.Controls.Add(this.auditCopyFileTypeComboBox);
			this.auditCopyGroupBox.Controls.Add(this.auditCopyFolderPathBrowseButton);
			this.auditCopyGroupBox.Controls.Add(this.auditCopyFolderPathLabel);
			this.auditCopyGroupBox.Controls.Add(this.auditCopyFolderPathTextBox);
			this.auditCopyGroupBox.ForeColor = System.Drawing.Color.White;
			this.auditCopyGroupBox.Name = "auditCopyGroupBox";
			this.auditCopyGroupBox.TabStop = false;
			// 
			// auditCopyFileTypeLabel
			// 
			resources.ApplyResources(this.auditCopyFileTypeLabel, "auditCopyFileTypeLabel");
			this.auditCopyFileTypeLabel.BackColor = System.Drawing.Color.Transparent;
			this.auditCopyFileTypeLabel.ForeColor = System.Drawing.Color.White;
			this.auditCopyFileTypeLabel.Name = "auditCopyFileTypeLabel";
			// 
			// auditCopyFileTypeComboBox
			// 
			this.auditCopyFileTypeComboBox.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(50)))), ((int)(((byte)(55)))), ((int)(((byte)(63)))));
			this.auditCopyFileTypeComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			resources.ApplyResources(this.auditCopyFileTypeComboBox, "auditCopyFileTypeComboBox");
			this.auditCopyFileTypeComboBox.ForeColor = System.Drawing.Color.White;
			this.auditCopyFileTypeComboBox.FormattingEnabled = true;
			this.auditCopyFileTypeComboBox.Name = "auditCopyFileTypeComboBox";
			this.auditCopyFileTypeComboBox.SelectedIndexChanged += new System.EventHandler(this.ComboBox_SelectedIndexChanged);
			// 
			// auditCopyFolderPathBrowseButton
			// 
			resources.ApplyResources(this.auditCopyFolderPathBrowseButton, "auditCopyFolderPathBrowseButton");
			this.auditCopyFolderPathBrowseButton.IsSelected = false;
			this.auditCopyFolderPathBrowseButton.Name = "auditCopyFolderPathBrowseButton";
			this.auditCopyFolderPathBrowseButton.OdlButtonGroup = OCL_UI.OdlButtonGroup.Groupless;
			this.auditCopyFolderPathBrowseButton.UseVisualStyleBackColor = true;
			this.auditCopyFolderPathBrowseButton.Click += new System.EventHandler(this.auditCopyFolderPathBrowseButton_Click);
			// 
			// auditCopyFolderPathLabel
			// 
			resources.ApplyResources(this.auditCopyFolderPathLabel, "auditCopyFolderPathLabel");
			this.auditCopyFolderPathLabel.BackColor = System.Drawing.Color.Transparent;
			this.auditCopyFolderPathLabel.ForeColor = System.Drawing.Color.White;
			this.auditCopyFolderPathLabel.Name = "auditCopyFolderPathLabel";
			// 
			// auditCopyFolderPathTextBox
			// 
			resources.ApplyResources(this.auditCopyFolderPathTextBox, "auditCopyFolderPathTextBox");
			this.auditCopyFolderPathTextBox.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(50)))), ((int)(((byte)(55)))), ((int)(((byte)(63)))));
			this.auditCopyFolderPathTextBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.auditCopyFolderPathTextBox.ForeColor = System.Drawing.Color.White;
			this.auditCopyFolderPathTextBox.Name = "auditCopyFolderPathTextBox";
			this.auditCopyFolderPathTextBox.TextChanged += new System.EventHandler(this.TextBox_TextChanged);
			// 
			// redactedOutputGroupBox
			// 
			resources.ApplyResources(this.redactedOutputGroupBox, "redactedOutputGroupBox");
			this.redactedOutputGroupBox.BackColor = System.Drawing.Color.Transparent;
			this.redactedOutputGroupBox.Controls.Add(this.outputProfileComboBox);
			this.redactedOutputGroupBox.Controls.Add(this.skipFinalizationCheckBox);
			this.redactedOutputGroupBox.Controls.Add(this.redactedOutputFileTypeLabel);
			this.redactedOutputGroupBox.Controls.Add(this.redactedOutputFileTypeComboBox);
			this.redactedOutputGroupBox.Controls.Add(this.redactedOutputFolderPathLabel);
			this.redactedOutputGroupBox.Controls.Add(this.redactedOutputFolderPathBrowseButton);
			this.redactedOutputGroupBox.Controls.Add(this.redactedOutputFolderPathTextBox);
			this.redactedOutputGroupBox.ForeColor = System.Drawing.Color.White;
			this.redactedOutputGroupBox.Name = "redactedOutputGroupBox";
			this.redactedOutputGroupBox.TabStop = false;
			// 
			// outputProfileComboBox
			// 
			resources.ApplyResources(this.outputProfileComboBox, "outputProfileComboBox");
			this.outputProfileComboBox.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(50)))), ((int)(((byte)(55)))), ((int)(((byte)(63)))));
			this.outputProfileComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.outputProfileComboBox.ForeColor = System.Drawing.Color.White;
			this.outputProfileComboBox.FormattingEnabled = true;
			this.outputProfileComboBox.Name = "outputProfileComboBox";
			this.outputProfileComboBox.SelectedIndexChanged += new System.EventHandler(this.OutputProfileComboBox_SelectedIndexChanged);
			// 
			// skipFinalizationCheckBox
			// 
			resources.ApplyResources(this.skipFinalizationCheckBox, "skipFinalizationCheckBox");
			this.skipFinalizationCheckBox.BackColor = System.Drawing.Color.Transparent;
			this.skipFinalizationCheckBox.ForeColor = System.Drawing.Color.White;
			this.skipFinalizationCheckBox.Name = "skipFinalizationCheckBox";
			this.skipFinalizationCheckBox.UseVisualStyleBackColor = true;
			this.skipFinalizationCheckBox.CheckedChanged += new System.EventHandler(this.SkipFinalizationCheckBox_CheckedChanged);
			// 
			// redactedOutputFileTypeLabel
			// 
			resources.ApplyResources(this.redactedOutputFileTypeLabel, "redactedOutputFileTypeLabel");
			this.redactedOutputFileTypeLabel.BackColor = System.Drawing.Color.Transparent;
			this.redactedOutputFileTypeLabel.ForeColor = System.Drawing.Color.White;
			this.redactedOutputFileTypeLabel.Name = "redactedOutputFileTypeLabel";
			// 
			// redactedOutputFileTypeComboBox
			// 
			this.redactedOutputFileTypeComboBox.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(50)))), ((int)(((byte)(55)))), ((int)(((byte)(63)))));
			this.redactedOutputFileTypeComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			resources.ApplyResources(this.redactedOutputFileTypeComboBox, "redactedOutputFileTypeComboBox");
			this.redactedOutputFileTypeComboBox.ForeColor = System.Drawing.Color.White;
			this.redactedOutputFileTypeComboBox.FormattingEnabled = true;
			this.redactedOutputFileTypeComboBox.Name = "redactedOutputFileTypeComboBox";
			this.redactedOutputFileTypeComboBox.SelectedIndexChanged += new System.EventHandler(this.ComboBox_SelectedIndexChanged);
			// 
			// redactedOutputFolderPathLabel
			// 
			resources.ApplyResources(this.redactedOutputFolderPathLabel, "redactedOutputFolderPathLabel");
			this.redactedOutputFolderPathLabel.BackColor = System.Drawing.Color.Transparent;
			this.redactedOutputFolderPathLabel.ForeColor = System.Drawing.Color.White;
			this.redactedOutputFolderPathLabel.Name = "redactedOutputFolderPathLabel";
			// 
			// redactedOutputFolderPathBrowseButton
			// 
			resources.ApplyResources(this.redactedOutputFolderPathBrowseButton, "redactedOutputFolderPathBrowseButton");
			this.redactedOutputFolderPathBrowseButton.IsSelected = false;
			this.redactedOutputFolderPathBrowseButton.Name = "redactedOutputFolderPathBrowseButton";
			this.redactedOutputFolderPathBrowseButton.OdlButtonGroup = OCL_UI.OdlButtonGroup.Groupless;
			this.redactedOutputFolderPathBrowseButton.UseVisualStyleBackColor = true;
			this.redactedOutputFolderPathBrowseButton.Click += new System.EventHandler(this.redactedOutputFolderPathBrowseButton_Click);
			// 
			// redactedOutputFolderPathTextBox
			// 
			resources.ApplyResources(this.redactedOutputFolderPathTextBox, "redactedOutputFolderPathTextBox");
			this.redactedOutputFolderPathTextBox.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(50)))), ((int)(((byte)(55)))), ((int)(((byte)(63)))));
			this.redactedOutputFolderPathTextBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.redactedOutputFolderPathTextBox.ForeColor = System.Drawing.Color.White;
			this.redactedOutputFolderPathTextBox.Name = "redactedOutputFolderPathTextBox";
			this.redactedOutputFolderPathTextBox.TextChanged += new System.EventHandler(this.TextBox_TextChanged);
			// 
			// inputFilesGroupBox
			// 
			resources.ApplyResources(this.inputFilesGroupBox, "inputFilesGroupBox");
			this.inputFilesGroupBox.BackColor = System.Drawing.Color.Transparent;
			this.inputFilesGroupBox.Controls.Add(this.deleteInputFilesCheckBox);
			this.inputFilesGroupBox.Controls.Add(this.inputFolderPathBrowseButton);
			this.inputFilesGroupBox.Controls.Add(this.inputFolderPathTextBox);
			this.inputFilesGroupBox.Controls.Add(this.inputFolderPathLabel);
			this.inputFilesGroupBox.ForeColor = System.Drawing.Color.White;
			this.inputFilesGroupBox.Name = "inputFilesGroupBox";
			this.inputFilesGroupBox.TabStop = false;
			// 
			// deleteInputFilesCheckBox
			// 
			resources.ApplyResources(this.deleteInputFilesCheckBox, "deleteInputFilesCheckBox");
			this.deleteInputFilesCheckBox.BackColor = System.Drawing.Color.Transparent;
			this.deleteInputFilesCheckBox.ForeColor = System.Drawing.Color.White;
			this.deleteInputFilesCheckBox.Name = "deleteInputFilesCheckBox";
			this.deleteInputFilesCheckBox.UseVisualStyleBackColor = true;
			this.deleteInputFilesCheckBox.CheckedChanged += new System.EventHandler(this.deleteInputFilesCheckBox_CheckedChanged);
			// 
			// inputFolderPathBrowseButton
			// 
			resources.ApplyResources(this.inputFolderPathBrowseButton, "inputFolderPathBrowseButton");
			this.inputFolderPathBrowseButton.IsSelected = false;
			this.inputFolderPathBrowseButton.Name = "inputFolderPathBrowseButton";
			this.inputFolderPathBrowseButton.OdlButtonGroup = OCL_UI.OdlButtonGroup.Groupless;
			this.inputFolderPathBrowseButton.UseVisualStyleBackColor = true;
			this.inputFolderPathBrowseButton.Click += new System.EventHandler(this.inputFolderPathBrowseButton_Click);
			// 
			// inputFolderPathTextBox
			// 
			resources.ApplyResources(this.inputFolderPathTextBox, "inputFolderPathTextBox");
			this.inputFolderPathTextBox.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(50)))), ((int)(((byte)(55)))), ((int)(((byte)(63)))));
			this.inputFolderPathTextBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.inputFolderPathTextBox.ForeColor = System.Drawing.Color.White;
			this.inputFolderPathTextBox.Name = "inputFolderPathTextBox";
			this.inputFolderPathTextBox.TextChanged += new System.EventHandler(this.TextBox_TextChanged);
			// 
			// inputFolderPathLabel
			// 
			resources.ApplyResources(this.inputFolderPathLabel, "inputFolderPathLabel");
			this.inputFolderPathLabel.BackColor = System.Drawing.Color.Transparent;
			this.inputFolderPathLabel.ForeColor = System.Drawing.Color.White;
			this.inputFolderPathLabel.Name = "inputFolderPathLabel";
			// 
			// workingCopyGroupBox
			// 
			resources.ApplyResources(this.workingCopyGroupBox, "workingCopyGroupBox");
			this.workingCopyGroupBox.BackColor = System.Drawing.Color.Transparent;
			this.workingCopyGroupBox.Controls.Add(this.workingCopyFolderPathBrowseButton);
			this.workingCopyGroupBox.Controls.Add(this.workingCopyFolderPathLabel);
			this.workingCopyGroupBox.Controls.Add(this.workingCopyFolderPathTextBox);
			this.workingCopyGroupBox.ForeColor = System.Drawing.Color.White;
			this.workingCopyGroupBox.Name = "workingCopyGroupBox";
			this.workingCopyGroupBox.TabStop = false;
			// 
			// workingCopyFolderPathBrowseButton
			// 
			resources.ApplyResources(this.workingCopyFolderPathBrowseButton, "workingCopyFolderPathBrowseButton");
			this.workingCopyFolderPathBrowseButton.IsSelected = false;
			this.workingCopyFolderPathBrowseButton.Name = "workingCopyFolderPathBrowseButton";
			this.workingCopyFolderPathBrowseButton.OdlButtonGroup = OCL_UI.OdlButtonGroup.Groupless;
			this.workingCopyFolderPathBrowseButton.UseVisualStyleBackColor = true;
			this.workingCopyFolderPathBrowseButton.Click += new System.EventHandler(this.workingCopyFolderPathBrowseButton_Click);
			// 
			// workingCopyFolderPathLabel
			// 
			resources.ApplyResources(this.workingCopyFolderPathLabel, "workingCopyFolderPathLabel");
			this.workingCopyFolderPathLabel.BackColor = System.Drawing.Color.Transparent;
			this.workingCopyFolderPathLabel.ForeColor = System.Drawing.Color.White;
			this.workingCopyFolderPathLabel.Name = "workingCopyFolderPathLabel";
			// 
			// workingCopyFolderPathTextBox
			// 
			resources.ApplyResources(this.workingCopyFolderPathTextBox, "workingCopyFolderPathTextBox");
			this.workingCopyFolderPathTextBox.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(50)))), ((int)(((byte)(55)))), ((int)(((byte)(63)))));
			this.workingCopyFolderPathTextBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.workingCopyFolderPathTextBox.ForeColor = System.Drawing.Color.White;
			this.workingCopyFolderPathTextBox.Name = "workingCopyFolderPathTextBox";
			this.workingCopyFolderPathTextBox.TextChanged += new System.EventHandler(this.TextBox_TextChanged);
			// 
			// SettingsDefaultFolders
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.Transparent;
			this.Controls.Add(this.labelTitle);
			this.Controls.Add(this.createAuditCopiesCheckBox);
			this.Controls.Add(this.createReportsCheckBox);
			this.Controls.Add(this.enableDefaultFoldersheckBox);
			this.Controls.Add(this.reportGroupBox);
			this.Controls.Add(this.createWorkingCopiesCheckBox);
			this.Controls.Add(this.auditCopyGroupBox);
			this.Controls.Add(this.redactedOutputGroupBox);
			this.Controls.Add(this.inputFilesGroupBox);
			this.Controls.Add(this.workingCopyGroupBox);
			this.ForeColor = System.Drawing.SystemColors.ControlText;
			this.Name = "SettingsDefaultFolders";
			this.Load += new System.EventHandler(this.SettingsDefaultFolders_Load);
			this.reportGroupBox.ResumeLayout(false);
			this.reportGroupBox.PerformLayout();
			this.auditCopyGroupBox.ResumeLayout(false);
			this.auditCopyGroupBox.PerformLayout();
			this.redactedOutputGroupBox.ResumeLayout(false);
			this.redactedOutputGroupBox.PerformLayout();
			this.inputFilesGroupBox.ResumeLayout(false);
			this.inputFilesGroupBox.PerformLayout();
			this.workingCopyGroupBox.ResumeLayout(false);
			this.workingCopyGroupBox.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

        }

		#endregion

		private OCL_UI.OdlCheckBox enableDefaultFoldersheckBox;
        private OCL_UI.OdlGroupBox reportGroupBox;
        private OCL_UI.OdlLabel reportTypeLabel;
        private OCL_UI.OdlComboBoxSimple reportFormatComboBox;
        private OCL_UI.OdlComboBoxSimple reportTypeComboBox;
        private OCL_UI.OdlButton reportFolderPathBrowseButton;
        private OCL_UI.OdlLabel reportFolderPathLabel;
        private OCL_UI.OdlTextBoxSimple reportFolderPathTextBox;
        private OCL_UI.OdlCheckBox createReportsCheckBox;
        private OCL_UI.OdlGroupBox workingCopyGroupBox;
        private OCL_UI.OdlButton workingCopyFolderPathBrowseButton;
        private OCL_UI.OdlLabel workingCopyFolderPathLabel;
        private OCL_UI.OdlTextBoxSimple workingCopyFolderPathTextBox;
        private OCL_UI.OdlCheckBox createWorkingCopiesCheckBox;
        private OCL_UI.OdlGroupBox auditCopyGroupBox;
        private OCL_UI.OdlLabel auditCopyFileTypeLabel;
        private OCL_UI.OdlComboBoxSimple auditCopyFileTypeComboBox;
        private OCL_UI.OdlButton auditCopyFolderPathBrowseButton;
        private OCL_UI.OdlLabel auditCopyFolderPathLabel;
        private OCL_UI.OdlTextBoxSimple auditCopyFolderPathTextBox;
        private OCL_UI.OdlCheckBox createAuditCopiesCheckBox;
        private OCL_UI.OdlGroupBox redactedOutputGroupBox;
        private OCL_UI.OdlLabel redactedOutputFileTypeLabel;
        private OCL_UI.OdlComboBoxSimple redactedOutputFileTypeComboBox;
        private OCL_UI.OdlLabel redactedOutputFolderPathLabel;
        private OCL_UI.OdlButton redactedOutputFolderPathBrowseButton;
        private OCL_UI.OdlTextBoxSimple redactedOutputFolderPathTextBox;
        private OCL_UI.OdlGroupBox inputFilesGroupBox;
        private OCL_UI.OdlCheckBox deleteInputFilesCheckBox;
        private OCL_UI.OdlButton inputFolderPathBrowseButton;
        private OCL_UI.OdlTextBoxSimple inputFolderPathTextBox;
        private OCL_UI.OdlLabel inputFolderPathLabel;
        private System.Windows.Forms.FolderBrowserDialog folderBrowserDialog;
        private OCL_UI.OdlLabel labelTitle;
        private OCL_UI.OdlComboBoxSimple outputProfileComboBox;
        private OCL_UI.OdlCheckBox skipFinalizationCheckBox;
    }
}
