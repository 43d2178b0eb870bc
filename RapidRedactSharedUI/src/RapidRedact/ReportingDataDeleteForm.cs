/*
 * Asks the user whether to keep or discard reporting data files, showing a warning icon and no
 * control box. Keeping sets Settings.SaveReportingData to true. Discarding sets it to false and
 * deletes the *.xml files in Settings.ReportDataFolderPath. Both buttons log the choice and then
 * close the form.
 */
using OCL_Logging;
using OCL_Persist;
using OCL_UI;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace RapidRedact
{
  public class ReportingDataDeleteForm : OdlForm
  {
    public ReportingDataDeleteForm()
    {
      InitializeComponent();
      CustomisationHelper.Customise(this);
    }

    /// <summary>
    /// A false result from DeleteFiles is only logged as a warning, so deleteButton_Click still
    /// closes the form.
    /// </summary>
    private void DeleteReportDataFiles()
    {
      Log.Info("Reporting data: Deleting report data files");
      string pathToCheck = Settings.ReportDataFolderPath;
      if (false == FileHelper.DeleteFiles(pathToCheck, "*.xml", false))
      {
        Log.Warning("Reporting data: Report data files not deleted.");
      }
      else
      {
        Log.Info("Reporting data: Report data files deleted successfully.");
      }
    }

    private void ReportingDataDeleteForm_Load(object sender, EventArgs e)
    {
      // The icon comes from SystemIcons when the form loads, not from the form's resources.
      SetPictureBoxIcon(warningPictureBox, SystemIcons.Warning);
    }

    private void saveButton_Click(object sender, EventArgs e)
    {
      Log.Info("Reporting data: User confirmed retaining report data files.");
      Settings.SaveReportingData = true;
      Close();
    }

    private void deleteButton_Click(object sender, EventArgs e)
    {
      Log.Info("Reporting data: User elected to discard report data files.");
      // The setting is cleared before deleting, so it stays false even if the files cannot be
      // removed.
      Settings.SaveReportingData = false;
      DeleteReportDataFiles();
      Close();
    }

    #region "Component Designer generated code"

    private IContainer components;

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
      ComponentResourceManager resources = new ComponentResourceManager(typeof(ReportingDataDeleteForm));
      instructionsLabel = new OdlLabel();
      saveButton = new OdlButton();
      deleteButton = new OdlButton();
      warningPictureBox = new PictureBox();
      ((ISupportInitialize)warningPictureBox).BeginInit();
      SuspendLayout();
      // 
      // instructionsLabel
      // 
      resources.ApplyResources(instructionsLabel, "instructionsLabel");
      instructionsLabel.BackColor = Color.Transparent;
      instructionsLabel.ForeColor = Color.White;
      instructionsLabel.Name = "instructionsLabel";
      // 
      // saveButton
      // 
      resources.ApplyResources(saveButton, "saveButton");
      saveButton.IsSelected = false;
      saveButton.Name = "saveButton";
      saveButton.OdlButtonGroup = OdlButtonGroup.NotApplicable;
      saveButton.UseVisualStyleBackColor = true;
      saveButton.Click += saveButton_Click;
      // 
      // deleteButton
      // 
      resources.ApplyResources(deleteButton, "deleteButton");
      deleteButton.IsSelected = false;
      deleteButton.Name = "deleteButton";
      deleteButton.OdlButtonGroup = OdlButtonGroup.NotApplicable;
      deleteButton.UseVisualStyleBackColor = true;
      deleteButton.Click += deleteButton_Click;
      // 
      // warningPictureBox
      // 
      warningPictureBox.BackColor = Color.Transparent;
      resources.ApplyResources(warningPictureBox, "warningPictureBox");
      warningPictureBox.Name = "warningPictureBox";
      warningPictureBox.TabStop = false;
      // 
      // ReportingDataDeleteForm
      // 
      resources.ApplyResources(this, "$this");
      AutoScaleMode = AutoScaleMode.Font;
      ControlBox = false;
      Controls.Add(warningPictureBox);
      Controls.Add(deleteButton);
      Controls.Add(saveButton);
      Controls.Add(instructionsLabel);
      MaximizeBox = false;
      MinimizeBox = false;
      Name = "ReportingDataDeleteForm";
      Sizable = false;
      Load += new EventHandler(ReportingDataDeleteForm_Load);
      ((ISupportInitialize)warningPictureBox).EndInit();
      ResumeLayout(false);
      PerformLayout();
    }

    private OdlLabel instructionsLabel;
    private OdlButton saveButton;
    private OdlButton deleteButton;
    private PictureBox warningPictureBox;

    #endregion
  }
}
