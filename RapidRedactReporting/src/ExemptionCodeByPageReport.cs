/*
 * Builds a report of the exemption codes on each redacted page of every document, in HTML or CSV.
 * The HTML output nests row spans: a file cell spans all of a document's rows, and a page cell
 * spans all of that page's code rows. WriteDocument, WriteRedactedPage and WriteExemptionCode
 * therefore share one rule: only the first item at each level continues the row opened above it,
 * and every later item opens its own. GetRowCount must agree with the rows these methods emit. The
 * CSV output writes the same layout as flat rows and leaves the file and page columns blank on
 * continuation lines.
 */
using System.Collections.Generic;
using System.IO;

namespace RapidRedact.Reporting
{
    public class ExemptionCodeByPageReport : Report
    {
        internal static readonly string TypeName =
            "Exemption codes by page report";
        internal static readonly ReportFormat[] Formats =
            new ReportFormat[] { ReportFormat.Html, ReportFormat.Csv };
        internal static readonly ReportFormat DefaultFormat = Formats[0];
        internal static readonly bool MultiDocument = true;


        protected override void WriteHtml(Stream destination)
        {
            using (HtmlWriter writer = new HtmlWriter(destination))
            {
                string title = "Exemption Code by Page Report";

                writer.StartTag("html");
                WriteHead(writer, title);

                writer.StartTag("body");

                writer.WriteTag(title, "h1");

                WriteMultiFileHeaderTable(writer);

                writer.WriteTag(new StringReader("&nbsp;"), "p");

                writer.StartTag("table");
                // Four columns: the file, the page, then the code and the description under a
                // heading that spans two.
                WriteColumnHeadings(writer);

                foreach (ReportingDocument document in documentsByReportFile.Values)
                    WriteDocument(writer, document);

                writer.EndTag();
            }
        }

        private static void WriteColumnHeadings(HtmlWriter writer)
        {
            writer.StartTag("tr");

            writer.WriteTag("File", "th");
            writer.WriteTag("Page", "th");
            writer.WriteTag("Exemption Codes", "th", new XmlAttributeList("colspan", "2"));

            writer.EndTag();
        }

        private void WriteDocument(HtmlWriter writer, ReportingDocument document)
        {
            // A document without redactions gets one row and no page cells.
            if (!document.HasRedactions)
            {
                WriteEmptyDocument(writer, document);
                return;
            }

            writer.StartTag("tr");

            XmlAttributeList attribs = new XmlAttributeList(fileNameAttribs);
            // The rowspan must equal the number of rows written for all pages, or the HTML table
            // misaligns.
            attribs.Add("rowspan", GetRowCount(document).ToString());

            writer.WriteTag(document.GetRelativePath(rootFolderpath), "td", attribs);

            bool isFirstPage = true;

            foreach (int pageNum in document.RedactedPageNums)
            {
                WriteRedactedPage(writer, document, isFirstPage, pageNum);
                isFirstPage = false;
            }
        }

        private void WriteRedactedPage(HtmlWriter writer, ReportingDocument document,
            bool isFirstPage, int pageNum)
        {
            // The first page shares the row opened in WriteDocument; later pages open their own
            // row.
            if (!isFirstPage)
                writer.StartTag("tr");

            ICollection<ExemptionCode> excodes = document.GetExemptionCodes(pageNum);
            // A redacted page with no codes gets one row, which GetRowCount also counts as one.
            if (excodes.Count == 0)
            {
                WriteEmptyPage(writer, pageNum);
                return;
            }

            XmlAttributeList attribs = new XmlAttributeList(numericAttribs);
            // The page cell spans one row per code on the page.
            attribs.Add("rowspan", excodes.Count.ToString());
            writer.WriteTag(pageNum, "td", attribs);

            bool isFirstExCode = true;
            foreach (ExemptionCode exemptionCode in excodes)
            {
                WriteExemptionCode(writer, isFirstExCode, exemptionCode);
                isFirstExCode = false;
            }
        }

