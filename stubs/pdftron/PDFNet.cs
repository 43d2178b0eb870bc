// Stand-in for the PDFNet SDK (pdftron), a commercial library that cannot be had: it has no
// converter, so every conversion of an Office document to PDF says it is not available.
using System;

namespace pdftron
{
    public static class PDFNet
    {
        /// <summary>Nothing to set up: there is no converter to unlock.</summary>
        public static void Initialize(string licenseKey)
        {
        }
    }
}

namespace pdftron.SDF
{
    public class SDFDoc
    {
        public enum SaveOptions { e_linearized }
    }
}

namespace pdftron.PDF
{
    public sealed class PDFDoc : IDisposable
    {
        public void Save(string path, SDF.SDFDoc.SaveOptions options)
        {
            throw Convert.NotAvailable();
        }

        public void Dispose()
        {
        }
    }

    public static class Convert
    {
        public static void ToPdf(PDFDoc doc, string inputFilePath)
        {
            throw NotAvailable();
        }

        public static void OfficeToPDF(PDFDoc doc, string inputFilePath, object options)
        {
            throw NotAvailable();
        }

        internal static NotSupportedException NotAvailable() =>
            new NotSupportedException("Conversion of Office documents to PDF is not available in this build.");
    }
}
