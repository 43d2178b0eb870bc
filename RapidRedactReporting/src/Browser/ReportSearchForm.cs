/*
 * Dialog that turns each .xml file in the report data folder into a DocumentInfo. It keeps the
 * documents redacted within the chosen days whose name contains the typed text. The caller reads
 * the results from MatchingDocuments and Period after an OK result.
 */
using OCL_UI;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace RapidRedact.Reporting.Browser
{
    /// <summary>
    /// Finds the reporting data files whose document name contains a text and which were redacted
    /// within a period.
    /// </summary>
    internal class ReportSearchForm : OdlForm
    {
        private OdlTextBoxSimple nameTextBox;
        private DateTimePicker fromPicker;
        private DateTimePicker toPicker;

        public ReportSearchForm()
        {
            this.InitializeComponent();
            // The search starts a month before today, and the to picker keeps its own default of
            // the current date.
            this.fromPicker.Value = DateTime.Today.AddMonths(-1);
            CustomisationHelper.Customise(this);
        }

        /// <summary>
        /// The period searched.
        /// </summary>
        public SpanOfDays Period { get; private set; }

        /// <summary>
        /// The documents found by the last search.
        /// </summary>
        public DocumentInfo[] MatchingDocuments { get; private set; }

        /// <summary>
        /// Searches the report data folder; the form stays open when nothing matches.
        /// </summary>
        private void searchButton_Click(object sender, EventArgs e)
        {
            // Both picker values are cut to whole days and both ends are inclusive, so a from date
            // after the to date matches nothing.
            this.Period = new SpanOfDays(this.fromPicker.Value, this.toPicker.Value, "Search");
            var matches = new List<DocumentInfo>();
            foreach (string filePath in Directory.GetFiles(Settings.ReportDataFolderPath, "*.xml"))
            {
                var document = new DocumentInfo(filePath);
                // The name match ignores case, and an empty name box matches every document.
                if (this.Period.Includes(document.WhenRedacted)
                    && (document.Name.IndexOf(this.nameTextBox.Text, StringComparison.OrdinalIgnoreCase) >= 0))
                {
                    matches.Add(document);
                }
            }
            // This is set even when no documents match, so the property always holds the result of
            // the last search.
            this.MatchingDocuments = matches.ToArray();
            if (matches.Count == 0)
            {
                OdlMessageBox.Show("No matching documents were found.", "Search", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            this.DialogResult = DialogResult.OK;
        }

        private void InitializeComponent()
        {
            var nameLabel = new OdlLabel { Text = "Document name &contains:", Location = new Point(12, 15), AutoSize = true };
            this.nameTextBox = new OdlTextBoxSimple { Location = new Point(175, 12), Size = new Size(185, 23) };
            var fromLabel = new OdlLabel { Text = "Redacted &from:", Location = new Point(12, 47), AutoSize = true };
            this.fromPicker = new DateTimePicker { Format = DateTimePickerFormat.Short, Location = new Point(175, 44), Size = new Size(185, 23) };
            var toLabel = new OdlLabel { Text = "&to:", Location = new Point(12, 79), AutoSize = true };
            this.toPicker = new DateTimePicker { Format = DateTimePickerFormat.Short, Location = new Point(175, 76), Size = new Size(185, 23) };
            var searchButton = new OdlButton { Text = "&Search", OdlButtonGroup = OdlButtonGroup.Primary, Location = new Point(204, 115), Size = new Size(75, 23) };
            var cancelButton = new OdlButton { Text = "Cancel", OdlButtonGroup = OdlButtonGroup.Secondary, DialogResult = DialogResult.Cancel, Location = new Point(285, 115), Size = new Size(75, 23) };
            searchButton.Click += new EventHandler(this.searchButton_Click);
            this.Controls.AddRange(new Control[] { nameLabel, this.nameTextBox, fromLabel, this.fromPicker, toLabel, this.toPicker, searchButton, cancelButton });
            this.AcceptButton = searchButton;
            this.CancelButton = cancelButton;
            this.ClientSize = new Size(372, 150);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.Sizable = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Search Reporting Data";
        }
    }
}
