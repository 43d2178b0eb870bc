using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using RapidRedact;
using RapidRedact.ExCodeGroups;

using OCL_Persist;
using OCL_UI;

namespace RapidRedactSharedUI.ExCodeGroups
{
	/// <summary>
	/// A form for configuring an exemption codes group, consisting of:
	/// <list type="bullet">
	/// <item>
	/// <description>a name for the group</description>
	/// </item>
	/// <item>
	/// <description>a tree of exemption codes and submenus</description>
	/// </item>
	/// </list>
	/// </summary>
	public partial class EditExCodeGroupForm : OdlForm
	{
		private TreeNode _groupNode;
		private bool _editEnabled;
		private readonly ICollection<string> _existingNames;
		private MessageBoxNotifier _notifier;

		private const int TPZ_TEXT_LIMIT = 255;
		/// <summary>
		/// Depth counts edges below the group node, which is depth 0. A code can go under a menu at
		/// depth 19, so codes sit at most 20 below the group; a sub-menu can only go under a menu
		/// at depth 18 or less.
		/// </summary>
		private const int MaxDepth = 19;

		public EditExCodeGroupForm(ExCodeGroup group, ICollection<string> existingNames)
		{
			InitializeComponent();
			CustomisationHelper.Customise(this);
			errorProvider.SetIconPadding(groupNameTextBox, 6);
			groupNameTextBox.MaxLength = TPZ_TEXT_LIMIT;
			Group = group;
			SetEditState(group);
			_existingNames = existingNames;
			_notifier = new MessageBoxNotifier(this);
		}

		private void SetEditState(ExCodeGroup group)
		{
			// A null group means a new group, so it is editable. Only groups with User storage can
			// be changed, and the rest open read-only with just a Close button.
			if (group == null || group.Storage == ExCodeGroupStorage.User)
			{
				_editEnabled = true;
				return;
			}

			_editEnabled = false;
			groupNameTextBox.Enabled = false;
			okButton.Visible = false;
			cancelButton.Text = "Close";
		}

		#region Public interface ***************************

		/// <summary>
		/// The edited exemption code group, or <c>null</c> if editing was cancelled.
		/// </summary>
		public ExCodeGroup Group { get; private set; }

		#endregion

		#region Add items **********************************

		private TreeNode AddExemptionCode()
		{
			var newNodeParent = GetSelectedNode();
			if (GetDepth(newNodeParent) > MaxDepth)
			{
				OdlMessageBox.Show(this, "Cannot add exemption code, you have reached the maximum menu depth.",
					"Add Exemption Code");
				return null;
			}

			var form = new EditExCodeForm();
			if (form.ShowDialog(this) != DialogResult.OK)
				return null;
			var newNode = MakeNode(new ExCodeLeaf(form.ExemptionCode));

			// When a code is selected, the new item is inserted straight after it in the same
			// parent. When a menu or the group is selected, or nothing is selected, the item is
			// appended inside it.
			if (!IsMenu(newNodeParent))
				return AddSibling(newNode, newNodeParent);

			return AddChild(newNode, newNodeParent);
		}

		private TreeNode AddSubmenu()
		{
			var newNodeParent = GetSelectedNode();
			// A sub-menu is checked one level deeper than a code because it will later take
			// children of its own. With MaxDepth 19, a selected node at depth 19 still accepts a
			// code but refuses a sub-menu.
			if (GetDepth(newNodeParent) + 1 > MaxDepth)
			{
				OdlMessageBox.Show(this, "Cannot add a sub-menu, you have reached the maximum menu depth.",
					"Add Sub-menu");
				return null;
			}

			var form = new EditExCodeSubmenuForm();
			if (form.ShowDialog(this) != DialogResult.OK)
				return null;
			var newNode = MakeNode(form.Submenu);

			if (IsMenu(newNodeParent))
				AddChild(newNode, newNodeParent);
			else
				AddSibling(newNode, newNodeParent);

			return newNode;
		}

		private int GetDepth(TreeNode node)
		{
			// This is the recursion's base case and relies on every node being a descendant of
			// _groupNode. A node outside that subtree would walk up to a null Parent and throw.
			if (node == _groupNode)
				return 0;

			return GetDepth(node.Parent) + 1;
		}

