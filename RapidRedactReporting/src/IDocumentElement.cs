using System.Collections.Generic;
using System.Xml;

namespace RapidRedact.Reporting
{
    /// <summary>
    /// The reporting data of one redacted document, in any of the formats read.
    /// </summary>
    internal interface IDocumentElement
    {
        void Write(XmlWriter writer);

        int PageCount { get; }

        ICollection<int> RedactedPageNums { get; }

        ICollection<ReportingRedaction> GetRedactions(int pageNum);

        ICollection<ReportingRedaction> GetRedactions();

        ICollection<string> SearchTargets { get; }
    }
}
