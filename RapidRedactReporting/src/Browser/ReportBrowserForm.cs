using OCL_UI;
using OCL_Logging;
using OCL_Persist;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace RapidRedact.Reporting.Browser
{
    /// <summary>
    /// The main form of the report browser.
    /// </summary>
    public class ReportBrowserForm : OdlForm
    {
        /// <summary>
        /// First time activation flag.
        /// </summary>
        private bool firstActivation = true;

        /// <summary>
        /// A form for searching for document files.
        /// </summary>
        private ReportSearchForm searchForm;

        /// <summary>
        /// Helps to manage temporary files.
        /// </summary>
        private TempFileHelper tempFileHelper = new RapidRedactTempFileHelper("Reporting");

        /// <summary>
        /// Storage for last selected document reselection.
        /// </summary>
        private List<DocumentInfo> selectedDocuments;

        /// <summary>
        /// Avoid saving reselections.
        /// </summary>
        private bool reselectingDocument;

        /// <summary>
        /// Saves the selected report format between form uses.
        /// </summary>
        private ReportFormat selectedReportFormat;

        /// <summary>
        /// Saves the selected report type between form uses.
        /// </summary>
        private ReportType selectedReportType;

        /// <summary>
        /// Avoids endless last column widening.
        /// </summary>
        private bool updatingLastColumnWidth;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private IContainer components;

        private OdlButton viewButton;
        private SplitContainer splitContainer;
        private OdlLabel reportTypeLabel;
        private OdlComboBoxSimple reportTypeComboBox;
        private OdlComboBoxSimple reportFormatComboBox;
        private OdlButton closeButton;
        private OdlListView timeListView;
        private ColumnHeader periodColumnHeader;
        private ImageList timeImageList;
        private OdlListView documentListView;
        private ColumnHeader nameColumnHeader;
        private ColumnHeader whenColumnHeader;
        private Panel instructionPanel;
        private OdlLabel instructionLabel;
        private OdlTextBoxSimple progressTextBox;
        private OdlProgressBar progressBar;
        private OdlButton searchButton;

        /// <summary>
        /// Initialises the component.
        /// </summary>
        public ReportBrowserForm()
        {
            this.InitializeComponent();
            this.searchForm = new ReportSearchForm();
            CustomisationHelper.Customise(this);
        }

        /// <summary>
        /// Resizes the time column to fill its list.
        /// </summary>
        private void ResizeTimeColumn()
        {
            // The single column is stretched to the full client width because the header is hidden
            // and scrolling is off. This call must run again whenever the client size changes.
            this.timeListView.Columns[0].Width = this.timeListView.ClientSize.Width;
        }

        #region Time list management

        /// <summary>
        /// Loads the time period list.
        /// </summary>
        private void LoadTimeList()
        {
            this.timeListView.Items.Clear();

            var now = DateTime.Now;
            // "Today" is selected as soon as it is added. Selecting it raises
            // timeListView_SelectedIndexChanged, which loads the document list before the other
            // periods are in place.
            this.AddPeriodToTimeList(now, now, "Today").Selected = true;
            var yesterday = now.AddDays(-1);
            this.AddPeriodToTimeList(yesterday, yesterday, "Yesterday");
            var lastWeek = now.AddDays(-7);
            this.AddPeriodToTimeList(lastWeek, now, "Last 7 days");
            this.AddPrecedingMonthsToTimeList();

            this.ResizeTimeColumn();
        }

        /// <summary>
        /// Adds the last two calender months to the time list.
        /// </summary>
        private void AddPrecedingMonthsToTimeList()
        {
            DateTime now = DateTime.Now;
            DateTime firstDayOfCurrentMonth = new DateTime(now.Year, now.Month, 1);

            // Within the first seven days of a month, "This month" would hold little more than
            // "Last 7 days" already covers. So two full past months are shown instead. On 5 March,
            // for example, the list gets February and January, and "Earlier" ends on 31 December.
            if (now.Day <= 7)
            {
                // Beginning of new month with little available from this month.
                // Show two months, rest in rump.
                this.AddMonthToTimeList(firstDayOfCurrentMonth.AddMonths(-1));
                this.AddMonthToTimeList(firstDayOfCurrentMonth.AddMonths(-2));
                // The open-ended period ends the day before the earliest full month shown, so it
                // never overlaps a month entry.
                this.AddPeriodToTimeList(firstDayOfCurrentMonth.AddMonths(-2).AddDays(-1), "Earlier");
            }
            else
            {
                // Show this month and last month, rest in rump.
                this.AddPeriodToTimeList(firstDayOfCurrentMonth, now, "This month");
                this.AddMonthToTimeList(firstDayOfCurrentMonth.AddMonths(-1));
                // On 20 March, for example, the list gets "This month" (1 to 20 March) and
                // February, and "Earlier" ends on 31 January.
                this.AddPeriodToTimeList(firstDayOfCurrentMonth.AddMonths(-1).AddDays(-1), "Earlier");
            }
        }

        /// <summary>
        /// Adds the specified calendar month to the time list.
        /// </summary>
        /// <param name="when">A date in the month of interest.</param>
        private void AddMonthToTimeList(DateTime when)
        {
            // Work out first & last day of month.
            DateTime startDate = new DateTime(when.Year, when.Month, 1);
            // Stepping forward one month and back one day gives the last day of any month, leap
            // years included. For February 2024, 1 Mar minus 1 day is 29 Feb.
            DateTime endDate = startDate.AddMonths(1).AddDays(-1);

            // Get the month's name.
            string name = startDate.ToString("MMMM");

            // Add it to the list.
            this.AddPeriodToTimeList(startDate, endDate, name);
        }

        /// <summary>
        /// Adds the specified precise time period to the time list.
        /// </summary>
        /// <param name="firstDay">The first day of the period.</param>
        /// <param name="lastDay">The last day of the period.</param>
        /// <param name="description">What the period is called.</param>
        private ListViewItem AddPeriodToTimeList(DateTime firstDay, DateTime lastDay, string description)
        {
            SpanOfDays period = new SpanOfDays(firstDay, lastDay, description);
            var listItem = new ListViewItem(period.Description);
            listItem.Tag = period;
            listItem.ImageIndex = 0; // calendar icon.
            // Items are inserted at index 0, so the list shows in reverse order of adding: the
            // last one added ("Earlier") sits at the top and "Today" at the bottom.
            this.timeListView.Items.Insert(0, listItem);
            return listItem;
        }

        /// <summary>
        /// Adds the specified imprecise time period to the time list.
        /// </summary>
        /// <param name="lastDay">The last day of the period.</param>
        /// <param name="description">What the period is called.</param>
        private ListViewItem AddPeriodToTimeList(DateTime lastDay, string description)
        {
            // DateTime.MinValue stands in for "no lower bound", so the period reaches back to the
            // earliest possible date.
            DateTime firstDay = DateTime.MinValue;
            return AddPeriodToTimeList(firstDay, lastDay, description);
        }

        #endregion Time list management

        #region Document list management

        /// <summary>
        /// Loads the document list.
        /// </summary>
        /// <param name="periods">The periods which the documents fall into.</param>
        private void LoadDocumentList(List<SpanOfDays> periods)
        {
            Cursor.Current = Cursors.WaitCursor;

            try
            {
                this.documentListView.Items.Clear();

                // Don't waste resources if nothing selected.
                if (periods.Count > 0)
                {
                    // Show those periods are being searched (they could be long).
                    Application.DoEvents();

                    // Match with time periods.
                    var filePaths = this.GetReportDataFilePaths();
                    this.AddDocumentsInPeriods(filePaths, periods);
                }

                // Update the report list to reflect change of document list.
                this.LoadReportList(null);
                // This runs after LoadReportList(null) has hidden the report choices. Reselecting
                // raises documentListView_SelectedIndexChanged, which reloads the report list for
                // the documents that were restored.
                ReselectDocuments();
            }
            catch (Exception exc)
            {
                OdlMessageBox.Show(exc.Message, "Error Loading Documents", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Gets all the paths of report data files.
        /// </summary>
        private string[] GetReportDataFilePaths()
        {
            // The "Searching..." text is shown only while the folder is enumerated. After that,
            // the progress bar reports progress per file.
            this.progressTextBox.Visible = true;

            try
            {
                // Get all report data files.
                return Directory.GetFiles(Settings.ReportDataFolderPath, "*.xml");
            }
            finally
            {
                this.progressTextBox.Visible = false;
            }
        }

        /// <summary>
        /// Adds the documents within the specified paths to the document list.
        /// </summary>
        /// <param name="filePaths">Paths to document files.</param>
        /// <param name="periods">Periods in which are interested.</param>
        private void AddDocumentsInPeriods(string[] filePaths, List<SpanOfDays> periods)
        {
            // Show progress.
            this.progressBar.Maximum = filePaths.Length;
            this.progressBar.Value = 0;
            this.progressBar.Visible = true;

            try
            {
                var fileCount = 0;
                foreach (string filePath in filePaths)
                {
                    this.AddDocumentInPeriod(filePath, periods, ref fileCount);
                }
            }
            finally
            {
                // Reset progress.
                this.progressBar.Visible = false;
            }
        }

        /// <summary>
        /// Adds the specified document if it falls into teh periods specified.
        /// </summary>
        /// <param name="filePath">The path to the document file.</param>
        /// <param name="periods">The periods which are of interest.</param>
        /// <param name="fileCount">The number of files searched so far.</param>
        private void AddDocumentInPeriod(string filePath, List<SpanOfDays> periods, ref int fileCount)
        {
            // Update the progress count.
            this.progressBar.Value = fileCount++;

            // Load the data file.
            var document = new DocumentInfo(filePath);

            // See if it matches any of the periods of interest.
            if (this.FileInPeriods(document, periods))
            {
                // Yes, add it to the document list.
                this.AddDocumentToList(document);
            }
        }

        /// <summary>
        /// Checks if the specified file falls into one of the specified periods.
        /// </summary>
        /// <param name="document">The document to check.</param>
        /// <param name="periods">The periods of interest.</param>
        private bool FileInPeriods(DocumentInfo document, List<SpanOfDays> periods)
        {
            foreach (var period in periods)
            {
                // A document is kept if it falls in any one of the selected periods (an OR across
                // periods). A document in overlapping periods is still added only once.
                if (period.Includes(document.WhenRedacted))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Adds the specified file to the document list.
        /// </summary>
        /// <param name="document">The document to add.</param>
        private void AddDocumentToList(DocumentInfo document)
        {
            var item = new ListViewItem(document.Name);
            // The date format is fixed, so it does not follow the user's regional settings.
            item.SubItems.Add(document.WhenRedacted.ToString("d/MM/yyyy h:mm tt"));
            item.Tag = document;
            this.documentListView.Items.Add(item);
        }

        /// <summary>
        /// Reselects the document previously selected.
        /// </summary>
        private void ReselectDocuments()
        {
            if (this.selectedDocuments == null)
            {
                return;
            }

            foreach (var document in this.selectedDocuments)
            {
                this.ReselectDocument(document);
            }
        }

        /// <summary>
        /// Reselects the specified document after a reload of the list.
        /// </summary>
        /// <param name="document">The document to be reselected.</param>
        private void ReselectDocument(DocumentInfo document)
        {
            // The flag stops the selection-changed handler from overwriting selectedDocuments
            // while they are being restored. Without it, the first restored item would replace the
            // saved list with just itself.
            this.reselectingDocument = true;

            try
            {
                // Reselect it.
                var item = this.documentListView.FindItemWithText(document.Name);
                if (item != null)
                {
                    item.Selected = true;
                }
            }
            finally
            {
                this.reselectingDocument = false;
            }
        }

        #endregion Document list management

        #region Report list management

        /// <summary>
        /// Loads the report list according to the document selected.
        /// </summary>
        /// <param name="documents">The documents selected.</param>
        private void LoadReportList(List<DocumentInfo> documents)
        {
            try
            {
                // Save current report selection.
                if (this.reportTypeComboBox.SelectedItem != null)
                {
                    // The current type is remembered before the list is cleared, so it can be
                    // restored once the list is rebuilt.
                    this.selectedReportType = this.reportTypeComboBox.SelectedItem as ReportType;
                }

                // Reload list.
                this.reportTypeComboBox.Items.Clear();
                // Setting Text does not select an item. With DropDownList style it only affects
                // the empty display.
                this.reportTypeComboBox.Text = "";
                if ((documents == null) || (documents.Count == 0))
                {
                    // No documents selected, don't show the report types.
                    this.instructionPanel.Visible = true;
                    return;
                }

                // At least one document is selected.
                this.instructionPanel.Visible = false;
                this.reportTypeComboBox.Text = "Please select a report";
                foreach (var reportType in ReportType.GetAll())
                {
                    // Can handle multi-document?
                    if ((documents.Count == 1) || reportType.MultiDocument)
                    {
                        this.reportTypeComboBox.Items.Add(reportType);
                    }
                }

                // Restore selected report.
                this.reportTypeComboBox.SelectedItem = this.selectedReportType;
            }
            finally
            {
                // Update the format list.
                this.LoadFormatList(this.reportTypeComboBox.SelectedItem as ReportType);
            }
        }

        /// <summary>
        /// Loads the format of the specified report type.
        /// </summary>
        /// <param name="reportType">The report type selected.</param>
        private void LoadFormatList(ReportType reportType)
        {
            try
            {
                // Save current report selection.
                if (this.reportFormatComboBox.SelectedItem != null)
                {
                    // The user's last format is kept across report types. It is restored whenever
                    // the new type offers it, and otherwise the type's default is used.
                    this.selectedReportFormat = this.reportFormatComboBox.SelectedItem as ReportFormat;
                }

                // Reload list.
                this.reportFormatComboBox.Items.Clear();
                if (reportType == null)
                {
                    return;
                }
                foreach (var format in reportType.Formats)
                {
                    this.reportFormatComboBox.Items.Add(format);
                }

                // Restore selected report.
                this.reportFormatComboBox.SelectedItem = this.selectedReportFormat;
                if (this.reportFormatComboBox.SelectedItem == null)
                {
                    // Default it to first one.
                    this.reportFormatComboBox.SelectedItem = reportType.DefaultFormat;
                }
            }
            finally
            {
                // See if we can do a report on this selection.
                this.viewButton.Enabled = (this.reportFormatComboBox.SelectedItem != null);
                this.reportFormatComboBox.Enabled = (this.reportFormatComboBox.Items.Count > 0);
            }
        }

        #endregion Report list management

        /// <summary>
        /// Converts the selected items in the time list to time periods.
        /// </summary>
        /// <param name="items">The items to be converted.</param>
        private List<SpanOfDays> SelectedItemsToTimePeriods(ListView.SelectedListViewItemCollection items)
        {
            var periods = new List<SpanOfDays>();
            foreach (ListViewItem item in items)
            {
                var period = item.Tag as SpanOfDays;
                if (period != null)
                {
                    periods.Add(period);
                }
            }
            return periods;
        }

        /// <summary>
        /// Converts the selected items in the document list to document objcects.
        /// </summary>
        /// <param name="items">The items to be converted.</param>
        private List<DocumentInfo> SelectedItemsToDocuments(ListView.SelectedListViewItemCollection items)
        {
            var files = new List<DocumentInfo>();
            foreach (ListViewItem item in items)
            {
                var document = item.Tag as DocumentInfo;
                if (document != null)
                {
                    files.Add(document);
                }
            }
            return files;
        }

        /// <summary>
        /// Views the report on the document file(s) selected.
        /// </summary>
        private void ViewReport()
        {
            // Get the report format.
            var reportType = reportTypeComboBox.SelectedItem as ReportType;
            var reportFormat = reportFormatComboBox.SelectedItem as ReportFormat;

            // Get the report document file(s).
            var documents = this.SelectedItemsToDocuments(this.documentListView.SelectedItems);

            // Check if we have an item with which to work.
            if ((reportType == null) || (reportFormat == null) || (documents.Count == 0))
            {
                // No, disable the view button.
                this.viewButton.Enabled = false;
                return;
            }

            // Work out the document name.
            string documentName = documents[0].Name;
            if (documents.Count > 1)
            {
                // A single document's report is titled with its name. For several, the title is a
                // count, such as "3 documents".
                documentName = string.Format("{0} documents", documents.Count);
            }

            // Start the report viewer.
            var reportViewerForm = new ReportViewerForm(reportType, reportFormat, documents, documentName, tempFileHelper);
            reportViewerForm.Show();
        }

        /// <summary>
        /// Performs a search.
        /// </summary>
        private void DoSearch()
        {
            if (this.searchForm.ShowDialog(this) == DialogResult.OK)
            {
                // Perform the search resuts.
                this.timeListView.SelectedItems.Clear();
                this.SelectTimePeriods(this.searchForm.Period);
                this.documentListView.SelectedItems.Clear();
                this.SelectDocuments(this.searchForm.MatchingDocuments);
            }
            this.documentListView.Focus();
        }

        /// <summary>
        /// Selects the time periods overlapping with specified one.
        /// </summary>
        /// <param name="period">The period to be selected.</param>
        private void SelectTimePeriods(SpanOfDays period)
        {
            foreach (ListViewItem item in this.timeListView.Items)
            {
                var itemPeriod = item.Tag as SpanOfDays;
                if ((itemPeriod != null) && itemPeriod.Overlaps(period))
                {
                    item.Selected = true;
                }
            }
        }

        /// <summary>
        /// Selects the specified documents.
        /// </summary>
        /// <param name="documents">The document to be selected.</param>
        private void SelectDocuments(DocumentInfo[] documents)
        {
            // Select all of matching documents.
            this.selectedDocuments = new List<DocumentInfo>();
            foreach (var document in documents)
            {
                var item = this.documentListView.FindItemWithText(document.Name);
                if (item != null)
                {
                    item.Selected = true;
                }
            }

            // Scroll to first matching document.
            foreach (var document in documents)
            {
                var item = this.documentListView.FindItemWithText(document.Name);
                if (item != null)
                {
                    this.documentListView.EnsureVisible(item.Index);
                    return;
                }
            }
        }

        /// <summary>
        /// Makes sure the last column is autosized.
        /// </summary>
        /// <param name="listView">The list to be adjusted.</param>
        private void AutoSizeLastColumn(OdlListView listView)
        {
            try
            {
                if (listView == null)
                {
                    return;
                }
                if (listView.Columns.Count == 0)
                {
                    return;
                }
                int lastColumnIndex = listView.Columns.Count - 1;
                // A width of -2 makes the column fill the remaining client width of the list.
                listView.Columns[lastColumnIndex].Width = -2;
            }
            catch (Exception exc)
            {
                Log.Error(exc, "Failed to auto size last column");
            }
        }

        #region GUI events

        /// <summary>
        /// Does first run activation.
        /// </summary>
        private void ReportBrowserForm_Activated(object sender, EventArgs e)
        {
            if (!this.firstActivation)
            {
                return;
            }
            // The list is loaded on the first activation only, so later activations keep the
            // user's selection.
            this.firstActivation = false;

            this.AutoSizeLastColumn(this.documentListView);
            this.LoadTimeList();
        }

        /// <summary>
        /// Updates the document list according to the periods selected.
        /// </summary>
        private void timeListView_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Reload the document list.
            var periods = this.SelectedItemsToTimePeriods(this.timeListView.SelectedItems);
            this.LoadDocumentList(periods);
        }

        /// <summary>
        /// Updates the report list according to the number/type of documents selected.
        /// </summary>
        private void documentListView_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Reload the report list.
            var documents = this.SelectedItemsToDocuments(this.documentListView.SelectedItems);
            this.LoadReportList(documents);

            // Save the contents of the document list so can we resetore it.
            if (!this.reselectingDocument)
            {
                this.selectedDocuments = documents;
            }
        }

        /// <summary>
        /// Updates the format list according to the type selected.
        /// </summary>
        private void reportTypeComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Reload the format list.
            this.LoadFormatList(this.reportTypeComboBox.SelectedItem as ReportType);
        }

        /// <summary>
        /// Adjusts the width of the time column.
        /// </summary>
        private void timeListView_ClientSizeChanged(object sender, EventArgs e)
        {
            this.ResizeTimeColumn();
        }

        /// <summary>
        /// Sorts by column.
        /// </summary>
        private void documentListView_ColumnClick(object sender, ColumnClickEventArgs e)
        {
            // Control re-click.
            var currentSorter = this.documentListView.ListViewItemSorter as DocumentSorter;
            // Clicking the same column again flips the sort order. Clicking a different column
            // starts a fresh sort on that column.
            if ((currentSorter != null) && (currentSorter.ColumnIndex == e.Column))
            {
                // Clicked on same column, so just reverse direction.
                currentSorter.Reverse();
            }
            else
            {
                // New column, create new sorter.
                this.documentListView.ListViewItemSorter = new DocumentSorter(e.Column);
            }

            // Sort the items.
            this.documentListView.Sort();
        }

        /// <summary>
        /// Views the report when button clicked.
        /// </summary>
        private void viewButton_Click(object sender, EventArgs e)
        {
            // Focus is moved back to the document list, so a later Enter or keyboard action works
            // on the documents.
            this.documentListView.Focus();
            this.ViewReport();
        }

        /// <summary>
        /// Views the report when document list is double-clicked.
        /// </summary>
        private void documentListView_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            this.ViewReport();
        }

        /// <summary>
        /// Carries out a search.
        /// </summary>
        private void searchButton_Click(object sender, EventArgs e)
        {
            this.DoSearch();
        }

        /// <summary>
        /// Closes the form when button is clicked.
        /// </summary>
        private void closeButton_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        #endregion GUI events

        /// <summary>
        /// Autosizes the last column when the document list has been resized.
        /// </summary>
        private void documentListView_SizeChanged(object sender, EventArgs e)
        {
            try
            {
                Log.Verbose("documentListView_SizeChanged called", 1);
                this.AutoSizeLastColumn(this.documentListView);
            }
            catch (Exception exc)
            {
                Log.Error(exc, "Failed to handle document list view size changed");
            }
        }

        /// <summary>
        /// Autosizes the last column when a larger column has been resized.
        /// </summary>
        private void documentListView_ColumnWidthChanged(object sender, ColumnWidthChangedEventArgs e)
        {
            try
            {
                // Avoid fatal recursion.
                if (this.updatingLastColumnWidth)
                {
                    this.updatingLastColumnWidth = false;
                    return;
                }
                // The flag is set before the width change that triggers the nested event. If no
                // event fires, the flag stays set, and the next genuine change is skipped.
                this.updatingLastColumnWidth = true;

                this.AutoSizeLastColumn(this.documentListView);
            }
            catch (Exception exc)
            {
                Log.Error(exc, "Failed to handle document list view size changed");
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            ListViewItem listViewItem1 = new ListViewItem("Time Periods", 0);
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ReportBrowserForm));
            ListViewItem listViewItem2 = new ListViewItem(new string[] {
                "Document file name",
                "File creation date & time"}, -1);
            this.viewButton = new OdlButton();
            this.splitContainer = new SplitContainer();
            this.searchButton = new OdlButton();
            this.timeListView = new OdlListView();
            this.periodColumnHeader = new ColumnHeader();
            this.timeImageList = new ImageList(this.components);
            this.progressTextBox = new OdlTextBoxSimple();
            this.progressBar = new OdlProgressBar();
            this.documentListView = new OdlListView();
            this.nameColumnHeader = new ColumnHeader();
            this.whenColumnHeader = new ColumnHeader();
            this.reportTypeLabel = new OdlLabel();
            this.reportTypeComboBox = new OdlComboBoxSimple();
            this.reportFormatComboBox = new OdlComboBoxSimple();
            this.closeButton = new OdlButton();
            this.instructionPanel = new Panel();
            this.instructionLabel = new OdlLabel();
            ((ISupportInitialize)this.splitContainer).BeginInit();
            this.splitContainer.Panel1.SuspendLayout();
            this.splitContainer.Panel2.SuspendLayout();
            this.splitContainer.SuspendLayout();
            this.instructionPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // viewButton
            // 
            this.viewButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.viewButton.IsSelected = false;
            this.viewButton.Location = new Point(383, 331);
            this.viewButton.Name = "viewButton";
            this.viewButton.OdlButtonGroup = OdlButtonGroup.Primary;
            this.viewButton.Size = new Size(75, 23);
            this.viewButton.TabIndex = 5;
            this.viewButton.Text = "&View";
            this.viewButton.UseVisualStyleBackColor = true;
            this.viewButton.Click += new EventHandler(this.viewButton_Click);
            // 
            // splitContainer
            // 
            this.splitContainer.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.splitContainer.BackColor = Color.Transparent;
            this.splitContainer.Location = new Point(12, 39);
            this.splitContainer.Name = "splitContainer";
            // 
            // splitContainer.Panel1
            // 
            this.splitContainer.Panel1.BackColor = Color.Transparent;
            this.splitContainer.Panel1.Controls.Add(this.searchButton);
            this.splitContainer.Panel1.Controls.Add(this.timeListView);
            // 
            // splitContainer.Panel2
            // 
            this.splitContainer.Panel2.Controls.Add(this.progressTextBox);
            this.splitContainer.Panel2.Controls.Add(this.progressBar);
            this.splitContainer.Panel2.Controls.Add(this.documentListView);
            this.splitContainer.Size = new Size(533, 286);
            this.splitContainer.SplitterDistance = 131;
            this.splitContainer.TabIndex = 0;
            // 
            // searchButton
            // 
            this.searchButton.IsSelected = false;
            this.searchButton.Location = new Point(0, 0);
            this.searchButton.Name = "searchButton";
            this.searchButton.OdlButtonGroup = OdlButtonGroup.Secondary;
            this.searchButton.Size = new Size(72, 21);
            this.searchButton.TabIndex = 7;
            this.searchButton.Text = "&Search...";
            this.searchButton.UseVisualStyleBackColor = true;
            this.searchButton.Click += new EventHandler(this.searchButton_Click);
            // 
            // timeListView
            // 
            this.timeListView.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.timeListView.BackColor = Color.FromArgb(50, 55, 63);
            this.timeListView.BorderStyle = BorderStyle.FixedSingle;
            this.timeListView.Columns.AddRange(new ColumnHeader[] {
                this.periodColumnHeader});
            this.timeListView.Font = new Font("Segoe UI", 9F);
            this.timeListView.ForeColor = Color.White;
            this.timeListView.FullRowSelect = true;
            this.timeListView.HeaderStyle = ColumnHeaderStyle.None;
            this.timeListView.HideSelection = false;
            this.timeListView.Items.AddRange(new ListViewItem[] {
                listViewItem1});
            this.timeListView.LargeImageList = this.timeImageList;
            this.timeListView.Location = new Point(0, 25);
            this.timeListView.MouseLocation = new Point(-1, -1);
            this.timeListView.MouseState = MouseState.Out;
            this.timeListView.Name = "timeListView";
            this.timeListView.OwnerDraw = true;
            this.timeListView.Scrollable = false;
            this.timeListView.Size = new Size(131, 261);
            this.timeListView.SmallImageList = this.timeImageList;
            this.timeListView.TabIndex = 0;
            this.timeListView.UseCompatibleStateImageBehavior = false;
            this.timeListView.View = View.Details;
            this.timeListView.SelectedIndexChanged += new EventHandler(this.timeListView_SelectedIndexChanged);
            this.timeListView.ClientSizeChanged += new EventHandler(this.timeListView_ClientSizeChanged);
            // 
            // periodColumnHeader
            // 
            this.periodColumnHeader.Text = "Time Period";
            this.periodColumnHeader.Width = 100;
            // 
            // timeImageList
            // 
            this.timeImageList.ImageStream = (ImageListStreamer)resources.GetObject("timeImageList.ImageStream");
            this.timeImageList.TransparentColor = Color.Transparent;
            this.timeImageList.Images.SetKeyName(0, "Calendar.ico");
            // 
            // progressTextBox
            // 
            this.progressTextBox.Anchor = AnchorStyles.None;
            this.progressTextBox.BackColor = Color.FromArgb(50, 55, 63);
            this.progressTextBox.BorderStyle = BorderStyle.None;
            this.progressTextBox.Font = new Font("Segoe UI", 9F);
            this.progressTextBox.ForeColor = Color.White;
            this.progressTextBox.Location = new Point(146, 138);
            this.progressTextBox.Name = "progressTextBox";
            this.progressTextBox.ReadOnly = true;
            this.progressTextBox.Size = new Size(114, 16);
            this.progressTextBox.TabIndex = 2;
            this.progressTextBox.TabStop = false;
            this.progressTextBox.Text = "Searching...";
            this.progressTextBox.TextAlign = HorizontalAlignment.Center;
            // 
            // progressBar
            // 
            this.progressBar.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            this.progressBar.Location = new Point(3, 133);
            this.progressBar.Name = "progressBar";
            this.progressBar.Size = new Size(392, 23);
            this.progressBar.TabIndex = 1;
            this.progressBar.Visible = false;
            // 
            // documentListView
            // 
            this.documentListView.BackColor = Color.FromArgb(50, 55, 63);
            this.documentListView.BorderStyle = BorderStyle.FixedSingle;
            this.documentListView.Columns.AddRange(new ColumnHeader[] {
                this.nameColumnHeader,
                this.whenColumnHeader});
            this.documentListView.Dock = DockStyle.Fill;
            this.documentListView.Font = new Font("Segoe UI", 9F);
            this.documentListView.ForeColor = Color.White;
            this.documentListView.FullRowSelect = true;
            this.documentListView.HeaderStyle = ColumnHeaderStyle.Nonclickable;
            this.documentListView.HideSelection = false;
            this.documentListView.Items.AddRange(new ListViewItem[] {
                listViewItem2});
            this.documentListView.Location = new Point(0, 0);
            this.documentListView.MouseLocation = new Point(-1, -1);
            this.documentListView.MouseState = MouseState.Out;
            this.documentListView.Name = "documentListView";
            this.documentListView.OwnerDraw = true;
            this.documentListView.Size = new Size(398, 286);
            this.documentListView.TabIndex = 0;
            this.documentListView.UseCompatibleStateImageBehavior = false;
            this.documentListView.View = View.Details;
            this.documentListView.ColumnClick += new ColumnClickEventHandler(this.documentListView_ColumnClick);
            this.documentListView.ColumnWidthChanged += new ColumnWidthChangedEventHandler(this.documentListView_ColumnWidthChanged);
            this.documentListView.SelectedIndexChanged += new EventHandler(this.documentListView_SelectedIndexChanged);
            this.documentListView.SizeChanged += new EventHandler(this.documentListView_SizeChanged);
            this.documentListView.MouseDoubleClick += new MouseEventHandler(this.documentListView_MouseDoubleClick);
            // 
            // nameColumnHeader
            // 
            this.nameColumnHeader.Text = "Document File";
            this.nameColumnHeader.Width = 231;
            // 
            // whenColumnHeader
            // 
            this.whenColumnHeader.Text = "When Redacted";
            this.whenColumnHeader.Width = 135;
            // 
            // reportTypeLabel
            // 
            this.reportTypeLabel.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.reportTypeLabel.AutoSize = true;
            this.reportTypeLabel.BackColor = Color.Transparent;
            this.reportTypeLabel.Font = new Font("Segoe UI", 9F);
            this.reportTypeLabel.ForeColor = Color.White;
            this.reportTypeLabel.Location = new Point(12, 334);
            this.reportTypeLabel.Name = "reportTypeLabel";
            this.reportTypeLabel.Size = new Size(45, 15);
            this.reportTypeLabel.TabIndex = 2;
            this.reportTypeLabel.Text = "&Report:";
            // 
            // reportTypeComboBox
            // 
            this.reportTypeComboBox.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.reportTypeComboBox.BackColor = Color.FromArgb(50, 55, 63);
            this.reportTypeComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            this.reportTypeComboBox.Font = new Font("Segoe UI", 9F);
            this.reportTypeComboBox.ForeColor = Color.White;
            this.reportTypeComboBox.FormattingEnabled = true;
            this.reportTypeComboBox.Location = new Point(62, 331);
            this.reportTypeComboBox.Name = "reportTypeComboBox";
            this.reportTypeComboBox.Size = new Size(237, 23);
            this.reportTypeComboBox.TabIndex = 3;
            this.reportTypeComboBox.SelectedIndexChanged += new EventHandler(this.reportTypeComboBox_SelectedIndexChanged);
            // 
            // reportFormatComboBox
            // 
            this.reportFormatComboBox.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.reportFormatComboBox.BackColor = Color.FromArgb(50, 55, 63);
            this.reportFormatComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            this.reportFormatComboBox.Font = new Font("Segoe UI", 9F);
            this.reportFormatComboBox.ForeColor = Color.White;
            this.reportFormatComboBox.FormattingEnabled = true;
            this.reportFormatComboBox.Location = new Point(305, 331);
            this.reportFormatComboBox.Name = "reportFormatComboBox";
            this.reportFormatComboBox.Size = new Size(72, 23);
            this.reportFormatComboBox.TabIndex = 4;
            // 
            // closeButton
            // 
            this.closeButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.closeButton.IsSelected = false;
            this.closeButton.Location = new Point(470, 331);
            this.closeButton.Name = "closeButton";
            this.closeButton.OdlButtonGroup = OdlButtonGroup.Secondary;
            this.closeButton.Size = new Size(75, 23);
            this.closeButton.TabIndex = 6;
            this.closeButton.Text = "&Close";
            this.closeButton.UseVisualStyleBackColor = true;
            this.closeButton.Click += new EventHandler(this.closeButton_Click);
            // 
            // instructionPanel
            // 
            this.instructionPanel.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.instructionPanel.BackColor = Color.Transparent;
            this.instructionPanel.Controls.Add(this.instructionLabel);
            this.instructionPanel.Location = new Point(12, 331);
            this.instructionPanel.Name = "instructionPanel";
            this.instructionPanel.Size = new Size(365, 25);
            this.instructionPanel.TabIndex = 1;
            // 
            // instructionLabel
            // 
            this.instructionLabel.BackColor = Color.Transparent;
            this.instructionLabel.Font = new Font("Segoe UI", 9F);
            this.instructionLabel.ForeColor = Color.White;
            this.instructionLabel.Location = new Point(0, 3);
            this.instructionLabel.Name = "instructionLabel";
            this.instructionLabel.Size = new Size(223, 15);
            this.instructionLabel.TabIndex = 0;
            this.instructionLabel.Text = "Please select one or more document files";
            // 
            // ReportBrowserForm
            // 
            this.AcceptButton = this.viewButton;
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(561, 366);
            this.Controls.Add(this.instructionPanel);
            this.Controls.Add(this.closeButton);
            this.Controls.Add(this.reportFormatComboBox);
            this.Controls.Add(this.reportTypeComboBox);
            this.Controls.Add(this.reportTypeLabel);
            this.Controls.Add(this.splitContainer);
            this.Controls.Add(this.viewButton);
            this.Font = new Font("Tahoma", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.Icon = (Icon)resources.GetObject("$this.Icon");
            this.MinimumSize = new Size(561, 150);
            this.Name = "ReportBrowserForm";
            this.Text = "Reports";
            this.Activated += new EventHandler(this.ReportBrowserForm_Activated);
            this.splitContainer.Panel1.ResumeLayout(false);
            this.splitContainer.Panel2.ResumeLayout(false);
            this.splitContainer.Panel2.PerformLayout();
            ((ISupportInitialize)this.splitContainer).EndInit();
            this.splitContainer.ResumeLayout(false);
            this.instructionPanel.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
