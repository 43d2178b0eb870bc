/*
 * Builds a CSV summary for one document that lists, page by page, how many redactions share each
 * description and set of exemption codes. WriteCsv writes the header, then for each page from 1 to
 * PageCount groups that page's redactions with GetRedactionCounts and writes the groups with
 * WriteCsvPage. AddDocument refuses a second document, and HTML output throws.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace RapidRedact.Reporting
{
	/// <summary>
	/// Report summarising, page by page, the redactions in a document and their exemption codes.
	/// </summary>
	public class ExemptionCodeSummaryReport : Report
	{
		internal static readonly string TypeName = "Exemption code summary report";
		internal static readonly ReportFormat[] Formats = { ReportFormat.Csv };
		internal static readonly ReportFormat DefaultFormat = Formats[0];
		internal static readonly bool MultiDocument = false;


		public override void AddDocument(string reportExtractFilePath, string redactedFilePath)
		{
			// If documentsByReportFile already holds a document, this call would add a second one,
			// so it is refused before the base class records it.
			if (documentsByReportFile.Count > 0)
			{
				throw new Exception("Exemption code summary report cannot report on multiple documents.");
			}
			base.AddDocument(reportExtractFilePath, redactedFilePath);
		}


		protected override void WriteHtml(System.IO.Stream destination)
		{
			throw new Exception("HTML format not implemented for Exemption code summary report.");
		}


		protected override void WriteCsv(System.IO.Stream destination)
		{
			using (CsvWriter writer = new CsvWriter(destination))
			{
				WriteCsvHeader(writer);
				foreach (ReportingDocument document in documentsByReportFile.Values)
				{
					WriteCsv(writer, document);
				}
			}
		}


		private void WriteCsv(CsvWriter writer, ReportingDocument document)
		{
			// Pages with no redactions produce no rows, because their counts dictionary is empty.
			for (int i = 1; i <= document.PageCount; i++)
			{
				ICollection<ReportingRedaction> redactions = document.GetRedactions(i);
				Dictionary<ReportingRedaction, int> counts = GetRedactionCounts(redactions);
				WriteCsvPage(writer, i, counts);
			}
		}


		/// <summary>
		/// Counts redactions that share a description and exemption codes.
		/// </summary>
		/// <param name="redactions">The redactions to count.</param>
		/// <returns>One representative redaction per group, with the size of its group.</returns>
		private Dictionary<ReportingRedaction, int> GetRedactionCounts(ICollection<ReportingRedaction> redactions)
		{
			// counts is keyed by the representative redaction that GetUniqueRedaction returns, so
			// every member of a group increments the same entry. For example, three redactions
			// described Name with code X on one page give one key with count 3.
			Dictionary<ReportingRedaction, int> counts = new Dictionary<ReportingRedaction, int>();
			Dictionary<string, ReportingRedaction> uniqueRedactions = new Dictionary<string, ReportingRedaction>();

			foreach (ReportingRedaction redaction in redactions)
			{
				ReportingRedaction uniqueRedaction = GetUniqueRedaction(redaction, uniqueRedactions);
				if (!counts.ContainsKey(uniqueRedaction))
				{
					counts.Add(uniqueRedaction, 0);
				}
				counts[uniqueRedaction]++;
			}

			return counts;
		}


		private ReportingRedaction GetUniqueRedaction(ReportingRedaction redaction, Dictionary<string, ReportingRedaction> uniqueRedactions)
		{
			// The first redaction with a given ID is stored and returned for all later ones, so it
			// supplies the description written for the whole group.
			string id = MakeID(redaction);
			if (!uniqueRedactions.ContainsKey(id))
			{
				uniqueRedactions.Add(id, redaction);
			}

			return uniqueRedactions[id];
		}


		private string MakeID(ReportingRedaction redaction)
		{
			// The ID joins the redaction's Description with the Description of each exemption code
			// in listed order, so the same codes in a different order form a separate group.
			StringBuilder sb = new StringBuilder(redaction.Description);
			foreach (ExemptionCode exemptionCode in redaction.ExemptionCodes)
			{
				sb.Append(exemptionCode.Description);
			}

			return sb.ToString();
		}


		private void WriteCsvPage(CsvWriter writer, int pageNum, Dictionary<ReportingRedaction, int> counts)
		{
			foreach (ReportingRedaction redaction in counts.Keys)
			{
				WriteCsvRedaction(writer, pageNum, redaction, counts[redaction]);
			}
		}


		private void WriteCsvRedaction(CsvWriter writer, int pageNum, ReportingRedaction redaction, int count)
		{
			// A redaction without codes still gets one row, with the code and code-description
			// columns left blank.
			if (redaction.ExemptionCodes.Count == 0)
			{
				WriteCsvRow(writer, pageNum, redaction, count, null);
				return;
			}

			// For a group with codes X and Y on page 2 and a count of 3, this writes 2, Name, 3, X
			// and X's description, then a row whose first three fields are blank before Y.
			foreach (ExemptionCode exemptionCode in redaction.ExemptionCodes)
			{
				WriteCsvRow(writer, pageNum, redaction, count, exemptionCode);
				// Only the first row of a redaction shows its page, description and count.
				redaction = null;
			}
		}


		private void WriteCsvHeader(CsvWriter writer)
		{
			writer.WriteValue("Page");
			writer.WriteValue("Redaction");
			writer.WriteValue("Count");
			writer.WriteValue("Code");
			writer.WriteValue("Description");
			writer.WriteLine();
		}


		private void WriteCsvRow(CsvWriter writer, int pageNum, ReportingRedaction redaction, int count, ExemptionCode exemptionCode)
		{
			// Empty strings are passed rather than null, so CsvWriter writes each blank field as
			// two quote characters.
			string page = redaction == null ? "" : pageNum.ToString();
			// Rows show SanitisedDescription, while grouping in MakeID uses Description.
			string description = redaction == null ? "" : redaction.SanitisedDescription;
			string countText = redaction == null ? "" : count.ToString();
			string code = exemptionCode == null ? "" : exemptionCode.Code;
			string codeDescription = exemptionCode == null ? "" : exemptionCode.Description;

			writer.WriteValue(page);
			writer.WriteValue(description);
			writer.WriteValue(countText);
			writer.WriteValue(code);
			writer.WriteValue(codeDescription);
			writer.WriteLine();
		}
	}
}
