/*
 * Represents a named template and its regions as an XML element. It is filled in one of two ways:
 * from a Template, which makes one region element per template redaction in the same order, or
 * from parsed XML, where Start reads the name and End keeps the region children. Write emits the
 * name attribute and then each region.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using OCL_Logging;
using OCL_Persist;

namespace RapidRedact.Reporting
{
    /// <summary>
    ///  Represents a template of template redactions.
    /// </summary>
    public class TemplateElement : IElement
    {
        public const string XmlName = "Template";

        private const string nameAttrName = "name";
        private string name;

        /// <summary>
        /// Regions are written in the order they are held in this list.
        /// </summary>
        private List<TemplateRegionElement> regions = new List<TemplateRegionElement>();

        public TemplateElement()
        {
        }

        /// <summary>
        /// Makes one region per redaction, in the template's order, with no deduplication.
        /// </summary>
        public TemplateElement(Template template)
        {
            name = template.Name;

            foreach (var redaction in template.Redactions)
                AddRedaction(redaction);
        }

        public void Write(XmlWriter writer)
        {
            writer.WriteStartElement(XmlName);
            writer.WriteAttributeString(nameAttrName, name);

            foreach (var region in regions)
                region.Write(writer);

            writer.WriteEndElement();
        }

        public Dictionary<string, System.Type> ChildTypes =>
            new Dictionary<string, System.Type>()
            {
                { TemplateRegionElement.XmlName, typeof(TemplateRegionElement) }
            };

        /// <summary>
        /// Only the name attribute is read here, and the regions arrive later through End.
        /// </summary>
        public void Start(XmlHelper helper)
        {
            name = helper.GetStringAttribute(nameAttrName);
        }

        public void End(IElement[] children, string content)
        {
            // Non-region children are ignored. Regions are appended, so End adds to any regions
            // already held.
            foreach (var child in children)
                AddRegion(child);
        }

        private void AddRegion(IElement child)
        {
            if (child is TemplateRegionElement)
                regions.Add(child as TemplateRegionElement);
        }

        private void AddRedaction(TemplateRedaction redaction)
        {
            var region = new TemplateRegionElement(redaction);
            regions.Add(region);
        }
    }
}
