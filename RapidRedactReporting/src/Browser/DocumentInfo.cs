/*
 * Holds a file's name without extension, its full path and its last write time, and orders list
 * view items whose Tag holds such a record. The sorter keeps a column index and a direction.
 * Column 0 sorts by name and column 1 by that time; any other column treats all items as equal.
 */
using System;
using System.IO;
using System.Collections;
using System.Windows.Forms;

namespace RapidRedact.Reporting.Browser
{
    class DocumentInfo
    {
        #region Public Data

        public readonly string Name;
        public readonly string FileName;
        public readonly DateTime WhenRedacted;

        #endregion

        #region Constructors

        public DocumentInfo(string fileName)
        {
            FileInfo fileInfo = new FileInfo(fileName);

            this.Name = Path.GetFileNameWithoutExtension(fileName);
            this.FileName = Path.GetFullPath(fileName);
            // WhenRedacted is taken from the file system's last write time, not from anything
            // inside the file.
            this.WhenRedacted = fileInfo.LastWriteTime;
        }

        #endregion
    }

    internal class DocumentSorter : IComparer
    {
        #region Private Data

        private int columnIndex;
        private bool ascending;

        #endregion

        #region Constructors

        public DocumentSorter(int columnIndex)
        {
            this.columnIndex = columnIndex;
            // A new sorter starts ascending, and each Reverse call toggles the direction.
            this.ascending = true;
        }

        #endregion

        #region Public Methods

        public int ColumnIndex { get { return columnIndex; } }

        public void Reverse() { ascending = !ascending; }

        #endregion

        #region IComparer Implementation

        /// <summary>
        /// Compares two list view items...
        /// </summary>
        public int Compare(object x, object y)
        {
            // Only the DocumentInfo class in the ListViewItem's Tag property is being sorted...
            DocumentInfo a, b;

            // Descending order comes from swapping the two items, not from negating the result, so
            // both directions share the same comparisons.
            if (ascending)
            {
                // For columns 0 and 1, each item's Tag must hold a DocumentInfo, because the
                // comparison reads fields of a and b.
                a = (x as ListViewItem).Tag as DocumentInfo;
                b = (y as ListViewItem).Tag as DocumentInfo;
            }
            else
            {
                a = (y as ListViewItem).Tag as DocumentInfo;
                b = (x as ListViewItem).Tag as DocumentInfo;
            }

            // Perform required sorting...
            switch (this.columnIndex)
            {
                case 0: return String.Compare(a.Name, b.Name);
                case 1: return DateTime.Compare(a.WhenRedacted, b.WhenRedacted);
                default: break;
            }

            // Reached for any column other than 0 or 1, so those columns leave items unordered.
            return 0;
        }

        #endregion
    }
}
