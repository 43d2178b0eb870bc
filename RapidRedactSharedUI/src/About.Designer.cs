using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using OCL_UI;

namespace RapidRedactSharedUI
{
    partial class About
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private IContainer components = null;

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
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(About));
            labelPdfTronAck = new OdlLabel();
            labelUser = new OdlLabel();
            sidebarPictureBox = new System.Windows.Forms.PictureBox();
            labelLicensedUser = new OdlLabel();
            labelCopyright = new OdlLabel();
            labelVersion = new OdlLabel();
            emailContactTextBox = new TextBox();
            supportContactTextBox = new TextBox();
            webContactTextBox = new TextBox();
            labelSupport = new OdlLabel();
            labelEmail = new OdlLabel();
            labelWeb = new OdlLabel();
            panelLine = new Panel();
            labelContactDetails = new OdlLabel();
            ((System.ComponentModel.ISupportInitialize) (sidebarPictureBox)).BeginInit();
            SuspendLayout();
            // 
            // labelPdfTronAck
            // 
            labelPdfTronAck.BackColor = Color.Transparent;
            labelPdfTronAck.Font = new Font("Segoe UI", 9F);
            labelPdfTronAck.ForeColor = Color.White;
            labelPdfTronAck.ImeMode = ImeMode.NoControl;
            labelPdfTronAck.Location = new Point(270, 323);
            labelPdfTronAck.Name = "labelPdfTronAck";
            labelPdfTronAck.Size = new Size(424, 61);
            labelPdfTronAck.TabIndex = 18;
            labelPdfTronAck.Text =
                "PDF technology powered by PDFNet SDK copyright © PDFTron™ Systems Inc., \r\n2001-2016, and distributed by Contoso Software Pty under license. \r\nAll rights reserved.";
            // 
            // labelUser
            // 
            labelUser.Anchor =
                ((AnchorStyles)
                    ((AnchorStyles.Top | AnchorStyles.Left)
                     | AnchorStyles.Right));
            labelUser.AutoSize = true;
            labelUser.BackColor = Color.Transparent;
            labelUser.Font = new Font("Segoe UI", 9F);
            labelUser.ForeColor = Color.White;
            labelUser.ImeMode = ImeMode.NoControl;
            labelUser.Location = new Point(312, 67);
            labelUser.Name = "labelUser";
            labelUser.Size = new Size(84, 15);
            labelUser.TabIndex = 14;
            labelUser.Text = "User goes here";
            // 
            // sidebarPictureBox
            // 
            sidebarPictureBox.Image = SharedResources.about_side_image;
            sidebarPictureBox.ImeMode = ImeMode.NoControl;
            sidebarPictureBox.InitialImage = ((System.Drawing.Image) (resources.GetObject("sidebarPictureBox.InitialImage")));
            sidebarPictureBox.Location = new Point(0, 0);
            sidebarPictureBox.Name = "sidebarPictureBox";
            sidebarPictureBox.Size = new Size(247, 409);
            sidebarPictureBox.TabIndex = 10;
            sidebarPictureBox.TabStop = false;
            // 
            // labelLicensedUser
            // 
            labelLicensedUser.AutoSize = true;
            labelLicensedUser.BackColor = Color.Transparent;
            labelLicensedUser.Font = new Font("Segoe UI", 9F);
            labelLicensedUser.ForeColor = Color.White;
            labelLicensedUser.ImeMode = ImeMode.NoControl;
            labelLicensedUser.Location = new Point(270, 67);
            labelLicensedUser.Name = "labelLicensedUser";
            labelLicensedUser.Size = new Size(33, 15);
            labelLicensedUser.TabIndex = 13;
            labelLicensedUser.Text = "User:";
            // 
            // labelCopyright
            // 
            labelCopyright.AutoSize = true;
            labelCopyright.BackColor = Color.Transparent;
            labelCopyright.Font = new Font("Segoe UI", 9F);
            labelCopyright.ForeColor = Color.White;
            labelCopyright.ImeMode = ImeMode.NoControl;
            labelCopyright.Location = new Point(270, 104);
            labelCopyright.Name = "labelCopyright";
            labelCopyright.Size = new Size(114, 15);
            labelCopyright.TabIndex = 12;
            labelCopyright.Text = "Copyright goes here";
            // 
            // labelVersion
            // 
            labelVersion.AutoSize = true;
            labelVersion.BackColor = Color.Transparent;
            labelVersion.Font = new Font("Segoe UI", 9F);
            labelVersion.ForeColor = Color.White;
            labelVersion.ImeMode = ImeMode.NoControl;
            labelVersion.Location = new Point(270, 30);
            labelVersion.Name = "labelVersion";
            labelVersion.Size = new Size(99, 15);
            labelVersion.TabIndex = 11;
            labelVersion.Text = "Version goes here";
            // 
            // emailContactTextBox
            // 
            emailContactTextBox.BackColor = SystemColors.Control;
            emailContactTextBox.BorderStyle = BorderStyle.None;
            emailContactTextBox.Cursor = Cursors.Hand;
            emailContactTextBox.Font = new Font("Segoe UI", 10F, FontStyle.Underline);
            emailContactTextBox.ForeColor = SystemColors.ActiveCaption;
            emailContactTextBox.Location = new Point(338, 213);
            emailContactTextBox.Name = "emailContactTextBox";
            emailContactTextBox.ReadOnly = true;
            emailContactTextBox.Size = new Size(421, 18);
            emailContactTextBox.TabIndex = 24;
            emailContactTextBox.TabStop = false;
            emailContactTextBox.Text = "Contact email address goes here";
            emailContactTextBox.Click += emailContactTextBox_Click;
            // 
            // supportContactTextBox
            // 
            supportContactTextBox.BackColor = SystemColors.Control;
            supportContactTextBox.BorderStyle = BorderStyle.None;
            supportContactTextBox.Cursor = Cursors.Hand;
            supportContactTextBox.Font = new Font("Segoe UI", 10F, FontStyle.Underline);
            supportContactTextBox.ForeColor = SystemColors.ActiveCaption;
            supportContactTextBox.Location = new Point(338, 241);
            supportContactTextBox.Name = "supportContactTextBox";
            supportContactTextBox.ReadOnly = true;
            supportContactTextBox.Size = new Size(421, 18);
            supportContactTextBox.TabIndex = 22;
            supportContactTextBox.TabStop = false;
            supportContactTextBox.Text = "Support URL goes here";
            supportContactTextBox.Click += supportContactTextBox_Click;
            // 
            // webContactTextBox
            // 
            webContactTextBox.BackColor = SystemColors.Control;
            webContactTextBox.BorderStyle = BorderStyle.None;
            webContactTextBox.Cursor = Cursors.Hand;
            webContactTextBox.Font = new Font("Segoe UI", 10F, FontStyle.Underline);
            webContactTextBox.ForeColor = SystemColors.ActiveCaption;
            webContactTextBox.Location = new Point(338, 186);
            webContactTextBox.Name = "webContactTextBox";
            webContactTextBox.ReadOnly = true;
            webContactTextBox.Size = new Size(421, 18);
            webContactTextBox.TabIndex = 23;
            webContactTextBox.TabStop = false;
            webContactTextBox.Text = "Contact URL goes here";
            webContactTextBox.Click += webContactTextBox_Click;
            // 
            // labelSupport
            // 
            labelSupport.AutoSize = true;
            labelSupport.BackColor = Color.Transparent;
            labelSupport.Font = new Font("Segoe UI", 9F);
            labelSupport.ForeColor = Color.White;
            labelSupport.ImeMode = ImeMode.NoControl;
            labelSupport.Location = new Point(270, 241);
            labelSupport.Name = "labelSupport";
            labelSupport.Size = new Size(52, 15);
            labelSupport.TabIndex = 21;
            labelSupport.Text = "Support:";
            // 
            // labelEmail
            // 
            labelEmail.AutoSize = true;
            labelEmail.BackColor = Color.Transparent;
            labelEmail.Font = new Font("Segoe UI", 9F);
            labelEmail.ForeColor = Color.White;
            labelEmail.ImeMode = ImeMode.NoControl;
            labelEmail.Location = new Point(270, 213);
            labelEmail.Name = "labelEmail";
            labelEmail.Size = new Size(39, 15);
            labelEmail.TabIndex = 20;
            labelEmail.Text = "Email:";
            // 
            // labelWeb
            // 
            labelWeb.AutoSize = true;
            labelWeb.BackColor = Color.Transparent;
            labelWeb.Font = new Font("Segoe UI", 9F);
            labelWeb.ForeColor = Color.White;
            labelWeb.ImeMode = ImeMode.NoControl;
            labelWeb.Location = new Point(270, 186);
            labelWeb.Name = "labelWeb";
            labelWeb.Size = new Size(34, 15);
            labelWeb.TabIndex = 19;
            labelWeb.Text = "Web:";
            // 
            // panelLine
            // 
            panelLine.BackColor = Color.Black;
            panelLine.Location = new Point(273, 307);
            panelLine.Name = "panelLine";
            panelLine.Size = new Size(421, 2);
            panelLine.TabIndex = 25;
            // 
            // labelContactDetails
            // 
            labelContactDetails.AutoSize = true;
            labelContactDetails.BackColor = Color.Transparent;
            labelContactDetails.Font = new Font("Segoe UI", 9F);
            labelContactDetails.ForeColor = Color.White;
            labelContactDetails.Location = new Point(270, 157);
            labelContactDetails.Name = "labelContactDetails";
            labelContactDetails.Size = new Size(87, 15);
            labelContactDetails.TabIndex = 26;
            labelContactDetails.Text = "Contact Details";
            // 
            // About
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(labelContactDetails);
            Controls.Add(panelLine);
            Controls.Add(emailContactTextBox);
            Controls.Add(supportContactTextBox);
            Controls.Add(webContactTextBox);
            Controls.Add(labelSupport);
            Controls.Add(labelEmail);
            Controls.Add(labelWeb);
            Controls.Add(labelPdfTronAck);
            Controls.Add(labelUser);
            Controls.Add(sidebarPictureBox);
            Controls.Add(labelLicensedUser);
            Controls.Add(labelCopyright);
            Controls.Add(labelVersion);
            Name = "About";
            Size = new Size(720, 409);
            Load += About_Load;
            ((System.ComponentModel.ISupportInitialize) (sidebarPictureBox)).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion

        private OdlLabel labelPdfTronAck;
        private OdlLabel labelUser;
        private PictureBox sidebarPictureBox;
        private OdlLabel labelLicensedUser;
        private OdlLabel labelCopyright;
        private OdlLabel labelVersion;
        private TextBox emailContactTextBox;
        private TextBox supportContactTextBox;
        private TextBox webContactTextBox;
        private OdlLabel labelSupport;
        private OdlLabel labelEmail;
        private OdlLabel labelWeb;
        private Panel panelLine;
        private OdlLabel labelContactDetails;
    }
}
