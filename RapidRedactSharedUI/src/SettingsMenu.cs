/*
 * Builds a vertical list of clickable labels, one per settings section, and creates each section's
 * settings page only when its label is first selected. The constructor stores the injected
 * dependencies and calls AddMenuItem for each section, which registers a label and a null page
 * placeholder under the same text. Clicking a label passes its text to SelectContent, which trims
 * it back to that key, moves the marker image to the chosen label, and builds the page through
 * InitializeContent and AddContent if it is still null. Created pages stay in the shared panel, so
 * switching sections only brings one page to the front.
 */
using OCL_Logging;
using OCL_Trapeze;
using OCL_UI;
using RapidRedact;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace RapidRedactSharedUI
{
    public partial class SettingsMenu : UserControl
    {
        #region Fields and Properties

        // Control management
        private Dictionary<string, Label> _labelLookup;
        /// <summary>
        /// Holds null for each section whose page has not been built yet.
        /// </summary>
        private Dictionary<string, UserControl> _contentLookup;

        // Dependency injection
        private readonly SettingsForm _parent;
        private readonly DocumentManagerInvocation _docManager;
        private readonly Notifier _notifier;
        private readonly Trapeze _trapeze;
        private readonly TrapezePlugin _trapezePlugin;
        private readonly ErrorProvider _errorProvider;
        private readonly Panel _settingGroupPanel;

        // Contant values
        private const string _settingsOpen = "Opening Documents";
        private const string _settingsRedactions = "Redactions";
        private const string _settingsExemptionCodes = "Exemption Codes";
        private const string _settingsReviewing = "Reviewing";
        private const string _settingsFinalizing = "Finalizing";
        private const string _settingsOutputFiles = "Output Files";
        private const string _settingsDefaultFolders = "Default Folders";
        private const string _settingsLicense = "License";
        private const string _settingsIntegrations = "Integrations";
        private const string _settingsAppearance = "Appearance";

        public static Color BackgroundColor { get { return Theme.Current.TileBGC; } }
        public string SelectedMenuText { get; set; }
        /// <summary>
        /// Includes null entries for sections that have never been selected.
        /// </summary>
        public ICollection< UserControl > SettingsContent { get => _contentLookup.Values; }

        #endregion Fields and Properties

        #region Constructors and Destructors

        /// <summary>
        /// The order of the AddMenuItem calls sets the top-to-bottom order of the labels, so
        /// License appears last even though its constant is declared earlier.
        /// </summary>
        public SettingsMenu( SettingsForm pf, DocumentManagerInvocation dmi, Notifier n, Trapeze t, TrapezePlugin tp, ErrorProvider ep, Panel p )
        {
            InitializeComponent();

            _parent = pf;
            _docManager = dmi;
            _notifier = n;
            _trapeze = t;
            _trapezePlugin = tp;
            _errorProvider = ep;
            _settingGroupPanel = p;

            flowLayoutPanel.BackColor = BackgroundColor;

            // Both dictionaries must exist before AddMenuItem runs, because it adds to them.
            _labelLookup = new Dictionary< string, Label >();
            _contentLookup = new Dictionary< string, UserControl >();

            AddMenuItem( _settingsOpen );
            AddMenuItem( _settingsRedactions );
            AddMenuItem( _settingsExemptionCodes );
            AddMenuItem( _settingsReviewing );
            AddMenuItem( _settingsFinalizing );
            AddMenuItem( _settingsOutputFiles );
            AddMenuItem( _settingsDefaultFolders );
            AddMenuItem( _settingsIntegrations );
            AddMenuItem( _settingsAppearance );
            AddMenuItem( _settingsLicense );
        }

        #endregion Constructors and Destructors

        #region Methods

        internal void SelectContent( string value )
        {
            try
            {
                // Trim strips the spacer that AddMenuItem prepends, so "     Redactions" becomes
                // the key "Redactions". A null value throws here, and the catch below logs it.
                value = value.Trim();
                if( !_contentLookup.ContainsKey( value ) )
                {
                    // Unknown text falls back to the first key. With no menu items, First throws
                    // and the error is logged.
                    value = _contentLookup.Keys.First();
                }

                // Selecting the current section again does nothing.
                if( SelectedMenuText == value )
                {
                    return;
                }

                // On the first selection SelectedMenuText is still null, so there is no previous
                // marker image to clear.
                if( !string.IsNullOrEmpty( SelectedMenuText ) )
                {
                    _labelLookup[ SelectedMenuText ].Image = null;
                }

                _labelLookup[ value ].Image = SharedResources.settings_menu_item;

                // If a section has no case in InitializeContent, its entry stays null and the next
                // line throws, which is logged.
                if( _contentLookup[ value ] == null )
                {
                    InitializeContent( value );
                }

                // Every built page is docked to fill the same panel, so only z-order decides which
                // one is visible.
                _contentLookup[ value ].BringToFront();
                // This is set only after the earlier steps succeed, so a failure keeps the
                // previous selection text.
                SelectedMenuText = value;
            }
            catch( Exception ex )
            {
                Log.Error( ex, "Failed to select settings menu item" );
            }
        }

        /// <summary>
        /// Replaces the null placeholder, and the page stays in the panel for the rest of the
        /// control's life.
        /// </summary>
        private void AddContent( string value, UserControl group )
        {
            _contentLookup[ value ] = group;
            _settingGroupPanel.Controls.Add( group );
            group.Dock = DockStyle.Fill;
        }

        /// <summary>
        /// The cases match the section constants, and each page gets only the dependencies it
        /// needs.
        /// </summary>
        private void InitializeContent( string value )
        {
            switch( value )
            {
                case _settingsOpen:
                    AddContent( value, new SettingsOpenFile( _errorProvider ) );
                    break;
                case _settingsRedactions:
                    AddContent( value, new SettingsRedactions( _parent, _notifier, _errorProvider, _trapeze, _docManager ) );
                    break;
                case _settingsExemptionCodes:
                    AddContent( value, new SettingsExemptionCodes( _notifier, _errorProvider, _trapezePlugin ) );
                    break;
                case _settingsReviewing:
                    AddContent( value, new SettingsReviewing( _parent, _notifier, _errorProvider, _trapezePlugin ) );
                    break;
                case _settingsFinalizing:
                    AddContent( value, new SettingsFinalising( _parent, _notifier, _errorProvider, _trapezePlugin ) );
                    break;
                case _settingsOutputFiles:
                    AddContent( value, new SettingsOutputFiles( _errorProvider ) );
                    break;
                case _settingsDefaultFolders:
                    AddContent( value, new SettingsDefaultFolders( _errorProvider ) );
                    break;
                case _settingsLicense:
                    AddContent( value, new SettingsLicence( _parent, _notifier ) );
                    break;
                case _settingsIntegrations:
                    AddContent( value, new SettingsIntegrations( _parent, _trapezePlugin, _trapeze ) );
                    break;
                case _settingsAppearance:
                    AddContent( value, new SettingsAppearance( _notifier ) );
                    break;
                default:
                    Log.Error( "Unrecognized settings label" );
                    break;
            }
        }

        /// <summary>
        /// A duplicate menuText makes the Add calls below throw ArgumentException, and that happens
        /// after the label is already in the panel.
        /// </summary>
        internal void AddMenuItem( string menuText )
        {
            // The leading spaces leave room for the marker image drawn on the left. SelectContent
            // trims them off again.
            var spacer = "     ";
            // Width is copied from the panel once, when the label is created, and is not updated
            // later by this code.
            OdlLabel label = new OdlLabel()
            {
                Text = spacer + menuText,
                ImageAlign = ContentAlignment.MiddleLeft,
                TextAlign = ContentAlignment.MiddleLeft,
                Width = flowLayoutPanel.Width,
                TabStop = true,
                Margin = new Padding( 0 ),
                BackColor = BackgroundColor
            };

            label.Click += Label_Click;
            // Keyboard focus and mouse hover share one highlight handler, and leaving by either
            // route clears it.
            label.Enter += Label_Enter;
            label.MouseEnter += Label_Enter;
            label.Leave += Label_Leave;
            label.MouseLeave += Label_Leave;

            flowLayoutPanel.Controls.Add( label );
            _labelLookup.Add( menuText, label );
            _contentLookup.Add( menuText, null );
        }

        private void Label_Leave( object sender, EventArgs e )
        {
            ( sender as Label ).BackColor = Color.Transparent;
        }

        private void Label_Enter( object sender, EventArgs e )
        {
            ( sender as Label ).BackColor = Theme.Current.BrandColor1;
        }

        private void Label_Click( object sender, EventArgs e )
        {
            var label = ( sender as Label );
            // The text includes the spacer, and SelectContent trims it to find the key.
            SelectContent( label.Text );
        }

        #endregion Methods
    }
}
