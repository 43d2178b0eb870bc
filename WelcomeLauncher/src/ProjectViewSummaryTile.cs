using System.Drawing;
using System.Windows.Forms;
using OCL_UI;

namespace WelcomeLauncher
{
    /// <summary>
    /// One figure of a high-volume project's summary: a heading over its value.
    /// </summary>
    public class ProjectViewSummaryTile : UserControl
    {
        private readonly Label _heading;
        private readonly Label _value;

        public ProjectViewSummaryTile()
        {
            BackColor = Theme.Current.TileBGC;
            _heading = new Label { ForeColor = Theme.Current.LabelTC, Font = Theme.Current.TextFont };
            _value = new Label { ForeColor = Theme.Current.MainTC, Font = Theme.Current.Heading2Font };
            Controls.Add(_heading);
            Controls.Add(_value);
        }

        public string Heading
        {
            set { _heading.Text = value; }
        }

        public string Value
        {
            set { _value.Text = value; }
        }

        /// <summary>
        /// Lays the labels out for the tile's current size: the heading in the top third, the value
        /// below it.
        /// </summary>
        public void RefreshControl()
        {
            var headingHeight = Height / 3;
            _heading.Location = new Point(8, 4);
            _heading.Size = new Size(Width - 16, headingHeight);
            _value.Location = new Point(8, 4 + headingHeight);
            _value.Size = new Size(Width - 16, Height - headingHeight - 8);
        }
    }
}
