// Stands in for the outside imaging engine's host and file classes (OCL_Trapeze Trapeze, TrapezeFile,
// TiffDocument), which cannot be had.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using OCL_Logging;

namespace OCL_Trapeze
{
    public class Trapeze
    {
        public enum DebugMessages { InconsistentPageSize }

        public void InitialisePlugin(TrapezePlugin plugin, string iniFileName, string prefsRoot, string productName)
        {
            plugin.GetPreferences().Load(prefsRoot);
            Log.Info($"Imaging plugin initialised for {productName} ({iniFileName}, {prefsRoot})");
        }

        public void DisableDebugMessages(DebugMessages m) => Log.Verbose($"Imaging engine: {m} messages are not shown");
        public void DisableLogging() => Log.Info("Imaging engine logging switched off");

        /// <summary>The TRIM integration is not available in this build.</summary>
        public bool TrimIsAvailable => false;

        public static bool CanHaveExemptionCodes(AnnotationTypes t) =>
            t == AnnotationTypes.Rectangle || t == AnnotationTypes.Line || t == AnnotationTypes.Custom || t == AnnotationTypes.Textbox;

        /// <summary>The engine holds no native resources here, so there is nothing to report.</summary>
        public static void LogAnyLeaks() => Log.Verbose("Imaging engine: no native resources held");

        public ColourType GetDIBColourType(Dib dib) => Imaging.Kind(Imaging.Pixels(dib.Bitmap));
    }

    public static class TrapezeFile
    {
        /// <summary>The type by content: TIFF, PDF, a working file of this engine, or None.</summary>
        public static DocumentTypes GetDocumentType(string path)
        {
            var head = new byte[4];
            using (var f = File.OpenRead(path)) f.Read(head, 0, 4);
            if (Imaging.IsTiff(head)) return DocumentTypes.Tiff;
            if (head[0] == '%' && head[1] == 'P' && head[2] == 'D' && head[3] == 'F') return DocumentTypes.Pdf;
            if (head[0] == 'P' && head[1] == 'K')
            {
                try { return WorkingFile.TypeOf(path); }
                catch (InvalidDataException) { }
            }
            return DocumentTypes.None;
        }

        public static bool ConvertPDFtoRRPDFOK(string pdf, string rrpdf, string password, bool overwrite, object progress) =>
            ConvertPDFtoRRPDFOKEx(pdf, rrpdf, password, overwrite, ColourType.RGB24);

        public static bool ConvertPDFtoRRPDFOKEx(string pdf, string rrpdf, string password, bool overwrite, ColourType colour) =>
            ConvertPDFtoRRPDFOKEx(pdf, rrpdf, password, overwrite, colour, 0, null);

        /// <summary>Rasterises the PDF's pages (at <paramref name="resolution"/> dpi, 0 = 200) into a PDF working file.</summary>
        public static bool ConvertPDFtoRRPDFOKEx(string pdf, string rrpdf, string password, bool overwrite, ColourType colour, int resolution, object progress)
        {
            if (!overwrite && File.Exists(rrpdf)) return false;
            try
            {
                var pages = Imaging.RasterisePdf(pdf, password, resolution > 0 ? resolution : 200, Imaging.IsGrey(colour));
                WorkingFile.Write(rrpdf, DocumentTypes.PdfWorkingFile, pages);
                pages.ForEach(p => p.Dispose());
                return true;
            }
            catch (Exception ex) when (ex is TrapezeException || ex is IOException)
            {
                Log.Error(ex, $"Failed to convert \"{pdf}\" to a PDF working file");
                return false;
            }
        }

        /// <summary>Writes an image PDF with one page per TIFF page.</summary>
        public static bool ConvertTIFFToPDFOK(string tiff, string pdf, object progress)
        {
            try
            {
                var pages = Imaging.ReadImages(tiff);
                Imaging.WritePdf(pdf, pages);
                pages.ForEach(p => p.Dispose());
                return true;
            }
            catch (Exception ex) when (ex is TrapezeException || ex is IOException)
            {
                Log.Error(ex, $"Failed to convert \"{tiff}\" to PDF");
                return false;
            }
        }

        public static void SaveDib(string path, Dib dib, DocumentTypes type)
        {
            var pages = new List<Page> { new Page { Image = dib.Bitmap, DpiX = dib.Bitmap.HorizontalResolution, DpiY = dib.Bitmap.VerticalResolution } };
            if (type == DocumentTypes.Pdf) Imaging.WritePdf(path, pages);
            else if (type == DocumentTypes.Tiff) Imaging.WriteTiff(path, pages, null);
            else throw new TrapezeException(TrapezeException.Failed, $"Cannot save an image as {type}");
        }
    }

    /// <summary>Page-level access to a TIFF: read pages, or build a new TIFF page by page (written on Dispose).</summary>
    public class TiffDocument : IDisposable
    {
        [Flags] public enum CopyTiffFlags { }

        private readonly List<Page> _pages;
        private readonly string _newPath;

        private TiffDocument(List<Page> pages, string newPath) { _pages = pages; _newPath = newPath; }

        public static TiffDocument OpenExisting(string path) => new TiffDocument(Imaging.ReadImages(path), null);

        public static TiffDocument CreateNew(string path, bool overwriteExisting)
        {
            if (File.Exists(path) && !overwriteExisting) throw new TrapezeException(TrapezeException.Failed, $"\"{path}\" already exists");
            return new TiffDocument(new List<Page>(), path);
        }

        public int PageCount => _pages.Count;

        /// <summary>Page numbers are written from the pages appended, so the total needs no reserving.</summary>
        public void SetTotalPages(int n) { }

        public Dib GetDibWithoutAnnotations(int page, bool showProgress)
        {
            var p = _pages[page - 1];
            var bmp = Imaging.FromPixels(Imaging.Pixels(p.Image), p.Image.Width, p.Image.Height);
            bmp.SetResolution(p.DpiX, p.DpiY);
            return new Dib(bmp);
        }

        /// <summary>TIFFs of this engine carry no text layer.</summary>
        public OcrText GetOcrText(int page) => OcrText.Empty;

        public void AppendPage(TiffDocument source, int page, CopyTiffFlags flags, OcrText text, Dib image, CompressionMethod compression)
        {
            var src = source._pages[page - 1];
            _pages.Add(new Page
            {
                Image = Imaging.FromPixels(Imaging.Pixels(image.Bitmap), image.Width, image.Height),
                DpiX = src.DpiX, DpiY = src.DpiY, Compression = compression,
            });
        }

        public void Dispose()
        {
            if (_newPath != null) Imaging.WriteTiff(_newPath, _pages, null);
            _pages.ForEach(p => p.Dispose());
        }
    }
}
