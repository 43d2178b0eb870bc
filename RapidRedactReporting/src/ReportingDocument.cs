using System;
using System.Collections.Generic;
using System.IO;
using OCL_Logging;
using OCL_Persist;
using RapidRedactShared;
using System.Xml;
using System.Windows.Forms;
using OCL_Trapeze;
using System.Drawing.Drawing2D;

namespace RapidRedact.Reporting
{
    /// <summary>
    /// Information about reporting on a document.
    /// </summary>
    public class ReportingDocument
    {
		/// <summary>
		/// Create an instance to represent a presently redacted document.
		/// </summary>
		/// <param name="trapezePlugin">Plugin holding the redacted document.</param>
		/// <param name="searchTargets">The redaction targets used.</param>
		/// <param name="template">The template used.</param>
		public ReportingDocument(TrapezePlugin trapezePlugin, ICollection<SearchTarget> searchTargets, Template template)
		{
			// Built from the live plugin; pages are added later through AddPage.
			documentElement = new DocumentElement(trapezePlugin.PageCount, searchTargets, template);
			// There is no original path, so GetRelativePath returns null for this instance.
			originalDocPath = null;
		}


		/// <summary>
		/// Add information for a page.
		/// </summary>
		/// <param name="pageNum">Page number.</param>
		/// <param name="trapezePlugin">The trapeze plugin.</param>
		public void AddPage(int pageNum, TrapezePlugin trapezePlugin)
		{
			// Only a document built from the live plugin can take pages; one read from a file is
			// left unchanged, and a warning is logged.
			DocumentElement element = documentElement as DocumentElement;
			if (element == null)
			{
				Log.Warning("Attempt to add current document page to historic reporting document.", 1);
				return;
			}

			element.AddPage(pageNum, trapezePlugin);
		}


		/// <summary>
		/// Create an instance.
		/// </summary>
		/// <param name="reportingDataPath">Path to the file containing reporting data.</param>
		/// <param name="documentPath">Path to the original redacted document.</param>
		public ReportingDocument(string reportingDataPath, string documentPath)
		{
			// Reads the data file at once; read or parse errors propagate out of the constructor.
			this.documentElement = ReadReportingData(reportingDataPath);
			this.originalDocPath = documentPath;
		}


		/// <summary>
		/// Write the redaction data for the redacted document.
		/// </summary>
		/// <param name="destFilePath">Where the data is to be written to.</param>
		public void Write(String destFilePath)
		{
			// StreamWriter overwrites any existing file at destFilePath.
			using (TextWriter writer = new StreamWriter(destFilePath))
			{
				Write(writer);
			}
		}
		
		/// <summary>
		/// Gets the relative path to the redacted document.
		/// </summary>
		/// <param name="folderPath">Path to where relative path should start. <b>null</b> if this is not known.</param>
		/// <returns>The path, or the full path if it can't be made relative to the folder.</returns>
		public string GetRelativePath(string folderPath)
		{
			if (folderPath == null)
			{
				return originalDocPath;
			}

			return FileHelper.GetRelativePath(originalDocPath, folderPath);
		}


		/// <summary>
		/// Gets the number of pages in the redacted document.
		/// </summary>
		public int PageCount
		{
			get
			{
				return documentElement.PageCount;
			}
		}


		/// <summary>
		/// Gets whether or not the document has any redactions.
		/// </summary>
		public bool HasRedactions
		{
			get
			{
				// Fetches every redaction only to count them.
				return documentElement.GetRedactions().Count > 0;
			}
		}


		/// <summary>
		/// Gets the pages that have redactions.
		/// </summary>
		/// <returns>The pages.</returns>
		public ICollection<int> RedactedPageNums
		{
			get
			{
				return documentElement.RedactedPageNums;
			}
		}


		/// <summary>
		/// Gets the redactions for a page.
		/// </summary>
		/// <param name="pageNum">The page.</param>
		/// <returns>All redactions on the page.</returns>
		public ICollection<ReportingRedaction> GetRedactions(int pageNum)
		{
			return documentElement.GetRedactions(pageNum);
		}


		/// <summary>
		/// Gets all the redactions in the document.
		/// </summary>
		/// <returns>All redactions.</returns>
		public ICollection<ReportingRedaction> GetRedactions()
		{
			return documentElement.GetRedactions();
		}


		/// <summary>
		/// Gets the exemption codes of redactions in a page.
		/// </summary>
		/// <param name="pageNum">The page.</param>
		/// <returns>The exemption codes.  Each one found on a page may be repeated. The order is the order found.</returns>
		public ICollection<ExemptionCode> GetExemptionCodes(int pageNum)
		{
			// Codes are not deduplicated: a page with two redactions coded X returns X twice.
			List<ExemptionCode> exemptionCodes = new List<ExemptionCode>();
			foreach (ReportingRedaction redaction in GetRedactions(pageNum))
			{
				foreach (ExemptionCode code in redaction.ExemptionCodes)
				{
					exemptionCodes.Add(code);
				}
			}

			return exemptionCodes;
		}


