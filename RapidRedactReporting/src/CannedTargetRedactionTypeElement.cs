/*
 * Represents an automatic redaction made by one of the built-in search targets, and stores only
 * that target's source key. Write emits a SpecialTarget element with the key in its target
 * attribute, and Start reads the same attribute back, so an instance built by either constructor
 * round-trips. Name turns the key into a display name through a static table that the static
 * constructor fills once. ToString and SanitisedName are both built on Name.
 */
using System.Collections.Generic;
using System.Xml;

using OCL_Persist;

namespace RapidRedact.Reporting
{
    class CannedTargetRedactionTypeElement : BaseRedactionTypeElement
    {
        public const string XmlName = "SpecialTarget";

        const string targetAttrName = "target";


        /// <summary>
        /// Key of the built-in target. It is set by the one-argument constructor or by Start, and
        /// it is the lookup key into targetNames.
        /// </summary>
        string cannedSearchTargetSource;


        static Dictionary<string, string> targetNames;


        public CannedTargetRedactionTypeElement()
            : base()
        {
        }

        public CannedTargetRedactionTypeElement(string cannedSearchTargetSource)
            : base()
        {
            this.cannedSearchTargetSource = cannedSearchTargetSource;
        }

        public override void Write(XmlWriter writer)
        {
            writer.WriteStartElement(XmlName);

            writer.WriteAttributeString(targetAttrName, cannedSearchTargetSource);

            writer.WriteEndElement();
        }

        public override string Name
        {
            get
            {
                // A key missing from the table falls back to the raw key: a key "X" that is not
                // listed gives Name "X" and ToString "X redaction".
                if (!targetNames.ContainsKey(cannedSearchTargetSource))
                    return cannedSearchTargetSource;

                return targetNames[cannedSearchTargetSource];
            }
        }

        public override string SanitisedName
        {
            get { return Name; }
        }


        public override string ToString()
        {
            return string.Format("{0} redaction", Name);
        }


        /// <summary>
        /// Dictionary.Add throws on a repeated key, so every redactionSource listed here must
        /// differ or this type cannot be initialised.
        /// </summary>
        static CannedTargetRedactionTypeElement()
        {
            targetNames = new Dictionary<string, string>();

            targetNames.Add(SocialSecurityNumSearchTarget.redactionSource,
                SocialSecurityNumSearchTarget.CannedSearchTargetName);
            targetNames.Add(CreditCardNumSearchTarget.redactionSource,
                CreditCardNumSearchTarget.CannedSearchTargetName);
            targetNames.Add(EmailAddressSearchTarget.redactionSource,
                EmailAddressSearchTarget.CannedSearchTargetName);
            targetNames.Add(FigiCardNumSearchTarget.redactionSource,
                FigiCardNumSearchTarget.CannedSearchTargetName);
            targetNames.Add(TaxFileNumSearchTarget.redactionSource,
                TaxFileNumSearchTarget.CannedSearchTargetName);

            targetNames.Add(PhoneNumSearchTarget.redactionSource,
                PhoneNumSearchTarget.CannedSearchTargetName);
        }


        public override void Start(XmlHelper helper)
        {
            cannedSearchTargetSource = helper.GetStringAttribute(targetAttrName);
        }
    }
}
