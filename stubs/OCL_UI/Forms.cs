// Stand-in for the maker's OCL_UI control library (cannot be had): the themed forms and the main window's parts,
// a title bar, a sidebar of icon buttons and a views area that shows one IOdlView at a time.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using OCL_UI.Events;

namespace OCL_UI
{
    public class OdlForm : Form
    {
        private bool _sizable = true;

        public OdlForm()
        {
            BackColor = Theme.Current.Layer1BGC;
            ForeColor = Theme.Current.MainTC;
        }

        /// <summary>Whether the user can resize the window by its frame.</summary>
        public bool Sizable
        {
            get => _sizable;
            set
            {
                _sizable = value;
                if (FormBorderStyle != FormBorderStyle.None)
                {
                    FormBorderStyle = value ? FormBorderStyle.Sizable : FormBorderStyle.FixedSingle;
                }
            }
        }

        protected void SetPictureBoxIcon(PictureBox pictureBox, Icon icon)
        {
            pictureBox.SizeMode = PictureBoxSizeMode.Zoom;
            pictureBox.Image = icon.ToBitmap();
        }
    }

    /// <summary>A frameless main window: its own title bar on top, the sidebar on the left and the views area filling the rest.</summary>
    public class OdlMainForm : OdlForm
    {
        public OdlMainForm()
        {
            FormBorderStyle = FormBorderStyle.None;
            TitleBar = new OdlTitleBar();
            Sidebar = new OdlSidebar();
            ViewsArea = new OdlViewsArea();
            // Docked from the last added: title bar across the top, then the sidebar, then the views area in the rest.
            Controls.Add(ViewsArea);
            Controls.Add(Sidebar);
            Controls.Add(TitleBar);
        }

