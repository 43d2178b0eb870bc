/*
 * Moves the plugin to each page in turn once the form is shown, has it search that page, and
 * tallies the redactions found in RedactionsData. The loop runs on the UI thread. It calls
 * Application.DoEvents after each page so that Cancel or the close box can set DialogResult to
 * Cancel, which the loop checks before starting the next page. A pass that is not cancelled ends
 * by setting DialogResult to OK.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using OCL_UI;
using RapidRedact.Reporting;
using RapidRedactSharedUI;

namespace RapidRedactShared.Display
{
    /// <summary>
    /// The last automatic-redaction pass before finalising: visits every page, applies the redaction
    /// targets and template to it, and counts the redactions in the document. Cancel or closing
    /// the form stops it.
    /// </summary>
    public class AutoRedactAllPagesForm : OdlForm
    {
        private readonly RedactionPlugin _redactionPlugin;
        private readonly OdlLabel _progressLabel = new OdlLabel { Location = new Point(12, 12), Size = new Size(360, 20) };
        private readonly OdlProgressBar _progressBar = new OdlProgressBar { Location = new Point(12, 40), Size = new Size(360, 20) };
        private readonly OdlButton _cancelButton = new OdlButton { Text = "Cancel", Location = new Point(297, 72), DialogResult = DialogResult.Cancel };

        public AutoRedactAllPagesForm(RedactionPlugin redactionPlugin)
        {
            _redactionPlugin = redactionPlugin;
            Text = "Applying Automatic Redactions";
            ClientSize = new Size(384, 107);
            Sizable = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Controls.AddRange(new Control[] { _progressLabel, _progressBar, _cancelButton });
            CancelButton = _cancelButton;
            Shown += AutoRedactAllPagesForm_Shown;
        }

        public RedactionsData RedactionsData { get; } = new RedactionsData();

        private void AutoRedactAllPagesForm_Shown(object sender, EventArgs e)
        {
            var pageCount = _redactionPlugin.PageCount;
            // A minimum of 1 keeps the bar's range valid for a document with no pages; the loop is
            // then skipped and the result is OK.
            _progressBar.Maximum = Math.Max(pageCount, 1);
            for (var page = 1; page <= pageCount && DialogResult != DialogResult.Cancel; page++)
            {
                _progressLabel.Text = $"Redacting page {page} of {pageCount}";
                _redactionPlugin.CurrentPageNum = page;
                _redactionPlugin.EnsureCurrentPageSearched(true);
                // The count is read after the page's search. Pages with 2, 0 and 5 redactions give
                // TotalRedactions 7 and PagesWithRedactions 2; after a cancel, only the finished
                // pages are counted.
                var redactions = _redactionPlugin.CurrentPageRedactions.Count;
                RedactionsData.TotalRedactions += redactions;
                RedactionsData.PagesWithRedactions += redactions > 0 ? 1 : 0;
                _progressBar.Value = page;
                // Lets the Cancel click and the repaint of the label and bar be processed between
                // pages.
                Application.DoEvents();
            }
            if (DialogResult != DialogResult.Cancel)
                DialogResult = DialogResult.OK;
        }
    }
}
