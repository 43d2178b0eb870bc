namespace ScanReviewTool
{
    partial class MainReviewForm
    {
        private System.ComponentModel.IContainer components;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainReviewForm));
            this.pluginToolbarContextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.finaliseRedactionsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.saveWorkingFileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.saveWorkingFileAsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.printToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.previousPageToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.nextPageToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.zoomInToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.zoomOutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.zoomToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.zoomFitToWindowToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.zoomFitToWidthToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.zoomFitToHeightToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.zoomReduceToWindowToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.zoom25ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.zoom50ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.zoom75ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.zoom100ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.zoom200ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.zoom400ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.rotateToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.rotateLeftToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.rotateInvertToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.rotateRightToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.viewThumbnailsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.undoToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.dragToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.editToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.rectangleRedactionToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.scribbleRedactionToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.stampRedactionToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.stampsDialogToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.textRedactionToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.deletePageToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.redactPageToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.restoreRedactedPageToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.exemptionCodesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.showAutomaticRedactionsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.showNonTextAreasToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuSeparator6 = new System.Windows.Forms.ToolStripSeparator();
            this.findToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.findNextToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuSeparator7 = new System.Windows.Forms.ToolStripSeparator();
            this.helpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.aboutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuSeparator8 = new System.Windows.Forms.ToolStripSeparator();
            this.exitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.saveWorkingFileDialog = new System.Windows.Forms.SaveFileDialog();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.buttonImageList = new System.Windows.Forms.ImageList(this.components);
            this.autoFinaliseTimer = new System.Windows.Forms.Timer(this.components);
            this.pluginThumbnailsContextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.copyPagesThumbsMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.insertBeforeThumbsMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.insertScanBeforeThumbsMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.insertFilesBeforeThumbsMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.insertPasteBeforeThumbsMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.insertAfterThumbsMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.insertScanAfterThumbsMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.insertFilesAfterThumbsMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.insertPasteAfterThumbsMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.deletePagesThumbsMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.movePagesThumbsMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.rotateThumbsMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.rotateLeftThumbsMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.rotateFlipThumbsMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.rotateRightThumbsMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.pluginToolbarContextMenuStrip.SuspendLayout();
            this.pluginThumbnailsContextMenuStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // pluginToolbarContextMenuStrip
            // 
            this.pluginToolbarContextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.finaliseRedactionsToolStripMenuItem,
            this.saveWorkingFileToolStripMenuItem,
            this.saveWorkingFileAsToolStripMenuItem,
            this.printToolStripMenuItem,
            this.toolStripMenuSeparator1,
            this.previousPageToolStripMenuItem,
            this.nextPageToolStripMenuItem,
            this.zoomInToolStripMenuItem,
            this.zoomOutToolStripMenuItem,
            this.zoomToolStripMenuItem,
            this.rotateToolStripMenuItem,
            this.viewThumbnailsToolStripMenuItem,
            this.toolStripMenuSeparator2,
            this.undoToolStripMenuItem,
            this.toolStripMenuSeparator3,
            this.dragToolStripMenuItem,
            this.editToolStripMenuItem,
            this.rectangleRedactionToolStripMenuItem,
            this.scribbleRedactionToolStripMenuItem,
            this.stampRedactionToolStripMenuItem,
            this.textRedactionToolStripMenuItem,
            this.toolStripMenuSeparator4,
            this.deletePageToolStripMenuItem,
            this.redactPageToolStripMenuItem,
            this.restoreRedactedPageToolStripMenuItem,
            this.exemptionCodesToolStripMenuItem,
            this.toolStripMenuSeparator5,
            this.showAutomaticRedactionsToolStripMenuItem,
            this.showNonTextAreasToolStripMenuItem,
            this.toolStripMenuSeparator6,
            this.findToolStripMenuItem,
            this.findNextToolStripMenuItem,
            this.toolStripMenuSeparator7,
            this.helpToolStripMenuItem,
            this.aboutToolStripMenuItem,
            this.toolStripMenuSeparator8,
            this.exitToolStripMenuItem});
            this.pluginToolbarContextMenuStrip.Name = "pluginToolbarContextMenuStrip";
            this.pluginToolbarContextMenuStrip.ShowCheckMargin = true;
            this.pluginToolbarContextMenuStrip.ShowImageMargin = false;
            resources.ApplyResources(this.pluginToolbarContextMenuStrip, "pluginToolbarContextMenuStrip");
            this.pluginToolbarContextMenuStrip.Opening += new System.ComponentModel.CancelEventHandler(this.pluginToolbarContextMenuStrip_Opening);
            // 
            // finaliseRedactionsToolStripMenuItem
            // 
            this.finaliseRedactionsToolStripMenuItem.Name = "finaliseRedactionsToolStripMenuItem";
            resources.ApplyResources(this.finaliseRedactionsToolStripMenuItem, "finaliseRedactionsToolStripMenuItem");
            this.finaliseRedactionsToolStripMenuItem.Click += new System.EventHandler(this.finaliseRedactionsToolStripMenuItem_Click);
            // 
            // saveWorkingFileToolStripMenuItem
            // 
            this.saveWorkingFileToolStripMenuItem.Name = "saveWorkingFileToolStripMenuItem";
            resources.ApplyResources(this.saveWorkingFileToolStripMenuItem, "saveWorkingFileToolStripMenuItem");
            this.saveWorkingFileToolStripMenuItem.Click += new System.EventHandler(this.saveWorkingFileToolStripMenuItem_Click);
            // 
            // saveWorkingFileAsToolStripMenuItem
            // 
            this.saveWorkingFileAsToolStripMenuItem.Name = "saveWorkingFileAsToolStripMenuItem";
            resources.ApplyResources(this.saveWorkingFileAsToolStripMenuItem, "saveWorkingFileAsToolStripMenuItem");
            this.saveWorkingFileAsToolStripMenuItem.Click += new System.EventHandler(this.saveWorkingFileAsToolStripMenuItem_Click);
            // 
            // printToolStripMenuItem
            // 
            this.printToolStripMenuItem.Name = "printToolStripMenuItem";
            resources.ApplyResources(this.printToolStripMenuItem, "printToolStripMenuItem");
            this.printToolStripMenuItem.Click += new System.EventHandler(this.printToolStripMenuItem_Click);
            // 
            // toolStripMenuSeparator1
            // 
            this.toolStripMenuSeparator1.Name = "toolStripMenuSeparator1";
            resources.ApplyResources(this.toolStripMenuSeparator1, "toolStripMenuSeparator1");
            // 
            // previousPageToolStripMenuItem
            // 
            this.previousPageToolStripMenuItem.Name = "previousPageToolStripMenuItem";
            resources.ApplyResources(this.previousPageToolStripMenuItem, "previousPageToolStripMenuItem");
            this.previousPageToolStripMenuItem.Click += new System.EventHandler(this.previousPageToolStripMenuItem_Click);
            // 
            // nextPageToolStripMenuItem
            // 
            this.nextPageToolStripMenuItem.Name = "nextPageToolStripMenuItem";
            resources.ApplyResources(this.nextPageToolStripMenuItem, "nextPageToolStripMenuItem");
            this.nextPageToolStripMenuItem.Click += new System.EventHandler(this.nextPageToolStripMenuItem_Click);
            // 
            // zoomInToolStripMenuItem
            // 
            this.zoomInToolStripMenuItem.Name = "zoomInToolStripMenuItem";
            resources.ApplyResources(this.zoomInToolStripMenuItem, "zoomInToolStripMenuItem");
            this.zoomInToolStripMenuItem.Click += new System.EventHandler(this.zoomInToolStripMenuItem_Click);
            // 
            // zoomOutToolStripMenuItem
            // 
            this.zoomOutToolStripMenuItem.Name = "zoomOutToolStripMenuItem";
            resources.ApplyResources(this.zoomOutToolStripMenuItem, "zoomOutToolStripMenuItem");
            this.zoomOutToolStripMenuItem.Click += new System.EventHandler(this.zoomOutToolStripMenuItem_Click);
            // 
            // zoomToolStripMenuItem
            // 
            this.zoomToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.zoomFitToWindowToolStripMenuItem,
            this.zoomFitToWidthToolStripMenuItem,
            this.zoomFitToHeightToolStripMenuItem,
            this.zoomReduceToWindowToolStripMenuItem,
            this.zoom25ToolStripMenuItem,
            this.zoom50ToolStripMenuItem,
            this.zoom75ToolStripMenuItem,
            this.zoom100ToolStripMenuItem,
            this.zoom200ToolStripMenuItem,
            this.zoom400ToolStripMenuItem});
            this.zoomToolStripMenuItem.Name = "zoomToolStripMenuItem";
            resources.ApplyResources(this.zoomToolStripMenuItem, "zoomToolStripMenuItem");
            // 
            // zoomFitToWindowToolStripMenuItem
            // 
            this.zoomFitToWindowToolStripMenuItem.Name = "zoomFitToWindowToolStripMenuItem";
            resources.ApplyResources(this.zoomFitToWindowToolStripMenuItem, "zoomFitToWindowToolStripMenuItem");
            this.zoomFitToWindowToolStripMenuItem.Click += new System.EventHandler(this.zoomFitToWindowToolStripMenuItem_Click);
            // 
            // zoomFitToWidthToolStripMenuItem
            // 
            this.zoomFitToWidthToolStripMenuItem.Name = "zoomFitToWidthToolStripMenuItem";
            resources.ApplyResources(this.zoomFitToWidthToolStripMenuItem, "zoomFitToWidthToolStripMenuItem");
            this.zoomFitToWidthToolStripMenuItem.Click += new System.EventHandler(this.zoomFitToWidthToolStripMenuItem_Click);
            // 
            // zoomFitToHeightToolStripMenuItem
            // 
            this.zoomFitToHeightToolStripMenuItem.Name = "zoomFitToHeightToolStripMenuItem";
            resources.ApplyResources(this.zoomFitToHeightToolStripMenuItem, "zoomFitToHeightToolStripMenuItem");
            this.zoomFitToHeightToolStripMenuItem.Click += new System.EventHandler(this.zoomFitToHeightToolStripMenuItem_Click);
            // 
            // zoomReduceToWindowToolStripMenuItem
            // 
            this.zoomReduceToWindowToolStripMenuItem.Name = "zoomReduceToWindowToolStripMenuItem";
            resources.ApplyResources(this.zoomReduceToWindowToolStripMenuItem, "zoomReduceToWindowToolStripMenuItem");
            this.zoomReduceToWindowToolStripMenuItem.Click += new System.EventHandler(this.zoomReduceToWindowToolStripMenuItem_Click);
            // 
            // zoom25ToolStripMenuItem
            // 
            this.zoom25ToolStripMenuItem.Name = "zoom25ToolStripMenuItem";
            resources.ApplyResources(this.zoom25ToolStripMenuItem, "zoom25ToolStripMenuItem");
            this.zoom25ToolStripMenuItem.Click += new System.EventHandler(this.zoom25ToolStripMenuItem_Click);
            // 
            // zoom50ToolStripMenuItem
            // 
            this.zoom50ToolStripMenuItem.Name = "zoom50ToolStripMenuItem";
            resources.ApplyResources(this.zoom50ToolStripMenuItem, "zoom50ToolStripMenuItem");
            this.zoom50ToolStripMenuItem.Click += new System.EventHandler(this.zoom50ToolStripMenuItem_Click);
            // 
            // zoom75ToolStripMenuItem
            // 
            this.zoom75ToolStripMenuItem.Name = "zoom75ToolStripMenuItem";
            resources.ApplyResources(this.zoom75ToolStripMenuItem, "zoom75ToolStripMenuItem");
            this.zoom75ToolStripMenuItem.Click += new System.EventHandler(this.zoom75ToolStripMenuItem_Click);
            // 
            // zoom100ToolStripMenuItem
            // 
            this.zoom100ToolStripMenuItem.Name = "zoom100ToolStripMenuItem";
            resources.ApplyResources(this.zoom100ToolStripMenuItem, "zoom100ToolStripMenuItem");
            this.zoom100ToolStripMenuItem.Click += new System.EventHandler(this.zoom100ToolStripMenuItem_Click);
            // 
            // zoom200ToolStripMenuItem
            // 
            this.zoom200ToolStripMenuItem.Name = "zoom200ToolStripMenuItem";
            resources.ApplyResources(this.zoom200ToolStripMenuItem, "zoom200ToolStripMenuItem");
            this.zoom200ToolStripMenuItem.Click += new System.EventHandler(this.zoom200ToolStripMenuItem_Click);
            // 
            // zoom400ToolStripMenuItem
            // 
            this.zoom400ToolStripMenuItem.Name = "zoom400ToolStripMenuItem";
            resources.ApplyResources(this.zoom400ToolStripMenuItem, "zoom400ToolStripMenuItem");
            this.zoom400ToolStripMenuItem.Click += new System.EventHandler(this.zoom400ToolStripMenuItem_Click);
            // 
            // rotateToolStripMenuItem
            // 
            this.rotateToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.rotateLeftToolStripMenuItem,
            this.rotateInvertToolStripMenuItem,
            this.rotateRightToolStripMenuItem});
            this.rotateToolStripMenuItem.Name = "rotateToolStripMenuItem";
            resources.ApplyResources(this.rotateToolStripMenuItem, "rotateToolStripMenuItem");
            // 
            // rotateLeftToolStripMenuItem
            // 
            this.rotateLeftToolStripMenuItem.Name = "rotateLeftToolStripMenuItem";
            resources.ApplyResources(this.rotateLeftToolStripMenuItem, "rotateLeftToolStripMenuItem");
            this.rotateLeftToolStripMenuItem.Click += new System.EventHandler(this.rotateLeftToolStripMenuItem_Click);
            // 
            // rotateInvertToolStripMenuItem
            // 
            this.rotateInvertToolStripMenuItem.Name = "rotateInvertToolStripMenuItem";
            resources.ApplyResources(this.rotateInvertToolStripMenuItem, "rotateInvertToolStripMenuItem");
            this.rotateInvertToolStripMenuItem.Click += new System.EventHandler(this.rotateInvertToolStripMenuItem_Click);
            // 
            // rotateRightToolStripMenuItem
            // 
            this.rotateRightToolStripMenuItem.Name = "rotateRightToolStripMenuItem";
            resources.ApplyResources(this.rotateRightToolStripMenuItem, "rotateRightToolStripMenuItem");
            this.rotateRightToolStripMenuItem.Click += new System.EventHandler(this.rotateRightToolStripMenuItem_Click);
            // 
            // viewThumbnailsToolStripMenuItem
            // 
            this.viewThumbnailsToolStripMenuItem.Name = "viewThumbnailsToolStripMenuItem";
            resources.ApplyResources(this.viewThumbnailsToolStripMenuItem, "viewThumbnailsToolStripMenuItem");
            this.viewThumbnailsToolStripMenuItem.Click += new System.EventHandler(this.viewThumbnailsToolStripMenuItem_Click);
            // 
            // toolStripMenuSeparator2
            // 
            this.toolStripMenuSeparator2.Name = "toolStripMenuSeparator2";
            resources.ApplyResources(this.toolStripMenuSeparator2, "toolStripMenuSeparator2");
            // 
            // undoToolStripMenuItem
            // 
            this.undoToolStripMenuItem.Name = "undoToolStripMenuItem";
            resources.ApplyResources(this.undoToolStripMenuItem, "undoToolStripMenuItem");
            this.undoToolStripMenuItem.Click += new System.EventHandler(this.undoToolStripMenuItem_Click);
            // 
            // toolStripMenuSeparator3
            // 
            this.toolStripMenuSeparator3.Name = "toolStripMenuSeparator3";
            resources.ApplyResources(this.toolStripMenuSeparator3, "toolStripMenuSeparator3");
            // 
            // dragToolStripMenuItem
            // 
            this.dragToolStripMenuItem.Name = "dragToolStripMenuItem";
            resources.ApplyResources(this.dragToolStripMenuItem, "dragToolStripMenuItem");
            this.dragToolStripMenuItem.Click += new System.EventHandler(this.dragToolStripMenuItem_Click);
            // 
            // editToolStripMenuItem
            // 
            this.editToolStripMenuItem.Name = "editToolStripMenuItem";
            resources.ApplyResources(this.editToolStripMenuItem, "editToolStripMenuItem");
            this.editToolStripMenuItem.Click += new System.EventHandler(this.editToolStripMenuItem_Click);
            // 
            // rectangleRedactionToolStripMenuItem
            // 
            this.rectangleRedactionToolStripMenuItem.Name = "rectangleRedactionToolStripMenuItem";
            resources.ApplyResources(this.rectangleRedactionToolStripMenuItem, "rectangleRedactionToolStripMenuItem");
            this.rectangleRedactionToolStripMenuItem.Click += new System.EventHandler(this.rectangleRedactionToolStripMenuItem_Click);
            // 
            // scribbleRedactionToolStripMenuItem
            // 
            this.scribbleRedactionToolStripMenuItem.Name = "scribbleRedactionToolStripMenuItem";
            resources.ApplyResources(this.scribbleRedactionToolStripMenuItem, "scribbleRedactionToolStripMenuItem");
            this.scribbleRedactionToolStripMenuItem.Click += new System.EventHandler(this.scribbleRedactionToolStripMenuItem_Click);
            // 
            // stampRedactionToolStripMenuItem
            // 
            this.stampRedactionToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.stampsDialogToolStripMenuItem});
            this.stampRedactionToolStripMenuItem.Name = "stampRedactionToolStripMenuItem";
            resources.ApplyResources(this.stampRedactionToolStripMenuItem, "stampRedactionToolStripMenuItem");
            // 
            // stampsDialogToolStripMenuItem
            // 
            this.stampsDialogToolStripMenuItem.Name = "stampsDialogToolStripMenuItem";
            resources.ApplyResources(this.stampsDialogToolStripMenuItem, "stampsDialogToolStripMenuItem");
            this.stampsDialogToolStripMenuItem.Click += new System.EventHandler(this.stampsDialogToolStripMenuItem_Click);
            // 
            // textRedactionToolStripMenuItem
            // 
            this.textRedactionToolStripMenuItem.Name = "textRedactionToolStripMenuItem";
            resources.ApplyResources(this.textRedactionToolStripMenuItem, "textRedactionToolStripMenuItem");
            this.textRedactionToolStripMenuItem.Click += new System.EventHandler(this.textRedactionToolStripMenuItem_Click);
            // 
            // toolStripMenuSeparator4
            // 
            this.toolStripMenuSeparator4.Name = "toolStripMenuSeparator4";
            resources.ApplyResources(this.toolStripMenuSeparator4, "toolStripMenuSeparator4");
            // 
            // deletePageToolStripMenuItem
            // 
            this.deletePageToolStripMenuItem.Name = "deletePageToolStripMenuItem";
            resources.ApplyResources(this.deletePageToolStripMenuItem, "deletePageToolStripMenuItem");
            this.deletePageToolStripMenuItem.Click += new System.EventHandler(this.deletePageToolStripMenuItem_Click);
            // 
            // redactPageToolStripMenuItem
            // 
            this.redactPageToolStripMenuItem.Name = "redactPageToolStripMenuItem";
            resources.ApplyResources(this.redactPageToolStripMenuItem, "redactPageToolStripMenuItem");
            this.redactPageToolStripMenuItem.Click += new System.EventHandler(this.redactPageToolStripMenuItem_Click);
            // 
            // restoreRedactedPageToolStripMenuItem
            // 
            this.restoreRedactedPageToolStripMenuItem.Name = "restoreRedactedPageToolStripMenuItem";
            resources.ApplyResources(this.restoreRedactedPageToolStripMenuItem, "restoreRedactedPageToolStripMenuItem");
            this.restoreRedactedPageToolStripMenuItem.Click += new System.EventHandler(this.restoreRedactedPageToolStripMenuItem_Click);
            // 
            // exemptionCodesToolStripMenuItem
            // 
            this.exemptionCodesToolStripMenuItem.Name = "exemptionCodesToolStripMenuItem";
            resources.ApplyResources(this.exemptionCodesToolStripMenuItem, "exemptionCodesToolStripMenuItem");
            this.exemptionCodesToolStripMenuItem.Click += new System.EventHandler(this.exemptionCodesToolStripMenuItem_Click);
            // 
            // toolStripMenuSeparator5
            // 
            this.toolStripMenuSeparator5.Name = "toolStripMenuSeparator5";
            resources.ApplyResources(this.toolStripMenuSeparator5, "toolStripMenuSeparator5");
            // 
            // showAutomaticRedactionsToolStripMenuItem
            // 
            this.showAutomaticRedactionsToolStripMenuItem.Name = "showAutomaticRedactionsToolStripMenuItem";
            resources.ApplyResources(this.showAutomaticRedactionsToolStripMenuItem, "showAutomaticRedactionsToolStripMenuItem");
            this.showAutomaticRedactionsToolStripMenuItem.Click += new System.EventHandler(this.showAutomaticRedactionsToolStripMenuItem_Click);
            // 
            // showNonTextAreasToolStripMenuItem
            // 
            this.showNonTextAreasToolStripMenuItem.Name = "showNonTextAreasToolStripMenuItem";
            resources.ApplyResources(this.showNonTextAreasToolStripMenuItem, "showNonTextAreasToolStripMenuItem");
            this.showNonTextAreasToolStripMenuItem.Click += new System.EventHandler(this.showNonTextAreasToolStripMenuItem_Click);
            // 
            // toolStripMenuSeparator6
            // 
            this.toolStripMenuSeparator6.Name = "toolStripMenuSeparator6";
            resources.ApplyResources(this.toolStripMenuSeparator6, "toolStripMenuSeparator6");
            // 
            // findToolStripMenuItem
            // 
            this.findToolStripMenuItem.Name = "findToolStripMenuItem";
            resources.ApplyResources(this.findToolStripMenuItem, "findToolStripMenuItem");
            this.findToolStripMenuItem.Click += new System.EventHandler(this.findToolStripMenuItem_Click);
            // 
            // findNextToolStripMenuItem
            // 
            this.findNextToolStripMenuItem.Name = "findNextToolStripMenuItem";
            resources.ApplyResources(this.findNextToolStripMenuItem, "findNextToolStripMenuItem");
            this.findNextToolStripMenuItem.Click += new System.EventHandler(this.findNextToolStripMenuItem_Click);
            // 
            // toolStripMenuSeparator7
            // 
            this.toolStripMenuSeparator7.Name = "toolStripMenuSeparator7";
            resources.ApplyResources(this.toolStripMenuSeparator7, "toolStripMenuSeparator7");
            // 
            // helpToolStripMenuItem
            // 
            this.helpToolStripMenuItem.Name = "helpToolStripMenuItem";
            resources.ApplyResources(this.helpToolStripMenuItem, "helpToolStripMenuItem");
            this.helpToolStripMenuItem.Click += new System.EventHandler(this.helpToolStripMenuItem_Click);
            // 
            // aboutToolStripMenuItem
            // 
            this.aboutToolStripMenuItem.Name = "aboutToolStripMenuItem";
            resources.ApplyResources(this.aboutToolStripMenuItem, "aboutToolStripMenuItem");
            this.aboutToolStripMenuItem.Click += new System.EventHandler(this.aboutToolStripMenuItem_Click);
            // 
            // toolStripMenuSeparator8
            // 
            this.toolStripMenuSeparator8.Name = "toolStripMenuSeparator8";
            resources.ApplyResources(this.toolStripMenuSeparator8, "toolStripMenuSeparator8");
            // 
            // exitToolStripMenuItem
            // 
            this.exitToolStripMenuItem.Name = "exitToolStripMenuItem";
            resources.ApplyResources(this.exitToolStripMenuItem, "exitToolStripMenuItem");
            this.exitToolStripMenuItem.Click += new System.EventHandler(this.exitToolStripMenuItem_Click);
            // 
            // saveWorkingFileDialog
            // 
            this.saveWorkingFileDialog.DefaultExt = "rxf";
            resources.ApplyResources(this.saveWorkingFileDialog, "saveWorkingFileDialog");
            this.saveWorkingFileDialog.RestoreDirectory = true;
            // 
            // buttonImageList
            // 
            this.buttonImageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("buttonImageList.ImageStream")));
            this.buttonImageList.TransparentColor = System.Drawing.Color.Transparent;
            this.buttonImageList.Images.SetKeyName(0, "menu-hamburger-24.png");
            this.buttonImageList.Images.SetKeyName(1, "menu-hamburger-24.png");
            this.buttonImageList.Images.SetKeyName(2, "target-24.png");
            this.buttonImageList.Images.SetKeyName(3, "target-24.png");
            // 
            // autoFinaliseTimer
            // 
            this.autoFinaliseTimer.Tick += new System.EventHandler(this.AutoFinaliseTimer_Tick);
            // 
            // pluginThumbnailsContextMenuStrip
            // 
            this.pluginThumbnailsContextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.copyPagesThumbsMenuItem,
            this.toolStripSeparator2,
            this.insertBeforeThumbsMenuItem,
            this.insertAfterThumbsMenuItem,
            this.toolStripSeparator4,
            this.deletePagesThumbsMenuItem,
            this.movePagesThumbsMenuItem,
            this.toolStripSeparator3,
            this.rotateThumbsMenuItem});
            this.pluginThumbnailsContextMenuStrip.Name = "pluginThumbnailsContextMenuStrip";
            this.pluginThumbnailsContextMenuStrip.ShowCheckMargin = true;
            this.pluginThumbnailsContextMenuStrip.ShowImageMargin = false;
            resources.ApplyResources(this.pluginThumbnailsContextMenuStrip, "pluginThumbnailsContextMenuStrip");
            this.pluginThumbnailsContextMenuStrip.Opening += new System.ComponentModel.CancelEventHandler(this.pluginThumbnailsContextMenuStrip_Opening);
            // 
            // copyPagesThumbsMenuItem
            // 
            this.copyPagesThumbsMenuItem.Name = "copyPagesThumbsMenuItem";
            resources.ApplyResources(this.copyPagesThumbsMenuItem, "copyPagesThumbsMenuItem");
            this.copyPagesThumbsMenuItem.Click += new System.EventHandler(this.copyPagesThumbsMenuItem_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
            // 
            // insertBeforeThumbsMenuItem
            // 
            this.insertBeforeThumbsMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.insertScanBeforeThumbsMenuItem,
            this.insertFilesBeforeThumbsMenuItem,
            this.insertPasteBeforeThumbsMenuItem});
            this.insertBeforeThumbsMenuItem.Name = "insertBeforeThumbsMenuItem";
            resources.ApplyResources(this.insertBeforeThumbsMenuItem, "insertBeforeThumbsMenuItem");
            // 
            // insertScanBeforeThumbsMenuItem
            // 
            this.insertScanBeforeThumbsMenuItem.Name = "insertScanBeforeThumbsMenuItem";
            resources.ApplyResources(this.insertScanBeforeThumbsMenuItem, "insertScanBeforeThumbsMenuItem");
            this.insertScanBeforeThumbsMenuItem.Click += new System.EventHandler(this.insertScanBeforeThumbsMenuItem_Click);
            // 
            // insertFilesBeforeThumbsMenuItem
            // 
            this.insertFilesBeforeThumbsMenuItem.Name = "insertFilesBeforeThumbsMenuItem";
            resources.ApplyResources(this.insertFilesBeforeThumbsMenuItem, "insertFilesBeforeThumbsMenuItem");
            this.insertFilesBeforeThumbsMenuItem.Click += new System.EventHandler(this.insertFilesBeforeThumbsMenuItem_Click);
            // 
            // insertPasteBeforeThumbsMenuItem
            // 
            this.insertPasteBeforeThumbsMenuItem.Name = "insertPasteBeforeThumbsMenuItem";
            resources.ApplyResources(this.insertPasteBeforeThumbsMenuItem, "insertPasteBeforeThumbsMenuItem");
            this.insertPasteBeforeThumbsMenuItem.Click += new System.EventHandler(this.insertPasteBeforeThumbsMenuItem_Click);
            // 
            // insertAfterThumbsMenuItem
            // 
            this.insertAfterThumbsMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.insertScanAfterThumbsMenuItem,
            this.insertFilesAfterThumbsMenuItem,
            this.insertPasteAfterThumbsMenuItem});
            this.insertAfterThumbsMenuItem.Name = "insertAfterThumbsMenuItem";
            resources.ApplyResources(this.insertAfterThumbsMenuItem, "insertAfterThumbsMenuItem");
            // 
            // insertScanAfterThumbsMenuItem
            // 
            this.insertScanAfterThumbsMenuItem.Name = "insertScanAfterThumbsMenuItem";
            resources.ApplyResources(this.insertScanAfterThumbsMenuItem, "insertScanAfterThumbsMenuItem");
            this.insertScanAfterThumbsMenuItem.Click += new System.EventHandler(this.insertScanAfterThumbsMenuItem_Click);
            // 
            // insertFilesAfterThumbsMenuItem
            // 
            this.insertFilesAfterThumbsMenuItem.Name = "insertFilesAfterThumbsMenuItem";
            resources.ApplyResources(this.insertFilesAfterThumbsMenuItem, "insertFilesAfterThumbsMenuItem");
            this.insertFilesAfterThumbsMenuItem.Click += new System.EventHandler(this.insertFilesAfterThumbsMenuItem_Click);
            // 
            // insertPasteAfterThumbsMenuItem
            // 
            this.insertPasteAfterThumbsMenuItem.Name = "insertPasteAfterThumbsMenuItem";
            resources.ApplyResources(this.insertPasteAfterThumbsMenuItem, "insertPasteAfterThumbsMenuItem");
            this.insertPasteAfterThumbsMenuItem.Click += new System.EventHandler(this.insertPasteAfterThumbsMenuItem_Click);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            resources.ApplyResources(this.toolStripSeparator4, "toolStripSeparator4");
            // 
            // deletePagesThumbsMenuItem
            // 
            this.deletePagesThumbsMenuItem.Name = "deletePagesThumbsMenuItem";
            resources.ApplyResources(this.deletePagesThumbsMenuItem, "deletePagesThumbsMenuItem");
            this.deletePagesThumbsMenuItem.Click += new System.EventHandler(this.deletePagesThumbsMenuItem_Click);
            // 
            // movePagesThumbsMenuItem
            // 
            this.movePagesThumbsMenuItem.Name = "movePagesThumbsMenuItem";
            resources.ApplyResources(this.movePagesThumbsMenuItem, "movePagesThumbsMenuItem");
            this.movePagesThumbsMenuItem.Click += new System.EventHandler(this.movePagesThumbsMenuItem_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            resources.ApplyResources(this.toolStripSeparator3, "toolStripSeparator3");
            // 
            // rotateThumbsMenuItem
            // 
            this.rotateThumbsMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.rotateLeftThumbsMenuItem,
            this.rotateFlipThumbsMenuItem,
            this.rotateRightThumbsMenuItem});
            this.rotateThumbsMenuItem.Name = "rotateThumbsMenuItem";
            resources.ApplyResources(this.rotateThumbsMenuItem, "rotateThumbsMenuItem");
            // 
            // rotateLeftThumbsMenuItem
            // 
            this.rotateLeftThumbsMenuItem.Name = "rotateLeftThumbsMenuItem";
            resources.ApplyResources(this.rotateLeftThumbsMenuItem, "rotateLeftThumbsMenuItem");
            this.rotateLeftThumbsMenuItem.Click += new System.EventHandler(this.rotateLeftThumbsMenuItem_Click);
            // 
            // rotateFlipThumbsMenuItem
            // 
            this.rotateFlipThumbsMenuItem.Name = "rotateFlipThumbsMenuItem";
            resources.ApplyResources(this.rotateFlipThumbsMenuItem, "rotateFlipThumbsMenuItem");
            this.rotateFlipThumbsMenuItem.Click += new System.EventHandler(this.rotateFlipThumbsMenuItem_Click);
            // 
            // rotateRightThumbsMenuItem
            // 
            this.rotateRightThumbsMenuItem.Name = "rotateRightThumbsMenuItem";
            resources.ApplyResources(this.rotateRightThumbsMenuItem, "rotateRightThumbsMenuItem");
            this.rotateRightThumbsMenuItem.Click += new System.EventHandler(this.rotateRightThumbsMenuItem_Click);
            // 
            // MainReviewForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.KeyPreview = true;
            this.Name = "MainReviewForm";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.Activated += new System.EventHandler(this.MainReviewForm_Activated);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MainReviewForm_FormClosing);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.MainReviewForm_FormClosed);
            this.Load += new System.EventHandler(this.MainReviewForm_Load);
            this.LocationChanged += new System.EventHandler(this.MainReviewForm_LocationChanged);
            this.Resize += new System.EventHandler(this.MainReviewForm_Resize);
            this.pluginToolbarContextMenuStrip.ResumeLayout(false);
            this.pluginThumbnailsContextMenuStrip.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.ContextMenuStrip pluginToolbarContextMenuStrip;
        private System.Windows.Forms.ToolStripMenuItem saveWorkingFileToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem printToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuSeparator1;
        private System.Windows.Forms.ToolStripMenuItem previousPageToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem nextPageToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem zoomInToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem zoomOutToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem zoomToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem zoomFitToWindowToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem zoomFitToWidthToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem zoomFitToHeightToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem zoomReduceToWindowToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem zoom25ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem zoom50ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem zoom75ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem zoom100ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem zoom200ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem zoom400ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem rotateToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem rotateLeftToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem rotateInvertToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem rotateRightToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem viewThumbnailsToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuSeparator2;
        private System.Windows.Forms.ToolStripMenuItem undoToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuSeparator3;
        private System.Windows.Forms.ToolStripMenuItem dragToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem editToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem rectangleRedactionToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem scribbleRedactionToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem stampRedactionToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem textRedactionToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuSeparator4;
        private System.Windows.Forms.ToolStripMenuItem exemptionCodesToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuSeparator5;
        private System.Windows.Forms.ToolStripMenuItem showAutomaticRedactionsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem showNonTextAreasToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuSeparator6;
        private System.Windows.Forms.ToolStripMenuItem findToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem findNextToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuSeparator7;
        private System.Windows.Forms.ToolStripMenuItem helpToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem deletePageToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem redactPageToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem restoreRedactedPageToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem aboutToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuSeparator8;
        private System.Windows.Forms.ToolStripMenuItem exitToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem stampsDialogToolStripMenuItem;
        private System.Windows.Forms.SaveFileDialog saveWorkingFileDialog;
        private System.Windows.Forms.ToolTip toolTip;
        private System.Windows.Forms.ToolStripMenuItem saveWorkingFileAsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem finaliseRedactionsToolStripMenuItem;
        private System.Windows.Forms.Timer autoFinaliseTimer;
        private System.Windows.Forms.ImageList buttonImageList;
        private System.Windows.Forms.ContextMenuStrip pluginThumbnailsContextMenuStrip;
        private System.Windows.Forms.ToolStripMenuItem copyPagesThumbsMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripMenuItem deletePagesThumbsMenuItem;
        private System.Windows.Forms.ToolStripMenuItem movePagesThumbsMenuItem;
        private System.Windows.Forms.ToolStripMenuItem rotateThumbsMenuItem;
        private System.Windows.Forms.ToolStripMenuItem rotateLeftThumbsMenuItem;
        private System.Windows.Forms.ToolStripMenuItem rotateFlipThumbsMenuItem;
        private System.Windows.Forms.ToolStripMenuItem rotateRightThumbsMenuItem;
        private System.Windows.Forms.ToolStripMenuItem insertBeforeThumbsMenuItem;
        private System.Windows.Forms.ToolStripMenuItem insertScanBeforeThumbsMenuItem;
        private System.Windows.Forms.ToolStripMenuItem insertFilesBeforeThumbsMenuItem;
        private System.Windows.Forms.ToolStripMenuItem insertPasteBeforeThumbsMenuItem;
        private System.Windows.Forms.ToolStripMenuItem insertAfterThumbsMenuItem;
        private System.Windows.Forms.ToolStripMenuItem insertScanAfterThumbsMenuItem;
        private System.Windows.Forms.ToolStripMenuItem insertFilesAfterThumbsMenuItem;
        private System.Windows.Forms.ToolStripMenuItem insertPasteAfterThumbsMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
    }
}
