// Stands in for the outside imaging engine's file and image work (OCL_Trapeze), which cannot be had:
// TIFF through LibTiff.NET, image PDF through PDFsharp, PDF pages through pdftoppm (poppler-utils),
// OCR through the tesseract command, the working file (a ZIP of the page images and an XML of the
// annotations and text) and the renderer that burns redactions into the page pixels.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing.Text;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Runtime.InteropServices;
using System.Xml.Linq;
using BitMiracle.LibTiff.Classic;
using PdfSharp.Drawing;
using PdfSharp.Pdf;

namespace OCL_Trapeze
{
    /// <summary>One page: its pixels (32 bpp), resolution, annotations and OCR text.</summary>
    internal class Page : IDisposable
    {
        public Bitmap Image;
        public float DpiX = 200, DpiY = 200;
        public List<Anno> Annos = new List<Anno>();
        public OcrText Text;
        public CompressionMethod? Compression;
        public void Dispose() => Image.Dispose();
    }

    internal static class Imaging
    {
        public static int[] Pixels(Bitmap bmp)
        {
            var data = bmp.LockBits(new Rectangle(0, 0, bmp.Width, bmp.Height), ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
            try
            {
                var px = new int[bmp.Width * bmp.Height];
                for (var y = 0; y < bmp.Height; y++) Marshal.Copy(data.Scan0 + y * data.Stride, px, y * bmp.Width, bmp.Width);
                return px;
            }
            finally { bmp.UnlockBits(data); }
        }

        public static Bitmap FromPixels(int[] px, int w, int h)
        {
            var bmp = new Bitmap(w, h, PixelFormat.Format32bppArgb);
            var data = bmp.LockBits(new Rectangle(0, 0, w, h), ImageLockMode.WriteOnly, PixelFormat.Format32bppArgb);
            for (var y = 0; y < h; y++) Marshal.Copy(px, y * w, data.Scan0 + y * data.Stride, w);
            bmp.UnlockBits(data);
            return bmp;
        }

        /// <summary>Mono (black and white only), Grey16 (256 greys) or Colour16_5 (24-bit colour).</summary>
        public static ColourType Kind(int[] px)
        {
            var kind = ColourType.Mono;
            foreach (var v in px)
            {
                int r = (v >> 16) & 255, g = (v >> 8) & 255, b = v & 255;
                if (r != g || g != b) return ColourType.Colour16_5;
                if (r != 0 && r != 255) kind = ColourType.Grey16;
            }
            return kind;
        }

        public static bool IsTiff(byte[] head) => head.Length >= 4 &&
            ((head[0] == 'I' && head[1] == 'I' && head[2] == 42 && head[3] == 0) || (head[0] == 'M' && head[1] == 'M' && head[2] == 0 && head[3] == 42));

        /// <summary>Reads every page of a TIFF, or the one page of another image file.</summary>
        public static List<Page> ReadImages(string path) => ReadImages(File.ReadAllBytes(path), path);

        public static List<Page> ReadImages(byte[] bytes, string name)
        {
            if (!IsTiff(bytes))
            {
                using (var ms = new MemoryStream(bytes))
                using (var img = System.Drawing.Image.FromStream(ms))
                {
                    var bmp = new Bitmap(img.Width, img.Height, PixelFormat.Format32bppArgb);
                    using (var g = Graphics.FromImage(bmp)) g.DrawImage(img, 0, 0, img.Width, img.Height);
                    return new List<Page> { new Page { Image = bmp, DpiX = Dpi(img.HorizontalResolution), DpiY = Dpi(img.VerticalResolution) } };
                }
            }
            var pages = new List<Page>();
            using (var tif = Tiff.ClientOpen(name, "r", new MemoryStream(bytes), new TiffStream()))
            {
                if (tif == null) throw new TrapezeException(TrapezeException.Failed, $"Cannot read the TIFF \"{name}\"");
                do
                {
                    int w = tif.GetField(TiffTag.IMAGEWIDTH)[0].ToInt(), h = tif.GetField(TiffTag.IMAGELENGTH)[0].ToInt();
                    var raster = new int[w * h];
                    if (!tif.ReadRGBAImageOriented(w, h, raster, Orientation.TOPLEFT))
                        throw new TrapezeException(TrapezeException.Failed, $"Cannot read page {pages.Count + 1} of \"{name}\"");
                    for (var i = 0; i < raster.Length; i++)
                    {
                        var v = raster[i];
                        raster[i] = (int)(0xFF000000 | (uint)((v & 255) << 16) | (uint)(v & 0xFF00) | (uint)((v >> 16) & 255));
                    }
                    var cm = tif.GetField(TiffTag.RESOLUTIONUNIT)?[0].ToInt() == 3 ? 2.54f : 1f;
                    pages.Add(new Page
                    {
                        Image = FromPixels(raster, w, h),
                        DpiX = Dpi((tif.GetField(TiffTag.XRESOLUTION)?[0].ToFloat() ?? 0) * cm),
                        DpiY = Dpi((tif.GetField(TiffTag.YRESOLUTION)?[0].ToFloat() ?? 0) * cm),
                    });
                } while (tif.ReadDirectory());
            }
            return pages;
        }

        private static float Dpi(float dpi) => dpi >= 1 ? dpi : 200;

        /// <summary>Writes the pages as a multi-page TIFF: 1 bit (G4) for black and white pages, else 8-bit grey or RGB.</summary>
        /// <remarks>A page made by <paramref name="render"/> is disposed once written.</remarks>
        public static void WriteTiff(string path, IList<Page> pages, TrapezePreferences prefs, Func<Page, Page> render = null) =>
            File.WriteAllBytes(path, TiffBytes(path, pages, prefs, render));

        public static byte[] TiffBytes(string name, IList<Page> pages, TrapezePreferences prefs, Func<Page, Page> render = null)
        {
            using (var ms = new MemoryStream())
            {
                using (var tif = Tiff.ClientOpen(name, "w", ms, new TiffStream()))
                {
                    for (var i = 0; i < pages.Count; i++)
                    {
                        var p = render == null ? pages[i] : render(pages[i]);
                        try { WritePage(tif, p, prefs, i, pages.Count); }
                        finally { if (render != null) p.Dispose(); }
                    }
                }
                return ms.ToArray();
            }
        }

        private static void WritePage(Tiff tif, Page p, TrapezePreferences prefs, int index, int count)
        {
            int w = p.Image.Width, h = p.Image.Height;
            var px = Pixels(p.Image);
            var kind = Kind(px);
            var method = p.Compression ?? prefs?.CompressionFor(kind, CompressionMethod.None) ?? CompressionMethod.None;
            var mono = kind == ColourType.Mono;
            if (method == CompressionMethod.None || (method == CompressionMethod.G4Fax && !mono) || (method == CompressionMethod.JPEG && mono))
                method = mono ? CompressionMethod.G4Fax : CompressionMethod.LZW;
            tif.SetField(TiffTag.SUBFILETYPE, FileType.PAGE);
            tif.SetField(TiffTag.PAGENUMBER, index, count);
            tif.SetField(TiffTag.IMAGEWIDTH, w);
            tif.SetField(TiffTag.IMAGELENGTH, h);
            tif.SetField(TiffTag.XRESOLUTION, p.DpiX);
            tif.SetField(TiffTag.YRESOLUTION, p.DpiY);
            tif.SetField(TiffTag.RESOLUTIONUNIT, ResUnit.INCH);
            tif.SetField(TiffTag.ORIENTATION, Orientation.TOPLEFT);
            tif.SetField(TiffTag.PLANARCONFIG, PlanarConfig.CONTIG);
            tif.SetField(TiffTag.ROWSPERSTRIP, kind == ColourType.Mono ? h : 16);
            var spp = kind == ColourType.Colour16_5 ? 3 : 1;
            tif.SetField(TiffTag.SAMPLESPERPIXEL, spp);
            tif.SetField(TiffTag.BITSPERSAMPLE, kind == ColourType.Mono ? 1 : 8);
            tif.SetField(TiffTag.PHOTOMETRIC, kind == ColourType.Mono ? Photometric.MINISWHITE : spp == 3 ? Photometric.RGB : Photometric.MINISBLACK);
            tif.SetField(TiffTag.COMPRESSION, method == CompressionMethod.G4Fax ? Compression.CCITTFAX4
                : method == CompressionMethod.JPEG ? Compression.JPEG : Compression.LZW);
            var row = new byte[kind == ColourType.Mono ? (w + 7) / 8 : w * spp];
            for (var y = 0; y < h; y++)
            {
                Array.Clear(row, 0, row.Length);
                for (var x = 0; x < w; x++)
                {
                    var v = px[y * w + x];
                    if (kind == ColourType.Mono) { if ((v & 255) == 0) row[x >> 3] |= (byte)(0x80 >> (x & 7)); }
                    else if (spp == 1) row[x] = (byte)v;
                    else { row[3 * x] = (byte)(v >> 16); row[3 * x + 1] = (byte)(v >> 8); row[3 * x + 2] = (byte)v; }
                }
                tif.WriteScanline(row, y);
            }
            tif.WriteDirectory();
        }

        /// <summary>Writes an image-only PDF, one page per page image, sized by the page resolution.</summary>
        public static void WritePdf(string path, IList<Page> pages, Func<Page, Page> render = null)
        {
            using (var doc = new PdfDocument())
            {
                foreach (var source in pages)
                {
                    var p = render == null ? source : render(source);
                    using (var ms = PdfImage(p.Image))
                    {
                        var page = doc.AddPage();
                        page.Width = XUnit.FromPoint(p.Image.Width * 72.0 / p.DpiX);
                        page.Height = XUnit.FromPoint(p.Image.Height * 72.0 / p.DpiY);
                        using (var img = XImage.FromStream(ms))
                        using (var gfx = XGraphics.FromPdfPage(page))
                            gfx.DrawImage(img, 0, 0, page.Width.Point, page.Height.Point);
                    }
                    if (render != null) p.Dispose();
                }
                doc.Save(path);
            }
        }

        /// <summary>The image as a PNG, or as a BMP of 1 bit for black and white and 8 bits for greys, which PDFsharp keeps as such.</summary>
        private static MemoryStream PdfImage(Bitmap image)
        {
            var ms = new MemoryStream();
            int w = image.Width, h = image.Height;
            var px = Pixels(image);
            var kind = Kind(px);
            if (kind == ColourType.Colour16_5)
                image.Save(ms, ImageFormat.Png);
            else
                using (var bmp = new Bitmap(w, h, kind == ColourType.Mono ? PixelFormat.Format1bppIndexed : PixelFormat.Format8bppIndexed))
                {
                    var palette = bmp.Palette;
                    for (var i = 0; i < palette.Entries.Length; i++)
                    {
                        var level = i * 255 / (palette.Entries.Length - 1);
                        palette.Entries[i] = Color.FromArgb(level, level, level);
                    }
                    bmp.Palette = palette;
                    var data = bmp.LockBits(new Rectangle(0, 0, w, h), ImageLockMode.WriteOnly, bmp.PixelFormat);
                    var row = new byte[data.Stride];
                    for (var y = 0; y < h; y++)
                    {
                        Array.Clear(row, 0, row.Length);
                        for (var x = 0; x < w; x++)
                            if (kind != ColourType.Mono) row[x] = (byte)px[y * w + x];
                            else if ((px[y * w + x] & 255) != 0) row[x >> 3] |= (byte)(0x80 >> (x & 7));
                        Marshal.Copy(row, 0, data.Scan0 + y * data.Stride, row.Length);
                    }
                    bmp.UnlockBits(data);
                    bmp.Save(ms, ImageFormat.Bmp);
                    // The header's colours-used count, which PDFsharp reads the palette by (0 fails for 256 colours).
                    ms.Position = 46;
                    ms.Write(BitConverter.GetBytes(palette.Entries.Length), 0, 4);
                }
            ms.Position = 0;
            return ms;
        }

        public static bool IsGrey(ColourType colour) =>
            colour == ColourType.Greyscale4Colour || colour == ColourType.Grey8 || colour == ColourType.Grey16 || colour == ColourType.AutoGreyscale;

        /// <summary>
        /// The page at <paramref name="dpi"/> in the colours of <paramref name="colour"/>: black and white (diffusing
        /// the error for Mono_dither), greys, or as it is.
        /// </summary>
        public static Page Convert(Page src, ColourType colour, int dpi)
        {
            int w = (int)Math.Round(src.Image.Width * dpi / src.DpiX), h = (int)Math.Round(src.Image.Height * dpi / src.DpiY);
            var bmp = new Bitmap(w, h, PixelFormat.Format32bppArgb);
            using (var g = Graphics.FromImage(bmp))
            {
                g.Clear(Color.White);
                g.InterpolationMode = InterpolationMode.HighQualityBicubic;
                g.DrawImage(src.Image, new Rectangle(0, 0, w, h));
            }
            var mono = colour == ColourType.Mono || colour == ColourType.Mono_dither;
            if (mono || IsGrey(colour))
            {
                var px = Pixels(bmp);
                float[] error = new float[w + 2], next = new float[w + 2];
                for (var y = 0; y < h; y++)
                {
                    for (var x = 0; x < w; x++)
                    {
                        var v = px[y * w + x];
                        var grey = 0.299f * ((v >> 16) & 255) + 0.587f * ((v >> 8) & 255) + 0.114f * (v & 255) + error[x + 1];
                        var level = !mono ? (int)Math.Round(grey) : grey < 128 ? 0 : 255;
                        px[y * w + x] = (int)(0xFF000000 | (uint)level * 0x10101);
                        if (colour != ColourType.Mono_dither) continue;
                        var e = (grey - level) / 16;
                        error[x + 2] += 7 * e; next[x] += 3 * e; next[x + 1] += 5 * e; next[x + 2] += e;
                    }
                    (error, next) = (next, error);
                    Array.Clear(next, 0, next.Length);
                }
                bmp.Dispose();
                bmp = FromPixels(px, w, h);
            }
            bmp.SetResolution(dpi, dpi);
            return new Page { Image = bmp, DpiX = dpi, DpiY = dpi };
        }

        /// <summary>Turns each PDF page into a page image with pdftoppm.</summary>
        public static List<Page> RasterisePdf(string pdf, string password, int dpi, bool grey)
        {
            var dir = Path.Combine(Path.GetTempPath(), "ocltrapeze-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            try
            {
                var args = $"-r {dpi} {(grey ? "-gray" : "")} {(string.IsNullOrEmpty(password) ? "" : $"-upw \"{password}\"")} -png \"{pdf}\" \"{Path.Combine(dir, "p")}\"";
                Tool.Run("pdftoppm", args, "Reading PDF pages");
                return Directory.GetFiles(dir, "p-*.png").OrderBy(f => int.Parse(Path.GetFileNameWithoutExtension(f).Substring(2)))
                    .Select(f => { var pg = ReadImages(f)[0]; pg.DpiX = pg.DpiY = dpi; return pg; }).ToList();
            }
            finally { Directory.Delete(dir, true); }
        }
    }

