/*
 * A dialog for editing an ordered list of exemption codes and a show-line flag. The caller sets
 * ExemptionCodes and ShowLine, shows the form, and reads both back afterwards. The setter copies
 * the input into a private list, Load copies that list into the list view, and only the OK handler
 * copies the list view back, so Cancel leaves the values as they were set. New codes come from a
 * menu the Trapeze plugin shows beside the Add button, and each list item carries its
 * ExemptionCode in Tag. UpdateControlsState keeps the button and checkbox enablement in step with
 * the selection and the item count.
 */
using OCL_Logging;
using OCL_Persist;
using OCL_Trapeze;
using OCL_UI;
using RapidRedact;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;


namespace RapidRedactSharedUI
{
    public class EditExCodesForm : OdlForm
    {
        #region Member Variables
        /// <summary>
        /// Supplies the popup menu that new codes are picked from, so it must be non-null before
        /// Add is clicked.
        /// </summary>
        private TrapezePlugin trapezePlugin;
        /// <summary>
        /// Working copy of the codes: filled by the setter and refilled in place from the list view
        /// on OK. It must be set before the form loads, because SetControlsFromValues enumerates
        /// it.
        /// </summary>
        private List<ExemptionCode> exemptionCodes;
        private bool showLine;
        /// <summary>
        /// Set before the last column is auto-sized, so that the ColumnWidthChanged raised by that
        /// resize is ignored once instead of resizing again.
        /// </summary>
        private bool updatingLastColumnWidth;

        private IContainer components;
        private OdlButton downExCodeButton;
        private OdlButton upExCodeButton;
        private OdlButton removeExCodeButton;
        private OdlButton addExCodeButton;
        private OdlCheckBox showLineCheckBox;
        private OdlListView exemptionCodesListView;
        private ColumnHeader codeHeader;
        private ColumnHeader descriptionHeader;
        private OdlButton okButton;
        private OdlButton cancelButton;
        private Panel exemptionCodesPanel;
        #endregion


        #region Construction
        public EditExCodesForm(TrapezePlugin trapezePlugin)
        {
            InitializeComponent();

            this.trapezePlugin = trapezePlugin;

            // perform 2nd stage of customisation
            CustomisationHelper.Customise(this);
        }
        #endregion


        #region Properties
        public IEnumerable<ExemptionCode> ExemptionCodes
        {
            get
            {
                return exemptionCodes;
            }

            set
            {
                // Copies the sequence so the dialog's edits never touch the caller's collection; a
                // null value makes the List constructor throw ArgumentNullException.
                exemptionCodes = new List<ExemptionCode>(value);
            }
        }


        public bool ShowLine
        {
            get
            {
                return showLine;
            }

            set
            {
                showLine = value;
            }
        }
        #endregion


        #region Event Handlers
        /// <summary>
        /// The list view is filled before UpdateControlsState runs, because that method reads the
        /// item count and the selection.
        /// </summary>
        private void SettingsAutoExCodesForm_Load(object sender, EventArgs e)
        {
            // restore the previous size and location of the window
            if (Settings.RememberWindowPositions)
            {
                StickyWindow.Restore(this);
            }

            Utilities.AutoSizeLastColumn(exemptionCodesListView);

            SetControlsFromValues();
            UpdateControlsState();
        }


        private void EditExCodesForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            // preserve the form size and location (the form needs to still be open when we do this
            // otherwise it won't know which screen it was open on)
            StickyWindow.Store(this);
        }


        private void exemptionCodesListView_SelectedIndexChanged(object sender, EventArgs e)
        {
            UpdateControlsState();
        }


        /// <summary>
        /// Selected items come in ascending order, so each moves into the slot its predecessor just
        /// left. Example: with A,B,C and B,C selected, B goes to 0 giving B,A,C, then C moves from
        /// 2 to 1 giving B,C,A. Up is only enabled when row 0 is unselected, so Index - 1 is never
        /// negative. Focus and FocusedItem are restored afterwards so the keyboard cursor stays on
        /// the same item.
        /// </summary>
        private void upExCodeButton_Click(object sender, EventArgs e)
        {
            var focusedItem = exemptionCodesListView.FocusedItem;
            foreach (var selectedItem in GetSelectedItems(exemptionCodesListView))
            {
                MoveExemptionCode(selectedItem, selectedItem.Index - 1);
            }

            exemptionCodesListView.Focus();
            exemptionCodesListView.FocusedItem = focusedItem;
        }