		/// <summary>
		/// Gets the exemption codes of redactions in the document.
		/// </summary>
		/// <returns>The exemption codes. One per unique code exists.</returns>
		public ICollection<ExemptionCode> GetExemptionCodes()
		{
			// Use a dictionary to ensure uniqueness.
			Dictionary<String, ExemptionCode> exemptionCodesByCode = new Dictionary<String, ExemptionCode>();

			foreach (ReportingRedaction redaction in GetRedactions())
			{
				foreach (ExemptionCode code in redaction.ExemptionCodes)
				{
					// Codes are matched by code string; the first one seen supplies the
					// description.
					if (!exemptionCodesByCode.ContainsKey(code.Code))
					{
						exemptionCodesByCode.Add(code.Code, code);
					}
				}
			}

			// Returns the dictionary's live value collection rather than a copy.
			return exemptionCodesByCode.Values;
		}


        /// <summary>
        /// Gets a count of a redactions with a specified exemption code on a page.
        /// </summary>
        /// <param name="exemptionCode">The exemption code.</param>
        /// <param name="pageNum">The page.</param>
        /// <returns>The count.</returns>
        public int GetCount(ExemptionCode exemptionCode, int pageNum)
        {
            int count = 0;
            foreach (ReportingRedaction redaction in GetRedactions(pageNum))
            {
                foreach (ExemptionCode code in redaction.ExemptionCodes)
                {
                    // A redaction listing the same code twice is counted twice.
                    if (code.Code == exemptionCode.Code)
                    {
                        count++;
                    }
                }
            }

            return count;
        }


        /// <summary>
        /// Gets a count of a redactions with a specified exemption code in the document.
        /// </summary>
        /// <param name="exemptionCode">The exemption code.</param>
        /// <returns>The count.</returns>
        public int GetCount(ExemptionCode exemptionCode)
        {
            int count = 0;
            foreach (ReportingRedaction redaction in GetRedactions())
            {
                foreach (ExemptionCode code in redaction.ExemptionCodes)
                {
                    if (code.Code == exemptionCode.Code)
                    {
                        count++;
                    }
                }
            }

            return count;
        }
        
        
        /// <summary>
        /// Gets the user name of people who have redacted the document.
        /// </summary>
        /// <returns>The users.</returns>
        public ICollection<String> GetUserNames()
        {
            List<String> userNames = new List<String>();

            foreach (ReportingRedaction redaction in GetRedactions())
            {
			    String userName = redaction.UserName;
                // List.Contains makes this quadratic in the number of redactions, but it keeps the
                // first-seen order.
                if (!userNames.Contains(userName))
                {
                    userNames.Add(userName);
                }
            }

            return userNames;
        }

		/// <summary>
		/// Gets the target types searched.
		/// </summary>
		/// <returns>The targets, or an empty collection if it is unknown.</returns>
		public ICollection<String> GetSearchTargets()
		{
			return documentElement.SearchTargets;
		}


		/// <summary>
		/// Reads the redaction data from a file.
		/// </summary>
		/// <param name="filePath">Path to file to read from.</param>
		/// <returns>The reporting data (which also contains the data written for the last page redacted).</returns>
		private IDocumentElement ReadReportingData(string filePath)
		{
			using (TextReader reader = new StreamReader(filePath))
			{
				XmlHelper helper = new XmlHelper(reader);
				// The root must be named RapidRedact; the cast relies on helper.Read building the
				// type it is given.
				ReportingDataRootElement rootElement = (ReportingDataRootElement)helper.Read(ReportingDataRootElement.XmlName, typeof(ReportingDataRootElement));
				return rootElement.DocElement;
			}
		}



		/// <summary>
		/// Write this instance to a text writer.
		/// </summary>
		private void Write(TextWriter textWriter)
		{
			XmlWriterSettings settings = new XmlWriterSettings();
			settings.Indent = true;
			settings.IndentChars = "\t";
			// CloseOutput lets disposing the XmlWriter also close the TextWriter; the outer using
			// then disposes it a second time, which has no further effect.
			settings.CloseOutput = true;
			using (XmlWriter writer = XmlWriter.Create(textWriter, settings))
			{
				writer.WriteStartDocument();
				ReportingDataRootElement.Write(documentElement, writer);
				writer.WriteEndDocument();
			}
		}


		/// <summary>
		/// The document element.
		/// </summary>
		private IDocumentElement documentElement;

		/// <summary>
		/// Path to the redacted document.
		/// </summary>
		private string originalDocPath;
	}
}
