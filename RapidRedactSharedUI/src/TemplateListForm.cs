using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using OCL_Logging;
using OCL_Trapeze;
using OCL_UI;
using RapidRedact;

namespace RapidRedactSharedUI
{
	/// <summary>
	/// Lists the redaction templates kept in the template folder, deletes them and, when opened for
	/// choosing, returns the one selected.
	/// </summary>
	public class TemplateListForm : OdlForm
	{
		private readonly List<Template> _templates;
		private readonly string _folderPath;
		private readonly ListBox _templateListBox;
		private readonly OdlButton _deleteButton;

		/// <summary>
		/// The list is shared with the caller, so a deleted template leaves the caller's list too.
		/// The engine and document manager are for editing a template's regions on a document,
		/// which this dialog does not offer.
		/// </summary>
		public TemplateListForm(List<Template> templates, Trapeze trapeze, DocumentManagerInvocation docManager, string folderPath, bool canSelect)
		{
			_templates = templates;
			_folderPath = folderPath;

			_templateListBox = new ListBox { Location = new System.Drawing.Point(12, 12), Size = new System.Drawing.Size(260, 212), IntegralHeight = false };
			_templateListBox.Items.AddRange(_templates.ToArray());
			_templateListBox.SelectedIndexChanged += (s, e) => _deleteButton.Enabled = _templateListBox.SelectedItem != null;
			_deleteButton = new OdlButton { Text = "&Delete", Location = new System.Drawing.Point(282, 12), Size = new System.Drawing.Size(75, 23), Enabled = false };
			_deleteButton.Click += DeleteButton_Click;
			var okButton = new OdlButton { Text = canSelect ? "OK" : "Close", Location = new System.Drawing.Point(282, 201), Size = new System.Drawing.Size(75, 23), DialogResult = DialogResult.OK, OdlButtonGroup = OdlButtonGroup.Primary };
			var cancelButton = new OdlButton { Text = "Cancel", Location = new System.Drawing.Point(282, 172), Size = new System.Drawing.Size(75, 23), DialogResult = DialogResult.Cancel, Visible = canSelect };
			Controls.AddRange(new Control[] { _templateListBox, _deleteButton, cancelButton, okButton });
			AcceptButton = okButton;
			CancelButton = canSelect ? cancelButton : okButton;
			ClientSize = new System.Drawing.Size(369, 236);
			MaximizeBox = false;
			MinimizeBox = false;
			ShowIcon = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			Text = "Redaction Templates";
			if (canSelect)
				okButton.Click += (s, e) => _selected = _templateListBox.SelectedItem as Template;
			CustomisationHelper.Customise(this);
		}

		private Template _selected;

		/// <summary>
		/// Kept when the dialog is cancelled or opened only to manage the templates.
		/// </summary>
		public Template Selected
		{
			get => _selected;
			set => _templateListBox.SelectedItem = _selected = value;
		}

		private void DeleteButton_Click(object sender, EventArgs e)
		{
			var template = (Template)_templateListBox.SelectedItem;
			if (OdlMessageBox.Show(this, $"Delete the template \"{template.Name}\"?", "Delete Template", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
				return;

			try
			{
				foreach (var path in Directory.GetFiles(_folderPath, "*.xml"))
				{
					if (TemplateHelper.GetTemplate(File.ReadAllText(path))?.Id == template.Id)
						File.Delete(path);
				}
			}
			catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException)
			{
				Log.Error(ex, "Failed to delete template");
				OdlMessageBox.Show(this, $"Failed to delete the template: {ex.Message}", "Delete Template");
				return;
			}

			_templates.Remove(template);
			_templateListBox.Items.Remove(template);
		}
	}
}