    internal static class Tool
    {
        /// <summary>Runs a command-line program and waits for it; a TrapezeException says what is missing or failed.</summary>
        public static void Run(string program, string args, string what)
        {
            var psi = new ProcessStartInfo(program, args) { UseShellExecute = false, RedirectStandardError = true, RedirectStandardOutput = true, CreateNoWindow = true };
            Process proc;
            try { proc = Process.Start(psi); }
            catch (System.ComponentModel.Win32Exception ex)
            {
                throw new TrapezeException(TrapezeException.NotAvailable, $"{what} is not available: the program \"{program}\" was not found", ex);
            }
            using (proc)
            {
                proc.StandardOutput.ReadToEndAsync();
                var err = proc.StandardError.ReadToEnd();
                proc.WaitForExit();
                if (proc.ExitCode != 0) throw new TrapezeException(TrapezeException.Failed, $"{what} failed: {program} {err.Trim()}");
            }
        }
    }

    internal static class Ocr
    {
        /// <summary>Runs tesseract on the page image: the words, with lines ended by "\n", and a box per character.</summary>
        public static OcrText Run(Bitmap image, float dpi)
        {
            var png = Path.GetTempFileName();
            try
            {
                image.Save(png, ImageFormat.Png);
                Tool.Run("tesseract", $"\"{png}\" \"{png}\" --dpi {(int)dpi} tsv", "OCR");
                var text = new System.Text.StringBuilder();
                var boxes = new List<WinRect>();
                string lastLine = null;
                var prev = new WinRect();
                foreach (var f in File.ReadAllLines(png + ".tsv").Skip(1).Select(l => l.Split('\t')))
                {
                    if (f.Length < 12 || f[0] != "5" || f[11].Trim().Length == 0) continue;
                    int l = int.Parse(f[6]), t = int.Parse(f[7]), w = int.Parse(f[8]), h = int.Parse(f[9]);
                    var word = f[11].Trim();
                    var line = $"{f[2]}.{f[3]}.{f[4]}";
                    if (lastLine != null)
                    {
                        var newLine = line != lastLine;
                        text.Append(newLine ? '\n' : ' ');
                        boxes.Add(newLine ? new WinRect(prev.Right, prev.Top, prev.Right, prev.Bottom)
                            : new WinRect(prev.Right, Math.Min(prev.Top, t), Math.Max(prev.Right, l), Math.Max(prev.Bottom, t + h)));
                    }
                    for (var i = 0; i < word.Length; i++)
                        boxes.Add(new WinRect(l + w * i / word.Length, t, l + w * (i + 1) / word.Length, t + h));
                    text.Append(word);
                    lastLine = line;
                    prev = new WinRect(l, t, l + w, t + h);
                }
                return new OcrText(text.ToString(), boxes);
            }
            finally
            {
                File.Delete(png);
                File.Delete(png + ".tsv");
            }
        }
    }

