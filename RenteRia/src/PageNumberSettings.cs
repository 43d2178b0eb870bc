/*
 * Edits the page-numbering settings kept under a registry key below HKEY_CURRENT_USER. The
 * constructor builds a two-column layout, LoadSettings fills the controls from the key, and OK
 * calls Save. Save marks every wrong field with the error provider and writes the values back only
 * when all of them pass. Positions are nine button-style radio buttons whose Tag holds the
 * position number, read and set through the Position property. Fields missing from the key fall
 * back to defaults such as bottom-centre and the pattern "Page #".
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Win32;
using RenteRia.Properties;

namespace RenteRia
{
    /// <summary>
    /// Dialog that edits the page-number settings stored under the registry root it is given
    /// (value names from RegKeys, positions from Positions).
    /// </summary>
    public class PageNumberSettings : Form
    {
        /// <summary>
        /// Subkey path under HKEY_CURRENT_USER, opened or created on each load and each save.
        /// </summary>
        private readonly string _regRoot;
        /// <summary>
        /// Index i holds position i + 1; all nine sit in one table, so checking one unchecks the
        /// others.
        /// </summary>
        private readonly RadioButton[] _positionButtons = new RadioButton[9];
        private readonly TextBox _patternTextBox = new TextBox { Width = 200 };
        private readonly TextBox _startNumTextBox = new TextBox { Width = 80 };
        private readonly TextBox _marginTextBox = new TextBox { Width = 80 };
        private readonly ComboBox _marginUnitsComboBox = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList };
        private readonly ComboBox _numberingTypeComboBox = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 200 };
        private readonly NumericUpDown _numberLengthUpDown = new NumericUpDown { Minimum = 1, Maximum = 12 };
        private readonly CheckBox _displayZerosCheckBox = new CheckBox { Text = "Display leading zeros", AutoSize = true };
        private readonly ErrorProvider _errorProvider = new ErrorProvider();

        // Grid cells (row, column) of the positions, in Positions order 1..9.
        private static readonly Point[] PositionCells =
        {
            new Point(0, 0), new Point(0, 1), new Point(0, 2), new Point(1, 2), new Point(2, 2),
            new Point(2, 1), new Point(2, 0), new Point(1, 0), new Point(1, 1)
        };

        /// <summary>
        /// Same order as PositionCells, so icon i is drawn on the button placed at cell i.
        /// </summary>
        private static readonly Icon[] PositionIcons =
        {
            Resources.topLeft_Icon, Resources.topCentre_Icon, Resources.topRight_Icon, Resources.centreRight_Icon,
            Resources.bottomRight_Icon, Resources.bottomCentre_Icon, Resources.bottomLeft_Icon,
            Resources.centreLeft_Icon, Resources.centre_Icon
        };

        public PageNumberSettings(string regRoot)
        {
            _regRoot = regRoot;
            Text = "Page Numbering Settings";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            StartPosition = FormStartPosition.CenterParent;
            // The dialog grows or shrinks to fit the table laid out below.
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;
            _errorProvider.Icon = Resources.error_icon;

            var positions = new TableLayoutPanel { RowCount = 3, ColumnCount = 3, AutoSize = true };
            for (int i = 0; i < 9; i++)
            {
                _positionButtons[i] = new RadioButton
                {
                    Appearance = Appearance.Button, Size = new Size(32, 32), Image = PositionIcons[i].ToBitmap(),
                    Tag = i + 1
                };
                // TableLayoutPanel takes the column before the row, so Y goes first: position 4,
                // index 3, cell (1, 2), lands in row 1, column 2, the centre-right spot.
                positions.Controls.Add(_positionButtons[i], PositionCells[i].Y, PositionCells[i].X);
            }
            _marginUnitsComboBox.Items.AddRange(new object[] { "Inches", "Millimetres" });
            _numberingTypeComboBox.Items.AddRange(new object[] { "Page numbers in each document", "Bates numbers across documents" });

            var ok = new Button { Text = "OK" };
            var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            // The dialog closes with OK only when Save succeeds; otherwise it stays open with the
            // error icons shown.
            ok.Click += (s, e) => { if (Save()) DialogResult = DialogResult.OK; };
            AcceptButton = ok;
            CancelButton = cancel;

            var layout = new TableLayoutPanel { ColumnCount = 2, AutoSize = true, Dock = DockStyle.Fill, Padding = new Padding(8) };
            // Adds a label and its control as one row of the two-column table; an empty label
            // keeps the control in the second column.
            void Row(string label, Control control)
            {
                layout.Controls.Add(new Label { Text = label, AutoSize = true, Anchor = AnchorStyles.Left });
                layout.Controls.Add(control);
            }
            Row("Position:", positions);
            Row("Pattern (# page number, * total pages):", _patternTextBox);
            Row("Numbering:", _numberingTypeComboBox);
            Row("Start number:", _startNumTextBox);
            Row("Number length:", _numberLengthUpDown);
            Row("", _displayZerosCheckBox);
            Row("Margin:", _marginTextBox);
            Row("Margin units:", _marginUnitsComboBox);
            var buttons = new FlowLayoutPanel { AutoSize = true };
            buttons.Controls.AddRange(new Control[] { ok, cancel });
            Row("", buttons);
            Controls.Add(layout);

            LoadSettings();
        }

        /// <summary>The position chosen, 1 to 9 (see Positions).</summary>
        public int Position
        {
            // The first checked button's Tag gives the number; with none checked, bottom-centre is
            // returned.
            get => Array.Find(_positionButtons, b => b.Checked) is RadioButton b ? (int)b.Tag : Positions.bottomCenterTrapezeAnnotationSizeLocation;
            // Out-of-range values are clamped: 0 selects position 1 (index 0) and 15 selects
            // position 9 (index 8).
            set => _positionButtons[Math.Max(1, Math.Min(9, value)) - 1].Checked = true;
        }

        private void LoadSettings()
        {
            // CreateSubKey opens the key or creates it empty, so a first run reads every default
            // passed to GetValue.
            using (var key = Registry.CurrentUser.CreateSubKey(_regRoot))
            {
                // The integer fields are read with (int) casts, matching the DWORD values Save
                // writes from ints.
                Position = (int)key.GetValue(RegKeys.POSTION, Positions.bottomCenterTrapezeAnnotationSizeLocation);
                _patternTextBox.Text = (string)key.GetValue(RegKeys.TEXTPATTERN, "Page #");
                _numberingTypeComboBox.SelectedIndex = (int)key.GetValue(RegKeys.NUMBERINGTYPE, 0);
                // Read through ToString, so the start number loads whatever value type is stored.
                _startNumTextBox.Text = key.GetValue(RegKeys.STARTNUM, 1).ToString();
                _numberLengthUpDown.Value = (int)key.GetValue(RegKeys.NUMBERLENGTH, 1);
                _displayZerosCheckBox.Checked = (int)key.GetValue(RegKeys.DISPLAYZEROS, 0) != 0;
                // The margin is kept as text, as Save writes it, so it comes back exactly as
                // typed.
                _marginTextBox.Text = (string)key.GetValue(RegKeys.MARGIN, "0.5");
                _marginUnitsComboBox.SelectedIndex = (int)key.GetValue(RegKeys.MARGINUNITS, 0);
            }
        }

        /// <summary>Checks the fields and writes them under the registry root; false when a field is wrong.</summary>
        private bool Save()
        {
            _errorProvider.Clear();
            string pattern = _patternTextBox.Text;
            bool ok = true;
            // Each check below runs even after an earlier one fails, so every wrong field gets its
            // error icon in one pass; Fail only sets the error and returns false.
            if (pattern.Length == 0)
            {
                ok = Fail(_patternTextBox, Resources.noEmptyPatternError);
            }
            else if (!HasUnescapedHash(pattern))
            {
                ok = Fail(_patternTextBox, Resources.noUnEscapedCharError);
            }
            // The startNum from this parse is the value written when all checks pass.
            if (!int.TryParse(_startNumTextBox.Text, out int startNum))
            {
                ok = Fail(_startNumTextBox, Resources.mustBeANumberError);
            }
            // The margin is only checked for parsing with the current culture; the typed text, not
            // the parsed number, is stored.
            if (!double.TryParse(_marginTextBox.Text, out _))
            {
                ok = Fail(_marginTextBox, Resources.mustBeANumberError);
            }
            if (!ok)
            {
                return false;
            }
            // Bates numbering (index 1) with a '*' anywhere in the pattern asks for confirmation;
            // any answer but Yes keeps the dialog open without saving.
            if (_numberingTypeComboBox.SelectedIndex == 1 && pattern.Contains("*")
                && MessageBox.Show(this, Resources.batesWithTotalNumberingWarning, Resources.pageNumberWarningTitle,
                                   MessageBoxButtons.YesNo, MessageBoxIcon.Warning) != DialogResult.Yes)
            {
                return false;
            }

            using (var key = Registry.CurrentUser.CreateSubKey(_regRoot))
            {
                key.SetValue(RegKeys.POSTION, Position);
                key.SetValue(RegKeys.TEXTPATTERN, pattern);
                key.SetValue(RegKeys.NUMBERINGTYPE, _numberingTypeComboBox.SelectedIndex);
                key.SetValue(RegKeys.STARTNUM, startNum);
                // The next number is reset to the start number on every save.
                key.SetValue(RegKeys.NEXTNUM, startNum);
                key.SetValue(RegKeys.NUMBERLENGTH, (int)_numberLengthUpDown.Value);
                key.SetValue(RegKeys.DISPLAYZEROS, _displayZerosCheckBox.Checked ? 1 : 0);
                key.SetValue(RegKeys.MARGIN, _marginTextBox.Text);
                key.SetValue(RegKeys.MARGINUNITS, _marginUnitsComboBox.SelectedIndex);
            }
            return true;
        }

        private bool Fail(Control control, string message)
        {
            _errorProvider.SetError(control, message);
            return false;
        }

        // A # preceded by a backslash is a literal #; at least one # must stand for the number.
        private static bool HasUnescapedHash(string pattern)
        {
            // A backslash skips the character after it: "No. \##" finds the # at index 6 and
            // returns true, while "Page \#" returns false; a trailing backslash just ends the
            // loop.
            for (int i = 0; i < pattern.Length; i++)
            {
                if (pattern[i] == '\\')
                {
                    i++;
                }
                else if (pattern[i] == '#')
                {
                    return true;
                }
            }
            return false;
        }
    }
}
