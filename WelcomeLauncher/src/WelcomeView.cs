using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using OCL_UI;
using RapidRedact;

namespace WelcomeLauncher
{
    /// <summary>
    /// The start page: a tile for each way to start redacting, and one to buy a licence while on
    /// a trial.
    /// </summary>
    public class WelcomeView : UserControl, IOdlView
    {
        private const int _gap = 20;
        private readonly Label _heading;

        public WelcomeView()
        {
            BackColor = Theme.Current.Layer1BGC;
            _heading = new Label
            {
                Text = "Get Started",
                Font = Theme.Current.Heading1Font,
                ForeColor = Theme.Current.MainTC,
                TextAlign = ContentAlignment.MiddleCenter,
                Size = new Size(400, 40)
            };
            Controls.Add(_heading);

            TileQuickStart = new WelcomeTile("Quick Start", "Choose a file to redact, or drop a file or folder here");
            TileDefaultFolders = new WelcomeTile("Default Folders", "");
            TileScan = new WelcomeTile("Scan", "Scan paper documents and redact them");
            TileTrial = new WelcomeTile("Buy a Licence", "You are using a trial licence. Buy a licence to keep redacting");
            Controls.AddRange(new Control[] { TileQuickStart, TileDefaultFolders, TileScan, TileTrial });
        }

        public WelcomeTile TileQuickStart { get; }

        public WelcomeTile TileDefaultFolders { get; }

        public WelcomeTile TileScan { get; }

        public WelcomeTile TileTrial { get; }

        public bool TileQuickStartDragDropIndication
        {
            set { TileQuickStart.Indicated = value; }
        }

        /// <summary>
        /// The trial tile shows only while the licence is a trial.
        /// </summary>
        public void RefreshContent()
        {
            TileTrial.Visible = LicenseHelper.IsTrialLicense;
            LayoutTiles();
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            LayoutTiles();
        }

        /// <summary>
        /// Centres the visible tiles in as many columns as fit, e.g. two rows of two when the view
        /// is narrower than four tiles.
        /// </summary>
        private void LayoutTiles()
        {
            if (TileQuickStart == null)
            {
                return;
            }

            var tiles = new[] { TileQuickStart, TileDefaultFolders, TileScan, TileTrial }.Where(t => t.Visible).ToList();
            var tileSize = TileQuickStart.Size;
            var columns = Math.Max(1, Math.Min(tiles.Count, (Width - _gap) / (tileSize.Width + _gap)));
            var rows = (tiles.Count + columns - 1) / columns;
            var left = (Width - (columns * (tileSize.Width + _gap) - _gap)) / 2;
            var top = Math.Max(_heading.Height + _gap * 2, (Height - (rows * (tileSize.Height + _gap) - _gap)) / 2);

            _heading.Location = new Point((Width - _heading.Width) / 2, top - _heading.Height - _gap);
            for (var i = 0; i < tiles.Count; i++)
            {
                tiles[i].Location = new Point(left + i % columns * (tileSize.Width + _gap), top + i / columns * (tileSize.Height + _gap));
            }
        }
    }
}