		private static TreeNode AddChild(TreeNode newNode, TreeNode parent)
		{
			parent.Nodes.Add(newNode);
			parent.Expand();
			return newNode;
		}

		private static TreeNode AddSibling(TreeNode newNode, TreeNode sibling)
		{
			var index = sibling.Index + 1;
			// The sibling is never the group node, because the group node is always a menu and so
			// takes the AddChild path. This means Parent is not null here.
			sibling.Parent.Nodes.Insert(index, newNode);
			return newNode;
		}

		#endregion

		#region Edit items *********************************

		private void EditItem(TreeNode node)
		{
			if (IsMenu(node))
				EditSubmenu(node);
			else
				EditExemptionCode(node);
		}

		private void EditSubmenu(TreeNode node)
		{
			// Don't edit the group node
			if (node == _groupNode)
				return;

			var form = new EditExCodeSubmenuForm((ExCodeSubmenu)node.Tag);
			if (form.ShowDialog(this) != DialogResult.OK)
				return;

			Update(node, form.Submenu);
		}

		private void EditExemptionCode(TreeNode node)
		{
			var leaf = (ExCodeLeaf)node.Tag;
			var form = new EditExCodeForm(leaf.ExemptionCode);
			if (form.ShowDialog(this) != DialogResult.OK)
				return;

			leaf = new ExCodeLeaf(form.ExemptionCode);
			Update(node, leaf);
		}

		private static void Update(TreeNode node, IExCodeGroupItem item)
		{
			node.Tag = item;
			node.Text = item.Name;
			node.ToolTipText = GetDescription(item);
		}

		#endregion

		#region Delete items *******************************