        /// <summary>
        /// Walks the selection from the bottom up so that a contiguous block moves together without
        /// items overtaking each other, which mirrors the up handler.
        /// </summary>
        private void downExCodeButton_Click(object sender, EventArgs e)
        {
            var focusedItem = exemptionCodesListView.FocusedItem;
            var selectedItems = GetSelectedItems(exemptionCodesListView);
            for (int i = selectedItems.Length - 1; i >= 0; i--)
            {
                var selectedItem = selectedItems[i];
                MoveExemptionCode(selectedItem, selectedItem.Index + 1);
            }

            exemptionCodesListView.Focus();
            exemptionCodesListView.FocusedItem = focusedItem;
        }


        private void removeExCodeButton_Click(object sender, EventArgs e)
        {
            RemoveSelectedExCodes();
            exemptionCodesListView.Focus();
        }


        /// <summary>
        /// Nothing is added unless the menu yields exactly one code. Otherwise the selection is
        /// cleared, so only the newly appended item at the end ends up selected and focused.
        /// </summary>
        private void addExCodeButton_Click(object sender, EventArgs e)
        {
            ExemptionCode exemptionCode = GetExemptionCodeFromMenu(addExCodeButton);
            if (exemptionCode == null)
            {
                return;
            }

            exemptionCodesListView.Focus();

            UnselectAll(exemptionCodesListView);
            var addedItem = AddExemptionCode(exemptionCode);
            addedItem.Selected = true;
            exemptionCodesListView.FocusedItem = addedItem;
        }


        /// <summary>
        /// The list view and checkbox are copied back only here, so the public properties change
        /// only when OK is clicked.
        /// </summary>
        private void okButton_Click(object sender, EventArgs e)
        {
            // save any new settings
            SetValuesFromControls();

            DialogResult = DialogResult.OK;

            Close();
        }


        private void cancelButton_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;

