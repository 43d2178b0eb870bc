/*
 * Collects constant string key names for position, margin, text pattern, numbering and warning
 * settings, so each lookup of a setting shares one spelling.
 */
namespace RenteRia
{
    public class RegKeys
    {
        public const string POSTION = "Position";
        public const string MARGIN = "Margin";
        public const string MARGINUNITS = "MarginUnits";
        public const string TEXTPATTERN = "TextPattern";
        public const string NUMBERINGTYPE = "NumberingType";
        /// <summary>
        /// The numbering keys each name a separate value: start, min, max, next and last number.
        /// </summary>
        public const string STARTNUM = "StartNum";
        public const string MINNUM = "MinNum";
        public const string MAXNUM = "MaxNum";
        public const string NEXTNUM = "NextNum";
        public const string DISPLAYZEROS = "DisplayZeros";
        public const string NUMBERLENGTH = "NumberLength";
        public const string SHOWWARNING = "ShowWarning";
        public const string LASTNUM = "LastNum";
        public const string WARNINGLEVEL = "WarningLevel";
    }
}
