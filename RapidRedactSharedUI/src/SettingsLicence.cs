/*
 * Shows the licence page of the settings form: the current Windows account name as licence holder,
 * a list of licensed features, contact links, and buttons to change the licence. The control is
 * filled on Load and again through LicenceChanged, both running SetControlsFromSettings.
 * ReadLicenceFlags clears and rebuilds the feature list in a fixed order, using SetGroup for
 * heading rows and the Add overloads for feature rows. The offline licence button reports a
 * successful change back through the parent SettingsForm.
 */
using System;
using System.Drawing;
using System.Security.Principal;
using System.Text;
using System.Windows.Forms;
using OCL_Logging;
using OCL_UI;
using RapidRedact;
using RapidRedact.Licence_dialogs;
using RapidRedact.Processes;

namespace RapidRedactSharedUI
{
    public partial class SettingsLicence : UserControl, ISettingsControl
    {
        /// <summary>
        /// Owner form, used as dialog owner and focus target, and told of licence changes.
        /// </summary>
        private readonly SettingsForm _parent;
        private readonly Notifier _notifier;
        /// <summary>
        /// Group that MakeItem puts new rows into; SetGroup sets it to null when given a null name.
        /// </summary>
        private ListViewGroup _group;

        public SettingsLicence(SettingsForm parent, Notifier notifier)
        {
            // The LogTimer spans InitializeComponent and the field assignments and is disposed
            // when the block ends.
            using (new LogTimer("SettingsLicence-Constructor"))
            {
                InitializeComponent();
                _parent = parent;
                _notifier = notifier;
            }
        }

        /// <summary>
        /// Is valid value
        /// </summary>
        /// <returns></returns>
        public bool IsValid()
        {
            // Always passes, and Save below writes nothing, so this page never blocks or changes
            // stored settings.
            return true;
        }

        public void Save()
        {
        }

        /// <summary>
        /// Licence changed
        /// </summary>
        public void LicenceChanged()
        {
            // Rebuilds the holder label and the whole feature list from the current licence.
            SetControlsFromSettings();
        }

        /// <summary>
        /// Menu text
        /// </summary>
        public string MenuText => "License";

        /// <summary>
        /// Set control values from settings
        /// </summary>
        private void SetControlsFromSettings()
        {
            ReadLicenceHolder();
            ReadLicenceFlags();
        }

        /// <summary>
        /// Set control values from settings
        /// </summary>
        private void ReadLicenceHolder()
        {
            // Shows the current Windows identity name, such as a domain and user name, rather than
            // a name read from the licence.
            custLocnLabel.Text = WindowsIdentity.GetCurrent().Name;
        }

        /// <summary>
        /// Set control values from settings
        /// </summary>
        private void ReadLicenceFlags()
        {
            // Groups and items are both cleared so repeated calls on licence change do not
            // duplicate rows.
            featuresListView.Groups.Clear();
            featuresListView.Items.Clear();

            SetGroup("Features");
            Add(Feature.OCR);
            Add(Feature.ExemptionCodes);
            Add(Feature.DefaultFolders);
            Add(Feature.RedactProjects);
            Add(Feature.PdfTronOfficeSupport);
            Add(Feature.NoMachineInfo);

            SetGroup("Automatic redaction");
            Add(Feature.SearchTargets);
            // Dependent features appear only when SearchTargets is also licensed.
            Add(Feature.SearchTargets, Feature.SaveSearchTargets);
            Add(Feature.SearchTargets, Feature.BracketedText);
            Add(Feature.SearchTargets, Feature.CannedSearchTargets);
            Add(Feature.SearchTargets, Feature.UserDefinedRegExs);
            Add(Feature.Templates);

            SetGroup("Working copy");
            Add(Feature.SaveWorkingCopy);
            Add(Feature.OpenWorkingCopy);

            SetGroup("Output files");
            Add(Feature.AuditCopy);
            Add(Feature.Reporting);
            Add(Feature.EmailOutput);
            Add(Feature.PrinterOutput);
            Add(Feature.RetainOcrText);
            Add(Feature.PageNumbering);

            SetGroup("Adding pages");
            Add(Feature.Scanning);
            Add(Feature.InsertPages);

            SetGroup("Redaction tools");
            Add(Feature.ScribbleTool);
            Add(Feature.StampAndTextAnnotationTools);
            Add(Feature.StampAdmin);

            SetGroup("Integrations");
            Add(Feature.TrimIntegration);
            Add(Feature.ContentManagerIntegration);
            Add(Feature.EcmIntegration);
        }

