/*
 * Abstract base for reports built from ReportingDocuments, keyed by the full path of each
 * report-extract file. AddDocument registers each document and records the redacted file's name as
 * a source. Subclasses render output through WriteHtml and WriteCsv, and the private Write picks
 * between them by ReportFormat. Shared helpers add up pages, redacted pages and redactions across
 * all documents, and emit common HTML parts using the protected CSS attribute lists. Sources can
 * be replaced wholesale, so the header may name something other than the registered files.
 */
using System;
using System.Collections.Generic;
using System.IO;

using OCL_Logging;
using OCL_Trapeze;
using OCL_UI;


namespace RapidRedact.Reporting {
	public abstract class Report {
		/// <summary>
		/// Resets sources and documents but leaves rootFolderpath unchanged.
		/// </summary>
		public void Clear() {
			sourceDescription.Clear();
			documentsByReportFile.Clear();
		}

		public virtual void AddDocument(string reportExtractFilePath, string redactedFilePath) {
			// GetFullPath makes relative and absolute spellings of one file share a key. The
			// dictionary's default comparer is case-sensitive, so paths differing only in letter
			// case stay distinct.
			string normalisedPath = Path.GetFullPath(reportExtractFilePath);

			// A duplicate is logged and skipped, so no second source name is recorded for it.
			if (documentsByReportFile.ContainsKey(normalisedPath)) {
				string msg = string.Format("Report: Excluding duplicate file from report \"{0}\"", normalisedPath);
				Log.Info(msg, 1);
				return;
			}

			// The document gets the path as passed, not the normalised key.
			ReportingDocument document = new ReportingDocument(reportExtractFilePath, redactedFilePath);
			documentsByReportFile.Add(normalisedPath, document);
			// Only the bare file name is recorded, so same-named files from different folders are
			// listed twice identically.
			string redactedFileName = Path.GetFileName(redactedFilePath);
			sourceDescription.Add(redactedFileName);
		}

		/// <summary>
		/// The getter returns a fresh array. The setter clears first, so assigning null throws from
		/// AddRange and leaves the list empty.
		/// </summary>
		public string[] Sources {
			get {
				return sourceDescription.ToArray();
			}
			set {
				sourceDescription.Clear();
				sourceDescription.AddRange(value);
			}
		}

		/// <summary>
		/// Replaces every source with one label, so the multi-file header prints the singular
		/// "File".
		/// </summary>
		public void SetSource(string source) {
			sourceDescription.Clear();
			sourceDescription.Add(source);
		}

		/// <summary>
		/// Write-only; the value is normalised by SetRootFolder before storage.
		/// </summary>
		public string RootFolderPath {
			set {
				SetRootFolder(value);
			}
		}

		public void Write(string filePath, ReportFormat format) {
			// FileMode.Create truncates an existing file. An unknown format therefore throws only
			// after the file has been created or emptied. The stream is disposed either way.
			using (Stream dest = File.Open(filePath, FileMode.Create, FileAccess.Write)) {
				Write(dest, format);
			}
		}

		public static string GetDefaultFileName(ReportType reportType, ReportFormat format) {
			// Joins the report type's ToString with " report" and the format's FileExtension. For
			// example, an extension of ".html" yields "<type> report.html".
			string fileName = string.Format("{0} report{1}", reportType, format.FileExtension);
			return fileName;
		}

		protected abstract void WriteHtml(Stream destination);
		protected abstract void WriteCsv(Stream destination);

		protected static void WriteHead(HtmlWriter writer, string title) {
			writer.StartTag("head");
			writer.WriteTag(title, "title");
			// reportStyles.css is given to WriteTagFromFile as the source for a style element
			// typed text/css.
			writer.WriteTagFromFile("reportStyles.css", "style", new XmlAttributeList("type", "text/css"));
			writer.EndTag();
		}

		protected void WriteUnnumberedList(HtmlWriter writer, string[] items) {
			WriteUnnumberedList(writer, items, new XmlAttributeList(), new XmlAttributeList());
		}

		protected void WriteUnnumberedList(HtmlWriter writer, string[] items, XmlAttributeList listAttributes, XmlAttributeList itemAttributes) {
			writer.StartTag("ul", listAttributes);
			// An empty array writes a single "None" item with the "empty" class instead of an
			// empty list; itemAttributes is not used in that case.
			if (items.GetLength(0) > 0) {
				foreach (string item in items) {
					writer.WriteTag(item, "li", itemAttributes);
				}
			} else {
				writer.WriteTag("None", "li", emptyListAttribs);
			}
			writer.EndTag();
		}

