/*
 * Exposes native page-numbering functions through static methods that depend on one prior
 * initialization. InitPageNumberLib must return 0 before the other methods call native code; until
 * then each of them returns -2. The settings root given at initialization is kept and passed to
 * the managed settings dialog.
 */
using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace RenteRia
{
    public class PageNumberingLib
    {
        /// <summary>
        /// Set only when native initialization returns 0 and never cleared, so one success enables
        /// every later call.
        /// </summary>
        static bool _initialized = false;
        private static string _regRoot;
        [DllImport("RentaNex.dll")]
        private static extern int InitializeRentaNex(string regRoot, string productName, string annotationGroup);

        [DllImport("RentaNex.dll")]
        private static extern int EditPageNumberSettings(IntPtr hParent);

        [DllImport("RentaNex.dll")]
        private static extern int ApplyPageNumbers(IntPtr hPlugin);

        [DllImport("RentaNex.dll")]
        private static extern int SaveNextPageNumber(IntPtr hPlugin);

        public static int InitPageNumberLib(string PageNumbersSettingsRoot, string ProductName, string pageNumberGroup)
        {
            // Stored before the native call, so a failed attempt still replaces the root.
            _regRoot = PageNumbersSettingsRoot;
            int init = InitializeRentaNex(PageNumbersSettingsRoot, ProductName, pageNumberGroup);
            if (init == 0)
            {
                _initialized = true;
            }
            return init;
        }

        public static int EditSettings(IWin32Window parent)
        {
            if (_initialized)
            {
                var dialog = new PageNumberSettings(_regRoot);
                // DialogResult values are non-negative, so the cast result cannot be mistaken for
                // -2.
                return (int)dialog.ShowDialog(parent);
            }
            return -2;
        }

        public static int NumberPages(IntPtr hwnd)
        {
            if (_initialized)
            {
                return ApplyPageNumbers(hwnd);
            }
            return -2;
        }

        public static int RecordPageNumbersUsed(IntPtr hwnd)
        {
            if (_initialized)
            {
                return SaveNextPageNumber(hwnd);
            }
            return -2;
        }
    }
}
