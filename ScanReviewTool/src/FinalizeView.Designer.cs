namespace ScanReviewTool
{
    partial class FinalizeView
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.buttonCancel = new OCL_UI.OdlButton();
            this.buttonOk = new OCL_UI.OdlButton();
            this.flowLayoutPanelOutputs = new System.Windows.Forms.FlowLayoutPanel();
            this.SuspendLayout();
            // 
            // buttonCancel
            // 
            this.buttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonCancel.IsSelected = false;
            this.buttonCancel.Location = new System.Drawing.Point(1315, 779);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(80, 23);
            this.buttonCancel.TabIndex = 0;
            this.buttonCancel.Text = "&Cancel";
            this.buttonCancel.OdlButtonGroup = OCL_UI.OdlButtonGroup.Secondary;
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // buttonOk
            // 
            this.buttonOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonOk.IsSelected = false;
            this.buttonOk.Location = new System.Drawing.Point(1229, 779);
            this.buttonOk.Name = "buttonOk";
            this.buttonOk.Size = new System.Drawing.Size(80, 23);
            this.buttonOk.TabIndex = 1;
            this.buttonOk.Text = "&OK";
            this.buttonOk.OdlButtonGroup = OCL_UI.OdlButtonGroup.Primary;
            this.buttonOk.UseVisualStyleBackColor = true;
            this.buttonOk.Click += new System.EventHandler(this.buttonOk_Click);
            // 
            // flowLayoutPanelOutputs
            // 
            this.flowLayoutPanelOutputs.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.flowLayoutPanelOutputs.AutoScroll = true;
            this.flowLayoutPanelOutputs.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.flowLayoutPanelOutputs.Location = new System.Drawing.Point(0, 0);
            this.flowLayoutPanelOutputs.Name = "flowLayoutPanelOutputs";
            this.flowLayoutPanelOutputs.Size = new System.Drawing.Size(1405, 765);
            this.flowLayoutPanelOutputs.TabIndex = 11;
            this.flowLayoutPanelOutputs.WrapContents = false;
            this.flowLayoutPanelOutputs.ClientSizeChanged += new System.EventHandler(this.flowLayoutPanelOutputs_ClientSizeChanged);
            // 
            // FinalizeView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(70)))), ((int)(((byte)(77)))), ((int)(((byte)(86)))));
            this.Controls.Add(this.flowLayoutPanelOutputs);
            this.Controls.Add(this.buttonOk);
            this.Controls.Add(this.buttonCancel);
            this.Name = "FinalizeContent";
            this.Size = new System.Drawing.Size(1405, 815);
            this.Load += new System.EventHandler(this.FinalizeView_Load);
            this.ResumeLayout(false);
        }

        #endregion

        private OCL_UI.OdlButton buttonCancel;
        private OCL_UI.OdlButton buttonOk;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanelOutputs;
    }
}
