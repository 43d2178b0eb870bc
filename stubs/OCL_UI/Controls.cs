// Stand-in for the maker's OCL_UI control library (cannot be had): the simple themed controls.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace OCL_UI
{
    public enum OdlButtonGroup { Primary, Secondary, SecondaryButton, Standard, Normal, Groupless, NotApplicable, Windows, One }

    /// <summary>A flat button coloured by its group: Primary in the brand colour, Groupless and NotApplicable
    /// without a frame (icon buttons), Windows in the system look, the rest as secondary buttons.</summary>
    public class OdlButton : Button
    {
        private bool _isSelected;
        private OdlButtonGroup _group = OdlButtonGroup.Secondary;

        public OdlButton()
        {
            FlatStyle = FlatStyle.Flat;
            ApplyTheme();
        }

        /// <summary>Marks the button as the current one of its set (the sidebar button of the shown view).</summary>
        public bool IsSelected
        {
            get => _isSelected;
            set { _isSelected = value; ApplyTheme(); }
        }

        public OdlButtonGroup OdlButtonGroup
        {
            get => _group;
            set { _group = value; ApplyTheme(); }
        }

        protected override void OnCreateControl()
        {
            base.OnCreateControl();
            ApplyTheme();
        }

        /// <summary>A frameless icon button that shows hotIcon while the mouse is over it.</summary>
        internal static OdlButton ForIcon(string name, Image icon, Image hotIcon, EventHandler click)
        {
            var button = new OdlButton { Name = name, Image = icon, OdlButtonGroup = OdlButtonGroup.Groupless };
            button.MouseEnter += (s, e) => button.Image = hotIcon ?? icon;
            button.MouseLeave += (s, e) => button.Image = icon;
            if (click != null) { button.Click += click; }
            return button;
        }

        private void ApplyTheme()
        {
            var t = Theme.Current;
            if (_group == OdlButtonGroup.Windows)
            {
                FlatStyle = FlatStyle.Standard;
                UseVisualStyleBackColor = true;
                return;
            }
            UseVisualStyleBackColor = false;
            FlatStyle = FlatStyle.Flat;
            var frameless = _group == OdlButtonGroup.Groupless || _group == OdlButtonGroup.NotApplicable;
            var primary = _group == OdlButtonGroup.Primary;
            BackColor = _isSelected ? t.Layer1BGC : primary ? t.BrandColor2 : frameless ? Color.Transparent : t.FieldBGC;
            ForeColor = primary ? Color.White : t.MainTC;
            FlatAppearance.BorderSize = frameless && !_isSelected ? 0 : 1;
            FlatAppearance.BorderColor = _isSelected || primary ? t.BrandColor1 : t.LabelTC;
            FlatAppearance.MouseOverBackColor = primary ? t.BrandColor1 : t.Layer2BGC;
        }
    }

    /// <summary>A button that OdlTextBox or OdlComboBox adds beside its field; Button_Click gets the created OdlButton as sender.</summary>
    public class OdlButtonDefinition
    {
        public EventHandler Button_Click { get; set; }
        public Image Icon { get; set; }
        public Image HotIcon { get; set; }
    }

    public class OdlLabel : Label
    {
        public OdlLabel()
        {
            ForeColor = Theme.Current.MainTC;
        }
    }

    public class OdlTextBoxSimple : TextBox
    {
        public OdlTextBoxSimple()
        {
            BackColor = Theme.Current.FieldBGC;
            ForeColor = Theme.Current.MainTC;
            BorderStyle = BorderStyle.FixedSingle;
        }
    }

    public class OdlCheckBox : CheckBox
    {
        public OdlCheckBox()
        {
            ForeColor = Theme.Current.MainTC;
        }
    }

    public class OdlRadioButton : RadioButton
    {
        public OdlRadioButton()
        {
            ForeColor = Theme.Current.MainTC;
        }
    }

    public class OdlGroupBox : GroupBox
    {
        public OdlGroupBox()
        {
            ForeColor = Theme.Current.LabelTC;
        }
    }

    public class OdlProgressBar : ProgressBar
    {
        public OdlProgressBar()
        {
            ForeColor = Theme.Current.BrandColor1;
        }
    }

    /// <summary>A drop-down list in the field colours, framed in the label colour when DrawBorder is set.</summary>
    public class OdlComboBoxSimple : ComboBox
    {
        private bool _drawBorder;

        public OdlComboBoxSimple()
        {
            BackColor = Theme.Current.FieldBGC;
            ForeColor = Theme.Current.MainTC;
            FlatStyle = FlatStyle.Flat;
        }

        public bool DrawBorder
        {
            get => _drawBorder;
            set { _drawBorder = value; Invalidate(); }
        }

        /// <summary>Whether the list is open; setting it opens or closes the list once the control exists.</summary>
        public bool IsDroppedDown
        {
            get => DroppedDown;
            set { if (IsHandleCreated && DroppedDown != value) { DroppedDown = value; } }
        }

        protected override void WndProc(ref Message m)
        {
            base.WndProc(ref m);
            if (m.Msg == 0x000F && _drawBorder)
            {
                using (var g = CreateGraphics())
                using (var pen = new Pen(Theme.Current.LabelTC))
                {
                    g.DrawRectangle(pen, 0, 0, Width - 1, Height - 1);
                }
            }
        }
    }

    public enum MouseState { OUT, Out = OUT, Over, Down, Up }

    /// <summary>A details list that draws itself in the theme (when OwnerDraw is set) and marks the row under the
    /// mouse; MouseLocation is (-1, -1) and MouseState OUT while the mouse is elsewhere.</summary>
    public class OdlListView : ListView
    {
        public OdlListView()
        {
            DoubleBuffered = true;
        }

        public Point MouseLocation { get; set; } = new Point(-1, -1);
        public MouseState MouseState { get; set; } = MouseState.OUT;

        protected override void OnMouseMove(MouseEventArgs e)
        {
            Track(e.Location, e.Button == MouseButtons.None ? MouseState.Over : MouseState.Down);
            base.OnMouseMove(e);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            Track(e.Location, MouseState.Down);
            base.OnMouseDown(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            Track(e.Location, MouseState.Up);
            base.OnMouseUp(e);
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            Track(new Point(-1, -1), MouseState.OUT);
            base.OnMouseLeave(e);
        }

        private void Track(Point location, MouseState state)
        {
            var before = GetItemAt(MouseLocation.X, MouseLocation.Y);
            MouseLocation = location;
            MouseState = state;
            var after = GetItemAt(location.X, location.Y);
            if (before != after)
            {
                if (before != null) { Invalidate(before.Bounds); }
                if (after != null) { Invalidate(after.Bounds); }
            }
        }

        protected override void OnDrawColumnHeader(DrawListViewColumnHeaderEventArgs e)
        {
            using (var back = new SolidBrush(Theme.Current.Layer2BGC))
            {
                e.Graphics.FillRectangle(back, e.Bounds);
            }
            var r = Rectangle.Inflate(e.Bounds, -4, 0);
            TextRenderer.DrawText(e.Graphics, e.Header.Text, Font, r, Theme.Current.LabelTC,
                TextFormatFlags.Left | TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
            base.OnDrawColumnHeader(e);
        }

        protected override void OnDrawItem(DrawListViewItemEventArgs e)
        {
            e.DrawDefault = View != View.Details;
            base.OnDrawItem(e);
        }

        protected override void OnDrawSubItem(DrawListViewSubItemEventArgs e)
        {
            var item = e.Item;
            var hot = MouseState != MouseState.OUT && item.Bounds.Contains(MouseLocation);
            var back = item.Selected ? Theme.Current.BrandColor2 : hot ? Theme.Current.Layer2BGC : BackColor;
            using (var brush = new SolidBrush(back))
            {
                e.Graphics.FillRectangle(brush, e.Bounds);
            }
            var r = e.Bounds;
            if (e.ColumnIndex == 0 && CheckBoxes)
            {
                CheckBoxRenderer.DrawCheckBox(e.Graphics, new Point(r.X + 3, r.Y + (r.Height - 13) / 2),
                    item.Checked ? System.Windows.Forms.VisualStyles.CheckBoxState.CheckedNormal : System.Windows.Forms.VisualStyles.CheckBoxState.UncheckedNormal);
                r = new Rectangle(r.X + 18, r.Y, r.Width - 18, r.Height);
            }
            TextRenderer.DrawText(e.Graphics, e.SubItem.Text, Font, Rectangle.Inflate(r, -4, 0), item.Selected ? Color.White : ForeColor,
                TextFormatFlags.Left | TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
            base.OnDrawSubItem(e);
        }
    }

    public static class OdlMessageBox
    {
        public static DialogResult Show(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            return MessageBox.Show(text, caption, buttons, icon);
        }

        public static DialogResult Show(IWin32Window owner, string text, string caption)
        {
            return MessageBox.Show(owner, text, caption);
        }

        public static DialogResult Show(IWin32Window owner, string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            return MessageBox.Show(owner, text, caption, buttons, icon);
        }
    }
}
