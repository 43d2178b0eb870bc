// Stand-in for the maker's OCL_Persist library (cannot be had): a form's place and size kept
// in the registry between runs.
using System.Drawing;
using System.Windows.Forms;

namespace OCL_Persist
{
    public static class StickyWindow
    {
        public static void Restore(Form form)
        {
            RestoreLocation(form);
            RestoreSize(form);
        }

        public static void RestoreLocation(Form form)
        {
            var bounds = Read(form);
            if (bounds.HasValue && OnScreen(bounds.Value))
            {
                form.StartPosition = FormStartPosition.Manual;
                form.Location = bounds.Value.Location;
            }
        }

        public static void RestoreSize(Form form)
        {
            var bounds = Read(form);
            if (bounds.HasValue && form.FormBorderStyle != FormBorderStyle.FixedDialog
                && form.FormBorderStyle != FormBorderStyle.FixedSingle)
            {
                form.Size = bounds.Value.Size;
            }
        }

        public static void Store(Form form)
        {
            var bounds = form.WindowState == FormWindowState.Normal ? form.Bounds : form.RestoreBounds;
            new StickyString(KeyName(form)).Value = $"{bounds.X},{bounds.Y},{bounds.Width},{bounds.Height}";
        }

        private static Rectangle? Read(Form form)
        {
            string[] parts = new StickyString(KeyName(form)).Value.Split(',');
            if (parts.Length == 4 && int.TryParse(parts[0], out int x) && int.TryParse(parts[1], out int y)
                && int.TryParse(parts[2], out int w) && int.TryParse(parts[3], out int h) && w > 0 && h > 0)
            {
                return new Rectangle(x, y, w, h);
            }
            return null;
        }

        private static bool OnScreen(Rectangle bounds)
        {
            foreach (var screen in Screen.AllScreens)
            {
                if (screen.WorkingArea.IntersectsWith(bounds))
                {
                    return true;
                }
            }
            return false;
        }

        private static string KeyName(Form form) => $"Window {form.GetType().FullName}";
    }
}