    /// <summary>Draws the finished pages: redactions burnt into the pixels, or see-through for the audit copy.</summary>
    internal static class Render
    {
        private static readonly string[] Markers = { RR_Annotation.Sources.ImageArea, RR_Annotation.Sources.NonText, RR_Annotation.Sources.CurrentPage,
            RR_Annotation.Sources.SearchedPages, RR_Annotation.Sources.SearchTargets, RR_Annotation.Sources.RapidRedactVersion,
            RR_Annotation.Sources.RedactionTemplate, RR_Annotation.Sources.TransientAnnotation };

        /// <summary>True for the annotations that hide page content.</summary>
        public static bool Hides(Anno a) =>
            a.Type == AnnotationTypes.Rectangle || a.Type == AnnotationTypes.Line || a.Type == AnnotationTypes.Custom
            || (a.Type == AnnotationTypes.Textbox && !Markers.Contains(a.Source));

        public static Page Redacted(TrapezePlugin plugin, Page src) => Draw(plugin, src, false);
        public static Page Audit(TrapezePlugin plugin, Page src) => Draw(plugin, src, true);

        private static Page Draw(TrapezePlugin plugin, Page src, bool seeThrough)
        {
            var bmp = Imaging.FromPixels(Imaging.Pixels(src.Image), src.Image.Width, src.Image.Height);
            var tint = plugin.RedactionMixColour?.WindowsColour ?? Color.Red;
            using (var g = Graphics.FromImage(bmp))
            using (var fill = new SolidBrush(seeThrough ? Color.FromArgb(90, tint) : Color.Black))
            using (var edge = new Pen(seeThrough ? tint : Color.Black, 2))
            {
                g.TextRenderingHint = TextRenderingHint.SingleBitPerPixelGridFit;
                var whole = new Rectangle(0, 0, bmp.Width, bmp.Height);
                foreach (var a in src.Annos.Where(Hides).OrderBy(a => a.Type == AnnotationTypes.Custom ? 1 : 0))
                {
                    var r = a.Type == AnnotationTypes.Custom ? whole : a.Rect.ToRectangle();
                    if (a.Type == AnnotationTypes.Line && a.Points.Count > 1)
                        using (var pen = StrokePen(fill.Color, src)) g.DrawLines(pen, a.Points.ToArray());
                    else
                        g.FillRectangle(fill, r);
                    if (seeThrough) g.DrawRectangle(edge, r);
                    var label = Label(plugin, a, !plugin.RemoveExemptionCodesFromRedactedOutput || seeThrough);
                    if (label.Length > 0 && a.Type != AnnotationTypes.Line) DrawLabel(g, plugin, label, r, src.DpiY, seeThrough ? Color.Black : Color.White);
                }
            }
            bmp.SetResolution(src.DpiX, src.DpiY);
            return new Page { Image = bmp, DpiX = src.DpiX, DpiY = src.DpiY };
        }

