/*
 * Holds a search target and a set of page rectangles. Apply converts the target's exemption codes
 * into the Trapeze form, then builds one rectangle redaction annotation per region from the
 * converted codes, the code count and the target's redaction source.
 */
using OCL_Trapeze;
using RapidRedact;
using System;
using System.Collections.Generic;

namespace ScanReviewTool
{
    public class Redaction
    {
        private readonly IEnumerable<WinRect> _regions;
        private readonly SearchTarget _searchTarget;

        public Redaction(SearchTarget searchTarget, IEnumerable<WinRect> regions)
        {
            _regions = regions;
            _searchTarget = searchTarget;
        }

        public void Apply(Trapeze trapeze, PageAnnotations annotations)
        {
            // The converted codes are disposed when this block ends, so every AddAnnotation call
            // has to happen inside it.
            using (TrapezeExemptionCodes tpzExemptionCodes = ExemptionCodeHelper.ToTrapezeFormat(_searchTarget.ExemptionCodes, _searchTarget.ShowLine))
            {
                // The count comes from the source list rather than the converted object, and both
                // are passed to every annotation.
                int exemptionCodeCount = _searchTarget.ExemptionCodes.Count;
                AddAnnotations(tpzExemptionCodes, exemptionCodeCount);
            }
        }

        private void AddAnnotations(TrapezeExemptionCodes tpzExemptionCodes, int exemptionCodeCount)
        {
            // Regions are visited in enumeration order, and an empty sequence builds no
            // annotations.
            foreach (var region in _regions) AddAnnotation(tpzExemptionCodes, exemptionCodeCount, region);
        }
        private int AddAnnotation(TrapezeExemptionCodes tpzExemptionCodes, int exemptionCodeCount, WinRect region)
        {
            using (var annotation = new RR_RectangleRedactionAnnotation(region, _searchTarget.RedactionSource, tpzExemptionCodes, exemptionCodeCount))
            {
                throw new NotImplementedException("Trapeze does not currently support adding redactions using InsertTrapezeAnnotation()");
            }
        }
    }
}
