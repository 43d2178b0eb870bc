/*
 * Adds the imaging engine's settings to Settings: redaction colours, PDF rasterising options,
 * per-colour-depth compression and the watermark. These use the registry helpers of the main part
 * of the class. Colours are stored as ARGB integers and wrapped in TrapezeColour on each read.
 * Compression is kept per ColourType under a key built from the enum name.
 */
using System.Drawing;
using OCL_Trapeze;

namespace RapidRedact
{
	public static partial class Settings
	{
		/// <summary>
		/// The setter stores the integer from ToArgb, and GetColour parses it back. For example,
		/// black is stored as -16777216 (0xFF000000), so it keeps its alpha.
		/// </summary>
		public static TrapezeColour RectangleRedactionColour { get => GetTrapezeColour(nameof(RectangleRedactionColour), Color.Black); set => Set(nameof(RectangleRedactionColour), value.WindowsColour.ToArgb()); }
		public static TrapezeColour RedactionMixColour { get => GetTrapezeColour(nameof(RedactionMixColour), Color.Gray); set => Set(nameof(RedactionMixColour), value.WindowsColour.ToArgb()); }
		public static TrapezeColour TextRedactionBackColour { get => GetTrapezeColour(nameof(TextRedactionBackColour), Color.Black); set => Set(nameof(TextRedactionBackColour), value.WindowsColour.ToArgb()); }
		public static TrapezeColour TextRedactionFontColour { get => GetTrapezeColour(nameof(TextRedactionFontColour), Color.White); set => Set(nameof(TextRedactionFontColour), value.WindowsColour.ToArgb()); }

		/// <summary>
		/// The colours a PDF page is rasterised to when it becomes an image.
		/// </summary>
		public static ColourType ColourTypeForPdftoTiff { get => GetEnum(nameof(ColourTypeForPdftoTiff), ColourType.AutoColour); set => Set(nameof(ColourTypeForPdftoTiff), value); }
		public static int PdfResolution { get => GetInt(nameof(PdfResolution), 200); set => Set(nameof(PdfResolution), value); }
		public static MeasurementUnits PdfResolutionUnits { get => GetEnum(nameof(PdfResolutionUnits), MeasurementUnits.Inches); set => Set(nameof(PdfResolutionUnits), value); }
		public static TrapezePlugin.ZoomFitTo ZoomFit { get => GetEnum(nameof(ZoomFit), TrapezePlugin.ZoomFitTo.Window); set => Set(nameof(ZoomFit), value); }

		/// <summary>
		/// Pages of each colour depth are compressed with their own method.
		/// </summary>
		public static CompressionMethod BlackAndWhiteCompression => GetCompression(ColourType.AutoBW);
		/// <summary>
		/// Each property reads the value stored under "Compression " plus the name of the
		/// ColourType it passes, so the key comes from that ColourType and not from the property's
		/// own name.
		/// </summary>
		public static CompressionMethod Grey16Compression => GetCompression(ColourType.Grey8);
		public static CompressionMethod Grey256Compression => GetCompression(ColourType.Grey16);
		public static CompressionMethod Palette16Compression => GetCompression(ColourType.Colour8);
		public static CompressionMethod Palette256Compression => GetCompression(ColourType.Colour16);
		public static CompressionMethod Rgb24Compression => GetCompression(ColourType.Colour16_5);

		public static CompressionMethod GetCompression(ColourType colourType)
		{
			// AutoBW defaults to G4Fax and every other colour type to LZW. For example, Colour8
			// reads "Compression Colour8" and gives LZW if nothing is stored there or the stored
			// name does not parse.
			var lossless = colourType == ColourType.AutoBW ? CompressionMethod.G4Fax : CompressionMethod.LZW;
			return GetEnum("Compression " + colourType, lossless);
		}

		public static void SetCompression(ColourType colourType, CompressionMethod compression) => Set("Compression " + colourType, compression);

		/// <summary>
		/// The watermark put on pages, or null when none is to be added. A trial licence always
		/// puts the default watermark.
		/// </summary>
		public static Watermark Watermark => LicenseHelper.IsTrialLicense ? new Watermark(DefaultWatermarkText) : AddWatermark ? new Watermark(WatermarkText) : null;

		private static TrapezeColour GetTrapezeColour(string name, Color defaultValue) => new TrapezeColour(GetColour(name, defaultValue));
	}
}
