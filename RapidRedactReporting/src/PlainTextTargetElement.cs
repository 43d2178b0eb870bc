/*
 * Describes a plain-text auto-redaction target and its exemption codes, built from a
 * PlainTextSearchTarget or from a bare string. Write emits the target attribute and one
 * ExemptionCode child per code.
 */
using System.Xml;

using OCL_Persist;

namespace RapidRedact.Reporting
{
    class PlainTextTargetElement : BaseAutoTargetElement
    {
        public const string XmlName = "PlainTextTarget";


        public PlainTextTargetElement()
            : base()
        {
        }

        public PlainTextTargetElement(string target)
            : base()
        {
            this.target = target;
        }

        public PlainTextTargetElement(PlainTextSearchTarget searchTarget)
            : base()
        {
            target = searchTarget.PlainTextTarget;

            AddExemptionCodes(searchTarget.ExemptionCodes);
        }

        public override void Write(XmlWriter writer)
        {
            writer.WriteStartElement(XmlName);

            writer.WriteAttributeString(targetAttrName, target);

            // Each item is cast to ExemptionCodeElement, so any other type in exemptionCodes
            // throws here.
            foreach (ExemptionCodeElement exCode in exemptionCodes)
                exCode.Write(writer);

            writer.WriteEndElement();
        }

        public override string Name
        {
            get 
            {
                // Delegates to PlainTextSearchTarget.MakeName for the display form of the text.
                return PlainTextSearchTarget.MakeName(target);
            }
        }
    }
}
