// Stands in for the outside imaging engine's viewer control (OCL_Trapeze.TrapezePlugin), which cannot be
// had: the document model (pages, annotations, OCR text), saving, commands and events. The painting,
// mouse tools, toolbar and exemption-code dialogs are in TrapezePlugin.View.cs.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using OCL_Logging;

namespace OCL_Trapeze
{
    public partial class TrapezePlugin : UserControl
    {
        public enum ZoomFitTo { Factor, Window, Width, Height, ReduceTo, NONE = Factor, PAGE = Window, WIDTH = Width, HEIGHT = Height, REDUCE = ReduceTo }
        public enum PreferencesPanes { Trim, Tablet, Despeckle, TABLET = Tablet, DESPECKLE = Despeckle }
        public enum ImageTool { None, Drag, Edit, Rectangle, Scribble, Stamp, Text, RedactedPageAnnotation, RectAnnotation = Rectangle }
        public enum DisplayModes { BlackBox, WhiteBox }
        public enum PrintRange { All }
        public enum ExemptionCodeSizeMethods { FontSizeFromRedactionSize }
        [Flags] public enum PrintDialogFlags { None = 0, PrintToFile = 1 }

        internal List<Page> Pages = new List<Page>();
        internal readonly HashSet<int> Selection = new HashSet<int>();
        private readonly Stack<(Page page, List<Anno> annos)> _undo = new Stack<(Page, List<Anno>)>();
        private readonly HashSet<Command> _disabled = new HashSet<Command>(), _removed = new HashSet<Command>(),
            _checked = new HashSet<Command>(), _notifyOnly = new HashSet<Command>();
        private readonly TrapezePreferences _preferences = new TrapezePreferences();
        private int _currentPage, _nextNum = 1;
        private string _path;
        private bool _finalOutputFlag, _toolbarVisible = true, _statusBarVisible = true, _thumbnailPaneVisible;
        private double _zoomFactor = 1.0;
        private ZoomFitTo _zoomFit = ZoomFitTo.Window;
        private ImageTool _currentTool = ImageTool.Drag;

        public event EventHandler<PageChangingEventArgs> PageChangingEvent;
        public event EventHandler<PageChangedEventArgs> PageChangedEvent;
        public event EventHandler<PagesDeletedEventArgs> PagesDeletedEvent;
        public event EventHandler<PagesInsertedEventArgs> PagesInsertedEvent;
        public event EventHandler<AnnotationCreatedEventArgs> AnnotationCreatedEvent;
        public event EventHandler<AnnotationChangedEventArgs> AnnotationChangedEvent;
        public event EventHandler<CommandCompleteEventArgs> CommandCompleteEvent;
        public event EventHandler<StatusTextChangingEventArgs> StatusTextChangingEvent;
        public event EventHandler<ProgressEventArgs> ProgressEvent;
        public event EventHandler<AddingAutoExemptionCodesEventArgs> AddingAutoExemptionCodesEvent;
        public event ContextMenuHandler ContextMenuEvent;
        public event EventHandler ImageSelectionChangedEvent, DocumentClosedEvent, AboutBoxEvent, HelpTopicsEvent,
            CustomCommand1Event, CustomCommand2Event, CustomCommand3Event, CustomCommand4Event, CustomCommand5Event, CustomCommand6Event;

        // Called whenever what the view shows changes (page, annotations, zoom, tool); the view implements it.
        partial void OnDisplayChanged();
        partial void InitialiseView();

        public TrapezePlugin() { InitialiseView(); }

        protected override void Dispose(bool disposing)
        {
            if (disposing) { Pages.ForEach(p => p.Dispose()); _picture.image?.Dispose(); }
            base.Dispose(disposing);
        }

        #region Settings kept for the program

