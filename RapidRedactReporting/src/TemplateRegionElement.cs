/*
 * Represents one template region as an XML element. It holds the region's type (rectangle or
 * full-page), its page numbers as a string, an optional name, an optional rectangle and its
 * exemption codes. It is filled from a TemplateRedaction or from parsed XML via Start and End.
 * Write emits the type and pages, then the name unless it equals the default, then the rectangle
 * and each code.
 */
using System.Collections.Generic;
using System.Xml;
using OCL_Logging;
using OCL_Persist;

namespace RapidRedact.Reporting
{
    /// <summary>
    ///  Stores information on a template region, to be added to a reporting page element.
    /// </summary>
    internal class TemplateRegionElement : IElement
    {
        public const string XmlName = "Region";

        private const string nameAttrName = "name";
        private string name;
        /// <summary>
        /// Used as the default when the name attribute is absent, and a name equal to it is not
        /// written, so reading and then writing such a region gives the same output.
        /// </summary>
        private const string defaultName = "Unnamed region";

        private const string typeAttrName = "type";
        private string type;
        private const string typeRectangle = "rectangle";
        private const string typeFullPage = "full-page";

        private const string pageNumsAttrName = "pageNumbers";
        /// <summary>
        /// Held as text, as produced by the redaction's Pages.ToString, and written back unchanged.
        /// </summary>
        private string pageNums;

        private TemplateRectangleElement rectangle;
        private List<ExemptionCodeElement> exemptionCodes = new List<ExemptionCodeElement>();

        public TemplateRegionElement()
        {
        }

        public TemplateRegionElement(TemplateRedaction redaction)
        {
            name = redaction.Name;
            pageNums = redaction.Pages.ToString();

            // Full-page regions have no rectangle, so Write emits no Rectangle child for them.
            if (redaction.IsFullPage)
            {
                type = typeFullPage;
                rectangle = null;
            }
            else
            {
                type = typeRectangle;
                rectangle = new TemplateRectangleElement(redaction);
            }

            foreach (var exemptionCode in redaction.ExemptionCodes)
                AddExemptionCode(exemptionCode);
        }

        public void Write(XmlWriter writer)
        {
            writer.WriteStartElement(XmlName);
            writer.WriteAttributeString(typeAttrName, type);
            writer.WriteAttributeString(pageNumsAttrName, pageNums);

            // Example: a region read without a name gets the default name, and is written again
            // without one.
            if (name != defaultName)
                writer.WriteAttributeString(nameAttrName, name);

            // This also skips a rectangle-type region parsed from XML that had no Rectangle child.
            if (rectangle != null)
                rectangle.Write(writer);

            foreach (var exemptionCode in exemptionCodes)
                exemptionCode.Write(writer);

            writer.WriteEndElement();
        }

        /// <summary>
        /// Compares the type text, so any type other than full-page, including one read from XML,
        /// counts as not full-page.
        /// </summary>
        public bool IsFullPage => type == typeFullPage;

        public Dictionary<string, System.Type> ChildTypes =>
            new Dictionary<string, System.Type>()
            {
                { TemplateRectangleElement.XmlName, typeof(TemplateRectangleElement) },
                { "ExemptionCode", typeof(ExemptionCodeElement) },
            };

        public void Start(XmlHelper helper)
        {
            // The name falls back to the default, while the type and page numbers are read without
            // a default.
            name = helper.GetStringAttribute(nameAttrName, defaultName);
            type = helper.GetStringAttribute(typeAttrName);
            pageNums = helper.GetStringAttribute(pageNumsAttrName);
        }

        public void End(IElement[] children, string content)
        {
            // A later rectangle child replaces an earlier one, and every exemption code child is
            // kept.
            foreach (var child in children)
            {
                SetRectangle(child);
                AddExemptionCode(child);
            }
        }

        private void SetRectangle(IElement child)
        {
            if (child is TemplateRectangleElement)
                rectangle = child as TemplateRectangleElement;
        }

        private void AddExemptionCode(IElement child)
        {
            if (child is ExemptionCodeElement)
                exemptionCodes.Add(child as ExemptionCodeElement);
        }

        /// <summary>
        /// Wraps a plain exemption code for writing, without filtering repeats.
        /// </summary>
        private void AddExemptionCode(ExemptionCode exemptionCode)
        {
            var exemptionCodeElement = new ExemptionCodeElement(exemptionCode);
            exemptionCodes.Add(exemptionCodeElement);
        }
    }
}
