/*
 * Stores a rectangle's four edges as floats and round-trips them through an XML element with left,
 * top, right and bottom attributes. The WinRect constructor copies the edges for writing, and
 * Start reads them back from a parsed element. The element takes no children and ignores its
 * content.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Xml;
using OCL_Persist;
using OCL_Trapeze;

namespace RapidRedact.Reporting
{
    /// <summary>
    ///  Stores a rectangle, for a redaction that is displayed.
    /// </summary>
    public class RedactionRectangleElement : IElement
    {
        /// <summary>
        /// Stores floats written with the invariant culture, so every locale writes
        /// values in the same form.
        /// </summary>
        public const string XmlName = "ImageRectangle";

        private const string x1AttrName = "left";
        private float x1;

        private const string y1AttrName = "top";
        private float y1;

        private const string x2AttrName = "right";
        private float x2;

        private const string y2AttrName = "bottom";
        private float y2;

        public RedactionRectangleElement()
        {
        }

        /// <summary>
        /// The edges are copied as given, with no check that left is below right or top is below
        /// bottom.
        /// </summary>
        public RedactionRectangleElement(WinRect rectangle)
        {
            x1 = rectangle.Left;
            y1 = rectangle.Top;
            x2 = rectangle.Right;
            y2 = rectangle.Bottom;
        }

        public void Write(XmlWriter writer)
        {
            writer.WriteStartElement(XmlName);
            // Example: 12.5 is written as "12.5" even where the current culture uses a decimal
            // comma.
            writer.WriteAttributeString(x1AttrName, x1.ToString(CultureInfo.InvariantCulture));
            writer.WriteAttributeString(y1AttrName, y1.ToString(CultureInfo.InvariantCulture));
            writer.WriteAttributeString(x2AttrName, x2.ToString(CultureInfo.InvariantCulture));
            writer.WriteAttributeString(y2AttrName, y2.ToString(CultureInfo.InvariantCulture));
            writer.WriteEndElement();
        }

        /// <summary>
        /// The empty map means this element declares no child element types.
        /// </summary>
        public Dictionary<string, System.Type> ChildTypes => new Dictionary<string, System.Type>();

        /// <summary>
        /// Each edge is read from its own attribute with no default value passed.
        /// </summary>
        public void Start(XmlHelper helper)
        {
            x1 = helper.GetFloatAttribute(x1AttrName);
            y1 = helper.GetFloatAttribute(y1AttrName);
            x2 = helper.GetFloatAttribute(x2AttrName);
            y2 = helper.GetFloatAttribute(y2AttrName);
        }

        /// <summary>
        /// Nothing is needed after the children, because the attributes carry all the data.
        /// </summary>
        public void End(IElement[] children, string content)
        {
        }
    }
}