        public bool Synchronous { get; set; }
        public bool NotificationsEnabled { get; set; }
        public bool ExtPageNotificationsEnabled { get; set; }
        public bool AutoProcessAccelerators { get; set; }
        public bool ProgressNotifications { get; set; }
        public bool UserAnnotationsAreRedactions { get; set; }
        public bool AnnotationTimesEnabled { get; set; }
        public bool ExemptionCodeNotifications { get; set; }
        public int MaxExemptionCodeFontSize { get; set; } = 72;
        public ExemptionCodeSizeMethods ExemptionCodeSizeMethod { get; set; }
        public List<string> NewAnnotationGroups { get; set; } = new List<string>();
        public TrapezeColour RedactionMixColour { get; set; }
        public TrapezeColour PageBackgroundColour { get; set; } = new TrapezeColour(Color.DimGray);
        public bool GenerateThumbnails { get; set; }
        public bool PromptToSaveThumbChanges { get; set; }
        public bool SaveThumbnailChanges { get; set; }
        public bool OverrideUpdateThumbnails { get; set; }
        public bool ShowThumbnailsProgress { get; set; }
        /// <summary>Output never carries thumbnails; the flag is kept for the program.</summary>
        public bool RemoveTiffThumbnails { get; set; }
        public bool RemoveExemptionCodesFromRedactedOutput { get; set; }
        public bool KeepRedactedPages { get; set; }
        public string RedactedPageText { get; set; } = "";
        public bool CanOpenWorkingFile { get; set; }
        public bool CanSaveRedactionsToOriginalDocument { get; set; }
        public string AuditCopyFilePath { get; set; } = "";
        public DocumentTypes DocumentSaveType { get; set; }
        public string DocOrigin { get; set; }
        public PrintRange DefaultPrintRange { get; set; }
        public bool MouseWheelZooms { get; set; }
        public bool ToolbarVisible { get => _toolbarVisible; set { _toolbarVisible = value; OnDisplayChanged(); } }
        public bool StatusBarVisible { get => _statusBarVisible; set { _statusBarVisible = value; OnDisplayChanged(); } }
        public bool ShowMoreInfoButton { get; set; }
        public bool ThumbnailPaneVisible { get => _thumbnailPaneVisible; set { _thumbnailPaneVisible = value; OnDisplayChanged(); } }
        public bool ThumbContextMenuEnabled { get; set; }
        public int ThumbnailSelectionCount => Pages.Count > 0 ? 1 : 0;
        public TrapezePreferences GetPreferences() => _preferences;
        internal TrapezeExemptionCodes LastUsedExemptionCodes { get; private set; }

        public ZoomFitTo ZoomFit { get => _zoomFit; set { _zoomFit = value; OnDisplayChanged(); } }
        public double ZoomFactor { get => _zoomFactor; set { _zoomFactor = value; _zoomFit = ZoomFitTo.Factor; OnDisplayChanged(); } }
        public ImageTool CurrentTool { get => _currentTool; set { _currentTool = value; OnDisplayChanged(); } }

        public bool PageChanging { get; private set; }
        public bool IsBusy { get; private set; }
        public bool DocumentChanged { get; set; }
        public DocumentTypes TypeOfCurrentDocument { get; set; }
        public CommandResult LastCommandResult { get; private set; }
        public AutoExemptionCodeOptions AutoExemptionCodeAction => new AutoExemptionCodeOptions(ExemptionCodeActions.UseLastExemptionCodes);

        /// <summary>Flips a PDF working file between saving as a working file and saving as finished (redacted) output.</summary>
        public void ToggleRapidRedactFileFlag() => _finalOutputFlag = !_finalOutputFlag;

        public void ShutDown() => CloseDocument(false);
        public void DisableLogging() { }

        #endregion

        #region Document

        internal Page CurrentPage => _currentPage >= 1 && _currentPage <= Pages.Count ? Pages[_currentPage - 1] : null;

