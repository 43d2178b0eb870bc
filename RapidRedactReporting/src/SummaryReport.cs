/*
 * Produces the HTML summary report: the source files, the distinct users who redacted, the
 * distinct search targets across all documents, and the page and redaction totals from the Report
 * base. CSV is not supported; Formats lists only HTML and WriteCsv throws. The static fields give
 * the display name, supported formats, default format, and whether several documents may be
 * combined.
 */
using System;
using System.Collections.Generic;
using System.IO;


namespace RapidRedact.Reporting {
	public class SummaryReport : Report {
		protected override void WriteHtml(Stream destination) {
			// The HtmlWriter is disposed at the end of the using block. Each StartTag is closed by
			// an EndTag in reverse order, and the final three close the totals table, body and
			// html.
			using (HtmlWriter writer = new HtmlWriter(destination)) {

				string title = "Redaction Summary Report";
				writer.StartTag("html");

				WriteHead(writer, title);

				writer.StartTag("body");
				writer.WriteTag(title, "h1");

				writer.StartTag("table");

				writer.StartTag("tr");
				if (Sources.Length == 1) {
					writer.WriteTag("File", "th");
				} else {
					writer.WriteTag("Files", "th");
				}
				writer.WriteTag(string.Join(", ", Sources), "td", fileNameAttribs);
				writer.EndTag();

				writer.StartTag("tr");
				writer.WriteTag("Redacted by:", "th");
				string[] userNames = GetUserNames();
				if (userNames.Length > 0) {
					writer.WriteTag(string.Join(", ", userNames), "td");
				} else {
					// Shown when no document has any redaction, since user names are gathered only
					// from redactions.
					writer.WriteTag("No redactions", "td", commentAttribs);
				}
				writer.EndTag();
				// The first EndTag closes the "Redacted by" row; the second closes the file/user
				// table.
				writer.EndTag();

				writer.WriteTag("Redaction targets", "h2");
				// The "target" class is applied to both the ul and each li.
				WriteUnnumberedList(writer, GetSearchTargets(), targetAttribs, targetAttribs);

				writer.StartTag("table");

				writer.StartTag("tr");
				writer.WriteTag("Total Pages:", "th");
				// These totals match WriteMultiFileHeaderTable's, but the values are passed as
				// strings and the label is capitalised "Total Pages:".
				writer.WriteTag(GetPageCount().ToString(), "td", numericAttribs);
				writer.EndTag();

				writer.StartTag("tr");
				writer.WriteTag("Pages redacted:", "th");
				writer.WriteTag(GetRedactedPageCount().ToString(), "td", numericAttribs);
				writer.EndTag();

				writer.StartTag("tr");
				writer.WriteTag("Total redactions:", "th");
				writer.WriteTag(GetRedactions().Count.ToString(), "td", numericAttribs);
				writer.EndTag();

				writer.EndTag();

				writer.EndTag();

				writer.EndTag();
			}
		}

		/// <summary>
		/// Keeps the first-seen order and drops repeats via List.Contains, which is quadratic in
		/// the number of targets.
		/// </summary>
		private string[] GetSearchTargets() {
			List<string> targetDescriptions = new List<string>();
			foreach (ReportingDocument document in documentsByReportFile.Values) {
				foreach (string target in document.GetSearchTargets()) {
					if (!targetDescriptions.Contains(target)) {
						targetDescriptions.Add(target);
					}
				}
			}
			return targetDescriptions.ToArray();
		}

		/// <summary>
		/// Distinct names in first-seen order. A null UserName is kept once and renders as empty in
		/// string.Join.
		/// </summary>
		private string[] GetUserNames() {
			List<string> userNames = new List<string>();
			foreach (ReportingDocument document in documentsByReportFile.Values) {
				foreach (ReportingRedaction redaction in document.GetRedactions()) {
					if (!userNames.Contains(redaction.UserName)) {
						userNames.Add(redaction.UserName);
					}
				}
			}
			return userNames.ToArray();
		}

		protected override void WriteCsv(Stream destination) {
			throw new Exception("CSV format not implemented for Summary report.");
		}

		internal static readonly string TypeName = "Summary report";
		internal static readonly ReportFormat[] Formats = new ReportFormat[] { ReportFormat.Html };
		/// <summary>
		/// Static initialisers run in textual order, so Formats must stay declared above this line
		/// or DefaultFormat reads a null array.
		/// </summary>
		internal static readonly ReportFormat DefaultFormat = Formats[0];
		internal static readonly bool MultiDocument = true;
	}
}
