/*
 * Turns the redactions found in a document into reporting redactions, merging everything that
 * shares a redaction GUID into one. GetRedaction has two paths. The RR_Annotation path builds a
 * RedactionElement through the type-specific Make methods and folds later rectangle annotations
 * into it. The V2RedactionElement path uses the element itself. Both paths read and fill the
 * shared static RedactionsByGuid map, so StartDocument has to run before each document; otherwise
 * GUIDs from the previous document would still match. Description, pages, user and codes are read
 * straight from the wrapped element.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using OCL_Logging;
using OCL_Trapeze;

namespace RapidRedact.Reporting
{
    /// <summary>
    ///  Stores information needed to make a redaction element, from one or more annotations.
    /// </summary>
    public class ReportingRedaction
    {
        /// <summary>
        /// Holds either a RedactionElement or a V2RedactionElement. All reads and Write pass
        /// straight through to it.
        /// </summary>
        private readonly IRedactionElement _redactionElement;

        internal ReportingRedaction(RedactionElement redactionElement)
        {
            _redactionElement = redactionElement;
        }

        /// <summary>
        /// Shared across all calls so that annotations and elements with the same redaction GUID
        /// merge into one reporting redaction. Emptied as each document is started.
        /// </summary>
        static readonly Dictionary<Guid, ReportingRedaction> RedactionsByGuid = new Dictionary<Guid, ReportingRedaction>();

        internal static void StartDocument() => RedactionsByGuid.Clear();

        public string Description => _redactionElement.Description;

        public string SanitisedDescription => _redactionElement.SanitisedDescription;

        public bool IsPlainText => _redactionElement.IsPlainText;

        /// <summary>
        /// Returns the lowest page the redaction covers. For pages 7 and 4 it returns 4, and with
        /// no pages it returns int.MaxValue.
        /// </summary>
        public int PageNum
        {
            get
            {
                var minPageNum = int.MaxValue;

                foreach (var pageNum in _redactionElement.PageNums)
                    minPageNum = Math.Min(pageNum, minPageNum);

                return minPageNum;
            }
        }

        public ICollection<int> PageNums => _redactionElement.PageNums;

        public string UserName => _redactionElement.User.Name;

        public ICollection<ExemptionCode> ExemptionCodes => _redactionElement.ExemptionCodes;

        /// <summary>
        /// Returns the same object for every annotation with a given GUID until StartDocument runs,
        /// so a caller may receive an object it has already seen.
        /// </summary>
        public static ReportingRedaction GetRedaction(RR_Annotation annotation, int pageNum, TrapezePlugin plugin)
        {
            var redactionGuid = annotation.RedactionID;

            if (!RedactionsByGuid.ContainsKey(redactionGuid))
            {
                // MakeRedaction returns null for unexpected annotation types. That null is not
                // cached, so a later annotation with the same GUID starts a new redaction.
                var reportingRedaction = MakeRedaction(annotation, pageNum, plugin);
                if (reportingRedaction != null)
                    RedactionsByGuid.Add(redactionGuid, reportingRedaction);
                return reportingRedaction;
            }
            else
            {
                var reportingRedaction = RedactionsByGuid[redactionGuid];
                // This returns the cached redaction even when AddAnnotation rejects the
                // annotation's type.
                reportingRedaction.AddAnnotation(annotation, pageNum, plugin);
                return reportingRedaction;
            }
        }

        /// <summary>
        /// Deleted and non-current elements return null before the map is consulted, so they never
        /// become the entry for their GUID.
        /// </summary>
        internal static ReportingRedaction GetRedaction(V2RedactionElement element, int pageNum)
        {
            // Filter out redactions not included in the report
            if (element.IsDeleted)
                return null;

            if (!element.IsCurrentVersion)
                return null;

            // Return existing redaction if applicable
            var redactionGuid = element.Guid;

            // The newly made redaction is added to RedactionsByGuid, so each later element with
            // the same GUID reaches AddElement.
            if (!RedactionsByGuid.ContainsKey(redactionGuid))
            {
                var newRedaction = MakeRedaction(element, pageNum);
                RedactionsByGuid.Add(redactionGuid, newRedaction);
                return newRedaction;
            }

            var reportingRedaction = RedactionsByGuid[redactionGuid];
            // AddElement records no new location. It only checks the page against the pages
            // already held.
            reportingRedaction.AddElement(pageNum);
            return reportingRedaction;
        }

        public void Write(XmlWriter writer)
        {
            _redactionElement.Write(writer);
        }

        private static ReportingRedaction MakeRedaction(V2RedactionElement element, int pageNum)
        {
            var redaction = new ReportingRedaction(element, pageNum);
            return redaction;
        }

        /// <summary>
        /// The page number is handed to the element itself, and this wrapper keeps no page state of
        /// its own.
        /// </summary>
        private ReportingRedaction(V2RedactionElement element, int pageNum)
        {
            element.SetPageNum(pageNum);
            _redactionElement = element;
        }

        /// <summary>
        /// Logs a warning when an element with the same GUID appears on a page the redaction does
        /// not cover; otherwise it does nothing.
        /// </summary>
        private void AddElement(int pageNum)
        {
            if (!_redactionElement.PageNums.Contains(pageNum))
            {
                Log.Warning("Page number mismatch while adding v2 element to existing redaction");
            }
        }

        /// <summary>
        /// Only these four annotation types make a redaction. Any other type is logged and yields
        /// null.
        /// </summary>
        private static ReportingRedaction MakeRedaction(RR_Annotation annotation, int pageNum, TrapezePlugin plugin)
        {
            switch (annotation.Type)
            {
                case AnnotationTypes.PageDelete:
                    return MakePageDeleteRedaction(annotation, pageNum, plugin);
                case AnnotationTypes.DeleteRect:
                    return MakeRectangleTextRedaction(annotation, pageNum, plugin);
                case AnnotationTypes.Scribble:
                    return MakeManualRedaction("scribble", annotation, pageNum, plugin);
                case AnnotationTypes.PicAnnot:
                    return MakeManualRedaction("picture stamp", annotation, pageNum, plugin);
                default:
                    Log.Warning($"Failed to make redaction: unexpected annotation type {annotation.Type}");
                    return null;
            }
        }

        /// <summary>
        /// A page delete without a template region name is reported as a manual full-page
        /// redaction. With a name, it becomes a template redaction that carries the region name and
        /// only a page number, with no bounding rectangle.
        /// </summary>
        private static ReportingRedaction MakePageDeleteRedaction(RR_Annotation annotation, int pageNum, TrapezePlugin plugin)
        {
            var templateRegionName = annotation.GetProperty(RR_Annotation.Properties.TemplateRegionName);

            if (templateRegionName == null)
                return MakeManualRedaction("full-page", annotation, pageNum, plugin);

            Log.Verbose($"Making template-region page-delete reporting redaction from annotation {annotation.Num} on page {pageNum}.");

            var redactionType = new TemplateRedactionTypeElement(true, templateRegionName);
            var userName = annotation.GetProperty(RR_Annotation.Properties.User);
            var redaction = new ReportingRedaction(redactionType, userName, pageNum);
            redaction.AddExemptionCodes(annotation, plugin);

            Log.Verbose("Made template-region page-delete reporting redaction successfully");

            return redaction;
        }

        private static ReportingRedaction MakeRectangleTextRedaction(RR_Annotation annotation, int pageNum, TrapezePlugin plugin)
        {
            Log.Verbose($"Making rectangle text reporting redaction from annotation {annotation.Num} on page {pageNum}.");

            BaseRedactionTypeElement redactionType;

            // The redaction property is read once here and passed to the target-based types.
            // Manual rectangles use the annotation text instead, and template rectangles read the
            // property again.
            var source = annotation.GetProperty(RR_Annotation.Properties.Redaction);

            // Source selects the redaction type. Any source not matched here is treated as a
            // canned target, named by the source string itself.
            if (annotation.Source == "Manual")
                redactionType = MakeManualRectangleTextType(annotation, plugin);
            else if (annotation.Source == PlainTextSearchTarget.redactionSource)
                redactionType = new PlainTextRedactionTypeElement(source);
            else if (annotation.Source == BracketedTextSearchTarget.redactionSource)
                redactionType = new BracketedRedactionTypeElement(source);
            else if (annotation.Source == CustomRegexSearchTarget.redactionSource)
                redactionType = new CustomTargetRedactionTypeElement(source);
            else if (annotation.Source == Template.RedactionSource)
                redactionType = MakeTemplateRectangleTextType(annotation);
            else
                redactionType = new CannedTargetRedactionTypeElement(annotation.Source);

            var userName = annotation.GetProperty(RR_Annotation.Properties.User);
            var rectangle = plugin.GetAnnotationBoundingRectangle(annotation.Num);
            var redaction = new ReportingRedaction(redactionType, userName, pageNum, rectangle);
            redaction.AddExemptionCodes(annotation, plugin);

            Log.Verbose("Made rectangle text reporting redaction successfully");

            return redaction;
        }

        /// <summary>
        /// Non-empty annotation text marks a text or stamp redaction that carries the text. Empty
        /// text gives a plain rectangle.
        /// </summary>
        private static BaseRedactionTypeElement MakeManualRectangleTextType(RR_Annotation annotation, TrapezePlugin plugin)
        {
            var text = plugin.GetAnnotationText(annotation.Num);

            if (text.Length > 0)
                return new ManualRedactionTypeElement("text/stamp", text);
            else
                return new ManualRedactionTypeElement("rectangle");
        }

        private static TemplateRedactionTypeElement MakeTemplateRectangleTextType(RR_Annotation annotation)
        {
            var source = annotation.GetProperty(RR_Annotation.Properties.Redaction);
            return new TemplateRedactionTypeElement(false, source);
        }

        /// <summary>
        /// Full-page redactions carry only a page number. Scribbles and picture stamps also take
        /// the annotation's bounding rectangle.
        /// </summary>
        private static ReportingRedaction MakeManualRedaction(string manualRedactionType, RR_Annotation annotation, int pageNum, TrapezePlugin plugin)
        {
            Log.Verbose($"Making manual \"{manualRedactionType}\" reporting redaction from annotation {annotation.Num} on page {pageNum}.");

            ReportingRedaction redaction;
            var userName = annotation.GetProperty(RR_Annotation.Properties.User);
            BaseRedactionTypeElement redactionType = new ManualRedactionTypeElement(manualRedactionType);

            if (manualRedactionType == "full-page")
            {
                redaction = new ReportingRedaction(redactionType, userName, pageNum);
            }
            else
            {
                var rectangle = plugin.GetAnnotationBoundingRectangle(annotation.Num);
                redaction = new ReportingRedaction(redactionType, userName, pageNum, rectangle);
            }

            redaction.AddExemptionCodes(annotation, plugin);

            Log.Verbose("Made manual reporting redaction successfully");

            return redaction;
        }

        /// <summary>
        /// Wraps a new RedactionElement whose single location has a page number but no rectangle.
        /// </summary>
        private ReportingRedaction(BaseRedactionTypeElement redactionType, string userName, int pageNum)
        {
            _redactionElement = new RedactionElement(redactionType, userName, pageNum);
        }

        /// <summary>
        /// Wraps a new RedactionElement whose single location has both a page number and a bounding
        /// rectangle.
        /// </summary>
        private ReportingRedaction(BaseRedactionTypeElement redactionType, string userName, int pageNum, WinRect rectangle)
        {
            _redactionElement = new RedactionElement(redactionType, userName, pageNum, rectangle);
        }

        private void AddAnnotation(RR_Annotation annotation, int pageNum, TrapezePlugin plugin)
        {
            Log.Verbose($"Adding information from subsequent annotation {annotation.Num} on page {pageNum} to reporting redaction.");

            // Later annotations can only add rectangles. A later page delete, scribble or picture
            // stamp with the same GUID is logged and dropped.
            if (annotation.Type != AnnotationTypes.DeleteRect)
            {
                Log.Warning($"Failed to add {annotation.Type} annotation to {this}");
                return;
            }

            // The rectangle is filed under the given page, so one redaction can span pages. For
            // example, annotations on pages 2 and 3 give PageNums {2, 3}.
            var rectangle = plugin.GetAnnotationBoundingRectangle(annotation.Num);
            _redactionElement.AddLocation(pageNum, rectangle);
            AddExemptionCodes(annotation, plugin);

            Log.Verbose("Added information from subsequent annotation successfully");
        }

        private void AddExemptionCodes(RR_Annotation annotation, TrapezePlugin plugin)
        {
            Log.Verbose($"Adding exemption codes from annotation {annotation.Num} to reporting redaction.");

            // The plugin's collection is disposed when the using block ends, so it is copied into
            // ExemptionCode objects inside the block. RedactionElement then skips any code it
            // already holds.
            using (var exemptionCodes = plugin.GetExemptionCodes(annotation.Num))
            {
                var exemptionCodesCopy = ExemptionCodeHelper.FromTrapezeFormat(exemptionCodes);
                _redactionElement.AddExemptionCodes(exemptionCodesCopy);

                Log.Verbose("Added exemption codes to reporting redaction successfully");
            }
        }
    }
}
