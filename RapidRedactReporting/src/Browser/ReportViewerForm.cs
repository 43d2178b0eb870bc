/*
 * Builds a report of the given type from the chosen documents, writes it to a temporary file in
 * the chosen format, and shows that file in a view that fills the form.
 */
using OCL_Persist;
using OCL_UI;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace RapidRedact.Reporting.Browser
{
    /// <summary>
    /// Shows a report made from the selected documents: HTML in a browser, CSV as text.
    /// </summary>
    internal class ReportViewerForm : OdlForm
    {
        /// <summary>
        /// Makes the report into a temporary file and shows it.
        /// </summary>
        public ReportViewerForm(ReportType reportType, ReportFormat reportFormat, List<DocumentInfo> documents, string documentName, TempFileHelper tempFileHelper)
        {
            Report report = reportType.MakeReport();
            foreach (var document in documents)
            {
                report.AddDocument(document.FileName, document.Name);
            }
            // The temporary file is named after the document, with the format's own extension.
            string reportPath = tempFileHelper.CreateFile(documentName + reportFormat.FileExtension);
            report.Write(reportPath, reportFormat);

            Control view;
            // HTML is shown by pointing a browser control at the file. Any other format is read
            // back and shown as unwrapped, monospaced, read-only text.
            if (reportFormat == ReportFormat.Html)
            {
                var browser = new WebBrowser();
                browser.Navigate(reportPath);
                view = browser;
            }
            else
            {
                view = new OdlTextBoxSimple { Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Both, WordWrap = false, Font = new Font(FontFamily.GenericMonospace, 9F), Text = File.ReadAllText(reportPath) };
            }
            view.Dock = DockStyle.Fill;
            this.Controls.Add(view);
            this.ClientSize = new Size(700, 500);
            // The title is the report type, a dash, then the document name.
            this.Text = string.Format("{0} - {1}", reportType, documentName);
        }
    }
}