            Close();
        }


        /// <summary>
        /// Delete works like the Remove button, but focus is already on the list so it is not
        /// reset.
        /// </summary>
        private void exemptionCodesListView_KeyDown(object sender, KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                case Keys.Delete:
                    RemoveSelectedExCodes();
                    break;
            }
        }


        private void exemptionCodesListView_SizeChanged(object sender, EventArgs e)
        {
            try
            {
                Log.Verbose("exemptionCodesListView_SizeChanged called", 1);
                Utilities.AutoSizeLastColumn(exemptionCodesListView);
            }
            catch (Exception exception)
            {
                Log.Error(exception, "Failed to handle exemption code list view size changed");
            }
        }


        /// <summary>
        /// Example: the user drags the first column, so the flag is set and the last column is
        /// auto-sized. The ColumnWidthChanged raised by that resize finds the flag set, clears it
        /// and returns, which stops the handler from looping.
        /// </summary>
        private void exemptionCodesListView_ColumnWidthChanged(object sender, ColumnWidthChangedEventArgs e)
        {
            try
            {
                // ignore the event that we created by auto-sizing the display column
                if (updatingLastColumnWidth)
                {
                    updatingLastColumnWidth = false;
                    return;
                }

                // let the resulting column width change event know not to bother trying to set
                // the column width as we are about to do that now
                updatingLastColumnWidth = true;

                Utilities.AutoSizeLastColumn(exemptionCodesListView);
            }
            catch (Exception exception)
            {
                Log.Error(exception, "Failed to handle exemption code list view size changed");
            }
        }
        #endregion


        #region Overrides
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion


        #region Private Methods
        /// <summary>
        /// Aims the menu at the centre of the control in screen coordinates. The panel's offset is
        /// added because the buttons sit inside exemptionCodesPanel. Example: panel Left 10, button
        /// Left 20, Width 80 gives x = 10 + 20 + 40 = 70 before PointToScreen.
        /// </summary>
        private ExemptionCode GetExemptionCodeFromMenu(Control control)
        {
            int x = exemptionCodesPanel.Left + control.Left + control.Width / 2;
            int y = exemptionCodesPanel.Top + control.Top + control.Height / 2;

            Point point = PointToScreen(new Point(x, y));
            WinPoint winPoint = new WinPoint(point.X, point.Y);
            return GetExemptionCodeFromMenu(winPoint);
        }


        /// <summary>
        /// Returns null when the menu gives zero codes (for example when it is dismissed) or more
        /// than one. The menu result is disposed once it has been converted.
        /// </summary>
        private ExemptionCode GetExemptionCodeFromMenu(WinPoint menuTopLeft)
        {
            using (var codes = trapezePlugin.ShowExemptionCodeMenu(menuTopLeft, Handle))
            {
                var result = ExemptionCodeHelper.FromTrapezeFormat(codes);
                if (result.Count != 1)
                {
                    return null;
                }

                return result[0];
            }
        }


        /// <summary>
        /// The Tag is what SetValuesFromControls reads back, so every list item must be added
        /// through here.
        /// </summary>
        private ListViewItem AddExemptionCode(ExemptionCode exemptionCode)
        {
            var item = new ListViewItem(exemptionCode.Code);
            item.SubItems.Add(exemptionCode.Description);
            item.Tag = exemptionCode;

            exemptionCodesListView.Items.Add(item);

            return item;
        }


        /// <summary>
        /// Works from a snapshot of the selection because removing items changes SelectedItems. If
        /// an item is still focused, selecting it raises SelectedIndexChanged, which refreshes the
        /// control state. Otherwise the state is refreshed directly.
        /// </summary>
        private void RemoveSelectedExCodes()
        {
            var selectedItems = GetSelectedItems(exemptionCodesListView);
            foreach (var item in selectedItems)
            {
                exemptionCodesListView.Items.Remove(item);
            }

            // if we still have a focused item
            if (exemptionCodesListView.FocusedItem != null)
            {
                // make it the new selection
                exemptionCodesListView.FocusedItem.Selected = true;
            }

            // otherwise update the state of the various buttons etc. ourselves
            else
            {
                UpdateControlsState();
            }
        }


        private void SetControlsFromValues()
        {
            // set exemption codes
            exemptionCodesListView.Items.Clear();
            foreach (var exemptionCode in exemptionCodes)
            {
                AddExemptionCode(exemptionCode);
            }

            // set show line
            showLineCheckBox.Checked = showLine;
        }


        /// <summary>
        /// Rebuilds the same list instance in the list view's current order, so the order shown on
        /// screen becomes the order the caller gets.
        /// </summary>
        private void SetValuesFromControls()
        {
            // copy out the exemption codes
            exemptionCodes.Clear();
            foreach (ListViewItem item in exemptionCodesListView.Items)
            {
                exemptionCodes.Add(item.Tag as ExemptionCode);
            }

            // copy out the show line
            showLine = showLineCheckBox.Checked;
        }


        /// <summary>
        /// Copies the selection into an array so callers can move or remove items without changing
        /// the collection they are iterating.
        /// </summary>
        private ListViewItem[] GetSelectedItems(ListView listView)
        {
            var items = new ListViewItem[listView.SelectedItems.Count];
            listView.SelectedItems.CopyTo(items, 0);

            return items;
        }


        private void UnselectAll(ListView listView)
        {
            foreach (ListViewItem item in listView.SelectedItems)
            {
                item.Selected = false;
            }
        }


        /// <summary>
        /// toIndex is a position in the list after the item has been removed. The item is then
        /// reselected so it stays part of the moved block.
        /// </summary>
        private void MoveExemptionCode(ListViewItem item, int toIndex)
        {
            exemptionCodesListView.Items.Remove(item);
            exemptionCodesListView.Items.Insert(toIndex, item);
            item.Selected = true;
        }


        /// <summary>
        /// Takes the first and last selected indices as the topmost and bottommost selected rows.
        /// Example: with three items and rows 1 and 2 selected, up is enabled, but down is disabled
        /// because 2 equals 3 - 1.
        /// </summary>
        private void UpdateControlsState()
        {
            // up / down only applicable when we have a selection that isn't already at the top / bottom
            int selectedCount = exemptionCodesListView.SelectedIndices.Count;
            bool hasSelection = selectedCount > 0;
            bool isTopItemSelected = hasSelection && exemptionCodesListView.SelectedIndices[0] == 0;
            bool IsBottomItemSelected = hasSelection &&
                exemptionCodesListView.SelectedIndices[selectedCount - 1] == exemptionCodesListView.Items.Count - 1;
            upExCodeButton.Enabled = hasSelection && !isTopItemSelected;
            downExCodeButton.Enabled = hasSelection && !IsBottomItemSelected;

            // show line only applicable when we have an exemption code in the list
            showLineCheckBox.Enabled = exemptionCodesListView.Items.Count > 0;

            // remove only applicable when we have a selection
            removeExCodeButton.Enabled = hasSelection;
        }
        #endregion


        #region Windows Form Designer generated code
        /// <summary>
        /// All four list buttons are placed in exemptionCodesPanel, which the offset maths in
        /// GetExemptionCodeFromMenu depends on. OK and Cancel also act as the form's Enter and
        /// Escape buttons.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(EditExCodesForm));
            downExCodeButton = new OdlButton();
            upExCodeButton = new OdlButton();
            removeExCodeButton = new OdlButton();
            addExCodeButton = new OdlButton();
            showLineCheckBox = new OdlCheckBox();
            exemptionCodesListView = new OdlListView();
            codeHeader = new ColumnHeader();
            descriptionHeader = new ColumnHeader();
            okButton = new OdlButton();
            cancelButton = new OdlButton();
            exemptionCodesPanel = new Panel();
            exemptionCodesPanel.SuspendLayout();
            SuspendLayout();
            //
            // downExCodeButton
            //
            resources.ApplyResources(downExCodeButton, "downExCodeButton");
            downExCodeButton.IsSelected = false;
            downExCodeButton.Name = "downExCodeButton";
            downExCodeButton.OdlButtonGroup = OdlButtonGroup.Primary;
            downExCodeButton.UseVisualStyleBackColor = true;
            downExCodeButton.Click += new EventHandler(downExCodeButton_Click);
            //
            // upExCodeButton
            //
            resources.ApplyResources(upExCodeButton, "upExCodeButton");
            upExCodeButton.IsSelected = false;
            upExCodeButton.Name = "upExCodeButton";
            upExCodeButton.OdlButtonGroup = OdlButtonGroup.Primary;
            upExCodeButton.UseVisualStyleBackColor = true;
            upExCodeButton.Click += new EventHandler(upExCodeButton_Click);
            //
            // removeExCodeButton
            //
            resources.ApplyResources(removeExCodeButton, "removeExCodeButton");
            removeExCodeButton.IsSelected = false;
            removeExCodeButton.Name = "removeExCodeButton";
            removeExCodeButton.OdlButtonGroup = OdlButtonGroup.Secondary;
            removeExCodeButton.UseVisualStyleBackColor = true;
            removeExCodeButton.Click += new EventHandler(removeExCodeButton_Click);
            //
            // addExCodeButton
            //
            resources.ApplyResources(addExCodeButton, "addExCodeButton");
            addExCodeButton.IsSelected = false;
            addExCodeButton.Name = "addExCodeButton";
            addExCodeButton.OdlButtonGroup = OdlButtonGroup.Secondary;
            addExCodeButton.UseVisualStyleBackColor = true;
            addExCodeButton.Click += new EventHandler(addExCodeButton_Click);
            //
            // showLineCheckBox
            //
            resources.ApplyResources(showLineCheckBox, "showLineCheckBox");
            showLineCheckBox.BackColor = Color.FromArgb(70, 77, 86);
            showLineCheckBox.ForeColor = Color.White;
            showLineCheckBox.Name = "showLineCheckBox";
            showLineCheckBox.UseVisualStyleBackColor = true;
            //
            // exemptionCodesListView
            //
            resources.ApplyResources(exemptionCodesListView, "exemptionCodesListView");
            exemptionCodesListView.BackColor = Color.FromArgb(50, 55, 63);
            exemptionCodesListView.BorderStyle = BorderStyle.FixedSingle;
            exemptionCodesListView.Columns.AddRange(new ColumnHeader[] { codeHeader, descriptionHeader });
            exemptionCodesListView.ForeColor = Color.White;
            exemptionCodesListView.FullRowSelect = true;
            exemptionCodesListView.HeaderStyle = ColumnHeaderStyle.Nonclickable;
            exemptionCodesListView.HideSelection = false;
            exemptionCodesListView.MouseLocation = new Point(-1, -1);
            exemptionCodesListView.MouseState = MouseState.OUT;
            exemptionCodesListView.Name = "exemptionCodesListView";
            exemptionCodesListView.OwnerDraw = true;
            exemptionCodesListView.UseCompatibleStateImageBehavior = false;
            exemptionCodesListView.View = View.Details;
            exemptionCodesListView.ColumnWidthChanged += new ColumnWidthChangedEventHandler(exemptionCodesListView_ColumnWidthChanged);
            exemptionCodesListView.SelectedIndexChanged += new EventHandler(exemptionCodesListView_SelectedIndexChanged);
            exemptionCodesListView.SizeChanged += new EventHandler(exemptionCodesListView_SizeChanged);
            exemptionCodesListView.KeyDown += new KeyEventHandler(exemptionCodesListView_KeyDown);
            //
            // codeHeader
            //
            resources.ApplyResources(codeHeader, "codeHeader");
            //
            // descriptionHeader
            //
            resources.ApplyResources(descriptionHeader, "descriptionHeader");
            //
            // okButton
            //
            resources.ApplyResources(okButton, "okButton");
            okButton.DialogResult = DialogResult.OK;
            okButton.IsSelected = false;
            okButton.Name = "okButton";
            okButton.OdlButtonGroup = OdlButtonGroup.Primary;
            okButton.UseVisualStyleBackColor = true;
            okButton.Click += new EventHandler(okButton_Click);
            //
            // cancelButton
            //
            resources.ApplyResources(cancelButton, "cancelButton");
            cancelButton.DialogResult = DialogResult.Cancel;
            cancelButton.IsSelected = false;
            cancelButton.Name = "cancelButton";
            cancelButton.OdlButtonGroup = OdlButtonGroup.Secondary;
            cancelButton.UseVisualStyleBackColor = true;
            cancelButton.Click += new EventHandler(cancelButton_Click);
            //
            // exemptionCodesPanel
            //
            resources.ApplyResources(exemptionCodesPanel, "exemptionCodesPanel");
            exemptionCodesPanel.BackColor = Color.Transparent;
            exemptionCodesPanel.Controls.Add(upExCodeButton);
            exemptionCodesPanel.Controls.Add(downExCodeButton);
            exemptionCodesPanel.Controls.Add(exemptionCodesListView);
            exemptionCodesPanel.Controls.Add(addExCodeButton);
            exemptionCodesPanel.Controls.Add(removeExCodeButton);
            exemptionCodesPanel.Name = "exemptionCodesPanel";
            //
            // EditExCodesForm
            //
            AcceptButton = okButton;
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            CancelButton = cancelButton;
            Controls.Add(exemptionCodesPanel);
            Controls.Add(cancelButton);
            Controls.Add(okButton);
            Controls.Add(showLineCheckBox);
            KeyPreview = true;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "EditExCodesForm";
            ShowIcon = false;
            ShowInTaskbar = false;
            FormClosed += new FormClosedEventHandler(EditExCodesForm_FormClosed);
            Load += new EventHandler(SettingsAutoExCodesForm_Load);
            exemptionCodesPanel.ResumeLayout(false);
            ResumeLayout(false);
            PerformLayout();
        }
        #endregion
    }
}
