// Stand-in for the maker's OCL_UI control library (cannot be had): switching a form's language while it runs.
using System.ComponentModel;
using System.Globalization;
using System.Threading;
using System.Windows.Forms;

namespace OCL_UI
{
    public static class RuntimeLocalizer
    {
        /// <summary>Makes cultureCode ("Default": the system's) the UI culture and re-applies the form's localised
        /// resources to it and all its controls.</summary>
        public static void ChangeCulture(Form form, string cultureCode)
        {
            var culture = string.IsNullOrEmpty(cultureCode) || cultureCode == "Default"
                ? CultureInfo.InstalledUICulture : CultureInfo.GetCultureInfo(cultureCode);
            Thread.CurrentThread.CurrentUICulture = culture;
            var resources = new ComponentResourceManager(form.GetType());
            resources.ApplyResources(form, "$this", culture);
            Apply(resources, form.Controls, culture);
        }

        private static void Apply(ComponentResourceManager resources, Control.ControlCollection controls, CultureInfo culture)
        {
            foreach (Control control in controls)
            {
                resources.ApplyResources(control, control.Name, culture);
                Apply(resources, control.Controls, culture);
            }
        }
    }
}
