/*
 * Information-only dialog: the list of converted types is fixed text, and no setting is read or
 * changed.
 */
using OCL_UI;
using System.Drawing;
using System.Windows.Forms;

namespace RapidRedactSharedUI
{
    /// <summary>
    /// Shows which Office documents are converted to PDF before they are opened for redaction.
    /// </summary>
    public class ConversionSettingsForm : OdlForm
    {
        public ConversionSettingsForm()
        {
            Text = "Office Conversion";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MinimizeBox = MaximizeBox = ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(360, 160);

            // The list of types lives in this label text, so adding a type means editing the text.
            Controls.Add(new OdlLabel
            {
                Text = "Office documents of these types are converted to PDF when they are opened:" + System.Environment.NewLine
                    + System.Environment.NewLine + "Word (.doc, .docx), Excel (.xlsx), PowerPoint (.pptx)",
                Location = new Point(16, 16),
                Size = new Size(330, 90)
            });
            var ok = new OdlButton { Text = "OK", OdlButtonGroup = OdlButtonGroup.Primary, DialogResult = DialogResult.OK, Location = new Point(260, 118), Size = new Size(85, 28) };
            Controls.Add(ok);
            // One button serves as both accept and cancel, so Enter and Esc both close the dialog
            // with OK.
            AcceptButton = CancelButton = ok;
        }
    }
}
