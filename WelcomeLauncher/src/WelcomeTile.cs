using System;
using System.Drawing;
using System.Windows.Forms;
using OCL_UI;

namespace WelcomeLauncher
{
    /// <summary>
    /// A clickable tile of the welcome view: a heading over a description. The text is drawn, not
    /// held in child labels, so a drop anywhere on the tile reaches the tile.
    /// </summary>
    public class WelcomeTile : UserControl
    {
        private readonly string _heading;
        private string _description;
        private bool _indicated;

        public WelcomeTile(string heading, string description)
        {
            _heading = heading;
            _description = description;
            Size = new Size(220, 140);
            BackColor = Theme.Current.TileBGC;
            Cursor = Cursors.Hand;
            DoubleBuffered = true;
        }

        public string Description
        {
            set
            {
                _description = value;
                Invalidate();
            }
        }

        /// <summary>
        /// Draws the tile's frame in the brand colour, e.g. while something is dragged over it.
        /// </summary>
        public bool Indicated
        {
            set
            {
                _indicated = value;
                Invalidate();
            }
        }

        public void AddClickEventHandler(EventHandler handler)
        {
            Click += handler;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            var headingBounds = new Rectangle(15, 15, Width - 30, 30);
            TextRenderer.DrawText(e.Graphics, _heading, Theme.Current.Heading2Font, headingBounds, Theme.Current.MainTC,
                TextFormatFlags.Left | TextFormatFlags.EndEllipsis);
            var descriptionBounds = new Rectangle(15, 50, Width - 30, Height - 65);
            TextRenderer.DrawText(e.Graphics, _description, Theme.Current.TextFont, descriptionBounds, Theme.Current.LabelTC,
                TextFormatFlags.Left | TextFormatFlags.WordBreak | TextFormatFlags.EndEllipsis);

            var frameColour = _indicated ? Theme.Current.BrandColor1 : Theme.Current.Layer2BGC;
            using (var pen = new Pen(frameColour, _indicated ? 3 : 1))
            {
                e.Graphics.DrawRectangle(pen, 1, 1, Width - 3, Height - 3);
            }
        }
    }
}