        private void WriteExemptionCode(HtmlWriter writer, bool isFirstExCode, ExemptionCode exemptionCode)
        {
            if (!isFirstExCode)
                writer.StartTag("tr");

            writer.WriteTag(exemptionCode.Code, "td");
            writer.WriteTag(exemptionCode.Description, "td");

            writer.EndTag();
        }

        private void WriteEmptyPage(HtmlWriter writer, int pageNum)
        {
            writer.WriteTag(pageNum, "td", numericAttribs);
            writer.WriteTag("No exemption codes", "td",
                new XmlAttributeList(commentAttribs).Add("colspan", "2"));

            writer.EndTag();
        }

        private void WriteEmptyDocument(HtmlWriter writer, ReportingDocument document)
        {
            writer.StartTag("tr");

            writer.WriteTag(document.GetRelativePath(rootFolderpath), "td");
            // Colspan 3 covers the page column and both code columns.
            writer.WriteTag("No redacted pages", "td",
                new XmlAttributeList(commentAttribs).Add("colspan", "3"));

            writer.EndTag();
        }


        private int GetRowCount(ReportingDocument document)
        {
            // Each redacted page counts as its number of codes, or as 1 if it has none. Page 2
            // with three codes and page 5 with none give 3 + 1 = 4 rows.
            int rows = 0;
            foreach (int pageNum in document.RedactedPageNums)
            {
                int excodeCount = document.GetExemptionCodes(pageNum).Count;
                rows += (excodeCount == 0) ? 1 : excodeCount;
            }

            return rows;
        }


        protected override void WriteCsv(Stream destination)
        {
            using (CsvWriter writer = new CsvWriter(destination))
            {
                WriteCsvHeader(writer);

                foreach (ReportingDocument document in documentsByReportFile.Values)
                    WriteCsv(writer, document);
            }
        }


        private void WriteCsv(CsvWriter writer, ReportingDocument document)
        {
            // Every CSV row for a document starts in the file column, but only the first row
            // carries the path.
            writer.WriteValue(document.GetRelativePath(rootFolderpath));

            if (!document.HasRedactions)
            {
                // A document without redactions gets a one-line comment after the path.
                writer.WriteLine("No redacted pages");
                return;
            }

            bool isFirstPage = true;
            foreach (int pageNum in document.RedactedPageNums)
            {
                WriteRedactedPage(writer, document, isFirstPage, pageNum);
                isFirstPage = false;
            }
        }

        private void WriteRedactedPage(CsvWriter writer, ReportingDocument document,
            bool isFirstPage, int pageNum)
        {
            // Later pages leave the file column empty, so the page number stays in the second
            // column.
            if (!isFirstPage)
                writer.WriteValue("");

            writer.WriteValue(pageNum);

            ICollection<ExemptionCode> excodes = document.GetExemptionCodes(pageNum);
            if (excodes.Count == 0)
            {
                writer.WriteLine("No exemption codes");
                return;
            }

            bool isFirstExCode = true;
            foreach (ExemptionCode exemptionCode in excodes)
            {
                WriteExemptionCode(writer, isFirstPage, isFirstExCode, exemptionCode);
                isFirstExCode = false;
            }
        }

        private void WriteExemptionCode(CsvWriter writer, bool isFirstPage,
            bool isFirstExemptionCode, ExemptionCode exemptionCode)
        {
            // Later codes leave the file and page columns empty. Page 3 with codes X and Y gives
            // the row path, 3, X, description, then the row empty, empty, Y, description.
            if (!isFirstExemptionCode)
            {
                writer.WriteValue("");
                writer.WriteValue("");
            }

            writer.WriteValue(exemptionCode.Code);
            writer.WriteValue(exemptionCode.Description);
            writer.WriteLine();
        }

        /// <summary>
        /// The heading row is written once, before any document rows.
        /// </summary>
        private void WriteCsvHeader(CsvWriter writer)
        {
            writer.WriteValue("File");
            writer.WriteValue("Page");
            writer.WriteValue("Exemption Codes");
            writer.WriteLine();
        }
    }
}
