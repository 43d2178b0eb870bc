using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using OCL_UI;

namespace RapidRedactSharedUI
{
    partial class AddFirstPageForm
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private IContainer components = null;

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

        #region Windows Form Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(AddFirstPageForm));
            this.progressLabel = new OdlLabel();
            this.progressBar = new OdlProgressBar();
            this.timer = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            // 
            // progressLabel
            // 
            resources.ApplyResources(this.progressLabel, "progressLabel");
            this.progressLabel.BackColor = Color.FromArgb(70, 77, 86);
            this.progressLabel.ForeColor = Color.White;
            this.progressLabel.Name = "progressLabel";
            // 
            // progressBar
            // 
            resources.ApplyResources(this.progressBar, "progressBar");
            this.progressBar.Name = "progressBar";
            this.progressBar.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
            // 
            // timer
            // 
            this.timer.Enabled = true;
            this.timer.Interval = 1000;
            this.timer.Tick += new System.EventHandler(this.timer_Tick);
            // 
            // AddFirstPageForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ControlBox = false;
            this.Controls.Add(this.progressBar);
            this.Controls.Add(this.progressLabel);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AddFirstPageForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Sizable = false;
            this.Activated += new System.EventHandler(this.AddFirstPageForm_Activated);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.AddFirstPageForm_FormClosing);
            this.Load += new System.EventHandler(this.AddFirstPageForm_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private OdlLabel progressLabel;
        private OdlProgressBar progressBar;
        private System.Windows.Forms.Timer timer;
    }
}