        public void Open(string path, bool readOnly, int pageNum)
        {
            DocumentTypes type;
            List<Page> pages;
            try
            {
                type = TrapezeFile.GetDocumentType(path);
                switch (type)
                {
                    case DocumentTypes.Tiff: pages = Imaging.ReadImages(path); break;
                    case DocumentTypes.Pdf: pages = Imaging.RasterisePdf(path, "", _preferences.Resolution, false); break;
                    case DocumentTypes.RedactionWorkingFile:
                    case DocumentTypes.PdfWorkingFile: pages = WorkingFile.Read(path); break;
                    default: throw new TrapezeException(TrapezeException.Failed, $"Cannot open \"{path}\": not a TIFF, PDF or working file");
                }
            }
            catch (IOException ex) when (!(ex is FileNotFoundException))
            {
                throw new TrapezeException(TrapezeException.FileInUse, $"Cannot open \"{path}\": {ex.Message}", ex);
            }
            CloseDocument(false);
            Pages = pages;
            _nextNum = Pages.SelectMany(p => p.Annos).Select(a => a.Num).DefaultIfEmpty(0).Max() + 1;
            _path = path;
            TypeOfCurrentDocument = type;
            DocumentChanged = false;
            GoTo(Pages.Count == 0 ? 0 : Math.Min(Math.Max(pageNum, 1), Pages.Count), false);
        }

        public void CreateTiff(string name)
        {
            CloseDocument(false);
            TypeOfCurrentDocument = DocumentTypes.Tiff;
            _path = null;
        }

        /// <summary>Appends the pages of a TIFF, image, PDF or working file.</summary>
        public void AppendDocument(string path, bool showProgress, bool selectPages)
        {
            var type = TrapezeFile.GetDocumentType(path);
            var pages = type == DocumentTypes.Pdf ? Imaging.RasterisePdf(path, "", _preferences.Resolution, false)
                : type == DocumentTypes.RedactionWorkingFile || type == DocumentTypes.PdfWorkingFile ? WorkingFile.Read(path)
                : Imaging.ReadImages(path);
            foreach (var a in pages.SelectMany(p => p.Annos)) a.Num = _nextNum++;
            var first = Pages.Count + 1;
            Pages.AddRange(pages);
            DocumentChanged = true;
            PagesInsertedEvent?.Invoke(this, new PagesInsertedEventArgs(first, pages.Count));
            if (_currentPage < 1 && Pages.Count > 0) GoTo(1, false);
            OnDisplayChanged();
        }

        public void CloseDocument() => CloseDocument(false);

        public void CloseDocument(bool promptToSave)
        {
            var hadDocument = TypeOfCurrentDocument != DocumentTypes.None;
            foreach (var p in Pages) p.Image.Dispose();
            Pages = new List<Page>();
            Selection.Clear();
            _undo.Clear();
            _currentPage = 0;
            _path = null;
            _finalOutputFlag = false;
            LastAddedAnnotationNum = -1;
            TypeOfCurrentDocument = DocumentTypes.None;
            DocumentChanged = false;
            if (hadDocument) DocumentClosedEvent?.Invoke(this, EventArgs.Empty);
            OnDisplayChanged();
        }

        /// <summary>Writes the document to its path in the current document type (and the audit copy) if it has changed.</summary>
        public bool Save()
        {
            if (!DocumentChanged) return true;
            if (_path == null) throw new TrapezeException(TrapezeException.Failed, "The document has no file name");
            Write(_path, TypeOfCurrentDocument, true);
            DocumentChanged = false;
            return true;
        }

        public bool SaveAs(string path)
        {
            if (string.IsNullOrEmpty(path)) throw new TrapezeException(TrapezeException.Failed, "No file name given");
            Write(path, TypeOfCurrentDocument, true);
            _path = path;
            DocumentChanged = false;
            return true;
        }

        public void SaveAs(string path, out bool errorOccurred)
        {
            try { errorOccurred = !SaveAs(path); }
            catch (Exception ex) when (ex is TrapezeException || ex is IOException || ex is UnauthorizedAccessException)
            {
                Log.Error(ex, $"Failed to save \"{path}\"");
                errorOccurred = true;
            }
        }

        public bool WriteFile(string path) => WriteFile(path, TypeOfCurrentDocument);

        public bool WriteFile(string path, DocumentTypes type)
        {
            Write(path, type, false);
            return true;
        }

