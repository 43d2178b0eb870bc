/*
 * Exercises the TrapezePlugin engine directly, with no form. MakeTiff writes 8-bit grey TIFFs at
 * 300 dpi through LibTiff, where each pixel is a known function of x, y and page. After a save,
 * ReadRed reads one page back as RGBA, so the tests can compare every pixel with that function.
 * The tests cover opening and rejecting files, a working file round trip, burning redactions into
 * a TIFF next to its audit copy, converting TIFF to PDF and back into a PDF working file, OCR word
 * boxes, deleting annotations by group, cancelling a page change, and removing pages.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using BitMiracle.LibTiff.Classic;
using OCL_Trapeze;
using PdfSharp.Pdf.IO;
using Xunit;

namespace Tests.Trapeze
{
    public class TrapezeEngineTests : IDisposable
    {
        /// <summary>
        /// Every page is written and read at W × H, and ReadRed assumes this size.
        /// </summary>
        private const int W = 120, H = 90;
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "trapeze-" + Guid.NewGuid().ToString("N"));
        private readonly TrapezePlugin _plugin = new TrapezePlugin();

        public TrapezeEngineTests() => Directory.CreateDirectory(_dir);

        public void Dispose()
        {
            _plugin.Dispose();
            Directory.Delete(_dir, true);
        }

        private string F(string name) => Path.Combine(_dir, name);
        /// <summary>
        /// The page term makes pages differ. For example, Grey(10, 10, 1) = (70 + 30 + 50) % 256 =
        /// 150.
        /// </summary>
        private static byte Grey(int x, int y, int page) => (byte)((x * 7 + y * 3 + page * 50) % 256);

        /// <summary>A grey TIFF at 300 dpi whose pixels follow Grey(x, y, page).</summary>
        private string MakeTiff(int pages)
        {
            var path = F("in.tif");
            // The file is always in.tif, so each test calls MakeTiff once.
            using (var tif = Tiff.Open(path, "w"))
                for (var p = 1; p <= pages; p++)
                {
                    tif.SetField(TiffTag.IMAGEWIDTH, W);
                    tif.SetField(TiffTag.IMAGELENGTH, H);
                    tif.SetField(TiffTag.BITSPERSAMPLE, 8);
                    tif.SetField(TiffTag.SAMPLESPERPIXEL, 1);
                    tif.SetField(TiffTag.PHOTOMETRIC, Photometric.MINISBLACK);
                    tif.SetField(TiffTag.XRESOLUTION, 300f);
                    tif.SetField(TiffTag.YRESOLUTION, 300f);
                    tif.SetField(TiffTag.RESOLUTIONUNIT, ResUnit.INCH);
                    // Each scanline is W bytes, one per pixel, since there is one 8-bit sample.
                    for (var y = 0; y < H; y++) tif.WriteScanline(Enumerable.Range(0, W).Select(x => Grey(x, y, p)).ToArray(), y);
                    // WriteDirectory ends the page, so the next pass of the loop starts a new
                    // page.
                    tif.WriteDirectory();
                }
            return path;
        }

        /// <summary>The red channel of each pixel of a page of a TIFF.</summary>
        private static byte[] ReadRed(string path, int page)
        {
            using (var tif = Tiff.Open(path, "r"))
            {
                // Directories are zero-based, so page 1 is directory 0.
                tif.SetDirectory((short)(page - 1));
                var raster = new int[W * H];
                // Pixels come back packed as ABGR ints, so casting to byte keeps the red channel,
                // which equals the grey value. TOPLEFT orientation makes index y*W+x match the
                // rows as written.
                tif.ReadRGBAImageOriented(W, H, raster, Orientation.TOPLEFT);
                return raster.Select(v => (byte)v).ToArray();
            }
        }

        [Fact]
        public void Open_ReadsPagesAndResolution()
        {
            var tif = MakeTiff(3);
            // Opens at page 2 of 3.
            _plugin.Open(tif, false, 2);

            Assert.Equal(DocumentTypes.Tiff, TrapezeFile.GetDocumentType(tif));
            Assert.Equal((3, 2, W, H), (_plugin.PageCount, _plugin.CurrentPageNum, _plugin.PageWidth, _plugin.PageHeight));
            Assert.Equal(300, _plugin.XResolution.Dpi);
        }

        [Fact]
        public void Open_RejectsAFileThatIsNoDocument()
        {
            File.WriteAllText(F("note.txt"), "not an image");
            // A text file is refused with a TrapezeException.
            Assert.Throws<TrapezeException>(() => _plugin.Open(F("note.txt"), false, 1));
        }

        [Fact]
        public void WorkingFile_KeepsAnnotationsMarkersAndText()
        {
            _plugin.Open(MakeTiff(3), false, 1);
            _plugin.TypeOfCurrentDocument = DocumentTypes.RedactionWorkingFile;
            var codes = new TrapezeExemptionCodes(true);
            codes.Add("s22", "Section 22");
            // AddAnnotation returns the new annotation's number, which the RR_Annotation wrapper
            // then addresses.
            var num = _plugin.AddAnnotation(new RR_RectangleRedactionAnnotation(new WinRect(10, 10, 50, 40), "Manual", codes, 1));
            var redaction = new RR_Annotation(num, _plugin);
            redaction.SetProperty(RR_Annotation.Properties.RegionName, "r1");
            // The property is set on the wrapper, and SetAnnotationGroups writes the wrapper's
            // Groups back to the engine's annotation. The reread below checks that the property
            // survived.
            _plugin.SetAnnotationGroups(num, redaction.Groups);
            _plugin.AddAnnotation(new RR_RectangleAnnotation(new WinRect(8, 0, 9, 1), RR_Annotation.Sources.RapidRedactVersion, "3.1.0.0"));
            // One rectangle per character of "ab".
            _plugin.SetOcrText(1, new OcrText("ab", new List<WinRect> { new WinRect(1, 1, 5, 9), new WinRect(5, 1, 9, 9) }));
            _plugin.CurrentPageNum = 3;
            _plugin.KeepRedactedPages = true;
            // With KeepRedactedPages set, removing page 3 keeps the page and marks it redacted, so
            // the page count stays 3.
            _plugin.RemoveCurrentPage();
            _plugin.SaveAs(F("work.rxf"));
            _plugin.CloseDocument();

            Assert.Equal(DocumentTypes.Rxf, TrapezeFile.GetDocumentType(F("work.rxf")));
            _plugin.Open(F("work.rxf"), false, 1);
            Assert.Equal(3, _plugin.PageCount);
            var annotations = _plugin.CurrentPageAnnotations.ToList();
            // A rectangle redaction reads back as a DeleteRect annotation.
            var reread = annotations.Single(a => a.Type == AnnotationTypes.DeleteRect);
            Assert.Equal("r1", reread.GetProperty(RR_Annotation.Properties.RegionName));
            Assert.Equal(new WinRect(10, 10, 50, 40), _plugin.GetAnnotationBoundingRectangle(reread.Num));
            _plugin.GetExemptionCodes(reread.Num).GetValues(out var sources, out var replacements);
            Assert.Equal(("s22", "Section 22"), (sources.Single(), replacements.Single()));
            Assert.Equal("3.1.0.0", annotations.Single(a => a.Source == RR_Annotation.Sources.RapidRedactVersion).Text);
            Assert.Equal("ab", _plugin.GetOcrText(1).PlainText);
            // GetRectangles(1, 1) covers the one character at index 1, "b", which is the second
            // box.
            Assert.Equal(new WinRect(5, 1, 9, 9), _plugin.GetOcrText(1).GetRectangles(1, 1).Single());
            Assert.True(_plugin.PageIsRedacted(3));
            Assert.False(_plugin.PageIsRedacted(2));
            Assert.Equal(300, _plugin.YResolution.Dpi);
        }

        [Fact]
        public void RedactedTiff_HasOnlyRenderedPixels_AuditCopyKeepsThem()
        {
            _plugin.Open(MakeTiff(3), false, 1);
            _plugin.TypeOfCurrentDocument = DocumentTypes.RedactionWorkingFile;
            var codes = new TrapezeExemptionCodes(false);
            codes.Add("s1", "S1");
            _plugin.AddAnnotation(new RR_RectangleRedactionAnnotation(new WinRect(10, 10, 50, 40), "Manual", codes, 1));
            _plugin.CurrentPageNum = 2;
            _plugin.KeepRedactedPages = true;
            _plugin.RemoveCurrentPage();
            _plugin.SetOcrText(1, new OcrText("secret", new List<WinRect>()));
            _plugin.RemoveExemptionCodesFromRedactedOutput = true;

            // The working file is saved first. The type is then switched to Tiff and the audit
            // path set before the output is saved.
            _plugin.SaveAs(F("work.rxf"));
            _plugin.TypeOfCurrentDocument = DocumentTypes.Tiff;
            _plugin.AuditCopyFilePath = F("audit.tif");
            _plugin.SaveAs(F("out.tif"));

            // The OCR text "secret" must not appear anywhere in the output file's bytes.
            Assert.DoesNotContain("secret", File.ReadAllText(F("out.tif")));
            var page1 = ReadRed(F("out.tif"), 1);
            var audit1 = ReadRed(F("audit.tif"), 1);
            for (var y = 0; y < H; y++)
                for (var x = 0; x < W; x++)
                {
                    // The rectangle's right and bottom edges are exclusive. For example, (49, 39)
                    // is black while (50, 39) keeps Grey(50, 39, 1).
                    var inside = x >= 10 && x < 50 && y >= 10 && y < 40;
                    Assert.Equal(inside ? 0 : Grey(x, y, 1), page1[y * W + x]);
                    // The audit copy is compared only outside a 3-pixel band around the rectangle,
                    // so that band is not checked.
                    if (x < 7 || x > 53 || y < 7 || y > 43) Assert.Equal(Grey(x, y, 1), audit1[y * W + x]);
                }
            // More than 10 distinct values inside the box show the audit copy still carries the
            // image there rather than a solid fill.
            Assert.True(audit1.Where((v, i) => i % W > 12 && i % W < 48 && i / W > 12 && i / W < 38).Distinct().Count() > 10);
            // The redacted page 2 comes out entirely black.
            Assert.All(ReadRed(F("out.tif"), 2), v => Assert.Equal(0, v));
            Assert.Equal(Enumerable.Range(0, W * H).Select(i => Grey(i % W, i / W, 3)), ReadRed(F("out.tif"), 3));
        }

        [Fact]
        public void Pdf_FromTiffAndBackIntoAPdfWorkingFile()
        {
            Assert.True(TrapezeFile.ConvertTIFFToPDFOK(MakeTiff(3), F("out.pdf"), null));
            using (var pdf = PdfReader.Open(F("out.pdf"), PdfDocumentOpenMode.Import))
            {
                Assert.Equal(3, pdf.PageCount);
                // At 300 dpi, 120 pixels is 120 × 72 / 300 = 28.8 points, checked to one decimal
                // place.
                Assert.Equal(W * 72.0 / 300, pdf.Pages[0].Width.Point, 1);
            }

            Assert.True(TrapezeFile.ConvertPDFtoRRPDFOKEx(F("out.pdf"), F("w.rrpdf"), "", true, ColourType.RGB24, 150, null));
            Assert.Equal(DocumentTypes.RRPdf, TrapezeFile.GetDocumentType(F("w.rrpdf")));
            _plugin.Open(F("w.rrpdf"), false, 1);
            // Rendering 28.8 points at 150 dpi gives 28.8 / 72 × 150 = 60 pixels, which is W / 2.
            Assert.Equal((3, W / 2), (_plugin.PageCount, _plugin.PageWidth));
            _plugin.AddAnnotation(new RR_RectangleRedactionAnnotation(new WinRect(0, 0, 10, 10), "Manual", null, 0));
            _plugin.ToggleRapidRedactFileFlag();
            _plugin.SaveAs(F("final.pdf"));
            Assert.Equal(DocumentTypes.Pdf, TrapezeFile.GetDocumentType(F("final.pdf")));
        }

        [Fact]
        public void OcrPage_FindsAWordAndItsBox()
        {
            var bmp = new Bitmap(600, 200);
            using (var g = Graphics.FromImage(bmp))
            using (var font = new Font(FontFamily.GenericSansSerif, 60, GraphicsUnit.Pixel))
            {
                g.Clear(Color.White);
                g.DrawString("HELLO", font, Brushes.Black, 50, 50);
            }
            TrapezeFile.SaveDib(F("words.tif"), new Dib(bmp), DocumentTypes.Tiff);
            _plugin.Open(F("words.tif"), false, 1);

            var text = _plugin.OcrPage(1);
            var start = text.PlainText.IndexOf("HELLO", StringComparison.Ordinal);
            // On failure, the recognised text is shown as the message.
            Assert.True(start >= 0, text.PlainText);
            // One box per letter of "HELLO".
            var boxes = text.GetRectangles(start, 5);
            Assert.InRange(boxes[0].Left, 40, 80);
            Assert.InRange(boxes[0].Top, 45, 90);
            // The last letter lies right of the first and on the same text row.
            Assert.True(boxes[4].Left > boxes[0].Right && boxes[4].Bottom < 140);
        }

        [Fact]
        public void Annotations_DeleteByGroupOnTheCurrentPageOnly()
        {
            // The first "Target" annotation goes on page 2, and the next two go on page 1.
            _plugin.Open(MakeTiff(2), false, 2);
            var source = RR_Annotation.SourceGroupName("Target");
            _plugin.AddAnnotation(new RR_RectangleRedactionAnnotation(new WinRect(0, 0, 5, 5), "Target", null, 0));
            _plugin.CurrentPageNum = 1;
            _plugin.AddAnnotation(new RR_RectangleRedactionAnnotation(new WinRect(0, 0, 5, 5), "Other", null, 0));
            var last = _plugin.AddAnnotation(new RR_RectangleRedactionAnnotation(new WinRect(0, 0, 5, 5), "Target", null, 0));
            Assert.Equal(last, _plugin.LastAddedAnnotationNum);

            // Only the current page (page 1) is affected: its "Target" goes and "Other" stays.
            _plugin.DeleteAnnotations(RR_Annotation.MakeGroupName(RR_Annotation.Properties.Source, "Target") + "}");

            Assert.Equal("Other", _plugin.CurrentPageAnnotations.Single().Source);
            // The last added annotation was deleted, so the number is reset to -1.
            Assert.Equal(-1, _plugin.LastAddedAnnotationNum);
            // Removes the remaining "Target" annotation on page 2.
            _plugin.DeleteAnnotationsFromAllPages(source);
            _plugin.CurrentPageNum = 2;
            Assert.Empty(_plugin.CurrentPageAnnotations);
        }

        [Fact]
        public void Pages_ChangeCanBeCancelled_RemoveCurrentPageDeletesUnlessKept()
        {
            _plugin.Open(MakeTiff(3), false, 1);
            var deleted = new List<(int, int)>();
            _plugin.PagesDeletedEvent += (s, e) => deleted.Add((e.FirstPageNum, e.PageCount));
            // Cancelling any move to page 3 leaves the current page at 1.
            _plugin.PageChangingEvent += (s, e) => e.Cancel = e.newPageNum == 3;

            _plugin.CurrentPageNum = 3;
            Assert.Equal(1, _plugin.CurrentPageNum);
            _plugin.CurrentPageNum = 2;
            _plugin.RemoveCurrentPage();

            // Removing page 2 leaves 2 pages, and the old page 3 becomes the current page 2. The
            // event reports first page 2 and a count of 1.
            Assert.Equal((2, 2), (_plugin.PageCount, _plugin.CurrentPageNum));
            Assert.Equal((2, 1), deleted.Single());
            _plugin.KeepRedactedPages = true;
            // With KeepRedactedPages set, removal keeps the page and marks it redacted instead.
            _plugin.RemoveCurrentPage();
            Assert.Equal(2, _plugin.PageCount);
            Assert.True(_plugin.PageIsRedacted());
            // The UnredactPage command clears the mark on the current page.
            Assert.True(_plugin.Execute(Command.UnredactPage));
            Assert.False(_plugin.PageIsRedacted());
        }
    }
}
