/*
 * Centres the about box in this control, places a heading above it and a theme-dependent logo
 * above the heading. Each element is positioned relative to the one below it. So at creation and
 * on every resize, the refresh methods must run in the order about, heading, logo.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using OCL_UI;
using RapidRedactSharedUI;

namespace WelcomeLauncher
{
    public partial class AboutView : UserControl, IOdlView
    {
        PictureBox _logo;
        private Label _heading;
        private About _about;

        public AboutView()
        {
            InitializeComponent();
            Initialize();
        }

        /// <summary>
        /// Creates the three controls in stacking order. Each is positioned right after it is
        /// added, because the next one's position reads its Location.
        /// </summary>
        private void Initialize()
        {
            _about = new About();
            Controls.Add(_about);
            RefreshAbout();

            _heading = new Label();
            _heading.Size = new Size(400, 30);
            _heading.Font = (Font)Theme.Current.Heading1Font;
            _heading.Text = "About Objective Redact";
            _heading.TextAlign = ContentAlignment.MiddleCenter;
            _heading.ForeColor = Theme.Current.MainTC;
            Controls.Add(_heading);
            RefreshHeading();

            _logo = new PictureBox();

            if (RapidRedact.Settings.LightTheme)
            {
                _logo.Image = SharedResources.about_redact_logo_2;
            }
            else
            {
                _logo.Image = SharedResources.about_redact_logo;
            }

            _logo.Size = new Size(220, 32);
            Controls.Add(_logo);
            RefreshLogo();
        }

        private void RefreshLogo()
        {
            // Returns early until the heading exists, since the logo is placed above it.
            if (_heading == null)
            {
                return;
            }

            // Example: Width 800 with the heading at y 140 puts the 220×32 logo at (290, 88). A
            // negative y means there is no room above the heading, and the logo is hidden.
            int x = Width / 2 - _logo.Width / 2;
            int y = _heading.Location.Y - 20 - _logo.Height;
            _logo.Location = new Point(x, y);
            _logo.Visible = y < 0 ? false : true;
        }

        private void RefreshHeading()
        {
            if (_about == null)
            {
                return;
            }

            int x = Width / 2 - ( _heading.Width / 2 );
            int y = _about.Location.Y - 30 - _heading.Height;
            _heading.Location = new Point(x, y);
            _heading.Visible = y < 0 ? false : true;
        }

        private void RefreshAbout()
        {
            if (_about == null)
            {
                return;
            }

            int x = Width / 2 - ( _about.Width / 2 );
            int y = Height / 2 - ( _about.Height / 2 );
            _about.Location = new Point(x, y);
        }

        /// <summary>
        /// Wired in InitializeComponent. The order matters because each call reads the Location the
        /// previous call just set.
        /// </summary>
        private void AboutContent_Resize(object sender, EventArgs e)
        {
            RefreshAbout();
            RefreshHeading();
            RefreshLogo();
        }
    }
}
