/*
 * Dialog to name and describe an exemption code sub-menu, either a new one with empty fields or an
 * existing one. The name field retitles the dialog as it changes. The name must hold non-blank
 * text before OK builds a fresh ExCodeSubmenu into Submenu. The window's placement is restored on
 * load and stored on close.
 */
using System;
using System.Windows.Forms;
using RapidRedact.ExCodeGroups;

namespace RapidRedactSharedUI.ExCodeGroups
{
    public class EditExCodeSubmenuForm : OCL_UI.OdlForm
    {
        /// <summary>
        /// Caps both text boxes at 255 characters.
        /// </summary>
        private const int TPZ_TEXT_LIMIT = 255;

        private System.ComponentModel.IContainer components;
        private OCL_UI.OdlLabel nameLabel;
        private OCL_UI.OdlTextBoxSimple nameTextBox;
        private OCL_UI.OdlLabel descriptionLabel;
        private OCL_UI.OdlTextBoxSimple descriptionTextBox;
        private OCL_UI.OdlButton okButton;
        private OCL_UI.OdlButton cancelButton;
        private ErrorProvider errorProvider;

        /// <summary>
        /// Null for a new sub-menu until OK is accepted; a cancelled edit keeps the instance passed in.
        /// </summary>
        public ExCodeSubmenu Submenu { get; private set; }

        public EditExCodeSubmenuForm() :
            this("", "", null)
        {}

        /// <summary>
        /// Edit mode fills the fields from the given sub-menu's name and description.
        /// </summary>
        public EditExCodeSubmenuForm(ExCodeSubmenu submenu) :
            this(submenu.Name, submenu.Description, submenu)
        {}

        private EditExCodeSubmenuForm(string name, string description, ExCodeSubmenu submenu)
        {
            InitializeComponent();

            nameTextBox.MaxLength = TPZ_TEXT_LIMIT;
            descriptionTextBox.MaxLength = TPZ_TEXT_LIMIT;

            RapidRedact.CustomisationHelper.Customise(this);

            nameTextBox.Text = name;
            descriptionTextBox.Text = description;
            Submenu = submenu;

            SetDialogTitle(name);
        }

        private void SetDialogTitle(string name)
        {
            // A blank name gives the plain title "Sub-menu"; the name "Forms" gives "Forms -
            // Sub-menu".
            Text = IsValidName(name)
                ? $"{name} - Sub-menu"
                : "Sub-menu";
        }

        private static bool IsValidName(string name)
        {
            // Names made only of whitespace count as blank.
            return name != null && name.Trim().Length > 0;
        }

        private void EditExCodeSubmenuForm_Load(object sender, EventArgs e)
        {
            OCL_Persist.StickyWindow.Restore(this);
        }

        private void EditExCodeSubmenuForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            OCL_Persist.StickyWindow.Store(this);
        }

        private void nameTextBox_TextChanged(object sender, EventArgs e)
        {
            // Typing clears any earlier missing-name error and updates the title.
            errorProvider.SetError(nameTextBox, null);
            SetDialogTitle(nameTextBox.Text);
        }

        private void okButton_Click(object sender, EventArgs e)
        {
            // The OK button has no DialogResult of its own, so returning here keeps the dialog
            // open with the error shown.
            if (!IsValidName(nameTextBox.Text))
            {
                errorProvider.SetError(nameTextBox, "Please provide a name.");
                nameTextBox.Focus();
                return;
            }

            // OK builds a new instance; the tree takes the node's children into it when the group is saved.
            Submenu = new ExCodeSubmenu(nameTextBox.Text, descriptionTextBox.Text);

            DialogResult = DialogResult.OK;
        }

        protected override void Dispose(bool disposing)
        {
            // Disposing the container also disposes the ErrorProvider created in it.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the controls in code, with the tab order running name, description, OK, Cancel.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            nameLabel = new OCL_UI.OdlLabel { AutoSize = true, Location = new System.Drawing.Point(40, 44), Text = "&Name:" };
            nameTextBox = new OCL_UI.OdlTextBoxSimple
            {
                Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right,
                BorderStyle = BorderStyle.FixedSingle,
                Location = new System.Drawing.Point(82, 41),
                Size = new System.Drawing.Size(304, 21),
                TabIndex = 1
            };
            nameTextBox.TextChanged += nameTextBox_TextChanged;
            descriptionLabel = new OCL_UI.OdlLabel { AutoSize = true, Location = new System.Drawing.Point(12, 71), TabIndex = 2, Text = "&Description:" };
            descriptionTextBox = new OCL_UI.OdlTextBoxSimple
            {
                Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right,
                BorderStyle = BorderStyle.FixedSingle,
                Location = new System.Drawing.Point(82, 68),
                Size = new System.Drawing.Size(304, 21),
                TabIndex = 3
            };
            okButton = new OCL_UI.OdlButton
            {
                Anchor = AnchorStyles.Bottom | AnchorStyles.Right,
                Location = new System.Drawing.Point(238, 107),
                Size = new System.Drawing.Size(75, 23),
                TabIndex = 4,
                Text = "OK",
                OdlButtonGroup = OCL_UI.OdlButtonGroup.Primary
            };
            okButton.Click += okButton_Click;
            cancelButton = new OCL_UI.OdlButton
            {
                Anchor = AnchorStyles.Bottom | AnchorStyles.Right,
                DialogResult = DialogResult.Cancel,
                Location = new System.Drawing.Point(319, 107),
                Size = new System.Drawing.Size(75, 23),
                TabIndex = 5,
                Text = "Cancel",
                OdlButtonGroup = OCL_UI.OdlButtonGroup.Secondary
            };
            errorProvider = new ErrorProvider(components) { ContainerControl = this };

            AcceptButton = okButton;
            CancelButton = cancelButton;
            ClientSize = new System.Drawing.Size(406, 142);
            Controls.AddRange(new Control[] { cancelButton, okButton, descriptionTextBox, descriptionLabel, nameTextBox, nameLabel });
            Font = new System.Drawing.Font("Tahoma", 8.25F);
            MaximizeBox = false;
            MinimizeBox = false;
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            FormClosed += EditExCodeSubmenuForm_FormClosed;
            Load += EditExCodeSubmenuForm_Load;
        }
    }
}
