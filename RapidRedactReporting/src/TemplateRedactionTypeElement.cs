/*
 * Reads and writes a "Template" redaction type, holding a region type ("rectangle" or "full-page")
 * and a region name. Write omits the region attribute when the name equals the default "Unnamed
 * region". Start restores that default when the attribute is absent, so a write-then-read round
 * trip keeps the name.
 */
using System.Xml;

using OCL_Persist;
using OCL_Trapeze;


namespace RapidRedact.Reporting {
	internal class TemplateRedactionTypeElement : BaseRedactionTypeElement {
		public const string XmlName = "Template";

		private const string typeAttrName = "type";
		private string regionType;

		public const string typeRectangle = "rectangle";
		public const string typeFullPage = "full-page";

		private const string regionAttrName = "region";
		/// <summary>
		/// Used both as the fallback in Start and as the marker for omitting the attribute in
		/// Write.
		/// </summary>
		private string regionName = defaultRegionName;

		private const string defaultRegionName = "Unnamed region";


		/// <summary>
		/// Leaves regionType null and regionName at the default until Start reads them.
		/// </summary>
		public TemplateRedactionTypeElement() {
		}

		public TemplateRedactionTypeElement(bool isFullPage, string regionName) {
			// Maps the flag to one of the two type strings written in the "type" attribute.
			regionType = isFullPage ? typeFullPage : typeRectangle;
			this.regionName = regionName;
		}

		public override void Write(XmlWriter writer) {
			writer.WriteStartElement(TemplateRedactionTypeElement.XmlName);
			writer.WriteAttributeString(typeAttrName, regionType);
			if (regionName != defaultRegionName) {
				writer.WriteAttributeString(regionAttrName, regionName);
			}
			writer.WriteEndElement();
		}

		public override string Name {
			get {
				return string.Format("Template region: {0}", regionName);
			}
		}

		/// <summary>
		/// Unlike Name, this leaves out the region name.
		/// </summary>
		public override string SanitisedName {
			get {
				return "Template redaction";
			}
		}

		public override string ToString() {
			return string.Format("Template redaction from {0} region \"{1}\"", regionType, regionName);
		}

		public override void Start(XmlHelper helper) {
			regionType = helper.GetStringAttribute(typeAttrName);
			regionName = helper.GetStringAttribute(regionAttrName, defaultRegionName);
		}
	}
}
