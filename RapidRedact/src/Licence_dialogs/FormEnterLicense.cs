/*
 * Builds the licence entry dialog in code. Both the OK button and a chosen file path go into
 * Install, which hands the text to the licensing library as either a key or a file. Errors are
 * shown through the notifier and leave the dialog open. On success, Install tells LicenseHelper
 * that the licence changed and closes the dialog with OK.
 */
using System;
using System.Windows.Forms;
using OCL_Licensing;

namespace RapidRedact.Licence_dialogs
{
	/// <summary>
	/// Takes an offline licence key, or a licence file, and installs it. The dialog ends with OK
	/// only once a licence has been installed.
	/// </summary>
	public class FormEnterLicense : Form
	{
		private readonly Notifier _notifier;
		private readonly TextBox _keyTextBox = new TextBox { Multiline = true, Dock = DockStyle.Fill, ScrollBars = ScrollBars.Vertical };

		public FormEnterLicense(string title, string text, Notifier notifier)
		{
			_notifier = notifier;
			Text = title;
			ClientSize = new System.Drawing.Size(460, 260);
			StartPosition = FormStartPosition.CenterParent;
			MinimizeBox = MaximizeBox = false;

			var okButton = new Button { Text = "OK" };
			var cancelButton = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
			var fileButton = new Button { Text = "I have a license file", AutoSize = true };
			// The key is trimmed, so text made only of whitespace counts as empty in Install.
			okButton.Click += (s, e) => Install(_keyTextBox.Text.Trim());
			fileButton.Click += (s, e) => ChooseLicenceFile();

			var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, AutoSize = true };
			// Right-to-left flow puts Cancel at the far right, then OK, then the file button.
			buttons.Controls.AddRange(new Control[] { cancelButton, okButton, fileButton });
			Controls.Add(_keyTextBox);
			Controls.Add(new Label { Text = text, Dock = DockStyle.Top, Height = 90 });
			Controls.Add(buttons);
			AcceptButton = okButton;
			CancelButton = cancelButton;
			CustomisationHelper.Customise(this);
		}

		private void ChooseLicenceFile()
		{
			using (var dialog = new OpenFileDialog { Title = "Select License File" })
			{
				if (dialog.ShowDialog(this) == DialogResult.OK)
				{
					Install(dialog.FileName);
				}
			}
		}

		private void Install(string keyOrFile)
		{
			if (keyOrFile.Length == 0)
			{
				_notifier.ShowError(Text, "Please enter a license key, or select a license file.");
				return;
			}
			if (!LicenceSource.Install(RapidRedact.ProductName, keyOrFile, out string error))
			{
				_notifier.ShowError(Text, error);
				return;
			}
			LicenseHelper.LicenceChanged();
			// Setting DialogResult on the modal form closes it. Neither error path above reaches
			// this line.
			DialogResult = DialogResult.OK;
		}
	}
}
