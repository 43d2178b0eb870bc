namespace RapidRedactSharedUI
{
	partial class SettingsOutputFiles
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SettingsOutputFiles));
			this.compressionGroupBox = new OCL_UI.OdlGroupBox();
			this.customCompressionButton = new OCL_UI.OdlButton();
			this.customCompressionRadioButton = new OCL_UI.OdlRadioButton();
			this.bestLossyRadioButton = new OCL_UI.OdlRadioButton();
			this.bestLosslessRadioButton = new OCL_UI.OdlRadioButton();
			this.groupBox1 = new OCL_UI.OdlGroupBox();
			this.customPrefixesButton = new OCL_UI.OdlButton();
			this.customPrefixesRadioButton = new OCL_UI.OdlRadioButton();
			this.standardPrefixesRadioButton = new OCL_UI.OdlRadioButton();
			this.openNextFileCheckBox = new OCL_UI.OdlCheckBox();
			this.addColoursLabel = new OCL_UI.OdlLabel();
			this.addColoursComboBox = new OCL_UI.OdlComboBoxSimple();
			this.lossyCompressionComboBox = new OCL_UI.OdlComboBoxSimple();
			this.lossyCompressionLabel = new OCL_UI.OdlLabel();
			this.labelTitle = new OCL_UI.OdlLabel();
			this.pdfColorGroupBox = new OCL_UI.OdlGroupBox();
			this.pdfDitheringRadioButton = new OCL_UI.OdlRadioButton();
			this.pdfAutoColourRadioButton = new OCL_UI.OdlRadioButton();
			this.pdfAutoGreyScaleRadioButton = new OCL_UI.OdlRadioButton();
			this.pdfBlackAndWhiteRadioButton = new OCL_UI.OdlRadioButton();
			this.compressionGroupBox.SuspendLayout();
			this.groupBox1.SuspendLayout();
			this.pdfColorGroupBox.SuspendLayout();
			this.SuspendLayout();
			// 
			// compressionGroupBox
			// 
			this.compressionGroupBox.BackColor = System.Drawing.Color.Transparent;
			this.compressionGroupBox.Controls.Add(this.customCompressionButton);
			this.compressionGroupBox.Controls.Add(this.customCompressionRadioButton);
			this.compressionGroupBox.Controls.Add(this.bestLossyRadioButton);
			this.compressionGroupBox.Controls.Add(this.bestLosslessRadioButton);
			resources.ApplyResources(this.compressionGroupBox, "compressionGroupBox");
			this.compressionGroupBox.ForeColor = System.Drawing.SystemColors.ControlText;
			this.compressionGroupBox.Name = "compressionGroupBox";
			this.compressionGroupBox.TabStop = false;
			// 
			// customCompressionButton
			// 
			resources.ApplyResources(this.customCompressionButton, "customCompressionButton");
			this.customCompressionButton.IsSelected = false;
			this.customCompressionButton.Name = "customCompressionButton";
			this.customCompressionButton.OdlButtonGroup = OCL_UI.OdlButtonGroup.Secondary;
			this.customCompressionButton.UseVisualStyleBackColor = true;
			this.customCompressionButton.Click += new System.EventHandler(this.customCompressionButton_Click);
			// 
			// customCompressionRadioButton
			// 
			resources.ApplyResources(this.customCompressionRadioButton, "customCompressionRadioButton");
			this.customCompressionRadioButton.BackColor = System.Drawing.Color.Transparent;
			this.customCompressionRadioButton.ForeColor = System.Drawing.Color.White;
			this.customCompressionRadioButton.Name = "customCompressionRadioButton";
			this.customCompressionRadioButton.TabStop = true;
			this.customCompressionRadioButton.UseVisualStyleBackColor = true;
			this.customCompressionRadioButton.CheckedChanged += new System.EventHandler(this.customCompressionRadioButton_CheckedChanged);
			// 
			// bestLossyRadioButton
			// 
			resources.ApplyResources(this.bestLossyRadioButton, "bestLossyRadioButton");
			this.bestLossyRadioButton.BackColor = System.Drawing.Color.Transparent;
			this.bestLossyRadioButton.ForeColor = System.Drawing.Color.White;
			this.bestLossyRadioButton.Name = "bestLossyRadioButton";
			this.bestLossyRadioButton.TabStop = true;
			this.bestLossyRadioButton.UseVisualStyleBackColor = true;
			// 
			// bestLosslessRadioButton
			// 
			resources.ApplyResources(this.bestLosslessRadioButton, "bestLosslessRadioButton");
			this.bestLosslessRadioButton.BackColor = System.Drawing.Color.Transparent;
			this.bestLosslessRadioButton.ForeColor = System.Drawing.Color.White;
			this.bestLosslessRadioButton.Name = "bestLosslessRadioButton";
			this.bestLosslessRadioButton.TabStop = true;
			this.bestLosslessRadioButton.UseVisualStyleBackColor = true;
			// 
			// groupBox1
			// 
			this.groupBox1.BackColor = System.Drawing.Color.Transparent;
			this.groupBox1.Controls.Add(this.customPrefixesButton);
			this.groupBox1.Controls.Add(this.customPrefixesRadioButton);
			this.groupBox1.Controls.Add(this.standardPrefixesRadioButton);
			resources.ApplyResources(this.groupBox1, "groupBox1");
			this.groupBox1.ForeColor = System.Drawing.SystemColors.ControlText;
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.TabStop = false;
			// 
			// customPrefixesButton
			// 
			resources.ApplyResources(this.customPrefixesButton, "customPrefixesButton");
			this.customPrefixesButton.IsSelected = false;
			this.customPrefixesButton.Name = "customPrefixesButton";
			this.customPrefixesButton.OdlButtonGroup = OCL_UI.OdlButtonGroup.Secondary;
			this.customPrefixesButton.UseVisualStyleBackColor = true;
			this.customPrefixesButton.Click += new System.EventHandler(this.customPrefixesButton_Click);
			// 
			// customPrefixesRadioButton
			// 
			resources.ApplyResources(this.customPrefixesRadioButton, "customPrefixesRadioButton");
			this.customPrefixesRadioButton.BackColor = System.Drawing.Color.Transparent;
			this.customPrefixesRadioButton.ForeColor = System.Drawing.Color.White;
			this.customPrefixesRadioButton.Name = "customPrefixesRadioButton";
			this.customPrefixesRadioButton.TabStop = true;
			this.customPrefixesRadioButton.UseVisualStyleBackColor = true;
			// 
			// standardPrefixesRadioButton
			// 
			resources.ApplyResources(this.standardPrefixesRadioButton, "standardPrefixesRadioButton");
			this.standardPrefixesRadioButton.BackColor = System.Drawing.Color.Transparent;
			this.standardPrefixesRadioButton.ForeColor = System.Drawing.Color.White;
			this.standardPrefixesRadioButton.Name = "standardPrefixesRadioButton";
			this.standardPrefixesRadioButton.TabStop = true;
			this.standardPrefixesRadioButton.UseVisualStyleBackColor = true;
			// 
			// openNextFileCheckBox
			// 
			resources.ApplyResources(this.openNextFileCheckBox, "openNextFileCheckBox");
			this.openNextFileCheckBox.BackColor = System.Drawing.Color.Transparent;
			this.openNextFileCheckBox.ForeColor = System.Drawing.Color.White;
			this.openNextFileCheckBox.Name = "openNextFileCheckBox";
			this.openNextFileCheckBox.UseVisualStyleBackColor = true;
			// 
			// addColoursLabel
			// 
			resources.ApplyResources(this.addColoursLabel, "addColoursLabel");
			this.addColoursLabel.BackColor = System.Drawing.Color.Transparent;
			this.addColoursLabel.ForeColor = System.Drawing.Color.Black;
			this.addColoursLabel.Name = "addColoursLabel";
			// 
			// addColoursComboBox
			// 
			this.addColoursComboBox.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(50)))), ((int)(((byte)(55)))), ((int)(((byte)(63)))));
			this.addColoursComboBox.DrawBorder = true;
			this.addColoursComboBox.DrawMode = System.Windows.Forms.DrawMode.Normal;
			this.addColoursComboBox.DropDownHeight = 200;
			this.addColoursComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.addColoursComboBox.ForeColor = System.Drawing.Color.White;
			this.addColoursComboBox.FormattingEnabled = true;
			this.addColoursComboBox.IsDroppedDown = false;
			resources.ApplyResources(this.addColoursComboBox, "addColoursComboBox");
			this.addColoursComboBox.MaxDropDownItems = 8;
			this.addColoursComboBox.Name = "addColoursComboBox";
			this.addColoursComboBox.SelectedIndex = -1;
			this.addColoursComboBox.SelectedItem = null;
			this.addColoursComboBox.Sorted = false;
			// 
			// lossyCompressionComboBox
			// 
			this.lossyCompressionComboBox.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(50)))), ((int)(((byte)(55)))), ((int)(((byte)(63)))));
			this.lossyCompressionComboBox.DrawBorder = true;
			this.lossyCompressionComboBox.DrawMode = System.Windows.Forms.DrawMode.Normal;
			this.lossyCompressionComboBox.DropDownHeight = 200;
			this.lossyCompressionComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.lossyCompressionComboBox.ForeColor = System.Drawing.Color.White;
			this.lossyCompressionComboBox.FormattingEnabled = true;
			this.lossyCompressionComboBox.IsDroppedDown = false;
			resources.ApplyResources(this.lossyCompressionComboBox, "lossyCompressionComboBox");
			this.lossyCompressionComboBox.MaxDropDownItems = 8;
			this.lossyCompressionComboBox.Name = "lossyCompressionComboBox";
			this.lossyCompressionComboBox.SelectedIndex = -1;
			this.lossyCompressionComboBox.SelectedItem = null;
			this.lossyCompressionComboBox.Sorted = false;
			// 
			// lossyCompressionLabel
			// 
			resources.ApplyResources(this.lossyCompressionLabel, "lossyCompressionLabel");
			this.lossyCompressionLabel.BackColor = System.Drawing.Color.Transparent;
			this.lossyCompressionLabel.ForeColor = System.Drawing.Color.Black;
			this.lossyCompressionLabel.Name = "lossyCompressionLabel";
			// 
			// labelTitle
			// 
			resources.ApplyResources(this.labelTitle, "labelTitle");
			this.labelTitle.BackColor = System.Drawing.Color.Transparent;
			this.labelTitle.ForeColor = System.Drawing.Color.Black;
			this.labelTitle.Name = "labelTitle";
			// 
			// pdfColorGroupBox
			// 
			this.pdfColorGroupBox.BackColor = System.Drawing.Color.Transparent;
			this.pdfColorGroupBox.Controls.Add(this.pdfDitheringRadioButton);
			this.pdfColorGroupBox.Controls.Add(this.pdfAutoColourRadioButton);
			this.pdfColorGroupBox.Controls.Add(this.pdfAutoGreyScaleRadioButton);
			this.pdfColorGroupBox.Controls.Add(this.pdfBlackAndWhiteRadioButton);
			resources.ApplyResources(this.pdfColorGroupBox, "pdfColorGroupBox");
			this.pdfColorGroupBox.ForeColor = System.Drawing.SystemColors.ControlText;
			this.pdfColorGroupBox.Name = "pdfColorGroupBox";
			this.pdfColorGroupBox.TabStop = false;
			// 
			// pdfDitheringRadioButton
			// 
			resources.ApplyResources(this.pdfDitheringRadioButton, "pdfDitheringRadioButton");
			this.pdfDitheringRadioButton.BackColor = System.Drawing.Color.Transparent;
			this.pdfDitheringRadioButton.ForeColor = System.Drawing.Color.White;
			this.pdfDitheringRadioButton.Name = "pdfDitheringRadioButton";
			this.pdfDitheringRadioButton.TabStop = true;
			this.pdfDitheringRadioButton.UseVisualStyleBackColor = true;
			this.pdfDitheringRadioButton.CheckedChanged += new System.EventHandler(this.pdfColorRadioButton_CheckedChanged);
			// 
			// pdfAutoColourRadioButton
			// 
			resources.ApplyResources(this.pdfAutoColourRadioButton, "pdfAutoColourRadioButton");
			this.pdfAutoColourRadioButton.BackColor = System.Drawing.Color.Transparent;
			this.pdfAutoColourRadioButton.ForeColor = System.Drawing.Color.White;
			this.pdfAutoColourRadioButton.Name = "pdfAutoColourRadioButton";
			this.pdfAutoColourRadioButton.UseVisualStyleBackColor = true;
			this.pdfAutoColourRadioButton.CheckedChanged += new System.EventHandler(this.pdfColorRadioButton_CheckedChanged);
			// 
			// pdfAutoGreyScaleRadioButton
			// 
			resources.ApplyResources(this.pdfAutoGreyScaleRadioButton, "pdfAutoGreyScaleRadioButton");
			this.pdfAutoGreyScaleRadioButton.BackColor = System.Drawing.Color.Transparent;
			this.pdfAutoGreyScaleRadioButton.Checked = true;
			this.pdfAutoGreyScaleRadioButton.ForeColor = System.Drawing.Color.White;
			this.pdfAutoGreyScaleRadioButton.Name = "pdfAutoGreyScaleRadioButton";
			this.pdfAutoGreyScaleRadioButton.TabStop = true;
			this.pdfAutoGreyScaleRadioButton.UseVisualStyleBackColor = true;
			this.pdfAutoGreyScaleRadioButton.CheckedChanged += new System.EventHandler(this.pdfColorRadioButton_CheckedChanged);
			// 
			// pdfBlackAndWhiteRadioButton
			// 
			resources.ApplyResources(this.pdfBlackAndWhiteRadioButton, "pdfBlackAndWhiteRadioButton");
			this.pdfBlackAndWhiteRadioButton.BackColor = System.Drawing.Color.Transparent;
			this.pdfBlackAndWhiteRadioButton.ForeColor = System.Drawing.Color.White;
			this.pdfBlackAndWhiteRadioButton.Name = "pdfBlackAndWhiteRadioButton";
			this.pdfBlackAndWhiteRadioButton.UseVisualStyleBackColor = true;
			this.pdfBlackAndWhiteRadioButton.CheckedChanged += new System.EventHandler(this.pdfColorRadioButton_CheckedChanged);
			// 
			// SettingsOutputFiles
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.Transparent;
			this.Controls.Add(this.pdfColorGroupBox);
			this.Controls.Add(this.labelTitle);
			this.Controls.Add(this.lossyCompressionComboBox);
			this.Controls.Add(this.lossyCompressionLabel);
			this.Controls.Add(this.addColoursComboBox);
			this.Controls.Add(this.addColoursLabel);
			this.Controls.Add(this.openNextFileCheckBox);
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this.compressionGroupBox);
			this.Name = "SettingsOutputFiles";
			this.Load += new System.EventHandler(this.SettingsOutputFiles_Load);
			this.compressionGroupBox.ResumeLayout(false);
			this.compressionGroupBox.PerformLayout();
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			this.pdfColorGroupBox.ResumeLayout(false);
			this.pdfColorGroupBox.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion

		private OCL_UI.OdlGroupBox compressionGroupBox;
		private OCL_UI.OdlGroupBox groupBox1;
		private OCL_UI.OdlRadioButton customPrefixesRadioButton;
		private OCL_UI.OdlRadioButton standardPrefixesRadioButton;
		private OCL_UI.OdlButton customPrefixesButton;
		private OCL_UI.OdlCheckBox openNextFileCheckBox;
		private OCL_UI.OdlLabel addColoursLabel;
		private OCL_UI.OdlComboBoxSimple addColoursComboBox;
		private OCL_UI.OdlComboBoxSimple lossyCompressionComboBox;
		private OCL_UI.OdlLabel lossyCompressionLabel;
		private OCL_UI.OdlLabel labelTitle;
		private OCL_UI.OdlButton customCompressionButton;
		private OCL_UI.OdlRadioButton customCompressionRadioButton;
		private OCL_UI.OdlRadioButton bestLossyRadioButton;
		private OCL_UI.OdlRadioButton bestLosslessRadioButton;
		private OCL_UI.OdlGroupBox pdfColorGroupBox;
		private OCL_UI.OdlRadioButton pdfDitheringRadioButton;
		private OCL_UI.OdlRadioButton pdfAutoColourRadioButton;
		private OCL_UI.OdlRadioButton pdfAutoGreyScaleRadioButton;
		private OCL_UI.OdlRadioButton pdfBlackAndWhiteRadioButton;
	}
}
