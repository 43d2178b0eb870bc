/*
 * Message dialog with a single OK button, built entirely in the constructor.
 */
using OCL_UI;
using System.Drawing;
using System.Windows.Forms;

namespace RapidRedact.Reporting.Browser
{
    /// <summary>
    /// Tells the user that reporting is not part of their licence.
    /// </summary>
    public class ReportingNotLicensedForm : OdlForm
    {
        public ReportingNotLicensedForm()
        {
            var messageLabel = new OdlLabel
            {
                Text = "Reporting is not licensed.\r\n\r\nContact your supplier to add reporting to your licence.",
                Location = new Point(12, 12),
                Size = new Size(336, 70)
            };
            // The button carries DialogResult.OK, so clicking it closes the dialog without needing
            // a handler.
            var okButton = new OdlButton { Text = "OK", OdlButtonGroup = OdlButtonGroup.Primary, DialogResult = DialogResult.OK, Location = new Point(273, 90), Size = new Size(75, 23) };
            this.Controls.AddRange(new Control[] { messageLabel, okButton });
            this.AcceptButton = okButton;
            // Esc goes to the same button, so both Enter and Esc close the dialog with OK.
            this.CancelButton = okButton;
            this.ClientSize = new Size(360, 125);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.Sizable = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Reports";
            // Customisation runs last, once every control and the title are in place.
            CustomisationHelper.Customise(this);
        }
    }
}
