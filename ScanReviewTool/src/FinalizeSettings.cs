using System.Collections.Generic;
using OCL_Trapeze;

namespace ScanReviewTool
{
    /// <summary>
    /// A quality of finalised output, valued in dots per inch.
    /// </summary>
    public enum FinalizeQuality
    {
        Medium = 200
    }

    /// <summary>
    /// The engine preferences for finalised output of a colour at a quality: greyscale and colour
    /// pages compressed with JPEG, black and white with G4 and not dithered.
    /// </summary>
    public class FinalizeSettings
    {
        public FinalizeSettings(ColourType colorType, FinalizeQuality quality)
        {
            ColorType = colorType;
            Resolution = (int)quality;
            Compressions = new Dictionary<ColourType, CompressionMethod>
            {
                { ColourType.BlackAndWhite, CompressionMethod.G4Fax },
                { ColourType.GrayScale, CompressionMethod.JPEG },
                { ColourType.Color, CompressionMethod.JPEG },
                { ColourType.PdfMono, CompressionMethod.G4Fax },
                { ColourType.PdfGrayScale, CompressionMethod.JPEG },
                { ColourType.PdfColor, CompressionMethod.JPEG }
            };
        }

        public ColourType ColorType { get; }
        public bool Dither => false;
        public int Resolution { get; }
        public Dictionary<ColourType, CompressionMethod> Compressions { get; }
    }
}
