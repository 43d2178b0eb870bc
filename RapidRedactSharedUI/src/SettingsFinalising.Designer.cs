namespace RapidRedactSharedUI
{
    partial class SettingsFinalising
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose( bool disposing )
        {
            if( disposing && ( components != null ) )
                {
                    components.Dispose();
                }
            base.Dispose( disposing );
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager( typeof( SettingsFinalising ) );
            this.removeTextGroupBox = new OCL_UI.OdlGroupBox();
            this.removeTextFromAllPagesRadioButton = new OCL_UI.OdlRadioButton();
            this.removeTextFromPageRadioButton = new OCL_UI.OdlRadioButton();
            this.removeTextUnderRedactionRadioButton = new OCL_UI.OdlRadioButton();
            this.fullPageGroupBox = new OCL_UI.OdlGroupBox();
            this.fullPageReplaceTextBox = new OCL_UI.OdlTextBoxSimple();
            this.fullPageReplaceRadioButton = new OCL_UI.OdlRadioButton();
            this.fullPageRemoveRadioButton = new OCL_UI.OdlRadioButton();
            this.thumbsGroupBox = new OCL_UI.OdlGroupBox();
            this.thumbSizeButton = new OCL_UI.OdlButton();
            this.updateThumbsRadioButton = new OCL_UI.OdlRadioButton();
            this.removeThumbsRadioButton = new OCL_UI.OdlRadioButton();
            this.pageNumberingCheckBox = new OCL_UI.OdlCheckBox();
            this.pageNumberingButton = new OCL_UI.OdlButton();
            this.labelTitle = new OCL_UI.OdlLabel();
            this.removeTextGroupBox.SuspendLayout();
            this.fullPageGroupBox.SuspendLayout();
            this.thumbsGroupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // removeTextGroupBox
            // 
            this.removeTextGroupBox.BackColor = System.Drawing.Color.Transparent;
            this.removeTextGroupBox.Controls.Add( this.removeTextFromAllPagesRadioButton );
            this.removeTextGroupBox.Controls.Add( this.removeTextFromPageRadioButton );
            this.removeTextGroupBox.Controls.Add( this.removeTextUnderRedactionRadioButton );
            this.removeTextGroupBox.ForeColor = System.Drawing.Color.White;
            resources.ApplyResources( this.removeTextGroupBox, "removeTextGroupBox" );
            this.removeTextGroupBox.Name = "removeTextGroupBox";
            this.removeTextGroupBox.TabStop = false;
            // 
            // removeTextFromAllPagesRadioButton
            // 
            resources.ApplyResources( this.removeTextFromAllPagesRadioButton, "removeTextFromAllPagesRadioButton" );
            this.removeTextFromAllPagesRadioButton.BackColor = System.Drawing.Color.Transparent;
            this.removeTextFromAllPagesRadioButton.Checked = true;
            this.removeTextFromAllPagesRadioButton.ForeColor = System.Drawing.Color.White;
            this.removeTextFromAllPagesRadioButton.Name = "removeTextFromAllPagesRadioButton";
            this.removeTextFromAllPagesRadioButton.TabStop = true;
            this.removeTextFromAllPagesRadioButton.UseVisualStyleBackColor = true;
            this.removeTextFromAllPagesRadioButton.CheckedChanged += new System.EventHandler( this.removeTextRadioButton_CheckedChanged );
            // 
            // removeTextFromPageRadioButton
            // 
            resources.ApplyResources( this.removeTextFromPageRadioButton, "removeTextFromPageRadioButton" );
            this.removeTextFromPageRadioButton.BackColor = System.Drawing.Color.Transparent;
            this.removeTextFromPageRadioButton.ForeColor = System.Drawing.Color.White;
            this.removeTextFromPageRadioButton.Name = "removeTextFromPageRadioButton";
            this.removeTextFromPageRadioButton.UseVisualStyleBackColor = true;
            this.removeTextFromPageRadioButton.CheckedChanged += new System.EventHandler( this.removeTextRadioButton_CheckedChanged );
            // 
            // removeTextUnderRedactionRadioButton
            // 
            resources.ApplyResources( this.removeTextUnderRedactionRadioButton, "removeTextUnderRedactionRadioButton" );
            this.removeTextUnderRedactionRadioButton.BackColor = System.Drawing.Color.Transparent;
            this.removeTextUnderRedactionRadioButton.ForeColor = System.Drawing.Color.White;
            this.removeTextUnderRedactionRadioButton.Name = "removeTextUnderRedactionRadioButton";
            this.removeTextUnderRedactionRadioButton.UseVisualStyleBackColor = true;
            this.removeTextUnderRedactionRadioButton.CheckedChanged += new System.EventHandler( this.removeTextUnderRedactionRadioButton_CheckedChanged );
            // 
            // fullPageGroupBox
            // 
            this.fullPageGroupBox.BackColor = System.Drawing.Color.Transparent;
            this.fullPageGroupBox.Controls.Add( this.fullPageReplaceTextBox );
            this.fullPageGroupBox.Controls.Add( this.fullPageReplaceRadioButton );
            this.fullPageGroupBox.Controls.Add( this.fullPageRemoveRadioButton );
            this.fullPageGroupBox.ForeColor = System.Drawing.Color.White;
            resources.ApplyResources( this.fullPageGroupBox, "fullPageGroupBox" );
            this.fullPageGroupBox.Name = "fullPageGroupBox";
            this.fullPageGroupBox.TabStop = false;
            // 
            // fullPageReplaceTextBox
            // 
            this.fullPageReplaceTextBox.BackColor = System.Drawing.Color.FromArgb( 50, 55, 63 );
            this.fullPageReplaceTextBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources( this.fullPageReplaceTextBox, "fullPageReplaceTextBox" );
            this.fullPageReplaceTextBox.ForeColor = System.Drawing.Color.White;
            this.fullPageReplaceTextBox.Name = "fullPageReplaceTextBox";
            this.fullPageReplaceTextBox.TextChanged += new System.EventHandler( this.fullPageReplaceTextBox_TextChanged );
            // 
            // fullPageReplaceRadioButton
            // 
            resources.ApplyResources( this.fullPageReplaceRadioButton, "fullPageReplaceRadioButton" );
            this.fullPageReplaceRadioButton.BackColor = System.Drawing.Color.Transparent;
            this.fullPageReplaceRadioButton.Checked = true;
            this.fullPageReplaceRadioButton.ForeColor = System.Drawing.Color.White;
            this.fullPageReplaceRadioButton.Name = "fullPageReplaceRadioButton";
            this.fullPageReplaceRadioButton.TabStop = true;
            this.fullPageReplaceRadioButton.UseVisualStyleBackColor = true;
            this.fullPageReplaceRadioButton.CheckedChanged += new System.EventHandler( this.fullPageRadioButton_CheckedChanged );
            // 
            // fullPageRemoveRadioButton
            // 
            resources.ApplyResources( this.fullPageRemoveRadioButton, "fullPageRemoveRadioButton" );
            this.fullPageRemoveRadioButton.BackColor = System.Drawing.Color.Transparent;
            this.fullPageRemoveRadioButton.ForeColor = System.Drawing.Color.White;
            this.fullPageRemoveRadioButton.Name = "fullPageRemoveRadioButton";
            this.fullPageRemoveRadioButton.UseVisualStyleBackColor = true;
            this.fullPageRemoveRadioButton.CheckedChanged += new System.EventHandler( this.fullPageRadioButton_CheckedChanged );
            // 
            // thumbsGroupBox
            // 
            this.thumbsGroupBox.BackColor = System.Drawing.Color.Transparent;
            this.thumbsGroupBox.Controls.Add( this.thumbSizeButton );
            this.thumbsGroupBox.Controls.Add( this.updateThumbsRadioButton );
            this.thumbsGroupBox.Controls.Add( this.removeThumbsRadioButton );
            this.thumbsGroupBox.ForeColor = System.Drawing.Color.White;
            resources.ApplyResources( this.thumbsGroupBox, "thumbsGroupBox" );
            this.thumbsGroupBox.Name = "thumbsGroupBox";
            this.thumbsGroupBox.TabStop = false;
            // 
            // thumbSizeButton
            // 
            resources.ApplyResources( this.thumbSizeButton, "thumbSizeButton" );
            this.thumbSizeButton.IsSelected = false;
            this.thumbSizeButton.Name = "thumbSizeButton";
            this.thumbSizeButton.OdlButtonGroup = OCL_UI.OdlButtonGroup.Secondary;
            this.thumbSizeButton.UseVisualStyleBackColor = true;
            this.thumbSizeButton.Click += new System.EventHandler( this.thumbSizeButton_Click );
            // 
            // updateThumbsRadioButton
            // 
            resources.ApplyResources( this.updateThumbsRadioButton, "updateThumbsRadioButton" );
            this.updateThumbsRadioButton.BackColor = System.Drawing.Color.Transparent;
            this.updateThumbsRadioButton.ForeColor = System.Drawing.Color.White;
            this.updateThumbsRadioButton.Name = "updateThumbsRadioButton";
            this.updateThumbsRadioButton.TabStop = true;
            this.updateThumbsRadioButton.UseVisualStyleBackColor = true;
            // 
            // removeThumbsRadioButton
            // 
            resources.ApplyResources( this.removeThumbsRadioButton, "removeThumbsRadioButton" );
            this.removeThumbsRadioButton.BackColor = System.Drawing.Color.Transparent;
            this.removeThumbsRadioButton.ForeColor = System.Drawing.Color.White;
            this.removeThumbsRadioButton.Name = "removeThumbsRadioButton";
            this.removeThumbsRadioButton.TabStop = true;
            this.removeThumbsRadioButton.UseVisualStyleBackColor = true;
            // 
            // pageNumberingCheckBox
            // 
            resources.ApplyResources( this.pageNumberingCheckBox, "pageNumberingCheckBox" );
            this.pageNumberingCheckBox.BackColor = System.Drawing.Color.Transparent;
            this.pageNumberingCheckBox.ForeColor = System.Drawing.Color.White;
            this.pageNumberingCheckBox.Name = "pageNumberingCheckBox";
            this.pageNumberingCheckBox.UseVisualStyleBackColor = true;
            // 
            // pageNumberingButton
            // 
            this.pageNumberingButton.IsSelected = false;
            resources.ApplyResources( this.pageNumberingButton, "pageNumberingButton" );
            this.pageNumberingButton.Name = "pageNumberingButton";
            this.pageNumberingButton.OdlButtonGroup = OCL_UI.OdlButtonGroup.Secondary;
            this.pageNumberingButton.UseVisualStyleBackColor = true;
            this.pageNumberingButton.Click += new System.EventHandler( this.pageNumberingButton_Click );
            // 
            // labelTitle
            // 
            resources.ApplyResources( this.labelTitle, "labelTitle" );
            this.labelTitle.BackColor = System.Drawing.Color.Transparent;
            this.labelTitle.ForeColor = System.Drawing.Color.White;
            this.labelTitle.Name = "labelTitle";
            // 
            // SettingsFinalising
            // 
            resources.ApplyResources( this, "$this" );
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add( this.labelTitle );
            this.Controls.Add( this.pageNumberingButton );
            this.Controls.Add( this.pageNumberingCheckBox );
            this.Controls.Add( this.thumbsGroupBox );
            this.Controls.Add( this.fullPageGroupBox );
            this.Controls.Add( this.removeTextGroupBox );
            this.Name = "SettingsFinalising";
            this.Load += new System.EventHandler( this.SettingsFinalising_Load );
            this.removeTextGroupBox.ResumeLayout( false );
            this.removeTextGroupBox.PerformLayout();
            this.fullPageGroupBox.ResumeLayout( false );
            this.fullPageGroupBox.PerformLayout();
            this.thumbsGroupBox.ResumeLayout( false );
            this.thumbsGroupBox.PerformLayout();
            this.ResumeLayout( false );
            this.PerformLayout();
        }

        #endregion

        private OCL_UI.OdlGroupBox removeTextGroupBox;
        private OCL_UI.OdlRadioButton removeTextFromPageRadioButton;
        private OCL_UI.OdlRadioButton removeTextUnderRedactionRadioButton;
        private OCL_UI.OdlGroupBox fullPageGroupBox;
        private OCL_UI.OdlTextBoxSimple fullPageReplaceTextBox;
        private OCL_UI.OdlRadioButton fullPageReplaceRadioButton;
        private OCL_UI.OdlRadioButton fullPageRemoveRadioButton;
        private OCL_UI.OdlGroupBox thumbsGroupBox;
        private OCL_UI.OdlButton thumbSizeButton;
        private OCL_UI.OdlRadioButton updateThumbsRadioButton;
        private OCL_UI.OdlRadioButton removeThumbsRadioButton;
        private OCL_UI.OdlCheckBox pageNumberingCheckBox;
        private OCL_UI.OdlButton pageNumberingButton;
        private OCL_UI.OdlRadioButton removeTextFromAllPagesRadioButton;
        private OCL_UI.OdlLabel labelTitle;
    }
}
