using System.Collections.Generic;
using OCL_Trapeze;

namespace RapidRedact
{
	public enum RedactedOutputColor { BlackAndWhite, GrayScale, Color }

	public enum RedactedOutputQuality { Original, Best, LetterAsIs, LetterMedium, LetterLow }

	public enum RedactedOutputCompression { Normal }

	public enum RedactedOutputResolution { Dpi300 = 300 }

	/// <summary>
	/// A named profile for redacted output made from a PDF working file: colour, quality (which
	/// picks compression and resolution), and dithering of black and white.
	/// </summary>
	public class RedactedOutputDefinition
	{
		public string Name { get; set; }
		public string Description { get; set; }
		public RedactedOutputColor Color { get; set; }
		public RedactedOutputQuality Quality { get; set; }
		public RedactedOutputCompression Compression { get; set; }
		public RedactedOutputResolution Resolution { get; set; }
		public bool Dither { get; set; }

		public override string ToString() => Name;

		public ColourType GetColorType()
		{
			return Color == RedactedOutputColor.BlackAndWhite ? ColourType.BlackAndWhite : Color == RedactedOutputColor.GrayScale ? ColourType.GrayScale : ColourType.Color;
		}

		/// <summary>
		/// Lossless throughout, except that the letter qualities below "as is" compress greyscale and
		/// colour pages with JPEG.
		/// </summary>
		public Dictionary<ColourType, CompressionMethod> GetCompressions()
		{
			var lossy = Quality == RedactedOutputQuality.LetterMedium || Quality == RedactedOutputQuality.LetterLow;
			return new Dictionary<ColourType, CompressionMethod>
			{
				{ ColourType.AutoBW, CompressionMethod.G4Fax },
				{ ColourType.Grey8, CompressionMethod.LZW },
				{ ColourType.Grey16, lossy ? CompressionMethod.JPEG : CompressionMethod.LZW },
				{ ColourType.Colour8, CompressionMethod.LZW },
				{ ColourType.Colour16, CompressionMethod.LZW },
				{ ColourType.Colour16_5, lossy ? CompressionMethod.JPEG : CompressionMethod.LZW }
			};
		}

		/// <summary>
		/// Dots per inch.
		/// </summary>
		public int GetResolution()
		{
			return Quality == RedactedOutputQuality.LetterLow ? 150 : Quality == RedactedOutputQuality.LetterMedium ? 200 : (int)Resolution;
		}
	}
}
