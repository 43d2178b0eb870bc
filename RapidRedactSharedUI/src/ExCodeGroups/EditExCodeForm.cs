/*
 * A modal dialog for entering a new exemption code or editing an existing one. Both public
 * constructors pass into the private one, which builds the controls, caps both text boxes at 255
 * characters, applies customisation and then fills the fields. OK replaces ExemptionCode with a
 * new instance only when the code field has non-whitespace text; otherwise an error icon marks
 * that field and the dialog stays open. Cancel leaves ExemptionCode as it was passed in, which is
 * null for the parameterless constructor.
 */
using System;
using System.Windows.Forms;
using RapidRedact;

namespace RapidRedactSharedUI.ExCodeGroups
{
    public class EditExCodeForm : OCL_UI.OdlForm
    {
        private const int TPZ_TEXT_LIMIT = 255;

        private System.ComponentModel.IContainer components;
        private OCL_UI.OdlLabel codeLabel;
        private OCL_UI.OdlTextBoxSimple codeTextBox;
        private OCL_UI.OdlLabel descriptionLabel;
        private OCL_UI.OdlTextBoxSimple descriptionTextBox;
        private OCL_UI.OdlButton okButton;
        private OCL_UI.OdlButton cancelButton;
        private ErrorProvider errorProvider;

        public ExemptionCode ExemptionCode { get; private set; }

        public EditExCodeForm() :
            this("", "", null)
        {}

        public EditExCodeForm(ExemptionCode exCode) :
            this(exCode.Code, exCode.Description, exCode)
        {}

        private EditExCodeForm(string code, string description, ExemptionCode exCode)
        {
            InitializeComponent();

            codeTextBox.MaxLength = TPZ_TEXT_LIMIT;
            descriptionTextBox.MaxLength = TPZ_TEXT_LIMIT;

            RapidRedact.CustomisationHelper.Customise(this);

            codeTextBox.Text = code;
            descriptionTextBox.Text = description;
            ExemptionCode = exCode;

            // Replaces the designer's placeholder title: code "S40" gives "S40 - Exemption Code",
            // while an empty code gives "Exemption Code".
            SetDialogTitle(code);
        }

        private void SetDialogTitle(string name)
        {
            Text = IsValidName(name)
                ? $"{name} - Exemption Code"
                : "Exemption Code";
        }

        private bool IsValid()
        {
            if (IsValidName(codeTextBox.Text))
            {
                return true;
            }

            errorProvider.SetError(codeTextBox, "Please provide a code.");
            codeTextBox.Focus();
            return false;
        }

        private static bool IsValidName(string name)
        {
            // Whitespace counts as empty: "  " trims to length 0 and is rejected, as is null.
            return name != null && name.Trim().Length > 0;
        }

        private void EditExCodeForm_Load(object sender, EventArgs e)
        {
            OCL_Persist.StickyWindow.Restore(this);
        }

        private void EditExCodeForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            OCL_Persist.StickyWindow.Store(this);
        }

        private void codeTextBox_TextChanged(object sender, EventArgs e)
        {
            // Clears any error left by a failed OK as soon as the user edits, and keeps the title
            // in step with the code.
            errorProvider.SetError(codeTextBox, null);
            SetDialogTitle(codeTextBox.Text);
        }

        private void descriptionTextBox_TextChanged(object sender, EventArgs e)
        {
            errorProvider.SetError(descriptionTextBox, null);
        }

