/*
 * Builds an HTML report with one table per document, counting how often each exemption code
 * appears in that document through GetCount. As with the other reports, ReportType reads the
 * static TypeName, Formats, DefaultFormat and MultiDocument fields by reflection. Only HTML is
 * offered, and WriteCsv throws.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace RapidRedact.Reporting
{
    public class ExemptionCodeCountReport : Report
    {
        internal static readonly string TypeName =
            "Exemption code counts report";
        internal static readonly ReportFormat[] Formats =
            new ReportFormat[] { ReportFormat.Html };
        internal static readonly ReportFormat DefaultFormat = Formats[0];
        internal static readonly bool MultiDocument = true;


        protected override void WriteHtml(Stream destination)
        {
            using (HtmlWriter writer = new HtmlWriter(destination))
            {
                string title = "Exemption Code Counts Report";

                writer.StartTag("html");
                WriteHead(writer, title);

                writer.StartTag("body");

                writer.WriteTag(title, "h1");

                WriteMultiFileHeaderTable(writer);

                if (documentsByReportFile.Count > 0)
                {
                    foreach (ReportingDocument document in documentsByReportFile.Values)
                    {
                        // A spacing paragraph separates each document's table from the one before
                        // it.
                        writer.WriteTag(new StringReader("&nbsp;"), "p");

                        writer.StartTag("table");

                        writer.StartTag("tr");
                        // The file path heads the table across both the code and count columns.
                        writer.WriteTag(document.GetRelativePath(rootFolderpath), "th",
                            new XmlAttributeList(fileNameAttribs).Add("colspan", "2"));
                        writer.EndTag();

                        writer.StartTag("tr");
                        writer.WriteTag("Exemption Code", "th");
                        writer.WriteTag("Count", "th");
                        writer.EndTag();

                        ICollection<ExemptionCode> excodes = document.GetExemptionCodes();
                        // A document with no codes instead gets one comment row spanning both
                        // columns.
                        if (excodes.Count > 0)
                        {
                            foreach (ExemptionCode exemptionCode in excodes)
                            {
                                writer.StartTag("tr");

                                writer.WriteTag(exemptionCode.Code, "td");
                                // The count cell uses numericAttribs, like the other number cells
                                // in these reports.
                                writer.WriteTag(document.GetCount(exemptionCode), "td", numericAttribs);

                                writer.EndTag();
                            }
                        }
                        else
                        {
                            writer.StartTag("tr");

                            writer.WriteTag("No exemption codes", "td", new XmlAttributeList(commentAttribs).Add("colspan", "2"));

                            writer.EndTag();
                        }

                        writer.EndTag();
                    }
                }
                else
                {
                    // With no documents there are no tables, only this comment paragraph.
                    writer.WriteTag("No redacted files", "p", commentAttribs);
                }

                // Closes body and then html; each document's table was already closed inside the
                // loop.
                writer.EndTag();

                writer.EndTag();
            }
        }

        protected override void WriteCsv(Stream destination)
        {
            throw new Exception("CSV format not implemented for Exemption Code Count report.");
        }
    }
}
