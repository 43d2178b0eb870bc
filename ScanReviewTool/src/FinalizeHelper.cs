/*
 * Static helpers for the finalize step. One builds a child panel that fills a parent minus
 * optional margins and stays anchored to all four edges. The others write colour, compression and
 * resolution choices into the preferences object that each call fetches anew from the
 * TrapezePlugin.
 */
using OCL_Trapeze;
using RapidRedact;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace ScanReviewTool
{
    internal static class FinalizeHelper
    {
        /// <summary>
        /// A margin of -1 means none on that axis; any other value is applied on both sides, so a
        /// 400-wide parent with horizontalMargin 15 gives a panel at x 15 that is 370 wide.
        /// </summary>
        internal static Panel InitComponentPanel(Control parent, int horizontalMargin = -1, int verticalMargin = -1)
        {
            var panelMarginX = 0;
            var panelMarginY = 0;
            var panelWidth = parent.Width;
            var panelHeight = parent.Height;

            if(horizontalMargin != -1)
            {
                panelMarginX = horizontalMargin;
                panelWidth = parent.Width - horizontalMargin * 2;
            }

            if (verticalMargin != -1)
            {
                panelMarginY = verticalMargin;
                panelHeight = parent.Height - verticalMargin * 2;
            }

            var panel = new Panel
            {
                Size = new Size(panelWidth, panelHeight),
                Location = new Point(panelMarginX, panelMarginY),
                Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right
            }; 
            parent.Controls.Add(panel);

            return panel;
        }

        /// <summary>
        /// All six ColourType keys read below must be present, because the dictionary indexer
        /// throws KeyNotFoundException for a missing one. The pairing is fixed: BlackAndWhite to
        /// Mono, Color to Palette, PdfColor to RGB, GrayScale to Grayscale, PdfGrayScale to Mask
        /// and PdfMono to Separation.
        /// </summary>
        public static void SetCompressionPreferences(TrapezePlugin _plugin, Dictionary<ColourType, CompressionMethod> compressions)
        {
            var pref = _plugin.GetPreferences();

            pref.SetCompression(CompressionColorLevel.Mono, (int)compressions[ColourType.BlackAndWhite]);
            pref.SetCompression(CompressionColorLevel.Palette, (int)compressions[ColourType.Color]);
            pref.SetCompression(CompressionColorLevel.RGB, (int)compressions[ColourType.PdfColor]);

            pref.SetCompression(CompressionColorLevel.Grayscale, (int)compressions[ColourType.GrayScale]);
            pref.SetCompression(CompressionColorLevel.Mask, (int)compressions[ColourType.PdfGrayScale]);
            pref.SetCompression(CompressionColorLevel.Separation, (int)compressions[ColourType.PdfMono]);
        }

        public static void SetColorPreference(TrapezePlugin _plugin, ColourType colourType, bool dither)
        {
            var pref = _plugin.GetPreferences();

            // Dithering only changes a black-and-white choice, turning it into
            // BlackAndWhiteDithered; for every other colour type the flag is ignored.
            if (colourType == ColourType.BlackAndWhite && dither)
            {
                colourType = ColourType.BlackAndWhiteDithered;
            }

            pref.PdfColorType = colourType;
        }

        public static void SetResolutionPreferences(TrapezePlugin _plugin, int resolution, MeasurementUnits units)
        {
            var pref = _plugin.GetPreferences();

            pref.SetResolution(resolution, units);
        }
    }
}