        /// <summary>A scribble's pen: round, as wide as a twelfth of an inch (at least 8 pixels).</summary>
        internal static Pen StrokePen(Color colour, Page page) =>
            new Pen(colour, Math.Max(8, page.DpiX / 12)) { StartCap = LineCap.Round, EndCap = LineCap.Round, LineJoin = LineJoin.Round };

        /// <summary>The text drawn on a redaction: its text (the redacted-page text for a whole page) and its codes, one a line.</summary>
        internal static string Label(TrapezePlugin plugin, Anno a, bool withCodes) =>
            string.Join("\n", new[] { a.Type == AnnotationTypes.Custom ? plugin.RedactedPageText : a.Text, withCodes ? a.Codes?.ToString() : null }
                .Where(t => !string.IsNullOrEmpty(t)));

        /// <summary>Draws text centred in the box, as large as fits up to MaxExemptionCodeFontSize points.</summary>
        private static void DrawLabel(Graphics g, TrapezePlugin plugin, string text, Rectangle r, float dpi, Color colour)
        {
            var size = plugin.MaxExemptionCodeFontSize * dpi / 72f;
            using (var format = new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center })
            using (var brush = new SolidBrush(colour))
            {
                for (; size >= 4; size *= 0.85f)
                {
                    using (var font = new Font(FontFamily.GenericSansSerif, size, GraphicsUnit.Pixel))
                    {
                        var need = g.MeasureString(text, font, r.Width, format);
                        if (need.Height > r.Height || need.Width > r.Width) continue;
                        g.DrawString(text, font, brush, r, format);
                        return;
                    }
                }
            }
        }
    }

    /// <summary>The working file: a ZIP of the original page images (pages.tif) and document.xml (annotations, OCR text).</summary>
    internal static class WorkingFile
    {
        private const string PagesEntry = "pages.tif", DocEntry = "document.xml";

        public static DocumentTypes TypeOf(string path)
        {
            using (var zip = ZipFile.OpenRead(path))
            using (var s = zip.GetEntry(DocEntry)?.Open())
                return s == null ? DocumentTypes.None : (DocumentTypes)(int)XDocument.Load(s).Root.Attribute("type");
        }

        public static void Write(string path, DocumentTypes type, List<Page> pages)
        {
            var doc = new XElement("document", new XAttribute("type", (int)type), pages.Select(p => new XElement("page",
                new XAttribute("dpiX", p.DpiX), new XAttribute("dpiY", p.DpiY),
                p.Text == null ? null : new XElement("text", new XAttribute("boxes", string.Join(";", p.Text.Boxes.Select(Rect))), p.Text.PlainText),
                p.Annos.Select(a => new XElement("annotation",
                    new XAttribute("num", a.Num), new XAttribute("type", (int)a.Type), new XAttribute("rect", Rect(a.Rect)),
                    new XAttribute("mode", (int)a.Mode), new XAttribute("watermark", a.Watermark), new XAttribute("id", a.RedactionID),
                    new XAttribute("rotation", (int)a.Rotation), new XAttribute("points", string.Join(";", a.Points.Select(pt => $"{pt.X},{pt.Y}"))),
                    a.ImagePath == null ? null : new XAttribute("image", a.ImagePath),
                    new XElement("text", a.Text), a.Groups.Select(gr => new XElement("group", gr)),
                    a.Codes == null ? null : new XElement("codes", new XAttribute("showLine", a.Codes.ShowLine),
                        a.Codes.Sources.Select((s, i) => new XElement("code", new XAttribute("source", s), new XAttribute("replacement", a.Codes.Replacements[i])))))))));
            var tmp = path + ".tmp";
            using (var zip = ZipFile.Open(tmp, ZipArchiveMode.Create))
            {
                using (var s = zip.CreateEntry(DocEntry).Open()) doc.Save(s);
                var tif = Imaging.TiffBytes(path, pages, null);
                using (var s = zip.CreateEntry(PagesEntry).Open()) s.Write(tif, 0, tif.Length);
            }
            File.Copy(tmp, path, true);
            File.Delete(tmp);
        }

        public static List<Page> Read(string path)
        {
            using (var zip = ZipFile.OpenRead(path))
            {
                XElement doc;
                using (var s = zip.GetEntry(DocEntry).Open()) doc = XDocument.Load(s).Root;
                var pageXml = doc.Elements("page").ToList();
                var pages = new List<Page>();
                if (pageXml.Count > 0)
                    using (var s = zip.GetEntry(PagesEntry).Open())
                    using (var ms = new MemoryStream())
                    {
                        s.CopyTo(ms);
                        pages = Imaging.ReadImages(ms.ToArray(), path);
                    }
                for (var i = 0; i < pages.Count; i++)
                {
                    var x = pageXml[i];
                    var p = pages[i];
                    p.DpiX = (float)x.Attribute("dpiX");
                    p.DpiY = (float)x.Attribute("dpiY");
                    var t = x.Element("text");
                    if (t != null) p.Text = new OcrText(t.Value, Rects((string)t.Attribute("boxes")));
                    p.Annos = x.Elements("annotation").Select(a =>
                    {
                        var codes = a.Element("codes");
                        var anno = new Anno
                        {
                            Num = (int)a.Attribute("num"), Type = (AnnotationTypes)(int)a.Attribute("type"), Rect = Rects((string)a.Attribute("rect"))[0],
                            Mode = (TrapezePlugin.DisplayModes)(int)a.Attribute("mode"), Watermark = (bool)a.Attribute("watermark"),
                            RedactionID = (Guid)a.Attribute("id"), Rotation = (AnnotationRotation)(int)a.Attribute("rotation"),
                            ImagePath = (string)a.Attribute("image"), Text = a.Element("text").Value,
                            Groups = a.Elements("group").Select(g => g.Value).ToList(),
                            Points = ((string)a.Attribute("points")).Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries)
                                .Select(s => s.Split(',')).Select(s => new Point(int.Parse(s[0]), int.Parse(s[1]))).ToList(),
                        };
                        if (codes != null)
                        {
                            anno.Codes = new TrapezeExemptionCodes((bool)codes.Attribute("showLine"));
                            foreach (var c in codes.Elements("code")) anno.Codes.Add((string)c.Attribute("source"), (string)c.Attribute("replacement"));
                        }
                        return anno;
                    }).ToList();
                }
                return pages;
            }
        }

        private static string Rect(WinRect r) => $"{r.Left},{r.Top},{r.Right},{r.Bottom}";

        private static List<WinRect> Rects(string s) => s.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries)
            .Select(b => b.Split(',').Select(v => int.Parse(v, CultureInfo.InvariantCulture)).ToArray())
            .Select(v => new WinRect(v[0], v[1], v[2], v[3])).ToList();
    }
}
