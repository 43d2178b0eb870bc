/*
 * Represents a redaction produced by a user-defined regular-expression target, and keeps only that
 * target's name. Write emits a CustomTarget element with the name in its target attribute, and
 * Start reads the same attribute back.
 */
using System.Xml;
using OCL_Persist;

namespace RapidRedact.Reporting
{
    class CustomTargetRedactionTypeElement : BaseRedactionTypeElement
    {
        public const string XmlName = "CustomTarget";

        const string targetAttrName = "target";


        string customSearchTargetName;


        public CustomTargetRedactionTypeElement()
            : base()
        {
        }

        public CustomTargetRedactionTypeElement(string customSearchTargetName)
            : base()
        {
            this.customSearchTargetName = customSearchTargetName;
        }

        public override void Write(XmlWriter writer)
        {
            writer.WriteStartElement(XmlName);

            writer.WriteAttributeString(targetAttrName, customSearchTargetName);

            writer.WriteEndElement();
        }

        /// <summary>
        /// Includes the target name: the name "Dates" gives "Custom regex: Dates". SanitisedName
        /// below stays fixed and leaves the name out.
        /// </summary>
        public override string Name
        {
            get
            {
                return string.Format("Custom regex: {0}", customSearchTargetName);
            }
        }

        public override string SanitisedName
        {
            get { return "Custom regex redaction"; }
        }


        public override string ToString()
        {
            return string.Format("\"{0}\" custom redaction",
                customSearchTargetName);
        }


        public override void Start(XmlHelper helper)
        {
            customSearchTargetName = helper.GetStringAttribute(targetAttrName);
        }
    }
}
