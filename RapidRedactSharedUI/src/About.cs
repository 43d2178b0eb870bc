using System;
using System.Drawing;
using System.Windows.Forms;
using OCL_UI;
using RapidRedact;
using RapidRedact.Processes;

namespace RapidRedactSharedUI
{
    public partial class About : UserControl
    {
        
        #region ~~~~~~~~~~~~~ Construction ~~~~~~~~~~~~~
        public About()
        {
            InitializeComponent();
            // Replaces the designer colours (SystemColors.Control backgrounds, ActiveCaption link
            // text) so the panel and its link boxes share the theme's field background.
            BackColor = Theme.Current.FieldBGC;
            webContactTextBox.BackColor = Theme.Current.FieldBGC;
            emailContactTextBox.BackColor = Theme.Current.FieldBGC;
            supportContactTextBox.BackColor = Theme.Current.FieldBGC;
            webContactTextBox.ForeColor = Theme.Current.LinkTC;
            emailContactTextBox.ForeColor = Theme.Current.LinkTC;
            supportContactTextBox.ForeColor = Theme.Current.LinkTC;
            // The separator line takes a fixed colour rather than a theme colour.
            panelLine.BackColor = Color.FromArgb(255, 60, 66, 76);
            InitializeText(Theme.Current.MainTC);
            labelVersion.Text = RapidRedact.RapidRedact.Version;
            labelCopyright.Text = string.Format("{0} {1}", RapidRedact.RapidRedact.Copyright, RapidRedact.RapidRedact.CompanyName);
            // This is the account the process runs under, in the usual domain-qualified form.
            labelUser.Text = System.Security.Principal.WindowsIdentity.GetCurrent().Name;
            webContactTextBox.Text = RapidRedact.RapidRedact.ContactUrl;
            emailContactTextBox.Text = RapidRedact.RapidRedact.ContactEmail;
            supportContactTextBox.Text = RapidRedact.RapidRedact.SupportUrl;
        }
        #endregion

        #region ~~~~~~~~~~~~~ Initializing the Text ~~~~~~~~~~~~~
        /// <summary>
        /// Builds two fonts on each call: 11pt for the header items and 10pt for the contact
        /// labels. The user name takes BrandColor1 instead of textColour. The acknowledgement label
        /// keeps its designer font, and the link text boxes are left alone.
        /// </summary>
        private void InitializeText(Color textColour)
        {
            var itemFont = new Font(Theme.Current.FontName, 11f, FontStyle.Regular);
            labelVersion.Font = itemFont;
            labelVersion.ForeColor = textColour;
            labelLicensedUser.Font = itemFont;
            labelLicensedUser.ForeColor = textColour;
            labelUser.Font = itemFont;
            labelUser.ForeColor = Theme.Current.BrandColor1;
            labelCopyright.Font = itemFont;
            labelCopyright.ForeColor = textColour;
            
            var contactFont = new Font(Theme.Current.FontName, 10f, FontStyle.Regular);
            labelContactDetails.Font = contactFont;
            labelContactDetails.ForeColor = textColour;
            labelWeb.Font = contactFont;
            labelWeb.ForeColor = textColour;
            labelEmail.Font = contactFont;
            labelEmail.ForeColor = textColour;
            labelSupport.Font = contactFont;
            labelSupport.ForeColor = textColour;
            labelPdfTronAck.ForeColor = textColour;
        }
        #endregion

        #region ~~~~~~~~~~ Contact Handling ~~~~~~~~~~
        private void webContactTextBox_Click(object sender, EventArgs e)
        {
            // Reads Text at click time, so changing the box contents changes where the browser
            // goes.
            ProcessLauncher.Browse(webContactTextBox.Text, this);
        }

        private void emailContactTextBox_Click(object sender, EventArgs e)
        {
            ProcessLauncher.SendMail(emailContactTextBox.Text, this, this);
        }

        private void supportContactTextBox_Click(object sender, EventArgs e)
        {
            ProcessLauncher.Browse(supportContactTextBox.Text, this);
        }
        #endregion

        private void About_Load(object sender, EventArgs e)
        {
            // Runs again at load time, after the constructor's first pass.
            InitializeText(Theme.Current.MainTC);
        }
    }
}
