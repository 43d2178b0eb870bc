/*
 * Stores the rectangle of a template region as four doubles plus the name of their unit, and
 * round-trips them through an XML element. The TemplateRedaction constructor takes the unit from
 * the left edge and expresses all four edges in it. Start reads the values back, and End only
 * warns about text content.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using OCL_Logging;
using OCL_Persist;
using OCL_Trapeze;

namespace RapidRedact.Reporting
{
    /// <summary>
    ///  Stores a rectangle definition, for a template redaction that is not displayed.
    /// </summary>
    public class TemplateRectangleElement : IElement
    {
        public const string XmlName = "Rectangle";

        private const string UnitsAttrName = "units";
        /// <summary>
        /// Kept as text, so the unit read from XML is stored and written again without being
        /// converted.
        /// </summary>
        private string _units;

        private const string X1AttrName = "left";
        private double _x1;

        private const string Y1AttrName = "top";
        private double _y1;

        private const string X2AttrName = "right";
        private double _x2;

        private const string Y2AttrName = "bottom";
        private double _y2;

        public TemplateRectangleElement()
        {
        }

        public TemplateRectangleElement(TemplateRedaction redaction)
        {
            // All four edges use the left edge's unit, so the single units attribute describes
            // every value. If the left edge is in unit U, an edge held in another unit is
            // converted to U first.
            var unit = redaction.Left.Unit;
            // The unit is written as its ToString text, which Start reads back as a plain string.
            _units = unit.ToString();
            _x1 = redaction.Left.ToUnit(unit);
            _y1 = redaction.Top.ToUnit(unit);
            _x2 = redaction.Right.ToUnit(unit);
            _y2 = redaction.Bottom.ToUnit(unit);
        }

        public void Write(XmlWriter writer)
        {
            writer.WriteStartElement(XmlName);
            writer.WriteAttributeString(UnitsAttrName, _units);
            // Invariant culture keeps a decimal point, so a value such as 25.4 is written the same
            // way in every locale.
            writer.WriteAttributeString(X1AttrName, _x1.ToString(System.Globalization.CultureInfo.InvariantCulture));
            writer.WriteAttributeString(Y1AttrName, _y1.ToString(System.Globalization.CultureInfo.InvariantCulture));
            writer.WriteAttributeString(X2AttrName, _x2.ToString(System.Globalization.CultureInfo.InvariantCulture));
            writer.WriteAttributeString(Y2AttrName, _y2.ToString(System.Globalization.CultureInfo.InvariantCulture));
            writer.WriteEndElement();
        }

        /// <summary>
        /// No child types are declared, so any child elements go unused.
        /// </summary>
        public Dictionary<string, System.Type> ChildTypes => new Dictionary<string, System.Type>();

        public void Start(XmlHelper helper)
        {
            _units = helper.GetStringAttribute(UnitsAttrName);
            _x1 = helper.GetDoubleAttribute(X1AttrName);
            _y1 = helper.GetDoubleAttribute(Y1AttrName);
            _x2 = helper.GetDoubleAttribute(X2AttrName);
            _y2 = helper.GetDoubleAttribute(Y2AttrName);
        }

        public void End(IElement[] children, string content)
        {
            // Text inside the element is logged and otherwise ignored.
            if (content.Length > 0)
                Log.Warning($"Unexpected content \"{content}\" in XML template region rectangle element");
        }
    }
}
