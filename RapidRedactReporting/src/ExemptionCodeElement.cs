/*
 * Holds one exemption code and its description for the XML report data. The constructor copies
 * both from an ExemptionCode, Write emits an ExemptionCode element with code and description
 * attributes, and Start reads those same attributes back. PlainTextTargetElement writes its
 * exemption codes through this class.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using OCL_Persist;

namespace RapidRedact.Reporting
{
    public class ExemptionCodeElement : IElement
    {
        public const string XmlName = "ExemptionCode";

        const string codeAttrName = "code";
        string code;

        const string descAttrName = "description";
        string desc;


        public ExemptionCodeElement() : base()
        {
        }

        public ExemptionCodeElement(ExemptionCode exemptionCode)
            : base()
        {
            code = exemptionCode.Code;
            desc = exemptionCode.Description;
        }


        public void Write(XmlWriter writer)
        {
            writer.WriteStartElement(XmlName);

            writer.WriteAttributeString(codeAttrName, code);
            writer.WriteAttributeString(descAttrName, desc);

            writer.WriteEndElement();
        }


        public string Code
        {
            get { return code; }
        }

        public string Description
        {
            get { return desc; }
        }


        #region IElement Members

        /// <summary>
        /// No child elements are mapped. End ignores its children and content because Start has
        /// already read everything from the attributes.
        /// </summary>
        public Dictionary<string, Type> ChildTypes
        {
            get {
                return new Dictionary<string, Type>();
            }
        }

        public void Start(XmlHelper helper)
        {
            code = helper.GetStringAttribute(codeAttrName);
            desc = helper.GetStringAttribute(descAttrName);
        }

        public void End(IElement[] children, string content)
        {
        }

        #endregion
    }
}