		private void DeleteItem(TreeNode node)
		{
			if (node == _groupNode)
			{
				OdlMessageBox.Show(this, "Cannot delete the whole group.", "Delete Group",
					MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return;
			}

			if (IsMenu(node))
				DeleteSubmenu(node);
			else
				DeleteExemptionCode(node);
		}

		private void DeleteSubmenu(TreeNode node)
		{
			if (!ConfirmDeleteSubmenu(node))
				return;

			node.Parent.Nodes.Remove(node);
		}

		private bool ConfirmDeleteSubmenu(TreeNode node)
		{
			var menu = (ExCodeSubmenu)node.Tag;
			var exCodeCount = CountExCodes(node);
			var message = GetDeleteMessage(exCodeCount, menu);

			return _notifier.AskYesNo("Delete Menu", message,
					MessageBoxDefaultButton.Button2) == DialogResult.Yes;
		}

		private static string GetDeleteMessage(int exCodeCount, ExCodeSubmenu menu)
		{
			switch (exCodeCount)
			{
				case 0:
					return $"Delete empty sub-menu \"{menu.Name}\"?";

				case 1:
					return $"Delete sub-menu \"{menu.Name}\", including 1 exemption code?";

				default:
					return $"Delete sub-menu \"{menu.Name}\", including {exCodeCount} exemption codes?";
			}
		}

		private static int CountExCodes(TreeNode node)
		{
			if (!IsMenu(node))
				return 1; // This is an exemption code

			var total = 0;
			foreach (TreeNode child in node.Nodes)
			{
				total += CountExCodes(child);
			}
			return total;
		}

		private void DeleteExemptionCode(TreeNode node)
		{
			if (!ConfirmDeleteExCode(node))
				return;

			node.Parent.Nodes.Remove(node);
		}

		private bool ConfirmDeleteExCode(TreeNode node)
		{
			var exCode = (ExCodeLeaf)node.Tag;
			var message = $"Delete exemption code \"{exCode.Name}\"?";

			return _notifier.AskYesNo("Delete Exemption Code", message,
					 MessageBoxDefaultButton.Button2) == DialogResult.Yes;
		}

		#endregion

		#region Move items *********************************

		private void MoveItemUp()
		{
			var node = GetSelectedNode();
			var newIndex = GetUpIndex(node);
			if (!newIndex.HasValue)
				return;

			var parent = node.Parent;
			// Removing and re-inserting at the same collection reorders the node. After the
			// removal, index - 1 and index + 1 still point at the intended slot.
			parent.Nodes.Remove(node);
			parent.Nodes.Insert(newIndex.Value, node);
			// Re-selecting is needed because removing the node from the tree may change the
			// selection, which would leave the buttons out of step with the moved node.
			menuTreeView.SelectedNode = node;
		}

		private void MoveItemLeft()
		{
			var node = GetSelectedNode();
			var newIndex = GetLeftIndex(node);
			if (!newIndex.HasValue)
				return;

			var oldParent = node.Parent;
			// The node is removed before inserting, so the index taken from the old parent's Index
			// stays valid. The old parent is not a descendant of the node, so its Index does not
			// shift.
			oldParent.Nodes.Remove(node);
			oldParent.Parent.Nodes.Insert(newIndex.Value, node);
			menuTreeView.SelectedNode = node;
		}

		private void MoveItemRight()
		{
			var node = GetSelectedNode();
			var parent = node.Parent;
			var newParent = GetRightParent(node);
			if (newParent == null)
			{
				var form = new EditExCodeSubmenuForm();
				if (form.ShowDialog(this) != DialogResult.OK)
					return;

				newParent = MakeNode(form.Submenu);
				// When there is no menu above the node among its siblings, a new sub-menu is
				// inserted at the node's own index. The node then moves into it, so the net effect
				// is to wrap the node in place.
				parent.Nodes.Insert(node.Index, newParent);
			}

			parent.Nodes.Remove(node);
			newParent.Nodes.Add(node);
			menuTreeView.SelectedNode = node;
		}

		private void MoveItemDown()
		{
			var node = GetSelectedNode();
			var newIndex = GetDownIndex(node);
			if (!newIndex.HasValue)
				return;

			var parent = node.Parent;
			parent.Nodes.Remove(node);
			parent.Nodes.Insert(newIndex.Value, node);
			menuTreeView.SelectedNode = node;
		}

		private int? GetUpIndex(TreeNode node)
		{
			var index = node.Index;
			// The group node has Index 0, so it can never move up. This same null result disables
			// the move-up button.
			return index <= 0 ? (int?)null : index - 1;
		}

		private int? GetDownIndex(TreeNode node)
		{
			if (node == _groupNode)
				return null;

			var index = node.Index;
			var parent = node.Parent;
			return index >= parent.Nodes.Count - 1 ? (int?)null : index + 1;
		}

		private int? GetLeftIndex(TreeNode node)
		{
			// Don't move the group node
			if (node == _groupNode)
				return null;

			var parent = node.Parent;

			// Group menu already top level
			if (parent == _groupNode)
				return null;

			// The node lands straight after its old parent within the grandparent. For example, a
			// node inside a menu at index 2 moves out to index 3.
			return parent.Index + 1;
		}

		private TreeNode GetRightParent(TreeNode node)
		{
			// Cannot move group menu
			if (node == _groupNode)
				return null;

			var parent = node.Parent;
			// The node attaches to the nearest earlier sibling that is a menu, skipping codes in
			// between, and is appended as that menu's last child. Later siblings are not
			// considered.
			for (var index = node.Index - 1; index >= 0; index--)
			{
				var next = parent.Nodes[index];
				if (IsMenu(next))
					return next;
			}
			return null;
		}

		#endregion

		#region Miscellaneous ******************************

		/// <summary>
		/// Gets the selected item in the tree view, or the group's menu item if nothing's selected.
		/// </summary>
		private TreeNode GetSelectedNode()
		{
			return menuTreeView.SelectedNode ?? _groupNode;
		}

		/// <summary>
		/// Sets the enabled state of controls based on the currently-selected item.
		/// </summary>
		private void UpdateControls()
		{
			var node = GetSelectedNode();

			addButton.Enabled = _editEnabled;

			// the top level can't be changed
			var canChange = _editEnabled && node != _groupNode;
			editButton.Enabled = canChange;
			deleteButton.Enabled = canChange;

			moveUpButton.Enabled = _editEnabled && GetUpIndex(node) != null;
			moveLeftButton.Enabled = _editEnabled && GetLeftIndex(node) != null;
			// Move right stays enabled even when no earlier sibling is a menu, because
			// MoveItemRight can create a new wrapping sub-menu in that case.
			moveRightButton.Enabled = _editEnabled && node != _groupNode;
			moveDownButton.Enabled = _editEnabled && GetDownIndex(node) != null;
		}

		private bool IsValid()
		{
			return GroupNameIsValid(groupNameTextBox.Text) && NodeIsValid(_groupNode);
		}

		private bool GroupNameIsValid(string name)
		{
			if (!NameIsValid(name))
			{
				errorProvider.SetError(groupNameTextBox, "Please provide a name for the group.");
				return false;
			}

			// The match is exact through the collection's Contains, with no trimming. When editing
			// an existing group, callers presumably leave that group's own name out of
			// existingNames; otherwise saving without a rename would be refused.
			if (_existingNames.Contains(name))
			{
				var message = $"There is already a group with the name \"{name}\"; please change the name.";
				OdlMessageBox.Show(this, message, "Group Name");
				errorProvider.SetError(groupNameTextBox, message);
				return false;
			}

			return true;
		}

		private bool WarnEmptyGroup()
		{
			// The group node is selected first, so a code added from the prompt goes into the
			// group itself, since AddExemptionCode uses the selection as its parent.
			menuTreeView.SelectedNode = _groupNode;

			var message = "A valid group contains one or more exemptions.";
			var question = "Add an exemption?";

			var dialogResult = _notifier.AskAdd("Save Group", question, message);
			if (dialogResult == DialogResult.OK)
				AddExemptionCode();

			return false;
		}

		private bool NodeIsValid(TreeNode node)
		{
			if (!IsMenu(node))
				return true;

			// An empty submenu or an empty group is invalid.
			if (node.Nodes.Count == 0)
				return node != _groupNode ? WarnEmptySubmenu(node) : WarnEmptyGroup();

			foreach (TreeNode child in node.Nodes)
			{
				if (!NodeIsValid(child))
					return false;
			}

			return true;
		}

		private bool WarnEmptySubmenu(TreeNode menuNode)
		{
			var menu = (ExCodeSubmenu)menuNode.Tag;

			// The empty menu is selected first, so the code added from the prompt is placed inside
			// this menu.
			menuTreeView.SelectedNode = menuNode;
			var message = $"The menu \"{menu.Name}\" is empty, a valid menu contains one or more exemptions.";
			var question = "Add an exemption?";

			var dialogResult = _notifier.AskAdd("Save Group", question, message);
			if (dialogResult == DialogResult.OK)
				AddExemptionCode();

			return false;
		}

		private ExCodeGroup MakeGroupFromFields()
		{
			var name = GetNameFromFields();
			var description = GetDescriptionFromFields(name);
			var items = MakeItems(_groupNode);
			var regions = MakeLanguageCodes();
			var storage = GetStorage();

			return new ExCodeGroup(name, description, items, regions, storage);
		}

		private string GetNameFromFields()
		{
			var newName = groupNameTextBox.Text;
			if (!NameIsValid(newName))
				throw new InvalidOperationException("Please enter a valid name");
			return newName;
		}

		private string GetDescriptionFromFields(string newName)
		{
			// Don't change the description, as it's currently not configurable
			if (Group != null && Group.Name == newName)
				return Group.Description;

			// New items and items where the description was the name, get the description from the name
			return newName;
		}

		private ExCodeGroupStorage GetStorage()
		{
			return Group?.Storage ?? ExCodeGroupStorage.User;
		}

		private List<IExCodeGroupItem> MakeItems(TreeNode node)
		{
			var items = new List<IExCodeGroupItem>();
			foreach (TreeNode child in node.Nodes)
			{
				var item = IsMenu(child)
					? MakeMenuItem(child)
					: MakeLeafItem(child);
				items.Add(item);
			}
			return items;
		}

		private IExCodeGroupItem MakeMenuItem(TreeNode node)
		{
			var menu = (ExCodeSubmenu)node.Tag;
			// The submenu object held in Tag is reused. Its items are cleared and then refilled
			// from the current child nodes, so nodes that were moved or deleted in the tree are
			// reflected in the result.
			menu.ClearItems();

			var children = MakeItems(node);
			foreach (var child in children)
			{
				menu.Add(child);
			}
			return menu;
		}

		private static IExCodeGroupItem MakeLeafItem(TreeNode node)
		{
			return (ExCodeLeaf)node.Tag;
		}

		private List<ExCodeRegion> MakeLanguageCodes()
		{
			var list = new List<ExCodeRegion>();
			if (Group == null)
				return list;

			foreach (var code in Group.Regions)
			{
				list.Add(code);
			}
			return list;
		}

		private void PopulateControlsFromGroup(ExCodeGroup group)
		{
			var isNew = group == null;
			// Default to an empty group
			if (isNew)
				group = new ExCodeGroup("New group", ExCodeGroupStorage.User);

			PopulateNameControlFromGroup(group, isNew);

			menuTreeView.Nodes.Clear();
			_groupNode = MakeNode(group);
			menuTreeView.Nodes.Add(_groupNode);
			_groupNode.ExpandAll();
		}

		private void PopulateNameControlFromGroup(ExCodeGroup group, bool isNew)
		{
			groupNameTextBox.Text = group.Name;

			// For a new group select the default name so can be easily overwritten,
			// for an existing group position the cursor at the end of the text.
			if (isNew)
			{
				groupNameTextBox.SelectionStart = 0;
				groupNameTextBox.SelectionLength = groupNameTextBox.Text.Length;
			}
			else
			{
				groupNameTextBox.SelectionStart = groupNameTextBox.Text.Length;
				groupNameTextBox.SelectionLength = 0;
			}
		}

		/// <summary>
		/// Returns the description, or <c>null</c> if the description is blank or the same as
		/// the name.
		/// </summary>
		/// <param name="item">The exemption code group item to read.
		/// Cannot be <c>null</c>.</param>
		/// <returns>The description, or <c>null</c> if the description isn't provided.</returns>
		private static string GetDescription(IExCodeGroupItem item)
		{
			var description = item.Description;
			// A description that is blank or equal to the name gives no tooltip, which avoids a
			// tooltip that only repeats the node text.
			return description == null || description.Trim().Length == 0 || description == item.Name
				? null
				: description;
		}

		private void SetDialogTitle(string groupName)
		{
			Text = NameIsValid(groupName)
				? $"{groupName} - Exemption Codes Group"
				: "Unnamed Exemption Codes Group";
		}

		/// <summary>
		/// True if the name is not null and contains something other than whitespace.
		/// </summary>
		/// <param name="name">The name to check.</param>
		/// <returns>True if the name is valid.</returns>
		private static bool NameIsValid(string name)
		{
			return name != null && name.Trim().Length > 0;
		}

		#endregion

		#region Node management for tree view **************

		/// <summary>
		/// Returns a node, using the tag, text, image and tool tip derived from the exemption
		/// code group item.
		/// </summary>
		/// <param name="item">The exemption code group item to use to derive the information
		/// for the new node. Can be <c>null</c> in which case an empty node with the menu image is returned.</param>
		/// <returns>The node.</returns>
		private static TreeNode MakeNode(IExCodeGroupItem item)
		{
			if (item == null)
				return MakeNode(true);

			var node = item.IsMenu
				? MakeNode(true)
				: MakeNode(false);

			if (item.IsMenu)
				AddChildren(node, (ExCodeMenu)item);

			Update(node, item);
			return node;
		}

		private static TreeNode MakeNode(bool isMenu)
		{
			// The image indexes match the ImageList order set in the designer, where 0 is for a
			// code and 1 is for a menu.
			var imageIndex = isMenu ? 1 : 0;
			return new TreeNode("", imageIndex, imageIndex);
		}

		private static void AddChildren(TreeNode parent, ExCodeMenu menu)
		{
			foreach (var item in menu.Items)
			{
				var node = MakeNode(item);
				parent.Nodes.Add(node);
			}
		}

		/// <summary>
		/// True if the node is for a submenu, or false if it is for an exemption code.
		/// </summary>
		/// <param name="node">The node to examine. Cannot be <c>null</c>.</param>
		private static bool IsMenu(TreeNode node)
		{
			return ((IExCodeGroupItem)node.Tag).IsMenu;
		}

		#endregion

		#region Event handlers

		private void EditExCodeGroupForm_Load(object sender, EventArgs e)
		{
			StickyWindow.Restore(this);
			PopulateControlsFromGroup(Group);
			UpdateControls();
			ThemeHelper.InitializeMenu(AddNodeContextMenu);
		}

		// Store only on FormClosed, not FormClosing, to avoid storing
		// position and size when the form's cancelled.
		private void EditExCodeGroupForm_FormClosed(object sender, FormClosedEventArgs e)
		{
			StickyWindow.Store(this);
		}

		private void menuTreeView_AfterSelect(object sender, TreeViewEventArgs e)
		{
			UpdateControls();
		}

		private void groupNameTextBox_TextChanged(object sender, EventArgs e)
		{
			errorProvider.SetError(groupNameTextBox, null);

			// Update the dialog title and group name
			var newName = groupNameTextBox.Text;
			SetDialogTitle(newName);
			// TextChanged can fire from PopulateNameControlFromGroup before _groupNode has been
			// created, which is why this null check is needed.
			if (_groupNode != null)
				_groupNode.Text = newName;
		}

		/// <summary>
		/// Shows the context menu to give a choice of new items to add.
		/// </summary>
		private void addButton_Click(object sender, EventArgs e)
		{
			errorProvider.SetError(addButton, null);
			var p = new Point(0, addButton.Height + 1);
			AddNodeContextMenu.Show(addButton, p);
		}

		/// <summary>
		/// If adding is cancelled or refused, AddExemptionCode returns null and the current
		/// selection is kept.
		/// </summary>
		private void addExemptionCodeToolStripMenuItem_Click(object sender, EventArgs e)
		{
			// If selected node isn't changed, nothing was added, so don't update the selection
			menuTreeView.SelectedNode = AddExemptionCode() ?? menuTreeView.SelectedNode;
		}

		private void addSubmenuToolStripMenuItem_Click(object sender, EventArgs e)
		{
			// If selected node isn't changed, nothing was added, so don't update the selection
			menuTreeView.SelectedNode = AddSubmenu() ?? menuTreeView.SelectedNode;
		}

		private void editButton_Click(object sender, EventArgs e)
		{
			var node = GetSelectedNode();
			EditItem(node);
		}

		private void menuTreeView_NodeMouseDoubleClick(object sender, TreeNodeMouseClickEventArgs e)
		{
			if (_editEnabled)
				EditItem(e.Node);
		}

		private void deleteButton_Click(object sender, EventArgs e)
		{
			var node = GetSelectedNode();
			DeleteItem(node);
		}

		private void moveUpButton_Click(object sender, EventArgs e)
		{
			MoveItemUp();
		}

		private void moveLeftButton_Click(object sender, EventArgs e)
		{
			MoveItemLeft();
		}

		private void moveRightButton_Click(object sender, EventArgs e)
		{
			MoveItemRight();
		}

		private void moveDownButton_Click(object sender, EventArgs e)
		{
			MoveItemDown();
		}

		private void menuTreeView_KeyDown(object sender, KeyEventArgs e)
		{
			switch (e.KeyCode)
			{
				case Keys.Delete:
					if (!_editEnabled)
						break;
					var node = GetSelectedNode();
					DeleteItem(node);
					break;
			}
		}

		private void okButton_Click(object sender, EventArgs e)
		{
			if (!IsValid())
			{
				// Setting DialogResult to None cancels the close that okButton's designer-set
				// DialogResult of OK would otherwise cause, so the dialog stays open after
				// validation fails.
				DialogResult = DialogResult.None;
				return;
			}

			// Make the new exemption code menu
			Group = MakeGroupFromFields();
		}

		private void cancelButton_Click(object sender, EventArgs e)
		{
			Close();
		}

		#endregion
	}
}
