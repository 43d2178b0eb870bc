// Stands in for the outside imaging engine's value types (OCL_Trapeze: enums, geometry, events, codes,
// commands, preferences, OCR text and page images), which cannot be had. Where the program spells one
// value two ways, the enum declares the spellings as aliases of one value.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Microsoft.Win32;

namespace OCL_Trapeze
{
    public enum DocumentTypes
    {
        None, Tiff, Pdf, RedactionWorkingFile, PdfWorkingFile, RedactedSourceWorkingFile, PageByPage,
        TIFF = Tiff, PDF = Pdf, Rxf = RedactionWorkingFile, Unique = RedactionWorkingFile, RedFax = RedactionWorkingFile,
        RRPdf = PdfWorkingFile, RedDistil = PdfWorkingFile
    }

    public enum ColourType
    {
        Mono, Mono_dither, AutoGreyscale, AutoColour, Grey8, Grey16, Colour8, Colour16, Colour16_5, Greyscale4Colour,
        PdfColor, PdfGrayScale, PdfMono,
        AutoBW = Mono, BlackAndWhite = Mono, BlackAndWhiteDithered = Mono_dither, GrayScale = AutoGreyscale,
        Color = AutoColour, RGB24 = Colour16_5
    }

    public enum CompressionMethod { None, G4Fax, LZW, JPEG }

    public enum CompressionColorLevel
    {
        BlackAndWhite, Grey16, Grey256, Palette16, Palette256, RGB24, Mask, Separation,
        Mono = BlackAndWhite, Grayscale = Grey256, Palette = Palette256, RGB = RGB24
    }

    public enum MeasurementUnits { Inches, PDPI = Inches }

    public enum ExemptionCodeActions { UseLastExemptionCodes, UseBlankExemptionCodes }

    public enum Pane { DocumentPane, ThumbnailsPane }

    public enum AnnotationTypes
    {
        Rectangle = 1, Line, Custom, Textbox, Picture, Note,
        DeleteRect = Rectangle, Scribble = Line, RedactedPage = Custom, PageDelete = Custom, PicAnnot = Textbox
    }

    public enum AnnotationRotation { NoRotation, Rotat90 }

    public struct WinRect
    {
        public int Left, Top, Right, Bottom;
        public WinRect(int left, int top, int right, int bottom) { Left = left; Top = top; Right = right; Bottom = bottom; }
        public int Width => Right - Left;
        public int Height => Bottom - Top;
        internal Rectangle ToRectangle() => Rectangle.FromLTRB(Left, Top, Right, Bottom);
        public override string ToString() => $"({Left},{Top})-({Right},{Bottom})";
    }

    public struct WinPoint
    {
        public int X, Y;
        public WinPoint(int x, int y) { X = x; Y = y; }
    }

    /// <summary>A resolution in dots per inch.</summary>
    public struct ResolutionScale
    {
        public ResolutionScale(double dpi) { Dpi = dpi; }
        public double Dpi { get; }
    }

    public class TrapezeException : Exception
    {
        public const int Busy = 170, FileInUse = 32, Failed = 1, NotAvailable = 50;
        public TrapezeException(int errorCode, string message, Exception inner = null) : base(message, inner) { ErrorCode = errorCode; }
        public int ErrorCode { get; }
    }

    public class TrapezeColour
    {
        public TrapezeColour(Color colour) { WindowsColour = colour; }
        public Color WindowsColour { get; }
    }

    /// <summary>Exemption codes of one annotation: pairs of source code and replacement text.</summary>
    public class TrapezeExemptionCodes : IDisposable
    {
        internal readonly List<string> Sources = new List<string>(), Replacements = new List<string>();
        public TrapezeExemptionCodes(bool showLine) { ShowLine = showLine; }
        public bool ShowLine { get; set; }
        public void Add(string sourceCode, string replacementCode) { Sources.Add(sourceCode); Replacements.Add(replacementCode ?? sourceCode); }
        public bool HasValues() => Sources.Count > 0;
        public void GetValues(out List<string> sourceCodes, out List<string> replacementCodes)
        {
            sourceCodes = new List<string>(Sources);
            replacementCodes = new List<string>(Replacements);
        }
        /// <summary>The text drawn on a redaction: the codes, comma separated.</summary>
        public override string ToString() => string.Join(", ", Sources);
        internal TrapezeExemptionCodes Copy()
        {
            var c = new TrapezeExemptionCodes(ShowLine);
            c.Sources.AddRange(Sources);
            c.Replacements.AddRange(Replacements);
            return c;
        }
        public void Dispose() { }
    }

