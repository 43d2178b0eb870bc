using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using OCL_Logging;
using OCL_Trapeze;
using OCL_UI;
using RapidRedact;
using RapidRedact.Reporting;

namespace ScanReviewTool
{
    /// <summary>
    /// Shows the finalised file in a Trapeze viewer, with its size on disk in a label above it.
    /// </summary>
    public class FinalizePreview : UserControl
    {
        private Trapeze _trapeze;
        private TrapezePlugin _trapezePlugin;
        private RapidRedactTempFileHelper _tempFileHelper;
        private string _originalFilePath;
        private string _originalPreviewFilePath;
        private string _pluginFilePath;
        private IContainer components;
        private OdlLabel labelImageSize;

        public FinalizePreview()
        {
            using (var _ = new LogTimer("FinalizePreview"))
            {
                InitializeComponent();
                this._tempFileHelper = new RapidRedactTempFileHelper(nameof(FinalizePreview));
                // Default source path, used until PreviewFilePath is set.
                this._originalFilePath = "preview.pdf";
            }
        }

        // This is used as the single input source for representing to finalize pdf document
        // This path is accessed by the preview file creation logic
        public string PreviewFilePath
        {
            set { this._originalFilePath = value; this._originalPreviewFilePath = null; }
        }

        // Initialization of this control that is intended to be called from main find form
        public void Initialize(Trapeze trapeze)
        {
            this._trapeze = trapeze;
            // Called before the plugin is created and added below.
            RapidRedact.RapidRedact.PerformTrimChecks(trapeze, this);

            // Add trapeze plugin configured for preview
            this._trapezePlugin = new TrapezePlugin()
            {
                Name = "trapezeplugin",
                Parent = this,
                Location = new Point(0, this.labelImageSize.Height),
                Size = new Size(this.Width, this.Height - this.labelImageSize.Height),
                Anchor = (AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right),
                TabStop = true
            };
            this.Controls.Add(this._trapezePlugin);

            // Note: This calls InitialisePlugin on the trapeze instance that will load and configure
            // the rendering options
            this.InitTrapezePlugin(this._trapeze, this._trapezePlugin);
            this._trapezePlugin.StatusBarVisible = false;
            this.Refresh();
        }

        public void RefreshPreview(RedactedOutputDefinition definition)
        {
            // Preview files are looked up by colour and quality, for example "colour-high.pdf".
            // ToLower makes the name independent of the enum casing.
            var fileName = $"{definition.Color}-{definition.Quality}.pdf".ToLower();
            this.RefreshPluginEx(this._trapezePlugin, fileName, this.labelImageSize);
        }

        public void RefreshPreviewOld(FinalizeSettings settings)
        {
            FinalizeHelper.SetColorPreference(this._trapezePlugin, settings.ColorType, settings.Dither);
            FinalizeHelper.SetCompressionPreferences(this._trapezePlugin, settings.Compressions);
            FinalizeHelper.SetResolutionPreferences(this._trapezePlugin, settings.Resolution, MeasurementUnits.PDPI);
            // _pluginFilePath is passed by ref, so RefreshPlugin can delete the previous preview
            // PDF and store the new one.
            this.RefreshPlugin(this._trapezePlugin, ref this._pluginFilePath, this.labelImageSize);
        }
        
        // Initial configuration of the trapeze instance we are using to display the preview
        private void InitTrapezePlugin(Trapeze trapeze, TrapezePlugin plugin)
        {
            // Resource file name is arbitrary here
            trapeze.InitialisePlugin(
                plugin, "ReviewPlugin.ini", Settings.TrapezePreferencesRoot, RapidRedact.RapidRedact.ProductName);

            plugin.ToolbarVisible = false;
            plugin.CanOpenWorkingFile = true;
            plugin.Enable(Command.CustomCommand2, true);
            plugin.CanSaveRedactionsToOriginalDocument = true;
        }

        private void InitializePreview()
        {
            using (var _ = new LogTimer("InitializePreview"))
            {
                var fileNameNoExtension = Path.GetFileNameWithoutExtension(this._originalFilePath);

                // Initialize the actual document preview file as a working file
                this._originalPreviewFilePath = this._tempFileHelper.CreateFile(
                    $"W-{fileNameNoExtension}.rrpdf");
                TrapezeFile.ConvertPDFtoRRPDFOKEx(
                    this._originalFilePath, this._originalPreviewFilePath, "", true, ColourType.Greyscale4Colour);
            }
        }

