namespace RapidRedactSharedUI
{
    partial class SettingsIntegrations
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
            labelTitle = new OCL_UI.OdlLabel();
            labelComSdkMessage = new OCL_UI.OdlLabel();
            trimButton = new OCL_UI.OdlButton();
            radioButtonComSdk = new OCL_UI.OdlRadioButton();
            ecmLabel = new OCL_UI.OdlLabel();
            buttonRedactEcmConfig = new OCL_UI.OdlButton();
            odlLabel1 = new OCL_UI.OdlLabel();
            labelServiceApiNotLicensed = new OCL_UI.OdlLabel();
            buttonServiceApiConfig = new OCL_UI.OdlButton();
            radioButtonNetSdk = new OCL_UI.OdlRadioButton();
            radioButtonServiceApi = new OCL_UI.OdlRadioButton();
            netSdkConnectionComponent = new OCL_CM_UI.NetSdkConnectionComponent();
            labelNetSdkMessage = new OCL_UI.OdlLabel();
            labelEcmNotLicensed = new OCL_UI.OdlLabel();
            ecmServerControl = new NORDALIN_UI.EcmServerControl();
            SuspendLayout();
            // 
            // labelTitle
            // 
            labelTitle.AutoSize = true;
            labelTitle.BackColor = System.Drawing.Color.Transparent;
            labelTitle.Font = new System.Drawing.Font("Segoe UI", 9F);
            labelTitle.ForeColor = System.Drawing.Color.Black;
            labelTitle.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            labelTitle.Location = new System.Drawing.Point(0, 0);
            labelTitle.Name = "labelTitle";
            labelTitle.Size = new System.Drawing.Size(70, 15);
            labelTitle.TabIndex = 18;
            labelTitle.Text = "Integrations";
            labelTitle.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // labelComSdkMessage
            // 
            labelComSdkMessage.AutoSize = true;
            labelComSdkMessage.BackColor = System.Drawing.Color.Transparent;
            labelComSdkMessage.Font = new System.Drawing.Font("Segoe UI", 9F);
            labelComSdkMessage.ForeColor = System.Drawing.Color.Black;
            labelComSdkMessage.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            labelComSdkMessage.Location = new System.Drawing.Point(190, 252);
            labelComSdkMessage.Name = "labelComSdkMessage";
            labelComSdkMessage.Size = new System.Drawing.Size(162, 15);
            labelComSdkMessage.TabIndex = 21;
            labelComSdkMessage.Text = "COM SDK message goes here";
            labelComSdkMessage.Visible = false;
            // 
            // trimButton
            // 
            trimButton.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            trimButton.IsSelected = false;
            trimButton.Location = new System.Drawing.Point(42, 248);
            trimButton.Name = "trimButton";
            trimButton.OdlButtonGroup = OCL_UI.OdlButtonGroup.Normal;
            trimButton.Size = new System.Drawing.Size(142, 23);
            trimButton.TabIndex = 20;
            trimButton.Text = "Configuration...";
            trimButton.UseVisualStyleBackColor = true;
            trimButton.Click += TrimButton_Click;
            // 
            // radioButtonComSdk
            // 
            radioButtonComSdk.AutoSize = true;
            radioButtonComSdk.BackColor = System.Drawing.Color.Transparent;
            radioButtonComSdk.Font = new System.Drawing.Font("Segoe UI", 9F);
            radioButtonComSdk.ForeColor = System.Drawing.Color.Black;
            radioButtonComSdk.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            radioButtonComSdk.Location = new System.Drawing.Point(24, 225);
            radioButtonComSdk.Name = "radioButtonComSdk";
            radioButtonComSdk.Size = new System.Drawing.Size(77, 17);
            radioButtonComSdk.TabIndex = 19;
            radioButtonComSdk.Text = "COM SDK";
            radioButtonComSdk.UseVisualStyleBackColor = false;
            radioButtonComSdk.CheckedChanged += RadioButtonComSdk_CheckedChanged;
            // 
            // ecmLabel
            // 
            ecmLabel.AutoSize = true;
            ecmLabel.BackColor = System.Drawing.Color.Transparent;
            ecmLabel.Font = new System.Drawing.Font("Segoe UI", 9F);
            ecmLabel.ForeColor = System.Drawing.Color.Black;
            ecmLabel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            ecmLabel.Location = new System.Drawing.Point(4, 49);
            ecmLabel.Name = "ecmLabel";
            ecmLabel.Size = new System.Drawing.Size(85, 15);
            ecmLabel.TabIndex = 22;
            ecmLabel.Text = "ECM";
            // 
            // buttonRedactEcmConfig
            // 
            buttonRedactEcmConfig.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            buttonRedactEcmConfig.IsSelected = false;
            buttonRedactEcmConfig.Location = new System.Drawing.Point(25, 143);
            buttonRedactEcmConfig.Name = "buttonRedactEcmConfig";
            buttonRedactEcmConfig.OdlButtonGroup = OCL_UI.OdlButtonGroup.Normal;
            buttonRedactEcmConfig.Size = new System.Drawing.Size(142, 23);
            buttonRedactEcmConfig.TabIndex = 25;
            buttonRedactEcmConfig.Text = "C&onfiguration...";
            buttonRedactEcmConfig.UseVisualStyleBackColor = true;
            buttonRedactEcmConfig.Click += ButtonRedactEcmConfig_Click;
            // 
            // odlLabel1
            // 
            odlLabel1.AutoSize = true;
            odlLabel1.BackColor = System.Drawing.Color.Transparent;
            odlLabel1.Font = new System.Drawing.Font("Segoe UI", 9F);
            odlLabel1.ForeColor = System.Drawing.Color.Black;
            odlLabel1.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            odlLabel1.Location = new System.Drawing.Point(4, 198);
            odlLabel1.Name = "odlLabel1";
            odlLabel1.Size = new System.Drawing.Size(303, 15);
            odlLabel1.TabIndex = 26;
            odlLabel1.Text = "Micro Focus Content Manager (Records Manager/TRIM)";
            // 
            // labelServiceApiNotLicensed
            // 
            labelServiceApiNotLicensed.AutoSize = true;
            labelServiceApiNotLicensed.BackColor = System.Drawing.Color.Transparent;
            labelServiceApiNotLicensed.Font = new System.Drawing.Font("Segoe UI", 9F);
            labelServiceApiNotLicensed.ForeColor = System.Drawing.Color.Black;
            labelServiceApiNotLicensed.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            labelServiceApiNotLicensed.Location = new System.Drawing.Point(190, 436);
            labelServiceApiNotLicensed.Name = "labelServiceApiNotLicensed";
            labelServiceApiNotLicensed.Size = new System.Drawing.Size(165, 15);
            labelServiceApiNotLicensed.TabIndex = 28;
            labelServiceApiNotLicensed.Text = "CM integration is not licensed";
            labelServiceApiNotLicensed.Visible = false;
            // 
            // buttonServiceApiConfig
            // 
            buttonServiceApiConfig.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            buttonServiceApiConfig.IsSelected = false;
            buttonServiceApiConfig.Location = new System.Drawing.Point(42, 432);
            buttonServiceApiConfig.Name = "buttonServiceApiConfig";
            buttonServiceApiConfig.OdlButtonGroup = OCL_UI.OdlButtonGroup.Normal;
            buttonServiceApiConfig.Size = new System.Drawing.Size(142, 23);
            buttonServiceApiConfig.TabIndex = 27;
            buttonServiceApiConfig.Text = "&Configuration...";
            buttonServiceApiConfig.UseVisualStyleBackColor = true;
            buttonServiceApiConfig.Click += ButtonContentManagerAuth_Click;
            // 
            // radioButtonNetSdk
            // 
            radioButtonNetSdk.AutoSize = true;
            radioButtonNetSdk.BackColor = System.Drawing.Color.Transparent;
            radioButtonNetSdk.Font = new System.Drawing.Font("Segoe UI", 9F);
            radioButtonNetSdk.ForeColor = System.Drawing.Color.Black;
            radioButtonNetSdk.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            radioButtonNetSdk.Location = new System.Drawing.Point(24, 295);
            radioButtonNetSdk.Name = "radioButtonNetSdk";
            radioButtonNetSdk.Size = new System.Drawing.Size(74, 17);
            radioButtonNetSdk.TabIndex = 32;
            radioButtonNetSdk.Text = ".NET SDK";
            radioButtonNetSdk.UseVisualStyleBackColor = false;
            radioButtonNetSdk.CheckedChanged += RadioButtonNetSdk_CheckedChanged;
            // 
            // radioButtonServiceApi
            // 
            radioButtonServiceApi.AutoSize = true;
            radioButtonServiceApi.BackColor = System.Drawing.Color.Transparent;
            radioButtonServiceApi.Font = new System.Drawing.Font("Segoe UI", 9F);
            radioButtonServiceApi.ForeColor = System.Drawing.Color.Black;
            radioButtonServiceApi.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            radioButtonServiceApi.Location = new System.Drawing.Point(24, 409);
            radioButtonServiceApi.Name = "radioButtonServiceApi";
            radioButtonServiceApi.Size = new System.Drawing.Size(83, 17);
            radioButtonServiceApi.TabIndex = 33;
            radioButtonServiceApi.Text = "Service API";
            radioButtonServiceApi.UseVisualStyleBackColor = false;
            radioButtonServiceApi.CheckedChanged += RadioButtonServiceApi_CheckedChanged;
            // 
            // netSdkConnectionComponent
            // 
            netSdkConnectionComponent.Database = null;
            netSdkConnectionComponent.Location = new System.Drawing.Point(39, 318);
            netSdkConnectionComponent.Name = "netSdkConnectionComponent";
            netSdkConnectionComponent.Size = new System.Drawing.Size(346, 68);
            netSdkConnectionComponent.TabIndex = 31;
            // 
            // labelNetSdkMessage
            // 
            labelNetSdkMessage.AutoSize = true;
            labelNetSdkMessage.BackColor = System.Drawing.Color.Transparent;
            labelNetSdkMessage.Font = new System.Drawing.Font("Segoe UI", 9F);
            labelNetSdkMessage.ForeColor = System.Drawing.Color.Black;
            labelNetSdkMessage.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            labelNetSdkMessage.Location = new System.Drawing.Point(119, 297);
            labelNetSdkMessage.Name = "labelNetSdkMessage";
            labelNetSdkMessage.Size = new System.Drawing.Size(158, 15);
            labelNetSdkMessage.TabIndex = 34;
            labelNetSdkMessage.Text = ".NET SDK message goes here";
            labelNetSdkMessage.Visible = false;
            // 
            // labelEcmNotLicensed
            // 
            labelEcmNotLicensed.AutoSize = true;
            labelEcmNotLicensed.BackColor = System.Drawing.Color.Transparent;
            labelEcmNotLicensed.Font = new System.Drawing.Font("Segoe UI", 9F);
            labelEcmNotLicensed.ForeColor = System.Drawing.Color.Black;
            labelEcmNotLicensed.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            labelEcmNotLicensed.Location = new System.Drawing.Point(119, 49);
            labelEcmNotLicensed.Name = "labelEcmNotLicensed";
            labelEcmNotLicensed.Size = new System.Drawing.Size(171, 15);
            labelEcmNotLicensed.TabIndex = 36;
            labelEcmNotLicensed.Text = "ECM integration is not licensed";
            labelEcmNotLicensed.Visible = false;
            // 
            // ecmServerControl
            // 
            ecmServerControl.AuthMethod = NORDALIN_UI.AuthMethod.None;
            ecmServerControl.ClientId = null;
            ecmServerControl.EcmInstance = null;
            ecmServerControl.EcmServerUrl = "";
            ecmServerControl.Icon = null;
            ecmServerControl.Location = new System.Drawing.Point(22, 73);
            ecmServerControl.Name = "ecmServerControl";
            ecmServerControl.Size = new System.Drawing.Size(360, 68);
            ecmServerControl.TabIndex = 35;
            ecmServerControl.Username = null;
            // 
            // SettingsIntegrations
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            BackColor = System.Drawing.Color.Transparent;
            Controls.Add(labelEcmNotLicensed);
            Controls.Add(ecmServerControl);
            Controls.Add(labelNetSdkMessage);
            Controls.Add(radioButtonServiceApi);
            Controls.Add(radioButtonNetSdk);
            Controls.Add(netSdkConnectionComponent);
            Controls.Add(labelServiceApiNotLicensed);
            Controls.Add(buttonServiceApiConfig);
            Controls.Add(odlLabel1);
            Controls.Add(buttonRedactEcmConfig);
            Controls.Add(ecmLabel);
            Controls.Add(labelComSdkMessage);
            Controls.Add(trimButton);
            Controls.Add(radioButtonComSdk);
            Controls.Add(labelTitle);
            Name = "SettingsIntegrations";
            Size = new System.Drawing.Size(400, 550);
            Load += SettingsIntegrations_Load;
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion

        private OCL_UI.OdlLabel labelTitle;
        private OCL_UI.OdlLabel labelComSdkMessage;
        private OCL_UI.OdlButton trimButton;
        private OCL_UI.OdlRadioButton radioButtonComSdk;
        private OCL_UI.OdlLabel ecmLabel;
        private OCL_UI.OdlButton buttonRedactEcmConfig;
        private OCL_UI.OdlLabel odlLabel1;
        private OCL_UI.OdlLabel labelServiceApiNotLicensed;
        private OCL_UI.OdlButton buttonServiceApiConfig;
        private OCL_UI.OdlRadioButton radioButtonNetSdk;
        private OCL_UI.OdlRadioButton radioButtonServiceApi;
        private OCL_CM_UI.NetSdkConnectionComponent netSdkConnectionComponent;
        private OCL_UI.OdlLabel labelNetSdkMessage;
        private NORDALIN_UI.EcmServerControl ecmServerControl;
        private OCL_UI.OdlLabel labelEcmNotLicensed;
    }
}
