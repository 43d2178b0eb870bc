namespace RapidRedactSharedUI
{
  partial class FilenamePrefixesForm
  {
    private System.ComponentModel.IContainer components = null;

    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Windows Form Designer generated code

    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FilenamePrefixesForm));
      this.descriptionLabel = new OCL_UI.OdlLabel();
      this.workingFileTextBox = new OCL_UI.OdlTextBoxSimple();
      this.workingFileLabel = new OCL_UI.OdlLabel();
      this.redactedOutputTextBox = new OCL_UI.OdlTextBoxSimple();
      this.auditCopyTextBox = new OCL_UI.OdlTextBoxSimple();
      this.redactedOutputLabel = new OCL_UI.OdlLabel();
      this.auditCopyLabel = new OCL_UI.OdlLabel();
      this.cancelButton = new OCL_UI.OdlButton();
      this.okButton = new OCL_UI.OdlButton();
      this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
      ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
      this.SuspendLayout();
      // 
      // descriptionLabel
      // 
      resources.ApplyResources(this.descriptionLabel, "descriptionLabel");
      this.descriptionLabel.BackColor = System.Drawing.Color.FromArgb(70, 77, 86);
      this.descriptionLabel.ForeColor = System.Drawing.Color.White;
      this.descriptionLabel.Name = "descriptionLabel";
      // 
      // workingFileTextBox
      // 
      resources.ApplyResources(this.workingFileTextBox, "workingFileTextBox");
      this.workingFileTextBox.BackColor = System.Drawing.Color.FromArgb(50, 55, 63);
      this.workingFileTextBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this.workingFileTextBox.ForeColor = System.Drawing.Color.White;
      this.workingFileTextBox.Name = "workingFileTextBox";
      this.workingFileTextBox.TextChanged += new System.EventHandler(this.workingFileTextBox_TextChanged);
      // 
      // workingFileLabel
      // 
      resources.ApplyResources(this.workingFileLabel, "workingFileLabel");
      this.workingFileLabel.BackColor = System.Drawing.Color.FromArgb(70, 77, 86);
      this.workingFileLabel.ForeColor = System.Drawing.Color.White;
      this.workingFileLabel.Name = "workingFileLabel";
      // 
      // redactedOutputTextBox
      // 
      resources.ApplyResources(this.redactedOutputTextBox, "redactedOutputTextBox");
      this.redactedOutputTextBox.BackColor = System.Drawing.Color.FromArgb(50, 55, 63);
      this.redactedOutputTextBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this.redactedOutputTextBox.ForeColor = System.Drawing.Color.White;
      this.redactedOutputTextBox.Name = "redactedOutputTextBox";
      this.redactedOutputTextBox.TextChanged += new System.EventHandler(this.redactedOutputTextBox_TextChanged);
      // 
      // auditCopyTextBox
      // 
      resources.ApplyResources(this.auditCopyTextBox, "auditCopyTextBox");
      this.auditCopyTextBox.BackColor = System.Drawing.Color.FromArgb(50, 55, 63);
      this.auditCopyTextBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this.auditCopyTextBox.ForeColor = System.Drawing.Color.White;
      this.auditCopyTextBox.Name = "auditCopyTextBox";
      this.auditCopyTextBox.TextChanged += new System.EventHandler(this.auditCopyTextBox_TextChanged);
      // 
      // redactedOutputLabel
      // 
      resources.ApplyResources(this.redactedOutputLabel, "redactedOutputLabel");
      this.redactedOutputLabel.BackColor = System.Drawing.Color.FromArgb(70, 77, 86);
      this.redactedOutputLabel.ForeColor = System.Drawing.Color.White;
      this.redactedOutputLabel.Name = "redactedOutputLabel";
      // 
      // auditCopyLabel
      // 
      resources.ApplyResources(this.auditCopyLabel, "auditCopyLabel");
      this.auditCopyLabel.BackColor = System.Drawing.Color.FromArgb(70, 77, 86);
      this.auditCopyLabel.ForeColor = System.Drawing.Color.White;
      this.auditCopyLabel.Name = "auditCopyLabel";
      // 
      // cancelButton
      // 
      resources.ApplyResources(this.cancelButton, "cancelButton");
      this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.cancelButton.IsSelected = false;
      this.cancelButton.Name = "cancelButton";
      this.cancelButton.OdlButtonGroup = OCL_UI.OdlButtonGroup.Secondary;
      this.cancelButton.UseVisualStyleBackColor = true;
      this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
      // 
      // okButton
      // 
      resources.ApplyResources(this.okButton, "okButton");
      this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
      this.okButton.IsSelected = false;
      this.okButton.Name = "okButton";
      this.okButton.OdlButtonGroup = OCL_UI.OdlButtonGroup.Primary;
      this.okButton.UseVisualStyleBackColor = true;
      this.okButton.Click += new System.EventHandler(this.okButton_Click);
      // 
      // errorProvider
      // 
      this.errorProvider.ContainerControl = this;
      resources.ApplyResources(this.errorProvider, "errorProvider");
      // 
      // FilenamePrefixesForm
      // 
      this.AcceptButton = this.okButton;
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.CancelButton = this.cancelButton;
      this.Controls.Add(this.auditCopyLabel);
      this.Controls.Add(this.okButton);
      this.Controls.Add(this.redactedOutputLabel);
      this.Controls.Add(this.cancelButton);
      this.Controls.Add(this.workingFileLabel);
      this.Controls.Add(this.auditCopyTextBox);
      this.Controls.Add(this.descriptionLabel);
      this.Controls.Add(this.redactedOutputTextBox);
      this.Controls.Add(this.workingFileTextBox);
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "FilenamePrefixesForm";
      this.ShowIcon = false;
      this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.FilenamePrefixesForm_FormClosed);
      this.Load += new System.EventHandler(this.FilenamePrefixesForm_Load);
      ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
      this.ResumeLayout(false);
      this.PerformLayout();
    }

    #endregion

    private OCL_UI.OdlLabel descriptionLabel;
    private OCL_UI.OdlLabel auditCopyLabel;
    private OCL_UI.OdlLabel redactedOutputLabel;
    private OCL_UI.OdlLabel workingFileLabel;
    private OCL_UI.OdlTextBoxSimple auditCopyTextBox;
    private OCL_UI.OdlTextBoxSimple redactedOutputTextBox;
    private OCL_UI.OdlTextBoxSimple workingFileTextBox;
    private OCL_UI.OdlButton cancelButton;
    private OCL_UI.OdlButton okButton;
    private System.Windows.Forms.ErrorProvider errorProvider;
  }
}