        private void okButton_Click(object sender, EventArgs e)
        {
            if (!IsValid())
            {
                return;
            }

            // Both values are stored as typed, untrimmed.
            ExemptionCode = new ExemptionCode(codeTextBox.Text, descriptionTextBox.Text);

            // Setting DialogResult closes the modal dialog; the invalid path returns before this
            // line, so the dialog stays open.
            DialogResult = DialogResult.OK;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EditExCodeForm));
            codeLabel = new OCL_UI.OdlLabel();
            codeTextBox = new OCL_UI.OdlTextBoxSimple();
            descriptionLabel = new OCL_UI.OdlLabel();
            descriptionTextBox = new OCL_UI.OdlTextBoxSimple();
            okButton = new OCL_UI.OdlButton();
            cancelButton = new OCL_UI.OdlButton();
            errorProvider = new ErrorProvider(components);
            ((System.ComponentModel.ISupportInitialize)errorProvider).BeginInit();
            SuspendLayout();
            //
            // codeLabel
            //
            codeLabel.AutoSize = true;
            codeLabel.BackColor = System.Drawing.Color.Transparent;
            codeLabel.ForeColor = System.Drawing.Color.White;
            codeLabel.Location = new System.Drawing.Point(40, 44);
            codeLabel.Name = "codeLabel";
            codeLabel.Size = new System.Drawing.Size(36, 13);
            codeLabel.TabIndex = 0;
            codeLabel.Text = "&Code:";
            //
            // codeTextBox
            //
            codeTextBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            codeTextBox.BackColor = System.Drawing.Color.FromArgb(50, 55, 63);
            codeTextBox.BorderStyle = BorderStyle.FixedSingle;
            codeTextBox.ForeColor = System.Drawing.Color.White;
            codeTextBox.Location = new System.Drawing.Point(82, 41);
            codeTextBox.Name = "codeTextBox";
            codeTextBox.Size = new System.Drawing.Size(304, 21);
            codeTextBox.TabIndex = 1;
            codeTextBox.TextChanged += new EventHandler(codeTextBox_TextChanged);
            //
            // descriptionLabel
            //
            descriptionLabel.AutoSize = true;
            descriptionLabel.BackColor = System.Drawing.Color.Transparent;
            descriptionLabel.ForeColor = System.Drawing.Color.White;
            descriptionLabel.Location = new System.Drawing.Point(12, 71);
            descriptionLabel.Name = "descriptionLabel";
            descriptionLabel.Size = new System.Drawing.Size(64, 13);
            descriptionLabel.TabIndex = 2;
            descriptionLabel.Text = "&Description:";
            //
            // descriptionTextBox
            //
            descriptionTextBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            descriptionTextBox.BackColor = System.Drawing.Color.FromArgb(50, 55, 63);
            descriptionTextBox.BorderStyle = BorderStyle.FixedSingle;
            descriptionTextBox.ForeColor = System.Drawing.Color.White;
            descriptionTextBox.Location = new System.Drawing.Point(82, 68);
            descriptionTextBox.Multiline = true;
            descriptionTextBox.Name = "descriptionTextBox";
            descriptionTextBox.Size = new System.Drawing.Size(304, 20);
            descriptionTextBox.TabIndex = 3;
            descriptionTextBox.TextChanged += new EventHandler(descriptionTextBox_TextChanged);
            //
            // okButton
            //
            okButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            okButton.IsSelected = false;
            okButton.Location = new System.Drawing.Point(238, 107);
            okButton.Name = "okButton";
            okButton.Size = new System.Drawing.Size(75, 23);
            okButton.TabIndex = 4;
            okButton.Text = "OK";
            okButton.OdlButtonGroup = OCL_UI.OdlButtonGroup.Primary;
            okButton.UseVisualStyleBackColor = true;
            okButton.Click += new EventHandler(okButton_Click);
            //
            // cancelButton
            //
            cancelButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            cancelButton.DialogResult = DialogResult.Cancel;
            cancelButton.IsSelected = false;
            cancelButton.Location = new System.Drawing.Point(319, 107);
            cancelButton.Name = "cancelButton";
            cancelButton.Size = new System.Drawing.Size(75, 23);
            cancelButton.TabIndex = 5;
            cancelButton.Text = "Cancel";
            cancelButton.OdlButtonGroup = OCL_UI.OdlButtonGroup.Secondary;
            cancelButton.UseVisualStyleBackColor = true;
            //
            // errorProvider
            //
            errorProvider.ContainerControl = this;
            errorProvider.Icon = (System.Drawing.Icon)resources.GetObject("errorProvider.Icon");
            //
            // EditExCodeForm
            //
            AcceptButton = okButton;
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            CancelButton = cancelButton;
            ClientSize = new System.Drawing.Size(406, 142);
            Controls.Add(cancelButton);
            Controls.Add(okButton);
            Controls.Add(descriptionTextBox);
            Controls.Add(descriptionLabel);
            Controls.Add(codeTextBox);
            Controls.Add(codeLabel);
            Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "EditExCodeForm";
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Code goes here - Exemption Code";
            FormClosed += new FormClosedEventHandler(EditExCodeForm_FormClosed);
            Load += new EventHandler(EditExCodeForm_Load);
            ((System.ComponentModel.ISupportInitialize)errorProvider).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
