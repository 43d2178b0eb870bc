/*
 * Exercises the Review Tool's output side. A TIFF with drawn text is opened in the redaction
 * plugin, two rectangles are redacted, reported and finalised into the default folders, and the
 * written image is checked pixel by pixel. A second test sends a working file to a folder with
 * OpenFile set and reads back, through RecordingOpener, the path the desktop opener received. A
 * third calls MainReviewForm's private AddPage out of order and expects a refusal. Each test
 * instance has its own temp folder and host Form, and Dispose removes both.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using OCL_Trapeze;
using RapidRedact;
using RapidRedact.Reporting;
using RapidRedactShared;
using RapidRedactShared.Display;
using RapidRedactSharedUI;
using ScanReviewTool;
using Xunit;

namespace Tests.ReviewTool
{
    public class ReviewToolTests : IDisposable
    {
        /// <summary>
        /// A GUID in the name keeps each test instance's files apart from every other run.
        /// </summary>
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "reviewtool-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// The plugin control and the dialogs are parented to this form.
        /// </summary>
        private readonly Form _view = new Form();

        public ReviewToolTests() => Directory.CreateDirectory(_dir);

        public void Dispose()
        {
            _view.Dispose();
            Directory.Delete(_dir, true);
        }

        /// <summary>
        /// Draws a 1200×400 page at 300 dpi with black text on white. The text starts at (100,100),
        /// inside the first redaction box of the finalising test.
        /// </summary>
        private string MakeTiff()
        {
            var path = Path.Combine(_dir, "letter.tif");
            using (var page = new Bitmap(1200, 400))
            using (var g = Graphics.FromImage(page))
            using (var font = new Font(FontFamily.GenericSansSerif, 60, GraphicsUnit.Pixel))
            {
                page.SetResolution(300, 300);
                g.Clear(Color.White);
                g.DrawString("Jo Smith", font, Brushes.Black, 100, 100);
                page.Save(path, ImageFormat.Tiff);
            }
            return path;
        }

        [Fact]
        public void FinalisingAWorkingFileWithTwoRedactionsWritesItsCopiesIntoTheDefaultFolders()
        {
            var trapeze = new RapidRedactTrapeze();
            var plugin = RapidRedact.RapidRedact.MakeTrapezePlugin(_view, trapeze, new Panel { Size = new Size(800, 600) });
            _view.Controls.Add(plugin);
            // The plugin is initialised with its ini file and preferences before RedactionPlugin
            // wraps and configures it.
            trapeze.InitialisePlugin(plugin, "ReviewPlugin.ini", Settings.TrapezePreferencesRoot, RapidRedact.RapidRedact.ProductName);
            var notifier = new TestNotifier();
            var temp = new RapidRedactTempFileHelper("ReviewToolTests");
            var redactionPlugin = new RedactionPlugin(plugin, notifier, temp);
            redactionPlugin.ConfigureForRapidRedact();
            var tiff = MakeTiff();
            redactionPlugin.Open(tiff, 1);
            // An empty search target list adds no automatic redactions, so only the two manual
            // boxes count.
            redactionPlugin.SetAutoRedactions(new List<SearchTarget>(), null);
            var boxes = new[] { new WinRect(90, 90, 300, 180), new WinRect(700, 250, 1000, 350) };
            foreach (var box in boxes)
                plugin.AddAnnotation(new RR_RectangleRedactionAnnotation(box, "Manual", null, 0));

            var autoRedact = new AutoRedactAllPagesForm(redactionPlugin);
            Assert.Equal(DialogResult.OK, autoRedact.ShowDialog(_view));
            // Two manual boxes give a TotalRedactions of 2.
            Assert.Equal(2, autoRedact.RedactionsData.TotalRedactions);
            var reportData = Path.Combine(_dir, "letter.xml");
            // Reported twice in one process, as by a second finalising; each rectangle stays one location.
            for (var pass = 0; pass < 2; pass++)
            {
                var reporting = new ReportingDocument(plugin, redactionPlugin.GetSearchTargets(), redactionPlugin.Template);
                reporting.AddPage(1, plugin);
                reporting.Write(reportData);
            }
            // The count is taken after the second pass and is 2, not 4.
            Assert.Equal(2, Regex.Matches(File.ReadAllText(reportData), "<Location ").Count);
            var outDir = Directory.CreateDirectory(Path.Combine(_dir, "out")).FullName;
            // All three default folders point at one directory, so the final check can compare
            // every item's folder with outDir; they are reset to empty at the end.
            Settings.DefaultFoldersRedactedOutputFolderPath = Settings.DefaultFoldersAuditCopyFolderPath = Settings.DefaultFoldersWorkingCopyFolderPath = outDir;
            var redactedItem = new RedactedFile(new DestinationType(DestinationMedia.DefaultFolder, DocumentFormats.Tiff));
            var auditItem = new AuditCopy(new DestinationType(DestinationMedia.DefaultFolder, DocumentFormats.Tiff));
            var workingItem = new WorkingFile(DestinationMedia.DefaultFolder);
            // Each item is given the document's base name, letter, for its default-folder copy.
            redactedItem.ToDefaultFolder("letter");
            auditItem.ToDefaultFolder("letter");
            workingItem.ToDefaultFolder("letter");
            var items = new List<IOutputItem> { redactedItem, auditItem, workingItem };
            var working = temp.CreateFile("W - letter.rxf");
            // The working copy must save before finalising can send it.
            Assert.True(redactionPlugin.SaveWorkingCopyOk(working, false));
            var job = new ScanReviewJob(new ReviewToolCommandLine(new[] { "/job:1", "/source:Document", "/file:" + tiff }));
            var redacted = temp.CreateFile("R - letter.tif");
            var audit = temp.CreateFile("A - letter.tif");
            var output = new OutputProcessor(items, working, redacted, audit, reportData, autoRedact.RedactionsData, temp, notifier, plugin, job);

            var form = new FinalisingProgressForm(redactionPlugin, plugin, notifier, redacted, audit, reportData, redactionPlugin.WritableWorkingFilePath, temp, trapeze, output);
            // Bare Xvfb has no window manager to activate the form, so raise Activated as one would.
            form.Shown += (s, e) => typeof(Form).GetMethod("OnActivated", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { EventArgs.Empty });
            // ShowDialog returns once finalising closes the form.
            form.ShowDialog(_view);

            Assert.False(form.Cancelled);
            using (var page = new Bitmap(items[0].Path))
            {
                // The point (600,30) lies above the text and outside both boxes, so it must stay
                // bright. This shows the page was not blacked out as a whole.
                Assert.True(page.GetPixel(600, 30).GetBrightness() > 0.8f);
                foreach (var box in boxes)
                    for (var x = box.Left + 2; x < box.Right - 2; x += 7)
                        for (var y = box.Top + 2; y < box.Bottom - 2; y += 7)
                            Assert.True(page.GetPixel(x, y).GetBrightness() < 0.2f, $"pixel {x},{y} is not filled");
            }
            // Finalising sets each item's Path; all three files must exist directly in outDir.
            Assert.All(items, i => Assert.True(File.Exists(i.Path) && Path.GetDirectoryName(i.Path) == outDir));
            Assert.EndsWith(".tif", redactedItem.Path);
            // Reading the report back against the source TIFF finds the same two redactions.
            Assert.Equal(2, new ReportingDocument(reportData, tiff).GetRedactions().Count);
            Settings.DefaultFoldersRedactedOutputFolderPath = Settings.DefaultFoldersAuditCopyFolderPath = Settings.DefaultFoldersWorkingCopyFolderPath = "";
        }

        [Fact]
        public void FileSentToAFolderIsOpenedWithTheDesktopsOpener()
        {
            using (var opener = new RecordingOpener())
            {
                var working = Path.Combine(_dir, "W - letter.rxf");
                File.WriteAllText(working, "pages");
                // OpenFile makes the send open the copy after writing it, so the opener should get
                // the out path, not the source path.
                var item = new WorkingFile { Path = Path.Combine(_dir, "out", "W - letter.rxf"), OpenFile = true };
                var notifier = new TestNotifier();
                var job = new ScanReviewJob(new ReviewToolCommandLine(new[] { "/job:1", "/source:Document", "/file:" + working }));
                var output = new OutputProcessor(new List<IOutputItem> { item }, working, null, null, null, null, null, notifier, null, job);

                // .Result blocks until the send is done; an empty Shown list means no message was
                // raised along the way.
                Assert.True(output.SendOutputItemOk(1).Result);
                Assert.Empty(notifier.Shown);
                // Opened waits for the script's file, because the opener may finish after the send
                // returns.
                Assert.Equal(item.Path, opener.Opened());
            }
        }

        [Fact]
        public void PageSentOutOfOrderIsRefused()
        {
            var form = new MainReviewForm(new ReviewToolCommandLine(new[] { "/job:1", "/source:Scanner" }));
            var addPage = typeof(MainReviewForm).GetMethod("AddPage", BindingFlags.Instance | BindingFlags.NonPublic);

            // AddPage is private, so reflection calls it, and reflection wraps what it throws in a
            // TargetInvocationException; the inner exception is checked below.
            var ex = Assert.Throws<TargetInvocationException>(() => addPage.Invoke(form, new object[] { 2, 3, Path.Combine(_dir, "p2.tif") }));

            Assert.IsType<InvalidDataException>(ex.InnerException);
            form.Dispose();
        }
    }
}