    /// <summary>What a tool does about exemption codes on a new redaction; GetExemptionCodes gives the codes to use.</summary>
    public class AutoExemptionCodeOptions : IDisposable
    {
        internal AutoExemptionCodeOptions(ExemptionCodeActions action) { Action = action; }
        public ExemptionCodeActions Action { get; }
        public TrapezeExemptionCodes GetExemptionCodes(TrapezePlugin plugin) =>
            Action == ExemptionCodeActions.UseLastExemptionCodes && plugin.LastUsedExemptionCodes != null
                ? plugin.LastUsedExemptionCodes.Copy() : new TrapezeExemptionCodes(false);
        public void Dispose() { }
    }

    public class Command
    {
        private static int _next = 1;
        internal Command() { Code = _next++; }
        public int Code { get; }

        public static readonly CustomCommand CustomCommand1 = new CustomCommand(), CustomCommand2 = new CustomCommand(),
            CustomCommand3 = new CustomCommand(), CustomCommand4 = new CustomCommand(), CustomCommand5 = new CustomCommand(),
            CustomCommand6 = new CustomCommand();
        public static readonly Command AllExemptionCodeCommands = new Command(), AllOcrCommands = new Command(),
            AppendPage = new Command(), DeletePage = new Command(), DeletePages = new Command(), InsertPageBefore = new Command(),
            InsertPageAfter = new Command(), ReplacePage = new Command(), NextPage = new Command(), PreviousPage = new Command(),
            RotatePageLeft = new Command(), RotatePageRight = new Command(), RotatePageInvert = new Command(),
            UnredactPage = new Command(), ThumbCopyPages = new Command(), ThumbInsertPageBefore = new Command(),
            ThumbInsertPageAfter = new Command(), ThumbInsertPagesScanBefore = new Command(), ThumbInsertPagesScanAfter = new Command(),
            ThumbInsertPagesFilesBefore = new Command(), ThumbInsertPagesFilesAfter = new Command(),
            ThumbInsertPagesPasteBefore = new Command(), ThumbInsertPagesPasteAfter = new Command(), ThumbMovePages = new Command(),
            ThumbReplacePages = new Command(), ThumbRotatePagesCategory = new Command(), ThumbRotatePagesLeft = new Command(),
            ThumbRotatePagesRight = new Command(), ThumbRotatePagesInvert = new Command(), DragPageToThumbs = new Command(),
            ScribbleRedactionTool = new Command(), StampAnnotationTool = new Command(), TextAnnotationTool = new Command(),
            EditStamps = new Command(), Find = new Command(), FindAgain = new Command(), Undo = new Command(), Print = new Command(),
            PrintPages = new Command(), SaveCopyAs = new Command(), SaveSelection = new Command(), ShowAboutBox = new Command(),
            ShowHelpTopics = new Command(), ShowThumbnailPane = new Command(), ZoomIn = new Command(), ZoomOut = new Command();

        /// <summary>Commands that stand for a group of commands (enabling or removing one acts on all of them).</summary>
        internal static readonly Dictionary<Command, Command[]> Categories = new Dictionary<Command, Command[]>
        {
            { AllExemptionCodeCommands, new Command[] { CustomCommand4 } },
            { AllOcrCommands, new Command[0] },
            { ThumbRotatePagesCategory, new[] { ThumbRotatePagesLeft, ThumbRotatePagesRight, ThumbRotatePagesInvert } },
        };
    }

    public class CustomCommand : Command
    {
        internal CustomCommand() { }
        public string CustomName { get; set; }
    }

    public class CommandResult
    {
        internal CommandResult(bool ok) { CommandSucceeded = ok; }
        public bool CommandSucceeded { get; }
    }

    public class Stamp
    {
        public int ID { get; }
        public string Name { get; }
        public override string ToString() => Name;
    }

    public class PageAnnotations { }

    public class TrapezePreferences
    {
        public enum CompressionWarningLevels { Never }
        internal readonly Dictionary<CompressionColorLevel, CompressionMethod> Compressions = new Dictionary<CompressionColorLevel, CompressionMethod>();
        public bool TextAnnoDoubleClickShowsProperties { get; set; }
        public bool ShowBookmarksIn1PageDocs { get; set; }
        public bool ShowBookmarksInMultiPageDocs { get; set; }
        public bool ShowOptionsWhenSavingFiles { get; set; }
        public CompressionWarningLevels ShowLossyWarningForInsertedFilePages { get; set; }
        public ColourType PdfColorType { get; set; } = ColourType.RGB24;
        public bool RemovePageOCRText { get; set; } = true;
        private string _registryRoot;
        private bool _keyPagingEnabled = true;
        public bool KeyPagingEnabled
        {
            get => _keyPagingEnabled;
            set { _keyPagingEnabled = value; if (_registryRoot != null) using (var key = Registry.CurrentUser.CreateSubKey(_registryRoot)) key.SetValue(nameof(KeyPagingEnabled), value ? 1 : 0); }
        }
        /// <summary>Takes the preferences the user changes from a key under HKEY_CURRENT_USER and keeps later changes there.</summary>
        internal void Load(string registryRoot)
        {
            _registryRoot = registryRoot;
            using (var key = Registry.CurrentUser.OpenSubKey(registryRoot))
                _keyPagingEnabled = (int)(key?.GetValue(nameof(KeyPagingEnabled)) ?? 1) != 0;
        }
        public int Resolution { get; private set; } = 200;
        public void SetCompression(CompressionColorLevel level, int method) => Compressions[level] = (CompressionMethod)method;
        public void SetResolution(int resolution, MeasurementUnits units) { if (resolution > 0) Resolution = resolution; }
        internal CompressionMethod CompressionFor(ColourType t, CompressionMethod fallback) =>
            Compressions.TryGetValue(t == ColourType.Mono ? CompressionColorLevel.BlackAndWhite
                : t == ColourType.Grey16 ? CompressionColorLevel.Grey256 : CompressionColorLevel.RGB24, out var m) ? m : fallback;
    }

