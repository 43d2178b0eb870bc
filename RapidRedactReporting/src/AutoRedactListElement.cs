/*
 * Builds and round-trips an AutoRedacts XML element that holds a list of automatic search targets
 * and at most one template. It is filled in one of two ways: from live search targets and a
 * template through the second constructor, or from parsed XML through Start and End, where End
 * sorts the already-built children by type. Write emits the targets in the order they were added,
 * then the template if one is set.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using OCL_Logging;
using OCL_Persist;

namespace RapidRedact.Reporting
{
    /// <summary>
    ///  Stores the list of automatic redactions present on a table rule area, to be added to a reporting page element.
    /// </summary>
    internal class AutoRedactListElement : IElement
    {
        public const string XmlName = "AutoRedacts";

        private TemplateElement template;
        /// <summary>
        /// The order of this list is the order the targets are written in, and duplicates are kept.
        /// </summary>
        private List<BaseAutoTargetElement> targets = new List<BaseAutoTargetElement>();

        public AutoRedactListElement()
        {
        }

        /// <summary>
        /// Each search target becomes a target element through MakeAutoTarget, which throws for a
        /// type it does not recognise. A null template leaves no template element, so Write then
        /// emits only targets.
        /// </summary>
        public AutoRedactListElement(ICollection<SearchTarget> searchTargets, Template template)
        {
            foreach (var searchTarget in searchTargets)
                AddTarget(searchTarget);

            SetTemplate(template);
        }

        public void Write(XmlWriter writer)
        {
            writer.WriteStartElement(XmlName);

            foreach (var target in targets)
                target.Write(writer);

            if (template != null)
                template.Write(writer);

            writer.WriteEndElement();
        }

        /// <summary>
        /// Builds a new list of names on each call, so changing the returned collection does not
        /// change the element.
        /// </summary>
        public ICollection<string> SearchTargets
        {
            get
            {
                var targetNames = new List<string>(targets.Count);

                foreach (var target in targets)
                    targetNames.Add(target.Name);

                return targetNames;
            }
        }

        /// <summary>
        /// Maps each child XML element name to the element type built for it. A new dictionary is
        /// made on every access.
        /// </summary>
        public Dictionary<string, System.Type> ChildTypes =>
            new Dictionary<string, System.Type>()
            {
                { "PlainTextTarget", typeof(PlainTextTargetElement) },
                { "BracketedTextTarget", typeof(BracketedTargetElement) },
                { "SpecialTarget", typeof(CannedTargetElement) },
                { "CustomTarget", typeof(CustomTargetElement) },
                { TemplateElement.XmlName, typeof(TemplateElement) },
            };

        public void Start(XmlHelper helper)
        {
        }

        /// <summary>
        /// Each child is offered to both helpers, and each helper ignores types it does not handle.
        /// If several templates appear, the last one is kept.
        /// </summary>
        public void End(IElement[] children, string content)
        {
            foreach (var child in children)
            {
                AddTarget(child);
                SetTemplate(child);
            }
        }

        /// <summary>
        /// Children of any other type, such as a template, fall through without being added.
        /// </summary>
        private void AddTarget(IElement child)
        {
            if (child is BaseAutoTargetElement)
                targets.Add(child as BaseAutoTargetElement);
        }

        /// <summary>
        /// Replaces any template already held, so only one template is written.
        /// </summary>
        private void SetTemplate(IElement child)
        {
            if (child is TemplateElement)
                template = child as TemplateElement;
        }

        private void AddTarget(SearchTarget searchTarget)
        {
            var target = BaseAutoTargetElement.MakeAutoTarget(searchTarget);
            targets.Add(target);
        }

        /// <summary>
        /// Wraps the template in a new element. A null template leaves the field as it was.
        /// </summary>
        private void SetTemplate(Template template)
        {
            if (template != null)
                this.template = new TemplateElement(template);
        }
    }
}
