// Stands in for the outside imaging engine's annotation classes (OCL_Trapeze RR_*), which cannot be had.
// Properties of an annotation are kept as "{Name=Value}" group strings.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace OCL_Trapeze
{
    /// <summary>One annotation as the document keeps it.</summary>
    internal class Anno
    {
        public int Num;
        public AnnotationTypes Type;
        public WinRect Rect;
        public List<string> Groups = new List<string>();
        public string Text = "";
        public TrapezeExemptionCodes Codes;
        public Guid RedactionID = Guid.NewGuid();
        public List<Point> Points = new List<Point>();
        public string ImagePath;
        public AnnotationRotation Rotation;
        public TrapezePlugin.DisplayModes Mode;
        public bool Watermark;

        public string Source => RR_Annotation.GetProperty(Groups, RR_Annotation.Properties.Source);

        public Anno Copy()
        {
            var a = (Anno)MemberwiseClone();
            a.Groups = new List<string>(Groups);
            a.Points = new List<Point>(Points);
            a.Codes = Codes?.Copy();
            return a;
        }
    }

    /// <summary>A view of an annotation of the plugin's document.</summary>
    public class RR_Annotation
    {
        public enum Properties { SubType, Origin, RegionName, MatchedTarget, MatchedRegEx, Source, CustomRedactionType, Redaction, User = SubType, TemplateRegionName = RegionName }

        public static class Sources
        {
            public const string NonText = "NonText", ImageArea = "ImageArea", RapidRedactVersion = "RapidRedactVersion",
                SearchTargets = "SearchTargets", RedactionTemplate = "RedactionTemplate", SearchedPages = "SearchedPages",
                CurrentPage = "CurrentPage", WMarkIndicator = "WMarkIndicator", TransientAnnotation = "TransientAnnotation";
        }

        public RR_Annotation(int num, TrapezePlugin plugin)
        {
            var a = plugin.FindAnnotation(num);
            Num = num;
            Type = a.Type;
            Text = a.Text;
            RedactionID = a.RedactionID;
            Groups = new List<string>(a.Groups);
        }

        public int Num { get; }
        public AnnotationTypes Type { get; }
        public string Text { get; }
        public Guid RedactionID { get; }
        public List<string> Groups { get; }
        /// <summary>Where the annotation came from: its Source property, else its Origin (e.g. "Manual" for drawn redactions).</summary>
        public string Source => GetProperty(Properties.Source) ?? GetProperty(Properties.Origin);

        public string GetProperty(Properties p) => GetProperty(Groups, p);

        public void SetProperty(Properties p, string value)
        {
            Groups.RemoveAll(g => GetValue(g, p) != null);
            Groups.Add(Normalise(MakeGroupName(p, value)));
        }

        /// <summary>The start of a property group, "{Name=Value"; the group is closed by "}".</summary>
        public static string MakeGroupName(Properties p, string value) => "{" + p + "=" + value;

        public static string SourceGroupName(string source) => MakeGroupName(Properties.Source, source) + "}";

        internal static string Normalise(string group) => group.StartsWith("{") && !group.EndsWith("}") ? group + "}" : group;

        internal static string GetProperty(IEnumerable<string> groups, Properties p) =>
            groups.Select(g => GetValue(g, p)).FirstOrDefault(v => v != null);

        private static string GetValue(string group, Properties p)
        {
            var start = "{" + p + "=";
            return group.StartsWith(start) ? Normalise(group).Substring(start.Length).TrimEnd('}') : null;
        }
    }

    /// <summary>An annotation to be added with TrapezePlugin.AddAnnotation.</summary>
    public abstract class RR_NewAnnotation : IDisposable
    {
        protected RR_NewAnnotation(AnnotationTypes type, WinRect rect, string source)
        {
            Annotation = new Anno { Type = type, Rect = rect };
            if (source != null) Groups.Add(RR_Annotation.SourceGroupName(source));
        }

        internal Anno Annotation { get; }
        public List<string> Groups => Annotation.Groups;
        public void Dispose() { }
    }

    /// <summary>A rectangle holding text; the program keeps its hidden state markers in these.</summary>
    public class RR_RectangleAnnotation : RR_NewAnnotation
    {
        public RR_RectangleAnnotation(WinRect rect, string source, string text) : base(AnnotationTypes.Textbox, rect, source)
        {
            Annotation.Text = text ?? "";
        }
    }

    /// <summary>A rectangle redaction with exemption codes; several can share one RedactionID.</summary>
    public class RR_RectangleRedactionAnnotation : RR_NewAnnotation
    {
        public RR_RectangleRedactionAnnotation(WinRect region, string redactionSource, TrapezeExemptionCodes codes, int exemptionCodeCount)
            : base(AnnotationTypes.Rectangle, region, redactionSource)
        {
            if (codes != null && exemptionCodeCount > 0) Annotation.Codes = codes.Copy();
        }

        public Guid RedactionID { get => Annotation.RedactionID; set => Annotation.RedactionID = value; }
    }

    /// <summary>A picture drawn over a rectangle (the program's watermark).</summary>
    public class RR_PictureAnnotation : RR_NewAnnotation
    {
        public RR_PictureAnnotation(WinRect rect, string source, string imageFile, int transparency, bool locked, bool stretch, bool visibleInOutput, AnnotationRotation rotation)
            : base(AnnotationTypes.Picture, rect, source)
        {
            Annotation.ImagePath = imageFile;
            Annotation.Rotation = rotation;
        }
    }
}
