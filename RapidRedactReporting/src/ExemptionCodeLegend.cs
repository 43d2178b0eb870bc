/*
 * Produces a CSV legend of the distinct exemption codes used across every document added to the
 * report, one code and description per row. WriteCsv first walks each document page by page, then
 * each redaction and each of its codes, collecting them into one dictionary keyed by code. Only
 * then does it open the CsvWriter to write the header and rows. HTML output is not supported and
 * throws.
 */
using System;
using System.Collections.Generic;
using OCL_Logging;
using OCL_Persist;
using RapidRedactShared;
using System.Windows.Forms;
using OCL_Trapeze;
using System.Drawing.Drawing2D;

namespace RapidRedact.Reporting
{
	/// <summary>
	/// Report showing all the exemption codes used in a document.
	/// </summary>
	public class ExemptionCodeLegend : Report
	{
		internal static readonly string TypeName = "Exemption code legend";
		internal static readonly ReportFormat[] Formats = { ReportFormat.Csv };
		internal static readonly ReportFormat DefaultFormat = Formats[0];
		/// <summary>
		/// Set true, and unlike the other reports here, this class does not override AddDocument to
		/// refuse a second document.
		/// </summary>
		internal static readonly bool MultiDocument = true;


		protected override void WriteHtml(System.IO.Stream destination)
		{
			throw new Exception("HTML format not implemented for Exemption code legend.");
		}


		protected override void WriteCsv(System.IO.Stream destination)
		{
			Dictionary<string, ExemptionCode> exemptionCodesByCode = new Dictionary<string, ExemptionCode>();
			foreach (ReportingDocument document in documentsByReportFile.Values)
			{
				AddExemptionCodes(document, exemptionCodesByCode);
			}

			// Disposing the writer ends any unfinished line and closes it, which also closes the
			// destination stream.
			using (CsvWriter writer = new CsvWriter(destination))
			{
				WriteCsvHeader(writer);
				foreach (ExemptionCode exemptionCode in exemptionCodesByCode.Values)
				{
					WriteCsvRow(writer, exemptionCode);
				}
			}
		}


		private void AddExemptionCodes(ReportingDocument document, Dictionary<string, ExemptionCode> exemptionCodesByCode)
		{
			// Pages run from 1 to PageCount inclusive, so a document with zero pages contributes
			// nothing.
			for (int i = 1; i <= document.PageCount; i++)
			{
				ICollection<ReportingRedaction> redactions = document.GetRedactions(i);
				AddExemptionCodes(redactions, exemptionCodesByCode);
			}
		}


		private void AddExemptionCodes(ICollection<ReportingRedaction> redactions, Dictionary<string, ExemptionCode> exemptionCodesByCode)
		{
			foreach (ReportingRedaction redaction in redactions)
			{
				AddExemptionCodes(redaction, exemptionCodesByCode);
			}
		}


		private void AddExemptionCodes(ReportingRedaction redaction, Dictionary<string, ExemptionCode> exemptionCodesByCode)
		{
			foreach (ExemptionCode exemptionCode in redaction.ExemptionCodes)
			{
				// exemptionCodesByCode can't be supplied with non-unique keys, so avoid additional level of catch
				if (!exemptionCodesByCode.ContainsKey(exemptionCode.Code))
				{
					// The first ExemptionCode seen for a code is kept, so if two documents give
					// the same code different descriptions, the legend shows whichever was met
					// first.
					exemptionCodesByCode.Add(exemptionCode.Code, exemptionCode);
				}
			}
		}


		private void WriteCsvHeader(CsvWriter writer)
		{
			writer.WriteValue("Code");
			writer.WriteValue("Description");
			writer.WriteLine();
		}
		
		
		private void WriteCsvRow(CsvWriter writer, ExemptionCode exemptionCode)
		{
			writer.WriteValue(exemptionCode.Code);
			writer.WriteValue(exemptionCode.Description);
			writer.WriteLine();
		}
	}
}