        private void SetGroup(string name)
        {
            if (name == null)
            {
                _group = null;
                return;
            }

            // Puts a blank spacer row before every heading except the first; for example, after
            // the Features rows, "Automatic redaction" adds a blank row and then its heading.
            if (featuresListView.Items.Count > 0)
            {
                featuresListView.Items.Add(new ListViewItem());
            }

            // Heading rows carry the name in the first column with no image and no Tag.
            var item = new ListViewItem(name);
            featuresListView.Items.Add(item);
        }

        private void Add(Feature feature)
        {
            bool isLicensed = feature.Licensed;
            // Unlicensed features get no row at all, so the list shows only licensed features.
            if (!isLicensed)
            {
                return;
            }

            var item = MakeItem(feature.Name, isLicensed);
            item.Tag = feature;
            featuresListView.Items.Add(item);
        }

        private void Add(Feature mainFeature, Feature dependentFeature)
        {
            // Needs both features licensed; the row is named and tagged with the dependent feature
            // only.
            bool isLicensed = mainFeature.Licensed && dependentFeature.Licensed;
            if (!isLicensed)
            {
                return;
            }

            var item = MakeItem(dependentFeature.Name, isLicensed);
            item.Tag = dependentFeature;
            featuresListView.Items.Add(item);
        }

        private ListViewItem MakeItem(string name, bool isLicensed)
        {
            // Index 1 is the image keyed "Yes.PNG" and 0 is "No.PNG"; both Add overloads return
            // early when unlicensed, so they always pass true here.
            int index = isLicensed ? 1 : 0;

            var item = _group == null ? new ListViewItem("", index) : new ListViewItem("", index, _group);
            // The first column holds only the icon and the name goes into the second column.
            item.SubItems.Add(name);
            return item;
        }

        /// <summary>
        /// Load
        /// </summary>
        private void SettingsLicence_Load(object sender, EventArgs e)
        {
            SetControlsFromSettings();

            // Theme values replace the fonts and colours set in the designer.
            labelTitle.Font = Theme.Current.Heading2Font;

            webContactTextBox.Text = RapidRedact.RapidRedact.ContactUrl;
            emailContactTextBox.Text = RapidRedact.RapidRedact.ContactEmail;
            supportContactTextBox.Text = RapidRedact.RapidRedact.SupportUrl;

            Color layer1BgColor = Theme.Current.Layer1BGC;
            webContactTextBox.BackColor = layer1BgColor;
            emailContactTextBox.BackColor = layer1BgColor;
            supportContactTextBox.BackColor = layer1BgColor;

            webContactTextBox.ForeColor = Theme.Current.LinkTC;
            emailContactTextBox.ForeColor = Theme.Current.LinkTC;
            supportContactTextBox.ForeColor = Theme.Current.LinkTC;
        }

        private void buttonChangeSubscription_Click(object sender, EventArgs e)
        {
            try
            {
                LicenseHelper.ChangeOnlineLicense(_parent);
            }
            catch (Exception exception)
            {
                // Errors are logged and swallowed, so a failed change leaves the page as it was.
                Log.Error(exception, "Failed to handle change subscription button event");
            }
        }

        private void buttonChangeOfflineLicense_Click(object sender, EventArgs e)
        {
            var messageSb = new StringBuilder();
            messageSb.AppendLine(
                "Please enter your license key information exactly as it appears in the email that was sent to you.");
            messageSb.AppendLine();
            messageSb.AppendFormat(
                "Alternatively you can click the \"{0}\" button and select the license file that was attached to the email.",
                "I have a license file");

            // The prompt text tells the user to paste the key from the email or pick the attached
            // licence file.
            var transferLicenceForm = new FormEnterLicense("Change License", messageSb.ToString(), _notifier);

            // The dialog is modal and owned by the settings form; only an OK result triggers a
            // refresh.
            if (transferLicenceForm.ShowDialog(_parent) == DialogResult.OK)
            {
                _parent.LicenceChanged();
            }
        }

        private void webContactTextBox_Click(object sender, EventArgs e)
        {
            // Each contact box hands its own text to ProcessLauncher, so the text set on Load
            // decides the target.
            _parent.Focus();
            ProcessLauncher.Browse(webContactTextBox.Text, this);
        }

        private void emailContactTextBox_Click(object sender, EventArgs e)
        {
            _parent.Focus();
            ProcessLauncher.SendMail(emailContactTextBox.Text, this, _parent);
        }

        private void supportContactTextBox_Click(object sender, EventArgs e)
        {
            _parent.Focus();
            ProcessLauncher.Browse(supportContactTextBox.Text, this);
        }
    }
}
