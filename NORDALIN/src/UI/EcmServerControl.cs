/*
 * Holds the ECM connection settings and signs in from them. The URL box and method list feed
 * Authenticate_Click. For Form sign-in it hands the work to FormAuthentication and copies back its
 * user name and client. For Windows or OAuth it builds EcmParams itself and checks them with a
 * current-user request. This control sets EcmInstance only when a sign-in succeeds.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using NORDALIN;
using OCL_UI;

namespace NORDALIN_UI
{
    /// <summary>
    /// The ECM server setting: server URL, sign-in method and the signed-in user. Authenticate signs
    /// in and keeps the connected client in EcmInstance; changing the URL or the method drops it.
    /// </summary>
    public class EcmServerControl : UserControl
    {
        private readonly OdlTextBoxSimple _url = new OdlTextBoxSimple { Location = new Point(0, 5), Width = 360, Anchor = AnchorStyles.Left | AnchorStyles.Top | AnchorStyles.Right };
        private readonly OdlComboBoxSimple _method = new OdlComboBoxSimple { Location = new Point(0, 38), Width = 100, DropDownStyle = ComboBoxStyle.DropDownList };
        private readonly OdlLabel _user = new OdlLabel { Location = new Point(110, 42), Width = 140, AutoEllipsis = true };
        private readonly OdlButton _authenticate = new OdlButton { Text = "Authenticate", Location = new Point(260, 36), Size = new Size(100, 28), Anchor = AnchorStyles.Top | AnchorStyles.Right };
        private string _username;

        public EcmServerControl()
        {
            Size = new Size(360, 68);
            _method.Items.AddRange(new object[] { AuthMethod.Form, AuthMethod.Windows, AuthMethod.OAuth });
            Controls.AddRange(new Control[] { _url, _method, _user, _authenticate });
            // Clearing on every keystroke or selection means a client signed in with other
            // settings is never kept; the user must press Authenticate again after an edit.
            _url.TextChanged += (s, e) => EcmInstance = null;
            _method.SelectedIndexChanged += (s, e) => EcmInstance = null;
            _authenticate.Click += Authenticate_Click;
        }

        public string ClientId { get; set; }

        public Icon Icon { get; set; }

        public Ecm EcmInstance { get; set; }

        public string EcmServerUrl
        {
            get => _url.Text;
            set => _url.Text = value;
        }

        public AuthMethod AuthMethod
        {
            // None is not one of the list items, so it stands for an empty selection, as before
            // any value is set.
            get => _method.SelectedItem is AuthMethod method ? method : AuthMethod.None;
            // Setting None clears the selection; like any change of method this raises
            // SelectedIndexChanged and drops EcmInstance.
            set => _method.SelectedItem = value == AuthMethod.None ? null : (object)value;
        }

        public string Username
        {
            get => _username;
            set => _user.Text = _username = value;
        }

        private async void Authenticate_Click(object sender, EventArgs e)
        {
            try
            {
                // Windows sign-in unless another method was chosen
                if (AuthMethod == AuthMethod.None)
                    AuthMethod = AuthMethod.Windows;
                if (AuthMethod == AuthMethod.Form)
                {
                    // The dialog opens with the current user name filled in; on Cancel neither
                    // Username nor EcmInstance changes.
                    using (var form = new FormAuthentication(Icon, EcmServerUrl) { AuthMethod = AuthMethod, Username = Username })
                    {
                        if (form.ShowDialog(this) == DialogResult.OK)
                        {
                            Username = form.Username;
                            EcmInstance = form.EcmInstance;
                        }
                    }
                    return;
                }

                var ecmParams = new EcmParams(EcmServerUrl);
                if (AuthMethod == AuthMethod.OAuth)
                {
                    ecmParams.AuthType = EcmAuthType.OAuthImplicit;
                    ecmParams.OAuthParams = new EcmOAuthParams(ClientId);
                }
                var ecm = new Ecm(ecmParams);
                // EcmInstance is assigned only after the current-user request succeeds, so a
                // refused sign-in goes to the catch without storing the new client.
                Username = (await ecm.GetCurrentUser()).Name;
                EcmInstance = ecm;
            }
            catch (Exception ex)
            {
                OdlMessageBox.Show(ex.Message, "Authentication Failed", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }
    }
}
