/*
 * Tests the reporting code against hand-written redaction XML. Two version-3 documents are written
 * to a unique temp folder for every test, and one test adds a version-2 document. Write feeds
 * documents to a report, writes it in the chosen format and returns the file's text, which the CSV
 * and HTML tests compare. The browser test points a per-user registry value at the folder, drives
 * the report browser's lists and viewer, then restores the value.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Win32;
using RapidRedact;
using RapidRedact.Reporting;
using RapidRedact.Reporting.Browser;
using Xunit;

namespace Tests.Reporting
{
    /// <summary>
    /// xUnit runs the classes of one collection one after another, so tests that share the Settings
    /// registry key cannot overwrite each other's values mid-run.
    /// </summary>
    [Collection("Settings registry")]
    public class ReportingTests : IDisposable
    {
        /// <summary>
        /// Three pages. Page 1 has a plain-text target redaction under one code and a manual
        /// rectangle under two codes. Page 3 has a full-page template redaction with no code. Page
        /// 2 has no redactions.
        /// </summary>
        private const string DocA = @"<?xml version=""1.0"" encoding=""utf-8""?>
<RapidRedact><RedactedDocument version=""3"" pages=""3"">
  <AutoRedacts>
    <PlainTextTarget target=""John Smith""><ExemptionCode code=""s47F"" description=""Personal privacy"" /></PlainTextTarget>
    <CustomTarget target=""Case number"" regex=""CN-[0-9]{6}"" />
    <Template name=""Letterhead""><Region type=""full-page"" pageNumbers=""3"" name=""Back page"" /></Template>
  </AutoRedacts>
  <Redactions>
    <Redaction><PlainTextTarget target=""John Smith"" /><User>jdoe</User>
      <Location page=""1""><ImageRectangle left=""100"" top=""200"" right=""180"" bottom=""215"" /></Location>
      <ExemptionCode code=""s47F"" description=""Personal privacy"" /></Redaction>
    <Redaction><Manual type=""rectangle"" /><User>asmith</User>
      <Location page=""1""><ImageRectangle left=""10"" top=""20"" right=""30"" bottom=""40"" /></Location>
      <ExemptionCode code=""s22"" description=""Irrelevant material"" /><ExemptionCode code=""s47F"" description=""Personal privacy"" /></Redaction>
    <Redaction><Template type=""full-page"" region=""Back page"" /><User>jdoe</User><Location page=""3"" /></Redaction>
  </Redactions>
</RedactedDocument></RapidRedact>";

        /// <summary>
        /// Two pages, with one scribble redaction on page 2 under a code no other document uses, so
        /// merged lists and counts show which document each code came from.
        /// </summary>
        private const string DocB = @"<RapidRedact><RedactedDocument version=""3"" pages=""2""><AutoRedacts /><Redactions>
  <Redaction><Manual type=""scribble"" /><User>jdoe</User><Location page=""2""><ImageRectangle left=""1"" top=""2"" right=""3"" bottom=""4"" /></Location>
    <ExemptionCode code=""s33"" description=""National security"" /></Redaction>
</Redactions></RedactedDocument></RapidRedact>";

        /// <summary>
        /// Older layout with pages as elements. Two entries share a guid, one entry is a previous
        /// version, another is marked Deleted, and page 2 holds a credit card redaction with
        /// DeletePage. The v2 test expects one row for the shared guid and none for the previous or
        /// deleted entries.
        /// </summary>
        private const string DocV2 = @"<RapidRedact><DocumentInformation>
  <RedactionTargets><Target>John Smith</Target></RedactionTargets>
  <Page number=""1"">
    <Redaction guid=""6a0f4c5e-0000-4000-8000-000000000001"" version=""current"" tag=""John Smith""><RedactionType>RapidRedact_SearchedText</RedactionType><User>jdoe</User>
      <Location x=""1"" y=""2"" x2=""3"" y2=""4"" /><ExemptionCode><Code>s47F</Code><Description>Personal privacy</Description></ExemptionCode></Redaction>
    <Redaction guid=""6a0f4c5e-0000-4000-8000-000000000001"" version=""current"" tag=""John Smith""><RedactionType>RapidRedact_SearchedText</RedactionType><User>jdoe</User>
      <Location x=""5"" y=""6"" x2=""7"" y2=""8"" /><ExemptionCode><Code>s47F</Code><Description>Personal privacy</Description></ExemptionCode></Redaction>
    <Redaction guid=""6a0f4c5e-0000-4000-8000-000000000002"" version=""previous""><RedactionType>RapidRedact_Manual</RedactionType><User>jdoe</User></Redaction>
    <Redaction guid=""6a0f4c5e-0000-4000-8000-000000000003"" version=""current""><RedactionType>RapidRedact_Manual</RedactionType><User>jdoe</User><State>Deleted</State></Redaction>
  </Page>
  <Page number=""2"">
    <Redaction guid=""6a0f4c5e-0000-4000-8000-000000000004"" version=""current""><RedactionType>RapidRedact_CCN</RedactionType><User>asmith</User><DeletePage /></Redaction>
  </Page>
</DocumentInformation></RapidRedact>";

        /// <summary>
        /// Created during field initialisation, so the folder exists before the constructor writes
        /// into it. The space in the name puts a space into every path the reports receive.
        /// </summary>
        private readonly string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "ReportingTests " + Guid.NewGuid().ToString("N"))).FullName;

        public ReportingTests()
        {
            File.WriteAllText(Path.Combine(dir, "a.xml"), DocA);
            File.WriteAllText(Path.Combine(dir, "b.xml"), DocB);
        }

        /// <summary>
        /// Removes the folder together with every data and report file a test wrote.
        /// </summary>
        public void Dispose() => Directory.Delete(dir, true);

        private string Write(Report report, ReportFormat format, params string[] docs)
        {
            foreach (var doc in docs)
            {
                // Each data file is paired with the name of the document it describes. Rows show
                // that name, as the expected a.pdf and b.pdf show.
                report.AddDocument(Path.Combine(dir, doc + ".xml"), doc + ".pdf");
            }
            // Every format writes to the same base name and differs only by extension.
            string path = Path.Combine(dir, "report" + format.FileExtension);
            report.Write(path, format);
            return File.ReadAllText(path);
        }

        /// <summary>
        /// Builds expected file text with a trailing newline. For example, Lines("x", "y") gives x,
        /// newline, y, newline.
        /// </summary>
        private static string Lines(params string[] lines) => string.Join(Environment.NewLine, lines) + Environment.NewLine;

        /// <summary>
        /// Looks up a report type by its code string and writes its CSV over the given documents.
        /// </summary>
        private string Csv(string code, params string[] docs) => Write(ReportType.GetTypeForCode(code).MakeReport(), ReportFormat.Csv, docs);

        [Fact]
        public void CsvReportsHaveTheRowsAndCounts()
        {
            // Quotes inside a target are doubled and the whole field is quoted. Extra codes run on
            // as further columns, and the template row, having no code, ends after its page.
            Assert.Equal(Lines("Redaction,Page,Exemption codes", "\"\"\"John Smith\"\"\",1,s47F", "manual rectangle redaction,1,s22,s47F",
                "Template region: Back page,3"), Csv("redaction list", "a"));
            // A row that continues the previous file or page writes those cells as empty quoted
            // strings. A page with no codes gets an explicit "No exemption codes".
            Assert.Equal(Lines("File,Page,Exemption Codes", "a.pdf,1,s47F,Personal privacy", "\"\",\"\",s22,Irrelevant material",
                "\"\",\"\",s47F,Personal privacy", "\"\",3,No exemption codes", "b.pdf,2,s33,National security"), Csv("ex codes by page", "a", "b"));
            // The legend lists each code once, in first-seen order across both documents. s47F is
            // used twice in a, yet appears once here.
            Assert.Equal(Lines("Code,Description", "s47F,Personal privacy", "s22,Irrelevant material", "s33,National security"),
                Csv("ex code legend", "a", "b"));
            // This report is built directly rather than looked up by code. Each row counts
            // redactions of one kind on one page, and extra codes go on rows whose other cells are
            // empty quoted strings.
            Assert.Equal(Lines("Page,Redaction,Count,Code,Description", "1,Word or phrase redacted,1,s47F,Personal privacy",
                "1,Manual redaction,1,s22,Irrelevant material", "\"\",\"\",\"\",s47F,Personal privacy", "3,Template redaction,1,\"\",\"\""),
                Write(new ExemptionCodeSummaryReport(), ReportFormat.Csv, "a"));
            // A value containing a newline must be quoted so the field spans lines without
            // starting a new record.
            var text = new StringWriter();
            new CsvWriter(text).WriteValue("two" + Environment.NewLine + "lines");
            Assert.Equal("\"two" + Environment.NewLine + "lines\"", text.ToString());
        }

        [Fact]
        public void HtmlReportsAreWrittenWithTheStyleSheet()
        {
            // The style sheet is read from the test output folder, so the build must copy it
            // there.
            string cssPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "reportStyles.css");
            string css = File.ReadAllText(cssPath);
            // Every report type with HTML output is checked, given two documents if it takes
            // several and one otherwise.
            foreach (var type in ReportType.GetAll().Where(t => t.Formats.Contains(ReportFormat.Html)))
            {
                Assert.Contains(css, Write(type.MakeReport(), ReportFormat.Html, type.MultiDocument ? new[] { "a", "b" } : new[] { "a" }));
            }
            string counts = Write(ReportType.GetTypeForCode("ex code counts").MakeReport(), ReportFormat.Html, "a", "b");
            // s47F is counted once for each redaction carrying it, the plain-text one and the
            // manual one in a, giving 2. s33 comes from b's single redaction.
            Assert.Contains("<td>s47F</td><td class=\"numeric\">2</td>", counts);
            Assert.Contains("<td>s33</td><td class=\"numeric\">1</td>", counts);
        }

        [Fact]
        public void V2FileIsRead()
        {
            File.WriteAllText(Path.Combine(dir, "v2.xml"), DocV2);
            // The v2 layout has no pages attribute, so the count is expected to come from its Page
            // elements.
            Assert.Equal(2, new ReportingDocument(Path.Combine(dir, "v2.xml"), "v2.pdf").PageCount);
            // In v2 a searched-text row carries a "Searched text:" prefix before the quoted
            // target, and the credit card redaction is named in words.
            Assert.Equal(Lines("Redaction,Page,Exemption codes", "\"Searched text: \"\"John Smith\"\"\",1,s47F", "Credit card number,2"),
                Csv("redaction list", "v2"));
        }

        [Fact]
        public void BrowserListsDataFilesByMonthAndShowsAReport()
        {
            // Three write times put each file in a different period: now, last month, and two
            // years back.
            var today = DateTime.Now;
            // The first of the current month minus one day always falls in the previous month,
            // including in January, when it lands in December of the year before.
            var lastMonth = new DateTime(today.Year, today.Month, 1).AddDays(-1);
            File.SetLastWriteTime(Path.Combine(dir, "a.xml"), today);
            File.SetLastWriteTime(Path.Combine(dir, "b.xml"), lastMonth);
            File.WriteAllText(Path.Combine(dir, "old.xml"), DocB);
            File.SetLastWriteTime(Path.Combine(dir, "old.xml"), today.AddYears(-2));
            // The browser reads its data folder from this per-user key. The old value is kept so
            // the finally block can put it back or delete it.
            string keyPath = RapidRedact.RapidRedact.RegistryRoot + @"\Settings";
            using (var key = Registry.CurrentUser.CreateSubKey(keyPath))
            using (var form = new ReportBrowserForm())
            {
                var oldPath = key.GetValue("ReportDataFolderPath");
                key.SetValue("ReportDataFolderPath", dir);
                try
                {
                    form.Show();
                    // Bare Xvfb has no window manager to activate the form, so raise Activated as one would.
                    typeof(Form).GetMethod("OnActivated", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { EventArgs.Empty });
                    // Controls are found by name anywhere in the form tree, and Single fails the
                    // test if a name is missing or repeated.
                    var times = (ListView)form.Controls.Find("timeListView", true).Single();
                    var documents = (ListView)form.Controls.Find("documentListView", true).Single();
                    // Selects only the named period and returns the document names the document
                    // list then holds.
                    string[] Listed(string period)
                    {
                        // Clearing first stops an earlier period's selection from adding its files
                        // to the list.
                        times.SelectedItems.Clear();
                        times.Items.Cast<ListViewItem>().Single(i => i.Text == period).Selected = true;
                        return documents.Items.Cast<ListViewItem>().Select(i => i.Text).ToArray();
                    }
                    Assert.Equal(new[] { "a" }, Listed("Today"));
                    Assert.Equal(new[] { "b" }, Listed(lastMonth.ToString("MMMM")));
                    Assert.Equal(new[] { "old" }, Listed("Earlier"));

                    // After the last Listed call the only document listed is old, so index 0 is
                    // that file.
                    documents.Items[0].Selected = true;
                    var reportType = (ComboBox)form.Controls.Find("reportTypeComboBox", true).Single();
                    reportType.SelectedItem = reportType.Items.Cast<ReportType>().Single(t => t.Code == "ex code legend");
                    ((Button)form.Controls.Find("viewButton", true).Single()).PerformClick();
                    // The viewer's title is expected to be the report name, a dash and the
                    // document name. Disposing the viewer closes it.
                    using (var viewer = Application.OpenForms.Cast<Form>().Single(f => f.Text == "Exemption code legend - old"))
                    {
                        // The viewer's first control is expected to hold the legend CSV for old,
                        // which has DocB's single code.
                        Assert.Equal(Lines("Code,Description", "s33,National security"), viewer.Controls[0].Text);
                    }
                }
                finally
                {
                    // A null old value means the setting did not exist before, so it is removed
                    // rather than left pointing at a folder Dispose deletes.
                    if (oldPath == null)
                    {
                        key.DeleteValue("ReportDataFolderPath", false);
                    }
                    else
                    {
                        key.SetValue("ReportDataFolderPath", oldPath);
                    }
                }
            }
        }
    }
}
