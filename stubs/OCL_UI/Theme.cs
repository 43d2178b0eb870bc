// Stand-in for the maker's OCL_UI control library (cannot be had): the colour theme that every Odl control takes.
using System.Drawing;
using System.Windows.Forms;

namespace OCL_UI
{
    /// <summary>
    /// Keeps one process-wide theme: Current builds the grey theme on first read unless Initialize
    /// has replaced it, and the constructor takes each background and text colour from a dark or
    /// light pair, uses both brand colours as given and makes three Segoe UI fonts. ThemeHelper
    /// paints a context menu and every nested drop-down in Layer2BGC and MainTC.
    /// </summary>
    public enum DefaultTheme { Grey, Dark }

    public class Theme
    {
        private static Theme _current;

        /// <summary>The theme set by Initialize; the grey theme with the default brand colours until then.</summary>
        public static Theme Current => _current ?? (_current = new Theme(DefaultTheme.Grey, Color.FromArgb(46, 191, 186), Color.FromArgb(14, 176, 170)));

        /// <summary>fore is the bright brand colour (links, accents), back the deeper one (primary buttons, selection).</summary>
        public static void Initialize(DefaultTheme theme, Color fore, Color back)
        {
            _current = new Theme(theme, fore, back);
        }

        private Theme(DefaultTheme theme, Color fore, Color back)
        {
            var dark = theme == DefaultTheme.Dark;
            Layer1BGC = dark ? Color.FromArgb(43, 47, 54) : Color.FromArgb(242, 242, 242);
            Layer2BGC = dark ? Color.FromArgb(55, 60, 68) : Color.FromArgb(228, 228, 228);
            FieldBGC = dark ? Color.FromArgb(30, 33, 38) : Color.White;
            TileBGC = dark ? Color.FromArgb(62, 67, 76) : Color.FromArgb(250, 250, 250);
            ChromeBGC = dark ? Color.FromArgb(30, 33, 38) : Color.FromArgb(218, 218, 218);
            MainTC = dark ? Color.FromArgb(235, 235, 235) : Color.FromArgb(33, 33, 33);
            LabelTC = dark ? Color.FromArgb(170, 175, 182) : Color.FromArgb(96, 96, 96);
            LinkTC = fore;
            BrandColor1 = fore;
            BrandColor2 = back;
            FontName = "Segoe UI";
            TextFont = new Font(FontName, 9f, FontStyle.Regular);
            Heading1Font = new Font(FontName, 16f, FontStyle.Regular);
            Heading2Font = new Font(FontName, 12f, FontStyle.Regular);
        }

        public Color Layer1BGC { get; }
        public Color Layer2BGC { get; }
        public Color FieldBGC { get; }
        public Color TileBGC { get; }
        public Color MainTC { get; }
        public Color LabelTC { get; }
        public Color LinkTC { get; }
        public Color BrandColor1 { get; }
        internal Color BrandColor2 { get; }
        internal Color ChromeBGC { get; }
        internal Color ErrorTC => Color.FromArgb(224, 72, 72);
        internal Color WarningTC => Color.FromArgb(222, 150, 30);
        public Font TextFont { get; }
        public Font Heading1Font { get; }
        public Font Heading2Font { get; }
        public string FontName { get; }
    }

    public static class ThemeHelper
    {
        /// <summary>Gives the menu and all its items, down every sub-menu, the theme's colours.</summary>
        public static void InitializeMenu(ContextMenuStrip menu)
        {
            menu.BackColor = Theme.Current.Layer2BGC;
            menu.ForeColor = Theme.Current.MainTC;
            menu.RenderMode = ToolStripRenderMode.System;
            Colour(menu.Items);
        }

        private static void Colour(ToolStripItemCollection items)
        {
            foreach (ToolStripItem item in items)
            {
                item.BackColor = Theme.Current.Layer2BGC;
                item.ForeColor = Theme.Current.MainTC;
                if (item is ToolStripDropDownItem dropDown)
                {
                    dropDown.DropDown.BackColor = Theme.Current.Layer2BGC;
                    Colour(dropDown.DropDownItems);
                }
            }
        }
    }
}
