/*
 * Lets the user build the list of search targets and pick a template for automatic redaction, then
 * saves both as sticky defaults when OK is pressed. The constructor only stores the incoming list
 * and template. The Load handler applies licensing, fills the list view and the template combo,
 * and sets the button states. From then on the list view items are the working copy: each item's
 * Tag holds its SearchTarget, and the SearchTargets property rebuilds a list from them. Template
 * follows the combo selection through its SelectedIndexChanged handler, and EditTemplates also
 * sets it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Security;
using System.Text;
using System.Windows.Forms;
using OCL_Logging;
using OCL_Persist;
using OCL_Trapeze;
using OCL_UI;
using RapidRedact;
using RapidRedact.SearchTargets;

namespace RapidRedactSharedUI
{
	public partial class AutomaticRedactionsForm : OdlForm
	{
		/// <summary>
		/// The list the form was opened with. Load reads it once to fill the list view, and later
		/// edits change the list view items, not this list.
		/// </summary>
		private readonly List<SearchTarget> _searchTargets;
		/// <summary>
		/// Loaded once when the form is constructed. RefreshTemplateCombo rebuilds the combo from
		/// it, and the template manager dialog receives it.
		/// </summary>
		private readonly List<Template> _templates = TemplateHelper.GetAll();
		private readonly TrapezePlugin _trapezePlugin;
		private readonly Trapeze _trapeze;
		private readonly DocumentManagerInvocation _docManager;
		private readonly Notifier _notifier;
		/// <summary>
		/// Flips on each ColumnWidthChanged event. When it is false the handler sets it and resizes
		/// the last column; when it is true the handler clears it and returns, so every second
		/// event is skipped.
		/// </summary>
		private bool updatingLastColumnWidth;
		/// <summary>
		/// Stays -2 until RefreshTemplateCombo adds the no-template entry. After Items.Clear that
		/// Add returns 0.
		/// </summary>
		private int _noTemplateIndex = -2;

		/// <summary>
		/// Static, so every instance of this form in the process shares the last path used by the
		/// open and save dialogs.
		/// </summary>
		private static readonly StickyPath SearchTargetFilePath = new StickyPath("Saved search targets", Environment.SpecialFolder.Personal);

		/// <summary>
		/// Opens the form with the targets and template that a previous OK stored as sticky values.
		/// </summary>
		public AutomaticRedactionsForm(TrapezePlugin trapezePlugin, Notifier notifier, Trapeze trapeze, DocumentManagerInvocation docManager)
			: this(trapezePlugin, notifier, trapeze, docManager, SearchTargetsHelper.GetStickySearchTargets(), SearchTargetsHelper.GetStickyTemplate())
		{
		}

		/// <summary>
		/// InitializeComponent runs first so the controls exist when CustomisationHelper is
		/// applied. The list view is filled later, in the Load handler.
		/// </summary>
		public AutomaticRedactionsForm(TrapezePlugin trapezePlugin, Notifier notifier, Trapeze trapeze, DocumentManagerInvocation docManager, List<SearchTarget> searchTargets, Template template)
		{
			InitializeComponent();
			_trapezePlugin = trapezePlugin;
			_notifier = notifier;
			_trapeze = trapeze;
			_docManager = docManager;
			_searchTargets = searchTargets;
			Template = template;
			CustomisationHelper.Customise(this);
		}

		/// <summary>
		/// Rebuilt on every get from the list view items, in display order, so callers receive a
		/// new list each time.
		/// </summary>
		public List<SearchTarget> SearchTargets
		{
			get { return GetSearchTargetList(); }
		}

		/// <summary>
		/// Null means no template is selected.
		/// </summary>
		public Template Template { get; private set; }

		/// <summary>
		/// Writing targets to a file needs both the SearchTargets and SaveSearchTargets features.
		/// The show-window check box stays usable if either feature is licensed.
		/// </summary>
		private void ApplyLicence()
		{
			searchTargetsGroupBox.Enabled = Feature.SearchTargets.Licensed;
			addSearchTargetButton.Enabled = Feature.SearchTargets.Licensed;
			changeSearchTargetButton.Enabled = Feature.SearchTargets.Licensed;
			removeSearchTargetButton.Enabled = Feature.SearchTargets.Licensed;
			removeAllSearchTargetsButton.Enabled = Feature.SearchTargets.Licensed;
			readSearchTargetsButton.Enabled = Feature.SearchTargets.Licensed;
			writeSearchTargetsButton.Enabled = Feature.SearchTargets.Licensed && Feature.SaveSearchTargets.Licensed;
			searchTargetsGroupBox.Text = Feature.SearchTargets.Licensed ? "Redaction Targets" : "Redaction targets not licensed";

			templateGroupBox.Enabled = Feature.Templates.Licensed;
			templateComboBox.Enabled = Feature.Templates.Licensed;
			manageTemplatesButton.Enabled = Feature.Templates.Licensed;
			templateGroupBox.Text = Feature.Templates.Licensed ? "Template" : "Templates not licensed";

			showWindowCheckBox.Enabled = Feature.SearchTargets.Licensed || Feature.Templates.Licensed;
		}

		/// <summary>
		/// Skipped when SearchTargets is unlicensed so the buttons ApplyLicence disabled stay
		/// disabled. Example: with two rows selected, Change is disabled and Remove is enabled.
		/// </summary>
		private void UpdateDisplay()
		{
			if (Feature.SearchTargets.Licensed)
			{
				changeSearchTargetButton.Enabled = searchTargetListView.SelectedItems.Count == 1;
				removeSearchTargetButton.Enabled = searchTargetListView.SelectedItems.Count >= 1;
				removeAllSearchTargetsButton.Enabled = searchTargetListView.Items.Count >= 1;
			}
		}

		/// <summary>
		/// The no-template placeholder is always the first entry, followed by each loaded template,
		/// before the selection is restored.
		/// </summary>
		private void RefreshTemplateCombo(Template selected)
		{
			templateComboBox.Items.Clear();
			_noTemplateIndex = templateComboBox.Items.Add(SearchTargetsHelper.NoTemplateName);
			foreach (Template template in _templates)
				templateComboBox.Items.Add(template);

			Select(selected);
		}

		/// <summary>
		/// The placeholder is selected first, so a null template leaves it selected. A match by Id
		/// is tried before a match by name. If neither matches, the template is appended to the
		/// combo so it can still be shown and selected. Because selected is a parameter, it keeps
		/// its value even if the combo's selection event changes Template meanwhile.
		/// </summary>
		private void Select(Template selected)
		{
			templateComboBox.SelectedIndex = _noTemplateIndex;
			if (selected == null)
				return;

			if (SelectOnIdOk(selected)) return;
			if (SelectOnNameOk(selected)) return;

			templateComboBox.Items.Add(selected);
			templateComboBox.SelectedItem = selected;
		}

		/// <summary>
		/// The placeholder string fails the type pattern and is skipped. The first template whose
		/// Id matches wins.
		/// </summary>
		private bool SelectOnIdOk(Template selected)
		{
			foreach (var item in templateComboBox.Items)
			{
				if (item is Template template && template.Id == selected.Id)
				{
					templateComboBox.SelectedItem = item;
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Covers templates whose Id differs but whose Name is equal. The first match wins.
		/// </summary>
		private bool SelectOnNameOk(Template selected)
		{
			foreach (var item in templateComboBox.Items)
			{
				if (item is Template template && template.Name == selected.Name)
				{
					templateComboBox.SelectedItem = item;
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Duplicates are found by regular expression, not by name, so two targets with different
		/// names but the same expression count as one. The duplicate is discarded, the existing row
		/// is selected, and the user is told.
		/// </summary>
		private void AddSearchTarget()
		{
			SearchTargetForm form = new SearchTargetForm(_trapezePlugin);
			if (form.ShowDialog(this) != DialogResult.OK)
				return;

			SearchTarget searchTarget = form.SearchTarget;
			var existingListItem = ExistingListItem(searchTarget);
			if (existingListItem != null)
			{
				SelectTarget(existingListItem);
				string message = string.Format("Redaction target {0} is already in the list.", searchTarget.Name);
				_notifier.ShowMessage("Duplicate Redaction Target", message);
				searchTargetListView.Focus();
			}
			else
			{
				ListViewItem listViewItem = MakeNewListItem(searchTarget);
				searchTargetListView.Items.Add(listViewItem);
			}
		}

		/// <summary>
		/// Leaves exactly one row selected.
		/// </summary>
		private void SelectTarget(ListViewItem targetItem)
		{
			foreach (ListViewItem item in searchTargetListView.Items)
				item.Selected = item == targetItem;
		}

		/// <summary>
		/// Casts Tag directly, so every row must carry a SearchTarget, as MakeNewListItem ensures.
		/// The string comparison is ordinal and case-sensitive.
		/// </summary>
		private ListViewItem ExistingListItem(SearchTarget searchTarget)
		{
			foreach (ListViewItem item in searchTargetListView.Items)
			{
				var target = (SearchTarget)item.Tag;
				if (target.RegularExpression == searchTarget.RegularExpression)
					return item;
			}
			return null;
		}

		/// <summary>
		/// Double-click also comes here, so with several rows selected it only logs a warning.
		/// </summary>
		private void EditSearchTarget()
		{
			int selectedCount = searchTargetListView.SelectedItems.Count;
			if (selectedCount == 1)
				EditSearchTarget(searchTargetListView.SelectedItems[0], searchTargetListView.SelectedIndices[0]);
			else
				Log.Warning(string.Format("Attempted to edit search terms with {0} selected.", selectedCount));
		}

		/// <summary>
		/// Swaps in a freshly built row at the same index, so the list order is kept.
		/// </summary>
		private void EditSearchTarget(ListViewItem item, int index)
		{
			SearchTarget searchTarget = item.Tag as SearchTarget;
			SearchTargetForm form = new SearchTargetForm(_trapezePlugin, searchTarget);
			if (form.ShowDialog(this) == DialogResult.OK)
			{
				searchTarget = form.SearchTarget;
				searchTargetListView.Items[index] = MakeNewListItem(searchTarget);
			}
		}

		/// <summary>
		/// One row gets a prompt that names it; several rows get a prompt that gives their count.
		/// </summary>
		private void DeleteSelectedSearchTargets()
		{
			switch (searchTargetListView.SelectedItems.Count)
			{
				case 0:
					Log.Warning("Attempted to delete search terms with none selected.");
					break;
				case 1:
					DeleteSearchTarget(searchTargetListView.SelectedItems[0]);
					break;
				default:
					DeleteSearchTargets(searchTargetListView.SelectedItems);
					break;
			}
		}

		/// <summary>
		/// Uses the same one-versus-many prompt split as deleting the selection, applied to every
		/// row.
		/// </summary>
		private void DeleteAllSearchTargets()
		{
			switch (searchTargetListView.Items.Count)
			{
				case 0:
					Log.Warning("Attempted to delete all search terms with empty list.");
					break;
				case 1:
					DeleteSearchTarget(searchTargetListView.Items[0]);
					break;
				default:
					DeleteSearchTargets(searchTargetListView.Items);
					break;
			}
		}

		private void DeleteSearchTarget(ListViewItem item)
		{
			string message = string.Format("Delete redaction target  {0}?", item.Text);
			if (!DeletionConfirmed(message))
			{
				Log.Verbose(string.Format("Cancelled deletion of redaction targetText \"{0}\"", item.Text));
				return;
			}
			searchTargetListView.Items.Remove(item);
			Log.Info(string.Format("Removed redaction targetText \"{0}\"", item.Text));
		}

		/// <summary>
		/// Copies the rows into an ArrayList first because the collection passed in may be the live
		/// Items or SelectedItems collection, which shrinks as rows are removed.
		/// </summary>
		private void DeleteSearchTargets(ICollection listViewItems)
		{
			string message = string.Format("Delete {0} redaction targets?", listViewItems.Count);
			if (!DeletionConfirmed(message))
			{
				Log.Verbose(string.Format("Cancelled deletion of {0} redaction targets.", listViewItems.Count));
				return;
			}
			foreach (ListViewItem item in new ArrayList(listViewItems))
			{
				searchTargetListView.Items.Remove(item);
				Log.Info(string.Format("Removed redaction targetText \"{0}\"", item.Text));
			}
		}

		/// <summary>
		/// Button2 (No) is the default, so pressing Enter declines the deletion.
		/// </summary>
		private bool DeletionConfirmed(string message)
		{
			DialogResult result = _notifier.AskYesNo("Confirm Delete", message, MessageBoxDefaultButton.Button2);
			return result == DialogResult.Yes;
		}

		/// <summary>
		/// The chosen path is remembered before reading, so even a failed read updates the sticky
		/// location. Only access-denied and I/O errors are caught here, and the messages show only
		/// the file name.
		/// </summary>
		private void ReadSearchTargets()
		{
			openFileDialog.InitialDirectory = SearchTargetFilePath.Value;
			if (openFileDialog.ShowDialog(this) != DialogResult.OK)
				return;

			string filePath = openFileDialog.FileName;
			SearchTargetFilePath.Value = filePath;
			try
			{
				ReadSearchTargets(filePath);
			}
			catch (UnauthorizedAccessException)
			{
				string message = string.Format("Failed to read redaction targets: access was denied to \"{0}\"", Path.GetFileName(filePath));
				_notifier.ShowWarning("Redaction Targets", message);
			}
			catch (IOException)
			{
				string baseFilePath = Path.GetFileName(filePath);
				string message = string.Format("Failed to read redaction targets: is \"{0}\" open in another program?", baseFilePath);
				_notifier.ShowWarning("Redaction Targets", message);
			}
		}

		/// <summary>
		/// The extension is lower-cased before matching, so "Targets.CSV" is read as CSV. Any other
		/// extension only produces a warning.
		/// </summary>
		private void ReadSearchTargets(string filePath)
		{
			string extension = Path.GetExtension(filePath);
			switch (extension.ToLower())
			{
				case ".xml":
					ReadXmlSearchTargets(filePath);
					break;
				case ".csv":
					ReadCsvSearchTargets(filePath);
					break;
				default:
					string baseFilePath = Path.GetFileName(filePath);
					string message = string.Format("Failed to read redaction targets: unknown file type {0}", baseFilePath);
					_notifier.ShowWarning("Redaction Targets", message);
					break;
			}
		}

		/// <summary>
		/// The current list is replaced when the XML parsed cleanly or when LoadConfirmed agrees.
		/// The reader is disposed on either path.
		/// </summary>
		private void ReadXmlSearchTargets(string filePath)
		{
			using (TextReader textReader = new StreamReader(filePath))
			{
				var helper = new SearchTargetXmlHelper(textReader);
				var loadedSearchTargets = helper.SearchTargets;
				if (helper.BadXml && !LoadConfirmed(loadedSearchTargets, filePath))
					return;
				SetSearchTargetList(loadedSearchTargets);
			}
		}

		/// <summary>
		/// Follows the same flow as the XML reader, except that the CSV helper also receives the
		/// notifier.
		/// </summary>
		private void ReadCsvSearchTargets(string filePath)
		{
			using (TextReader textReader = new StreamReader(filePath))
			{
				var helper = new SearchTargetCsvHelper(textReader, _notifier);
				var loadedSearchTargets = helper.SearchTargets;
				if (helper.BadCsv && !LoadConfirmed(loadedSearchTargets, filePath))
					return;
				SetSearchTargetList(loadedSearchTargets);
			}
		}

		/// <summary>
		/// Handles three cases. If nothing was loaded, it shows an error and refuses the load. If
		/// the current list is empty, it warns and accepts without asking. Otherwise it asks,
		/// defaulting to No, for example "Replace the current list with 1 redaction target from
		/// ...".
		/// </summary>
		private bool LoadConfirmed(List<SearchTarget> loadedSearchTargets, string filePath)
		{
			string message;
			if (loadedSearchTargets.Count == 0)
			{
				message = string.Format("{0} could not load redaction targets from \"{1}\"\n\nPlease select a redaction target file.", RapidRedact.RapidRedact.ProductName, Path.GetFileName(filePath));
				_notifier.ShowError("Load Redaction Targets", message);
				return false;
			}

			if (searchTargetListView.Items.Count == 0)
			{
				_notifier.ShowWarning("Load Redaction Targets", "There was a problem loading the redaction targets.\n\nDid you select a redaction target file?");
				return true;
			}

			string countMessage = loadedSearchTargets.Count == 1
				? string.Format("{0} redaction target", loadedSearchTargets.Count)
				: string.Format("{0} redaction targets", loadedSearchTargets.Count);
			const string warning = "There was a problem loading the redaction targets. Some targets may be missing.";
			message = string.Format("Replace the current list with {0} from \"{1}\"?", countMessage, Path.GetFileName(filePath));
			DialogResult result = _notifier.AskYesNo("Load Redaction Targets", message, warning, MessageBoxDefaultButton.Button2);
			return result == DialogResult.Yes;
		}

		/// <summary>
		/// The path is stored before writing, so it is kept even if the write fails.
		/// </summary>
		private void WriteSearchTargets()
		{
			saveFileDialog.InitialDirectory = SearchTargetFilePath.Value;
			if (saveFileDialog.ShowDialog(this) == DialogResult.OK)
			{
				SearchTargetFilePath.Value = saveFileDialog.FileName;
				WriteSearchTargets(saveFileDialog.FileName);
			}
		}

		/// <summary>
		/// Always writes XML, whatever extension was chosen. The specific exception types are
		/// caught before the general catch, which passes the exception itself to the notifier.
		/// </summary>
		private void WriteSearchTargets(string filePath)
		{
			string message;
			try
			{
				var helper = new SearchTargetXmlHelper(GetSearchTargetList());
				helper.WriteToFile(filePath);
			}
			catch (UnauthorizedAccessException)
			{
				message = string.Format("Failed to write save redaction targets.\n\nAccess was denied to \"{0}\"", filePath);
				_notifier.ShowError("Save Redaction Targets", message);
			}
			catch (SecurityException)
			{
				message = string.Format("Failed to write save redaction targets.\n\nYou do not have the required permission for \"{0}\"", filePath);
				_notifier.ShowError("Save Redaction Targets", message);
			}
			catch (IOException)
			{
				message = string.Format("Failed to write save redaction targets.\n\nThe path is invalid: \"{0}\"", filePath);
				_notifier.ShowError("Save Redaction Targets", message);
			}
			catch (Exception e)
			{
				message = "A problem occurred while attempting to save the redaction target list";
				_notifier.ShowError("Save Redaction Targets", e, message);
			}
		}

		/// <summary>
		/// Replaces rather than merges, and targets from a file are added without the duplicate
		/// check that AddSearchTarget makes.
		/// </summary>
		private void SetSearchTargetList(List<SearchTarget> searchTargets)
		{
			searchTargetListView.Items.Clear();
			foreach (var searchTarget in searchTargets)
			{
				ListViewItem listViewItem = MakeNewListItem(searchTarget);
				searchTargetListView.Items.Add(listViewItem);
			}
		}

		/// <summary>
		/// Rows whose Tag is not a SearchTarget would add null, because of the as cast.
		/// </summary>
		private List<SearchTarget> GetSearchTargetList()
		{
			var searchTargets = new List<SearchTarget>(searchTargetListView.Items.Count);
			foreach (ListViewItem item in searchTargetListView.Items)
			{
				var searchTarget = item.Tag as SearchTarget;
				searchTargets.Add(searchTarget);
			}
			return searchTargets;
		}

		/// <summary>
		/// The first column shows the name and the sub-item shows the codes. Tag keeps the object
		/// that every other method reads back.
		/// </summary>
		private ListViewItem MakeNewListItem(SearchTarget searchTarget)
		{
			var item = new ListViewItem
			{
				Text = searchTarget.Name,
				SubItems = { MakeExemptionCodeText(searchTarget) },
				Tag = searchTarget
			};
			return item;
		}

		/// <summary>
		/// Joins the codes with ", ", for example codes A and B give "A, B". A target without codes
		/// gives an empty string.
		/// </summary>
		private static string MakeExemptionCodeText(SearchTarget searchTarget)
		{
			var exemptionCodes = new StringBuilder();
			foreach (ExemptionCode exemptionCode in searchTarget.ExemptionCodes)
			{
				if (exemptionCodes.Length != 0)
					exemptionCodes.Append(", ");
				exemptionCodes.Append(exemptionCode.Code);
			}
			return exemptionCodes.ToString();
		}

		/// <summary>
		/// Prefills the current folder when one is set. Only Cancel aborts; any other result stores
		/// the chosen path.
		/// </summary>
		private bool SelectTemplateDirectoryOk()
		{
			var dialog = new FolderBrowserDialog
			{
				Description = "Please select the folder to be used to store the Redaction Templates.",
				SelectedPath = Settings.TemplateFolderIsSet ? Settings.TemplateFolderPath : ""
			};

			if (dialog.ShowDialog(this) == DialogResult.Cancel) return false;
			Settings.TemplateFolderPath = dialog.SelectedPath;
			return true;
		}

		/// <summary>
		/// Asks for a template folder only when none is set, and stops if the user cancels that
		/// prompt.
		/// </summary>
		private void EditTemplates()
		{
			if (!Settings.TemplateFolderIsSet && !SelectTemplateDirectoryOk()) return;

			var form = new TemplateListForm(_templates, _trapeze, _docManager, Settings.TemplateFolderPath, true)
			{
				Selected = templateComboBox.SelectedItem as Template
			};

			form.ShowDialog(this);
			// If the manage dialog leaves a template selected that is not in the combo's current
			// items, the SelectedItem assignment has no effect, so Template is set directly. The
			// refresh that follows in manageTemplatesButton_Click then selects that template.
			Template = form.Selected;
			templateComboBox.SelectedItem = form.Selected;
		}

		private void ShowButtonImage(Button button, Image image)
		{
			button.Image = image;
			button.TextImageRelation = TextImageRelation.ImageBeforeText;
			button.TextAlign = ContentAlignment.MiddleRight;
			button.ImageAlign = ContentAlignment.MiddleCenter;
			//top up the text to avoid ugly overlap with the image
			button.Text = @"  " + button.Text;
		}

		/// <summary>
		/// Trim removes the two spaces that ShowButtonImage prepends, along with any other leading
		/// or trailing spaces.
		/// </summary>
		private void HideButtonImage(Button button)
		{
			button.Image = null;
			button.TextAlign = ContentAlignment.MiddleCenter;
			button.Text = button.Text.Trim();
		}

		#region FORM
		/// <summary>
		/// UpdateDisplay runs last because it reads the row counts that SetSearchTargetList has
		/// just produced.
		/// </summary>
		private void AutomaticRedactionsForm_Load(object sender, EventArgs e)
		{
			if (Settings.RememberWindowPositions) StickyWindow.Restore(this);
			ApplyLicence();
			Utilities.AutoSizeLastColumn(searchTargetListView);
			SetSearchTargetList(_searchTargets);
			RefreshTemplateCombo(Template);
			showWindowCheckBox.Checked = Settings.ShowAutoRedactionDialog;
			UpdateDisplay();
		}
		#endregion

		#region SEARCH TARGET CONTROLS
		private void searchTargetListView_SelectedIndexChanged(object sender, EventArgs e)
		{
			UpdateDisplay();
		}

		/// <summary>
		/// Each button handler calls UpdateDisplay afterwards because the row count or selection
		/// may have changed.
		/// </summary>
		private void addSearchTargetButton_Click(object sender, EventArgs e)
		{
			AddSearchTarget();
			UpdateDisplay();
		}

		private void changeSearchTargetButton_Click(object sender, EventArgs e)
		{
			EditSearchTarget();
			UpdateDisplay();
		}

		private void searchTargetListView_DoubleClick(object sender, EventArgs e)
		{
			EditSearchTarget();
			UpdateDisplay();
		}

		private void removeSearchTargetButton_Click(object sender, EventArgs e)
		{
			DeleteSelectedSearchTargets();
			UpdateDisplay();
		}

		private void removeAllSearchTargetsButton_Click(object sender, EventArgs e)
		{
			DeleteAllSearchTargets();
			UpdateDisplay();
		}

		/// <summary>
		/// Only the Delete key is handled; other keys are ignored.
		/// </summary>
		private void searchTargetListView_KeyDown(object sender, KeyEventArgs e)
		{
			switch (e.KeyCode)
			{
				case Keys.Delete:
					DeleteSelectedSearchTargets();
					break;
				default:
					break;
			}
		}

		private void readSearchTargetsButton_Click(object sender, EventArgs e)
		{
			ReadSearchTargets();
			UpdateDisplay();
		}

		private void writeSearchTargetsButton_Click(object sender, EventArgs e)
		{
			WriteSearchTargets();
			UpdateDisplay();
		}
		#endregion

		#region TEMPLATE CONTROLS
		/// <summary>
		/// Selecting the placeholder string gives null through the as cast.
		/// </summary>
		private void templateComboBox_SelectedIndexChanged(object sender, EventArgs e)
		{
			Template = templateComboBox.SelectedItem as Template;
		}

		/// <summary>
		/// Rebuilds the combo after the dialog so that it matches the template chosen there.
		/// </summary>
		private void manageTemplatesButton_Click(object sender, EventArgs e)
		{
			EditTemplates();
			RefreshTemplateCombo(Template);
		}
		#endregion

		#region FORM CONTROLS

		/// <summary>
		/// The designer sets DialogResult.OK on this button, so the form closes with OK even if
		/// saving the sticky values throws. Such errors are only logged.
		/// </summary>
		private void OkButton_Click(object sender, EventArgs e)
		{
			try
			{
				Log.Info("Auto-redactions confirmed");
				SearchTargetsHelper.SetStickySearchTargets(SearchTargets);
				SearchTargetsHelper.SetStickyTemplate(Template);
				Settings.ShowAutoRedactionDialog = showWindowCheckBox.Checked;
			}
			catch (Exception ex)
			{
				Log.Error(ex, "Error during AutomaticRedactionsForm-OkButton_Click");
			}
		}

		/// <summary>
		/// The designer gives this button DialogResult.Cancel, and nothing is saved.
		/// </summary>
		private void cancelButton_Click(object sender, EventArgs e)
		{
			Log.Info("Auto-redactions cancelled");
			Close();
		}

		#endregion

		#region AutoColumnSizing

		/// <summary>
		/// The window position is stored on every close, although it is restored only when
		/// RememberWindowPositions is on.
		/// </summary>
		private void AutomaticRedactionsForm_FormClosed(object sender, FormClosedEventArgs e)
		{
			StickyWindow.Store(this);
		}

		/// <summary>
		/// Keeps the last column filling the list width whenever the list is resized. Errors are
		/// logged rather than thrown.
		/// </summary>
		private void searchTargetListView_SizeChanged(object sender, EventArgs e)
		{
			try
			{
				Log.Verbose("searchTargetListView_SizeChanged called");
				Utilities.AutoSizeLastColumn(searchTargetListView);
			}
			catch (Exception ex)
			{
				Log.Error(ex, "Failed to handle search target list view size changed");
			}
		}

		private void searchTargetListView_ColumnWidthChanged(object sender, ColumnWidthChangedEventArgs e)
		{
			try
			{
				if (updatingLastColumnWidth)
				{
					updatingLastColumnWidth = false;
					return;
				}

				updatingLastColumnWidth = true;

				Utilities.AutoSizeLastColumn(searchTargetListView);
			}
			catch (Exception ex)
			{
				Log.Error(ex, "Failed to handle search target list view size changed");
			}
		}

		#endregion
	}
}
