using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using OCL_Trapeze;

namespace RapidRedactSharedUI
{
    /// <summary>
    /// UI helpers shared by the dialogs.
    /// </summary>
    public static class Utilities
    {
        /// <summary>
        /// Widens or narrows the last column so the columns fill the list's client width.
        /// </summary>
        public static void AutoSizeLastColumn(ListView listView)
        {
            var columns = listView.Columns;
            if (columns.Count == 0)
                return;

            var otherWidths = 0;
            for (var i = 0; i < columns.Count - 1; i++)
                otherWidths += columns[i].Width;
            columns[columns.Count - 1].Width = System.Math.Max(listView.ClientSize.Width - otherWidths, 0);
        }

        /// <summary>
        /// True when every colour type of expected has the same method in actual; a null actual
        /// stands for the saved settings.
        /// </summary>
        public static bool CompressionSettingsMatch(Dictionary<ColourType, CompressionMethod> expected, Dictionary<ColourType, CompressionMethod> actual)
        {
            return expected.All(pair => (actual == null ? RapidRedact.Settings.GetCompression(pair.Key)
                : actual.TryGetValue(pair.Key, out var method) ? method : (CompressionMethod?)null) == pair.Value);
        }
    }
}
