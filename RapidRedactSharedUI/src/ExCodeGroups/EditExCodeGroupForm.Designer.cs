namespace RapidRedactSharedUI.ExCodeGroups
{
	partial class EditExCodeGroupForm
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
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EditExCodeGroupForm));
			this.menuNameLabel = new OCL_UI.OdlLabel();
			this.groupNameTextBox = new OCL_UI.OdlTextBoxSimple();
			this.menuTreeView = new System.Windows.Forms.TreeView();
			this.imageList = new System.Windows.Forms.ImageList(this.components);
			this.addButton = new OCL_UI.OdlButton();
			this.editButton = new OCL_UI.OdlButton();
			this.moveUpButton = new OCL_UI.OdlButton();
			this.moveLeftButton = new OCL_UI.OdlButton();
			this.moveRightButton = new OCL_UI.OdlButton();
			this.moveDownButton = new OCL_UI.OdlButton();
			this.deleteButton = new OCL_UI.OdlButton();
			this.okButton = new OCL_UI.OdlButton();
			this.cancelButton = new OCL_UI.OdlButton();
			this.AddNodeContextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.addExemptionCodeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.addSubmenuToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolTip = new System.Windows.Forms.ToolTip(this.components);
			this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
			this.AddNodeContextMenu.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
			this.SuspendLayout();
			// 
			// menuNameLabel
			// 
			this.menuNameLabel.AutoSize = true;
			this.menuNameLabel.BackColor = System.Drawing.Color.Transparent;
			this.menuNameLabel.Font = new System.Drawing.Font("Segoe UI", 9F);
			this.menuNameLabel.ForeColor = System.Drawing.Color.Black;
			this.menuNameLabel.Location = new System.Drawing.Point(12, 42);
			this.menuNameLabel.Name = "menuNameLabel";
			this.menuNameLabel.Size = new System.Drawing.Size(42, 15);
			this.menuNameLabel.TabIndex = 0;
			this.menuNameLabel.Text = "&Name:";
			// 
			// groupNameTextBox
			// 
			this.groupNameTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.groupNameTextBox.BackColor = System.Drawing.SystemColors.ControlDark;
			this.groupNameTextBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.groupNameTextBox.Font = new System.Drawing.Font("Segoe UI", 9F);
			this.groupNameTextBox.ForeColor = System.Drawing.SystemColors.ControlText;
			this.groupNameTextBox.Location = new System.Drawing.Point(56, 39);
			this.groupNameTextBox.Name = "groupNameTextBox";
			this.groupNameTextBox.Size = new System.Drawing.Size(256, 23);
			this.groupNameTextBox.TabIndex = 1;
			this.groupNameTextBox.TextChanged += new System.EventHandler(this.groupNameTextBox_TextChanged);
			// 
			// menuTreeView
			// 
			this.menuTreeView.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.menuTreeView.FullRowSelect = true;
			this.menuTreeView.HideSelection = false;
			this.menuTreeView.ImageIndex = 0;
			this.menuTreeView.ImageList = this.imageList;
			this.menuTreeView.Location = new System.Drawing.Point(13, 74);
			this.menuTreeView.Name = "menuTreeView";
			this.menuTreeView.SelectedImageIndex = 0;
			this.menuTreeView.ShowNodeToolTips = true;
			this.menuTreeView.Size = new System.Drawing.Size(299, 216);
			this.menuTreeView.TabIndex = 4;
			this.menuTreeView.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.menuTreeView_AfterSelect);
			this.menuTreeView.NodeMouseDoubleClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.menuTreeView_NodeMouseDoubleClick);
			this.menuTreeView.KeyDown += new System.Windows.Forms.KeyEventHandler(this.menuTreeView_KeyDown);
			// 
			// imageList
			// 
			this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
			this.imageList.TransparentColor = System.Drawing.Color.Transparent;
			this.imageList.Images.SetKeyName(0, "blankButton.png");
			this.imageList.Images.SetKeyName(1, "dropMenuButton.png");
			// 
			// addButton
			// 
			this.addButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.addButton.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.addButton.IsSelected = false;
			this.addButton.Location = new System.Drawing.Point(320, 74);
			this.addButton.Name = "addButton";
			this.addButton.OdlButtonGroup = OCL_UI.OdlButtonGroup.Secondary;
			this.addButton.Size = new System.Drawing.Size(67, 23);
			this.addButton.TabIndex = 5;
			this.addButton.Text = "&Add";
			this.addButton.UseVisualStyleBackColor = true;
			this.addButton.Click += new System.EventHandler(this.addButton_Click);
			// 
			// editButton
			// 
			this.editButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.editButton.IsSelected = false;
			this.editButton.Location = new System.Drawing.Point(320, 104);
			this.editButton.Name = "editButton";
			this.editButton.OdlButtonGroup = OCL_UI.OdlButtonGroup.Secondary;
			this.editButton.Size = new System.Drawing.Size(67, 23);
			this.editButton.TabIndex = 6;
			this.editButton.Text = "&Edit";
			this.editButton.UseVisualStyleBackColor = true;
			this.editButton.Click += new System.EventHandler(this.editButton_Click);
			// 
			// moveUpButton
			// 
			this.moveUpButton.Anchor = System.Windows.Forms.AnchorStyles.Right;
			this.moveUpButton.Image = ((System.Drawing.Image)(resources.GetObject("moveUpButton.Image")));
			this.moveUpButton.IsSelected = false;
			this.moveUpButton.Location = new System.Drawing.Point(338, 146);
			this.moveUpButton.Name = "moveUpButton";
			this.moveUpButton.OdlButtonGroup = OCL_UI.OdlButtonGroup.Primary;
			this.moveUpButton.Size = new System.Drawing.Size(30, 23);
			this.moveUpButton.TabIndex = 7;
			this.moveUpButton.UseVisualStyleBackColor = true;
			this.moveUpButton.Click += new System.EventHandler(this.moveUpButton_Click);
			// 
			// moveLeftButton
			// 
			this.moveLeftButton.Anchor = System.Windows.Forms.AnchorStyles.Right;
			this.moveLeftButton.Image = ((System.Drawing.Image)(resources.GetObject("moveLeftButton.Image")));
			this.moveLeftButton.IsSelected = false;
			this.moveLeftButton.Location = new System.Drawing.Point(321, 175);
			this.moveLeftButton.Name = "moveLeftButton";
			this.moveLeftButton.OdlButtonGroup = OCL_UI.OdlButtonGroup.Primary;
			this.moveLeftButton.Size = new System.Drawing.Size(30, 23);
			this.moveLeftButton.TabIndex = 8;
			this.moveLeftButton.UseVisualStyleBackColor = true;
			this.moveLeftButton.Click += new System.EventHandler(this.moveLeftButton_Click);
			// 
			// moveRightButton
			// 
			this.moveRightButton.Anchor = System.Windows.Forms.AnchorStyles.Right;
			this.moveRightButton.Image = ((System.Drawing.Image)(resources.GetObject("moveRightButton.Image")));
			this.moveRightButton.IsSelected = false;
			this.moveRightButton.Location = new System.Drawing.Point(357, 175);
			this.moveRightButton.Name = "moveRightButton";
			this.moveRightButton.OdlButtonGroup = OCL_UI.OdlButtonGroup.Primary;
			this.moveRightButton.Size = new System.Drawing.Size(30, 23);
			this.moveRightButton.TabIndex = 9;
			this.moveRightButton.UseVisualStyleBackColor = true;
			this.moveRightButton.Click += new System.EventHandler(this.moveRightButton_Click);
			// 
			// moveDownButton
			// 
			this.moveDownButton.Anchor = System.Windows.Forms.AnchorStyles.Right;
			this.moveDownButton.Image = ((System.Drawing.Image)(resources.GetObject("moveDownButton.Image")));
			this.moveDownButton.IsSelected = false;
			this.moveDownButton.Location = new System.Drawing.Point(338, 204);
			this.moveDownButton.Name = "moveDownButton";
			this.moveDownButton.OdlButtonGroup = OCL_UI.OdlButtonGroup.Primary;
			this.moveDownButton.Size = new System.Drawing.Size(30, 23);
			this.moveDownButton.TabIndex = 10;
			this.moveDownButton.UseVisualStyleBackColor = true;
			this.moveDownButton.Click += new System.EventHandler(this.moveDownButton_Click);
			// 
			// deleteButton
			// 
			this.deleteButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.deleteButton.IsSelected = false;
			this.deleteButton.Location = new System.Drawing.Point(320, 267);
			this.deleteButton.Name = "deleteButton";
			this.deleteButton.OdlButtonGroup = OCL_UI.OdlButtonGroup.Secondary;
			this.deleteButton.Size = new System.Drawing.Size(67, 23);
			this.deleteButton.TabIndex = 11;
			this.deleteButton.Text = "&Delete";
			this.deleteButton.UseVisualStyleBackColor = true;
			this.deleteButton.Click += new System.EventHandler(this.deleteButton_Click);
			// 
			// okButton
			// 
			this.okButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.okButton.IsSelected = false;
			this.okButton.Location = new System.Drawing.Point(231, 319);
			this.okButton.Name = "okButton";
			this.okButton.OdlButtonGroup = OCL_UI.OdlButtonGroup.Primary;
			this.okButton.Size = new System.Drawing.Size(75, 23);
			this.okButton.TabIndex = 12;
			this.okButton.Text = "OK";
			this.okButton.UseVisualStyleBackColor = true;
			this.okButton.Click += new System.EventHandler(this.okButton_Click);
			// 
			// cancelButton
			// 
			this.cancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cancelButton.IsSelected = false;
			this.cancelButton.Location = new System.Drawing.Point(312, 319);
			this.cancelButton.Name = "cancelButton";
			this.cancelButton.OdlButtonGroup = OCL_UI.OdlButtonGroup.Secondary;
			this.cancelButton.Size = new System.Drawing.Size(75, 23);
			this.cancelButton.TabIndex = 13;
			this.cancelButton.Text = "Cancel";
			this.cancelButton.UseVisualStyleBackColor = true;
			this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
			// 
			// AddNodeContextMenu
			// 
			this.AddNodeContextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.addExemptionCodeToolStripMenuItem,
            this.addSubmenuToolStripMenuItem});
			this.AddNodeContextMenu.Name = "AddNodeContextMenu";
			this.AddNodeContextMenu.ShowImageMargin = false;
			this.AddNodeContextMenu.Size = new System.Drawing.Size(170, 48);
			// 
			// addExemptionCodeToolStripMenuItem
			// 
			this.addExemptionCodeToolStripMenuItem.Name = "addExemptionCodeToolStripMenuItem";
			this.addExemptionCodeToolStripMenuItem.Size = new System.Drawing.Size(169, 22);
			this.addExemptionCodeToolStripMenuItem.Text = "Add exemption code...";
			this.addExemptionCodeToolStripMenuItem.Click += new System.EventHandler(this.addExemptionCodeToolStripMenuItem_Click);
			// 
			// addSubmenuToolStripMenuItem
			// 
			this.addSubmenuToolStripMenuItem.Name = "addSubmenuToolStripMenuItem";
			this.addSubmenuToolStripMenuItem.Size = new System.Drawing.Size(169, 22);
			this.addSubmenuToolStripMenuItem.Text = "Add sub-menu...";
			this.addSubmenuToolStripMenuItem.Click += new System.EventHandler(this.addSubmenuToolStripMenuItem_Click);
			// 
			// errorProvider
			// 
			this.errorProvider.ContainerControl = this;
			this.errorProvider.Icon = ((System.Drawing.Icon)(resources.GetObject("errorProvider.Icon")));
			// 
			// EditExCodeGroupForm
			// 
			this.AcceptButton = this.okButton;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.cancelButton;
			this.ClientSize = new System.Drawing.Size(397, 362);
			this.Controls.Add(this.cancelButton);
			this.Controls.Add(this.okButton);
			this.Controls.Add(this.deleteButton);
			this.Controls.Add(this.moveDownButton);
			this.Controls.Add(this.moveRightButton);
			this.Controls.Add(this.moveLeftButton);
			this.Controls.Add(this.moveUpButton);
			this.Controls.Add(this.editButton);
			this.Controls.Add(this.addButton);
			this.Controls.Add(this.menuTreeView);
			this.Controls.Add(this.groupNameTextBox);
			this.Controls.Add(this.menuNameLabel);
			this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.KeyPreview = true;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.MinimumSize = new System.Drawing.Size(324, 324);
			this.Name = "EditExCodeGroupForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Name goes here - Exemption Code Group";
			this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.EditExCodeGroupForm_FormClosed);
			this.Load += new System.EventHandler(this.EditExCodeGroupForm_Load);
			this.AddNodeContextMenu.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion

		private OCL_UI.OdlLabel menuNameLabel;
		private OCL_UI.OdlTextBoxSimple groupNameTextBox;
		private System.Windows.Forms.TreeView menuTreeView;
		private OCL_UI.OdlButton addButton;
		private OCL_UI.OdlButton editButton;
		private OCL_UI.OdlButton moveUpButton;
		private OCL_UI.OdlButton moveLeftButton;
		private OCL_UI.OdlButton moveRightButton;
		private OCL_UI.OdlButton moveDownButton;
		private OCL_UI.OdlButton deleteButton;
		private OCL_UI.OdlButton okButton;
		private OCL_UI.OdlButton cancelButton;
		private System.Windows.Forms.ContextMenuStrip AddNodeContextMenu;
		private System.Windows.Forms.ToolStripMenuItem addExemptionCodeToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem addSubmenuToolStripMenuItem;
		private System.Windows.Forms.ToolTip toolTip;
		private System.Windows.Forms.ErrorProvider errorProvider;
		private System.Windows.Forms.ImageList imageList;
	}
}
