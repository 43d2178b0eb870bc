using OCL_Trapeze;
using OCL_UI;
using RapidRedactSharedUI;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Security.Principal;
using System.Windows.Forms;

namespace RapidRedact
{
  public class AboutForm : OdlForm
  {
    // fields
    private Trapeze _trapeze;

    /// <summary>
    /// The trapeze is stored only for versionsButton_Click, which passes it to VersionInfoForm.
    /// </summary>
    public AboutForm(Trapeze trapeze)
    {
      InitializeComponent();
      _trapeze = trapeze;
      // Runs after InitializeComponent, so every designer control already exists when
      // customisation is applied.
      CustomisationHelper.Customise(this);
    }

    private void AboutForm_Load(object sender, EventArgs e)
    {
      // version
      versionLabel.Text = RapidRedact.Version;
      copyrightLabel.Text = $"{RapidRedact.Copyright}, {RapidRedact.CompanyName}";
      licenceCustomerLabel.Text = WindowsIdentity.GetCurrent().Name;
      webContactTextBox.Text = RapidRedact.ContactUrl;
      emailContactTextBox.Text = RapidRedact.ContactEmail;
      supportContactTextBox.Text = RapidRedact.SupportUrl;
      // Load runs after InitializeComponent, so these theme colours replace the fixed dark
      // background and white text set by the designer.
      webContactTextBox.BackColor = Theme.Current.Layer1BGC;
      emailContactTextBox.BackColor = Theme.Current.Layer1BGC;
      supportContactTextBox.BackColor = Theme.Current.Layer1BGC;
      webContactTextBox.ForeColor = Theme.Current.LinkTC;
      emailContactTextBox.ForeColor = Theme.Current.LinkTC;
      supportContactTextBox.ForeColor = Theme.Current.LinkTC;
    }

    private void webContactTextBox_Click(object sender, EventArgs e)
    {
      closeButton.Focus();
      Processes.ProcessLauncher.Browse(webContactTextBox.Text, this);
    }

    private void emailContactTextBox_Click(object sender, EventArgs e)
    {
      closeButton.Focus();
      Processes.ProcessLauncher.SendMail(emailContactTextBox.Text, this, this);
    }

    private void supportContactTextBox_Click(object sender, EventArgs e)
    {
      closeButton.Focus();
      Processes.ProcessLauncher.Browse(supportContactTextBox.Text, this);
    }

    private void versionsButton_Click(object sender, EventArgs e)
    {
      // The using block disposes the dialog once ShowDialog returns, because a form shown modally
      // is only hidden, not disposed, when it closes.
      using (var f = new VersionInfoForm(_trapeze))
      {
        f.ShowDialog(this);
      }
    }

    private void closeButton_Click(object sender, EventArgs e)
    {
      Close();
    }

    #region "Component Designer generated code"

    // IContainer
    private IContainer components;

    /// <summary>
    /// The designer container is released only on an explicit dispose, not during finalization.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        if (components != null)
          components.Dispose();
      }