        private void Write(string path, DocumentTypes type, bool withAudit)
        {
            IsBusy = true;
            try
            {
                var final = type == DocumentTypes.Tiff || type == DocumentTypes.Pdf || (type == DocumentTypes.PdfWorkingFile && _finalOutputFlag);
                if (type == DocumentTypes.RedactionWorkingFile || (type == DocumentTypes.PdfWorkingFile && !_finalOutputFlag))
                    WorkingFile.Write(path, type, Pages);
                else if (!final)
                    throw new TrapezeException(TrapezeException.Failed, $"Cannot write a document as {type}");
                else if (type == DocumentTypes.Pdf || (type == DocumentTypes.PdfWorkingFile && Path.GetExtension(path).ToLowerInvariant() == ".pdf"))
                    Imaging.WritePdf(path, Pages, Redacted);
                else
                    Imaging.WriteTiff(path, Pages, _preferences, Redacted);
                if (withAudit && final && !string.IsNullOrEmpty(AuditCopyFilePath))
                    Imaging.WriteTiff(AuditCopyFilePath, Pages, _preferences, p => Render.Audit(this, p));
            }
            finally { IsBusy = false; }
        }

        /// <summary>The page with its redactions burnt in; one from a PDF in the preferences' PDF colour type and resolution.</summary>
        private Page Redacted(Page page)
        {
            var redacted = Render.Redacted(this, page);
            if (TypeOfCurrentDocument != DocumentTypes.PdfWorkingFile) return redacted;
            using (redacted) return Imaging.Convert(redacted, _preferences.PdfColorType, _preferences.Resolution);
        }

        #endregion

        #region Pages

        public int PageCount => Pages.Count;

        public int CurrentPageNum
        {
            get => _currentPage;
            set
            {
                if (value == _currentPage) return;
                if (value < 1 || value > Pages.Count)
                    throw new TrapezeException(TrapezeException.Failed, $"Page {value} does not exist (the document has {Pages.Count} pages)");
                GoTo(value, true);
            }
        }

        private void GoTo(int pageNum, bool raiseChanging)
        {
            var old = _currentPage;
            if (raiseChanging)
            {
                var e = new PageChangingEventArgs(old, pageNum);
                PageChanging = true;
                try { PageChangingEvent?.Invoke(this, e); }
                finally { PageChanging = false; }
                if (e.Cancel) return;
            }
            _currentPage = pageNum;
            Selection.Clear();
            PageChangedEvent?.Invoke(this, new PageChangedEventArgs(old, pageNum));
            OnDisplayChanged();
        }

        /// <summary>Deletes the current page, or with KeepRedactedPages marks it as a redacted page instead.</summary>
        public void RemoveCurrentPage()
        {
            if (CurrentPage == null) throw new TrapezeException(TrapezeException.Failed, "There is no current page");
            if (!KeepRedactedPages) { RemovePages(_currentPage, _currentPage); return; }
            if (PageIsRedacted()) return;
            var a = new Anno { Type = AnnotationTypes.RedactedPage, Rect = new WinRect(0, 0, PageWidth, PageHeight), Text = RedactedPageText ?? "" };
            if (UserAnnotationsAreRedactions) a.Groups.AddRange(NewAnnotationGroups);
            AddAnnotationCore(a);
        }

        public void RemovePages(int first, int last)
        {
            if (first < 1 || last > Pages.Count || first > last)
                throw new TrapezeException(TrapezeException.Failed, $"Cannot remove pages {first} to {last} of {Pages.Count}");
            for (var i = last; i >= first; i--) Pages[i - 1].Image.Dispose();
            Pages.RemoveRange(first - 1, last - first + 1);
            DocumentChanged = true;
            if (_currentPage >= first) _currentPage = Pages.Count == 0 ? 0 : Math.Max(1, Math.Min(_currentPage > last ? _currentPage - (last - first + 1) : first, Pages.Count));
            Selection.Clear();
            PagesDeletedEvent?.Invoke(this, new PagesDeletedEventArgs(first, last - first + 1));
            if (_currentPage > 0) PageChangedEvent?.Invoke(this, new PageChangedEventArgs(first, _currentPage));
            OnDisplayChanged();
        }

