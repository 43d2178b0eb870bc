/*
 * Represents a bracketed-text redaction type as an XML element whose target attribute carries a
 * bracket type ID. The ID is converted to a Settings.BracketTypes value when set and converted
 * back when written, so only the enum value is stored.
 */
using System.Xml;
using OCL_Logging;

namespace RapidRedact.Reporting
{
    /// <summary>
    ///  Stores a redaction type instance, where the redaction is a bracketed text target, for a redaction element.
    /// </summary>
    internal class BracketedRedactionTypeElement : BaseRedactionTypeElement
    {
        public const string XmlName = "BracketedTextTarget";

        private const string targetAttrName = "target";
        private Settings.BracketTypes bracketsType;

        public BracketedRedactionTypeElement()
        {
        }

        /// <summary>
        /// The ID goes through the Target setter straight away, so it is converted to the enum when
        /// the object is built.
        /// </summary>
        public BracketedRedactionTypeElement(string bracketsTypeID)
        {
            Target = bracketsTypeID;
        }

        public override void Write(XmlWriter writer)
        {
            writer.WriteStartElement(XmlName);
            writer.WriteAttributeString(targetAttrName, Target);
            writer.WriteEndElement();
        }

        /// <summary>
        /// Name, SanitisedName and ToString are all derived from the stored bracket type, so the
        /// same name appears in each.
        /// </summary>
        public override string Name => BracketedTextSearchTarget.MakeName(bracketsType);

        public override string SanitisedName => Name;

        public override string ToString()
        {
            var name = BracketedTextSearchTarget.MakeName(bracketsType);
            return $"{name} redaction";
        }

        public override void Start(OCL_Persist.XmlHelper helper)
        {
            Target = helper.GetStringAttribute(targetAttrName);
        }

        /// <summary>
        /// An ID read in Start becomes an enum, and Write turns that enum back into an ID through
        /// GetBracketTypeID. The written ID therefore comes from the enum, not from the text that
        /// was read.
        /// </summary>
        private string Target
        {
            get => BracketedTextSearchTarget.GetBracketTypeID(bracketsType);
            set => bracketsType = BracketedTextSearchTarget.GetBracketType(value);
        }
    }
}
