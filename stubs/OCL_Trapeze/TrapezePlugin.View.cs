// Stands in for the outside imaging engine's viewer (OCL_Trapeze.TrapezePlugin), which cannot be had: painting
// the current page at the zoom with its annotations, scrolling, paging keys, the mouse tools, the toolbar, the
// status bar and a page list. The exemption-code dialog and menu are in ExemptionCodeDialog.cs.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace OCL_Trapeze
{
    public partial class TrapezePlugin
    {
        private class Canvas : Panel
        {
            public Func<MouseEventArgs, bool> Wheel;
            public Canvas() { DoubleBuffered = true; ResizeRedraw = true; AutoScroll = true; TabStop = true; SetStyle(ControlStyles.Selectable, true); }
            protected override bool IsInputKey(Keys keyData) => (keyData & Keys.KeyCode) != Keys.Tab || base.IsInputKey(keyData);
            protected override void OnMouseWheel(MouseEventArgs e) { if (!Wheel(e)) base.OnMouseWheel(e); }
        }

        private const int PageMargin = 6, Grip = 5, ThumbHeight = 150;
        private Canvas _canvas;
        private ToolStrip _toolbar;
        private StatusStrip _statusBar;
        private ToolStripStatusLabel _statusText, _pageText;
        private Canvas _pageList;
        private readonly List<(ToolStripButton button, Command command, ImageTool tool)> _buttons = new List<(ToolStripButton, Command, ImageTool)>();
        private Bitmap _scaled;
        private (string path, Image image) _picture; // the last picture annotation's image, so painting does not read the file again
        private bool _dragging, _moved;
        private Point _down, _last, _downClient, _scrollAtDown, _anchor;
        private Anno _resizing;
        private List<Point> _stroke;
        private Rectangle? _rubber;

        partial void InitialiseView()
        {
            _canvas = new Canvas { Dock = DockStyle.Fill, Wheel = WheelOnPage };
            _canvas.Paint += PaintPage;
            _canvas.MouseDown += MouseDownOnPage;
            _canvas.MouseMove += MouseMoveOnPage;
            _canvas.MouseUp += MouseUpOnPage;
            _canvas.KeyDown += KeyDownOnPage;
            _canvas.Resize += (s, e) => OnDisplayChanged();
            _pageList = new Canvas { Dock = DockStyle.Left, Width = 110, Visible = false, Wheel = e => false };
            _pageList.Paint += PaintPageList;
            _pageList.MouseDown += ClickOnPageList;
            _toolbar = new ToolStrip { GripStyle = ToolStripGripStyle.Hidden };
            AddButton("<", "Previous page", Command.PreviousPage);
            AddButton(">", "Next page", Command.NextPage);
            AddButton("-", "Zoom out", Command.ZoomOut);
            AddButton("+", "Zoom in", Command.ZoomIn);
            AddButton("Hand", "Drag the page", null, ImageTool.Drag);
            AddButton("Select", "Select, move, resize and delete annotations", null, ImageTool.Edit);
            AddButton("Rect", "Draw a rectangle redaction", null, ImageTool.Rectangle);
            AddButton("Scribble", "Draw a scribble redaction", Command.ScribbleRedactionTool, ImageTool.Scribble);
            AddButton("Text", "Draw a text redaction", Command.TextAnnotationTool, ImageTool.Text);
            AddButton("Undo", "Undo", Command.Undo);
            AddButton("RotL", "Rotate page left", Command.RotatePageLeft);
            AddButton("RotR", "Rotate page right", Command.RotatePageRight);
            AddButton("Delete page", "Delete this page", Command.DeletePage);
            AddButton("Unredact", "Un-redact this page", Command.UnredactPage);
            AddButton("Print", "Print the redacted pages", Command.Print);
            AddButton("Pages", "Show the page list", Command.ShowThumbnailPane);
            foreach (var c in new[] { Command.CustomCommand1, Command.CustomCommand2, Command.CustomCommand3, Command.CustomCommand4, Command.CustomCommand5, Command.CustomCommand6 })
                AddButton("", "", c);
            _statusText = new ToolStripStatusLabel { Spring = true, TextAlign = ContentAlignment.MiddleLeft };
            _pageText = new ToolStripStatusLabel();
            _statusBar = new StatusStrip();
            _statusBar.Items.AddRange(new ToolStripItem[] { _statusText, _pageText });
            Controls.AddRange(new Control[] { _canvas, _pageList, _toolbar, _statusBar });
        }

        /// <summary>A toolbar button that runs a command, or picks a tool (through its command where it has one).</summary>
        private void AddButton(string text, string tip, Command command, ImageTool tool = ImageTool.None)
        {
            var b = new ToolStripButton(text) { ToolTipText = tip };
            b.Click += (s, e) => { if (command != null) Execute(command); else CurrentTool = tool; };
            b.MouseEnter += (s, e) => _statusText.Text = command == null ? tip : StatusText(command, b.ToolTipText);
            b.MouseLeave += (s, e) => _statusText.Text = "";
            _toolbar.Items.Add(b);
            _buttons.Add((b, command, tool));
        }

        partial void OnDisplayChanged()
        {
            if (_canvas == null || _canvas.IsDisposed) return;
            if (InvokeRequired) { if (IsHandleCreated) BeginInvoke((Action)RefreshView); }
            else RefreshView();
        }

        protected override void OnLayout(LayoutEventArgs e)
        {
            if (_toolbar != null) ShowBars();
            base.OnLayout(e);
        }

        private void ShowBars()
        {
            _toolbar.Visible = ToolbarVisible;
            _statusBar.Visible = StatusBarVisible;
            _pageList.Visible = ThumbnailPaneVisible;
        }

        private void RefreshView()
        {
            _scaled?.Dispose();
            _scaled = null;
            ShowBars();
            foreach (var (b, c, tool) in _buttons)
            {
                if (c is CustomCommand custom) { b.Text = custom.CustomName; b.ToolTipText = custom.CustomName; }
                b.Visible = c == null || (IsVisible(c) && !string.IsNullOrEmpty(b.Text));
                b.Enabled = c == null || IsEnabled(c);
                b.Checked = tool != ImageTool.None ? CurrentTool == tool : c != null && (IsChecked(c) || (c == Command.ShowThumbnailPane && ThumbnailPaneVisible));
            }
            var scale = ViewScale();
            if (ZoomFit != ZoomFitTo.Factor && CurrentPage != null) _zoomFactor = scale; // zooming in or out starts from the fitted size
            _pageText.Text = CurrentPage == null ? "" : $"Page {CurrentPageNum} of {PageCount}   {scale:P0}";
            _pageList.AutoScrollMinSize = new Size(0, Pages.Count * ThumbHeight);
            _pageList.Invalidate();
            _canvas.AutoScrollMinSize = CurrentPage == null ? Size.Empty
                : new Size((int)(PageWidth * scale) + 2 * PageMargin, (int)(PageHeight * scale) + 2 * PageMargin);
            _canvas.Invalidate();
        }

        #region Geometry

        /// <summary>Screen pixels per page pixel for the zoom setting.</summary>
        private float ViewScale()
        {
            if (CurrentPage == null) return 1;
            float w = _canvas.Width - 2 * PageMargin, h = _canvas.Height - 2 * PageMargin, pw = PageWidth, ph = PageHeight;
            float fitW = w / pw, fitH = h / ph, s;
            switch (ZoomFit)
            {
                case ZoomFitTo.Window: s = Math.Min(fitW, fitH); break;
                case ZoomFitTo.ReduceTo: s = Math.Min(1, Math.Min(fitW, fitH)); break;
                case ZoomFitTo.Width: s = ph * fitW > h ? (w - SystemInformation.VerticalScrollBarWidth) / pw : fitW; break;
                case ZoomFitTo.Height: s = pw * fitH > w ? (h - SystemInformation.HorizontalScrollBarHeight) / ph : fitH; break;
                default: s = (float)ZoomFactor; break;
            }
            return Math.Max(s, 0.01f);
        }

        /// <summary>Where the page's top left corner is on the canvas (centred across when it is narrower).</summary>
        private PointF Origin(float scale) => new PointF(
            Math.Max(PageMargin, (_canvas.ClientSize.Width - PageWidth * scale) / 2) + _canvas.AutoScrollPosition.X,
            PageMargin + _canvas.AutoScrollPosition.Y);

        private Point ToPage(Point client)
        {
            var s = ViewScale();
            var o = Origin(s);
            return new Point((int)Math.Round((client.X - o.X) / s), (int)Math.Round((client.Y - o.Y) / s));
        }

        private Rectangle PageBounds => new Rectangle(0, 0, PageWidth, PageHeight);

        private static Rectangle Span(Point a, Point b) =>
            Rectangle.FromLTRB(Math.Min(a.X, b.X), Math.Min(a.Y, b.Y), Math.Max(a.X, b.X), Math.Max(a.Y, b.Y));

        private static WinRect ToWinRect(Rectangle r) => new WinRect(r.Left, r.Top, r.Right, r.Bottom);

        private IEnumerable<Anno> SelectedAnnos => CurrentPage?.Annos.Where(a => Selection.Contains(a.Num)) ?? Enumerable.Empty<Anno>();

        private static Point[] Corners(Rectangle r) => new[] { r.Location, new Point(r.Right, r.Top), new Point(r.Right, r.Bottom), new Point(r.Left, r.Bottom) };

        private static bool Shown(Anno a) => a.Type == AnnotationTypes.Picture ? a.Watermark : Render.Hides(a) && a.Mode == DisplayModes.BlackBox;

        #endregion

        #region Painting

        private void PaintPage(object sender, PaintEventArgs e)
        {
            var g = e.Graphics;
            g.Clear(PageBackgroundColour?.WindowsColour ?? Color.DimGray);
            var page = CurrentPage;
            if (page == null) return;
            var s = ViewScale();
            var o = Origin(s);
            var dest = new RectangleF(o.X, o.Y, PageWidth * s, PageHeight * s);
            if (s < 1)
            {
                if (_scaled == null)
                {
                    _scaled = new Bitmap(Math.Max(1, (int)dest.Width), Math.Max(1, (int)dest.Height));
                    using (var sg = Graphics.FromImage(_scaled))
                    {
                        sg.InterpolationMode = InterpolationMode.HighQualityBilinear;
                        sg.DrawImage(page.Image, new Rectangle(Point.Empty, _scaled.Size));
                    }
                }
                g.DrawImageUnscaled(_scaled, (int)o.X, (int)o.Y);
            }
            else
            {
                // Only the visible part of a magnified page is drawn.
                var src = RectangleF.Intersect(new RectangleF((e.ClipRectangle.X - o.X) / s - 1, (e.ClipRectangle.Y - o.Y) / s - 1,
                    e.ClipRectangle.Width / s + 2, e.ClipRectangle.Height / s + 2), PageBounds);
                g.InterpolationMode = InterpolationMode.NearestNeighbor;
                g.PixelOffsetMode = PixelOffsetMode.Half;
                if (!src.IsEmpty) g.DrawImage(page.Image, new RectangleF(o.X + src.X * s, o.Y + src.Y * s, src.Width * s, src.Height * s), src, GraphicsUnit.Pixel);
                g.PixelOffsetMode = PixelOffsetMode.Default;
            }
            g.TranslateTransform(o.X, o.Y);
            g.ScaleTransform(s, s);
            foreach (var a in page.Annos.Where(Shown).OrderBy(a => a.Type == AnnotationTypes.Custom ? 0 : 1)) DrawAnnotation(g, a, page);
            using (var pen = new Pen(Color.DodgerBlue, 2 / s) { DashStyle = DashStyle.Dash })
            using (var grip = new SolidBrush(Color.DodgerBlue))
            {
                foreach (var a in SelectedAnnos)
                {
                    var r = a.Type == AnnotationTypes.Custom ? PageBounds : a.Rect.ToRectangle();
                    g.DrawRectangle(pen, r);
                    if (Resizable(a)) foreach (var c in Corners(r)) g.FillRectangle(grip, c.X - Grip / s, c.Y - Grip / s, 2 * Grip / s, 2 * Grip / s);
                }
                pen.Color = Color.Red;
                if (_rubber.HasValue) g.DrawRectangle(pen, _rubber.Value);
                if (_stroke?.Count > 1) using (var ink = Render.StrokePen(Color.FromArgb(128, Color.Black), page)) g.DrawLines(ink, _stroke.ToArray());
            }
        }

        private void DrawAnnotation(Graphics g, Anno a, Page page)
        {
            if (a.Type == AnnotationTypes.Picture)
            {
                if (!File.Exists(a.ImagePath)) return;
                if (_picture.path != a.ImagePath) { _picture.image?.Dispose(); _picture = (a.ImagePath, Image.FromFile(a.ImagePath)); }
                var img = _picture.image;
                using (var see = new ImageAttributes())
                {
                    see.SetColorMatrix(new ColorMatrix { Matrix33 = 0.3f });
                    var r = a.Rect.ToRectangle();
                    g.DrawImage(img, r, 0, 0, img.Width, img.Height, GraphicsUnit.Pixel, see);
                }
                return;
            }
            var tint = RedactionMixColour?.WindowsColour;
            var colour = tint.HasValue ? Color.FromArgb(110, tint.Value) : Color.Black;
            var box = a.Type == AnnotationTypes.Custom ? PageBounds : a.Rect.ToRectangle();
            if (a.Type == AnnotationTypes.Line && a.Points.Count > 1)
                using (var pen = Render.StrokePen(colour, page)) g.DrawLines(pen, a.Points.ToArray());
            else
                using (var fill = new SolidBrush(colour)) g.FillRectangle(fill, box);
            var label = Render.Label(this, a, true);
            if (label.Length == 0 || a.Type == AnnotationTypes.Line) return;
            var lines = label.Split('\n').Length;
            var size = Math.Max(6, Math.Min(MaxExemptionCodeFontSize * page.DpiY / 72f, box.Height / (lines * 1.4f)));
            using (var font = new Font(FontFamily.GenericSansSerif, size, GraphicsUnit.Pixel))
            using (var brush = new SolidBrush(tint.HasValue ? Color.Black : Color.White))
            using (var format = new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center })
                g.DrawString(label, font, brush, box, format);
        }

        private void PaintPageList(object sender, PaintEventArgs e)
        {
            for (var i = 0; i < Pages.Count; i++)
            {
                var cell = new Rectangle(0, i * ThumbHeight + _pageList.AutoScrollPosition.Y, _pageList.ClientSize.Width, ThumbHeight);
                if (!cell.IntersectsWith(e.ClipRectangle)) continue;
                if (i == CurrentPageNum - 1) e.Graphics.FillRectangle(SystemBrushes.Highlight, cell);
                var img = Pages[i].Image;
                var area = Rectangle.Inflate(cell, -8, -10);
                area.Height -= 14;
                var s = Math.Min((float)area.Width / img.Width, (float)area.Height / img.Height);
                e.Graphics.DrawImage(img, area.X + (area.Width - img.Width * s) / 2, area.Y, img.Width * s, img.Height * s);
                e.Graphics.DrawString((i + 1).ToString(), Font, Brushes.Black, area.X, area.Bottom);
            }
        }

        private void ClickOnPageList(object sender, MouseEventArgs e)
        {
            var page = (e.Y - _pageList.AutoScrollPosition.Y) / ThumbHeight + 1;
            if (e.Button == MouseButtons.Right) OnContextMenu(Pane.ThumbnailsPane, _pageList.PointToScreen(e.Location));
            else if (page <= PageCount) CurrentPageNum = page;
        }

        #endregion

        #region Mouse tools and keys

        private static bool Resizable(Anno a) => a.Type == AnnotationTypes.Rectangle || a.Type == AnnotationTypes.Textbox;

        /// <summary>The annotation under a page point that the Edit tool can pick: the topmost, whole-page redactions last.</summary>
        private Anno HitTest(Point p) =>
            CurrentPage.Annos.LastOrDefault(a => Shown(a) && a.Type != AnnotationTypes.Custom && Rectangle.Inflate(a.Rect.ToRectangle(), 2, 2).Contains(p))
            ?? CurrentPage.Annos.LastOrDefault(a => Shown(a) && a.Type == AnnotationTypes.Custom);

        private void MouseDownOnPage(object sender, MouseEventArgs e)
        {
            _canvas.Focus();
            if (e.Button == MouseButtons.Right) { OnContextMenu(Pane.DocumentPane, _canvas.PointToScreen(e.Location)); return; }
            if (e.Button != MouseButtons.Left || CurrentPage == null) return;
            _down = _last = ToPage(e.Location);
            _downClient = e.Location;
            _scrollAtDown = new Point(-_canvas.AutoScrollPosition.X, -_canvas.AutoScrollPosition.Y);
            _dragging = true;
            _moved = false;
            switch (CurrentTool)
            {
                case ImageTool.Edit: PickForEdit((ModifierKeys & Keys.Control) != 0); break;
                case ImageTool.Scribble: _stroke = new List<Point> { _down }; break;
                case ImageTool.Rectangle:
                case ImageTool.Text: _rubber = new Rectangle(_down, Size.Empty); break;
                case ImageTool.RedactedPageAnnotation:
                    _dragging = false;
                    if (!PageIsRedacted()) AddUserAnnotation(new Anno { Type = AnnotationTypes.RedactedPage, Rect = ToWinRect(PageBounds), Text = RedactedPageText ?? "" });
                    break;
            }
        }

        private void PickForEdit(bool toggle)
        {
            var s = ViewScale();
            bool Near(Point c) => Math.Abs(c.X - _down.X) * s <= Grip && Math.Abs(c.Y - _down.Y) * s <= Grip;
            _resizing = SelectedAnnos.Where(Resizable).FirstOrDefault(a => Corners(a.Rect.ToRectangle()).Any(Near));
            if (_resizing != null)
            {
                var corners = Corners(_resizing.Rect.ToRectangle());
                _anchor = corners[(Array.FindIndex(corners, Near) + 2) % 4];
                return;
            }
            var hit = HitTest(_down);
            var before = Selection.ToList();
            if (hit == null) Selection.Clear();
            else if (toggle) { if (!Selection.Remove(hit.Num)) Selection.Add(hit.Num); }
            else if (!Selection.Contains(hit.Num)) { Selection.Clear(); Selection.Add(hit.Num); }
            if (!Selection.SetEquals(before)) OnSelectionChanged();
            _canvas.Invalidate();
        }

        private void MouseMoveOnPage(object sender, MouseEventArgs e)
        {
            if (!_dragging || (e.Button & MouseButtons.Left) == 0) return;
            var p = ToPage(e.Location);
            switch (CurrentTool)
            {
                case ImageTool.Drag:
                    _canvas.AutoScrollPosition = new Point(_scrollAtDown.X - (e.X - _downClient.X), _scrollAtDown.Y - (e.Y - _downClient.Y));
                    break;
                case ImageTool.Edit: DragEdit(p); break;
                case ImageTool.Scribble: _stroke.Add(p); break;
                case ImageTool.Rectangle:
                case ImageTool.Text: _rubber = Rectangle.Intersect(Span(_down, p), PageBounds); break;
            }
            _last = p;
            _canvas.Invalidate();
        }

        /// <summary>Moves the selected annotations, or resizes the one whose corner was grabbed.</summary>
        private void DragEdit(Point p)
        {
            int dx = p.X - _last.X, dy = p.Y - _last.Y;
            var moving = _resizing != null ? new List<Anno> { _resizing } : SelectedAnnos.Where(a => a.Type != AnnotationTypes.Custom).ToList();
            if ((dx == 0 && dy == 0) || moving.Count == 0) return;
            if (!_moved) { PushUndo(CurrentPage); _moved = true; }
            if (_resizing != null)
            {
                _resizing.Rect = ToWinRect(Rectangle.Intersect(Span(_anchor, p), PageBounds));
                return;
            }
            foreach (var a in moving)
            {
                a.Rect = new WinRect(a.Rect.Left + dx, a.Rect.Top + dy, a.Rect.Right + dx, a.Rect.Bottom + dy);
                a.Points = a.Points.Select(q => new Point(q.X + dx, q.Y + dy)).ToList();
            }
        }

        private void MouseUpOnPage(object sender, MouseEventArgs e)
        {
            if (!_dragging || e.Button != MouseButtons.Left) return;
            _dragging = false;
            var area = _rubber;
            _rubber = null;
            switch (CurrentTool)
            {
                case ImageTool.Edit:
                    if (_moved) foreach (var num in (_resizing != null ? new[] { _resizing.Num } : Selection.ToArray())) OnAnnotationChanged(num);
                    _resizing = null;
                    break;
                case ImageTool.Scribble:
                    var stroke = _stroke;
                    _stroke = null;
                    if (stroke.Count < 2) break;
                    var half = (int)Math.Max(4, CurrentPage.DpiX / 24);
                    var bounds = Rectangle.Inflate(Rectangle.FromLTRB(stroke.Min(q => q.X), stroke.Min(q => q.Y), stroke.Max(q => q.X), stroke.Max(q => q.Y)), half, half);
                    AddUserAnnotation(new Anno { Type = AnnotationTypes.Scribble, Points = stroke, Rect = ToWinRect(Rectangle.Intersect(bounds, PageBounds)) });
                    break;
                case ImageTool.Rectangle:
                    if (area?.Width > 2 && area?.Height > 2) AddUserAnnotation(new Anno { Type = AnnotationTypes.Rectangle, Rect = ToWinRect(area.Value) });
                    break;
                case ImageTool.Text:
                    var text = ExemptionCodeDialog.Prompt(FindForm(), "Text Redaction", "Text:");
                    if (string.IsNullOrEmpty(text)) break;
                    var box = area?.Width > 10 && area?.Height > 10 ? area.Value
                        : Rectangle.Intersect(new Rectangle(_down, new Size((int)(CurrentPage.DpiX * 2), (int)(CurrentPage.DpiY / 3))), PageBounds);
                    AddUserAnnotation(new Anno { Type = AnnotationTypes.Rectangle, Rect = ToWinRect(box), Text = text });
                    break;
            }
            OnDisplayChanged();
        }

        private bool WheelOnPage(MouseEventArgs e)
        {
            if (!MouseWheelZooms || CurrentPage == null) return false;
            ZoomFactor = Math.Max(0.05, Math.Min(16, ViewScale() * (e.Delta > 0 ? 1.25 : 0.8)));
            return true;
        }

        private void KeyDownOnPage(object sender, KeyEventArgs e)
        {
            var v = _canvas.VerticalScroll;
            var atEnd = !v.Visible || (e.KeyCode == Keys.Down ? v.Value >= v.Maximum - v.LargeChange : v.Value <= v.Minimum);
            switch (e.KeyCode)
            {
                case Keys.PageDown: Execute(Command.NextPage); break;
                case Keys.PageUp: Execute(Command.PreviousPage); break;
                case Keys.Home when PageCount > 0: CurrentPageNum = 1; break;
                case Keys.End when PageCount > 0: CurrentPageNum = PageCount; break;
                case Keys.Delete when CurrentTool == ImageTool.Edit: DeleteSelection(); break;
                case Keys.Z when e.Control: Execute(Command.Undo); break;
                case Keys.Escape: _dragging = false; _rubber = null; _stroke = null; _canvas.Invalidate(); break;
                case Keys.Down when atEnd && _preferences.KeyPagingEnabled:
                    if (Execute(Command.NextPage)) _canvas.AutoScrollPosition = Point.Empty;
                    break;
                case Keys.Up when atEnd && _preferences.KeyPagingEnabled:
                    if (Execute(Command.PreviousPage)) _canvas.AutoScrollPosition = new Point(0, _canvas.DisplayRectangle.Height);
                    break;
                case Keys.Up: case Keys.Down: case Keys.Left: case Keys.Right:
                    var step = e.KeyCode == Keys.Up || e.KeyCode == Keys.Left ? -40 : 40;
                    var at = new Point(-_canvas.AutoScrollPosition.X, -_canvas.AutoScrollPosition.Y);
                    _canvas.AutoScrollPosition = e.KeyCode == Keys.Up || e.KeyCode == Keys.Down ? new Point(at.X, at.Y + step) : new Point(at.X + step, at.Y);
                    break;
                default: return;
            }
            e.Handled = true;
        }

        private void DeleteSelection()
        {
            var gone = SelectedAnnos.ToList();
            if (gone.Count == 0) return;
            PushUndo(CurrentPage);
            CurrentPage.Annos.RemoveAll(a => Selection.Contains(a.Num));
            Selection.Clear();
            foreach (var a in gone) OnAnnotationChanged(a.Num);
            OnSelectionChanged();
            OnDisplayChanged();
        }

        #endregion

        public void ShowPreferencesPanes(PreferencesPanes pane, Form owner) =>
            MessageBox.Show(owner, $"The {pane} preferences are not available in this build.", "Preferences", MessageBoxButtons.OK, MessageBoxIcon.Information);

        public DialogResult ShowThumbnailSizePrefDialog(Form owner)
        {
            MessageBox.Show(owner, "Thumbnails are not written to output in this build, so there is no thumbnail size to choose.", "Thumbnails", MessageBoxButtons.OK, MessageBoxIcon.Information);
            return DialogResult.Cancel;
        }

        public void Entering() => _canvas.Focus();
        public void Leaving() { }
    }
}
