using System.Windows.Forms;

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
    }
}
