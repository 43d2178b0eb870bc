using OCL_Persist;
using OCL_Trapeze;
using OCL_UI;
using RapidRedact;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace RapidRedactSharedUI
{
    /// <summary>
    /// The settings dialog: the menu of groups on the left and the selected group's page on the
    /// right. OK saves every page that was opened, once all of them are valid; Cancel discards.
    /// </summary>
    public class SettingsForm : OdlForm
    {
        private readonly SettingsMenu _menu;
        // The launcher presets this to open the dialog at a given group.
        private readonly StickyString _selectedGroup = new StickyString("Selected settings group", "General");

        private ErrorProvider errorProvider;
        private Panel contentPanel;
        private Panel buttonPanel;
        private OdlButton okButton;
        private OdlButton cancelButton;

        public SettingsForm(Trapeze trapeze, TrapezePlugin trapezePlugin, DocumentManagerInvocation documentManager)
        {
            InitializeComponent();
            _menu = new SettingsMenu(this, documentManager, new MessageBoxNotifier(this), trapeze, trapezePlugin, errorProvider, contentPanel)
            {
                Dock = DockStyle.Left,
                Width = 170
            };
            Controls.Add(_menu);
            _menu.SelectContent(_selectedGroup.Value);
        }

        /// <summary>
        /// True after OK when the Appearance page saved a different theme.
        /// </summary>
        public bool ThemeChanged { get; private set; }

        /// <summary>
        /// Pages not opened yet are skipped: they have nothing to save and read the licence when
        /// they are built.
        /// </summary>
        private IEnumerable<ISettingsControl> Pages => _menu.SettingsContent.OfType<ISettingsControl>();

        public static FontStyle GetFontStyle(ComboBox comboBox)
        {
            if (!(comboBox.SelectedItem is FontStyle style))
                throw new ArgumentException("Please select a font style.");

            return style;
        }

        public void LicenceChanged()
        {
            foreach (var page in Pages)
            {
                page.LicenceChanged();
            }
        }

        private void okButton_Click(object sender, EventArgs e)
        {
            errorProvider.Clear();
            // The first page that refuses its values is shown and the dialog stays open.
            var invalid = Pages.FirstOrDefault(page => !page.IsValid());
            if (invalid != null)
            {
                _menu.SelectContent(invalid.MenuText);
                return;
            }

            foreach (var page in Pages)
            {
                if (page is SettingsAppearance appearance)
                {
                    appearance.Save(out var themeChanged);
                    ThemeChanged = themeChanged;
                }
                else
                {
                    page.Save();
                }
            }
            DialogResult = DialogResult.OK;
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            _selectedGroup.Value = _menu.SelectedMenuText;
            base.OnFormClosed(e);
        }

        private void InitializeComponent()
        {
            errorProvider = new ErrorProvider { ContainerControl = this, BlinkStyle = ErrorBlinkStyle.NeverBlink };
            contentPanel = new Panel { Dock = DockStyle.Fill, AutoScroll = true };
            okButton = new OdlButton { Text = "OK", OdlButtonGroup = OdlButtonGroup.Primary, Size = new Size(90, 28), Anchor = AnchorStyles.Top | AnchorStyles.Right };
            cancelButton = new OdlButton { Text = "Cancel", DialogResult = DialogResult.Cancel, Size = new Size(90, 28), Anchor = AnchorStyles.Top | AnchorStyles.Right };
            buttonPanel = new Panel { Dock = DockStyle.Bottom, Height = 48 };
            okButton.Location = new Point(buttonPanel.Width - 200, 10);
            cancelButton.Location = new Point(buttonPanel.Width - 100, 10);
            okButton.Click += okButton_Click;
            buttonPanel.Controls.Add(okButton);
            buttonPanel.Controls.Add(cancelButton);

            Controls.Add(contentPanel);
            Controls.Add(buttonPanel);
            AcceptButton = okButton;
            CancelButton = cancelButton;
            ClientSize = new Size(900, 640);
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Settings";
        }
    }
}