      base.Dispose(disposing);
    }

    // WinForms Designer
    private void InitializeComponent()
    {
      ComponentResourceManager resources = new ComponentResourceManager(typeof(AboutForm));
      versionLabel = new OdlLabel();
      copyrightLabel = new OdlLabel();
      label2 = new OdlLabel();
      closeButton = new OdlButton();
      groupBox1 = new OdlGroupBox();
      emailContactTextBox = new OdlTextBoxSimple();
      supportContactTextBox = new OdlTextBoxSimple();
      webContactTextBox = new OdlTextBoxSimple();
      label5 = new OdlLabel();
      label4 = new OdlLabel();
      label3 = new OdlLabel();
      sidebarPictureBox = new PictureBox();
      licenceCustomerLabel = new OdlLabel();
      versionsButton = new OdlButton();
      pdfTronAckLabel = new OdlLabel();
      groupBox1.SuspendLayout();
      ((ISupportInitialize)sidebarPictureBox).BeginInit();
      this.SuspendLayout();
      // 
      // versionLabel
      // 
      resources.ApplyResources(versionLabel, "versionLabel");
      versionLabel.BackColor = Color.Transparent;
      versionLabel.ForeColor = Color.White;
      versionLabel.Name = "versionLabel";
      // 
      // copyrightLabel
      // 
      resources.ApplyResources(copyrightLabel, "copyrightLabel");
      copyrightLabel.BackColor = Color.Transparent;
      copyrightLabel.ForeColor = Color.White;
      copyrightLabel.Name = "copyrightLabel";
      // 
      // label2
      // 
      resources.ApplyResources(label2, "label2");
      label2.BackColor = Color.Transparent;
      label2.ForeColor = Color.White;
      label2.Name = "label2";
      // 
      // closeButton
      // 
      resources.ApplyResources(closeButton, "closeButton");
      closeButton.DialogResult = DialogResult.Cancel;
      closeButton.IsSelected = false;
      closeButton.Name = "closeButton";
      closeButton.OdlButtonGroup = OdlButtonGroup.NotApplicable;
      closeButton.UseVisualStyleBackColor = true;
      closeButton.Click += new EventHandler(closeButton_Click);
      // 
      // groupBox1
      // 
      resources.ApplyResources(groupBox1, "groupBox1");
      groupBox1.BackColor = Color.Transparent;
      groupBox1.Controls.Add(emailContactTextBox);
      groupBox1.Controls.Add(supportContactTextBox);
      groupBox1.Controls.Add(webContactTextBox);
      groupBox1.Controls.Add(label5);
      groupBox1.Controls.Add(label4);
      groupBox1.Controls.Add(label3);
      groupBox1.ForeColor = Color.White;
      groupBox1.Name = "groupBox1";
      groupBox1.TabStop = false;
      // 
      // emailContactTextBox
      // 
      emailContactTextBox.BackColor = Color.FromArgb(50, 55, 63);
      emailContactTextBox.BorderStyle = BorderStyle.None;
      emailContactTextBox.Cursor = Cursors.Hand;
      resources.ApplyResources(emailContactTextBox, "emailContactTextBox");
      emailContactTextBox.ForeColor = Color.White;
      emailContactTextBox.Name = "emailContactTextBox";
      emailContactTextBox.ReadOnly = true;
      emailContactTextBox.TabStop = false;
      emailContactTextBox.Click += new EventHandler(emailContactTextBox_Click);
      // 
      // supportContactTextBox
      // 
      supportContactTextBox.BackColor = Color.FromArgb(50, 55, 63);
      supportContactTextBox.BorderStyle = BorderStyle.None;
      supportContactTextBox.Cursor = Cursors.Hand;
      resources.ApplyResources(supportContactTextBox, "supportContactTextBox");
      supportContactTextBox.ForeColor = Color.White;
      supportContactTextBox.Name = "supportContactTextBox";
      supportContactTextBox.ReadOnly = true;
      supportContactTextBox.TabStop = false;
      supportContactTextBox.Click += new EventHandler(supportContactTextBox_Click);
      // 
      // webContactTextBox
      // 
      webContactTextBox.BackColor = Color.FromArgb(50, 55, 63);
      webContactTextBox.BorderStyle = BorderStyle.None;
      webContactTextBox.Cursor = Cursors.Hand;
      resources.ApplyResources(webContactTextBox, "webContactTextBox");
      webContactTextBox.ForeColor = Color.White;
      webContactTextBox.Name = "webContactTextBox";
      webContactTextBox.ReadOnly = true;
      webContactTextBox.TabStop = false;
      webContactTextBox.Click += new EventHandler(webContactTextBox_Click);
      // 
      // label5
      // 
      resources.ApplyResources(label5, "label5");
      label5.BackColor = Color.Transparent;
      label5.ForeColor = Color.White;
      label5.Name = "label5";
      // 
      // label4
      // 
      resources.ApplyResources(label4, "label4");
      label4.BackColor = Color.Transparent;
      label4.ForeColor = Color.White;
      label4.Name = "label4";
      // 
      // label3
      // 
      resources.ApplyResources(label3, "label3");
      label3.BackColor = Color.Transparent;
      label3.ForeColor = Color.White;
      label3.Name = "label3";
      // 
      // sidebarPictureBox
      // 
      sidebarPictureBox.Image = SharedResources.objective_redact_sidebar;
      resources.ApplyResources(sidebarPictureBox, "sidebarPictureBox");
      sidebarPictureBox.Name = "sidebarPictureBox";
      sidebarPictureBox.TabStop = false;
      // 
      // licenceCustomerLabel
      // 
      resources.ApplyResources(licenceCustomerLabel, "licenceCustomerLabel");
      licenceCustomerLabel.BackColor = Color.Transparent;
      licenceCustomerLabel.ForeColor = Color.White;
      licenceCustomerLabel.Name = "licenceCustomerLabel";
      // 
      // versionsButton
      // 
      resources.ApplyResources(versionsButton, "versionsButton");
      versionsButton.IsSelected = false;
      versionsButton.Name = "versionsButton";
      versionsButton.OdlButtonGroup = OdlButtonGroup.One;
      versionsButton.UseVisualStyleBackColor = true;
      versionsButton.Click += new EventHandler(versionsButton_Click);
      // 
      // pdfTronAckLabel
      // 
      pdfTronAckLabel.BackColor = Color.Transparent;
      resources.ApplyResources(pdfTronAckLabel, "pdfTronAckLabel");
      pdfTronAckLabel.ForeColor = Color.White;
      pdfTronAckLabel.Name = "pdfTronAckLabel";
      // 
      // AboutForm
      // 
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = AutoScaleMode.Font;
      this.CancelButton = closeButton;
      this.Controls.Add(pdfTronAckLabel);
      this.Controls.Add(versionsButton);
      this.Controls.Add(licenceCustomerLabel);
      this.Controls.Add(groupBox1);
      this.Controls.Add(closeButton);
      this.Controls.Add(label2);
      this.Controls.Add(copyrightLabel);
      this.Controls.Add(versionLabel);
      this.Controls.Add(sidebarPictureBox);
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "AboutForm";
      this.ShowIcon = false;
      this.ShowInTaskbar = false;
      this.Load += new EventHandler(AboutForm_Load);
      groupBox1.ResumeLayout(false);
      groupBox1.PerformLayout();
      ((ISupportInitialize)sidebarPictureBox).EndInit();
      this.ResumeLayout(false);
      this.PerformLayout();
    }

    private OdlLabel versionLabel;
    private OdlLabel copyrightLabel;
    private OdlLabel label2;
    private OdlButton closeButton;
    private OdlGroupBox groupBox1;
    private OdlLabel label5;
    private OdlLabel label4;
    private OdlLabel label3;
    private PictureBox sidebarPictureBox;
    private OdlLabel licenceCustomerLabel;
    private OdlTextBoxSimple webContactTextBox;
    private OdlTextBoxSimple emailContactTextBox;
    private OdlTextBoxSimple supportContactTextBox;
    private OdlButton versionsButton;
    private OdlLabel pdfTronAckLabel;

    #endregion
  }
}
