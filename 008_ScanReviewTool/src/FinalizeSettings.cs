using System.Collections.Generic;
using OCL_Trapeze;

namespace ScanReviewTool
{
    public enum FinalizeQuality
    {
        Low,
        Medium,
        High
    }

    /// <summary>
    /// The engine preferences for a colour and quality of finalised output: lower qualities
    /// compress greyscale and colour pages with JPEG and use fewer dots per inch; only the high
    /// quality dithers black and white.
    /// </summary>
    public class FinalizeSettings
    {
        public FinalizeSettings(ColourType colorType, FinalizeQuality quality)
        {
            var lossy = quality != FinalizeQuality.High ? CompressionMethod.JPEG : CompressionMethod.LZW;
            ColorType = colorType;
            Dither = colorType == ColourType.BlackAndWhite && quality == FinalizeQuality.High;
            Resolution = quality == FinalizeQuality.Low ? 150 : quality == FinalizeQuality.Medium ? 200 : 300;
            Compressions = new Dictionary<ColourType, CompressionMethod>
            {
                { ColourType.BlackAndWhite, CompressionMethod.G4Fax },
                { ColourType.GrayScale, lossy },
                { ColourType.Color, lossy },
                { ColourType.PdfMono, CompressionMethod.G4Fax },
                { ColourType.PdfGrayScale, lossy },
                { ColourType.PdfColor, lossy }
            };
        }

        public ColourType ColorType { get; }
        public bool Dither { get; }
        public int Resolution { get; }
        public Dictionary<ColourType, CompressionMethod> Compressions { get; }
    }
}
