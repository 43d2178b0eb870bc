/*
 * Collects a user name and password for Basic sign-in to one server URL. Sign In builds an Ecm
 * client with them and checks it with a current-user request. Only after that check succeeds is
 * the client stored and the dialog closed.
 */
using System;
using System.Drawing;
using System.Net;
using System.Windows.Forms;
using NORDALIN;
using OCL_UI;

namespace NORDALIN_UI
{
    /// <summary>
    /// Asks for a user name and password and signs in to the ECM server with them; closes with OK
    /// once the server accepts them, leaving the signed-in client in EcmInstance.
    /// </summary>
    public class FormAuthentication : OdlForm
    {
        private readonly string _serverUrl;
        private readonly OdlTextBoxSimple _username = new OdlTextBoxSimple { Location = new Point(110, 15), Width = 200 };
        private readonly OdlTextBoxSimple _password = new OdlTextBoxSimple { Location = new Point(110, 50), Width = 200, UseSystemPasswordChar = true };
        private readonly OdlButton _signIn = new OdlButton { Text = "Sign In", Location = new Point(130, 90), Size = new Size(85, 28), OdlButtonGroup = OdlButtonGroup.Primary };
        private readonly OdlButton _cancel = new OdlButton { Text = "Cancel", Location = new Point(225, 90), Size = new Size(85, 28), DialogResult = DialogResult.Cancel };

        public FormAuthentication(Icon icon, string serverUrl)
        {
            _serverUrl = serverUrl;
            Text = $"Sign In - {serverUrl}";
            // Without an icon the form keeps its default one but does not show it.
            Icon = icon ?? Icon;
            ShowIcon = icon != null;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            StartPosition = FormStartPosition.CenterScreen;
            ClientSize = new Size(325, 130);
            // Enter presses Sign In and Escape presses Cancel, which closes the dialog through its
            // DialogResult.
            AcceptButton = _signIn;
            CancelButton = _cancel;
            Controls.AddRange(new Control[]
            {
                new OdlLabel { Text = "User name", Location = new Point(15, 18), AutoSize = true }, _username,
                new OdlLabel { Text = "Password", Location = new Point(15, 53), AutoSize = true }, _password, _signIn, _cancel,
            });
            _signIn.Click += SignIn_Click;
            // Focus goes to the password box when a user name was passed in, for example by
            // EcmServerControl.
            Shown += (s, e) => (_username.Text == "" ? _username : _password).Focus();
        }

        public AuthMethod AuthMethod { get; set; }

        public string Username
        {
            get => _username.Text;
            set => _username.Text = value;
        }

        public Ecm EcmInstance { get; private set; }

        private async void SignIn_Click(object sender, EventArgs e)
        {
            try
            {
                var ecm = new Ecm(new EcmParams(_serverUrl) { AuthType = EcmAuthType.Basic, Credentials = new NetworkCredential(Username, _password.Text) });
                await ecm.GetCurrentUser();
                EcmInstance = ecm;
                // Setting DialogResult closes the modal dialog. It is reached only after the
                // server accepts the credentials, so a failure keeps the dialog open for another
                // try.
                DialogResult = DialogResult.OK;
            }
            catch (Exception ex)
            {
                OdlMessageBox.Show(this, ex.Message, "Sign-In Failed", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }
    }
}
