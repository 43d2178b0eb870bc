/*
 * Settings page for integrations. The constructor copies the stored ECM values into
 * ecmServerControl, and Load applies the theme before CheckEcm and CheckContentManager enable or
 * disable each option by licence and installed software and tick the Content Manager connection
 * type already stored in Settings. After that, the radio buttons drive UpdateControls, and the
 * Service API configuration button keeps an authenticated connection in _cmServiceApiConnection.
 * IsValid refuses a changed ECM URL that has no EcmInstance, and Save writes the page back into
 * Settings and into the shared EcmHelper and ContentManagerHelper state. LicenceChanged reruns
 * both checks.
 */
using System;
using System.Windows.Forms;

using OCL_CM_Common;
using RapidRedact;

using OCL_CM_NET_SDK;
using OCL_Logging;
using OCL_Trapeze;

using OCL_UI;
using NORDALIN;
using OCL_CM_Service_API;
using NORDALIN_UI;

namespace RapidRedactSharedUI
{
    public partial class SettingsIntegrations : UserControl, ISettingsControl
    {
        /// <summary>
        /// Owner form handed to the TRIM preferences panes that TrimButton_Click opens.
        /// </summary>
        private readonly Form _parent;
        private readonly TrapezePlugin _trapezePlugin;
        
        /// <summary>
        /// Supplies TrimIsAvailable, one of the two conditions CheckContentManager needs before it
        /// enables the COM SDK option.
        /// </summary>
        private readonly Trapeze _trapeze;

        /// <summary>
        /// Assigned only in ButtonContentManagerAuth_Click. When Service API is selected, Save
        /// passes it to ContentManagerHelper as it stands, so it is null there if the user never
        /// authenticated on this page.
        /// </summary>
        private ContentManagerServiceApi _cmServiceApiConnection;

        public SettingsIntegrations(Form parent, TrapezePlugin trapezePlugin, Trapeze trapeze)
        {
            using (new LogTimer("SettingsIntegrations-Constructor"))
            {
                // Must run first because it creates ecmServerControl, which the lines below fill
                // in.
                InitializeComponent();

                _parent = parent;
                _trapezePlugin = trapezePlugin;
                _trapeze = trapeze;

                // EcmInstance is left at the designer's null here, and IsValid reads a null
                // instance as not yet authenticated.
                ecmServerControl.ClientId = Settings.EcmRedactClientId;
                ecmServerControl.EcmServerUrl = Settings.EcmServerUrl;
                ecmServerControl.AuthMethod = Settings.EcmAuthMethod;
                ecmServerControl.Username = Settings.EcmUsername;
            }
        }

