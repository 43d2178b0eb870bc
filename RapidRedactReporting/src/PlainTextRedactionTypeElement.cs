/*
 * Represents a redaction found by searching for a literal word or phrase. The phrase is stored in
 * the target attribute of a PlainTextTarget element, which Write emits and Start reads.
 */
using System.Xml;

using OCL_Persist;
using OCL_Trapeze;

namespace RapidRedact.Reporting
{
    class PlainTextRedactionTypeElement : BaseRedactionTypeElement
    {
        /// <summary>
        /// PlainTextTargetElement uses the same element name; the parent's ChildTypes map decides
        /// which class reads it.
        /// </summary>
        public const string XmlName = "PlainTextTarget";


        const string targetAttrName = "target";
        string target;


        public PlainTextRedactionTypeElement()
            : base()
        {
        }

        public PlainTextRedactionTypeElement(string targetText)
            : base()
        {
            this.target = targetText;
        }

        public override void Write(XmlWriter writer)
        {
            writer.WriteStartElement(XmlName);

            writer.WriteAttributeString(targetAttrName, target);

            writer.WriteEndElement();
        }

        public override string Name
        {
            get { return string.Format("\"{0}\"", target); }
        }

        public override string SanitisedName
        {
            // Fixed wording that leaves out the phrase, unlike Name and ToString.
            get { return "Word or phrase redacted"; }
        }


        public override string ToString()
        {
            return string.Format("Redacted \"{0}\"", target);
        }


        public override void Start(XmlHelper helper)
        {
            this.target = helper.GetStringAttribute(targetAttrName);
        }
    }
}
