/*
 * Represents a redaction drawn by hand with one of the tools named by the type constants, plus
 * optional text. Write emits a Manual element with the tool type and, when set, the text; Start
 * reads both back.
 */
using System.Xml;

using OCL_Persist;

namespace RapidRedact.Reporting
{
    class ManualRedactionTypeElement : BaseRedactionTypeElement
    {
        public const string XmlName = "Manual";

        const string typeAttrName = "type";
        string toolType;


        /// <summary>
        /// These are the values for toolType; typeScribble, for example, gives the Name "manual
        /// scribble redaction".
        /// </summary>
        public const string typeRectangle = "rectangle";
        public const string typeScribble = "scribble";
        public const string typePicture = "picture stamp";
        public const string typeText = "text/stamp";
        public const string typeFullPage = "full-page";


        const string textAttrName = "text";
        string text;

        const string defaultText = "";


        public ManualRedactionTypeElement()
            : base()
        {
        }

        public ManualRedactionTypeElement(string toolType)
            : base()
        {
            this.toolType = toolType;
            text = defaultText;
        }

        public ManualRedactionTypeElement(string toolType, string text)
            : base()
        {
            this.toolType = toolType;
            this.text = text;
        }

        public override void Write(XmlWriter writer)
        {
            writer.WriteStartElement(XmlName);

            writer.WriteAttributeString(typeAttrName, toolType);

            // Text equal to defaultText is left out, and Start falls back to defaultText when the
            // attribute is absent, so the value round-trips.
            if (text != defaultText)
                writer.WriteAttributeString(textAttrName, text);

            writer.WriteEndElement();
        }

        public override string Name
        {
            get { return string.Format("manual {0} redaction", toolType); }
        }

        public override string SanitisedName
        {
            // Fixed wording that omits the tool type and text, unlike Name and ToString.
            get { return "Manual redaction"; }
        }


        public override string ToString()
        {
            // typeText with the text "DRAFT" gives: Manual text/stamp redaction "DRAFT".
            return string.Format("Manual {0} redaction \"{1}\"",
                toolType, text);
        }


        public override void Start(XmlHelper helper)
        {
            toolType = helper.GetStringAttribute(typeAttrName);
            text = helper.GetStringAttribute(textAttrName, defaultText);
        }
    }
}
