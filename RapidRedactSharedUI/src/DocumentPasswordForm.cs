/*
 * Modal prompt that names the protected file and may add a retry notice. It collects a masked
 * password, which the caller reads through Password after OK.
 */
using OCL_UI;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace RapidRedactSharedUI
{
    /// <summary>
    /// Asks for the password of a protected document. When the file is the one asked about last
    /// time (different false), the password given then was wrong, and the prompt says so.
    /// </summary>
    public class DocumentPasswordForm : OdlForm
    {
        private readonly OdlTextBoxSimple _passwordTextBox;

        public DocumentPasswordForm(string filePath, bool different)
        {
            Text = "Document Password";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MinimizeBox = MaximizeBox = ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(400, 150);

            // Only the file name is shown, not its folder.
            var message = $"\"{Path.GetFileName(filePath)}\" is protected by a password.";
            // With different false, the prompt reads "... is protected by a password. The password
            // was not accepted, please try again."
            if (!different)
                message += " The password was not accepted, please try again.";
            Controls.Add(new OdlLabel { Text = message, Location = new Point(16, 14), Size = new Size(370, 40) });
            Controls.Add(new OdlLabel { Text = "Password:", Location = new Point(16, 66), AutoSize = true });
            // The system password character hides what is typed.
            _passwordTextBox = new OdlTextBoxSimple { UseSystemPasswordChar = true, Location = new Point(100, 63), Width = 284 };
            Controls.Add(_passwordTextBox);
            var ok = new OdlButton { Text = "OK", OdlButtonGroup = OdlButtonGroup.Primary, DialogResult = DialogResult.OK, Location = new Point(204, 108), Size = new Size(85, 28) };
            var cancel = new OdlButton { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(299, 108), Size = new Size(85, 28) };
            Controls.Add(ok);
            Controls.Add(cancel);
            AcceptButton = ok;
            CancelButton = cancel;
        }

        /// <summary>
        /// The value is read live from the text box, and Cancel keeps whatever was typed, so it
        /// only means something after an OK result.
        /// </summary>
        public string Password => _passwordTextBox.Text;
    }
}