        /// <summary>
        /// Fails only when the URL differs from the saved one, is not empty and has no EcmInstance.
        /// For example, saved URL "" with a new URL typed and no instance shows the warning and
        /// returns false. A cleared or unchanged URL always passes.
        /// </summary>
        public bool IsValid()
        {
            // Check if the user has not yet authenticated yet
            if (ecmServerControl.EcmServerUrl != Settings.EcmServerUrl && !string.IsNullOrEmpty(ecmServerControl.EcmServerUrl)
                && ecmServerControl.EcmInstance == null)
            {
                OdlMessageBox.Show("You need to authenticate successfully before the ECM Server change can be saved.", 
                    "Authentication Required", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }

            return true;
        }

        public void Save()
        {
            // An empty URL turns ECM off: the stored settings are reset and the shared EcmHelper
            // instance is cleared.
            if (string.IsNullOrEmpty(ecmServerControl.EcmServerUrl))
            {
                Settings.EcmServerUrl = "";
                Settings.EcmAuthMethod = AuthMethod.None;
                Settings.EcmUsername = "";
                EcmHelper.EcmInstance = null;
            }
            else
            {
                // Unlike the constructor, Save writes no ClientId back to Settings.
                Settings.EcmServerUrl = ecmServerControl.EcmServerUrl;
                Settings.EcmAuthMethod = ecmServerControl.AuthMethod;
                Settings.EcmUsername = ecmServerControl.Username;
                EcmHelper.EcmInstance = ecmServerControl.EcmInstance;
            }
            
            // COM SDK
            if (radioButtonComSdk.Checked)
            {
                Settings.ContentManagerConnection = Settings.ContentManagerConnectionType.ComSdk;
                ContentManagerHelper.ContentManagerConnection = null;
            }
            // .NET SDK
            if (radioButtonNetSdk.Checked)
            {
                // Id, server and port are stored so that CheckContentManager can reselect this
                // database through SelectDatabase, which takes the id and server.
                CmDatabase cmDatabase = netSdkConnectionComponent.Database;

                Settings.ContentManagerDatabaseId = cmDatabase.Id;
                Settings.ContentManagerDatabaseServer = cmDatabase.Server;
                Settings.ContentManagerDatabasePort = cmDatabase.Port;

                Settings.ContentManagerConnection = Settings.ContentManagerConnectionType.NetSdk;
                ContentManagerHelper.ContentManagerConnection = (ICmConnection)netSdkConnectionComponent.Connection;
            }
            // Service API
            if (radioButtonServiceApi.Checked)
            {
                Settings.ContentManagerConnection = Settings.ContentManagerConnectionType.ServiceApi;
                ContentManagerHelper.ContentManagerConnection = _cmServiceApiConnection;
            }
        }

        /// <summary>
        /// Rerun after a licence change so that the visible, enabled and ticked states follow the
        /// new licence.
        /// </summary>
        public void LicenceChanged()
        {
            CheckEcm();
            CheckContentManager();
        }

        public string MenuText => "Integrations";

        private void CheckEcm()
        {
            if (!RapidRedact.Feature.EcmIntegration.Licensed)
            {
                ecmServerControl.Enabled = false;
                labelEcmNotLicensed.Visible = true;
                // The not-licensed notes are drawn in the theme's text font in italics, matching
                // the other disable messages.
                labelEcmNotLicensed.Font = new System.Drawing.Font(Theme.Current.TextFont, System.Drawing.FontStyle.Italic);
                buttonRedactEcmConfig.Enabled = false;
            }
            else
            {
                ecmServerControl.Enabled = true;
                labelEcmNotLicensed.Visible = false;
                buttonRedactEcmConfig.Enabled = true;
            }
        }

        /// <summary>
        /// Shows the reason and disables both the radio button and its configuration button, so the
        /// option cannot be picked or configured.
        /// </summary>
        private void DisableComSdk(string message)
        {
            labelComSdkMessage.Visible = true;
            labelComSdkMessage.Text = message;
            labelComSdkMessage.Font = new System.Drawing.Font(Theme.Current.TextFont, System.Drawing.FontStyle.Italic);
            trimButton.Enabled = false;
            radioButtonComSdk.Enabled = false;

        }
        private void DisableNetSdk(string message)
        {
            labelNetSdkMessage.Visible = true;
            labelNetSdkMessage.Text = message;
            labelNetSdkMessage.Font = new System.Drawing.Font(Theme.Current.TextFont, System.Drawing.FontStyle.Italic);
            netSdkConnectionComponent.Enabled = false;
            radioButtonNetSdk.Enabled = false;
        }

        /// <summary>
        /// Each option is checked in turn for licence and availability, and the licence message
        /// takes priority when both are missing.
        /// </summary>
        private void CheckContentManager()
        {
            /* For all the Checks that follow
             * 1st check is to determine if the plugin that interacts with the application is installed and configured
             * 2nd check is to determine if the feature is licensed access to the CM
             */

            /* COM SDK */
            bool comSdkFeature = RapidRedact.Feature.TrimIntegration.Licensed;
            bool comSdkPlugin = _trapeze.TrimIsAvailable;
            // Feature and plugin
            if (comSdkFeature && comSdkPlugin)
            {
                trimButton.Visible = true;
                trimButton.Enabled = true;
                labelComSdkMessage.Visible = false;
                radioButtonComSdk.Checked = Settings.ContentManagerConnection == Settings.ContentManagerConnectionType.ComSdk;
            }
            // No feature
            else if (!comSdkFeature)
            {
                DisableComSdk("TRIM feature not in license");
            }
            // No plugin
            else
            {
                DisableComSdk("COM SDK not detected");
            }

            /* .NET SDK */
            bool netSdkFeature = RapidRedact.Feature.ContentManagerIntegration.Licensed;
            // NetSdkCheck returns a string, and any non-empty value counts as the .NET SDK being
            // present.
            bool netSdkPlugin = !string.IsNullOrEmpty(ContentManagerNetSdk.NetSdkCheck());

            // Service API uses the same ContentManagerIntegration licence flag as the .NET SDK but
            // needs no installed component.
            bool serviceApiFeature = RapidRedact.Feature.ContentManagerIntegration.Licensed;

            // Feature and plugin
            if (netSdkFeature && netSdkPlugin)
            {
                labelNetSdkMessage.Visible = false;
                // Setting Checked raises CheckedChanged when the value changes, which runs
                // UpdateControls.
                radioButtonNetSdk.Checked = Settings.ContentManagerConnection == Settings.ContentManagerConnectionType.NetSdk;
                // Select database in component
                netSdkConnectionComponent.SelectDatabase(Settings.ContentManagerDatabaseId, Settings.ContentManagerDatabaseServer);
            }
            // No feature
            else if (!netSdkFeature)
            {
                DisableNetSdk(".NET SDK feature not in license");
            }
            // No plugin
            else
            {
                DisableNetSdk(".NET SDK not detected");
            }

            /* Service API */
            if (serviceApiFeature)
            {
                radioButtonServiceApi.Checked = Settings.ContentManagerConnection == Settings.ContentManagerConnectionType.ServiceApi;
            }
            else
            {
                buttonServiceApiConfig.Enabled = false;
                labelServiceApiNotLicensed.Visible = true;
                labelServiceApiNotLicensed.Font = new System.Drawing.Font(Theme.Current.TextFont, System.Drawing.FontStyle.Italic);
            }

            // Falls back to COM SDK when the stored type's option was not ticked, for example
            // because it is unlicensed. This happens even if DisableComSdk has disabled that radio
            // button.
            if (!radioButtonComSdk.Checked && !radioButtonNetSdk.Checked && !radioButtonServiceApi.Checked)
            {
                radioButtonComSdk.Checked = true;
            }
        }

        /// <summary>
        /// Enables only the configuration control of the ticked option. For example, ticking .NET
        /// SDK enables netSdkConnectionComponent and disables trimButton and
        /// buttonServiceApiConfig. Because it runs after the checks through CheckedChanged, it can
        /// override enabled states they set.
        /// </summary>
        private void UpdateControls()
        {
            trimButton.Enabled = radioButtonComSdk.Checked;
            netSdkConnectionComponent.Enabled = radioButtonNetSdk.Checked;
            buttonServiceApiConfig.Enabled = radioButtonServiceApi.Checked;
        }

        #region UI Event Handlers

        /// <summary>
        /// Any exception is logged and swallowed, leaving the controls in whatever state they had
        /// reached.
        /// </summary>
        private void SettingsIntegrations_Load(object sender, EventArgs e)
        {
            try
            {
                BackColor = Theme.Current.Layer1BGC;

                labelTitle.Font = Theme.Current.Heading2Font;
                CheckEcm();
                CheckContentManager();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Error during SettingsIntegrations_Load");
            }
        }

        private void TrimButton_Click(object sender, EventArgs e)
        {
            try
            {
                Log.Count("TrimButton_Click");

                // The TRIM preferences pane opens owned by the settings form passed to the
                // constructor.
                _trapezePlugin.ShowPreferencesPanes(TrapezePlugin.PreferencesPanes.Trim, _parent);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Error during TrimButton_Click");
            }
        }

        private void ButtonRedactEcmConfig_Click(object sender, EventArgs e)
        {
            try
            {
                Log.Count("ButtonRedactEcmConfig_Click");

                // Reading the default config first writes its file where it is not there yet.
                _ = EcmHelper.DefaultConfig;
                RapidRedact.Processes.ProcessLauncher.Show(EcmHelper.DefaultConfigFilePath);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Error during ButtonRedactEcmConfig_Click");
            }
        }
            

        private void ButtonContentManagerAuth_Click(object sender, EventArgs e)
        {
            try
            {
                Log.Count("ButtonContentManagerAuth_Click");

                // Replaces any earlier connection. If authentication throws, the previous value is
                // kept.
                _cmServiceApiConnection = ContentManagerHelper.HandleServiceApiAuthentication();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Error during ButtonContentManagerAuth_Click");
            }
        }

        /// <summary>
        /// The three radio handlers share UpdateControls. WinForms raises CheckedChanged on both
        /// the button being unticked and the one being ticked, so one switch may run it twice with
        /// the same result.
        /// </summary>
        private void RadioButtonComSdk_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                UpdateControls();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Error during RadioButtonComSdk_CheckedChanged");
            }
        }

        private void RadioButtonNetSdk_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                UpdateControls();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Error during RadioButtonNetSdk_CheckedChanged");
            }
        }

        private void RadioButtonServiceApi_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                UpdateControls();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Error during RadioButtonServiceApi_CheckedChanged");
            }
        }

        #endregion
    }
}
