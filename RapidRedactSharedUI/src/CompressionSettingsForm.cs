/*
 * Dialog with one label and drop-down per entry in Rows. Each drop-down offers only that colour
 * type's allowed methods and starts on the saved setting. Clicking OK copies every selection into
 * Compressions and, if requested, into the settings. A cancelled dialog leaves Compressions empty.
 */
using OCL_Trapeze;
using OCL_UI;
using RapidRedact;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace RapidRedactSharedUI
{
    /// <summary>
    /// Picks the TIFF compression for each colour depth, starting from the saved ones. With
    /// saveOnOk, OK also writes them to the settings.
    /// </summary>
    public class CompressionSettingsForm : OdlForm
    {
        /// <summary>
        /// The first method in each row is the fallback when the saved method is not in that row's
        /// list. The order of the rows sets their order on screen.
        /// </summary>
        private static readonly (ColourType Type, string Name, CompressionMethod[] Methods)[] Rows =
        {
            (ColourType.AutoBW, "Black and white", new[] { CompressionMethod.G4Fax, CompressionMethod.LZW, CompressionMethod.None }),
            (ColourType.Grey8, "16 greys", new[] { CompressionMethod.LZW, CompressionMethod.None }),
            (ColourType.Grey16, "256 greys", new[] { CompressionMethod.LZW, CompressionMethod.JPEG, CompressionMethod.None }),
            (ColourType.Colour8, "16 colors", new[] { CompressionMethod.LZW, CompressionMethod.None }),
            (ColourType.Colour16, "256 colors", new[] { CompressionMethod.LZW, CompressionMethod.None }),
            (ColourType.Colour16_5, "24-bit color", new[] { CompressionMethod.LZW, CompressionMethod.JPEG, CompressionMethod.None }),
        };

        private readonly bool _saveOnOk;
        /// <summary>
        /// The combos are kept by colour type, so OK can read each selection back against its type.
        /// </summary>
        private readonly Dictionary<ColourType, ComboBox> _combos = new Dictionary<ColourType, ComboBox>();

        public CompressionSettingsForm(bool saveOnOk)
        {
            _saveOnOk = saveOnOk;
            Text = "Custom Compression";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MinimizeBox = MaximizeBox = ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            // Each row takes 32 pixels, plus margins: six rows give a height of 60 + 192 = 252.
            ClientSize = new Size(330, 60 + 32 * Rows.Length);

            var y = 16;
            foreach (var row in Rows)
            {
                Controls.Add(new OdlLabel { Text = row.Name, Location = new Point(16, y + 4), AutoSize = true });
                var combo = new OdlComboBoxSimple { DropDownStyle = ComboBoxStyle.DropDownList, Location = new Point(150, y), Width = 160 };
                foreach (var method in row.Methods)
                    combo.Items.Add(method);
                var saved = Settings.GetCompression(row.Type);
                // The items are the enum values themselves, so Contains can compare them directly
                // and SelectedItem can later be cast back.
                combo.SelectedItem = combo.Items.Contains(saved) ? saved : row.Methods[0];
                Controls.Add(combo);
                _combos[row.Type] = combo;
                y += 32;
            }

            // After six rows, y is 16 + 6 × 32 = 208, so the buttons sit at 214, just below the
            // last row.
            var ok = new OdlButton { Text = "OK", OdlButtonGroup = OdlButtonGroup.Primary, DialogResult = DialogResult.OK, Location = new Point(130, y + 6), Size = new Size(85, 28) };
            var cancel = new OdlButton { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(225, y + 6), Size = new Size(85, 28) };
            ok.Click += okButton_Click;
            Controls.Add(ok);
            Controls.Add(cancel);
            AcceptButton = ok;
            CancelButton = cancel;
        }

        /// <summary>
        /// This dictionary is filled only by the OK click, with one entry per row.
        /// </summary>
        public Dictionary<ColourType, CompressionMethod> Compressions { get; } = new Dictionary<ColourType, CompressionMethod>();

        private void okButton_Click(object sender, EventArgs e)
        {
            foreach (var pair in _combos)
            {
                Compressions[pair.Key] = (CompressionMethod)pair.Value.SelectedItem;
                // Each setting is written as it is read. When saveOnOk is false, the settings stay
                // as they were.
                if (_saveOnOk)
                    Settings.SetCompression(pair.Key, Compressions[pair.Key]);
            }
        }
    }
}