        public bool PageIsRedacted() => CurrentPage != null && IsRedacted(CurrentPage);
        public bool PageIsRedacted(int page) => IsRedacted(PageAt(page));
        internal static bool IsRedacted(Page p) => p.Annos.Any(a => a.Type == AnnotationTypes.RedactedPage);

        public int PageWidth => CurrentPage?.Image.Width ?? 0;
        public int PageHeight => CurrentPage?.Image.Height ?? 0;
        public ResolutionScale XResolution => new ResolutionScale(CurrentPage?.DpiX ?? 0);
        public ResolutionScale YResolution => new ResolutionScale(CurrentPage?.DpiY ?? 0);
        public WinPoint GetDibSize() => GetDibSize(_currentPage);
        public WinPoint GetDibSize(int page) => new WinPoint(PageAt(page).Image.Width, PageAt(page).Image.Height);

        public void GetDibResolution(int page, ref ResolutionScale x, ref ResolutionScale y)
        {
            x = new ResolutionScale(PageAt(page).DpiX);
            y = new ResolutionScale(PageAt(page).DpiY);
        }

        internal Page PageAt(int page) => page >= 1 && page <= Pages.Count ? Pages[page - 1]
            : throw new TrapezeException(TrapezeException.Failed, $"Page {page} does not exist");

        #endregion

        #region Annotations

        public IEnumerable<RR_Annotation> CurrentPageAnnotations =>
            (CurrentPage?.Annos ?? new List<Anno>()).Select(a => new RR_Annotation(a.Num, this)).ToList();

        public int LastAddedAnnotationNum { get; private set; } = -1;

        public int AddAnnotation(RR_NewAnnotation annotation) => AddAnnotationCore(annotation.Annotation.Copy());

        /// <summary>Adds an annotation to the current page, numbers it and raises AnnotationCreatedEvent (the view's drawing tools use this).</summary>
        internal int AddAnnotationCore(Anno a)
        {
            if (CurrentPage == null) throw new TrapezeException(TrapezeException.Failed, "There is no current page");
            ThrowIfBusy();
            PushUndo(CurrentPage);
            a.Num = _nextNum++;
            a.Groups = a.Groups.Select(RR_Annotation.Normalise).ToList();
            CurrentPage.Annos.Add(a);
            LastAddedAnnotationNum = a.Num;
            DocumentChanged = true;
            AnnotationCreatedEvent?.Invoke(this, new AnnotationCreatedEventArgs(a.Num));
            OnDisplayChanged();
            return a.Num;
        }

        /// <summary>Adds an annotation the user drew (the view's tools use this): as a redaction it gets NewAnnotationGroups and the automatic exemption codes.</summary>
        internal int AddUserAnnotation(Anno a)
        {
            if (UserAnnotationsAreRedactions)
            {
                a.Groups.AddRange(NewAnnotationGroups);
                if (Trapeze.CanHaveExemptionCodes(a.Type)) a.Codes = AutoExemptionCodesForNewRedaction();
            }
            return AddAnnotationCore(a);
        }

        internal Anno FindAnnotation(int num) =>
            (CurrentPage?.Annos.FirstOrDefault(a => a.Num == num)) ?? Pages.SelectMany(p => p.Annos).FirstOrDefault(a => a.Num == num)
            ?? throw new TrapezeException(TrapezeException.Failed, $"There is no annotation {num}");

        public void SetAnnotationGroups(int num, List<string> groups)
        {
            FindAnnotation(num).Groups = groups.Select(RR_Annotation.Normalise).ToList();
            DocumentChanged = true;
        }

        public void DeleteAnnotations(string groupName)
        {
            if (CurrentPage != null) DeleteAnnotations(CurrentPage, groupName);
        }

        public void DeleteAnnotationsFromAllPages(string groupName)
        {
            foreach (var p in Pages) DeleteAnnotations(p, groupName);
        }

