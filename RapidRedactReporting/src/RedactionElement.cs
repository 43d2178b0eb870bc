/*
 * Holds one reported redaction: its type, the user who made it, its locations grouped by page, and
 * its exemption codes keyed by code. It is built in one of two ways. In code, it starts from a
 * type, a user name and a first location, and more locations and codes are added later. From
 * parsed XML, End sorts the children and requires a type, a user and at least one location. Write
 * emits the type, then the user, every location and each exemption code.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using OCL_Logging;
using OCL_Persist;
using OCL_Trapeze;

namespace RapidRedact.Reporting
{
    /// <summary>
    ///  Stores information needed to make a redaction element, from one or more annotations.
    /// </summary>
    internal class RedactionElement : IElement, IRedactionElement
    {
        public const string XmlName = "Redaction";

        private BaseRedactionTypeElement redactionType;
        private UserElement user;
        /// <summary>
        /// Keys are page numbers. Each list keeps its locations in the order they were added, so
        /// several rectangles on one page are written together.
        /// </summary>
        private Dictionary<int, List<LocationElement>> locationsByPage = new Dictionary<int, List<LocationElement>>(1);
        /// <summary>
        /// Keyed by the code string, so each code appears at most once per redaction.
        /// </summary>
        private Dictionary<string, ExemptionCode> exemptionCodesByCode = new Dictionary<string, ExemptionCode>();

        public RedactionElement()
        {
        }

        /// <summary>
        /// This overload records a location with a page number only and no bounding rectangle.
        /// </summary>
        public RedactionElement(BaseRedactionTypeElement redactionType, string userName, int pageNum)
            : this(redactionType, new UserElement(userName), new LocationElement(pageNum))
        {
        }

        public RedactionElement(BaseRedactionTypeElement redactionType, string userName, int pageNum, WinRect boundingRect)
            : this(redactionType, new UserElement(userName), new LocationElement(pageNum, boundingRect))
        {
        }

        public void AddExemptionCodes(IEnumerable<ExemptionCode> exemptionCodes)
        {
            foreach (var exemptionCode in exemptionCodes)
                AddExemptionCode(exemptionCode);
        }

        public void AddLocation(int pageNum, WinRect boundingRect)
        {
            AddLocation(new LocationElement(pageNum, boundingRect));
        }

        public string Description => redactionType.Name;

        public string SanitisedDescription => redactionType.SanitisedName;

        public bool IsPlainText => redactionType is PlainTextRedactionTypeElement;

        /// <summary>
        /// Returns the dictionary's live key collection, so it reflects later AddLocation calls.
        /// </summary>
        public ICollection<int> PageNums => locationsByPage.Keys;

        public ICollection<ExemptionCode> ExemptionCodes => exemptionCodesByCode.Values;

        public UserElement User => user;

        public void Write(XmlWriter writer)
        {
            writer.WriteStartElement(XmlName);
            redactionType.Write(writer);
            user.Write(writer);
            WriteLocations(locationsByPage.Values, writer);
            WriteExemptionCodes(writer);
            writer.WriteEndElement();
        }

        public Dictionary<string, System.Type> ChildTypes =>
            new Dictionary<string, System.Type>()
            {
                { "Manual", typeof(ManualRedactionTypeElement) },
                { "PlainTextTarget", typeof(PlainTextRedactionTypeElement) },
                { BracketedRedactionTypeElement.XmlName, typeof(BracketedRedactionTypeElement) },
                { "SpecialTarget", typeof(CannedTargetRedactionTypeElement) },
                { "CustomTarget", typeof(CustomTargetRedactionTypeElement) },
                { "Template", typeof(TemplateRedactionTypeElement) },
                { "User", typeof(UserElement) },
                { "Location", typeof(LocationElement) },
                { "ExemptionCode", typeof(ExemptionCodeElement) },
            };

        public virtual void Start(XmlHelper helper)
        {
        }

        /// <summary>
        /// Every child is offered to all four helpers, and each helper acts only on its own type. A
        /// later type or user element replaces an earlier one, while all locations and codes are
        /// collected.
        /// </summary>
        public virtual void End(IElement[] children, string content)
        {
            foreach (var child in children)
            {
                SetRedactionType(child);
                SetUser(child);
                AddLocation(child);
                AddExemptionCode(child);
            }

            // These checks run after all children are seen, so the order of the child elements in
            // the XML does not matter.
            if (redactionType == null)
                throw new XmlException("No Manual, Target or Template element found for redaction.");

            if (user == null)
                throw new XmlException("No user element found for redaction.");

            if (locationsByPage.Count == 0)
                throw new XmlException("No location elements found for redaction.");
        }

        private void SetRedactionType(IElement child)
        {
            if (child is BaseRedactionTypeElement)
                redactionType = child as BaseRedactionTypeElement;
        }

        private void SetUser(IElement child)
        {
            if (child is UserElement)
                user = child as UserElement;
        }

        private void AddLocation(IElement child)
        {
            if (child is LocationElement)
                AddLocation(child as LocationElement);
        }

        /// <summary>
        /// This uses Add directly, unlike the ExemptionCode overload, so a code repeated in the XML
        /// raises an ArgumentException from the dictionary.
        /// </summary>
        private void AddExemptionCode(IElement child)
        {
            if (child is ExemptionCodeElement)
            {
                var exemptionCodeElement = child as ExemptionCodeElement;
                var exemptionCode = new ExemptionCode(exemptionCodeElement.Code, exemptionCodeElement.Description);
                exemptionCodesByCode.Add(exemptionCode.Code, exemptionCode);
            }
        }

        /// <summary>
        /// Both public overloads that take a page number route here, so an element built in code
        /// starts with exactly one location.
        /// </summary>
        private RedactionElement(BaseRedactionTypeElement redactionType, UserElement user, LocationElement location)
        {
            this.redactionType = redactionType;
            this.user = user;
            AddLocation(location);
        }

        /// <summary>
        /// Example: adding locations on pages 3, 5 and 3 gives two keys, with two entries under 3
        /// and one under 5.
        /// </summary>
        private void AddLocation(LocationElement location)
        {
            var pageNum = location.PageNum;

            if (!locationsByPage.ContainsKey(pageNum))
                locationsByPage.Add(pageNum, new List<LocationElement>(1));

            locationsByPage[pageNum].Add(location);
        }

        /// <summary>
        /// For a given code, the first description seen is kept.
        /// </summary>
        private void AddExemptionCode(ExemptionCode exemptionCode)
        {
            if (exemptionCodesByCode.ContainsKey(exemptionCode.Code))
                return; // A redaction with this exemption code has already been added.

            exemptionCodesByCode.Add(exemptionCode.Code, exemptionCode);
        }

        /// <summary>
        /// Only logs a warning when there are no locations, and still writes the element. Pages are
        /// written in the dictionary's enumeration order.
        /// </summary>
        private void WriteLocations(ICollection<List<LocationElement>> locationLists, XmlWriter writer)
        {
            if (locationLists.Count == 0)
                Log.Warning("Writing XML Redaction element with no locations.");

            foreach (var locations in locationLists)
            {
                foreach (var location in locations)
                    location.Write(writer);
            }
        }

        /// <summary>
        /// Codes are turned back into elements at write time, from the deduplicated dictionary.
        /// </summary>
        private void WriteExemptionCodes(XmlWriter writer)
        {
            foreach (var exemptionCode in exemptionCodesByCode.Values)
            {
                var exemptionCodeElement = new ExemptionCodeElement(exemptionCode);
                exemptionCodeElement.Write(writer);
            }
        }
    }
}