        // Instead of duplicating effort on the server side... this version of the preview is fast,
        // but will default to greyscale and <= 300 DPI.
        private void RefreshPluginEx(TrapezePlugin plugin, string filePath, OdlLabel fileSizeLabel)
        {
            using (var _ = new LogTimer("RefreshPreview"))
            {
                // Clean up any previous temp files and remove the reference as well
                if (!String.IsNullOrEmpty(this._pluginFilePath))
                {
                    // Only the document is closed. The fast path opens files it does not own, so
                    // nothing is deleted.
                    plugin.CloseDocument(false);
                }

                // Load the preview document into our trapeze plugin
                plugin.Open(filePath, true, 1);
                plugin.ThumbnailPaneVisible = false;

                // Remembered so the next refresh knows a document is open.
                this._pluginFilePath = filePath;

                var fileSize = this.GetFileSize(filePath);
                fileSizeLabel.Text = $"Image Size: {fileSize}";
            }
        }

        // Old version of the preview - Slow because it has to construct a document,
        // but can produce any preview colour/res/dither settings.
        private void RefreshPlugin(TrapezePlugin plugin, ref string filePath, OdlLabel fileSizeLabel)
        {
            using (var _ = new LogTimer("RefreshPreview"))
            {
                // Clean up any previous temp files and remove the reference as well
                if (!String.IsNullOrEmpty(filePath))
                {
                    plugin.CloseDocument(false);
                    // The previous preview PDF was a temp file made by this control, so it is
                    // removed before a new one is made.
                    File.Delete(filePath);
                }

                var fileNameNoExtension = Path.GetFileNameWithoutExtension(this._originalFilePath);

                // Make a temporary copy of the RRPDF file
                if (String.IsNullOrEmpty(this._originalPreviewFilePath))
                    this.InitializePreview();
                var lastTempFile = this._tempFileHelper.CreateFile(
                    $"P-{fileNameNoExtension}.rrpdf");
                File.Copy(this._originalPreviewFilePath, lastTempFile, true);
                if (!this.OpenPreviewOk(plugin, lastTempFile, 1))
                    return;

                // Need to change this working rrpdf into a 'modified' rrpdf for the below
                // SaveAs logic to work...
                plugin.DocumentChanged = true;
                plugin.Save();

                // Just flips the CO_PAGEINFO modifiedRRPDF flag to 'false'
                plugin.ToggleRapidRedactFileFlag();

                // Now save it as a new pdf - this will have SO much lower DPI...
                filePath = this._tempFileHelper.CreateFile(
                    $"P-{fileNameNoExtension}.pdf");
                plugin.SaveAs(filePath);
                plugin.CloseDocument(false);
                File.Delete(lastTempFile); // Don't need the rrpdf file anymore

                // Loads the new pdf file - this will be very low DPI
                this.OpenPreviewOk(plugin, filePath, 1);
                var fileSize = this.GetFileSize(filePath);
                fileSizeLabel.Text = $"Image Size: {fileSize}";
            }
        }

        private string GetFileSize(string filePath)
        {
            string[] sizes = { "B", "KB", "MB", "GB", "TB" };
            double len = new FileInfo(filePath).Length;
            int order = 0;
            // Divides by 1024 until the value is under 1024 or the largest unit is reached. For
            // example, 1,572,864 bytes becomes 1.5 MB.
            while (len >= 1024 && order < sizes.Length - 1)
            {
                order++;
                len = len / 1024;
            }

            // Up to two decimals, with trailing zeros dropped, so 2048 bytes shows as "2 KB".
            return $"{len:0.##} {sizes[order]}";
        }

        private bool OpenPreviewOk(TrapezePlugin plugin, string path, int pageNum)
        {
            try
            {
                Log.Verbose("OpenPreviewOk called");
                // Unlike the fast path, this opens the file with the second argument false.
                plugin.Open(path, false, pageNum);
                plugin.ThumbnailPaneVisible = false;
                return true;
            }
            catch (Exception exc)
            {
                var body = $"Failed to open exemplar document \"{path}\": {exc.Message}";
                Notifier.ShowMessage("Example Document", body, this);
                return false;
            }
        }

        private void FinalizePreview_Load(object sender, EventArgs e)
        {
            try
            {
                // The theme colour replaces the designer's default background. A failure only
                // logs, so the control still loads.
                this.BackColor = Theme.Current.FieldBGC;
            }
            catch (Exception exception)
            {
                Log.Error(exception, "Failed to handle FinalizePreview_Load");
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.labelImageSize = new OdlLabel();
            this.SuspendLayout();
            // 
            // labelImageSize
            // 
            this.labelImageSize.Anchor = (AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);
            this.labelImageSize.BackColor = Color.Transparent;
            this.labelImageSize.ForeColor = Color.White;
            this.labelImageSize.Location = new Point(5, 0);
            this.labelImageSize.Name = "labelImageSize";
            this.labelImageSize.Size = new Size(145, 19);
            this.labelImageSize.TabIndex = 1;
            this.labelImageSize.Text = "Image Size:";
            this.labelImageSize.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // FinalizePreview
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.FromArgb(70, 77, 86);
            this.Controls.Add(this.labelImageSize);
            this.Name = "FinalizePreview";
            this.Load += new EventHandler(this.FinalizePreview_Load);
            this.ResumeLayout(false);
        }
    }
}