        private void DeleteAnnotations(Page page, string groupName)
        {
            var group = RR_Annotation.Normalise(groupName);
            var gone = page.Annos.Where(a => a.Groups.Contains(group)).ToList();
            if (gone.Count == 0) return;
            ThrowIfBusy();
            PushUndo(page);
            page.Annos.RemoveAll(gone.Contains);
            if (gone.Any(a => a.Num == LastAddedAnnotationNum)) LastAddedAnnotationNum = -1;
            Selection.ExceptWith(gone.Select(a => a.Num));
            DocumentChanged = true;
            OnDisplayChanged();
        }

        private void ThrowIfBusy()
        {
            if (IsBusy) throw new TrapezeException(TrapezeException.Busy, "The imaging engine is busy");
        }

        public bool IsSelected(RR_Annotation annotation) => Selection.Contains(annotation.Num);

        public void SetAnnotationDisplayMode(RR_Annotation annotation, DisplayModes mode)
        {
            FindAnnotation(annotation.Num).Mode = mode;
            OnDisplayChanged();
        }

        /// <summary>Shows the picture annotation as a see-through watermark.</summary>
        public void SetAnnotationWatermarkProperties(int num)
        {
            FindAnnotation(num).Watermark = true;
            OnDisplayChanged();
        }

        public WinRect GetAnnotationBoundingRectangle(int num) => FindAnnotation(num).Rect;
        public string GetAnnotationText(int num) => FindAnnotation(num).Text ?? "";
        public TrapezeExemptionCodes GetExemptionCodes(int annotationNum) => FindAnnotation(annotationNum).Codes?.Copy() ?? new TrapezeExemptionCodes(false);

        public void SetExemptionCodes(int annotationNum, TrapezeExemptionCodes codes)
        {
            var a = FindAnnotation(annotationNum);
            a.Codes = codes?.Copy();
            if (codes != null && codes.HasValues()) LastUsedExemptionCodes = codes.Copy();
            DocumentChanged = true;
            AnnotationChangedEvent?.Invoke(this, new AnnotationChangedEventArgs());
            OnDisplayChanged();
        }

        /// <summary>Asks the program which codes a redaction drawn with the current tool gets.</summary>
        private TrapezeExemptionCodes AutoExemptionCodesForNewRedaction()
        {
            var e = new AddingAutoExemptionCodesEventArgs(ExemptionCodeActions.UseLastExemptionCodes);
            AddingAutoExemptionCodesEvent?.Invoke(this, e);
            using (var options = new AutoExemptionCodeOptions(e.Action)) return options.GetExemptionCodes(this);
        }

        /// <summary>Keeps the page's annotations so that Undo can bring them back (call before changing them).</summary>
        internal void PushUndo(Page page) => _undo.Push((page, page.Annos.Select(a => a.Copy()).ToList()));

        /// <summary>Tells the program that an annotation was moved or resized (the view calls this).</summary>
        internal void OnAnnotationChanged(int num)
        {
            DocumentChanged = true;
            AnnotationChangedEvent?.Invoke(this, new AnnotationChangedEventArgs());
        }

        internal void OnSelectionChanged() => ImageSelectionChangedEvent?.Invoke(this, EventArgs.Empty);
        internal void OnContextMenu(Pane pane, Point screen) => ContextMenuEvent?.Invoke(this, new ContextMenuEventArgs(pane, screen.X, screen.Y));
        internal void OnProgress(int percent) => ProgressEvent?.Invoke(this, new ProgressEventArgs(percent >= 0, percent));

        /// <summary>The status text for a command, as the program wants it shown.</summary>
        internal string StatusText(Command c, string text)
        {
            var e = new StatusTextChangingEventArgs(c.Code, text);
            StatusTextChangingEvent?.Invoke(this, e);
            return e.Text;
        }

        #endregion

        #region OCR

        public OcrText GetOcrText(int page) => PageAt(page).Text ?? OcrText.Empty;

        public OcrText OcrPage(int page)
        {
            IsBusy = true;
            try { return Ocr.Run(PageAt(page).Image, PageAt(page).DpiX); }
            finally { IsBusy = false; }
        }

