/*
 * Settings page for reviewing options: continuous paging by mouse wheel and by key, the default
 * zoom, and buttons that open the plugin's tablet and despeckle preference panes. Controls are
 * filled from Settings and the plugin preferences on Load and on LicenceChanged, and written back
 * by Save. IsValid checks the zoom text first; if Save runs with text that does not parse, the
 * exception is caught and reported through the notifier. The zoom combo mixes FitMethod items with
 * percentage strings. Choosing the reduce item changes the label and the display name of every fit
 * item through the static _reduceSelected flag.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Drawing;
using OCL_Logging;
using OCL_UI;
using RapidRedact;
using RapidRedact.Reporting;
using RapidRedactShared;
using TrapezePlugin = OCL_Trapeze.TrapezePlugin;

namespace RapidRedactSharedUI
{
    public class SettingsReviewing : UserControl, ISettingsControl
    {
        /// <summary>
        /// A zoom-fit choice with two display names. The combo shows Name because its DisplayMember
        /// is "Name", so every item's text follows the static _reduceSelected flag.
        /// </summary>
        class FitMethod
        {
            readonly string _name1;
            readonly string _name2;
            readonly TrapezePlugin.ZoomFitTo _zoomFit;

            public FitMethod(string name1, string name2, TrapezePlugin.ZoomFitTo zoomFit)
            {
                _name1 = name1;
                _name2 = name2;
                _zoomFit = zoomFit;
            }

            /// <summary>
            /// With reduce selected, the zoom items read in full ("Zoom to fit page") and the
            /// reduce item reads "fit page" after the "Reduce to:" label. Otherwise the reduce item
            /// reads in full and the others read "fit page" and so on after "Zoom to:".
            /// </summary>
            public string Name => _reduceSelected ? _name2 : _name1;
            public TrapezePlugin.ZoomFitTo ZoomFit => _zoomFit;
        }

        readonly Form                  _parent;
        readonly Notifier              _notifier;
        readonly ErrorProvider         _errorProvider;
        readonly TrapezePlugin           _trapezePlugin;
        /// <summary>
        /// Static, so the flag and the resulting item names are shared by every instance of this
        /// control.
        /// </summary>
        static  bool                  _reduceSelected;
        /// <summary>
        /// Gaps between the label's width and the combo and checkbox left edges, so SetZoomLabel
        /// can shift them when the label text changes width.
        /// </summary>
        readonly int                  _zoomComboBoxOffset;
        readonly int                  _zoomPageCheckBoxOffset;
        static readonly FitMethod ZoomToFitPage   = new FitMethod("fit page",   "Zoom to fit page",   TrapezePlugin.ZoomFitTo.PAGE  );
        static readonly FitMethod ZoomToFitWidth  = new FitMethod("fit width",  "Zoom to fit width",  TrapezePlugin.ZoomFitTo.WIDTH );
        static readonly FitMethod ZoomToFitHeight = new FitMethod("fit height", "Zoom to fit height", TrapezePlugin.ZoomFitTo.HEIGHT);
        static readonly FitMethod ReduceToFitPage = new FitMethod("Reduce to fit page", "fit page", TrapezePlugin.ZoomFitTo.REDUCE);

        IContainer        components;
        OdlCheckBox       continuousMousePagingCheckBox;
        OdlCheckBox       continuousKeyPagingCheckBox;
        OdlButton         despeckleButton;
        OdlButton         tabletButton;
        OdlLabel          zoomLabel;
        OdlComboBoxSimple zoomComboBox;
        OdlCheckBox       zoomPageCheckBox;
        OdlLabel          labelTitle;

        #region Constructor
        public SettingsReviewing(Form parent, Notifier notifier, ErrorProvider errorProvider, TrapezePlugin trapezePlugin)
        {
            using (new LogTimer("SettingsReviewing-Constructor"))
            {
                InitializeComponent();

                _parent         = parent;
                _notifier       = notifier;
                _errorProvider  = errorProvider;
                _trapezePlugin  = trapezePlugin;

                PopulateZoomCombo();

                // Measured after InitializeComponent, so the offsets come from the designer
                // layout.
                _zoomComboBoxOffset     = zoomComboBox  .Left - zoomLabel.Width;
                _zoomPageCheckBoxOffset = zoomPageCheckBox.Left - zoomLabel.Width;
            }
        }
        #endregion

        #region ISettingsControl interface
        public bool IsValid()
        {
            return ZoomFactorValid();
        }

        public void Save()
        {
            SetSettingsFromControls();
        }

        public void LicenceChanged()
        {
            SetControlsFromSettings();
        }

        public string MenuText => "Reviewing";
        #endregion

        #region Private methods

        /// <summary>
        /// A fit item needs no parsing. Any other text goes through GetZoomFactor, and its
        /// exception message is shown beside the combo.
        /// </summary>
        bool ZoomFactorValid()
        {
            try
            {
                if (zoomComboBox.SelectedItem is FitMethod)
                    return true;

                GetZoomFactor(zoomComboBox.Text);

                return true;
            }
            catch (Exception ex)
            {
                _errorProvider.SetError(zoomComboBox, ex.Message);
                return false;
            }
        }

        void SetSettingsFromControls()
        {
            try
            {
                // Settings written before a failing zoom parse stay written, because the catch
                // below only reports the error.
                Settings.MouseWheelContinuousePaging = continuousMousePagingCheckBox.Checked;

                _trapezePlugin.GetPreferences().KeyPagingEnabled = continuousKeyPagingCheckBox.Checked;

                WriteZoomSettings();
            }
            catch (Exception ex)
            {
                _notifier.ShowError("Review Settings", ex, "Failed to save reviewing settings");
            }
        }

        void WriteZoomSettings()
        {
            // A fit choice leaves ZoomFactor unchanged. Typed or preset percentages set ZoomFit to
            // NONE and store the parsed factor.
            if (zoomComboBox.SelectedItem is FitMethod zoomFit)
            {
                Settings.ZoomFit = zoomFit.ZoomFit;
            }
            else
            {
                Settings.ZoomFit    = TrapezePlugin.ZoomFitTo.NONE;
                Settings.ZoomFactor = GetZoomFactor(zoomComboBox.Text);
            }
            
            Settings.ZoomEveryPage = zoomPageCheckBox.Checked;
        }

        void SetControlsFromSettings()
        {
            continuousMousePagingCheckBox.Checked = Settings.MouseWheelContinuousePaging;
            continuousKeyPagingCheckBox.  Checked = _trapezePlugin.GetPreferences().KeyPagingEnabled;

            SetZoomControls();
        }

        void SetZoomControls()
        {
            switch (Settings.ZoomFit)
            {
                case TrapezePlugin.ZoomFitTo.PAGE:    zoomComboBox.SelectedItem = ZoomToFitPage;   
                    break;
                case TrapezePlugin.ZoomFitTo.WIDTH:   zoomComboBox.SelectedItem = ZoomToFitWidth;
                    break;
                case TrapezePlugin.ZoomFitTo.HEIGHT:  zoomComboBox.SelectedItem = ZoomToFitHeight;
                    break;
                case TrapezePlugin.ZoomFitTo.REDUCE:  zoomComboBox.SelectedItem = ReduceToFitPage;
                    break;
                // NONE, or any value not listed, shows the stored factor as text. Invariant
                // formatting keeps "." as the decimal point, which GetZoomFactor requires. For
                // example, 33.33 becomes "33.33%".
                default:                            zoomComboBox.Text         = FormattableString.Invariant($"{Settings.ZoomFactor}%");
                    break;
            }

            zoomPageCheckBox.Checked = Settings.ZoomEveryPage;
        }
        
        /// <summary>
        /// Preset percentages have a leading space, which GetZoomFactor trims away; " 141%" parses
        /// to 141.
        /// </summary>
        void PopulateZoomCombo()
        {
            zoomComboBox.Items.Clear();
            zoomComboBox.Items.Add(ZoomToFitPage);
            zoomComboBox.Items.Add(ZoomToFitWidth);
            zoomComboBox.Items.Add(ZoomToFitHeight);
            zoomComboBox.Items.Add(ReduceToFitPage);
            zoomComboBox.Items.Add($" 35%");
            zoomComboBox.Items.Add($" 50%");
            zoomComboBox.Items.Add($" 71%");
            zoomComboBox.Items.Add($" 100%");
            zoomComboBox.Items.Add($" 141%");
            zoomComboBox.Items.Add($" 200%");
            zoomComboBox.Items.Add($" 283%");
        }

        void SetReduceToFit()
        {
            SetReduceSelected(true );
            SetZoomLabel("Reduce to:");
        }

        void SetZoomToFit()
        {
            SetReduceSelected(false);
            SetZoomLabel("Zoom to:");
        }

        /// <summary>
        /// The early return stops recursion, since restoring SelectedIndex fires
        /// zoomComboBox_SelectedIndexChanged again.
        /// </summary>
        void SetReduceSelected(bool value)
        {
            if (_reduceSelected == value)
                return;

            _reduceSelected = value;

            int selectedIndex = zoomComboBox.SelectedIndex;

            // Each item is removed and reinserted so the combo reads the changed Name again.
            for (int i=0; i < zoomComboBox.Items.Count; i++)
            {
                var item = zoomComboBox.Items[i];
                zoomComboBox.Items.RemoveAt(i);
                zoomComboBox.Items.Insert(i, item);
            }

            // Removing items can clear the selection, so the earlier index is put back.
            zoomComboBox.SelectedIndex = selectedIndex;
        }

        void SetZoomLabel(string text)
        {
            zoomLabel.Text          = text;
            zoomComboBox  .Left     = _zoomComboBoxOffset     + zoomLabel.Width;
            zoomPageCheckBox.Left   = _zoomPageCheckBoxOffset + zoomLabel.Width;
        }


        /// <summary>
        /// Accepts "50", "33.33", ".5", each with optional spaces and "%". Negative numbers, commas
        /// and exponents fail the match. The parsed value must lie between 0.01 and 1e6 inclusive,
        /// or an ArgumentException is thrown.
        /// </summary>
        float GetZoomFactor(string text)
        {
            text = text.Trim();

            var rxPercentage = new Regex(@"^((?:\d+)|(?:\d+\.\d+)|(?:\.\d+))\s*%?$");
            var rxMatch = rxPercentage.Match(text);

            if (!rxMatch.Success)
                throw new ArgumentException("Please provide a percentage value, e.g. 33.33%");
            
            float factor = float.Parse(rxMatch.Groups[1].Value, CultureInfo.InvariantCulture);

            if (factor < 0.01f)
                throw new ArgumentException($"The minimum zoom is {0.01f}%"); 
            
            if (factor > 1e6f)
                throw new ArgumentException($"The maximum zoom is {1e6f}%"); 

            return factor;
        }
        #endregion Private methods

        #region Event handlers

        /// <summary>
        /// Theme colours are applied here, not in the designer code, and the controls are then
        /// loaded from the current settings.
        /// </summary>
        void SettingsReviewing_Load(object sender, EventArgs e)
        {
            BackColor      = Theme.Current.Layer1BGC;
            labelTitle.Font = Theme.Current.Heading2Font;

            SetControlsFromSettings();
        }

        private void tabletButton_Click(object sender, EventArgs e)
        {
            _trapezePlugin.ShowPreferencesPanes(TrapezePlugin.PreferencesPanes.TABLET, _parent);
        }

        private void despeckleButton_Click(object sender, EventArgs eventArgs)
        {
            _trapezePlugin.ShowPreferencesPanes(TrapezePlugin.PreferencesPanes.DESPECKLE, _parent);
        }

        /// <summary>
        /// Preset percentage strings and the other fit items all switch back to the zoom label.
        /// </summary>
        private void zoomComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (zoomComboBox.SelectedItem == ReduceToFitPage)
            {
                SetReduceToFit();
                return;
            }

            SetZoomToFit();
        }

        #endregion Event handlers

        #region Designer

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();

            base.Dispose(disposing);
        }

        /// <summary>
        /// String items have no Name property, so the combo shows them as their own text.
        /// SelectedIndexChanged is wired here, before PopulateZoomCombo runs.
        /// </summary>
        void InitializeComponent()
        {
            var resources = new ComponentResourceManager(typeof(SettingsReviewing));
            continuousMousePagingCheckBox = new OdlCheckBox();
            continuousKeyPagingCheckBox   = new OdlCheckBox();
            despeckleButton               = new OdlButton();
            tabletButton                  = new OdlButton();
            zoomLabel                     = new OdlLabel();
            zoomComboBox                  = new OdlComboBoxSimple();
            zoomPageCheckBox              = new OdlCheckBox();
            labelTitle                    = new OdlLabel();
            SuspendLayout();

            resources.ApplyResources(continuousMousePagingCheckBox, "continuousMousePagingCheckBox");
            continuousMousePagingCheckBox.BackColor               = Color.Transparent;
            continuousMousePagingCheckBox.ForeColor               = Color.White;
            continuousMousePagingCheckBox.Name                    = "continuousMousePagingCheckBox";
            continuousMousePagingCheckBox.UseVisualStyleBackColor = true;

            resources.ApplyResources(continuousKeyPagingCheckBox, "continuousKeyPagingCheckBox");
            continuousKeyPagingCheckBox.BackColor               = Color.Transparent;
            continuousKeyPagingCheckBox.ForeColor               = Color.White;
            continuousKeyPagingCheckBox.Name                    = "continuousKeyPagingCheckBox";
            continuousKeyPagingCheckBox.UseVisualStyleBackColor = true;

            despeckleButton.IsSelected = false;
            resources.ApplyResources(despeckleButton, "despeckleButton");
            despeckleButton.Name                    = "despeckleButton";
            despeckleButton.OdlButtonGroup          = OdlButtonGroup.Secondary;
            despeckleButton.UseVisualStyleBackColor = true;
            despeckleButton.Click                  += despeckleButton_Click;

            tabletButton.IsSelected = false;
            resources.ApplyResources(tabletButton, "tabletButton");
            tabletButton.Name                    = "tabletButton";
            tabletButton.OdlButtonGroup          = OdlButtonGroup.Secondary;
            tabletButton.UseVisualStyleBackColor = true;
            tabletButton.Click                  += tabletButton_Click;

            resources.ApplyResources(zoomLabel, "zoomLabel");
            zoomLabel.BackColor = Color.Transparent;
            zoomLabel.ForeColor = Color.White;
            zoomLabel.Name      = "zoomLabel";

            zoomComboBox.BackColor     = Color.FromArgb(50, 55, 63);
            zoomComboBox.DisplayMember = "Name";
            zoomComboBox.DropDownStyle = ComboBoxStyle.DropDown;
            resources.ApplyResources(zoomComboBox, "zoomComboBox");
            zoomComboBox.ForeColor         = Color.White;
            zoomComboBox.FormattingEnabled = true;
            zoomComboBox.Name              = "zoomComboBox";
            zoomComboBox.SelectedIndexChanged += zoomComboBox_SelectedIndexChanged;

            resources.ApplyResources(zoomPageCheckBox, "zoomPageCheckBox");
            zoomPageCheckBox.BackColor               = Color.Transparent;
            zoomPageCheckBox.ForeColor               = Color.White;
            zoomPageCheckBox.Name                    = "zoomPageCheckBox";
            zoomPageCheckBox.UseVisualStyleBackColor = true;

            resources.ApplyResources(labelTitle, "labelTitle");
            labelTitle.BackColor = Color.Transparent;
            labelTitle.ForeColor = Color.White;
            labelTitle.Name      = "labelTitle";

            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            BackColor     = Color.Transparent;
            Controls.Add(labelTitle);
            Controls.Add(zoomPageCheckBox);
            Controls.Add(zoomComboBox);
            Controls.Add(zoomLabel);
            Controls.Add(tabletButton);
            Controls.Add(despeckleButton);
            Controls.Add(continuousKeyPagingCheckBox);
            Controls.Add(continuousMousePagingCheckBox);
            Name  = "SettingsReviewing";
            Load += SettingsReviewing_Load;
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion Designer
    }
}
