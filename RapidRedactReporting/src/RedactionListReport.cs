/*
 * Lists each redaction of a single document with its description, the pages it appears on and its
 * exemption codes, in CSV (the default) or HTML. Both writers walk the added documents and each
 * document's redactions, and both use MakePageNumList to render page numbers. HTML wraps the rows
 * in a table under a title and the inherited multi-file header table, while CSV writes one line
 * per redaction. AddDocument refuses a second document.
 */
using System;
using System.Collections.Generic;
using System.Text;
using OCL_Logging;
using OCL_Persist;
using RapidRedactShared;
using System.Windows.Forms;
using OCL_Trapeze;
using System.Drawing.Drawing2D;

namespace RapidRedact.Reporting
{
	/// <summary>
	/// A report of redactions in a document.
	/// </summary>
	public class RedactionListReport : Report
	{
		internal static readonly string TypeName = "Redaction list report";
		internal static readonly ReportFormat[] Formats = { ReportFormat.Csv, ReportFormat.Html };
		internal static readonly ReportFormat DefaultFormat = Formats[0];
		internal static readonly bool MultiDocument = false;


		public override void AddDocument(string reportExtractFilePath, string redactedFilePath)
		{
			// A second document is refused before the base class records it.
			if (documentsByReportFile.Count > 0)
			{
				throw new System.Exception("Redaction list report cannot report on multiple documents.");
			}
			base.AddDocument(reportExtractFilePath, redactedFilePath);
		}


		protected override void WriteHtml(System.IO.Stream destination)
		{
			using (HtmlWriter writer = new HtmlWriter(destination))
			{
				String title = "Redaction List Report";

				writer.StartTag("html");
				WriteHead(writer, title);
				
				writer.StartTag("body");
				writer.WriteTag(title, "h1");

				WriteMultiFileHeaderTable(writer);

				writer.WriteTag("Redactions", "h2");
				writer.StartTag("table");
				
				foreach (ReportingDocument document in documentsByReportFile.Values)
				{
					WriteRedactions(writer, document);
				}
				writer.EndTag(); // table

				writer.EndTag(); // body
				writer.EndTag(); // html
			}
		}


		private void WriteHeader(HtmlWriter writer)
		{
			writer.StartTag("tr");
			writer.WriteTag("Redaction", "th");
			writer.WriteTag("Page", "th");
			writer.WriteTag("Exemption codes", "th");
			writer.EndTag();
		}


		private void WriteRedactions(HtmlWriter writer, ReportingDocument document)
		{
			// The header row is repeated for each document in the table and is written even when
			// the document has no redactions.
			WriteHeader(writer);
			if (document.HasRedactions)
			{
				foreach (ReportingRedaction redaction in document.GetRedactions())
				{
					WriteRedaction(writer, redaction);
				}
			}
			else
			{
				writer.StartTag("tr");
				// The placeholder cell spans all three columns, with colspan added to attributes
				// built from commentAttribs.
				writer.WriteTag("No redactions", "td", new XmlAttributeList(commentAttribs).Add("colspan", "3"));
				writer.EndTag();
			}
		}
		
		
		private void WriteRedaction(HtmlWriter writer, ReportingRedaction redaction)
		{
			writer.StartTag("tr");

			writer.WriteTag(redaction.Description, "td");

			writer.WriteTag(MakePageNumList(redaction.PageNums), "td");
			WriteExemptionCodesTableData(writer, redaction.ExemptionCodes);
			writer.EndTag();
		}
		
		
		private void WriteExemptionCodesTableData(HtmlWriter writer, ICollection<ExemptionCode> exemptionCodes)
		{
			writer.StartTag("td");

			bool first = true;
			foreach (ExemptionCode exemptionCode in exemptionCodes)
			{
				if (!first)
				{
					// A br tag goes between codes but not before the first, so codes stack one per
					// line; Write escapes the code text.
					writer.WriteTag("br");
				}
				first = false;
				writer.Write(exemptionCode.Code);
			}

			writer.EndTag();
		}


		protected override void WriteCsv(System.IO.Stream destination)
		{
			using (CsvWriter writer = new CsvWriter(destination))
			{
				// Unlike HTML, CSV writes no placeholder line when a document has no redactions,
				// only the header.
				WriteHeader(writer);

				foreach (ReportingDocument document in documentsByReportFile.Values)
				{
					foreach (ReportingRedaction redaction in document.GetRedactions())
					{
						WriteRedaction(writer, redaction);
					}
				}
			}
		}


		private void WriteHeader(CsvWriter writer)
		{
			writer.WriteValue("Redaction");
			writer.WriteValue("Page");
			writer.WriteValue("Exemption codes");
			writer.WriteLine();
		}

		private void WriteRedaction(CsvWriter writer, ReportingRedaction redaction)
		{
			writer.WriteValue(redaction.Description);
			writer.WriteValue(MakePageNumList(redaction.PageNums));

			// Each code becomes its own field, so a redaction with two codes gives four fields and
			// one with none gives two, although the header names three columns.
			foreach (ExemptionCode exemptionCode in redaction.ExemptionCodes)
			{
				writer.WriteValue(exemptionCode.Code);
			}

			writer.WriteLine();

		}


		private String MakePageNumList(ICollection<int> pageNums)
		{
			// An empty page list renders as none rather than as an empty cell.
			if (pageNums.Count == 0)
			{
				return "none";
			}

			StringBuilder sb = new StringBuilder();
			foreach (int pageNum in pageNums)
			{
				// Numbers are joined with a comma and a space, so pages 3, 5 and 9 give "3, 5, 9";
				// CsvWriter then quotes this field because it contains commas.
				if (sb.Length == 0)
				{
					sb.AppendFormat("{0}", pageNum);
				}
				else
				{
					sb.AppendFormat(", {0}", pageNum);
				}
			}

			return sb.ToString();
		}
	}
}
