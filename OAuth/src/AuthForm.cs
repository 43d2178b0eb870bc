/*
 * Runs a browser-based OpenID Connect login in a dialog and captures the authorization code the
 * server returns. The constructor sizes and places the form, using an optional owner window, and
 * prepares a one-second timer. On load it creates a WebView2 environment and navigates to the
 * authorization endpoint with the out-of-band redirect. Each finished navigation is checked for
 * the out-of-band page carrying a code parameter. When it is found, the code is stored and the
 * dialog closes with OK.
 */
namespace OAuth
{
    using Microsoft.Web.WebView2.Core;
    using Microsoft.Web.WebView2.WinForms;
    using OCL_UI;
    using System;
    using System.ComponentModel;
    using System.Linq;
    using System.Web;
    using System.Windows.Forms;

    public class AuthForm : OdlForm
    {
        private readonly string _product;
        private readonly string _server;
        private readonly string _authUrl;
        private readonly string _clientId;
        private readonly Timer _timer;
        private IContainer components;
        private WebView2 authWebView2;
        /// <summary>
        /// Stays empty unless NavigationCompleted finds a code and closes the dialog with OK.
        /// </summary>
        public string AuthorizationCode { get; private set; } = string.Empty;

        public AuthForm(string product, string server, string authUrl, string clientId, IntPtr owner, int width, int height)
        {
            _product = product;
            _server = server;
            // authUrl and clientId must not be null. The URL checks in NavigationCompleted compare
            // without regard to case.
            _authUrl = authUrl;
            _clientId = clientId;
            InitializeComponent();
            Text = $"{Text} - {server}";
            Width = width;
            Height = height;
            if (owner != IntPtr.Zero)
            {
                // The handle must belong to a Form in this process, because its icon and centering
                // are copied from it.
                Owner = (Form)Control.FromHandle(owner);
                ShowIcon = Owner.ShowIcon;
                Icon = Owner.Icon;
                StartPosition = FormStartPosition.CenterParent;
            }
            else
            {
                ShowIcon = false;
                StartPosition = FormStartPosition.CenterScreen;
            }

            // This is a WinForms timer, so Tick runs on the UI thread. Width and Height set above
            // override the designer's ClientSize because they run after InitializeComponent.
            _timer = new Timer
            {
                Interval = 1000,
            };
            _timer.Tick += Timer_Tick;
        }

        /// <summary>
        /// The form is created minimized, so it stays hidden while WebView2 starts. The first tick
        /// after Load restores it, centers it and stops. The timer is also stopped when a code
        /// arrives.
        /// </summary>
        private void Timer_Tick(object sender, EventArgs e)
        {
            if (WindowState == FormWindowState.Minimized)
            {
                WindowState = FormWindowState.Normal;
                CenterToParent();
                _timer.Stop();
            }
        }

        private async void AuthForm_Load(object sender, EventArgs e)
        {
            var webView2Folder = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            var product = _product ?? _clientId.ToLower();
            var fullPath = System.IO.Path.Combine(webView2Folder, "ExampleVendor", product, SanitizeFolderName(_server), "WebView2");
            // Each product and server gets its own user-data folder, so cookies and login sessions
            // are not shared between them.
            var environment = await CoreWebView2Environment.CreateAsync(null, fullPath);
            await authWebView2.EnsureCoreWebView2Async(environment);
            // The redirect_uri here must equal the one that OAuthenticator sends when it exchanges
            // the code.
            authWebView2.CoreWebView2.Navigate($"{_authUrl}/protocol/openid-connect/auth?client_id={_clientId}&response_type=code&redirect_uri=urn%3Aietf%3Awg%3Aoauth%3A2.0%3Aoob");
            _timer.Start();
        }

        private void AuthWebView2_NavigationCompleted(object sender, CoreWebView2NavigationCompletedEventArgs e)
        {
            var query = HttpUtility.ParseQueryString(authWebView2.Source.Query);
            var url = authWebView2.Source.ToString().ToLower();
            // The URL is lowercased and compared with the lowercased auth URL. Login pages and
            // other pages that don't match are ignored, and the dialog stays open.
            if (url.Contains(_authUrl.ToLower()) && url.Contains("oauth/oob") && query.AllKeys.Contains("code", StringComparer.OrdinalIgnoreCase))
            {
                _timer.Stop();
                AuthorizationCode = query["code"];
                DialogResult = DialogResult.OK;
                Close();
            }
        }

        /// <summary>
        /// Replaces each character that is not valid in a file name with '_', so a server URL
        /// becomes a single folder segment.
        /// </summary>
        private static string SanitizeFolderName(string folderName)
        {
            foreach (char c in System.IO.Path.GetInvalidFileNameChars())
            {
                folderName = folderName.Replace(c, '_');
            }

            return folderName;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.authWebView2 = new WebView2();
            ((ISupportInitialize)(this.authWebView2)).BeginInit();
            this.SuspendLayout();
            // 
            // authWebView2
            // 
            this.authWebView2.AllowExternalDrop = true;
            this.authWebView2.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Bottom)
            | AnchorStyles.Left)
            | AnchorStyles.Right));
            this.authWebView2.CreationProperties = null;
            this.authWebView2.DefaultBackgroundColor = System.Drawing.Color.White;
            this.authWebView2.Location = new System.Drawing.Point(0, 32);
            this.authWebView2.Name = "authWebView2";
            this.authWebView2.Size = new System.Drawing.Size(584, 729);
            this.authWebView2.TabIndex = 0;
            this.authWebView2.ZoomFactor = 1D;
            this.authWebView2.NavigationCompleted += new EventHandler<CoreWebView2NavigationCompletedEventArgs>(this.AuthWebView2_NavigationCompleted);
            // 
            // AuthForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(584, 761);
            this.Controls.Add(this.authWebView2);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AuthForm";
            this.ShowIcon = false;
            this.Sizable = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Authentication";
            this.WindowState = FormWindowState.Minimized;
            this.Load += new EventHandler(this.AuthForm_Load);
            ((ISupportInitialize)(this.authWebView2)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
