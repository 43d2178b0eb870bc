/*
 * Edits one search target in a dialog: either plain text with match-case and whole-word options,
 * or a structured target picked from a combo box (canned types, plus bracketed text and a custom
 * regular expression when those features are licensed), together with an ordered list of exemption
 * codes and a show-line flag. On Load the combo is filled, an existing target passed to the
 * constructor is copied into the controls, and enabled, visible and height state is then derived
 * from those controls. On OK a brand-new target with a fresh Guid is built from the controls. If
 * validation fails, an error is set on the offending control and DialogResult is set to None so
 * the dialog stays open. Each list row keeps its ExemptionCode in Tag, and those Tags are read
 * back in row order.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using OCL_Logging;
using OCL_Persist;
using OCL_Trapeze;
using OCL_UI;
using RapidRedact;

namespace RapidRedactSharedUI
{
	public partial class SearchTargetForm : OdlForm
	{
		/// <summary>
		/// Used only by ShowExemptionCodeMenu, to display the plugin's exemption code menu.
		/// </summary>
		private readonly TrapezePlugin _trapezePlugin;
		/// <summary>
		/// Default for the show-line checkbox, defaulting to true: PopulateControls reads it, and a
		/// successful OK writes the new target's ShowLine back.
		/// </summary>
		private readonly StickyBool _stickyShowLine = new StickyBool("Show exemption code line", true);
		/// <summary>
		/// Group box height with the custom regex rows hidden; ShowCustomRegExControls switches the
		/// box between this and _searchForGroupTall.
		/// </summary>
		private readonly int _searchForGroupShort;
		private readonly int _searchForGroupTall;
		/// <summary>
		/// Re-entry flag for exemptionCodesListView_ColumnWidthChanged; it is set before
		/// auto-sizing and cleared by the next call.
		/// </summary>
		private bool updatingLastColumnWidth;

		/// <summary>
		/// Both heights are measured right after InitializeComponent, while the custom regex rows
		/// still have their designer layout, so the tall value includes them; for example, a tall
		/// box of 200 with the name box at Top 100 and the combo at 60 gives a short height of 160.
		/// </summary>
		public SearchTargetForm(TrapezePlugin trapezePlugin, SearchTarget searchTarget)
		{
			_trapezePlugin = trapezePlugin;
			InitializeComponent();
			// Only stored here; the controls are filled from it in the Load handler, after the
			// combo box items exist.
			SearchTarget = searchTarget;
			// Store the total height of the search for group box when showing the normal set of controls.
			_searchForGroupTall = searchForGroupBox.Height;
			// Work out how high the search for group box should be when hiding the custom regex controls.
			_searchForGroupShort = searchForGroupBox.Height - (customRegExNameTextBox.Top - complexSearchTargetComboBox.Top);
			CustomisationHelper.Customise(this);
		}

		/// <summary>
		/// With no target, the dialog opens on the designer defaults, where the plain-text radio
		/// button is checked.
		/// </summary>
		public SearchTargetForm(TrapezePlugin trapezePlugin)
			: this(trapezePlugin, null)
		{
		}

		/// <summary>
		/// Replaced only when OK produces a valid target; after Cancel it still holds the value
		/// given to the constructor, which may be null.
		/// </summary>
		public SearchTarget SearchTarget { get; private set; }


		private void PopulateControls()
		{
			// Clears the placeholder item added by the designer from resources before adding the
			// real items.
			complexSearchTargetComboBox.Items.Clear();
			complexSearchTargetComboBox.Items.AddRange(
				new[]
				{
					new CannedRegExTargetItem("Credit card numbers", typeof (CreditCardNumSearchTarget)),
					new CannedRegExTargetItem("Email addresses", typeof (EmailAddressSearchTarget)),
					new CannedRegExTargetItem("Social security numbers", typeof (SocialSecurityNumSearchTarget)),
					new CannedRegExTargetItem("Australian tax file numbers", typeof (TaxFileNumSearchTarget)),
					new CannedRegExTargetItem("FIGI card numbers", typeof (FigiCardNumSearchTarget)),
					new CannedRegExTargetItem("US phone numbers", typeof (PhoneNumSearchTarget))
				});

			// The order of these AddRange calls fixes the combo order: canned items, then
			// bracketed items, then the Custom entry last.
			if (Feature.BracketedText.Licensed)
			{
				complexSearchTargetComboBox.Items.AddRange(
					new ComplexTargetItemBase[]
					{
						new BracketedTextTargetItem("Text in <angle brackets>", Settings.BracketTypes.AngleBrackets),
						new BracketedTextTargetItem("Text in {curly braces}", Settings.BracketTypes.CurlyBrackets),
						new BracketedTextTargetItem("Text in (parentheses)", Settings.BracketTypes.Parentheses),
						new BracketedTextTargetItem("Text in [square brackets]", Settings.BracketTypes.SquareBrackets)
					});
			}
			if (Feature.UserDefinedRegExs.Licensed)
			{
				complexSearchTargetComboBox.Items.Add(new CustomRegExTargetItem("Custom..."));
			}
			// Starts with nothing selected; SetControlsFromTarget picks an item only when a
			// complex target matches one.
			complexSearchTargetComboBox.SelectedIndex = -1;
			// This is only a default; SetControlsFromTarget overwrites it with the target's own
			// ShowLine when a target was given.
			showLineCheckBox.Checked = _stickyShowLine.Value;

		}

		/// <summary>
		/// Dispatches through the typed overloads: each `as` cast gives null for a non-matching
		/// type and that overload returns at once. The list is cleared and refilled so its rows
		/// follow the target's ExemptionCodes order.
		/// </summary>
		private void SetControlsFromTarget(SearchTarget target)
		{
			if (target == null) return;

			SetControlsFromTarget(target as PlainTextSearchTarget);
			SetControlsFromTarget(target as CannedSearchTarget);
			SetControlsFromTarget(target as BracketedTextSearchTarget);
			SetControlsFromTarget(target as CustomRegexSearchTarget);
			showLineCheckBox.Checked = target.ShowLine;
			exemptionCodesListView.Items.Clear();
			foreach (ExemptionCode exemptionCode in target.ExemptionCodes)
			{
				AddExemptionCode(exemptionCode);
			}
		}

		private void SetControlsFromTarget(PlainTextSearchTarget target)
		{
			if (target == null) return;

			simpleTargetRadioButton.Checked = true;
			matchCaseCheckBox.Checked = target.IsCaseSensitive;
			wholeWordCheckBox.Checked = target.MatchWholeWord;
			simpleSearchTargetTextBox.Text = target.PlainTextTarget;
		}

		private void SetControlsFromTarget(CannedSearchTarget target)
		{
			if (target == null) return;
			SelectComplexTarget(target);
		}

		private void SetControlsFromTarget(BracketedTextSearchTarget target)
		{
			if (target == null) return;
			SelectComplexTarget(target);
		}
		
		/// <summary>
		/// Whole-word is not restored here because it applies only to plain-text targets and stays
		/// disabled for custom ones.
		/// </summary>
		private void SetControlsFromTarget(CustomRegexSearchTarget target)
		{
			if (target == null) return;
			SelectComplexTarget(target);
			matchCaseCheckBox.Checked = target.IsCaseSensitive;
			customRegExTextBox.Text = target.RegularExpression;
			customRegExNameTextBox.Text = target.Name;
		}

		/// <summary>
		/// The loop does not stop at the first hit, so if several items match, the last one wins.
		/// If no item matches, for example when the feature that adds it is not licensed, the
		/// complex radio is checked but nothing is selected, and OK then reports a missing
		/// selection.
		/// </summary>
		private void SelectComplexTarget(SearchTarget target)
		{
			complexTargetRadioButton.Checked = true;
			for (int i = 0, n = complexSearchTargetComboBox.Items.Count; i < n; ++i)
			{
				var complexTargetItem = complexSearchTargetComboBox.Items[i] as ComplexTargetItemBase;
				if (complexTargetItem != null
					&& complexTargetItem.Matches(target))
				{
					complexSearchTargetComboBox.SelectedItem = complexTargetItem;
				}
			}
		}

		private void UpdateTargetControlsState()
		{
			bool isSimpleTarget = simpleTargetRadioButton.Checked;
			bool isComplexTarget = complexTargetRadioButton.Checked;
			var selectedComplexItem = complexSearchTargetComboBox.SelectedItem as ComplexTargetItemBase;
			// Custom mode needs both the complex radio and a selected item whose IsCustom is true;
			// with no selection it is false.
			var isCustomTarget = isComplexTarget && selectedComplexItem != null && selectedComplexItem.IsCustom;

			EnableControl(simpleSearchTargetTextBox, isSimpleTarget);
			// Match case is shared: it applies to plain text and to a custom regex, but not to
			// canned or bracketed targets.
			EnableControl(matchCaseCheckBox, isSimpleTarget | isCustomTarget);
			EnableControl(wholeWordCheckBox, isSimpleTarget);
			EnableControl(complexSearchTargetComboBox, isComplexTarget);
			EnableControl(customRegExTextBox, isCustomTarget);
			EnableControl(customRegExHintButton, isCustomTarget);
			EnableControl(customRegExNameTextBox, isCustomTarget);

			ShowCustomRegExControls(isCustomTarget);
		}

		private void ShowCustomRegExControls(bool show)
		{
			// The delta is measured against the current box height, so a repeated call with the
			// same flag yields 0 and returns. Example: tall 200, short 160, current 200, show
			// false gives -40, so the form and its minimum height both shrink by 40.
			int boxHeightDelta = (show ? _searchForGroupTall : _searchForGroupShort) - searchForGroupBox.Height;
			if (boxHeightDelta == 0) return;

			customRegExLabel.Visible = customRegExTextBox.Visible = customRegExHintButton.Visible = show;
			customRegExNameLabel.Visible = customRegExNameTextBox.Visible = show;

			// For the duration of the height change only, Bottom is added to the search group and
			// Top removed from the exemption group, so the change goes to the search group's
			// height and the exemption group shifts with the form's bottom edge; both anchors are
			// restored afterwards.
			searchForGroupBox.Anchor |= AnchorStyles.Bottom;
			exemptionCodesGroupBox.Anchor &= ~AnchorStyles.Top;
			int newHeight = Height + boxHeightDelta;
			// The minimum is changed before Height so that a shrink is not clamped by the old,
			// larger minimum.
			MinimumSize = new System.Drawing.Size(MinimumSize.Width, MinimumSize.Height + boxHeightDelta);
			Height = newHeight;
			searchForGroupBox.Anchor &= ~AnchorStyles.Bottom;
			exemptionCodesGroupBox.Anchor |= AnchorStyles.Top;
		}

		private void UpdateExCodeControlsState()
		{
			// The list view has MultiSelect off, so in practice this tests whether any row is
			// selected.
			bool oneCodeSelected = exemptionCodesListView.SelectedIndices.Count == 1;
			// oneCodeSelected guards index 0, so no index is read when nothing is selected.
			bool firstCodeSelected = oneCodeSelected && exemptionCodesListView.SelectedIndices[0] == 0;
			// Example: with 3 rows and row 2 selected, this is true and the down button is
			// disabled.
			bool lastCodeSelected = oneCodeSelected && exemptionCodesListView.SelectedIndices[0] == exemptionCodesListView.Items.Count - 1;

			exemptionCodesGroupBox.Enabled = Feature.ExemptionCodes.Licensed;
			EnableControl(addExCodeButton, Feature.ExemptionCodes.Licensed);
			EnableControl(upExCodeButton, Feature.ExemptionCodes.Licensed & oneCodeSelected && !firstCodeSelected);
			EnableControl(downExCodeButton, Feature.ExemptionCodes.Licensed & oneCodeSelected && !lastCodeSelected);
			EnableControl(removeExCodeButton, Feature.ExemptionCodes.Licensed & oneCodeSelected);
			exemptionCodesGroupBox.Text = Feature.ExemptionCodes.Licensed ? "Exemption Codes" : "Exemption codes not licensed";

			bool codesExist = exemptionCodesListView.Items.Count > 0;
			// Show line is enabled only when at least one code is listed, because it relates to
			// exemption codes.
			EnableControl(showLineCheckBox, Feature.ExemptionCodes.Licensed && codesExist);

			EnableControl(exemptionCodesGroupBox, Feature.ExemptionCodes.Licensed);
		}

		/// <summary>
		/// Clearing the error on disable ensures a control the user cannot edit never keeps a stale
		/// error icon.
		/// </summary>
		private void EnableControl(Control control, bool enabled)
		{
			control.Enabled = enabled;
			if (!enabled) errorProvider.SetError(control, null);
		}

		/// <summary>
		/// Returns null after setting an error when input is invalid. The Guid is always new, even
		/// when an existing target is being edited.
		/// </summary>
		private SearchTarget MakeSearchTarget()
		{
			Guid id = Guid.NewGuid();
			bool showLine = showLineCheckBox.Checked;
			List<ExemptionCode> exemptionCodes = GetExemptionCodes();

			if (simpleTargetRadioButton.Checked)
			{
				return MakePlainTextSearchTarget(id, exemptionCodes, showLine);
			}
			else // isComplexTarget
			{
				object item = complexSearchTargetComboBox.SelectedItem;
				if (item == null)
				{
					errorProvider.SetError(complexSearchTargetComboBox, "Please select a structured text target.");
					return null;
				}
				// Only one cast is non-null, so only one builder does any work; a custom item that
				// fails validation yields null and the whole chain gives null.
				return MakeSearchTarget(item as CannedRegExTargetItem, id, exemptionCodes, showLine)
					?? MakeSearchTarget(item as BracketedTextTargetItem, id, exemptionCodes, showLine)
					?? MakeSearchTarget(item as CustomRegExTargetItem, id, exemptionCodes, showLine);
			}
		}

		private static SearchTarget MakeSearchTarget(CannedRegExTargetItem item, Guid id, List<ExemptionCode> exemptionCodes, bool showLine)
		{
			// CannedRegExTargetItem.MakeSearchTarget throws, rather than returning null, for a
			// type it does not handle.
			return item == null ? null : item.MakeSearchTarget(id, exemptionCodes, showLine);
		}

		private static SearchTarget MakeSearchTarget(BracketedTextTargetItem item, Guid id, List<ExemptionCode> exemptionCodes, bool showLine)
		{
			return item == null ? null : new BracketedTextSearchTarget(id, item.BracketType, exemptionCodes, showLine);
		}

		/// <summary>
		/// Checks run in order: regex, then name, then the constructor. A regex that is empty or
		/// only whitespace is rejected before the name is looked at. Regex problems, including
		/// constructor exception messages, are shown on the hint button, and typing in the regex
		/// box clears that error.
		/// </summary>
		private SearchTarget MakeSearchTarget(CustomRegExTargetItem item, Guid id, List<ExemptionCode> exemptionCodes, bool showLine)
		{
			if (item == null) return null;
			string regex = customRegExTextBox.Text;
			if (regex.Trim().Length == 0)
			{
				errorProvider.SetError(customRegExHintButton, "Please provide a regular expression for the text to be redacted.");
				return null;
			}
			string name = customRegExNameTextBox.Text;
			if (name.Trim().Length == 0)
			{
				errorProvider.SetError(customRegExNameTextBox, "Please provide a name for this redaction target.");
				return null;
			}
			bool matchCase = matchCaseCheckBox.Checked;
			try
			{
				return new CustomRegexSearchTarget(id, name, regex, matchCase, exemptionCodes, showLine);
			}
			catch (Exception ex)
			{
				errorProvider.SetError(customRegExHintButton, ex.Message);
				return null;
			}
		}

		/// <summary>
		/// A row whose Tag is not an ExemptionCode adds a null entry, so the result always has one
		/// entry per row, in display order.
		/// </summary>
		private List<ExemptionCode> GetExemptionCodes()
		{
			var exemptionCodes = new List<ExemptionCode>();
			foreach (ListViewItem item in exemptionCodesListView.Items)
			{
				exemptionCodes.Add(item.Tag as ExemptionCode);
			}
			return exemptionCodes;
		}

		private PlainTextSearchTarget MakePlainTextSearchTarget(Guid id, List<ExemptionCode> exemptionCodes, bool showLine)
		{
			string text = simpleSearchTargetTextBox.Text;
			// Only a zero-length string is rejected; text made only of spaces is accepted, unlike
			// the Trim checks used for custom regexes.
			if (text.Length == 0)
			{
				errorProvider.SetError(simpleSearchTargetTextBox, "Please enter the word or phrase to be redacted.");
				simpleSearchTargetTextBox.Focus();
				return null;
			}
			bool isCaseSensitive = matchCaseCheckBox.Checked;
			bool matchWholeWord = wholeWordCheckBox.Checked;
			return new PlainTextSearchTarget(id, text, isCaseSensitive, matchWholeWord, exemptionCodes, showLine);
		}

		/// <summary>
		/// Replaces the current selection with the term and puts the caret just after it. Example:
		/// text "abc" with "b" selected and term \d gives a\dc, with the caret at 3.
		/// </summary>
		private void InsertRegexTerm(string term)
		{
			int selStart = customRegExTextBox.SelectionStart;
			string left = customRegExTextBox.Text.Substring(0, selStart);
			int selLength = customRegExTextBox.SelectionLength;
			string right = customRegExTextBox.Text.Substring(selStart + selLength);
			customRegExTextBox.Text = left + term + right;
			customRegExTextBox.SelectionLength = 0;
			customRegExTextBox.SelectionStart = left.Length + term.Length;
			customRegExTextBox.Focus();
		}

		private void InsertRegexTerm(string prefix, string postfix)
		{
			// SelectedText is read before InsertRegexTerm replaces it. Example: "abc" with "b"
			// selected and [ ] gives "a[b]c"; the caret ends at 4, and after this step at 3, just
			// inside the closing bracket. With an empty selection the caret lands between the two
			// brackets.
			InsertRegexTerm(prefix + customRegExTextBox.SelectedText + postfix);
			customRegExTextBox.SelectionStart -= postfix.Length;
		}

		/// <summary>
		/// Applies a quantifier to the selection. A single selected character is followed directly
		/// by the modifier; a longer selection is wrapped in a group first, so "ab" with + becomes
		/// (ab)+.
		/// </summary>
		private void InsertRegexModifier(string modifier)
		{
			switch (customRegExTextBox.SelectionLength)
			{
				case 0:
					InsertRegexTerm(modifier);
					break;
				case 1:
					InsertRegexTerm(customRegExTextBox.SelectedText + modifier);
					break;
				default:
					InsertRegexTerm("(" + customRegExTextBox.SelectedText + ")" + modifier);
					break;
			}
		}

		private void AddExemptionCodeFromMenu(int menuLeft, int menuTop)
		{
			ExemptionCode exemptionCode = ShowExemptionCodeMenu(menuLeft, menuTop, this);
			// A null result, meaning the menu gave back no single code, leaves the list unchanged.
			if (exemptionCode == null) return;
			AddExemptionCode(exemptionCode);
		}

		private void AddExemptionCode(ExemptionCode exemptionCode)
		{
			// The code fills the first column, the description the second, and Tag keeps the
			// object for GetExemptionCodes.
			var item = new ListViewItem(exemptionCode.Code);
			item.SubItems.Add(exemptionCode.Description);
			item.Tag = exemptionCode;
			exemptionCodesListView.Items.Add(item);
		}

		private void RemoveSelectedExCode(int index)
		{
			exemptionCodesListView.Items.RemoveAt(index);
			// The row that moves into the freed slot becomes selected; after removing the last row
			// nothing is selected. Example: 3 rows, remove index 2, count 2 is not greater than 2,
			// so no selection.
			if (exemptionCodesListView.Items.Count > index)
			{
				exemptionCodesListView.Items[index].Selected = true;
			}
		}

		private void MoveSelectedExCode(int fromIndex, int toIndex)
		{
			ListViewItem item = exemptionCodesListView.Items[fromIndex];
			// After RemoveAt, later indices drop by one; for the ±1 moves the buttons make,
			// toIndex is still the item's final position (for example 1 to 0, or 1 to 2).
			exemptionCodesListView.Items.RemoveAt(fromIndex); // both indices affected
			exemptionCodesListView.Items.Insert(toIndex, item);
			item.Selected = true; // 'toIndex' should be correct here
		}

		/// <summary>
		/// left and top are client coordinates of parent and are converted to screen coordinates
		/// for the plugin. The returned code set is disposed once converted, and anything other
		/// than exactly one code gives null.
		/// </summary>
		public ExemptionCode ShowExemptionCodeMenu(int left, int top, Form parent)
		{
			var localPoint = new System.Drawing.Point(left, top);
			var localScreenPoint = parent.PointToScreen(localPoint);
			var point = new WinPoint(localScreenPoint.X, localScreenPoint.Y);
			using (TrapezeExemptionCodes exemptionCodes = _trapezePlugin.ShowExemptionCodeMenu(point, parent.Handle))
			{
				List<ExemptionCode> codes = ExemptionCodeHelper.FromTrapezeFormat(exemptionCodes);
				if (codes.Count != 1) return null;
				return codes[0];
			}
		}

		#region Event handlers

		private void SearchTargetForm2_Load(object sender, EventArgs e)
		{
			// Order matters: the combo items must exist before a target can be matched to one, and
			// the state updates read the radio, combo and list values that SetControlsFromTarget
			// has just set.
			PopulateControls();
			SetControlsFromTarget(SearchTarget);
			UpdateTargetControlsState();
			UpdateExCodeControlsState();
			if (Settings.RememberWindowPositions)
			{
				StickyWindow.Restore(this);
			}
			Utilities.AutoSizeLastColumn(exemptionCodesListView);
		}

		private void SearchTargetForm2_FormClosed(object sender, FormClosedEventArgs e)
		{
			if (Settings.RememberWindowPositions)
			{
				StickyWindow.Store(this);
			}
		}

		/// <summary>
		/// Both radio buttons share this handler, so it runs for the button being cleared as well
		/// as for the one being checked.
		/// </summary>
		private void targetRadioButton_CheckedChanged(object sender, EventArgs e)
		{
			UpdateTargetControlsState();
		}

		private void simpleSearchTargetTextBox_TextChanged(object sender, EventArgs e)
		{
			errorProvider.SetError(simpleSearchTargetTextBox, null);
			// Typing a plain-text target switches the dialog to plain-text mode.
			simpleTargetRadioButton.Checked = true;
		}

		private void complexSearchTargetComboBox_SelectedIndexChanged(object sender, EventArgs e)
		{
			errorProvider.SetError(complexSearchTargetComboBox, null);
			UpdateTargetControlsState();
		}

		private void customRegExTextBox_TextChanged(object sender, EventArgs e)
		{
			errorProvider.SetError(customRegExHintButton, null);
		}

		private void customRegExHintButton_Click(object sender, EventArgs e)
		{
			// Opens the hint menu at the hint button's top-right corner.
			var menuPoint = new System.Drawing.Point(customRegExHintButton.Width, 0);
			regexHintContextMenuStrip.Show(customRegExHintButton, menuPoint);
		}

		private void anySingleCharacterToolStripMenuItem_Click(object sender, EventArgs e)
		{
			InsertRegexTerm(".");
		}

		private void zeroOrMoreToolStripMenuItem_Click(object sender, EventArgs e)
		{
			InsertRegexModifier("*");
		}

		private void oneOrMoreToolStripMenuItem_Click(object sender, EventArgs e)
		{
			InsertRegexModifier("+");
		}

		private void zeroOrOneoptionalToolStripMenuItem_Click(object sender, EventArgs e)
		{
			InsertRegexModifier("?");
		}

		private void wordBoundaryToolStripMenuItem_Click(object sender, EventArgs e)
		{
			InsertRegexTerm(@"\b");
		}

		private void digitToolStripMenuItem_Click(object sender, EventArgs e)
		{
			InsertRegexTerm(@"\d");
		}

		private void oneOrMoreDigitsToolStripMenuItem_Click(object sender, EventArgs e)
		{
			InsertRegexTerm(@"\d+");
		}

		private void whitespaceToolStripMenuItem_Click(object sender, EventArgs e)
		{
			InsertRegexTerm(@"\s");
		}

		private void nonWhitespaceToolStripMenuItem_Click(object sender, EventArgs e)
		{
			InsertRegexTerm(@"\S");
		}

		private void characterSetToolStripMenuItem_Click(object sender, EventArgs e)
		{
			InsertRegexTerm("[", "]");
		}

		private void notCharacterSetToolStripMenuItem_Click(object sender, EventArgs e)
		{
			InsertRegexTerm("[^", "]");
		}

		private void oneOrMoreAlphabeticCharactersToolStripMenuItem_Click(object sender, EventArgs e)
		{
			InsertRegexTerm("[a-zA-Z]+");
		}

		private void escapeCharacterToolStripMenuItem_Click(object sender, EventArgs e)
		{
			// Inserts a lone backslash, so the user's next typed character is escaped.
			InsertRegexTerm(@"\");
		}

		private void escapedStarToolStripMenuItem_Click(object sender, EventArgs e)
		{
			InsertRegexTerm(@"\*");
		}

		private void escapedPlusSignToolStripMenuItem_Click(object sender, EventArgs e)
		{
			InsertRegexTerm(@"\+");
		}

		private void escapedBackslashToolStripMenuItem_Click(object sender, EventArgs e)
		{
			InsertRegexTerm(@"\\");
		}

		private void orToolStripMenuItem_Click(object sender, EventArgs e)
		{
			InsertRegexTerm(@"|");
		}

		private void groupToolStripMenuItem_Click(object sender, EventArgs e)
		{
			InsertRegexTerm("(", ")");
		}

		private void customRegExNameTextBox_TextChanged(object sender, EventArgs e)
		{
			errorProvider.SetError(customRegExNameTextBox, null);
		}

		private void exemptionCodesListView_SelectedIndexChanged(object sender, EventArgs e)
		{
			UpdateExCodeControlsState();
		}

		private void addExCodeButton_Click(object sender, EventArgs e)
		{
			// The center of the add button, computed from the group box and button offsets, is
			// passed as a form-relative point for the menu.
			int x = exemptionCodesGroupBox.Left + addExCodeButton.Left + addExCodeButton.Width / 2;
			int y = exemptionCodesGroupBox.Top + addExCodeButton.Top + addExCodeButton.Height / 2;
			AddExemptionCodeFromMenu(x, y);
			UpdateExCodeControlsState();
		}

		private void removeExCodeButton_Click(object sender, EventArgs e)
		{
			// Defensive path: with no selection, the button is disabled and nothing happens.
			if (exemptionCodesListView.SelectedItems.Count == 0)
			{
				removeExCodeButton.Enabled = false;
				return;
			}
			int index = exemptionCodesListView.SelectedIndices[0];
			RemoveSelectedExCode(index);
			exemptionCodesListView.Focus();
			UpdateExCodeControlsState();
		}

		private void upExCodeButton_Click(object sender, EventArgs e)
		{
			if (exemptionCodesListView.SelectedItems.Count == 0)
			{
				upExCodeButton.Enabled = false;
				return;
			}
			int fromIndex = exemptionCodesListView.SelectedIndices[0];
			if (fromIndex == 0)
			{
				upExCodeButton.Enabled = false;
				return;
			}
			int toIndex = fromIndex - 1;
			MoveSelectedExCode(fromIndex, toIndex);
			exemptionCodesListView.Focus();
			UpdateExCodeControlsState();
		}

		private void downExCodeButton_Click(object sender, EventArgs e)
		{
			if (exemptionCodesListView.SelectedItems.Count == 0)
			{
				downExCodeButton.Enabled = false;
				return;
			}
			int fromIndex = exemptionCodesListView.SelectedIndices[0];
			if (fromIndex == exemptionCodesListView.Items.Count - 1)
			{
				downExCodeButton.Enabled = false;
				return;
			}
			int toIndex = fromIndex + 1;
			MoveSelectedExCode(fromIndex, toIndex);
			exemptionCodesListView.Focus();
			UpdateExCodeControlsState();
		}

		private void okButton_Click(object sender, EventArgs e)
		{
			SearchTarget searchTarget = MakeSearchTarget();
			if (searchTarget == null)
			{
				// Setting None keeps the modal dialog open so the user can correct the flagged
				// field.
				DialogResult = DialogResult.None;
				return;
			}
			SearchTarget = searchTarget;
			// Only a successful OK updates the remembered show-line default.
			_stickyShowLine.Value = searchTarget.ShowLine;
			DialogResult = DialogResult.OK;
		}

		private void exemptionCodesListView_ColumnWidthChanged(object sender, ColumnWidthChangedEventArgs e)
		{
			try
			{
				// If AutoSizeLastColumn's own width change raises this event again, the flag makes
				// that nested call return and clear the flag. Any exception is logged and not
				// rethrown.
				if (updatingLastColumnWidth)
				{
					updatingLastColumnWidth = false;
					return;
				}
				updatingLastColumnWidth = true;
				Utilities.AutoSizeLastColumn(exemptionCodesListView);
			}
			catch (Exception ex)
			{
				Log.Error(ex, "Failed to handle exemption code list view size changed");
			}
		}

		private void exemptionCodesListView_SizeChanged(object sender, EventArgs e)
		{
			try
			{
				// Every resize of the list view re-fits the last column to the new width.
				Log.Verbose("exemptionCodesListView_SizeChanged called", 1);
				Utilities.AutoSizeLastColumn(exemptionCodesListView);
			}
			catch (Exception ex)
			{
				OCL_Logging.Log.Error(ex, "Failed to handle exemption codes list view size changed");
			}
		} 

		#endregion

		/// <summary>
		/// Combo box entries for structured targets. Name is what the combo shows (DisplayMember is
		/// "Name"), IsCustom switches on the custom regex controls, and Matches links an existing
		/// target back to its entry.
		/// </summary>
		private abstract class ComplexTargetItemBase
		{
			public readonly bool IsCustom;

			public string Name { get; private set; }

			protected ComplexTargetItemBase(string name, bool isCustom)
			{
				Name = name;
				IsCustom = isCustom;
			}

			public abstract bool Matches(SearchTarget target);
		}

		private class CannedRegExTargetItem : ComplexTargetItemBase
		{
			private readonly Type _type;


			public CannedRegExTargetItem(string name, Type type)
				: base(name, false)
			{
				_type = type;
			}


			/// <summary>
			/// Exact type comparison, so a subclass of a canned type matches no entry.
			/// </summary>
			public override bool Matches(SearchTarget target)
			{
				return target.GetType() == _type;
			}

			/// <summary>
			/// Maps each known type to its constructor; any other type throws
			/// InvalidOperationException.
			/// </summary>
			internal SearchTarget MakeSearchTarget(Guid id, List<ExemptionCode> exemptionCodes, bool showLine)
			{
				if (_type == typeof(CreditCardNumSearchTarget))
				{
					return new CreditCardNumSearchTarget(id, exemptionCodes, showLine);
				}
				if (_type == typeof(EmailAddressSearchTarget))
				{
					return new EmailAddressSearchTarget(id, exemptionCodes, showLine);
				}
				if (_type == typeof(SocialSecurityNumSearchTarget))
				{
					return new SocialSecurityNumSearchTarget(id, exemptionCodes, showLine);
				}
				if (_type == typeof(TaxFileNumSearchTarget))
				{
					return new TaxFileNumSearchTarget(id, exemptionCodes, showLine);
				}
				if (_type == typeof(FigiCardNumSearchTarget))
				{
					return new FigiCardNumSearchTarget(id, exemptionCodes, showLine);
				}
				if (_type == typeof(PhoneNumSearchTarget))
				{
					return new PhoneNumSearchTarget(id, exemptionCodes, showLine);
				}
				throw new InvalidOperationException(string.Format("Unknown canned redaction target type: {0}", _type));
			}
		}

		private class BracketedTextTargetItem : ComplexTargetItemBase
		{
			public readonly Settings.BracketTypes BracketType;


			public BracketedTextTargetItem(string name, Settings.BracketTypes bracketType)
				: base(name, false)
			{
				BracketType = bracketType;
			}

			/// <summary>
			/// The bracket type must also agree, so each of the bracketed entries matches only its
			/// own bracket kind.
			/// </summary>
			public override bool Matches(SearchTarget target)
			{
				var searchTarget = target as BracketedTextSearchTarget;
				return searchTarget != null && searchTarget.BracketType == BracketType;
			}
		}

		private class CustomRegExTargetItem : ComplexTargetItemBase
		{
			public CustomRegExTargetItem(string name)
				: base(name, true)
			{
			}

			public override bool Matches(SearchTarget target)
			{
				// Any custom regex target matches; PopulateControls adds only one such entry.
				return target is CustomRegexSearchTarget;
			}
		}
	}
}
