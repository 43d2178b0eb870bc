/*
 * Drives a RedactionPlugin joined to a TrapezePlugin on a shown form, the way the Review Tool
 * builds it. Each test gets its own temporary folder, notifier and plugin, and Dispose releases
 * the plugin and form and deletes the folder. The tests draw a one-page TIFF with three words
 * spaced far apart, open it, and let the page's first reading finish. They then check where a text
 * target's redaction lands, that a saved working file reopens with its targets, template and
 * redactions, and that a whole page can be redacted and restored.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using OCL_Trapeze;
using RapidRedact;
using RapidRedactSharedUI;
using Xunit;

namespace Tests.SharedUI
{
	public class RedactionPluginTests : IDisposable
	{
		private readonly string _dir = Path.Combine(Path.GetTempPath(), "sharedui-" + Guid.NewGuid().ToString("N"));
		private readonly TestNotifier _notifier = new TestNotifier();
		private readonly Form _view = new Form();
		private TrapezePlugin _plugin;
		private RedactionPlugin _redactionPlugin;

		public RedactionPluginTests()
		{
			Directory.CreateDirectory(_dir);
			// MakePlugin also replaces _plugin, which Bounds and the resolution checks use.
			_redactionPlugin = MakePlugin();
		}

		public void Dispose()
		{
			_redactionPlugin.Dispose();
			_view.Dispose();
			Directory.Delete(_dir, true);
		}

		/// <summary>A plugin joined the way the Review Tool joins it.</summary>
		private RedactionPlugin MakePlugin()
		{
			var trapeze = new RapidRedactTrapeze();
			_plugin = RapidRedact.RapidRedact.MakeTrapezePlugin(_view, trapeze, new Panel { Size = new Size(800, 600) });
			_view.Controls.Add(_plugin);
			_view.Show();
			// Initialised only after the plugin has been added to the view and the view shown.
			trapeze.InitialisePlugin(_plugin, "ReviewPlugin.ini", Settings.TrapezePreferencesRoot, RapidRedact.RapidRedact.ProductName);
			var redactionPlugin = new RedactionPlugin(_plugin, _notifier, new RapidRedactTempFileHelper("SharedUITests"));
			redactionPlugin.ConfigureForRapidRedact();
			return redactionPlugin;
		}

		/// <summary>A one-page TIFF with "Jo" at x 100, "Smith" at x 400 and "today" at x 900.</summary>
		private string MakeTiff()
		{
			var path = Path.Combine(_dir, "letter.tif");
			// The words start at x 100, 400 and 900 on a 1400 × 300 page, so each redaction can be
			// told apart by its x position.
			using (var page = new Bitmap(1400, 300))
			using (var g = Graphics.FromImage(page))
			using (var font = new Font(FontFamily.GenericSansSerif, 60, GraphicsUnit.Pixel))
			{
				g.Clear(Color.White);
				g.DrawString("Jo", font, Brushes.Black, 100, 100);
				g.DrawString("Smith", font, Brushes.Black, 400, 100);
				g.DrawString("today", font, Brushes.Black, 900, 100);
				page.Save(path, ImageFormat.Tiff);
			}
			return path;
		}

		/// <summary>
		/// Opens the letter and lets the page's first reading finish, as it does while the user picks targets.
		/// </summary>
		private void OpenLetter()
		{
			_redactionPlugin.Open(MakeTiff(), 1);
			// Passing true makes the first reading of the page finish before the test goes on.
			_redactionPlugin.EnsureCurrentPageSearched(true);
		}

		private static List<SearchTarget> Targets(string text) =>
			new List<SearchTarget> { new PlainTextSearchTarget(Guid.NewGuid(), text, false, true, null, true) };

		private Rectangle Bounds(RR_Annotation annotation)
		{
			// Rebuilds the engine's rectangle as a System.Drawing.Rectangle from its four edges so
			// bounds can be compared.
			var r = _plugin.GetAnnotationBoundingRectangle(annotation.Num);
			return Rectangle.FromLTRB(r.Left, r.Top, r.Right, r.Bottom);
		}

		[Fact]
		public void PlainTextTargetIsRedactedOverItsWord()
		{
			OpenLetter();
			_redactionPlugin.SetAutoRedactions(Targets("smith"), null);
			// Searched again after the targets are set, so they are matched against the page.
			_redactionPlugin.EnsureCurrentPageSearched(true);

			var bounds = Bounds(Assert.Single(_redactionPlugin.CurrentPageRedactions));
			// "Smith" is drawn at x 400, so the left edge allows for glyph bearing and padding.
			// The right edge must stop before "today" at x 900. The lower-case target still
			// matched the capitalised word.
			Assert.InRange(bounds.Left, 390, 420);
			Assert.InRange(bounds.Right, 500, 890);
		}

		[Fact]
		public void SavedWorkingFileReopensWithItsTargetsTemplateAndRedactions()
		{
			var tenth = new Measurement(0.1, LengthUnits.Inches);
			var template = new Template(Guid.NewGuid(), "Letter", new List<TemplateRedaction>
			{
				new TemplateRedaction("Corner", new TemplatePages("1"), false, new Measurement(0, LengthUnits.Inches), new Measurement(0, LengthUnits.Inches), tenth, tenth, null, true)
			});
			var codes = new List<ExemptionCode> { new ExemptionCode("s22", "Personal information") };
			OpenLetter();
			_redactionPlugin.SetAutoRedactions(new List<SearchTarget> { new PlainTextSearchTarget(Guid.NewGuid(), "smith", false, true, codes, true) }, template);
			_redactionPlugin.EnsureCurrentPageSearched(true);
			var saved = Path.Combine(_dir, "letter.rxf");
			Assert.True(_redactionPlugin.SaveWorkingCopyOk(saved));
			// The plugin is thrown away so that reopening starts from a new engine with nothing
			// held over.
			_redactionPlugin.Dispose();

			_redactionPlugin = MakePlugin();
			Assert.Equal(DocumentTypes.RedactionWorkingFile, _redactionPlugin.Open(saved, 1));
			_redactionPlugin.ReadAutoRedactionsFromCurrentDocument(out var targets, out var readTemplate, out var redactedPages);

			var target = (PlainTextSearchTarget)Assert.Single(targets);
			Assert.Equal(("smith", "s22"), (target.PlainTextTarget, Assert.Single(target.ExemptionCodes).Code));
			Assert.Equal("Corner", Assert.Single(readTemplate.Redactions).Name);
			Assert.Equal(new[] { 1 }, redactedPages);
			// Sorting by left edge puts the template's corner box (left 0) before the "Smith"
			// redaction.
			var bounds = _redactionPlugin.CurrentPageRedactions.Select(Bounds).OrderBy(b => b.Left).ToList();
			Assert.Equal(2, bounds.Count);
			// The template's tenth of an inch becomes dpi/10 pixels. For example, at 300 dpi it is
			// a 30 × 30 box at the origin.
			Assert.Equal(new Rectangle(0, 0, (int)(_plugin.XResolution.Dpi / 10), (int)(_plugin.YResolution.Dpi / 10)), bounds[0]);
			Assert.InRange(bounds[1].Left, 390, 420);
		}

		[Fact]
		public void RedactedPageIsRestored()
		{
			OpenLetter();
			// Redacting keeps the page, so PageCount stays 1, and adds one RedactedPage
			// annotation.
			_redactionPlugin.RedactCurrentPage();
			Assert.Equal(1, _redactionPlugin.PageCount);
			Assert.Single(_plugin.CurrentPageAnnotations, a => a.Type == AnnotationTypes.RedactedPage);
			var report = new RapidRedact.Reporting.ReportingDocument(_plugin, new List<SearchTarget>(), null);
			report.AddPage(1, _plugin);
			// The report credits the page redaction to the current Windows user.
			Assert.Equal(new[] { Environment.UserName }, report.GetUserNames());

			_redactionPlugin.UnredactCurrentPage();
			Assert.DoesNotContain(_plugin.CurrentPageAnnotations, a => a.Type == AnnotationTypes.RedactedPage);
		}
	}
}
