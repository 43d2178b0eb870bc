namespace RapidRedactSharedUI
{
	partial class SearchTargetForm
	{
		private System.ComponentModel.IContainer components;

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SearchTargetForm));
			this.searchForGroupBox = new OCL_UI.OdlGroupBox();
			this.customRegExTextBox = new OCL_UI.OdlTextBoxSimple();
			this.customRegExNameTextBox = new OCL_UI.OdlTextBoxSimple();
			this.customRegExNameLabel = new OCL_UI.OdlLabel();
			this.customRegExHintButton = new OCL_UI.OdlButton();
			this.customRegExLabel = new OCL_UI.OdlLabel();
			this.complexSearchTargetComboBox = new OCL_UI.OdlComboBoxSimple();
			this.wholeWordCheckBox = new OCL_UI.OdlCheckBox();
			this.matchCaseCheckBox = new OCL_UI.OdlCheckBox();
			this.simpleSearchTargetTextBox = new OCL_UI.OdlTextBoxSimple();
			this.complexTargetRadioButton = new OCL_UI.OdlRadioButton();
			this.simpleTargetRadioButton = new OCL_UI.OdlRadioButton();
			this.exemptionCodesGroupBox = new OCL_UI.OdlGroupBox();
			this.exemptionCodeListPanel = new System.Windows.Forms.Panel();
			this.downExCodeButton = new OCL_UI.OdlButton();
			this.removeExCodeButton = new OCL_UI.OdlButton();
			this.upExCodeButton = new OCL_UI.OdlButton();
			this.addExCodeButton = new OCL_UI.OdlButton();
			this.exemptionCodesListView = new OCL_UI.OdlListView();
			this.codeHeader = new System.Windows.Forms.ColumnHeader();
			this.descriptionHeader = new System.Windows.Forms.ColumnHeader();
			this.showLineCheckBox = new OCL_UI.OdlCheckBox();
			this.okButton = new OCL_UI.OdlButton();
			this.cancelButton = new OCL_UI.OdlButton();
			this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
			this.regexHintContextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.anySingleCharacterToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.zeroOrMoreToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.oneOrMoreToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.zeroOrOneoptionalToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.wordBoundaryToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.digitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.oneOrMoreDigitsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.whitespaceToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.nonWhitespaceToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
			this.characterSetToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.notCharacterSetToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.oneOrMoreAlphabeticCharactersToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
			this.escapeCharacterToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.escapedStarToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.escapedPlusSignToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.escapedBackslashCharacterToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
			this.orToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.groupToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.searchForGroupBox.SuspendLayout();
			this.exemptionCodesGroupBox.SuspendLayout();
			this.exemptionCodeListPanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
			this.regexHintContextMenuStrip.SuspendLayout();
			this.SuspendLayout();
			// 
			// searchForGroupBox
			// 
			resources.ApplyResources(this.searchForGroupBox, "searchForGroupBox");
			this.searchForGroupBox.BackColor = System.Drawing.Color.FromArgb(70, 77, 86);
			this.searchForGroupBox.Controls.Add(this.customRegExTextBox);
			this.searchForGroupBox.Controls.Add(this.customRegExNameTextBox);
			this.searchForGroupBox.Controls.Add(this.customRegExNameLabel);
			this.searchForGroupBox.Controls.Add(this.customRegExHintButton);
			this.searchForGroupBox.Controls.Add(this.customRegExLabel);
			this.searchForGroupBox.Controls.Add(this.complexSearchTargetComboBox);
			this.searchForGroupBox.Controls.Add(this.wholeWordCheckBox);
			this.searchForGroupBox.Controls.Add(this.matchCaseCheckBox);
			this.searchForGroupBox.Controls.Add(this.simpleSearchTargetTextBox);
			this.searchForGroupBox.Controls.Add(this.complexTargetRadioButton);
			this.searchForGroupBox.Controls.Add(this.simpleTargetRadioButton);
			this.searchForGroupBox.ForeColor = System.Drawing.Color.White;
			this.searchForGroupBox.Name = "searchForGroupBox";
			this.searchForGroupBox.TabStop = false;
			// 
			// customRegExTextBox
			// 
			resources.ApplyResources(this.customRegExTextBox, "customRegExTextBox");
			this.customRegExTextBox.BackColor = System.Drawing.Color.FromArgb(50, 55, 63);
			this.customRegExTextBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.customRegExTextBox.ForeColor = System.Drawing.Color.White;
			this.customRegExTextBox.Name = "customRegExTextBox";
			this.customRegExTextBox.TextChanged += new System.EventHandler(this.customRegExTextBox_TextChanged);
			// 
			// customRegExNameTextBox
			// 
			resources.ApplyResources(this.customRegExNameTextBox, "customRegExNameTextBox");
			this.customRegExNameTextBox.BackColor = System.Drawing.Color.FromArgb(50, 55, 63);
			this.customRegExNameTextBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.customRegExNameTextBox.ForeColor = System.Drawing.Color.White;
			this.customRegExNameTextBox.Name = "customRegExNameTextBox";
			this.customRegExNameTextBox.TextChanged += new System.EventHandler(this.customRegExNameTextBox_TextChanged);
			// 
			// customRegExNameLabel
			// 
			resources.ApplyResources(this.customRegExNameLabel, "customRegExNameLabel");
			this.customRegExNameLabel.BackColor = System.Drawing.Color.FromArgb(70, 77, 86);
			this.customRegExNameLabel.ForeColor = System.Drawing.Color.White;
			this.customRegExNameLabel.Name = "customRegExNameLabel";
			// 
			// customRegExHintButton
			// 
			resources.ApplyResources(this.customRegExHintButton, "customRegExHintButton");
			this.customRegExHintButton.IsSelected = false;
			this.customRegExHintButton.Name = "customRegExHintButton";
			this.customRegExHintButton.OdlButtonGroup = OCL_UI.OdlButtonGroup.Primary;
			this.customRegExHintButton.UseVisualStyleBackColor = true;
			this.customRegExHintButton.Click += new System.EventHandler(this.customRegExHintButton_Click);
			// 
			// customRegExLabel
			// 
			resources.ApplyResources(this.customRegExLabel, "customRegExLabel");
			this.customRegExLabel.BackColor = System.Drawing.Color.FromArgb(70, 77, 86);
			this.customRegExLabel.ForeColor = System.Drawing.Color.White;
			this.customRegExLabel.Name = "customRegExLabel";
			// 
			// complexSearchTargetComboBox
			// 
			resources.ApplyResources(this.complexSearchTargetComboBox, "complexSearchTargetComboBox");
			this.complexSearchTargetComboBox.BackColor = System.Drawing.Color.FromArgb(50, 55, 63);
			this.complexSearchTargetComboBox.DisplayMember = "Name";
			this.complexSearchTargetComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.complexSearchTargetComboBox.ForeColor = System.Drawing.Color.White;
			this.complexSearchTargetComboBox.FormattingEnabled = true;
			this.complexSearchTargetComboBox.Items.AddRange(new object[] {
			resources.GetString("complexSearchTargetComboBox.Items")});
			this.complexSearchTargetComboBox.Name = "complexSearchTargetComboBox";
			this.complexSearchTargetComboBox.SelectedIndexChanged += new System.EventHandler(this.complexSearchTargetComboBox_SelectedIndexChanged);
			// 
			// wholeWordCheckBox
			// 
			resources.ApplyResources(this.wholeWordCheckBox, "wholeWordCheckBox");
			this.wholeWordCheckBox.BackColor = System.Drawing.Color.FromArgb(70, 77, 86);
			this.wholeWordCheckBox.ForeColor = System.Drawing.Color.White;
			this.wholeWordCheckBox.Name = "wholeWordCheckBox";
			this.wholeWordCheckBox.UseVisualStyleBackColor = true;
			// 
			// matchCaseCheckBox
			// 
			resources.ApplyResources(this.matchCaseCheckBox, "matchCaseCheckBox");
			this.matchCaseCheckBox.BackColor = System.Drawing.Color.FromArgb(70, 77, 86);
			this.matchCaseCheckBox.ForeColor = System.Drawing.Color.White;
			this.matchCaseCheckBox.Name = "matchCaseCheckBox";
			this.matchCaseCheckBox.UseVisualStyleBackColor = true;
			// 
			// simpleSearchTargetTextBox
			// 
			resources.ApplyResources(this.simpleSearchTargetTextBox, "simpleSearchTargetTextBox");
			this.simpleSearchTargetTextBox.BackColor = System.Drawing.Color.FromArgb(50, 55, 63);
			this.simpleSearchTargetTextBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.simpleSearchTargetTextBox.ForeColor = System.Drawing.Color.White;
			this.simpleSearchTargetTextBox.Name = "simpleSearchTargetTextBox";
			this.simpleSearchTargetTextBox.TextChanged += new System.EventHandler(this.simpleSearchTargetTextBox_TextChanged);
			// 
			// complexTargetRadioButton
			// 
			resources.ApplyResources(this.complexTargetRadioButton, "complexTargetRadioButton");
			this.complexTargetRadioButton.BackColor = System.Drawing.Color.FromArgb(70, 77, 86);
			this.complexTargetRadioButton.ForeColor = System.Drawing.Color.White;
			this.complexTargetRadioButton.Name = "complexTargetRadioButton";
			this.complexTargetRadioButton.UseVisualStyleBackColor = true;
			this.complexTargetRadioButton.CheckedChanged += new System.EventHandler(this.targetRadioButton_CheckedChanged);
			// 
			// simpleTargetRadioButton
			// 
			resources.ApplyResources(this.simpleTargetRadioButton, "simpleTargetRadioButton");
			this.simpleTargetRadioButton.BackColor = System.Drawing.Color.FromArgb(70, 77, 86);
			this.simpleTargetRadioButton.Checked = true;
			this.simpleTargetRadioButton.ForeColor = System.Drawing.Color.White;
			this.simpleTargetRadioButton.Name = "simpleTargetRadioButton";
			this.simpleTargetRadioButton.TabStop = true;
			this.simpleTargetRadioButton.UseVisualStyleBackColor = true;
			this.simpleTargetRadioButton.CheckedChanged += new System.EventHandler(this.targetRadioButton_CheckedChanged);
			// 
			// exemptionCodesGroupBox
			// 
			resources.ApplyResources(this.exemptionCodesGroupBox, "exemptionCodesGroupBox");
			this.exemptionCodesGroupBox.BackColor = System.Drawing.Color.FromArgb(70, 77, 86);
			this.exemptionCodesGroupBox.Controls.Add(this.exemptionCodeListPanel);
			this.exemptionCodesGroupBox.Controls.Add(this.showLineCheckBox);
			this.exemptionCodesGroupBox.ForeColor = System.Drawing.Color.White;
			this.exemptionCodesGroupBox.Name = "exemptionCodesGroupBox";
			this.exemptionCodesGroupBox.TabStop = false;
			// 
			// exemptionCodeListPanel
			// 
			resources.ApplyResources(this.exemptionCodeListPanel, "exemptionCodeListPanel");
			this.exemptionCodeListPanel.Controls.Add(this.downExCodeButton);
			this.exemptionCodeListPanel.Controls.Add(this.removeExCodeButton);
			this.exemptionCodeListPanel.Controls.Add(this.upExCodeButton);
			this.exemptionCodeListPanel.Controls.Add(this.addExCodeButton);
			this.exemptionCodeListPanel.Controls.Add(this.exemptionCodesListView);
			this.exemptionCodeListPanel.Name = "exemptionCodeListPanel";
			// 
			// downExCodeButton
			// 
			resources.ApplyResources(this.downExCodeButton, "downExCodeButton");
			this.downExCodeButton.IsSelected = false;
			this.downExCodeButton.Name = "downExCodeButton";
			this.downExCodeButton.OdlButtonGroup = OCL_UI.OdlButtonGroup.Primary;
			this.downExCodeButton.UseVisualStyleBackColor = true;
			this.downExCodeButton.Click += new System.EventHandler(this.downExCodeButton_Click);
			// 
			// removeExCodeButton
			// 
			resources.ApplyResources(this.removeExCodeButton, "removeExCodeButton");
			this.removeExCodeButton.IsSelected = false;
			this.removeExCodeButton.Name = "removeExCodeButton";
			this.removeExCodeButton.OdlButtonGroup = OCL_UI.OdlButtonGroup.Secondary;
			this.removeExCodeButton.UseVisualStyleBackColor = true;
			this.removeExCodeButton.Click += new System.EventHandler(this.removeExCodeButton_Click);
			// 
			// upExCodeButton
			// 
			resources.ApplyResources(this.upExCodeButton, "upExCodeButton");
			this.upExCodeButton.IsSelected = false;
			this.upExCodeButton.Name = "upExCodeButton";
			this.upExCodeButton.OdlButtonGroup = OCL_UI.OdlButtonGroup.Primary;
			this.upExCodeButton.UseVisualStyleBackColor = true;
			this.upExCodeButton.Click += new System.EventHandler(this.upExCodeButton_Click);
			// 
			// addExCodeButton
			// 
			resources.ApplyResources(this.addExCodeButton, "addExCodeButton");
			this.addExCodeButton.IsSelected = false;
			this.addExCodeButton.Name = "addExCodeButton";
			this.addExCodeButton.OdlButtonGroup = OCL_UI.OdlButtonGroup.Secondary;
			this.addExCodeButton.UseVisualStyleBackColor = true;
			this.addExCodeButton.Click += new System.EventHandler(this.addExCodeButton_Click);
			// 
			// exemptionCodesListView
			// 
			resources.ApplyResources(this.exemptionCodesListView, "exemptionCodesListView");
			this.exemptionCodesListView.BackColor = System.Drawing.Color.FromArgb(70, 77, 86);
			this.exemptionCodesListView.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.exemptionCodesListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
			this.codeHeader,
			this.descriptionHeader});
			this.exemptionCodesListView.ForeColor = System.Drawing.Color.White;
			this.exemptionCodesListView.FullRowSelect = true;
			this.exemptionCodesListView.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
			this.exemptionCodesListView.HideSelection = false;
			this.exemptionCodesListView.MouseLocation = new System.Drawing.Point(-1, -1);
			this.exemptionCodesListView.MouseState = OCL_UI.MouseState.OUT;
			this.exemptionCodesListView.MultiSelect = false;
			this.exemptionCodesListView.Name = "exemptionCodesListView";
			this.exemptionCodesListView.OwnerDraw = true;
			this.exemptionCodesListView.UseCompatibleStateImageBehavior = false;
			this.exemptionCodesListView.View = System.Windows.Forms.View.Details;
			this.exemptionCodesListView.ColumnWidthChanged += new System.Windows.Forms.ColumnWidthChangedEventHandler(this.exemptionCodesListView_ColumnWidthChanged);
			this.exemptionCodesListView.SelectedIndexChanged += new System.EventHandler(this.exemptionCodesListView_SelectedIndexChanged);
			this.exemptionCodesListView.SizeChanged += new System.EventHandler(this.exemptionCodesListView_SizeChanged);
			// 
			// codeHeader
			// 
			resources.ApplyResources(this.codeHeader, "codeHeader");
			// 
			// descriptionHeader
			// 
			resources.ApplyResources(this.descriptionHeader, "descriptionHeader");
			// 
			// showLineCheckBox
			// 
			resources.ApplyResources(this.showLineCheckBox, "showLineCheckBox");
			this.showLineCheckBox.BackColor = System.Drawing.Color.FromArgb(70, 77, 86);
			this.showLineCheckBox.ForeColor = System.Drawing.Color.White;
			this.showLineCheckBox.Name = "showLineCheckBox";
			this.showLineCheckBox.UseVisualStyleBackColor = true;
			// 
			// okButton
			// 
			resources.ApplyResources(this.okButton, "okButton");
			this.okButton.IsSelected = false;
			this.okButton.Name = "okButton";
			this.okButton.OdlButtonGroup = OCL_UI.OdlButtonGroup.Primary;
			this.okButton.UseVisualStyleBackColor = true;
			this.okButton.Click += new System.EventHandler(this.okButton_Click);
			// 
			// cancelButton
			// 
			resources.ApplyResources(this.cancelButton, "cancelButton");
			this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cancelButton.IsSelected = false;
			this.cancelButton.Name = "cancelButton";
			this.cancelButton.OdlButtonGroup = OCL_UI.OdlButtonGroup.Secondary;
			this.cancelButton.UseVisualStyleBackColor = true;
			// 
			// errorProvider
			// 
			this.errorProvider.ContainerControl = this;
			resources.ApplyResources(this.errorProvider, "errorProvider");
			// 
			// regexHintContextMenuStrip
			// 
			this.regexHintContextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.anySingleCharacterToolStripMenuItem,
			this.zeroOrMoreToolStripMenuItem,
			this.oneOrMoreToolStripMenuItem,
			this.zeroOrOneoptionalToolStripMenuItem,
			this.toolStripSeparator1,
			this.wordBoundaryToolStripMenuItem,
			this.digitToolStripMenuItem,
			this.oneOrMoreDigitsToolStripMenuItem,
			this.whitespaceToolStripMenuItem,
			this.nonWhitespaceToolStripMenuItem,
			this.toolStripSeparator2,
			this.characterSetToolStripMenuItem,
			this.notCharacterSetToolStripMenuItem,
			this.oneOrMoreAlphabeticCharactersToolStripMenuItem,
			this.toolStripSeparator3,
			this.escapeCharacterToolStripMenuItem,
			this.escapedStarToolStripMenuItem,
			this.escapedPlusSignToolStripMenuItem,
			this.escapedBackslashCharacterToolStripMenuItem,
			this.toolStripSeparator4,
			this.orToolStripMenuItem,
			this.groupToolStripMenuItem});
			this.regexHintContextMenuStrip.Name = "contextMenuStrip";
			this.regexHintContextMenuStrip.ShowImageMargin = false;
			resources.ApplyResources(this.regexHintContextMenuStrip, "regexHintContextMenuStrip");
			// 
			// anySingleCharacterToolStripMenuItem
			// 
			this.anySingleCharacterToolStripMenuItem.Name = "anySingleCharacterToolStripMenuItem";
			resources.ApplyResources(this.anySingleCharacterToolStripMenuItem, "anySingleCharacterToolStripMenuItem");
			this.anySingleCharacterToolStripMenuItem.Click += new System.EventHandler(this.anySingleCharacterToolStripMenuItem_Click);
			// 
			// zeroOrMoreToolStripMenuItem
			// 
			this.zeroOrMoreToolStripMenuItem.Name = "zeroOrMoreToolStripMenuItem";
			resources.ApplyResources(this.zeroOrMoreToolStripMenuItem, "zeroOrMoreToolStripMenuItem");
			this.zeroOrMoreToolStripMenuItem.Click += new System.EventHandler(this.zeroOrMoreToolStripMenuItem_Click);
			// 
			// oneOrMoreToolStripMenuItem
			// 
			this.oneOrMoreToolStripMenuItem.Name = "oneOrMoreToolStripMenuItem";
			resources.ApplyResources(this.oneOrMoreToolStripMenuItem, "oneOrMoreToolStripMenuItem");
			this.oneOrMoreToolStripMenuItem.Click += new System.EventHandler(this.oneOrMoreToolStripMenuItem_Click);
			// 
			// zeroOrOneoptionalToolStripMenuItem
			// 
			this.zeroOrOneoptionalToolStripMenuItem.Name = "zeroOrOneoptionalToolStripMenuItem";
			resources.ApplyResources(this.zeroOrOneoptionalToolStripMenuItem, "zeroOrOneoptionalToolStripMenuItem");
			this.zeroOrOneoptionalToolStripMenuItem.Click += new System.EventHandler(this.zeroOrOneoptionalToolStripMenuItem_Click);
			// 
			// toolStripSeparator1
			// 
			this.toolStripSeparator1.Name = "toolStripSeparator1";
			resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
			// 
			// wordBoundaryToolStripMenuItem
			// 
			this.wordBoundaryToolStripMenuItem.Name = "wordBoundaryToolStripMenuItem";
			resources.ApplyResources(this.wordBoundaryToolStripMenuItem, "wordBoundaryToolStripMenuItem");
			this.wordBoundaryToolStripMenuItem.Click += new System.EventHandler(this.wordBoundaryToolStripMenuItem_Click);
			// 
			// digitToolStripMenuItem
			// 
			this.digitToolStripMenuItem.Name = "digitToolStripMenuItem";
			resources.ApplyResources(this.digitToolStripMenuItem, "digitToolStripMenuItem");
			this.digitToolStripMenuItem.Click += new System.EventHandler(this.digitToolStripMenuItem_Click);
			// 
			// oneOrMoreDigitsToolStripMenuItem
			// 
			this.oneOrMoreDigitsToolStripMenuItem.Name = "oneOrMoreDigitsToolStripMenuItem";
			resources.ApplyResources(this.oneOrMoreDigitsToolStripMenuItem, "oneOrMoreDigitsToolStripMenuItem");
			this.oneOrMoreDigitsToolStripMenuItem.Click += new System.EventHandler(this.oneOrMoreDigitsToolStripMenuItem_Click);
			// 
			// whitespaceToolStripMenuItem
			// 
			this.whitespaceToolStripMenuItem.Name = "whitespaceToolStripMenuItem";
			resources.ApplyResources(this.whitespaceToolStripMenuItem, "whitespaceToolStripMenuItem");
			this.whitespaceToolStripMenuItem.Click += new System.EventHandler(this.whitespaceToolStripMenuItem_Click);
			// 
			// nonWhitespaceToolStripMenuItem
			// 
			this.nonWhitespaceToolStripMenuItem.Name = "nonWhitespaceToolStripMenuItem";
			resources.ApplyResources(this.nonWhitespaceToolStripMenuItem, "nonWhitespaceToolStripMenuItem");
			this.nonWhitespaceToolStripMenuItem.Click += new System.EventHandler(this.nonWhitespaceToolStripMenuItem_Click);
			// 
			// toolStripSeparator2
			// 
			this.toolStripSeparator2.Name = "toolStripSeparator2";
			resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
			// 
			// characterSetToolStripMenuItem
			// 
			this.characterSetToolStripMenuItem.Name = "characterSetToolStripMenuItem";
			resources.ApplyResources(this.characterSetToolStripMenuItem, "characterSetToolStripMenuItem");
			this.characterSetToolStripMenuItem.Click += new System.EventHandler(this.characterSetToolStripMenuItem_Click);
			// 
			// notCharacterSetToolStripMenuItem
			// 
			this.notCharacterSetToolStripMenuItem.Name = "notCharacterSetToolStripMenuItem";
			resources.ApplyResources(this.notCharacterSetToolStripMenuItem, "notCharacterSetToolStripMenuItem");
			this.notCharacterSetToolStripMenuItem.Click += new System.EventHandler(this.notCharacterSetToolStripMenuItem_Click);
			// 
			// oneOrMoreAlphabeticCharactersToolStripMenuItem
			// 
			this.oneOrMoreAlphabeticCharactersToolStripMenuItem.Name = "oneOrMoreAlphabeticCharactersToolStripMenuItem";
			resources.ApplyResources(this.oneOrMoreAlphabeticCharactersToolStripMenuItem, "oneOrMoreAlphabeticCharactersToolStripMenuItem");
			this.oneOrMoreAlphabeticCharactersToolStripMenuItem.Click += new System.EventHandler(this.oneOrMoreAlphabeticCharactersToolStripMenuItem_Click);
			// 
			// toolStripSeparator3
			// 
			this.toolStripSeparator3.Name = "toolStripSeparator3";
			resources.ApplyResources(this.toolStripSeparator3, "toolStripSeparator3");
			// 
			// escapeCharacterToolStripMenuItem
			// 
			this.escapeCharacterToolStripMenuItem.Name = "escapeCharacterToolStripMenuItem";
			resources.ApplyResources(this.escapeCharacterToolStripMenuItem, "escapeCharacterToolStripMenuItem");
			this.escapeCharacterToolStripMenuItem.Click += new System.EventHandler(this.escapeCharacterToolStripMenuItem_Click);
			// 
			// escapedStarToolStripMenuItem
			// 
			this.escapedStarToolStripMenuItem.Name = "escapedStarToolStripMenuItem";
			resources.ApplyResources(this.escapedStarToolStripMenuItem, "escapedStarToolStripMenuItem");
			this.escapedStarToolStripMenuItem.Click += new System.EventHandler(this.escapedStarToolStripMenuItem_Click);
			// 
			// escapedPlusSignToolStripMenuItem
			// 
			this.escapedPlusSignToolStripMenuItem.Name = "escapedPlusSignToolStripMenuItem";
			resources.ApplyResources(this.escapedPlusSignToolStripMenuItem, "escapedPlusSignToolStripMenuItem");
			this.escapedPlusSignToolStripMenuItem.Click += new System.EventHandler(this.escapedPlusSignToolStripMenuItem_Click);
			// 
			// escapedBackslashCharacterToolStripMenuItem
			// 
			this.escapedBackslashCharacterToolStripMenuItem.Name = "escapedBackslashCharacterToolStripMenuItem";
			resources.ApplyResources(this.escapedBackslashCharacterToolStripMenuItem, "escapedBackslashCharacterToolStripMenuItem");
			this.escapedBackslashCharacterToolStripMenuItem.Click += new System.EventHandler(this.escapedBackslashToolStripMenuItem_Click);
			// 
			// toolStripSeparator4
			// 
			this.toolStripSeparator4.Name = "toolStripSeparator4";
			resources.ApplyResources(this.toolStripSeparator4, "toolStripSeparator4");
			// 
			// orToolStripMenuItem
			// 
			this.orToolStripMenuItem.Name = "orToolStripMenuItem";
			resources.ApplyResources(this.orToolStripMenuItem, "orToolStripMenuItem");
			this.orToolStripMenuItem.Click += new System.EventHandler(this.orToolStripMenuItem_Click);
			// 
			// groupToolStripMenuItem
			// 
			this.groupToolStripMenuItem.Name = "groupToolStripMenuItem";
			resources.ApplyResources(this.groupToolStripMenuItem, "groupToolStripMenuItem");
			this.groupToolStripMenuItem.Click += new System.EventHandler(this.groupToolStripMenuItem_Click);
			// 
			// SearchTargetForm
			// 
			this.AcceptButton = this.okButton;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.cancelButton;
			this.Controls.Add(this.exemptionCodesGroupBox);
			this.Controls.Add(this.okButton);
			this.Controls.Add(this.cancelButton);
			this.Controls.Add(this.searchForGroupBox);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "SearchTargetForm";
			this.ShowInTaskbar = false;
			this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.SearchTargetForm2_FormClosed);
			this.Load += new System.EventHandler(this.SearchTargetForm2_Load);
			this.searchForGroupBox.ResumeLayout(false);
			this.searchForGroupBox.PerformLayout();
			this.exemptionCodesGroupBox.ResumeLayout(false);
			this.exemptionCodesGroupBox.PerformLayout();
			this.exemptionCodeListPanel.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
			this.regexHintContextMenuStrip.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion

		private OCL_UI.OdlGroupBox searchForGroupBox;
		private OCL_UI.OdlLabel customRegExLabel;
		private OCL_UI.OdlComboBoxSimple complexSearchTargetComboBox;
		private OCL_UI.OdlCheckBox wholeWordCheckBox;
		private OCL_UI.OdlCheckBox matchCaseCheckBox;
		private OCL_UI.OdlTextBoxSimple simpleSearchTargetTextBox;
		private OCL_UI.OdlRadioButton complexTargetRadioButton;
		private OCL_UI.OdlRadioButton simpleTargetRadioButton;
		private OCL_UI.OdlButton customRegExHintButton;
		private OCL_UI.OdlTextBoxSimple customRegExTextBox;
		private OCL_UI.OdlTextBoxSimple customRegExNameTextBox;
		private OCL_UI.OdlLabel customRegExNameLabel;
		private OCL_UI.OdlGroupBox exemptionCodesGroupBox;
		private OCL_UI.OdlButton downExCodeButton;
		private OCL_UI.OdlButton upExCodeButton;
		private OCL_UI.OdlButton removeExCodeButton;
		private OCL_UI.OdlButton addExCodeButton;
		private OCL_UI.OdlCheckBox showLineCheckBox;
		private OCL_UI.OdlListView exemptionCodesListView;
		private System.Windows.Forms.ColumnHeader codeHeader;
		private System.Windows.Forms.ColumnHeader descriptionHeader;
		private OCL_UI.OdlButton okButton;
		private OCL_UI.OdlButton cancelButton;
		private System.Windows.Forms.ErrorProvider errorProvider;
		private System.Windows.Forms.ContextMenuStrip regexHintContextMenuStrip;
		private System.Windows.Forms.ToolStripMenuItem anySingleCharacterToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem zeroOrMoreToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem oneOrMoreToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem zeroOrOneoptionalToolStripMenuItem;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
		private System.Windows.Forms.ToolStripMenuItem wordBoundaryToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem digitToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem oneOrMoreDigitsToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem whitespaceToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem nonWhitespaceToolStripMenuItem;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
		private System.Windows.Forms.ToolStripMenuItem characterSetToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem notCharacterSetToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem oneOrMoreAlphabeticCharactersToolStripMenuItem;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
		private System.Windows.Forms.ToolStripMenuItem escapeCharacterToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem escapedStarToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem escapedPlusSignToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem escapedBackslashCharacterToolStripMenuItem;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
		private System.Windows.Forms.ToolStripMenuItem orToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem groupToolStripMenuItem;
		private System.Windows.Forms.Panel exemptionCodeListPanel;
	}
}