		/// <summary>
		/// Writes two tables: a file-name row, then total pages, redacted pages and redactions
		/// summed over all documents.
		/// </summary>
		protected void WriteMultiFileHeaderTable(HtmlWriter writer) {
			writer.StartTag("table");

			writer.StartTag("tr");
			// "File" is used only for exactly one source; zero sources gives "Files" with an empty
			// cell.
			if (Sources.Length == 1) {
				writer.WriteTag("File", "th");
			} else {
				writer.WriteTag("Files", "th");
			}
			writer.WriteTag(string.Join(", ", Sources), "td", fileNameAttribs);
			writer.EndTag();

			writer.EndTag();

			writer.StartTag("table");

			writer.StartTag("tr");
			writer.WriteTag("Total pages:", "th");
			writer.WriteTag(GetPageCount(), "td", numericAttribs);
			writer.EndTag();

			writer.StartTag("tr");
			writer.WriteTag("Pages redacted:", "th");
			writer.WriteTag(GetRedactedPageCount(), "td", numericAttribs);
			writer.EndTag();

			writer.StartTag("tr");
			writer.WriteTag("Total redactions:", "th");
			writer.WriteTag(GetRedactions().Count, "td", numericAttribs);
			writer.EndTag();

			writer.EndTag();
		}

		protected string[] MakeExCodeList(ICollection<ExemptionCode> exemptionCodes) {
			List<string> list = new List<string>(exemptionCodes.Count);
			foreach (ExemptionCode exemptionCode in exemptionCodes) {
				// Each entry reads "Code: Description", as built by GetDescription.
				list.Add(GetDescription(exemptionCode));
			}
			return list.ToArray();
		}

		protected int GetPageCount() {
			int count = 0;
			foreach (ReportingDocument document in documentsByReportFile.Values) {
				count += document.PageCount;
			}
			return count;
		}

		protected int GetRedactedPageCount() {
			int count = 0;
			foreach (ReportingDocument document in documentsByReportFile.Values) {
				// Counts are summed per document. Two documents that each have page 1 redacted add
				// 2.
				count += document.RedactedPageNums.Count;
			}
			return count;
		}

		protected ICollection<ReportingRedaction> GetRedactions() {
			// A new list is built on every call. Redactions from different documents are
			// concatenated with no de-duplication.
			List<ReportingRedaction> redactions = new List<ReportingRedaction>();
			foreach (ReportingDocument document in documentsByReportFile.Values) {
				redactions.AddRange(document.GetRedactions());
			}
			return redactions;
		}

		private string GetDescription(ExemptionCode exemptionCode) {
			return string.Format("{0}: {1}", exemptionCode.Code, exemptionCode.Description);
		}

		/// <summary>
		/// Walks up parent directories until one exists, so a file path resolves to its folder:
		/// "C:\reports\out.html" (not a directory) becomes "C:\reports\". If nothing exists up to
		/// the root, GetDirectoryName returns null and the next GetFullPath call throws.
		/// </summary>
		private void SetRootFolder(string path) {
			string normalisedPath = Path.GetFullPath(path);

			if (!Directory.Exists(normalisedPath)) {
				string parentPath = Path.GetDirectoryName(normalisedPath);
				SetRootFolder(parentPath);
				return;
			}

			// Ensures the stored path always ends with a backslash. A drive root such as "C:\"
			// already does and is left as is.
			if (!normalisedPath.EndsWith(@"\")) {
				normalisedPath += @"\";
			}

			this.rootFolderpath = normalisedPath;
		}

		private void Write(Stream dest, ReportFormat format) {
			// Only Csv and Html are handled; any other value throws ArgumentException.
			if (format == ReportFormat.Csv) {
				WriteCsv(dest);
			} else if (format == ReportFormat.Html) {
				WriteHtml(dest);
			} else {
				throw new ArgumentException(string.Format("Failed to write report: unknown report format \"{0}\"", format));
			}
		}

		/// <summary>
		/// Each list carries a CSS class name matched against the stylesheet written by WriteHead.
		/// </summary>
		protected XmlAttributeList noAttribs = new XmlAttributeList();
		protected XmlAttributeList numericAttribs = new XmlAttributeList("class", "numeric");
		protected XmlAttributeList fileNameAttribs = new XmlAttributeList("class", "filename");
		protected XmlAttributeList plainAttribs = new XmlAttributeList("class", "plain");
		protected XmlAttributeList targetAttribs = new XmlAttributeList("class", "target");
		protected XmlAttributeList emptyListAttribs = new XmlAttributeList("class", "empty");
		protected XmlAttributeList commentAttribs = new XmlAttributeList("class", "comment");

		protected string rootFolderpath;

		protected List<string> sourceDescription = new List<string>();
		/// <summary>
		/// Keyed by the normalised report-extract path, which is how AddDocument detects
		/// duplicates.
		/// </summary>
		protected Dictionary<string, ReportingDocument> documentsByReportFile = new Dictionary<string, ReportingDocument>();
	}
}
