namespace RapidRedactSharedUI
{
	partial class AutomaticRedactionsForm
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AutomaticRedactionsForm));
			this.directionsLabel = new OCL_UI.OdlLabel();
			this.searchTargetsGroupBox = new OCL_UI.OdlGroupBox();
			this.readSearchTargetsButton = new OCL_UI.OdlButton();
			this.writeSearchTargetsButton = new OCL_UI.OdlButton();
			this.removeAllSearchTargetsButton = new OCL_UI.OdlButton();
			this.removeSearchTargetButton = new OCL_UI.OdlButton();
			this.changeSearchTargetButton = new OCL_UI.OdlButton();
			this.addSearchTargetButton = new OCL_UI.OdlButton();
			this.searchTargetListView = new OCL_UI.OdlListView();
			this.searchTargetColumnHeader = new System.Windows.Forms.ColumnHeader();
			this.exemptionCodesColumnHeader = new System.Windows.Forms.ColumnHeader();
			this.templateGroupBox = new OCL_UI.OdlGroupBox();
			this.templateComboBox = new OCL_UI.OdlComboBoxSimple();
			this.manageTemplatesButton = new OCL_UI.OdlButton();
			this.cancelButton = new OCL_UI.OdlButton();
			this.okButton = new OCL_UI.OdlButton();
			this.showWindowCheckBox = new OCL_UI.OdlCheckBox();
			this.openFileDialog = new System.Windows.Forms.OpenFileDialog();
			this.saveFileDialog = new System.Windows.Forms.SaveFileDialog();
			this.searchTargetsGroupBox.SuspendLayout();
			this.templateGroupBox.SuspendLayout();
			this.SuspendLayout();
			// 
			// directionsLabel
			// 
			resources.ApplyResources(this.directionsLabel, "directionsLabel");
			this.directionsLabel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(70)))), ((int)(((byte)(77)))), ((int)(((byte)(86)))));
			this.directionsLabel.ForeColor = System.Drawing.Color.White;
			this.directionsLabel.Name = "directionsLabel";
			// 
			// searchTargetsGroupBox
			// 
			resources.ApplyResources(this.searchTargetsGroupBox, "searchTargetsGroupBox");
			this.searchTargetsGroupBox.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(70)))), ((int)(((byte)(77)))), ((int)(((byte)(86)))));
			this.searchTargetsGroupBox.Controls.Add(this.readSearchTargetsButton);
			this.searchTargetsGroupBox.Controls.Add(this.writeSearchTargetsButton);
			this.searchTargetsGroupBox.Controls.Add(this.removeAllSearchTargetsButton);
			this.searchTargetsGroupBox.Controls.Add(this.removeSearchTargetButton);
			this.searchTargetsGroupBox.Controls.Add(this.changeSearchTargetButton);
			this.searchTargetsGroupBox.Controls.Add(this.addSearchTargetButton);
			this.searchTargetsGroupBox.Controls.Add(this.searchTargetListView);
			this.searchTargetsGroupBox.ForeColor = System.Drawing.Color.White;
			this.searchTargetsGroupBox.Name = "searchTargetsGroupBox";
			this.searchTargetsGroupBox.TabStop = false;
			// 
			// readSearchTargetsButton
			// 
			resources.ApplyResources(this.readSearchTargetsButton, "readSearchTargetsButton");
			this.readSearchTargetsButton.IsSelected = false;
			this.readSearchTargetsButton.Name = "readSearchTargetsButton";
			this.readSearchTargetsButton.OdlButtonGroup = OCL_UI.OdlButtonGroup.Secondary;
			this.readSearchTargetsButton.UseVisualStyleBackColor = true;
			this.readSearchTargetsButton.Click += new System.EventHandler(this.readSearchTargetsButton_Click);
			// 
			// writeSearchTargetsButton
			// 
			resources.ApplyResources(this.writeSearchTargetsButton, "writeSearchTargetsButton");
			this.writeSearchTargetsButton.IsSelected = false;
			this.writeSearchTargetsButton.Name = "writeSearchTargetsButton";
			this.writeSearchTargetsButton.OdlButtonGroup = OCL_UI.OdlButtonGroup.Secondary;
			this.writeSearchTargetsButton.UseVisualStyleBackColor = true;
			this.writeSearchTargetsButton.Click += new System.EventHandler(this.writeSearchTargetsButton_Click);
			// 
			// removeAllSearchTargetsButton
			// 
			resources.ApplyResources(this.removeAllSearchTargetsButton, "removeAllSearchTargetsButton");
			this.removeAllSearchTargetsButton.IsSelected = false;
			this.removeAllSearchTargetsButton.Name = "removeAllSearchTargetsButton";
			this.removeAllSearchTargetsButton.OdlButtonGroup = OCL_UI.OdlButtonGroup.Secondary;
			this.removeAllSearchTargetsButton.UseVisualStyleBackColor = true;
			this.removeAllSearchTargetsButton.Click += new System.EventHandler(this.removeAllSearchTargetsButton_Click);
			// 
			// removeSearchTargetButton
			// 
			resources.ApplyResources(this.removeSearchTargetButton, "removeSearchTargetButton");
			this.removeSearchTargetButton.IsSelected = false;
			this.removeSearchTargetButton.Name = "removeSearchTargetButton";
			this.removeSearchTargetButton.OdlButtonGroup = OCL_UI.OdlButtonGroup.Secondary;
			this.removeSearchTargetButton.UseVisualStyleBackColor = true;
			this.removeSearchTargetButton.Click += new System.EventHandler(this.removeSearchTargetButton_Click);
			// 
			// changeSearchTargetButton
			// 
			resources.ApplyResources(this.changeSearchTargetButton, "changeSearchTargetButton");
			this.changeSearchTargetButton.IsSelected = false;
			this.changeSearchTargetButton.Name = "changeSearchTargetButton";
			this.changeSearchTargetButton.OdlButtonGroup = OCL_UI.OdlButtonGroup.Secondary;
			this.changeSearchTargetButton.UseVisualStyleBackColor = true;
			this.changeSearchTargetButton.Click += new System.EventHandler(this.changeSearchTargetButton_Click);
			// 
			// addSearchTargetButton
			// 
			resources.ApplyResources(this.addSearchTargetButton, "addSearchTargetButton");
			this.addSearchTargetButton.IsSelected = false;
			this.addSearchTargetButton.Name = "addSearchTargetButton";
			this.addSearchTargetButton.OdlButtonGroup = OCL_UI.OdlButtonGroup.Secondary;
			this.addSearchTargetButton.UseVisualStyleBackColor = true;
			this.addSearchTargetButton.Click += new System.EventHandler(this.addSearchTargetButton_Click);
			// 
			// searchTargetListView
			// 
			resources.ApplyResources(this.searchTargetListView, "searchTargetListView");
			this.searchTargetListView.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(50)))), ((int)(((byte)(55)))), ((int)(((byte)(63)))));
			this.searchTargetListView.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.searchTargetListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.searchTargetColumnHeader,
            this.exemptionCodesColumnHeader});
			this.searchTargetListView.ForeColor = System.Drawing.Color.White;
			this.searchTargetListView.FullRowSelect = true;
			this.searchTargetListView.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
			this.searchTargetListView.HideSelection = false;
			this.searchTargetListView.MouseLocation = new System.Drawing.Point(-1, -1);
			this.searchTargetListView.MouseState = OCL_UI.MouseState.Up;
			this.searchTargetListView.Name = "searchTargetListView";
			this.searchTargetListView.OwnerDraw = true;
			this.searchTargetListView.UseCompatibleStateImageBehavior = false;
			this.searchTargetListView.View = System.Windows.Forms.View.Details;
			this.searchTargetListView.ColumnWidthChanged += new System.Windows.Forms.ColumnWidthChangedEventHandler(this.searchTargetListView_ColumnWidthChanged);
			this.searchTargetListView.SelectedIndexChanged += new System.EventHandler(this.searchTargetListView_SelectedIndexChanged);
			this.searchTargetListView.SizeChanged += new System.EventHandler(this.searchTargetListView_SizeChanged);
			this.searchTargetListView.DoubleClick += new System.EventHandler(this.searchTargetListView_DoubleClick);
			this.searchTargetListView.KeyDown += new System.Windows.Forms.KeyEventHandler(this.searchTargetListView_KeyDown);
			// 
			// searchTargetColumnHeader
			// 
			resources.ApplyResources(this.searchTargetColumnHeader, "searchTargetColumnHeader");
			// 
			// exemptionCodesColumnHeader
			// 
			resources.ApplyResources(this.exemptionCodesColumnHeader, "exemptionCodesColumnHeader");
			// 
			// templateGroupBox
			// 
			resources.ApplyResources(this.templateGroupBox, "templateGroupBox");
			this.templateGroupBox.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(70)))), ((int)(((byte)(77)))), ((int)(((byte)(86)))));
			this.templateGroupBox.Controls.Add(this.templateComboBox);
			this.templateGroupBox.Controls.Add(this.manageTemplatesButton);
			this.templateGroupBox.ForeColor = System.Drawing.Color.White;
			this.templateGroupBox.Name = "templateGroupBox";
			this.templateGroupBox.TabStop = false;
			// 
			// templateComboBox
			// 
			resources.ApplyResources(this.templateComboBox, "templateComboBox");
			this.templateComboBox.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(50)))), ((int)(((byte)(55)))), ((int)(((byte)(63)))));
			this.templateComboBox.DisplayMember = "Name";
			this.templateComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.templateComboBox.ForeColor = System.Drawing.Color.White;
			this.templateComboBox.FormattingEnabled = true;
			this.templateComboBox.Name = "templateComboBox";
			this.templateComboBox.DrawBorder = true;
			this.templateComboBox.DrawMode = System.Windows.Forms.DrawMode.Normal;
			this.templateComboBox.DropDownHeight = 200;
			this.templateComboBox.IsDroppedDown = false;
			this.templateComboBox.MaxDropDownItems = 8;
			this.templateComboBox.SelectedIndex = -1;
			this.templateComboBox.SelectedItem = null;
			this.templateComboBox.Sorted = false;
			this.templateComboBox.SelectedIndexChanged += new System.EventHandler(this.templateComboBox_SelectedIndexChanged);
			// 
			// manageTemplatesButton
			// 
			resources.ApplyResources(this.manageTemplatesButton, "manageTemplatesButton");
			this.manageTemplatesButton.IsSelected = false;
			this.manageTemplatesButton.Name = "manageTemplatesButton";
			this.manageTemplatesButton.OdlButtonGroup = OCL_UI.OdlButtonGroup.Secondary;
			this.manageTemplatesButton.UseVisualStyleBackColor = true;
			this.manageTemplatesButton.Click += new System.EventHandler(this.manageTemplatesButton_Click);
			// 
			// cancelButton
			// 
			resources.ApplyResources(this.cancelButton, "cancelButton");
			this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cancelButton.IsSelected = false;
			this.cancelButton.Name = "cancelButton";
			this.cancelButton.OdlButtonGroup = OCL_UI.OdlButtonGroup.Secondary;
			this.cancelButton.UseVisualStyleBackColor = true;
			this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
			// 
			// okButton
			// 
			resources.ApplyResources(this.okButton, "okButton");
			this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.okButton.IsSelected = false;
			this.okButton.Name = "okButton";
			this.okButton.OdlButtonGroup = OCL_UI.OdlButtonGroup.Primary;
			this.okButton.UseVisualStyleBackColor = true;
			this.okButton.Click += new System.EventHandler(this.OkButton_Click);
			// 
			// showWindowCheckBox
			// 
			resources.ApplyResources(this.showWindowCheckBox, "showWindowCheckBox");
			this.showWindowCheckBox.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(70)))), ((int)(((byte)(77)))), ((int)(((byte)(86)))));
			this.showWindowCheckBox.ForeColor = System.Drawing.Color.White;
			this.showWindowCheckBox.Name = "showWindowCheckBox";
			this.showWindowCheckBox.UseVisualStyleBackColor = true;
			// 
			// openFileDialog
			// 
			resources.ApplyResources(this.openFileDialog, "openFileDialog");
			this.openFileDialog.RestoreDirectory = true;
			// 
			// saveFileDialog
			// 
			this.saveFileDialog.DefaultExt = "xml";
			resources.ApplyResources(this.saveFileDialog, "saveFileDialog");
			this.saveFileDialog.RestoreDirectory = true;
			// 
			// AutomaticRedactionsForm
			// 
			this.AcceptButton = this.okButton;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.cancelButton;
			this.Controls.Add(this.okButton);
			this.Controls.Add(this.cancelButton);
			this.Controls.Add(this.templateGroupBox);
			this.Controls.Add(this.searchTargetsGroupBox);
			this.Controls.Add(this.directionsLabel);
			this.Controls.Add(this.showWindowCheckBox);
			this.KeyPreview = true;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "AutomaticRedactionsForm";
			this.ShowInTaskbar = false;
			this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.AutomaticRedactionsForm_FormClosed);
			this.Load += new System.EventHandler(this.AutomaticRedactionsForm_Load);
			this.searchTargetsGroupBox.ResumeLayout(false);
			this.templateGroupBox.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion

		private OCL_UI.OdlLabel directionsLabel;
		private OCL_UI.OdlGroupBox searchTargetsGroupBox;
		private OCL_UI.OdlGroupBox templateGroupBox;
		private OCL_UI.OdlButton manageTemplatesButton;
		private OCL_UI.OdlButton cancelButton;
		private OCL_UI.OdlButton okButton;
		private OCL_UI.OdlCheckBox showWindowCheckBox;
		private OCL_UI.OdlComboBoxSimple templateComboBox;
		private OCL_UI.OdlListView searchTargetListView;
		private OCL_UI.OdlButton addSearchTargetButton;
		private System.Windows.Forms.ColumnHeader searchTargetColumnHeader;
		private System.Windows.Forms.ColumnHeader exemptionCodesColumnHeader;
		private OCL_UI.OdlButton removeAllSearchTargetsButton;
		private OCL_UI.OdlButton removeSearchTargetButton;
		private OCL_UI.OdlButton changeSearchTargetButton;
		private OCL_UI.OdlButton readSearchTargetsButton;
		private OCL_UI.OdlButton writeSearchTargetsButton;
		private System.Windows.Forms.OpenFileDialog openFileDialog;
		private System.Windows.Forms.SaveFileDialog saveFileDialog;
	}
}
