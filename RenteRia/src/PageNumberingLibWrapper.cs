using System;
using System.Windows.Forms;

namespace RenteRia
{
    /// <summary>
    /// Page numbering for the program: starts the native library on first use, under the program's
    /// registry root. Where the native library (RentaNex.dll) is not installed, page numbering is
    /// not available and each call says so.
    /// </summary>
    public static class PageNumberingLibWrapper
    {
        private const string SettingsRoot = @"Software\RapidRedact\Page Numbering";
        private const string NotAvailable = "Page numbering is not available: the page-numbering library (RentaNex.dll) is not installed.";
        private static bool _initialised;

        public static DialogResult EditSettings(IWin32Window parent)
        {
            try
            {
                EnsureInitialised();
            }
            catch (NotSupportedException ex)
            {
                MessageBox.Show(parent, ex.Message, "Page Numbering", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return DialogResult.Abort;
            }
            return (DialogResult)PageNumberingLib.EditSettings(parent);
        }

        /// <summary>
        /// Any result but success from the library counts as cancelled.
        /// </summary>
        public static void NumberPages(Control plugin, out bool wasCanceled)
        {
            EnsureInitialised();
            wasCanceled = PageNumberingLib.NumberPages(plugin.Handle) != 0;
        }

        public static void RecordPageNumbersUsed(Control plugin)
        {
            EnsureInitialised();
            PageNumberingLib.RecordPageNumbersUsed(plugin.Handle);
        }

        private static void EnsureInitialised()
        {
            if (_initialised)
                return;
            try
            {
                var result = PageNumberingLib.InitPageNumberLib(SettingsRoot, "RapidRedact", "Page Numbers");
                if (result != 0)
                    throw new InvalidOperationException($"The page-numbering library failed to start ({result}).");
            }
            catch (DllNotFoundException ex)
            {
                throw new NotSupportedException(NotAvailable, ex);
            }
            _initialised = true;
        }
    }
}
