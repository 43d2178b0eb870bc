/*
 * Settings page for default-folder processing. The Load handler fills the combo lists and copies
 * Settings into the controls. IsValid checks them and Save writes them back. Filling in any detail
 * field turns on the master enable checkbox. The report format last chosen is kept per report
 * type. The chosen output profile is held in a field and, when skip finalization is checked, its
 * name is kept in a StickyString. Licence checks run after settings are loaded, so unlicensed
 * sections stay off whatever was saved.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using RapidRedact;
using OCL_UI;
using OCL_Logging;
using RapidRedact.Reporting;
using OCL_Persist;

namespace RapidRedactSharedUI
{
	public partial class SettingsDefaultFolders : UserControl, ISettingsControl
	{
		/// <summary>
		/// Given by the host; SetError and ClearError use it to attach or remove a message on one
		/// control.
		/// </summary>
		readonly ErrorProvider _errorProvider;
		/// <summary>
		/// Captured after InitializeComponent has applied the resource text, so the caption can be
		/// put back after it has been replaced by the licence message.
		/// </summary>
		readonly String _savedCheckBoxText;
		/// <summary>
		/// Last format picked for each report type, so switching away from a type and back restores
		/// that choice; an entry is added with the type's DefaultFormat the first time a type is
		/// shown.
		/// </summary>
		readonly Dictionary<ReportType, ReportFormat> _reportFormats =
				new Dictionary<ReportType, ReportFormat>();
		/// <summary>
		/// Profile chosen in outputProfileComboBox; null until RefreshRedactedOutputDefinitions
		/// first matches a name or falls back to the first definition.
		/// </summary>
		private RedactedOutputDefinition _redactedOutputDefinition;
		/// <summary>
		/// Holds the profile name under the key "Last Redacted Output Definition"; written by Save
		/// only while skip finalization is checked, and read only on the first refresh, while
		/// _redactedOutputDefinition is still null.
		/// </summary>
		private readonly StickyString _rememberedRedactedOutputDefinition;

		public SettingsDefaultFolders( ErrorProvider errorProvider )
		{
			using ( new LogTimer( "SettingsDefaultFolders-Constructor" ) )
			{
				// InitializeComponent later sets BackColor to Transparent, so the Load handler
				// applies the theme colour again.
				BackColor = Theme.Current.Layer1BGC;
				InitializeComponent();
				_errorProvider = errorProvider;
				_savedCheckBoxText = enableDefaultFoldersheckBox.Text;

				_rememberedRedactedOutputDefinition = new StickyString(
					"Last Redacted Output Definition" );
			}
		}

		/// <summary>
		/// Validation stops at the first failing check; that control gets the error icon and the
		/// focus.
		/// </summary>
		public bool IsValid()
		{
			return AllFieldsValid();
		}

		/// <summary>
		/// Writes without validating; validation happens only through IsValid.
		/// </summary>
		public void Save()
		{
			SetSettingsFromControls();
		}

		/// <summary>
		/// Reloading re-reads Feature.DefaultFolders.Licensed, which enables or disables the whole
		/// page and swaps the checkbox caption.
		/// </summary>
		public void LicenceChanged()
		{
			SetControlsFromSettings();
		}

		#region Validation

		/// <summary>
		/// With the master checkbox off, nothing is checked, so incomplete paths can still be
		/// saved. Checks run in the order report, working copy, audit copy, redacted output, input,
		/// and &amp;&amp; stops at the first failure: if the report folder and the input folder are
		/// both empty, only the report folder error is shown.
		/// </summary>
		private Boolean AllFieldsValid()
		{
			if (!enableDefaultFoldersheckBox.Checked)
				return true;
			return ReportFieldsValid() && WorkingCopyFieldsValid() && AuditCopyFieldsValid() &&
				RedactedOutputFieldsValid() && InputFieldsValid();
		}

		private bool InputFieldsValid()
		{
			// Whitespace-only text counts as empty.
			if ( inputFolderPathTextBox.Text.Trim().Length == 0 )
			{
				SetError( "Please choose the folder containing the input files",
					inputFolderPathTextBox );
				return false;
			}
			return true;
		}

		private bool RedactedOutputFieldsValid()
		{
			String redactedOutputFolder = redactedOutputFolderPathTextBox.Text.Trim();
			if ( redactedOutputFolder.Length == 0 )
			{
				SetError( "Please choose a folder to hold the redacted files",
					redactedOutputFolderPathTextBox );
				return false;
			}

			String inputFolder = inputFolderPathTextBox.Text.Trim();
			// Plain string equality after trimming, so the check is case-sensitive and not
			// path-aware: "C:\In" and "C:\In\" count as different folders.
			if ( redactedOutputFolder == inputFolder )
			{
				SetError( "Redacted output cannot be sent to the input folder, " +
										  "please select a different folder.", redactedOutputFolderPathTextBox );
				return false;
			}

			// -1 means no file type has been chosen.
			if ( redactedOutputFileTypeComboBox.SelectedIndex == -1 )
			{
				SetError( "Please choose a type for the redacted output files",
					redactedOutputFileTypeComboBox );
				return false;
			}

			return true;
		}

		private bool AuditCopyFieldsValid()
		{
			// When audit copies are off, none of their fields are checked.
			if (!createAuditCopiesCheckBox.Checked)
				return true;

			String auditCopyFolder = auditCopyFolderPathTextBox.Text.Trim();
			if ( auditCopyFolder.Length == 0 )
			{
				SetError( "Please choose a folder to hold the audit copy files",
					auditCopyFolderPathTextBox );
				return false;
			}

			String inputFolder = inputFolderPathTextBox.Text.Trim();
			if ( auditCopyFolder == inputFolder )
			{
				SetError( "Audit copies cannot be created in the input folder, please select a different folder.",
					auditCopyFolderPathTextBox );
				return false;
			}

			String redactedOutputFolder = redactedOutputFolderPathTextBox.Text.Trim();
			// The audit folder must differ from both the input folder and the redacted output
			// folder.
			if ( auditCopyFolder == redactedOutputFolder )
			{
				SetError( "Audit copies cannot be created in the redacted output folder, please select a different folder.",
					auditCopyFolderPathTextBox );
				return false;
			}

			if ( auditCopyFileTypeComboBox.SelectedIndex == -1 )
			{
				SetError( "Please choose a type for the audit copy files",
					auditCopyFileTypeComboBox );
				return false;
			}

			return true;
		}

		private bool WorkingCopyFieldsValid()
		{
			// Working copies have folder checks only; there is no file type to choose.
			if ( !createWorkingCopiesCheckBox.Checked )
				return true;

			String workingCopyFolder = workingCopyFolderPathTextBox.Text.Trim();
			if ( workingCopyFolder.Length == 0 )
			{
				SetError( "Please choose a folder to hold the Working files",
					workingCopyFolderPathTextBox );
				return false;
			}

			String inputFolder = inputFolderPathTextBox.Text.Trim();
			if ( workingCopyFolder == inputFolder )
			{
				SetError( "Working files cannot be saved to the input folder, please select a different folder.",
					workingCopyFolderPathTextBox );
				return false;
			}

			String redactedOutputFolder = redactedOutputFolderPathTextBox.Text.Trim();
			if ( workingCopyFolder == redactedOutputFolder )
			{
				SetError( "Working files cannot be saved to the redacted output folder, please select a different folder.",
					workingCopyFolderPathTextBox );
				return false;
			}
			return true;
		}

		private bool ReportFieldsValid()
		{
			if (!createReportsCheckBox.Checked)
				return true;

			String reportFolder = reportFolderPathTextBox.Text.Trim();
			if ( reportFolder.Length == 0 )
			{
				SetError( "Please choose a folder to hold the report files",
					reportFolderPathTextBox );
				return false;
			}

			String inputFolder = inputFolderPathTextBox.Text.Trim();
			// The report folder is compared only with the input folder, so it may equal the
			// redacted output folder.
			if ( reportFolder == inputFolder )
			{
				SetError( "Reports cannot be created in the input folder, please select a different folder.",
					reportFolderPathTextBox );
				return false;
			}

			if ( reportTypeComboBox.SelectedIndex == -1 )
			{
				SetError( "Please choose the type of report to be created",
					reportTypeComboBox );
				return false;
			}

			if ( reportFormatComboBox.SelectedIndex == -1 )
			{
				SetError( "Please choose a file format for the report",
					reportFormatComboBox );
				return false;
			}

			return true;
		}

		#endregion Validation

		#region Settings

		private void SetSettingsFromControls()
		{
			// Paths are stored as typed, untrimmed, even though validation compares trimmed text.
			Settings.DefaultFoldersEnabled = enableDefaultFoldersheckBox.Checked;

			Settings.DefaultFoldersInputFolderPath = inputFolderPathTextBox.Text;
			Settings.DefaultFoldersDeleteInputFiles = deleteInputFilesCheckBox.Checked;

			Settings.DefaultFoldersRedactedOutputFolderPath = redactedOutputFolderPathTextBox.Text;
			Settings.DefaultFoldersRedactedOutputFileType =
				(OutputFormat)redactedOutputFileTypeComboBox.SelectedItem;

			Settings.DefaultFoldersMakeAuditCopy = createAuditCopiesCheckBox.Checked;
			Settings.DefaultFoldersAuditCopyFolderPath = auditCopyFolderPathTextBox.Text;
			Settings.DefaultFoldersAuditCopyFileType =
				(OutputFormat)auditCopyFileTypeComboBox.SelectedItem;

			Settings.DefaultFoldersMakeWorkingCopy = createWorkingCopiesCheckBox.Checked;
			Settings.DefaultFoldersWorkingCopyFolderPath = workingCopyFolderPathTextBox.Text;

			Settings.DefaultFoldersMakeReport = createReportsCheckBox.Checked;
			Settings.DefaultFoldersReportFolderPath = reportFolderPathTextBox.Text;
			// When no report type or format is selected, the stored code from the last save is
			// left as it was.
			var reportType = reportTypeComboBox.SelectedItem as ReportType;
			if ( reportType != null )
			{
				Settings.DefaultFoldersReportTypeCode = reportType.Code;
			}
			var reportFormat = reportFormatComboBox.SelectedItem as ReportFormat;
			if ( reportFormat != null )
			{
				Settings.DefaultFoldersReportFormatCode = reportFormat.Code;
			}

			Settings.SkipFinalizationScreen = skipFinalizationCheckBox.Checked;
			// The profile name is remembered only while skip finalization is checked.
			if ( skipFinalizationCheckBox.Checked && _redactedOutputDefinition != null )
			{
				_rememberedRedactedOutputDefinition.Value = _redactedOutputDefinition.Name;
			}
		}

		private void SetControlsFromSettings()
		{
			inputFolderPathTextBox.Text = Settings.DefaultFoldersInputFolderPath;
			deleteInputFilesCheckBox.Checked = Settings.DefaultFoldersDeleteInputFiles;

			redactedOutputFolderPathTextBox.Text = Settings.DefaultFoldersRedactedOutputFolderPath;
			redactedOutputFileTypeComboBox.SelectedItem = Settings.DefaultFoldersRedactedOutputFileType;

			createAuditCopiesCheckBox.Checked = Settings.DefaultFoldersMakeAuditCopy;
			auditCopyFolderPathTextBox.Text = Settings.DefaultFoldersAuditCopyFolderPath;
			auditCopyFileTypeComboBox.SelectedItem = Settings.DefaultFoldersAuditCopyFileType;

			createWorkingCopiesCheckBox.Checked = Settings.DefaultFoldersMakeWorkingCopy;
			workingCopyFolderPathTextBox.Text = Settings.DefaultFoldersWorkingCopyFolderPath;

			createReportsCheckBox.Checked = Settings.DefaultFoldersMakeReport;
			reportFolderPathTextBox.Text = Settings.DefaultFoldersReportFolderPath;
			ReportType reportType = ReportType.GetTypeForCode(
				Settings.DefaultFoldersReportTypeCode );
			// Selecting the type fires reportTypeComboBox_SelectedIndexChanged, which rebuilds the
			// format list, so the format has to be selected after the type.
			reportTypeComboBox.SelectedItem = reportType;
			ReportFormat reportFormat = ReportFormat.GetFormatForCode(
				Settings.DefaultFoldersReportFormatCode );
			reportFormatComboBox.SelectedItem = reportFormat;

			enableDefaultFoldersheckBox.Checked = Settings.DefaultFoldersEnabled;

			// Unlicensed: the whole page is disabled and the checkbox shows the licence message.
			// Licensed: the caption saved in the constructor is restored.
			Enabled = Feature.DefaultFolders.Licensed;
			if ( Feature.DefaultFolders.Licensed )
			{
				enableDefaultFoldersheckBox.Text = _savedCheckBoxText;
				Enabled = true;
			}
			else
			{
				enableDefaultFoldersheckBox.Text = @"Default folders feature not in license";
				Enabled = false;
			}

			skipFinalizationCheckBox.Checked = Settings.SkipFinalizationScreen;
			// The profile list can be used only while skip finalization is checked.
			outputProfileComboBox.Enabled = Settings.SkipFinalizationScreen;
			RefreshRedactedOutputDefinitions();

		}

		#endregion Settings

		#region Utility

		/// <summary>
		/// Cancelling the dialog leaves the text box as it was. A chosen folder replaces the text
		/// and ticks the master checkbox.
		/// </summary>
		private void BrowseForFolder( TextBox pathTextBox, String instructions, String defaultPath )
		{
			folderBrowserDialog.Description = instructions;
			folderBrowserDialog.SelectedPath = GetFolderPath( pathTextBox.Text, defaultPath );
			if ( folderBrowserDialog.ShowDialog( this ) != DialogResult.OK )
				return;
			pathTextBox.Text = folderBrowserDialog.SelectedPath;
			DetailControl_Used( true );
		}

		/// <summary>
		/// Start folder for the dialog. It falls back from the box's text to defaultPath, then to
		/// My Documents, and then walks up to the nearest existing folder. If "D:\Cases\Old\Gone"
		/// is missing but "D:\Cases" exists, the dialog opens at "D:\Cases". Any exception is
		/// logged and My Documents is used.
		/// </summary>
		private String GetFolderPath( String pathText, String defaultPath )
		{
			try
			{
				if ( pathText.Trim().Length == 0 )
					pathText = defaultPath;
				if ( pathText.Trim().Length == 0 )
					pathText = MyDocumentsFolderPath;
				return GetExistingFolderPath( pathText );
			}
			catch ( Exception ex )
			{
				Log.Warning( String.Format( "Failed to get folder path from \"{0}\"; {1}",
					pathText, ex.Message ) );
			}
			return MyDocumentsFolderPath;
		}

		/// <summary>
		/// SpecialFolder.Personal is the user's Documents folder.
		/// </summary>
		private static string MyDocumentsFolderPath =>
			Environment.GetFolderPath( Environment.SpecialFolder.Personal );

		#endregion Utility

		#region Implementation of ISettingsControl

		public String MenuText => "Default Folders";

		#endregion

		#region Utility methods

		/// <summary>
		/// Recurses up the parent chain; at a root, GetDirectoryName returns null and the root is
		/// returned whether or not it exists.
		/// </summary>
		private String GetExistingFolderPath( String path )
		{
			if ( System.IO.Directory.Exists( path ) )
				return path;
			String parent = System.IO.Path.GetDirectoryName( path );
			if ( parent == null )
				return path;
			return GetExistingFolderPath( parent );
		}

		/// <summary>
		/// Without the licence the checkbox is forced off and disabled with a notice. The group box
		/// is enabled only while the checkbox is checked.
		/// </summary>
		private void UpdateAuditCopyControls()
		{
			if ( !Feature.AuditCopy.Licensed )
			{
				createAuditCopiesCheckBox.Enabled = false;
				createAuditCopiesCheckBox.Checked = false;
				createAuditCopiesCheckBox.Text = @"Audit copy feature not in license";
			}
			auditCopyGroupBox.Enabled = createAuditCopiesCheckBox.Checked;
		}

		private void UpdateWorkingCopyControls()
		{
			if ( !Feature.SaveWorkingCopy.Licensed )
			{
				createWorkingCopiesCheckBox.Enabled = false;
				createWorkingCopiesCheckBox.Checked = false;
				createWorkingCopiesCheckBox.Text = @"Saving working copy not licensed";
			}
			workingCopyGroupBox.Enabled = createWorkingCopiesCheckBox.Checked;
		}

		private void UpdateReportControls()
		{
			if ( !Feature.Reporting.Licensed )
			{
				createReportsCheckBox.Enabled = false;
				createReportsCheckBox.Checked = false;
				createReportsCheckBox.Text = @"Reporting feature not in license";
			}
			reportGroupBox.Enabled = createReportsCheckBox.Checked;
		}

		/// <summary>
		/// Rebuilds the format list for the selected type and selects the format remembered for
		/// that type, or the type's default the first time.
		/// </summary>
		private void UpdateReportFormats()
		{
			var reportType = (ReportType)reportTypeComboBox.SelectedItem;
			reportFormatComboBox.Items.Clear();
			reportFormatComboBox.Items.AddRange( reportType.Formats );
			if ( !_reportFormats.ContainsKey( reportType ) )
			{
				_reportFormats.Add( reportType, reportType.DefaultFormat );
			}
			reportFormatComboBox.SelectedItem = _reportFormats[reportType];
		}

		/// <summary>
		/// A format change while no report type is selected is not recorded.
		/// </summary>
		private void SetFormat( ReportType type, ReportFormat format )
		{
			if ( type == null )
			{
				return;
			}
			_reportFormats[type] = format;
		}

		/// <summary>
		/// On the first call, the definition whose name matches the remembered name is chosen.
		/// Later calls keep the current object if it is still in the list, else fall back to the
		/// first definition. First throws on an empty collection; that is caught and logged.
		/// </summary>
		private void RefreshRedactedOutputDefinitions()
		{
			try
			{
				Log.Verbose( "RefreshRedactedOutputDefinitions called" );
				outputProfileComboBox.Items.Clear();
				bool foundCurrentOption = false;
				foreach ( RedactedOutputDefinition outputDefinition in RedactedOutputDefinitions.Current )
				{
					outputProfileComboBox.Items.Add( outputDefinition );
					// the first time
					if ( _redactedOutputDefinition == null &&
						outputDefinition.Name == _rememberedRedactedOutputDefinition.Value )
					{
						_redactedOutputDefinition = outputDefinition;
						foundCurrentOption = true;
					}
					else if ( _redactedOutputDefinition != null &&
						( outputDefinition == _redactedOutputDefinition ))
					{
						foundCurrentOption = true;
					}
				}

				if ( !foundCurrentOption )
				{
					_redactedOutputDefinition = RedactedOutputDefinitions.Current.First();
				}

				// This fires OutputProfileComboBox_SelectedIndexChanged, which stores the same
				// selection back in the field.
				outputProfileComboBox.SelectedItem = _redactedOutputDefinition;
			}
			catch ( Exception ex )
			{
				Log.Error( ex, "Error during RefreshRedactedOutputDefinitions" );
			}
		}

		#endregion Utility methods

		#region Error methods

		/// <summary>
		/// The icon sits 2 pixels from the control, and focus moves there so the user lands on the
		/// field to fix.
		/// </summary>
		private void SetError( String message, Control control )
		{
			_errorProvider.SetIconPadding( control, 2 );
			_errorProvider.SetError( control, message );
			control.Focus();
		}

		private void ClearError( Control control )
		{
			// A null message removes the error icon.
			_errorProvider.SetError( control, null );
		}

		#endregion Error methods


		#region Event handlers

		/// <summary>
		/// The item lists are filled before SetControlsFromSettings, so its SelectedItem
		/// assignments have items to match. The Update calls come after it, so licence limits
		/// override the loaded settings.
		/// </summary>
		private void SettingsDefaultFolders_Load( object sender, EventArgs e )
		{
			try
			{
				Log.Verbose( "SettingsDefaultFolders_Load" );
				BackColor = Theme.Current.Layer1BGC;
				inputFilesGroupBox.BackColor = Theme.Current.Layer1BGC;
				auditCopyGroupBox.BackColor = Theme.Current.Layer1BGC;
				redactedOutputGroupBox.BackColor = Theme.Current.Layer1BGC;
				workingCopyGroupBox.BackColor = Theme.Current.Layer1BGC;
				reportGroupBox.BackColor = Theme.Current.Layer1BGC;
				labelTitle.Font = Theme.Current.Heading2Font;

				redactedOutputFileTypeComboBox.Items.Clear();
				redactedOutputFileTypeComboBox.Items.Add( OutputFormat.Pdf );
				redactedOutputFileTypeComboBox.Items.Add( OutputFormat.Tiff );

				auditCopyFileTypeComboBox.Items.Clear();
				auditCopyFileTypeComboBox.Items.Add( OutputFormat.Pdf );
				auditCopyFileTypeComboBox.Items.Add( OutputFormat.Tiff );

				reportTypeComboBox.Items.Clear();
				reportTypeComboBox.Items.AddRange( ReportType.GetAll() );

				SetControlsFromSettings();
				UpdateAuditCopyControls();
				UpdateWorkingCopyControls();
				UpdateReportControls();
			}
			catch ( Exception ex )
			{
				Log.Error( ex, "Error during SettingsDefaultFolders_Load" );
			}
		}

		/// <summary>
		/// Only ever turns the master checkbox on; clearing a field never turns it off.
		/// </summary>
		private void DetailControl_Used( bool detailEnabled )
		{
			if ( detailEnabled )
				enableDefaultFoldersheckBox.Checked = true;
		}

		private void inputFolderPathBrowseButton_Click( object sender, EventArgs e )
		{
			string defaultPath = MyDocumentsFolderPath;
			BrowseForFolder( inputFolderPathTextBox, "Select folder containing files to be redacted",
				defaultPath );
		}

		private void redactedOutputFolderPathBrowseButton_Click( object sender, EventArgs e )
		{
			string defaultPath = MyDocumentsFolderPath;
			BrowseForFolder( redactedOutputFolderPathTextBox, "Select folder to contain redacted files",
				defaultPath );
		}

		private void auditCopyFolderPathBrowseButton_Click( object sender, EventArgs e )
		{
			// The audit, working copy and report dialogs start from the redacted output folder
			// when their own box is empty.
			string defaultPath = redactedOutputFolderPathTextBox.Text;
			BrowseForFolder( auditCopyFolderPathTextBox, "Select folder to contain audit copies",
				defaultPath );
		}

		private void workingCopyFolderPathBrowseButton_Click( object sender, EventArgs e )
		{
			string defaultPath = redactedOutputFolderPathTextBox.Text;
			BrowseForFolder( workingCopyFolderPathTextBox, "Select folder to contain Working files",
				defaultPath );
		}

		private void reportFolderPathBrowseButton_Click( object sender, EventArgs e )
		{
			string defaultPath = redactedOutputFolderPathTextBox.Text;
			BrowseForFolder( reportFolderPathTextBox, "Select folder to contain reports",
				defaultPath );
		}

		private void TextBox_TextChanged( object sender, EventArgs e )
		{
			// Shared by all five folder text boxes: editing clears that box's error, and non-empty
			// text turns on default folders.
			var textBox = (TextBox)sender;
			ClearError( textBox );
			DetailControl_Used( textBox.Text.Length > 0 );
		}

		private void ComboBox_SelectedIndexChanged( object sender, EventArgs e )
		{
			// Shared by both file-type combos and called by both report combos after their own
			// work.
			var comboBox = (OdlComboBoxSimple)sender;
			ClearError( comboBox );
			DetailControl_Used( comboBox.SelectedIndex != -1 );
		}

		private void deleteInputFilesCheckBox_CheckedChanged( object sender, EventArgs e )
		{
			DetailControl_Used( deleteInputFilesCheckBox.Checked );
		}

		private void createAuditCopiesCheckBox_CheckedChanged( object sender, EventArgs e )
		{
			UpdateAuditCopyControls();
			DetailControl_Used( createAuditCopiesCheckBox.Checked );
		}

		private void createWorkingCopiesCheckBox_CheckedChanged( object sender, EventArgs e )
		{
			UpdateWorkingCopyControls();
			DetailControl_Used( createWorkingCopiesCheckBox.Checked );
		}

		private void createReportsCheckBox_CheckedChanged( object sender, EventArgs e )
		{
			UpdateReportControls();
			DetailControl_Used( createReportsCheckBox.Checked );
		}

		private void reportTypeComboBox_SelectedIndexChanged( object sender, EventArgs e )
		{
			// Formats are rebuilt before the shared handler runs, so the format list matches the
			// new type.
			UpdateReportFormats();
			ComboBox_SelectedIndexChanged( sender, e );
		}

		private void reportFormatComboBox_SelectedIndexChanged( object sender, EventArgs e )
		{
			var reportType = (ReportType)reportTypeComboBox.SelectedItem;
			var reportFormat = (ReportFormat)reportFormatComboBox.SelectedItem;
			// Records the choice for the current type so UpdateReportFormats can restore it.
			SetFormat( reportType, reportFormat );
			ComboBox_SelectedIndexChanged( sender, e );
		}

		private void SkipFinalizationCheckBox_CheckedChanged( object sender, System.EventArgs e )
		{
			try
			{
				Log.Verbose( "SkipFinalizationCheckBox_CheckedChanged" );
				outputProfileComboBox.Enabled = skipFinalizationCheckBox.Checked;
			}
			catch ( Exception ex )
			{
				Log.Error( ex, "Error during SkipFinalizationCheckBox_CheckedChanged" );
			}
		}

		private void OutputProfileComboBox_SelectedIndexChanged( object sender, System.EventArgs e )
		{
			try
			{
				Log.Verbose( "OutputProfileComboBox_SelectedIndexChanged" );
				// Null when nothing is selected; Save then skips remembering a profile name.
				_redactedOutputDefinition = outputProfileComboBox.SelectedItem as RedactedOutputDefinition;
			}
			catch ( Exception ex )
			{
				Log.Error( ex, "Error during OutputProfileComboBox_SelectedIndexChanged" );
			}
		}
		#endregion Event handlers

	}

}
