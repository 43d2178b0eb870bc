/*
 * Base for the XML elements that describe one automatic redaction target and its exemption codes.
 * MakeAutoTarget maps each search target subclass to its matching element subclass. When parsing,
 * Start reads the target attribute and End gathers the exemption code children. Subclasses supply
 * Write and Name, and may override the child types and parsing steps.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using OCL_Logging;
using OCL_Persist;

namespace RapidRedact.Reporting
{
    /// <summary>
    ///  Stores a redaction target, to be added to the list of automatic redactions present on a table rule area.
    /// </summary>
    internal abstract class BaseAutoTargetElement : IElement
    {
        /// <summary>
        /// The checks run in order. A null or unrecognised search target reaches the throw, because
        /// is returns false for null.
        /// </summary>
        public static BaseAutoTargetElement MakeAutoTarget(SearchTarget searchTarget)
        {
            if (searchTarget is PlainTextSearchTarget)
                return new PlainTextTargetElement(searchTarget as PlainTextSearchTarget);

            if (searchTarget is BracketedTextSearchTarget)
                return new BracketedTargetElement(searchTarget as BracketedTextSearchTarget);

            if (searchTarget is CannedSearchTarget)
                return new CannedTargetElement(searchTarget as CannedSearchTarget);

            if (searchTarget is CustomRegexSearchTarget)
                return new CustomTargetElement(searchTarget as CustomRegexSearchTarget);

            throw new ArgumentOutOfRangeException(nameof(searchTarget), searchTarget, "Unknown redaction target type.");
        }

        /// <summary>
        /// The attribute name is shared with subclasses so that reading and writing use the same
        /// name.
        /// </summary>
        protected const string targetAttrName = "target";
        protected string target;

        public abstract void Write(XmlWriter writer);

        public abstract string Name { get; }

        public virtual Dictionary<string, System.Type> ChildTypes =>
            new Dictionary<string, System.Type>()
            {
                { "ExemptionCode", typeof(ExemptionCodeElement) },
            };

        /// <summary>
        /// An override that does not call this base method leaves target unset.
        /// </summary>
        public virtual void Start(XmlHelper helper)
        {
            target = helper.GetStringAttribute(targetAttrName);
        }

        /// <summary>
        /// Children of other types are ignored, and every exemption code is kept, including
        /// repeats.
        /// </summary>
        public virtual void End(IElement[] children, string content)
        {
            foreach (var child in children)
                AddExemptionCode(child);
        }

        private void AddExemptionCode(IElement child)
        {
            if (child is ExemptionCodeElement)
                exemptionCodes.Add(child as ExemptionCodeElement);
        }

        /// <summary>
        /// Wraps each code in a new element and appends it after any codes already held.
        /// </summary>
        protected void AddExemptionCodes(ICollection<ExemptionCode> exemptionCodes)
        {
            foreach (var exemptionCode in exemptionCodes)
                this.exemptionCodes.Add(new ExemptionCodeElement(exemptionCode));
        }

        /// <summary>
        /// Field initialisers run before any constructor body, so this list exists before a
        /// subclass constructor calls AddExemptionCodes.
        /// </summary>
        protected List<ExemptionCodeElement> exemptionCodes = new List<ExemptionCodeElement>();
    }
}