    /// <summary>The text of a page with one box (page pixels) per character of PlainText.</summary>
    public class OcrText : IDisposable
    {
        public static OcrText Empty => new OcrText("", new List<WinRect>());
        internal readonly List<WinRect> Boxes;
        public OcrText(string plainText, List<WinRect> boxes) { PlainText = plainText; Boxes = boxes; }
        public string PlainText { get; }
        public bool IsEmpty => PlainText.Length == 0;
        public List<WinRect> GetRectangles(int start, int count) => Boxes.Skip(start).Take(count).ToList();
        public void Dispose() { }
    }

    /// <summary>A page image (32 bpp) with its resolution.</summary>
    public class Dib : IDisposable
    {
        public Dib(int width, int height)
        {
            Bitmap = new Bitmap(width, height, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
            Bitmap.SetResolution(200, 200);
            using (var g = Graphics.FromImage(Bitmap)) g.Clear(Color.White);
        }
        public Dib(Bitmap bitmap) { Bitmap = bitmap; }
        public Bitmap Bitmap { get; }
        public int Width => Bitmap.Width;
        public int Height => Bitmap.Height;
        public void Dispose() => Bitmap.Dispose();
    }

    public class PageChangingEventArgs : EventArgs
    {
        public int oldPageNum, newPageNum;
        public PageChangingEventArgs(int oldPage, int newPage) { oldPageNum = oldPage; newPageNum = newPage; }
        public bool Cancel { get; set; }
    }

    public class PageChangedEventArgs : EventArgs
    {
        public int oldPageNum, newPageNum;
        public PageChangedEventArgs(int oldPage, int newPage) { oldPageNum = oldPage; newPageNum = newPage; }
    }

    public class PagesDeletedEventArgs : EventArgs
    {
        public PagesDeletedEventArgs(int first, int count) { FirstPageNum = first; PageCount = count; }
        public int FirstPageNum { get; }
        public int PageCount { get; }
    }

    public class PagesInsertedEventArgs : EventArgs
    {
        public PagesInsertedEventArgs(int first, int count) { FirstPageNum = first; PageCount = count; }
        public int FirstPageNum { get; }
        public int PageCount { get; }
    }

    public class AnnotationCreatedEventArgs : EventArgs
    {
        public AnnotationCreatedEventArgs(int num) { AnnotationNum = num; }
        public int AnnotationNum { get; }
    }

    public class AnnotationChangedEventArgs : EventArgs { }

    public class CommandCompleteEventArgs : EventArgs
    {
        public CommandCompleteEventArgs(int code, bool ok) { CommandCode = code; CommandSucceeded = ok; }
        public int CommandCode { get; }
        public bool CommandSucceeded { get; }
    }

    public class StatusTextChangingEventArgs : EventArgs
    {
        public StatusTextChangingEventArgs(int code, string text) { CommandCode = code; Text = text; }
        public int CommandCode { get; }
        public string Text { get; set; }
    }

    public class ProgressEventArgs : EventArgs
    {
        public ProgressEventArgs(bool known, int percent) { ProgressKnown = known; PercentComplete = percent; }
        public bool ProgressKnown { get; }
        public int PercentComplete { get; }
    }

    public class AddingAutoExemptionCodesEventArgs : EventArgs
    {
        public AddingAutoExemptionCodesEventArgs(ExemptionCodeActions action) { Action = action; }
        public ExemptionCodeActions Action { get; set; }
    }

    public class ContextMenuEventArgs : EventArgs
    {
        public ContextMenuEventArgs(Pane pane, int x, int y) { Pane = pane; MouseX = x; MouseY = y; }
        public Pane Pane { get; }
        public int MouseX { get; }
        public int MouseY { get; }
    }

    public delegate void ContextMenuHandler(object sender, ContextMenuEventArgs e);
}
