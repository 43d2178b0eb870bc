// Stands in for the outside imaging engine's exemption-code dialog and menu (OCL_Trapeze.TrapezePlugin
// ShowExemptionCodeDialog, ShowExemptionCodeMenu), which cannot be had. The engine cannot see the program's
// exemption-code groups, so the program hands them in through TrapezePlugin.ExemptionCodeSource.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows.Forms;

namespace OCL_Trapeze
{
    public partial class TrapezePlugin
    {
        /// <summary>The codes offered by the dialog and menu: group name and its codes (source code and replacement text).</summary>
        public static Func<IEnumerable<KeyValuePair<string, TrapezeExemptionCodes>>> ExemptionCodeSource { get; set; }

        internal static List<KeyValuePair<string, TrapezeExemptionCodes>> CodeGroups() =>
            ExemptionCodeSource?.Invoke()?.ToList() ?? new List<KeyValuePair<string, TrapezeExemptionCodes>>();

        private static IEnumerable<Control> Descendants(Control c) => c.Controls.Cast<Control>().SelectMany(k => new[] { k }.Concat(Descendants(k)));

        /// <summary>Lets the user tick the codes (and Show line); on OK the ticked codes replace <paramref name="codes"/>.</summary>
        public void ShowExemptionCodeDialog(ref TrapezeExemptionCodes codes, IntPtr hParent)
        {
            using (var dialog = new ExemptionCodeDialog(codes, CodeGroups()))
                if (dialog.ShowDialog(FromHandle(hParent) ?? FindForm()) == DialogResult.OK) dialog.Apply(codes);
        }

        private ContextMenuStrip _codeMenu;

        /// <summary>Shows the codes as a menu at a screen point; the chosen code, or no codes when the menu is dismissed.</summary>
        public TrapezeExemptionCodes ShowExemptionCodeMenu(WinPoint screenTopLeft, IntPtr hParent)
        {
            var result = new TrapezeExemptionCodes(false);
            // One menu is kept for the control's life: under Mono a dialog opened after a disposed menu fails.
            var menu = _codeMenu = _codeMenu ?? new ContextMenuStrip();
            menu.Items.Clear();
            var groups = CodeGroups();
            var done = false;
            foreach (var group in groups)
            {
                var items = groups.Count == 1 ? menu.Items : ((ToolStripMenuItem)menu.Items.Add(group.Key)).DropDownItems;
                group.Value.GetValues(out var sources, out var replacements);
                for (var i = 0; i < sources.Count; i++)
                {
                    var (code, text) = (sources[i], replacements[i]);
                    items.Add(new ToolStripMenuItem(code, null, (s, e) => { result.Add(code, text); done = true; }) { ShortcutKeyDisplayString = text });
                }
            }
            if (menu.Items.Count == 0) menu.Items.Add("(no exemption codes)").Enabled = false;
            ToolStripDropDownClosedEventHandler closed = (s, e) => done = true;
            menu.Closed += closed;
            // The loop below does not close the menu on a click or Escape elsewhere, so the window's controls do.
            MouseEventHandler click = (s, e) => menu.Close();
            KeyEventHandler escape = (s, e) => { if (e.KeyCode == Keys.Escape) menu.Close(); };
            var window = (FromHandle(hParent) ?? this).FindForm();
            var all = window == null ? new List<Control> { this } : new[] { window }.Concat(Descendants(window)).ToList();
            all.ForEach(c => { c.MouseDown += click; c.KeyDown += escape; });
            menu.Show(new Point(screenTopLeft.X, screenTopLeft.Y));
            while (!done) { Application.DoEvents(); Thread.Sleep(10); }
            Application.DoEvents();
            all.ForEach(c => { c.MouseDown -= click; c.KeyDown -= escape; });
            menu.Closed -= closed;
            window?.Activate();
            return result;
        }
    }

    internal class ExemptionCodeDialog : Form
    {
        private readonly TreeView _tree = new TreeView { CheckBoxes = true, Dock = DockStyle.Fill };
        private readonly CheckBox _showLine = new CheckBox { Text = "Show line", Dock = DockStyle.Bottom };

        public ExemptionCodeDialog(TrapezeExemptionCodes codes, List<KeyValuePair<string, TrapezeExemptionCodes>> groups)
        {
            Text = "Exemption Codes";
            ClientSize = new Size(380, 420);
            codes.GetValues(out var chosen, out _);
            var offered = new HashSet<string>();
            foreach (var group in groups.Concat(new[] { new KeyValuePair<string, TrapezeExemptionCodes>("Other", codes) }))
            {
                group.Value.GetValues(out var sources, out var replacements);
                var node = new TreeNode(group.Key);
                for (var i = 0; i < sources.Count; i++)
                    if (offered.Add(sources[i]))
                        node.Nodes.Add(new TreeNode($"{sources[i]}  {replacements[i]}") { Tag = (sources[i], replacements[i]), Checked = chosen.Contains(sources[i]) });
                if (node.Nodes.Count > 0) _tree.Nodes.Add(node);
            }
            _tree.ExpandAll();
            _tree.AfterCheck += (s, e) => { if (e.Action != TreeViewAction.Unknown) foreach (TreeNode n in e.Node.Nodes) n.Checked = e.Node.Checked; };
            _showLine.Checked = codes.ShowLine;
            Controls.Add(_tree);
            Controls.Add(_showLine);
            AddButtons(this);
        }

        public void Apply(TrapezeExemptionCodes codes)
        {
            codes.Sources.Clear();
            codes.Replacements.Clear();
            foreach (var (code, text) in _tree.Nodes.Cast<TreeNode>().SelectMany(g => g.Nodes.Cast<TreeNode>()).Where(n => n.Checked).Select(n => ((string, string))n.Tag))
                codes.Add(code, text);
            codes.ShowLine = _showLine.Checked;
        }

        /// <summary>Asks for one line of text; null when cancelled.</summary>
        internal static string Prompt(IWin32Window owner, string title, string label)
        {
            using (var form = new Form { Text = title, ClientSize = new Size(340, 90) })
            {
                var box = new TextBox { Dock = DockStyle.Top };
                form.Controls.Add(box);
                form.Controls.Add(new Label { Text = label, Dock = DockStyle.Top });
                AddButtons(form);
                return form.ShowDialog(owner) == DialogResult.OK ? box.Text : null;
            }
        }

        private static void AddButtons(Form form)
        {
            var panel = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 34 };
            var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            var ok = new Button { Text = "OK", DialogResult = DialogResult.OK };
            panel.Controls.AddRange(new Control[] { cancel, ok });
            form.Controls.Add(panel);
            form.AcceptButton = ok;
            form.CancelButton = cancel;
            form.FormBorderStyle = FormBorderStyle.FixedDialog;
            form.StartPosition = FormStartPosition.CenterParent;
            form.MinimizeBox = form.MaximizeBox = form.ShowInTaskbar = false;
        }
    }
}
