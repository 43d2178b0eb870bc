/*
 * Runs RedactPageWorker on page 1 of a blank 1000x1000 PNG loaded into a TrapezePlugin with
 * made-up OCR text, answering each of its requests through handlers. The handlers record what the
 * worker asked for: full-page redactions, OCR text, match rectangles, added annotations and the
 * final result. xunit makes a fresh instance for each test, so every test has its own image,
 * plugin and records, and Dispose frees them.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using OCL_Trapeze;
using RapidRedact;
using RapidRedact.RedactPageWorkers;
using Xunit;

namespace Tests.Core2
{
	public class RedactPageWorkerTests : IDisposable
	{
		private const string Text = "Jo Smith met Bo Smith";
		private readonly string _imagePath = Path.GetTempFileName();
		private readonly TrapezePlugin _plugin = new TrapezePlugin();
		private readonly List<int> _added = new List<int>();
		private readonly List<TemplateRedaction> _fullPages = new List<TemplateRedaction>();
		/// <summary>
		/// Stays null unless the completion handler runs, so null shows the worker never reported a
		/// result.
		/// </summary>
		private bool? _succeeded;
		private bool _ocrAsked;
		private readonly List<string> _warnings = new List<string>();

		public RedactPageWorkerTests()
		{
			using (var page = new Bitmap(1000, 1000))
				page.Save(_imagePath, ImageFormat.Png);
			_plugin.AppendDocument(_imagePath, false, false);
			// One 8x20 box per character, 10 pixels apart; spaces have none.
			_plugin.SetOcrText(1, new OcrText(Text, Text.Select((c, i) => c == ' ' ? new WinRect() : new WinRect(10 * i, 20, 10 * i + 8, 40)).ToList()));
		}

		public void Dispose()
		{
			_plugin.Dispose();
			File.Delete(_imagePath);
		}

		/// <summary>
		/// The handlers answer the way RedactionPlugin's do; clearPage can cancel.
		/// </summary>
		private void Redact(List<SearchTarget> targets, Template template, string clearCancelReason = null, bool measurable = true)
		{
			// The handlers are given in this order: clear page, full-page redaction, page
			// measurement, OCR text, match rectangles, add annotation and completion. Each fills
			// its answer and clears Busy. The rectangle handler turns the inclusive End into a
			// count, End - Start + 1. The measurement handler throws when measurable is false.
			new RedactPageWorker(_plugin,
				(s, e) => { e.CancelReason = clearCancelReason; e.Busy = false; },
				(s, e) => { _fullPages.Add(e.Redaction); e.Busy = false; },
				(s, e) => { if (!measurable) throw new NotImplementedException("not the current page"); e.Width = _plugin.PageWidth; e.Height = _plugin.PageHeight; e.XResolution = _plugin.XResolution; e.YResolution = _plugin.YResolution; e.Busy = false; },
				(s, e) => { _ocrAsked = true; e.OcrText = _plugin.GetOcrText(e.OcrTextPageNum).PlainText; e.Busy = false; },
				(s, e) => { e.Rectangles = _plugin.GetOcrText(e.PageNum).GetRectangles(e.Start, e.End - e.Start + 1); e.Busy = false; },
				(s, e) => { _added.Add(_plugin.AddAnnotation(e.Annotation)); e.Busy = false; },
				(s, e) => { _succeeded = e.Succeeded; e.Busy = false; })
				{ ShowWarningDelegate = (s, e) => _warnings.Add(e.Message) }
				.RedactPage(true, 1, 1, targets, template);
		}

		[Fact]
		public void WorkerAsksForAnAnnotationOverEachMatch()
		{
			var codes = new List<ExemptionCode> { new ExemptionCode("s22", "Personal information") };
			// The lower-case term still matches "Smith" on the page, and the stored Redaction
			// property keeps the term as searched, "smith".
			Redact(new List<SearchTarget> { new PlainTextSearchTarget(Guid.NewGuid(), "smith", false, true, codes, true) }, null);

			Assert.True(_succeeded);
			// The first "Smith" covers characters 3 to 7, boxes from x 30 to 70 + 8 = 78. The
			// second covers 16 to 20, so x 160 to 208; both run from y 20 to 40.
			Assert.Equal(new[] { new WinRect(30, 20, 78, 40), new WinRect(160, 20, 208, 40) }, _added.Select(_plugin.GetAnnotationBoundingRectangle));
			var annotation = new RR_Annotation(_added[0], _plugin);
			Assert.Equal(PlainTextSearchTarget.redactionSource, annotation.Source);
			Assert.Equal("smith", annotation.GetProperty(RR_Annotation.Properties.Redaction));
			Assert.Equal("Personal information", ExemptionCodeHelper.FromTrapezeFormat(_plugin.GetExemptionCodes(_added[0])).Single().Description);
		}

		[Fact]
		public void TemplateFromAWorkingFileRedactsItsRegionsOnTheirPagesOnly()
		{
			var inch = new Measurement(1, LengthUnits.Inches);
			var template = new Template(Guid.NewGuid(), "Letter", new List<TemplateRedaction>
			{
				new TemplateRedaction("Address", new TemplatePages("1,3-"), false, new Measurement(0, LengthUnits.Inches), new Measurement(25.4, LengthUnits.Millimetres), inch, new Measurement(1.5, LengthUnits.Inches), null, true),
				new TemplateRedaction("Cover", new TemplatePages("1"), true, inch, inch, inch, inch, null, true),
				new TemplateRedaction("Footer", new TemplatePages("2"), false, inch, inch, inch, inch, null, true)
			});
			// The template is round-tripped through XML, as it would be read from a working file.
			// Page 1 is in "1,3-" and "1" but not in "2", so Footer is skipped. Cover, marked full
			// page, goes to the full-page handler instead of becoming an annotation.
			Redact(new List<SearchTarget>(), TemplateHelper.GetTemplate(TemplateHelper.GetXml(template)));

			var dpiY = _plugin.YResolution.Dpi;
			// 25.4 mm is one inch, so at d dots per inch the Address box runs from x 0 to d and y
			// d to 1.5d.
			Assert.Equal(new WinRect(0, (int)dpiY, (int)_plugin.XResolution.Dpi, (int)(1.5 * dpiY)), _plugin.GetAnnotationBoundingRectangle(Assert.Single(_added)));
			Assert.Equal("Address", new RR_Annotation(_added[0], _plugin).GetProperty(RR_Annotation.Properties.RegionName));
			Assert.Equal("Cover", Assert.Single(_fullPages).Name);
			// With no search targets, the worker never needs the page's OCR text.
			Assert.False(_ocrAsked);
		}

		[Fact]
		public void CancelledWorkerAsksNothingMore()
		{
			// The clear-page handler answers with a cancel reason, so no OCR, annotation or
			// completion request must follow.
			Redact(new List<SearchTarget> { new PlainTextSearchTarget(Guid.NewGuid(), "Smith", true, true, null, true) }, null, "page is changing");

			Assert.False(_ocrAsked);
			Assert.Empty(_added);
			Assert.Null(_succeeded);
		}

		[Fact]
		public void PageThatCannotBeMeasuredYetIsLeftUnsearchedWithoutAWarning()
		{
			var inch = new Measurement(1, LengthUnits.Inches);
			// The measurement handler throws here, as it would for a page that is not the current
			// one. The worker is expected to skip the template without adding anything, reporting
			// completion or warning.
			Redact(new List<SearchTarget>(), new Template(Guid.NewGuid(), "Letter", new List<TemplateRedaction>
			{
				new TemplateRedaction("Address", new TemplatePages("1"), false, inch, inch, inch, inch, null, true)
			}), measurable: false);

			Assert.Empty(_added);
			Assert.Null(_succeeded);
			Assert.Empty(_warnings);
		}
	}
}
