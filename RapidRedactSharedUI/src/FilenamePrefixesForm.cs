/*
 * Loads the three custom filename prefix settings into text boxes when the form loads. On OK, each
 * prefix is checked for length and invalid file-name characters, and all three are saved only if
 * every check passes. Otherwise the form stays open with an error icon beside the bad box, and
 * typing in that box clears the icon.
 */
using OCL_UI;
using RapidRedact;
using System;
using System.IO;
using System.Windows.Forms;

namespace RapidRedactSharedUI
{
  public partial class FilenamePrefixesForm : OdlForm
  {
    #region Constructors and Feild Initialisation

    public FilenamePrefixesForm()
    {
      InitializeComponent();
      RapidRedact.CustomisationHelper.Customise(this);
    }

    private void InitialiseFields()
    {
      workingFileTextBox.Text = Settings.CustomWorkingFileNamePrefix;
      redactedOutputTextBox.Text = Settings.CustomRedactedFileNamePrefix;
      auditCopyTextBox.Text = Settings.CustomAuditFileNamePrefix;
    }

    private bool SaveChangesOK()
    {
      // Because || short-circuits, checking stops at the first invalid box, so only that box gets
      // an error, and no setting is written unless all three pass.
      if (!IsValidPrefix(workingFileTextBox) || !IsValidPrefix(redactedOutputTextBox) || !IsValidPrefix(auditCopyTextBox))
        return false;

      Settings.CustomWorkingFileNamePrefix = workingFileTextBox.Text;
      Settings.CustomRedactedFileNamePrefix = redactedOutputTextBox.Text;
      Settings.CustomAuditFileNamePrefix = auditCopyTextBox.Text;

      return true;
    }

    static char[] invalidFileNameChars = Path.GetInvalidFileNameChars();

    // See https://msdn.microsoft.com/en-us/library/system.io.path.getinvalidfilenamechars(v=vs.110).aspx

    bool IsValidPrefix(TextBox textBox)
    {
      string prefix = textBox.Text;

      // Exactly 200 characters passes and 201 fails. An empty prefix passes both checks.
      if (prefix.Length > 200)
      {
        errorProvider.SetError(textBox, String.Format("Over-long prefix, please shorten to {0} characters or less.", 200));
        return false;
      }

      // IndexOfAny gives the first offending position, so for "a/b" the index is 1 and the error
      // names '/'.
      int index = prefix.IndexOfAny(invalidFileNameChars);

      if (index >= 0)
      {
        char badChar = prefix[index];
        errorProvider.SetError(textBox, String.Format("Invalid prefix, cannot use \"{0}\" in a file name.", badChar));
        return false;
      }

      return true;
    }

    #endregion

    #region Form Event Handlers


    private void FilenamePrefixesForm_Load(object sender, EventArgs e)
    {
      InitialiseFields();

      if (Settings.RememberWindowPositions)
        OCL_Persist.StickyWindow.Restore(this);
    }

    private void auditCopyTextBox_TextChanged(object sender, EventArgs e)
    {
      // Clears the error as soon as the box is edited, so a stale icon does not stay until the
      // next OK.
      errorProvider.SetError(auditCopyTextBox, null);
    }

    private void redactedOutputTextBox_TextChanged(object sender, EventArgs e)
    {
      errorProvider.SetError(redactedOutputTextBox, null);
    }

    private void workingFileTextBox_TextChanged(object sender, EventArgs e)
    {
      errorProvider.SetError(workingFileTextBox, null);
    }

    private void okButton_Click(object sender, EventArgs e)
    {
      // The OK button's DialogResult would otherwise close the form, so None keeps it open for
      // correction.
      if (!SaveChangesOK())
        DialogResult = DialogResult.None; // Do not close the form
    }

    private void cancelButton_Click(object sender, EventArgs e)
    {
      Close();
    }

    private void FilenamePrefixesForm_FormClosed(object sender, FormClosedEventArgs e)
    {
      // Runs on every close, including Cancel.
      OCL_Persist.StickyWindow.Store(this);
    }

    #endregion
  }
}
