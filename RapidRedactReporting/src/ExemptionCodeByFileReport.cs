/*
 * Builds an HTML report that lists, for every document in the report set, the exemption codes it
 * uses and their descriptions. ReportType reads the static TypeName, Formats, DefaultFormat and
 * MultiDocument fields by reflection, so their names and their static, non-public declaration must
 * stay as they are. Only HTML is offered, and WriteCsv throws.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace RapidRedact.Reporting
{
    public class ExemptionCodeByFileReport : Report
    {
        internal static readonly string TypeName =
            "Exemption codes by file report";
        internal static readonly ReportFormat[] Formats =
            new ReportFormat[] { ReportFormat.Html };
        internal static readonly ReportFormat DefaultFormat = Formats[0];
        internal static readonly bool MultiDocument = true;


        protected override void WriteHtml(Stream destination)
        {
            using (HtmlWriter writer = new HtmlWriter(destination))
            {
                string title = "Exemption Code by File Report";

                writer.StartTag("html");

                WriteHead(writer, title);

                writer.StartTag("body");

                writer.WriteTag(title, "h1");

                WriteMultiFileHeaderTable(writer);

                // The StringReader overload is used so that &nbsp; goes out as markup for a blank
                // spacing paragraph.
                writer.WriteTag(new StringReader("&nbsp;"), "p");

                // The table has three columns: the file, then the code and the description under
                // one heading that spans two.
                writer.StartTag("table");


                writer.StartTag("tr");

                writer.WriteTag("File", "th");
                writer.WriteTag("Exemption Codes", "th", new XmlAttributeList("colspan", "2"));


                writer.EndTag();

                // With no documents, the table gets a single "No files" row instead of per-file
                // rows.
                if (documentsByReportFile.Count > 0)
                {
                    foreach (ReportingDocument document in documentsByReportFile.Values)
                    {
                        ICollection<ExemptionCode> excodes = document.GetExemptionCodes();
                        // A document without codes takes a single row, with the comment spanning
                        // both code columns.
                        if (excodes.Count == 0)
                        {
                            writer.StartTag("tr");

                            writer.WriteTag(document.GetRelativePath(rootFolderpath), "td", fileNameAttribs);
                            writer.WriteTag("No exemption codes", "td",
                                new XmlAttributeList(commentAttribs).Add("colspan", "2"));

                            writer.EndTag();
                        }
                        else
                        {
                            // The file cell spans one row per code. With three codes it gets
                            // rowspan 3: the first code fills the rest of this row, and the other
                            // two each open a new row.
                            writer.StartTag("tr");

                            XmlAttributeList attribs = new XmlAttributeList(fileNameAttribs);
                            attribs.Add("rowspan", excodes.Count.ToString());
                            writer.WriteTag(document.GetRelativePath(rootFolderpath), "td", attribs);

                            bool isFirst = true;
                            foreach (ExemptionCode exemptionCode in excodes)
                            {
                                // Only codes after the first open a row, and each code's EndTag
                                // closes the row that code completes.
                                if (!isFirst)
                                    writer.StartTag("tr");
                                isFirst = false;

                                writer.WriteTag(exemptionCode.Code, "td");
                                writer.WriteTag(exemptionCode.Description, "td");

                                writer.EndTag();
                            }
                        }
                    }
                }
                else
                {
                    writer.StartTag("tr");

                    writer.WriteTag("No files", "td", new XmlAttributeList(commentAttribs).Add("colspan", "2"));

                    writer.EndTag();
                }



                writer.EndTag();
            }
        }

        protected override void WriteCsv(Stream destination)
        {
            throw new Exception("CSV format not implemented for Exemption Code by File report.");
        }
    }
}
