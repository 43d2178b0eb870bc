/*
 * Models one redacted document for reporting: its format version, its page count, the list of
 * automatic redaction targets and the redactions on each page. A document being reported is built
 * from the page count, search targets and template, then fed page by page through AddPage. A saved
 * document is rebuilt in three steps: the parameterless constructor, Start for the attributes and
 * End for the two child lists. Write nests both lists inside a RedactedDocument element, and the
 * query members all read through those lists, so they need a built or loaded instance.
 */
using System;
using System.Collections.Generic;
using System.Xml;

using OCL_Persist;
using OCL_Trapeze;


namespace RapidRedact.Reporting
{
    class DocumentElement : IElement, IDocumentElement
    {
        public const string XmlName = "RedactedDocument";


        const string versionAttrName = "version";
        int version;


        const string pageCountAttrName = "pages";
        int pageCount;


        AutoRedactListElement autoRedactList;


        RedactionListElement redactionList;


        public DocumentElement()
            : base()
        {
            // -99 marks values not yet read; Start replaces both.
            version = -99;
            pageCount = -99;
            autoRedactList = null;
            redactionList = null;
        }

        public DocumentElement(int totalPages,
            ICollection<SearchTarget> searchTargets, Template template)
            : base()
        {
            // New documents are written as version 3. StartDocument is called after the
            // auto-redact list is built and before the redaction list is created; keep that order
            // when changing this constructor.
            version = 3;
            pageCount = totalPages;

            autoRedactList = new AutoRedactListElement(searchTargets, template);
            ReportingRedaction.StartDocument();
            redactionList = new RedactionListElement();
        }


        public void AddPage(int pageNum, TrapezePlugin plugin)
        {
            redactionList.AddPage(pageNum, plugin);
        }

        public void Write(XmlWriter writer)
        {
            writer.WriteStartElement(XmlName);

            writer.WriteAttributeString(versionAttrName, version.ToString());

            writer.WriteAttributeString(pageCountAttrName, pageCount.ToString());

            autoRedactList.Write(writer);
            redactionList.Write(writer);

            writer.WriteEndElement();
        }


        public int PageCount
        {
            get { return pageCount; }
        }

        public ICollection<int> RedactedPageNums
        {
            get { return RedactionsByPage.Keys; }
        }

        public ICollection<ReportingRedaction> GetRedactions(int pageNum)
        {
            // A page with no entry gets a new empty list rather than null, so callers can iterate
            // without checking.
            if (RedactionsByPage.ContainsKey(pageNum))
                return RedactionsByPage[pageNum];

            return new List<ReportingRedaction>();
        }

        public ICollection<ReportingRedaction> GetRedactions()
        {
            List<ReportingRedaction> redactions = new List<ReportingRedaction>();
            // Concatenates the per-page lists, in the dictionary's value order, into a new list.
            foreach (List<ReportingRedaction> pageRedactions in RedactionsByPage.Values)
                redactions.AddRange(pageRedactions);

            return redactions;
        }

        public Dictionary<int, List<ReportingRedaction>> RedactionsByPage
        {
            get { return redactionList.RedactionsByPage; }
        }

        public ICollection<ReportingRedaction> Redactions
        {
            get { return redactionList.Redactions; }
        }

        public ICollection<string> SearchTargets
        {
            get { return autoRedactList.SearchTargets; }
        }


        #region IElement Members

        public Dictionary<string, Type> ChildTypes
        {
            get
            {
                Dictionary<string, Type> children = new Dictionary<string, Type>();
                children.Add("AutoRedacts", typeof(AutoRedactListElement));
                children.Add("Redactions", typeof(RedactionListElement));

                return children;
            }
        }

        public void Start(XmlHelper helper)
        {
            // A document without a version attribute is read as version 1.
            version = helper.GetIntAttribute(versionAttrName, 1);
            pageCount = helper.GetIntAttribute(pageCountAttrName);
        }

        public void End(IElement[] children, string content)
        {
            // Each child is first matched by type; then children[0] and children[1] are read by
            // position, so End needs at least two children.
            foreach (IElement child in children)
            {
                SetAutoRedactList(child);
                SetRedactionList(child);
            }

            autoRedactList = children[0] as AutoRedactListElement;
            redactionList = children[1] as RedactionListElement;
        }

        private void SetAutoRedactList(IElement child)
        {
            if (child is AutoRedactListElement)
                autoRedactList = child as AutoRedactListElement;
        }

        private void SetRedactionList(IElement child)
        {
            if (child is RedactionListElement)
                redactionList = child as RedactionListElement;
        }

        #endregion
    }
}