        public void SetOcrText(int page, OcrText text)
        {
            PageAt(page).Text = text;
            DocumentChanged = true;
        }

        public void ClearOcrText()
        {
            foreach (var p in Pages) p.Text = null;
            DocumentChanged = true;
        }

        #endregion

        #region Commands

        public void Enable(Command c, bool enabled)
        {
            foreach (var m in Members(c)) if (enabled) _disabled.Remove(m); else _disabled.Add(m);
            OnDisplayChanged();
        }

        public void Disable(Command c) => Enable(c, false);

        /// <summary>Hides a command (it can no longer run).</summary>
        public void Remove(Command c)
        {
            foreach (var m in Members(c)) _removed.Add(m);
            OnDisplayChanged();
        }

        public bool IsEnabled(Command c) => !_disabled.Contains(c) && !_removed.Contains(c);
        internal bool IsVisible(Command c) => !_removed.Contains(c);
        internal bool IsChecked(Command c) => _checked.Contains(c);

        public void SetCheckState(Command c, bool isChecked)
        {
            if (isChecked) _checked.Add(c); else _checked.Remove(c);
            OnDisplayChanged();
        }

        /// <summary>The command only raises its event; the program does the work.</summary>
        public void SetNotifyOnly(Command c) => _notifyOnly.Add(c);

        private static IEnumerable<Command> Members(Command c) =>
            Command.Categories.TryGetValue(c, out var members) ? members.Concat(new[] { c }) : new[] { c };

        public bool Execute(Command c, bool synchronous) => Execute(c);

        public bool Execute(Command c)
        {
            string message = null;
            bool ok;
            if (!IsEnabled(c)) { ok = false; message = "The command is not enabled"; }
            else
            {
                try { ok = Run(c, out message); }
                catch (TrapezeException ex) { ok = false; message = ex.Message; }
            }
            if (message != null) Log.Info($"Command {c.Code}: {message}");
            LastCommandResult = new CommandResult(ok);
            CommandCompleteEvent?.Invoke(this, new CommandCompleteEventArgs(c.Code, ok));
            return ok;
        }

        private bool Run(Command c, out string message)
        {
            message = null;
            var custom = new[] { Command.CustomCommand1, Command.CustomCommand2, Command.CustomCommand3, Command.CustomCommand4, Command.CustomCommand5, Command.CustomCommand6 };
            var customEvents = new[] { CustomCommand1Event, CustomCommand2Event, CustomCommand3Event, CustomCommand4Event, CustomCommand5Event, CustomCommand6Event };
            var i = Array.IndexOf(custom, c);
            if (i >= 0) { customEvents[i]?.Invoke(this, EventArgs.Empty); return true; }
            if (c == Command.ShowAboutBox) { AboutBoxEvent?.Invoke(this, EventArgs.Empty); return true; }
            if (c == Command.ShowHelpTopics) { HelpTopicsEvent?.Invoke(this, EventArgs.Empty); return true; }
            if (c == Command.NextPage || c == Command.PreviousPage)
            {
                var target = _currentPage + (c == Command.NextPage ? 1 : -1);
                if (target < 1 || target > Pages.Count) return false;
                CurrentPageNum = target;
                return _currentPage == target;
            }
            if (c == Command.ZoomIn || c == Command.ZoomOut) { ZoomFactor = ZoomFactor * (c == Command.ZoomIn ? 1.25 : 0.8); return true; }
            if (c == Command.ShowThumbnailPane) { ThumbnailPaneVisible = !ThumbnailPaneVisible; return true; }
            if (c == Command.ScribbleRedactionTool) { CurrentTool = ImageTool.Scribble; return true; }
            if (c == Command.TextAnnotationTool) { CurrentTool = ImageTool.Text; return true; }
            if (c == Command.Print || c == Command.PrintPages) { Print(PrintDialogFlags.None, out var cancelled); return !cancelled; }
            if (CurrentPage == null) { message = "There is no document"; return false; }
            if (c == Command.DeletePage || c == Command.DeletePages) { RemovePages(_currentPage, _currentPage); return true; }
            if (c == Command.UnredactPage)
            {
                if (!PageIsRedacted()) return false;
                PushUndo(CurrentPage);
                CurrentPage.Annos.RemoveAll(a => a.Type == AnnotationTypes.RedactedPage);
                DocumentChanged = true;
                OnDisplayChanged();
                return true;
            }
            if (c == Command.Undo)
            {
                if (_undo.Count == 0) return false;
                var (page, annos) = _undo.Pop();
                page.Annos = annos;
                DocumentChanged = true;
                OnDisplayChanged();
                return true;
            }
            var turns = c == Command.RotatePageRight || c == Command.ThumbRotatePagesRight ? 1
                : c == Command.RotatePageInvert || c == Command.ThumbRotatePagesInvert ? 2
                : c == Command.RotatePageLeft || c == Command.ThumbRotatePagesLeft ? 3 : 0;
            if (turns > 0) { for (var t = 0; t < turns; t++) RotateRight(CurrentPage); DocumentChanged = true; OnDisplayChanged(); return true; }
            message = "This command is not available in this build (no scanner, clipboard pages, stamps, find, TRIM or page moving)";
            MessageBox.Show(FindForm(), message, "Not Available", MessageBoxButtons.OK, MessageBoxIcon.Information);
            return false;
        }

