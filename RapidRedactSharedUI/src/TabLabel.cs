/*
 * A clickable tab header made of a label over a thin bottom bar. Activate shows the bar in the
 * brand colour and Deactivate hides it. Hover or focus highlights the label, and leaving restores
 * the colours that match the active state.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using OCL_UI;

namespace RapidRedactSharedUI
{
    /// <summary>
    /// A composite control comprising a simple control to which we've added our own border
    /// </summary>
    public class TabLabel : UserControl
    {
        /// <summary>
        /// Kept so Label_Leave can restore the right colours after a highlight.
        /// </summary>
        bool _active;

        IContainer components;
        Panel      BottomBorder;
        OdlLabel   TextLabel;

        public TabLabel(string text, EventHandler clickEventHandler)
        {
            InitializeComponent();

            TextLabel.Text = text;

            // The handler goes on the inner label because the label covers the whole control and
            // takes the clicks.
            TextLabel.Click += clickEventHandler;

            Deactivate();
        }

        public override string Text
        {
            get => TextLabel.Text;
            set => TextLabel.Text = value;
        }
        
        public void Activate()
        {
            BottomBorder.BackColor = Theme.Current.BrandColor1;
            TextLabel.ForeColor    = Theme.Current.LabelTC;

            _active = true;
        }

        public void Deactivate()
        {
            BottomBorder.BackColor = Color.Transparent;
            TextLabel.ForeColor    = Theme.Current.BrandColor1;

            _active = false;
        }

        #region Event handlers
        /// <summary>
        /// Restores the same colours that Activate or Deactivate set, but leaves the bottom bar as
        /// it is.
        /// </summary>
        private void Label_Leave(object sender, EventArgs e)
        {
            TextLabel.BackColor = Color.Transparent;
            TextLabel.ForeColor = _active ? Theme.Current.LabelTC : Theme.Current.BrandColor1;
        }
        
        /// <summary>
        /// Wired to both mouse enter and focus enter.
        /// </summary>
        private void Label_Enter(object sender, EventArgs e)
        {
            TextLabel.BackColor = Theme.Current.BrandColor1;
            TextLabel.ForeColor = Theme.Current.LabelTC;
        }
        #endregion

        #region Designer

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();

            base.Dispose(disposing);
        }

        /// <summary>
        /// The 3-pixel bar sits at y 43, just under the 43-pixel label, so together they fill the
        /// 46-pixel control.
        /// </summary>
        void InitializeComponent()
        {
            BottomBorder = new Panel();
            TextLabel    = new OdlLabel();
            SuspendLayout();

            BottomBorder.Anchor    = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            BottomBorder.Location  = new Point(0, 43);
            BottomBorder.Margin    = new Padding(0);
            BottomBorder.Name      = "bottomBorder";
            BottomBorder.Size      = new Size(142, 3);
            BottomBorder.TabIndex  = 0;

            TextLabel.Anchor     = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            TextLabel.BackColor  = Color.Transparent;
            TextLabel.Location   = new Point(0, 0);
            TextLabel.Margin     = new Padding(0);
            TextLabel.Name       = "textLabel";
            TextLabel.Size       = new Size(142, 43);
            TextLabel.TabIndex   = 1;
            TextLabel.Text       = "label1";
            TextLabel.TextAlign  = ContentAlignment.MiddleCenter;
            TextLabel.Enter      += Label_Enter;
            TextLabel.MouseEnter += Label_Enter;
            TextLabel.Leave      += Label_Leave;
            TextLabel.MouseLeave += Label_Leave;

            AutoScaleDimensions = new SizeF(6f, 13f);
            AutoScaleMode       = AutoScaleMode.Font;
            BackColor           = SystemColors.ControlDark;
            Controls.Add(TextLabel);
            Controls.Add(BottomBorder);
            Margin = new Padding(0);
            Name   = "TabLabel";
            Size   = new Size(142, 46);
            ResumeLayout(false);
        }

        #endregion
    }
}
