using System.Windows.Forms;
using OCL_UI;

namespace ScanReviewTool
{
    partial class ReviewView
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.splitContainer = new System.Windows.Forms.SplitContainer();
            this.redactionTargetsButton = new OdlButton();
            this.finaliseButton = new OdlButton();
            this.pluginPlaceholderPanel = new System.Windows.Forms.Panel();
            this.pluginPlaceholderLabel = new System.Windows.Forms.Label();
            this.pageLoadingProgressBar = new OdlProgressBar();
            this.progressLabel = new OdlLabel();
            this.closeButton = new OdlButton();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer)).BeginInit();
            this.splitContainer.Panel2.SuspendLayout();
            this.splitContainer.SuspendLayout();
            this.pluginPlaceholderPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainer
            // 
            this.splitContainer.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.splitContainer.IsSplitterFixed = true;
            this.splitContainer.Location = new System.Drawing.Point(0, 0);
            this.splitContainer.Name = "splitContainer";
            // 
            // splitContainer.Panel1
            // 
            this.splitContainer.Panel1Collapsed = true;
            // 
            // splitContainer.Panel2
            // 
            this.splitContainer.Panel2.Controls.Add(this.redactionTargetsButton);
            this.splitContainer.Panel2.Controls.Add(this.finaliseButton);
            this.splitContainer.Panel2.Controls.Add(this.pluginPlaceholderPanel);
            this.splitContainer.Panel2.Controls.Add(this.pageLoadingProgressBar);
            this.splitContainer.Panel2.Controls.Add(this.progressLabel);
            this.splitContainer.Panel2.Controls.Add(this.closeButton);
            this.splitContainer.Size = new System.Drawing.Size(700, 108);
            this.splitContainer.SplitterDistance = 200;
            this.splitContainer.SplitterWidth = 1;
            this.splitContainer.TabIndex = 2;
            // 
            // redactionTargetsButton
            // 
            this.redactionTargetsButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.redactionTargetsButton.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.redactionTargetsButton.IsSelected = false;
            this.redactionTargetsButton.Location = new System.Drawing.Point(388, 72);
            this.redactionTargetsButton.Name = "redactionTargetsButton";
            this.redactionTargetsButton.Size = new System.Drawing.Size(130, 23);
            this.redactionTargetsButton.TabIndex = 1;
            this.redactionTargetsButton.Text = "&Redaction Targets";
            this.redactionTargetsButton.OdlButtonGroup = OdlButtonGroup.SecondaryButton;
            this.redactionTargetsButton.UseVisualStyleBackColor = true;
            this.redactionTargetsButton.Click += new System.EventHandler(this.redactionTargetsButton_Click);
            // 
            // finaliseButton
            // 
            this.finaliseButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.finaliseButton.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.finaliseButton.IsSelected = false;
            this.finaliseButton.Location = new System.Drawing.Point(524, 72);
            this.finaliseButton.Name = "finaliseButton";
            this.finaliseButton.Size = new System.Drawing.Size(80, 23);
            this.finaliseButton.TabIndex = 2;
            this.finaliseButton.Text = "&Finalize";
            this.finaliseButton.OdlButtonGroup = OdlButtonGroup.Standard;
            this.finaliseButton.UseVisualStyleBackColor = true;
            this.finaliseButton.Click += new System.EventHandler(this.finaliseButton_Click);
            // 
            // pluginPlaceholderPanel
            // 
            this.pluginPlaceholderPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pluginPlaceholderPanel.BackColor = System.Drawing.Color.Transparent;
            this.pluginPlaceholderPanel.Controls.Add(this.pluginPlaceholderLabel);
            this.pluginPlaceholderPanel.Location = new System.Drawing.Point(0, 0);
            this.pluginPlaceholderPanel.Name = "pluginPlaceholderPanel";
            this.pluginPlaceholderPanel.Size = new System.Drawing.Size(700, 59);
            this.pluginPlaceholderPanel.TabIndex = 0;
            this.pluginPlaceholderPanel.Visible = false;
            // 
            // pluginPlaceholderLabel
            // 
            this.pluginPlaceholderLabel.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.pluginPlaceholderLabel.AutoSize = true;
            this.pluginPlaceholderLabel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.pluginPlaceholderLabel.Location = new System.Drawing.Point(284, 23);
            this.pluginPlaceholderLabel.Name = "pluginPlaceholderLabel";
            this.pluginPlaceholderLabel.Size = new System.Drawing.Size(130, 13);
            this.pluginPlaceholderLabel.TabIndex = 0;
            this.pluginPlaceholderLabel.Text = "Trapeze plug-in goes here";
            this.pluginPlaceholderLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // pageLoadingProgressBar
            //
            this.pageLoadingProgressBar.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom)));
            this.pageLoadingProgressBar.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.pageLoadingProgressBar.Location = new System.Drawing.Point(325, 81);
            this.pageLoadingProgressBar.Name = "pageLoadingProgressBar";
            this.pageLoadingProgressBar.Size = new System.Drawing.Size(50, 15);
            this.pageLoadingProgressBar.TabIndex = 11;
            this.pageLoadingProgressBar.TabStop = false;
            // 
            // progressLabel
            // 
            this.progressLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right));
            this.progressLabel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(70)))), ((int)(((byte)(77)))), ((int)(((byte)(86)))));
            this.progressLabel.ForeColor = System.Drawing.Color.White;
            this.progressLabel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.progressLabel.Location = new System.Drawing.Point(319, 62);
            this.progressLabel.Name = "progressLabel";
            this.progressLabel.Size = new System.Drawing.Size(63, 40);
            this.progressLabel.TabIndex = 7;
            this.progressLabel.Text = "Page-loading progress goes here and can be bigger than it used to be";
            this.progressLabel.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // closeButton
            // 
            this.closeButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.closeButton.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.closeButton.IsSelected = false;
            this.closeButton.Location = new System.Drawing.Point(610, 72);
            this.closeButton.Name = "closeButton";
            this.closeButton.Size = new System.Drawing.Size(80, 23);
            this.closeButton.TabIndex = 3;
            this.closeButton.Text = "&Close";
            this.closeButton.OdlButtonGroup = OdlButtonGroup.SecondaryButton;
            this.closeButton.UseVisualStyleBackColor = true;
            this.closeButton.Click += new System.EventHandler(this.closeButton_Click);
            // 
            // ReviewView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(70)))), ((int)(((byte)(77)))), ((int)(((byte)(86)))));
            this.Controls.Add(this.splitContainer);
            this.Name = "ReviewContent";
            this.Size = new System.Drawing.Size(700, 108);
            this.Load += new System.EventHandler(this.ReviewView_Load);
            this.Resize += new System.EventHandler(this.ReviewView_Resize);
            this.splitContainer.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer)).EndInit();
            this.splitContainer.ResumeLayout(false);
            this.pluginPlaceholderPanel.ResumeLayout(false);
            this.pluginPlaceholderPanel.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private SplitContainer splitContainer;
        private OdlButton redactionTargetsButton;
        private Label pluginPlaceholderLabel;
        private OdlButton closeButton;
        private Panel pluginPlaceholderPanel;
        private OdlProgressBar pageLoadingProgressBar;
        private OdlLabel progressLabel;
        private OdlButton finaliseButton;
    }
}
