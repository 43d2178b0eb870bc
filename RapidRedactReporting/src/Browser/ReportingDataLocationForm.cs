/*
 * Dialog saying that reporting data is not being saved, with a read-only box showing the data
 * folder.
 */
using OCL_UI;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace RapidRedact.Reporting.Browser
{
    /// <summary>
    /// Tells the user where reporting data is kept and asks them to have it saved when documents
    /// are finalised. OK turns saving on.
    /// </summary>
    public class ReportingDataLocationForm : OdlForm
    {
        public ReportingDataLocationForm()
        {
            this.InitializeComponent();
            CustomisationHelper.Customise(this);
        }

        private void okButton_Click(object sender, EventArgs e)
        {
            // Only this handler turns saving on; Cancel closes the dialog without changing the
            // setting.
            Settings.SaveReportingData = true;
            this.DialogResult = DialogResult.OK;
        }

        private void InitializeComponent()
        {
            var messageLabel = new OdlLabel
            {
                Text = "Reporting data is not being saved when documents are finalised, so reports can only be made from data saved before.\r\n\r\nReporting data is kept in this folder:",
                Location = new Point(12, 12),
                Size = new Size(436, 64)
            };
            var folderTextBox = new OdlTextBoxSimple { Text = Settings.ReportDataFolderPath, ReadOnly = true, Location = new Point(12, 80), Size = new Size(436, 23) };
            var okButton = new OdlButton { Text = "&Save data", OdlButtonGroup = OdlButtonGroup.Primary, Location = new Point(292, 115), Size = new Size(75, 23) };
            var cancelButton = new OdlButton { Text = "Cancel", OdlButtonGroup = OdlButtonGroup.Secondary, DialogResult = DialogResult.Cancel, Location = new Point(373, 115), Size = new Size(75, 23) };
            okButton.Click += new EventHandler(this.okButton_Click);
            this.Controls.AddRange(new Control[] { messageLabel, folderTextBox, okButton, cancelButton });
            this.AcceptButton = okButton;
            this.CancelButton = cancelButton;
            this.ClientSize = new Size(460, 150);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.Sizable = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Reporting Data";
        }
    }
}
