/*
 * Converts Word, PowerPoint and Excel files to PDF with the PDFTron library. The static
 * constructor initializes the library once, before any member runs. ConvertOfficeToPdf first
 * checks the extension with CanConvertToPdf and IsSupportedType, then converts and saves, and
 * reports any failure as false.
 */
using pdftron;
using pdftron.PDF;
using System;
using System.IO;

namespace RapidRedact
{
    public static class PdfTronHelper
    {
        /// <summary>
        /// Catching here stops an initialization error from escaping the static constructor, which
        /// would otherwise make the whole type unusable; the error is only logged.
        /// </summary>
        static PdfTronHelper()
        {
            try
            {
                PDFNet.Initialize("YOUR_PDFNET_LICENSE_KEY");
            }
            catch (Exception e)
            {
                OCL_Logging.Log.Error(e, "Error during static PDFTronHelper constructor");
            }
        }

        /// <summary>
        /// Safely converts an MS Office document to a PDF, logging and swallowing any exceptions and returning false
        /// </summary>
        public static bool ConvertOfficeToPdf(string inputFilePath, string outputFilePath)
        {
            if (!CanConvertToPdf(inputFilePath))
            {
                OCL_Logging.Log.Error("Input MS Office document type not supported");
                return false;
            }

            using (new OCL_Logging.LogTimer("PdfTronHelper-ConvertOfficeToPdf"))
            {
                try
                {
                    using (var doc = new PDFDoc())
                    {
                        try
                        {
                            // If the general converter throws, the Office-specific converter is
                            // tried on the same document; an exception from that fallback reaches
                            // the outer catch.
                            pdftron.PDF.Convert.ToPdf(doc, inputFilePath);
                        }
                        catch (Exception e)
                        {
                            OCL_Logging.Log.Error(e, "PDFTron Convert.ToPdf failed (falling back on Convert.OfficeToPDF)");
                            pdftron.PDF.Convert.OfficeToPDF(doc, inputFilePath, null);
                        }
                        doc.Save(outputFilePath, pdftron.SDF.SDFDoc.SaveOptions.e_linearized);
                        OCL_Logging.Log.Verbose("Successfully saved PDF converted from office document");
                    }

                    return true;
                }
                catch (Exception ex)
                {
                    OCL_Logging.Log.Error(ex, "Error during ConvertOfficeToPdf");

                    return false;
                }
            }
        }

        public static bool CanConvertToPdf(string filePath)
        {
            OCL_Logging.Log.Verbose("PdfTronHelper-CanConvertToPdf");
            return IsSupportedType(Path.GetExtension(filePath));
        }

        public static bool IsSupportedType(string extension)
        {
            // The match is case-sensitive, so ".docx" passes but ".DOCX" does not, and a file with
            // no extension becomes "." and fails.
            if (!extension.StartsWith("."))
                extension = $".{extension}";

            if (extension == ".doc" || extension == ".docx" || extension == ".pptx" ||
                extension == ".xlsx")
                return true;

            return false;
        }
    }
}