        /// <summary>Turns a page and its annotations a quarter turn clockwise.</summary>
        private static void RotateRight(Page p)
        {
            var h = p.Image.Height;
            p.Image.RotateFlip(RotateFlipType.Rotate90FlipNone);
            (p.DpiX, p.DpiY) = (p.DpiY, p.DpiX);
            foreach (var a in p.Annos)
            {
                a.Rect = new WinRect(h - a.Rect.Bottom, a.Rect.Left, h - a.Rect.Top, a.Rect.Right);
                a.Points = a.Points.Select(pt => new Point(h - pt.Y, pt.X)).ToList();
            }
            p.Text = null;
        }

        #endregion

        #region Not available in this build: TRIM, e-mail, stamps

        public bool SendByEmail(string fileName) =>
            throw new TrapezeException(TrapezeException.NotAvailable, "Sending e-mail is not available in this build");

        public void PopulateStampMenu(ToolStripItemCollection items, EventHandler onClick) { }

        public void ReloadStamps(string sharedStampFile, bool allowPersonal) =>
            Log.Info("Stamps are not available in this build; no stamps loaded");

        public string CurrentStampName
        {
            get => null;
            set => throw new TrapezeException(TrapezeException.NotAvailable, "Stamps are not available in this build");
        }

        public int CurrentStampId
        {
            set => throw new TrapezeException(TrapezeException.NotAvailable, "Stamps are not available in this build");
        }

        #endregion

        /// <summary>Prints the redacted pages (what the redacted output would hold).</summary>
        public void Print(PrintDialogFlags flags, out bool wasCancelled)
        {
            using (var doc = new PrintDocument())
            using (var dialog = new PrintDialog { Document = doc, AllowPrintToFile = flags.HasFlag(PrintDialogFlags.PrintToFile), AllowSomePages = false })
            {
                wasCancelled = Pages.Count == 0 || dialog.ShowDialog(FindForm()) != DialogResult.OK;
                if (wasCancelled) return;
                var next = 0;
                doc.PrintPage += (s, e) =>
                {
                    using (var page = Render.Redacted(this, Pages[next++]))
                    {
                        var bmp = page.Image;
                        var area = e.MarginBounds;
                        var scale = Math.Min((double)area.Width / bmp.Width, (double)area.Height / bmp.Height);
                        e.Graphics.DrawImage(bmp, area.Left, area.Top, (int)(bmp.Width * scale), (int)(bmp.Height * scale));
                    }
                    e.HasMorePages = next < Pages.Count;
                    OnProgress(100 * next / Pages.Count);
                };
                doc.Print();
            }
        }
    }
}
