using OCL_UI;

namespace RapidRedactSharedUI
{
    partial class SettingsAppearance
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose( bool disposing )
        {
            if( disposing && ( components != null ) )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SettingsAppearance));
            this.labelTitle = new OCL_UI.OdlLabel();
            this.darkThemeRadioButton = new OCL_UI.OdlRadioButton();
            this.lightThemeRadioButton = new OCL_UI.OdlRadioButton();
            this.lightThemePictureBox = new System.Windows.Forms.PictureBox();
            this.darkThemePictureBox = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.lightThemePictureBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.darkThemePictureBox)).BeginInit();
            this.SuspendLayout();
            // 
            // labelTitle
            // 
            resources.ApplyResources(this.labelTitle, "labelTitle");
            this.labelTitle.BackColor = System.Drawing.Color.Transparent;
            this.labelTitle.ForeColor = System.Drawing.Color.Black;
            this.labelTitle.Name = "labelTitle";
            // 
            // darkThemeRadioButton
            // 
            resources.ApplyResources(this.darkThemeRadioButton, "darkThemeRadioButton");
            this.darkThemeRadioButton.BackColor = System.Drawing.Color.Transparent;
            this.darkThemeRadioButton.ForeColor = System.Drawing.Color.Black;
            this.darkThemeRadioButton.Name = "darkThemeRadioButton";
            this.darkThemeRadioButton.UseVisualStyleBackColor = false;
            // 
            // lightThemeRadioButton
            // 
            resources.ApplyResources(this.lightThemeRadioButton, "lightThemeRadioButton");
            this.lightThemeRadioButton.BackColor = System.Drawing.Color.Transparent;
            this.lightThemeRadioButton.ForeColor = System.Drawing.Color.Black;
            this.lightThemeRadioButton.Name = "lightThemeRadioButton";
            this.lightThemeRadioButton.UseVisualStyleBackColor = false;
            // 
            // lightThemePictureBox
            // 
            this.lightThemePictureBox.Image = global::RapidRedactSharedUI.SharedResources.welcome_light;
            resources.ApplyResources(this.lightThemePictureBox, "lightThemePictureBox");
            this.lightThemePictureBox.Name = "lightThemePictureBox";
            this.lightThemePictureBox.TabStop = false;
            this.lightThemePictureBox.Click += new System.EventHandler(this.LightThemePictureBox_Click);
            // 
            // darkThemePictureBox
            // 
            this.darkThemePictureBox.Image = global::RapidRedactSharedUI.SharedResources.welcome_dark;
            resources.ApplyResources(this.darkThemePictureBox, "darkThemePictureBox");
            this.darkThemePictureBox.Name = "darkThemePictureBox";
            this.darkThemePictureBox.TabStop = false;
            this.darkThemePictureBox.Click += new System.EventHandler(this.DarkThemePictureBox_Click);
            // 
            // SettingsAppearance
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.lightThemePictureBox);
            this.Controls.Add(this.darkThemePictureBox);
            this.Controls.Add(this.lightThemeRadioButton);
            this.Controls.Add(this.darkThemeRadioButton);
            this.Controls.Add(this.labelTitle);
            this.Name = "SettingsAppearance";
            this.Load += new System.EventHandler(this.SettingsAppearance_Load);
            ((System.ComponentModel.ISupportInitialize)(this.lightThemePictureBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.darkThemePictureBox)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private OdlLabel labelTitle;
        private OdlRadioButton darkThemeRadioButton;
        private OdlRadioButton lightThemeRadioButton;
        private System.Windows.Forms.PictureBox darkThemePictureBox;
        private System.Windows.Forms.PictureBox lightThemePictureBox;
    }
}
