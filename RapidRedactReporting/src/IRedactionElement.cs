using System.Collections.Generic;
using System.Xml;
using OCL_Trapeze;

namespace RapidRedact.Reporting
{
    /// <summary>
    /// One redaction of a document, in any of the formats read.
    /// </summary>
    internal interface IRedactionElement
    {
        string Description { get; }

        string SanitisedDescription { get; }

        bool IsPlainText { get; }

        ICollection<int> PageNums { get; }

        UserElement User { get; }

        ICollection<ExemptionCode> ExemptionCodes { get; }

        void Write(XmlWriter writer);

        void AddLocation(int pageNum, WinRect boundingRect);

        void AddExemptionCodes(IEnumerable<ExemptionCode> exemptionCodes);
    }
}