        public OdlTitleBar TitleBar { get; }
        public OdlSidebar Sidebar { get; }
        public OdlViewsArea ViewsArea { get; }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            TitleBar?.RefreshMaxRestoreIcon();
        }
    }

    /// <summary>Title bar of an OdlMainForm: branding, title text, and minimise, maximise/restore and close buttons.
    /// Dragging it moves the window; a double click maximises or restores it.</summary>
    public class OdlTitleBar : UserControl
    {
        private readonly Label _title = new Label { Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleCenter, AutoEllipsis = true };
        private readonly OdlButton _maxButton;
        private Point _dragStart;
        private Point _formStart;
        private bool _dragging;
        private Rectangle _restoreBounds;

        public OdlTitleBar()
        {
            Dock = DockStyle.Top;
            Height = 32;
            BackColor = Theme.Current.ChromeBGC;
            _title.ForeColor = Theme.Current.MainTC;
            Controls.Add(_title);
            CaptionButton("minimiseButton", (s, e) => FindForm().WindowState = FormWindowState.Minimized);
            _maxButton = CaptionButton("maximiseButton", (s, e) => ToggleMaximised());
            CaptionButton("closeButton", (s, e) => FindForm().Close());
            Hook(this);
            Hook(_title);
        }

        /// <summary>The screen's working area, relative to the screen, as the bounds a maximised form should take.</summary>
        public static Rectangle RefreshMaxFormSize(Form form)
        {
            var screen = Screen.FromControl(form);
            var area = screen.WorkingArea;
            return new Rectangle(area.X - screen.Bounds.X, area.Y - screen.Bounds.Y, area.Width, area.Height);
        }

        public string TitleText
        {
            get => _title.Text;
            set => _title.Text = value;
        }

        public void AddBranding(Image logo)
        {
            var branding = new PictureBox
            {
                Image = logo, SizeMode = PictureBoxSizeMode.Zoom, Dock = DockStyle.Left,
                Width = logo.Width * (Height - 8) / Math.Max(1, logo.Height) + 16, Padding = new Padding(8, 4, 8, 4)
            };
            Hook(branding);
            Controls.Add(branding);
        }

        public void RefreshMaxRestoreIcon()
        {
            _maxButton.Invalidate();
        }

        /// <summary>Maximises to the screen's working area by the form's bounds, which unlike WindowState does not
        /// depend on a window manager for a frameless window; a form maximised by WindowState is restored by it.</summary>
        private void ToggleMaximised()
        {
            var form = FindForm();
            if (form.WindowState == FormWindowState.Maximized)
            {
                form.WindowState = FormWindowState.Normal;
            }
            else if (_restoreBounds.IsEmpty)
            {
                _restoreBounds = form.Bounds;
                form.Bounds = Screen.FromControl(form).WorkingArea;
            }
            else
            {
                form.Bounds = _restoreBounds;
                _restoreBounds = Rectangle.Empty;
            }
            RefreshMaxRestoreIcon();
        }

        private bool Maximised => !_restoreBounds.IsEmpty || FindForm()?.WindowState == FormWindowState.Maximized;

        private OdlButton CaptionButton(string name, EventHandler click)
        {
            var button = OdlButton.ForIcon(name, null, null, click);
            button.Dock = DockStyle.Right;
            button.Width = 46;
            button.TabStop = false;
            button.Paint += DrawGlyph;
            Controls.Add(button);
            return button;
        }

        private void DrawGlyph(object sender, PaintEventArgs e)
        {
            var button = (Control)sender;
            int x = button.Width / 2, y = button.Height / 2;
            using (var pen = new Pen(Theme.Current.MainTC))
            {
                var g = e.Graphics;
                if (button.Name == "closeButton")
                {
                    g.DrawLine(pen, x - 5, y - 5, x + 5, y + 5);
                    g.DrawLine(pen, x + 5, y - 5, x - 5, y + 5);
                }
                else if (button.Name == "minimiseButton")
                {
                    g.DrawLine(pen, x - 5, y, x + 5, y);
                }
                else if (Maximised)
                {
                    g.DrawRectangle(pen, x - 5, y - 3, 8, 8);
                    g.DrawLines(pen, new[] { new Point(x - 3, y - 5), new Point(x + 5, y - 5), new Point(x + 5, y + 3) });
                }
                else
                {
                    g.DrawRectangle(pen, x - 5, y - 5, 10, 10);
                }
            }
        }

        private void Hook(Control control)
        {
            control.MouseDown += (s, e) =>
            {
                if (e.Button != MouseButtons.Left || Maximised) { return; }
                _dragging = true;
                _dragStart = Control.MousePosition;
                _formStart = FindForm().Location;
            };
            control.MouseMove += (s, e) =>
            {
                if (!_dragging) { return; }
                var p = Control.MousePosition;
                FindForm().Location = new Point(_formStart.X + p.X - _dragStart.X, _formStart.Y + p.Y - _dragStart.Y);
            };
            control.MouseUp += (s, e) => _dragging = false;
            control.DoubleClick += (s, e) => ToggleMaximised();
        }
    }

    public class OdlSidebarButtonParams
    {
        public OdlSidebarButtonParams(string name, EventHandler click, Image icon, Image hotIcon)
        {
            Name = name;
            Click = click;
            Icon = icon;
            HotIcon = hotIcon;
        }

        internal string Name { get; }
        internal EventHandler Click { get; }
        internal Image Icon { get; }
        internal Image HotIcon { get; }
    }

    /// <summary>A column of square icon buttons, one stack from the top and one from the bottom, each in the order added.</summary>
    public class OdlSidebar : UserControl
    {
        private const int ButtonSize = 46;
        private readonly List<OdlButton> _top = new List<OdlButton>();
        private readonly List<OdlButton> _bottom = new List<OdlButton>();

        public OdlSidebar()
        {
            Dock = DockStyle.Left;
            Width = ButtonSize;
            BackColor = Theme.Current.ChromeBGC;
        }

        public OdlButton AddButtonToTop(OdlSidebarButtonParams p) => Add(_top, p);

        public OdlButton AddButtonToBottom(OdlSidebarButtonParams p) => Add(_bottom, p);

        private OdlButton Add(List<OdlButton> stack, OdlSidebarButtonParams p)
        {
            var button = OdlButton.ForIcon(p.Name, p.Icon, p.HotIcon, p.Click);
            button.Size = new Size(ButtonSize, ButtonSize);
            stack.Add(button);
            Controls.Add(button);
            PerformLayout();
            return button;
        }

        protected override void OnLayout(LayoutEventArgs e)
        {
            base.OnLayout(e);
            for (var i = 0; i < _top.Count; i++)
            {
                _top[i].Location = new Point(0, i * ButtonSize);
            }
            for (var i = 0; i < _bottom.Count; i++)
            {
                _bottom[i].Location = new Point(0, Height - (_bottom.Count - i) * ButtonSize);
            }
        }
    }

    /// <summary>Shows one view at a time, filling the area; the others stay loaded but hidden.</summary>
    public class OdlViewsArea : UserControl
    {
        public OdlViewsArea()
        {
            Dock = DockStyle.Fill;
            BackColor = Theme.Current.Layer1BGC;
        }

        public void Show(IOdlView view)
        {
            var shown = (Control)view;
            if (shown.Parent != this)
            {
                shown.Dock = DockStyle.Fill;
                Controls.Add(shown);
            }
            foreach (Control control in Controls)
            {
                control.Visible = control == shown;
            }
        }

        public void HideView()
        {
            foreach (Control control in Controls)
            {
                control.Visible = false;
            }
        }
    }

    public interface IOdlView
    {
    }
}

namespace OCL_UI.Events
{
    public class ViewChangeEventArgs : EventArgs
    {
        public ViewChangeEventArgs(IOdlView view)
        {
            View = view;
        }

        public IOdlView View { get; }
    }

    public delegate void ViewChangeHandler(object sender, ViewChangeEventArgs e);
}
