/*
 * Drives a viewer plugin through its public API and simulated input, checking annotations, page
 * numbers, command results and raised events. xUnit builds a new instance for each test, so the
 * constructor opens a fresh two-page document from a temporary TIFF and Dispose removes it
 * afterwards. Input reaches the page control through reflected protected handlers, not real window
 * messages. The tests cover drawing, moving and deleting rectangle redactions, cancelling a page
 * change, disabled commands, a custom toolbar button, and a key-paging preference stored under a
 * registry key.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using OCL_Trapeze;
using Xunit;

namespace Tests.TrapezeViewer
{
    public class TrapezeViewerTests : IDisposable
    {
        /// <summary>
        /// A new GUID gives each test instance its own file, so tests never share or overwrite an
        /// image.
        /// </summary>
        private readonly string _file = Path.Combine(Path.GetTempPath(), "viewer-" + Guid.NewGuid().ToString("N") + ".tif");
        private readonly TrapezePlugin _plugin = new TrapezePlugin { Size = new Size(400, 300) };
        private readonly Control _page;

        /// <summary>A two-page document in a viewer, as the Review Tool configures it for drawing redactions.</summary>
        public TrapezeViewerTests()
        {
            // A blank 120 by 90 image is saved, then opened and appended, so the same page appears
            // twice and PageDown has a second page to reach.
            using (var bmp = new Bitmap(120, 90))
            {
                using (var g = Graphics.FromImage(bmp)) g.Clear(Color.White);
                bmp.Save(_file, ImageFormat.Tiff);
            }
            _plugin.Open(_file, false, 1);
            _plugin.AppendDocument(_file, false, false);
            _plugin.UserAnnotationsAreRedactions = true;
            _plugin.NewAnnotationGroups = new List<string> { "{SubType=user", "{Origin=Manual" };
            // Single throws unless exactly one child control is docked Fill; that control receives
            // all simulated input.
            _page = _plugin.Controls.Cast<Control>().Single(c => c.Dock == DockStyle.Fill);
        }

        public void Dispose()
        {
            _plugin.Dispose();
            File.Delete(_file);
        }

        /// <summary>
        /// Control's protected OnMouseDown, OnMouseMove and OnMouseUp are called by reflection, so
        /// the page's handlers run as for a left click at control coordinates.
        /// </summary>
        private void Mouse(string what, int x, int y) => typeof(Control).GetMethod("On" + what, BindingFlags.NonPublic | BindingFlags.Instance)
            .Invoke(_page, new object[] { new MouseEventArgs(MouseButtons.Left, 1, x, y, 0) });

        /// <summary>
        /// The midpoint move sits between press and release so the drag is seen as movement, not as
        /// a click.
        /// </summary>
        private void Drag(int x1, int y1, int x2, int y2)
        {
            Mouse("MouseDown", x1, y1);
            Mouse("MouseMove", (x1 + x2) / 2, (y1 + y2) / 2);
            Mouse("MouseMove", x2, y2);
            Mouse("MouseUp", x2, y2);
        }

        /// <summary>
        /// OnKeyDown is invoked the same way, so key handling runs with no focus or window needed.
        /// </summary>
        private void Key(Keys key) => typeof(Control).GetMethod("OnKeyDown", BindingFlags.NonPublic | BindingFlags.Instance)
            .Invoke(_page, new object[] { new KeyEventArgs(key) });

        [Fact]
        public void DrawingWithTheRectangleToolAddsAManualRedactionThatUndoRemoves()
        {
            var created = new List<int>();
            _plugin.AnnotationCreatedEvent += (s, e) => created.Add(e.AnnotationNum);
            _plugin.CurrentTool = TrapezePlugin.ImageTool.Rectangle;

            Drag(150, 80, 250, 160);

            var redaction = _plugin.CurrentPageAnnotations.Single();
            Assert.Equal(new[] { redaction.Num }, created);
            Assert.Equal(redaction.Num, _plugin.LastAddedAnnotationNum);
            Assert.Equal(AnnotationTypes.Rectangle, redaction.Type);
            Assert.Equal("Manual", redaction.GetProperty(RR_Annotation.Properties.Origin));
            var box = _plugin.GetAnnotationBoundingRectangle(redaction.Num);
            // The drag uses 400 by 300 control coordinates, but the box must lie within the 120 by
            // 90 image, so the bounding rectangle is expected in image pixels.
            Assert.True(box.Width > 20 && box.Height > 20 && box.Right <= 120 && box.Bottom <= 90, box.ToString());
            Assert.True(_plugin.DocumentChanged);

            Assert.True(_plugin.Execute(Command.Undo));
            Assert.Empty(_plugin.CurrentPageAnnotations);
        }

        [Fact]
        public void TheEditToolSelectsMovesAndDeletesARedaction()
        {
            _plugin.CurrentTool = TrapezePlugin.ImageTool.Rectangle;
            Drag(150, 80, 250, 160);
            var num = _plugin.LastAddedAnnotationNum;
            var before = _plugin.GetAnnotationBoundingRectangle(num);
            var changed = 0;
            _plugin.AnnotationChangedEvent += (s, e) => changed++;
            _plugin.CurrentTool = TrapezePlugin.ImageTool.Edit;

            // The drag starts at (200,120), the centre of the rectangle drawn above, and moves 20
            // right and 10 down, so the hit selects and moves it without resizing.
            Drag(200, 120, 220, 130);

            var after = _plugin.GetAnnotationBoundingRectangle(num);
            Assert.True(_plugin.IsSelected(_plugin.CurrentPageAnnotations.Single()));
            Assert.True(after.Left > before.Left && after.Top > before.Top && after.Width == before.Width, after.ToString());
            Assert.Equal(1, changed);

            Key(Keys.Delete);
            Assert.Empty(_plugin.CurrentPageAnnotations);
            // Deleting also raises AnnotationChangedEvent, taking the count from 1 after the move
            // to 2.
            Assert.Equal(2, changed);
        }

        [Fact]
        public void PageDownMovesOnUnlessThePageChangeIsCancelled()
        {
            var cancel = true;
            // The lambda reads the captured cancel variable on each page change, so setting it to
            // false lets the second PageDown through.
            _plugin.PageChangingEvent += (s, e) => e.Cancel = cancel;

            Key(Keys.PageDown);
            Assert.Equal(1, _plugin.CurrentPageNum);
            Assert.False(_plugin.LastCommandResult.CommandSucceeded);

            cancel = false;
            Key(Keys.PageDown);
            Assert.Equal(2, _plugin.CurrentPageNum);
        }

        [Fact]
        public void ADisabledCommandDoesNothingUntilEnabled()
        {
            var completed = new List<bool>();
            _plugin.CommandCompleteEvent += (s, e) => completed.Add(e.CommandSucceeded);
            _plugin.Disable(Command.NextPage);

            Assert.False(_plugin.Execute(Command.NextPage));
            Key(Keys.PageDown);
            Assert.Equal(1, _plugin.CurrentPageNum);

            _plugin.Enable(Command.NextPage, true);
            Assert.True(_plugin.Execute(Command.NextPage));
            Assert.Equal(2, _plugin.CurrentPageNum);
            // Three results are recorded: false for the disabled Execute, false for the PageDown
            // key, which goes through the same disabled command, then true once it is enabled.
            Assert.Equal(new[] { false, false, true }, completed);
        }

        [Fact]
        public void ACustomCommandIsOnTheToolbarUnderItsNameAndRaisesItsEvent()
        {
            Command.CustomCommand5.CustomName = "redactPage";
            _plugin.ZoomFactor = 1;
            var raised = 0;
            _plugin.CustomCommand5Event += (s, e) => raised++;
            // StatusStrip derives from ToolStrip, so it is excluded to find the command toolbar.
            var button = _plugin.Controls.OfType<ToolStrip>().First(t => !(t is StatusStrip)).Items.Cast<ToolStripItem>().Single(i => i.Text == "redactPage");

            button.PerformClick();
            Assert.Equal(1, raised);

            _plugin.Disable(Command.CustomCommand5);
            button.PerformClick();
            // After Disable, clicking the button no longer raises the event, so the count stays at
            // 1.
            Assert.Equal(1, raised);
        }
    
        [Fact]
        public void TheKeyPagingPreferenceIsKeptForTheNextPluginAndLetsArrowKeysTurnPages()
        {
            // A unique key under the current user keeps this test's stored preferences apart; the
            // finally block deletes the tree and does not throw if the key was never made.
            var root = @"Software\ViewerTests\" + Guid.NewGuid().ToString("N");
            try
            {
                new OCL_Trapeze.Trapeze().InitialisePlugin(_plugin, "ReviewPlugin.ini", root, "Tests");
                _plugin.GetPreferences().KeyPagingEnabled = false;
                // With key paging off, the Down arrow leaves the page at 1.
                Key(Keys.Down);
                Assert.Equal(1, _plugin.CurrentPageNum);

                using (var next = new TrapezePlugin())
                {
                    new OCL_Trapeze.Trapeze().InitialisePlugin(next, "WelcomePlugin.ini", root, "Tests");
                    // A second plugin given a different ini file but the same registry root reads
                    // back the preference set on the first.
                    Assert.False(next.GetPreferences().KeyPagingEnabled);
                }
                _plugin.GetPreferences().KeyPagingEnabled = true;
                Key(Keys.Down);
                Assert.Equal(2, _plugin.CurrentPageNum);
            }
            finally { Microsoft.Win32.Registry.CurrentUser.DeleteSubKeyTree(root, false); }
        }
    }
}
