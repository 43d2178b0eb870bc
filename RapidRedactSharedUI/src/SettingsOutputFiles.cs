/*
 * Edits the output-file settings: the colour used when turning PDF pages into TIFF, the
 * compression for each colour type, the filename prefix mode, the add-colours and
 * lossy-compression actions, and whether to open another file afterwards. The Load handler and
 * LicenceChanged copy the stored settings into the controls through SetControlsFromSettings, and
 * Save copies them back through SetSettingsFromControls. IsValid only checks that a PDF colour
 * option is picked; it reports a failure on the ErrorProvider passed to the constructor, and any
 * PDF colour change clears it. The combo boxes hold fixed item instances, so loading a setting
 * selects the matching object by reference.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using OCL_Logging;
using OCL_Trapeze;
using OCL_UI;
using PluginSettings = RapidRedact.Settings;

namespace RapidRedactSharedUI
{
	public partial class SettingsOutputFiles : UserControl, ISettingsControl
	{
		#region Private Members / Constructor

		/// <summary>
		/// Preset applied when the best-lossless option is saved: G4Fax for AutoBW and LZW for
		/// every other listed colour type.
		/// </summary>
		static readonly Dictionary<ColourType, CompressionMethod> BestLossless = new Dictionary<ColourType, CompressionMethod>
								{
									{ColourType.AutoBW, CompressionMethod.G4Fax},
									{ColourType.Grey8, CompressionMethod.LZW},
									{ColourType.Grey16, CompressionMethod.LZW},
									{ColourType.Colour8, CompressionMethod.LZW},
									{ColourType.Colour16, CompressionMethod.LZW},
									{ColourType.Colour16_5, CompressionMethod.LZW}
								};

		/// <summary>
		/// Preset applied when the best-lossy option is saved; it differs from BestLossless only
		/// for Grey16 and Colour16_5, which use JPEG.
		/// </summary>
		static readonly Dictionary<ColourType, CompressionMethod> BestLossy = new Dictionary<ColourType, CompressionMethod>
								{
									{ColourType.AutoBW, CompressionMethod.G4Fax},
									{ColourType.Grey8, CompressionMethod.LZW},
									{ColourType.Grey16, CompressionMethod.JPEG},
									{ColourType.Colour8, CompressionMethod.LZW},
									{ColourType.Colour16, CompressionMethod.LZW},
									{ColourType.Colour16_5, CompressionMethod.JPEG}
								};

		/// <summary>
		/// Stays null until the custom compression dialog returns OK, so saving with the custom
		/// option but no dialog result writes no compressions.
		/// </summary>
		Dictionary<ColourType, CompressionMethod> _customCompressions;
		private readonly ErrorProvider _errorProvider;

		/// <summary>
		/// Each action has a single item instance. GetAddColoursSetting returns these same objects,
		/// so assigning SelectedItem finds the entry added in PopulateComboBoxes.
		/// </summary>
		readonly AddColoursComboItem _promptForColours = new AddColoursComboItem("Ask before adding colors", PluginSettings.AddColoursActions.Prompt);
		readonly AddColoursComboItem _addColours = new AddColoursComboItem("Add colors to the page (best quality)", PluginSettings.AddColoursActions.AddColours);
		readonly AddColoursComboItem _useExisting = new AddColoursComboItem("Use nearest colors (best size)", PluginSettings.AddColoursActions.UseNearestExisting);
		readonly AddColoursComboItem _dither = new AddColoursComboItem("Use dithering (best size)", PluginSettings.AddColoursActions.Dither);

		/// <summary>
		/// The lossy combo items work the same way, through GetLossyCompressionSetting.
		/// </summary>
		readonly LossyCompressComboItem _promptForCompression = new LossyCompressComboItem("Ask before compressing", PluginSettings.LossyCompressActions.Prompt);
		readonly LossyCompressComboItem _compressLossily = new LossyCompressComboItem("Lossy compression (best size)", PluginSettings.LossyCompressActions.Compress);
		readonly LossyCompressComboItem _leaveUncompressed = new LossyCompressComboItem("No compression (best quality)", PluginSettings.LossyCompressActions.Uncompressed);

		public SettingsOutputFiles(ErrorProvider errorProvider)
		{
			using (new LogTimer("SettingsOutputFiles-Constructor"))
			{
				// The combo boxes only exist after InitializeComponent, so PopulateComboBoxes has
				// to run after it.
				InitializeComponent();
				PopulateComboBoxes();
			}

			_errorProvider = errorProvider;
		}

		#endregion

		#region ISettingsControl Members

		public bool IsValid()
		{
			return PDFColorIsValid();
		}

		public void Save()
		{
			SetSettingsFromControls();
		}

		/// <summary>
		/// Reloads every control from the stored settings, which drops any edits that have not been
		/// saved.
		/// </summary>
		public void LicenceChanged()
		{
			SetControlsFromSettings();
		}

		public string MenuText
		{
			get { return "Output Files"; }
		}

		#endregion

		#region Populate Controls

		void PopulateComboBoxes()
		{
			// The display order (add, nearest, dither, prompt) is set here; loading and saving
			// match items by instance, not by position.
			addColoursComboBox.Items.Clear();
			addColoursComboBox.Items.Add(_addColours);
			addColoursComboBox.Items.Add(_useExisting);
			addColoursComboBox.Items.Add(_dither);
			addColoursComboBox.Items.Add(_promptForColours);

			lossyCompressionComboBox.Items.Add(_compressLossily);
			lossyCompressionComboBox.Items.Add(_leaveUncompressed);
			lossyCompressionComboBox.Items.Add(_promptForCompression);
		}

		/// <summary>
		/// Passes if any one of the four PDF colour buttons is checked. Otherwise it sets an error
		/// on the group box, which stays until pdfColorRadioButton_CheckedChanged clears it.
		/// </summary>
		bool PDFColorIsValid()
		{
			if (pdfBlackAndWhiteRadioButton.Checked ||
				pdfDitheringRadioButton.Checked ||
				pdfAutoGreyScaleRadioButton.Checked ||
				pdfAutoColourRadioButton.Checked)
			{
				return true;
			}

			_errorProvider.SetError(this.pdfColorGroupBox, "Please select a colour depth for processing PDF files.");
			return false;
		}

		#region Commit changes to settings

		private void SetSettingsFromControls()
		{
			SetPdfColor();
			SetCompressions();

			PluginSettings.UseCustomFileNamePrefixes = customPrefixesRadioButton.Checked;
			SetAddColoursAction();
			SetLossyCompressionAction();
			PluginSettings.ShowOpenDialogAfterRedaction = openNextFileCheckBox.Checked;
		}

		/// <summary>
		/// Black-and-white and dithering both store AutoBW and differ only in DitherPdfDocument.
		/// The greyscale and colour choices leave DitherPdfDocument as it was, and if no button is
		/// checked nothing is written.
		/// </summary>
		private void SetPdfColor()
		{
			if (pdfBlackAndWhiteRadioButton.Checked)
			{
				PluginSettings.ColourTypeForPdftoTiff = ColourType.AutoBW;
				PluginSettings.DitherPdfDocument = false;
			}
			else if (pdfDitheringRadioButton.Checked)
			{
				PluginSettings.ColourTypeForPdftoTiff = ColourType.AutoBW;
				PluginSettings.DitherPdfDocument = true;
			}
			else if (pdfAutoGreyScaleRadioButton.Checked)
			{
				PluginSettings.ColourTypeForPdftoTiff = ColourType.AutoGreyscale;
			}
			else if (pdfAutoColourRadioButton.Checked)
			{
				PluginSettings.ColourTypeForPdftoTiff = ColourType.AutoColour;
			}
		}

		/// <summary>
		/// These are separate checks rather than an else chain; the three buttons share a group
		/// box, so normally only one of them applies.
		/// </summary>
		private void SetCompressions()
		{
			if (bestLosslessRadioButton.Checked)
			{
				SetCompressions(BestLossless);
			}
			if (bestLossyRadioButton.Checked)
			{
				SetCompressions(BestLossy);
			}
			// With the custom button checked, the compressions chosen in the dialog are written,
			// if any were chosen.
			if (customCompressionRadioButton.Checked && _customCompressions != null)
			{
				SetCompressions(_customCompressions);
			}
		}

		/// <summary>
		/// Writes only the colour types present as keys, and any other type keeps its stored
		/// compression. For example, BestLossy writes Grey16 as JPEG and AutoBW as G4Fax.
		/// </summary>
		private void SetCompressions(Dictionary<ColourType, CompressionMethod> compressions)
		{
			foreach (ColourType type in compressions.Keys)
			{
				PluginSettings.SetCompression(type, compressions[type]);
			}
		}

		/// <summary>
		/// When nothing is selected, for example because loading found no matching item, the stored
		/// action is left unchanged.
		/// </summary>
		private void SetAddColoursAction()
		{
			var item = addColoursComboBox.SelectedItem as AddColoursComboItem;
			if (item == null)
			{
				return;
			}
			PluginSettings.AddColoursAction = item.Action;
		}

		private void SetLossyCompressionAction()
		{
			var item = lossyCompressionComboBox.SelectedItem as LossyCompressComboItem;
			if (item != null)
			{
				PluginSettings.LossyCompressAction = item.Action;
			}
		}

		#endregion

		#region Commit changes to controls

		void SetControlsFromSettings()
		{
			SetPDFColorsContolsFromSettings();
			SetCompressionFromSettings();
			GetPrefixButton().Checked = true;
			// A null result clears the selection; SetAddColoursAction then skips the save, so an
			// unrecognised stored action survives.
			addColoursComboBox.SelectedItem = GetAddColoursSetting();
			lossyCompressionComboBox.SelectedItem = GetLossyCompressionSetting();

			openNextFileCheckBox.Checked = PluginSettings.ShowOpenDialogAfterRedaction;
		}

		private void SetPDFColorsContolsFromSettings()
		{
			GetPDFColorFromSettings().Checked = true;
		}

		/// <summary>
		/// AutoBW with DitherPdfDocument true selects the dithering button, and AutoBW with it
		/// false selects black-and-white. Any colour type not handled falls back to greyscale,
		/// which matches the designer's default check.
		/// </summary>
		private RadioButton GetPDFColorFromSettings()
		{
			switch (PluginSettings.ColourTypeForPdftoTiff)
			{
				case ColourType.AutoBW:
				{
					return PluginSettings.DitherPdfDocument ? pdfDitheringRadioButton : pdfBlackAndWhiteRadioButton;
				}
				case ColourType.AutoGreyscale:
				{
					return pdfAutoGreyScaleRadioButton;
				}
				case ColourType.AutoColour:
				{
					return pdfAutoColourRadioButton;
				}
				default:
					// leave at default option of AutoGrey
					return pdfAutoGreyScaleRadioButton;
			}
		}

		private void SetCompressionFromSettings()
		{
			GetCompressionButton().Checked = true;
		}

		/// <summary>
		/// Tests the lossless preset first, then the lossy one, and falls back to the custom button
		/// when neither matches. The two presets disagree only on Grey16 and Colour16_5.
		/// SetCompressionFromSettings calls this without an argument.
		/// </summary>
		private RadioButton GetCompressionButton(Dictionary<ColourType, CompressionMethod> compressions = null)
		{
			if (Utilities.CompressionSettingsMatch(BestLossless, compressions))
			{
				return bestLosslessRadioButton;
			}
			else if (Utilities.CompressionSettingsMatch(BestLossy, compressions))
			{
				return bestLossyRadioButton;
			}

			return customCompressionRadioButton;
		}

		private RadioButton GetPrefixButton()
		{
			return PluginSettings.UseCustomFileNamePrefixes ? customPrefixesRadioButton : standardPrefixesRadioButton;
		}

		/// <summary>
		/// Maps the stored action back to its shared combo item, or to null for any other value.
		/// </summary>
		private object GetAddColoursSetting()
		{
			switch (PluginSettings.AddColoursAction)
			{
				case PluginSettings.AddColoursActions.Prompt:
					{
						return _promptForColours;
					}
				case PluginSettings.AddColoursActions.AddColours:
					{
						return _addColours;
					}
				case PluginSettings.AddColoursActions.UseNearestExisting:
					{
						return _useExisting;
					}
				case PluginSettings.AddColoursActions.Dither:
					{
						return _dither;
					}
				default:
					return null;
			}
		}

		private object GetLossyCompressionSetting()
		{
			switch (PluginSettings.LossyCompressAction)
			{
				case PluginSettings.LossyCompressActions.Prompt:
					{
						return _promptForCompression;
					}
				case PluginSettings.LossyCompressActions.Compress:
					{
						return _compressLossily;
					}
				case PluginSettings.LossyCompressActions.Uncompressed:
					{
						return _leaveUncompressed;
					}
				default:
					return null;
			}
		}

		#endregion

		#endregion

		#region Event Handlers

		/// <summary>
		/// Applies the theme colours to the page and its three group boxes before loading the
		/// stored values into the controls.
		/// </summary>
		private void SettingsOutputFiles_Load(object sender, EventArgs e)
		{
			Log.Verbose("SettingsOutputFiles_Load", 1);
			BackColor = Theme.Current.Layer1BGC;
			groupBox1.BackColor = Theme.Current.Layer1BGC;
			compressionGroupBox.BackColor = Theme.Current.Layer1BGC;
			pdfColorGroupBox.BackColor = Theme.Current.Layer1BGC;

			labelTitle.Font = Theme.Current.Heading2Font;

			SetControlsFromSettings();
		}

		private void pdfColorRadioButton_CheckedChanged(object sender, EventArgs e)
		{
			_errorProvider.SetError(this.pdfColorGroupBox, null);
		}

		/// <summary>
		/// The custom compression button is usable only while its radio button is checked. Any
		/// exception is logged rather than thrown.
		/// </summary>
		private void customCompressionRadioButton_CheckedChanged(object sender, EventArgs e)
		{
			try
			{
				this.customCompressionButton.Enabled = this.customCompressionRadioButton.Checked;
			}
			catch (Exception ex)
			{
				Log.Error(ex, "Failed to handle customCompressionRadioButton_CheckedChanged");
			}
		}

		/// <summary>
		/// The dialog is owned by the parent form. On OK it checks the custom radio button, which
		/// enables the button through CheckedChanged, and keeps the dialog's compressions for Save.
		/// On cancel the earlier choice stays.
		/// </summary>
		private void customCompressionButton_Click(object sender, EventArgs e)
		{
			var form = new CompressionSettingsForm(true);
			if (form.ShowDialog(this.ParentForm) == DialogResult.OK)
			{
				customCompressionRadioButton.Checked = true;
				_customCompressions = form.Compressions;
			}
		}

		/// <summary>
		/// On OK this only checks the custom prefixes radio button; this control keeps nothing from
		/// the form itself.
		/// </summary>
		private void customPrefixesButton_Click(object sender, EventArgs e)
		{
			var form = new FilenamePrefixesForm();
			if (form.ShowDialog(this) == DialogResult.OK)
			{
				customPrefixesRadioButton.Checked = true;
			}
		}

		#endregion

		#region Classes

		/// <summary>
		/// Pairs the text shown in the combo box, returned by ToString, with the action that Save
		/// writes.
		/// </summary>
		private class AddColoursComboItem
		{
			#region Properties

			private readonly string _name;
			public readonly PluginSettings.AddColoursActions Action;

			#endregion

			#region Constructor

			public AddColoursComboItem(string name, PluginSettings.AddColoursActions action)
			{
				_name = name;
				Action = action;
			}

			#endregion

			#region Methods

			public override String ToString()
			{
				return _name;
			}

			#endregion
		}

		/// <summary>
		/// The same pairing for the lossy compression combo box.
		/// </summary>
		private class LossyCompressComboItem
		{
			#region Properties

			private readonly string _name;
			public readonly PluginSettings.LossyCompressActions Action;

			#endregion

			#region Constructor

			public LossyCompressComboItem(string name, PluginSettings.LossyCompressActions action)
			{
				_name = name;
				Action = action;
			}

			#endregion

			#region Methods

			public override String ToString()
			{
				return _name;
			}

			#endregion
		}

		#endregion
	}
}
