using OCL_UI;

namespace RapidRedactSharedUI
{
    partial class SettingsLicence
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

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SettingsLicence));
            this.buttonChangeOfflineLicense = new OCL_UI.OdlButton();
            this.emailContactTextBox = new OCL_UI.OdlTextBoxSimple();
            this.webContactTextBox = new OCL_UI.OdlTextBoxSimple();
            this.supportContactTextBox = new OCL_UI.OdlTextBoxSimple();
            this.groupBox1 = new OCL_UI.OdlGroupBox();
            this.label5 = new OCL_UI.OdlLabel();
            this.label4 = new OCL_UI.OdlLabel();
            this.label3 = new OCL_UI.OdlLabel();
            this.featuresListView = new OCL_UI.OdlListView();
            this.licensedColumnHeader = new System.Windows.Forms.ColumnHeader();
            this.featureColumnHeader = new System.Windows.Forms.ColumnHeader();
            this.imageList = new System.Windows.Forms.ImageList(this.components);
            this.custLocnLabel = new OCL_UI.OdlLabel();
            this.licenceHolderGroupBox = new OCL_UI.OdlGroupBox();
            this.buttonChangeSubscription = new OCL_UI.OdlButton();
            this.labelTitle = new OCL_UI.OdlLabel();
            this.groupBox1.SuspendLayout();
            this.licenceHolderGroupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // buttonChangeOfflineLicense
            // 
            resources.ApplyResources(this.buttonChangeOfflineLicense, "buttonChangeOfflineLicense");
            this.buttonChangeOfflineLicense.IsSelected = false;
            this.buttonChangeOfflineLicense.Name = "buttonChangeOfflineLicense";
            this.buttonChangeOfflineLicense.OdlButtonGroup = OCL_UI.OdlButtonGroup.Secondary;
            this.buttonChangeOfflineLicense.UseVisualStyleBackColor = true;
            this.buttonChangeOfflineLicense.Click += new System.EventHandler(this.buttonChangeOfflineLicense_Click);
            // 
            // emailContactTextBox
            // 
            resources.ApplyResources(this.emailContactTextBox, "emailContactTextBox");
            this.emailContactTextBox.BackColor = System.Drawing.SystemColors.ControlDark;
            this.emailContactTextBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.emailContactTextBox.Cursor = System.Windows.Forms.Cursors.Hand;
            this.emailContactTextBox.ForeColor = System.Drawing.SystemColors.ControlText;
            this.emailContactTextBox.Name = "emailContactTextBox";
            this.emailContactTextBox.ReadOnly = true;
            this.emailContactTextBox.TabStop = false;
            this.emailContactTextBox.Click += new System.EventHandler(this.emailContactTextBox_Click);
            // 
            // webContactTextBox
            // 
            resources.ApplyResources(this.webContactTextBox, "webContactTextBox");
            this.webContactTextBox.BackColor = System.Drawing.SystemColors.ControlDark;
            this.webContactTextBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.webContactTextBox.Cursor = System.Windows.Forms.Cursors.Hand;
            this.webContactTextBox.ForeColor = System.Drawing.SystemColors.ControlText;
            this.webContactTextBox.Name = "webContactTextBox";
            this.webContactTextBox.ReadOnly = true;
            this.webContactTextBox.TabStop = false;
            this.webContactTextBox.Click += new System.EventHandler(this.webContactTextBox_Click);
            // 
            // supportContactTextBox
            // 
            resources.ApplyResources(this.supportContactTextBox, "supportContactTextBox");
            this.supportContactTextBox.BackColor = System.Drawing.SystemColors.ControlDark;
            this.supportContactTextBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.supportContactTextBox.Cursor = System.Windows.Forms.Cursors.Hand;
            this.supportContactTextBox.ForeColor = System.Drawing.SystemColors.ControlText;
            this.supportContactTextBox.Name = "supportContactTextBox";
            this.supportContactTextBox.ReadOnly = true;
            this.supportContactTextBox.TabStop = false;
            this.supportContactTextBox.Click += new System.EventHandler(this.supportContactTextBox_Click);
            // 
            // groupBox1
            // 
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.BackColor = System.Drawing.Color.Transparent;
            this.groupBox1.Controls.Add(this.emailContactTextBox);
            this.groupBox1.Controls.Add(this.supportContactTextBox);
            this.groupBox1.Controls.Add(this.webContactTextBox);
            this.groupBox1.Controls.Add(this.label5);
            this.groupBox1.Controls.Add(this.label4);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.ForeColor = System.Drawing.SystemColors.ControlText;
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.BackColor = System.Drawing.Color.Transparent;
            this.label5.ForeColor = System.Drawing.Color.Black;
            this.label5.Name = "label5";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.BackColor = System.Drawing.Color.Transparent;
            this.label4.ForeColor = System.Drawing.Color.Black;
            this.label4.Name = "label4";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.BackColor = System.Drawing.Color.Transparent;
            this.label3.ForeColor = System.Drawing.Color.Black;
            this.label3.Name = "label3";
            // 
            // featuresListView
            // 
            resources.ApplyResources(this.featuresListView, "featuresListView");
            this.featuresListView.BackColor = System.Drawing.SystemColors.ControlDark;
            this.featuresListView.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.featuresListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.licensedColumnHeader,
            this.featureColumnHeader});
            this.featuresListView.ForeColor = System.Drawing.Color.White;
            this.featuresListView.FullRowSelect = true;
            this.featuresListView.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.featuresListView.HideSelection = false;
            this.featuresListView.MouseLocation = new System.Drawing.Point(-1, -1);
            this.featuresListView.MouseState = OCL_UI.MouseState.OUT;
            this.featuresListView.MultiSelect = false;
            this.featuresListView.Name = "featuresListView";
            this.featuresListView.OwnerDraw = true;
            this.featuresListView.SmallImageList = this.imageList;
            this.featuresListView.UseCompatibleStateImageBehavior = false;
            this.featuresListView.View = System.Windows.Forms.View.Details;
            // 
            // licensedColumnHeader
            // 
            resources.ApplyResources(this.licensedColumnHeader, "licensedColumnHeader");
            // 
            // featureColumnHeader
            // 
            resources.ApplyResources(this.featureColumnHeader, "featureColumnHeader");
            // 
            // imageList
            // 
            this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
            this.imageList.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList.Images.SetKeyName(0, "No.PNG");
            this.imageList.Images.SetKeyName(1, "Yes.PNG");
            // 
            // custLocnLabel
            // 
            resources.ApplyResources(this.custLocnLabel, "custLocnLabel");
            this.custLocnLabel.BackColor = System.Drawing.Color.Transparent;
            this.custLocnLabel.ForeColor = System.Drawing.Color.Black;
            this.custLocnLabel.Name = "custLocnLabel";
            // 
            // licenceHolderGroupBox
            // 
            resources.ApplyResources(this.licenceHolderGroupBox, "licenceHolderGroupBox");
            this.licenceHolderGroupBox.BackColor = System.Drawing.Color.Transparent;
            this.licenceHolderGroupBox.Controls.Add(this.custLocnLabel);
            this.licenceHolderGroupBox.ForeColor = System.Drawing.SystemColors.ControlText;
            this.licenceHolderGroupBox.Name = "licenceHolderGroupBox";
            this.licenceHolderGroupBox.TabStop = false;
            // 
            // buttonChangeSubscription
            // 
            resources.ApplyResources(this.buttonChangeSubscription, "buttonChangeSubscription");
            this.buttonChangeSubscription.IsSelected = false;
            this.buttonChangeSubscription.Name = "buttonChangeSubscription";
            this.buttonChangeSubscription.OdlButtonGroup = OCL_UI.OdlButtonGroup.Secondary;
            this.buttonChangeSubscription.UseVisualStyleBackColor = true;
            this.buttonChangeSubscription.Click += new System.EventHandler(this.buttonChangeSubscription_Click);
            // 
            // labelTitle
            // 
            resources.ApplyResources(this.labelTitle, "labelTitle");
            this.labelTitle.BackColor = System.Drawing.Color.Transparent;
            this.labelTitle.ForeColor = System.Drawing.Color.Black;
            this.labelTitle.Name = "labelTitle";
            // 
            // SettingsLicence
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.labelTitle);
            this.Controls.Add(this.buttonChangeSubscription);
            this.Controls.Add(this.licenceHolderGroupBox);
            this.Controls.Add(this.featuresListView);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.buttonChangeOfflineLicense);
            this.Name = "SettingsLicence";
            this.Load += new System.EventHandler(this.SettingsLicence_Load);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.licenceHolderGroupBox.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private OdlButton buttonChangeOfflineLicense;
        private OdlTextBoxSimple emailContactTextBox;
        private OdlTextBoxSimple webContactTextBox;
        private OdlTextBoxSimple supportContactTextBox;
        private OdlGroupBox groupBox1;
        private OdlLabel label5;
        private OdlLabel label4;
        private OdlLabel label3;
        private OdlListView featuresListView;
        private System.Windows.Forms.ColumnHeader licensedColumnHeader;
        private System.Windows.Forms.ColumnHeader featureColumnHeader;
        private System.Windows.Forms.ImageList imageList;
        private OdlLabel custLocnLabel;
        private OdlGroupBox licenceHolderGroupBox;
        private OdlButton buttonChangeSubscription;
        private OdlLabel labelTitle;
    }
}
