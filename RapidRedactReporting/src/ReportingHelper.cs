/*
 * Decides whether an annotation counts as a redaction, based on its type and, for some types, its
 * Source or a custom property. Notes, pictures and types not listed never count.
 */
using System;
using OCL_Trapeze;

namespace RapidRedact.Reporting
{
    public static class ReportingHelper
    {
        #region Public Methods

        public static bool IsRedaction(RR_Annotation annotation)
        {
            switch (annotation.Type)
            {
                case AnnotationTypes.Custom:
                    // A Custom annotation counts only when GetProperty returns null for
                    // CustomRedactionType.
                    return ((annotation.GetProperty(RR_Annotation.Properties.CustomRedactionType) == null) ? true : false);
                case AnnotationTypes.Line:
                case AnnotationTypes.Rectangle:
                    // Lines and rectangles count unless their Source is "WMarkIndicator".
                    return ((annotation.Source == "WMarkIndicator") ? false : true);
                case AnnotationTypes.Note:
                case AnnotationTypes.Picture:
                    return false;
                case AnnotationTypes.Textbox:
                    // Text boxes with no Source, or with one of these listed sources, do not
                    // count, and any other source does.
                    switch (annotation.Source)
                    {
                        case null:
                        case "ImageArea":
                        case "NonText":
                        case "CurrentPage":
                        case "SearchedPages":
                        case "SearchTargets":
                        case "RapidRedactVersion":
                        case "RedactionTemplate":
                            return false;
                        default:
                            return true;
                    }
                default:
                    return false;
            }
        }

        #endregion
    }
}
