/*
 * Builds the panel that sets where and how one kind of finalize output is saved: a redacted
 * document, an audit copy, a working file or a report. The constructor stores the options, loads
 * persisted choices and builds the three-dot menus. The controls themselves are created only on
 * Load, when Init picks a format, builds OutputItem and lays out the controls for _output. Changes
 * to media, format, path or report type go through RefreshOutputItem, which replaces OutputItem
 * and aligns the path's extension with the format. Most of these changes then run
 * ValidateDestinationPath, which marks existing or unwritable files in the text box. Resize and
 * media changes re-run the layout method for the output kind, which moves or hides controls,
 * recomputes Height and raises HeightRefresh.
 */
namespace ScanReviewTool {
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Drawing;
	using System.IO;
	using System.Linq;
	using System.Text;
	using System.Windows.Forms;

	using Feature = RapidRedact.Feature;
	using RapidRedact;
	using RapidRedact.Reporting;
	using RapidRedactShared;
	using OCL_UI;
	using Log = OCL_Logging.Log;
	using SharedResources = RapidRedactSharedUI.SharedResources;

	/// <summary>
	/// Every control field stays null until Load runs Init, and Resize can arrive before that, so
	/// each refresh method checks its controls for null before touching them.
	/// </summary>
	public class FinalizeDestination : UserControl {

		// margin and padding constants
		private readonly int _horizontalMargin = 15;
		/// <summary>
		/// Layout is in pixels. Each Init* method takes a y and returns y plus the control's height
		/// plus _groupPadding, so stacked controls sit 10 apart, starting at x 15 and y 15.
		/// </summary>
		private readonly int _firstControlY = 15;
		private readonly int _groupPadding = 10;

		// additional constructor arguments
		private readonly bool _pdfWorkingFile;
		/// <summary>
		/// These flags decide which entries the destination combo offers. Trim is passed in by the
		/// caller, while Ecm and ContentManager each need both a licensed feature and a job origin
		/// of that kind.
		/// </summary>
		private readonly bool _trimAvailable;
		private readonly bool _ecmAvailable;
		private readonly bool _contentManagerAvailable;
		/// <summary>
		/// When true and the default-folders setting is on, GetDefaultFormat, GetDefaultPath and
		/// GetDefaultReportType read the settings instead of the remembered choices.
		/// </summary>
		private readonly bool _useDefaultFolders;
		/// <summary>
		/// While this is false, each RefreshOutputItem for a redacted or audit output resets the
		/// auto-open menu check from the new item's GetDefaultOpenFile.
		/// </summary>
		private readonly bool _autoOpenDefaultSet;

		// properties
		public ScanReviewJob Job { get; set; }
		/// <summary>
		/// Set just before this control writes the text box itself, so the TextChanged that follows
		/// is skipped instead of feeding the same path back through RefreshOutputItemPath.
		/// </summary>
		private bool _updatingPath;
		/// <summary>
		/// The chosen file path. The text box mirrors it, RefreshOutputItem may rewrite its
		/// extension, and it is copied into OutputItem.Path for File and Trim media.
		/// </summary>
		private string _path;
		/// <summary>
		/// When the output is a working file, ValidateOverwritable compares against this path, so a
		/// file that is in use only passes with a warning if it is this same file.
		/// </summary>
		public string CurrentWorkingFileSavePath { get; internal set; }
		private DocumentFormats _format;
		/// <summary>
		/// Fixed at construction. It selects the layout, the OutputItem type, the default path and
		/// the save dialog used.
		/// </summary>
		private readonly FinalizeOutputEnum _output;
		private DestinationMedia _destinationMedia;
		/// <summary>
		/// RefreshOutputItem replaces this with a new object on each call, so a reference taken
		/// earlier no longer reflects later changes.
		/// </summary>
		public IOutputItem OutputItem { get; set; }
		public RedactedOutputDefinition RedactedOutputDefinition { get; set; }
		/// <summary>
		/// Starts from the remembered value and is written back whenever the checkbox changes.
		/// </summary>
		public bool Searchable { get; set; }

		// controls
		private OdlComboBox _destinationComboBox;
		private OdlComboBox _redactedOutputSettingsCombo;
		private OdlComboBox _reportCombo;
		private OdlTextBox _destinationTextBox;
		private OdlButtonDefinition _redactedAndAuditThreeDotMenuButton;
		private OdlLabel _redactedOutputSettingsLabel;
		private OdlCheckBox _searchableCheckBox;
		private readonly ToolTip _searchableCheckBoxToolTip;
		/// <summary>
		/// The report type selected in the report combo. It is null until InitReportType runs, so a
		/// report OutputItem built before then gets no type.
		/// </summary>
		private ReportType _reportType;
		private ContextMenuStrip _workingFileThreeDotMenu;
		private ContextMenuStrip _redactedAndAuditThreeDotMenu;
		private ToolStripMenuItem _pdfMenuItem;
		private ToolStripMenuItem _tiffMenuItem;
		private ToolStripMenuItem _autoOpenMenuItem;

		//remembered values
		private readonly OCL_Persist.StickyBool _rememberedSearchable;
		/// <summary>
		/// Persisted choices. The TIFF-format and destination keys include the output kind, so each
		/// kind keeps its own memory, while the searchable, output-definition and report-type
		/// values are shared.
		/// </summary>
		private readonly OCL_Persist.StickyBool _rememberedTiffFormat;
		private readonly OCL_Persist.StickyString _rememberedRedactedOutputDefinition;
		private readonly OCL_Persist.StickyString _rememberedReportTypeCode;
		private readonly OCL_Persist.StickyString _rememberedDestination;

		// display names
		private const string _fileDisplayName = "File System";
		/// <summary>
		/// This name and _cmDisplayName differ only by the trailing space. That keeps the case
		/// labels in GetDestinationMedia distinct, so each name maps back to its own media.
		/// </summary>
		private const string _trimDisplayName = "Micro Focus Content Manager ";
		private const string _ecmDisplayName = "Objective ECM";
		private const string _cmDisplayName = "Micro Focus Content Manager";

		private IContainer components;

		/// <summary>
		/// The menus are built here, before Load, because RefreshOutputItem reads _autoOpenMenuItem
		/// for redacted and audit outputs.
		/// </summary>
		public FinalizeDestination(FinalizeOutputEnum output, bool pdfWorkingFile, bool useDefaultFolders, bool trim, ScanReviewJob job) {
			InitializeComponent();
			_output = output;
			_pdfWorkingFile = pdfWorkingFile;
			_trimAvailable = trim;
			// Each integration is offered only when its feature is licensed and the job came from
			// that kind of source.
			_ecmAvailable = Feature.EcmIntegration.Licensed && EcmHelper.IsEcmPath(job.Origin);
			_contentManagerAvailable = Feature.ContentManagerIntegration.Licensed && ContentManagerHelper.IsContentManagerPath(job.Origin);
			_useDefaultFolders = useDefaultFolders;
			Job = job;

			// remembered values
			_rememberedSearchable = new OCL_Persist.StickyBool(
				"Searchable Redacted Output",
				global::RapidRedact.Settings.RetainOcrText);
			// The key embeds the output kind, for example "Finalize Redacted TIFF Format".
			_rememberedTiffFormat = new OCL_Persist.StickyBool(
				string.Format("Finalize {0} TIFF Format", output),
				defaultValue: false);
			_rememberedRedactedOutputDefinition = new OCL_Persist.StickyString(
				"Last Redacted Output Definition",
				defaultValue: null);
			// The default is the first report type's code, which requires ReportType.GetAll to
			// return at least one type.
			_rememberedReportTypeCode = new OCL_Persist.StickyString(
				"Last Report Type Code",
				defaultValue: global::RapidRedact.Reporting.ReportType.GetAll().First().Code);
			// This default is based on the job type and is used only when no destination has been
			// remembered yet. A job of neither subtype defaults to the file system.
			string destinationDisplayName = GetDisplayName(DestinationMedia.File);
			if(job is EcmReviewJob) {
				destinationDisplayName = GetDisplayName(DestinationMedia.Ecm);
			}
			if(job is ContentManagerReviewJob) {
				destinationDisplayName = GetDisplayName(DestinationMedia.ContentManager);
			}
			_rememberedDestination = new OCL_Persist.StickyString(
				string.Format("Finalize {0} Destination", output),
				defaultValue: destinationDisplayName);

			// init simple defaults
			Searchable = _rememberedSearchable.Value;

			// init the searchable tooltip
			_searchableCheckBoxToolTip = new ToolTip {
				OwnerDraw = true,
				BackColor = Theme.Current.FieldBGC,
				ForeColor = Theme.Current.MainTC
			};

			// OwnerDraw is true, so the tooltip paints nothing unless this Draw handler is
			// attached.
			_searchableCheckBoxToolTip.Draw += Tooltip_Draw;

			// init the menus
			InitThreeDotMenus();
		}

		// events
		public event EventHandler AddDestinationButton_Click;
		public event EventHandler RedactedOutputDefinitionsButton_Click;
		/// <summary>
		/// Raised by the redacted, audit and working refreshes after they recompute Height, so the
		/// container can re-lay out its children.
		/// </summary>
		public event EventHandler HeightRefresh;

		/// <summary>
		/// Populate redacted output settings combo box with current settings
		/// </summary>
		public void RefreshRedactedOutputDefinitions() {
			// The current definition is kept if it is still in the list. If none is chosen yet,
			// the one whose name matches the remembered name is taken. Otherwise the first
			// definition is used.
			try {
				Log.Verbose("RefreshRedactedOutputDefinitions called");

				// Items are cleared and re-added so the combo reflects the current list of
				// definitions.
				_redactedOutputSettingsCombo.Items.Clear();

				var found = false;

				foreach(var roDef in RedactedOutputDefinitions.Current) {
					_redactedOutputSettingsCombo.Items.Add(roDef);
					// A name match is tried only while nothing is chosen. Once a definition is
					// set, the branch below only checks that it is still in the list.
					if(RedactedOutputDefinition == null && roDef.Name == _rememberedRedactedOutputDefinition.Value) {
						RedactedOutputDefinition = roDef;
						found = true;
					} else if(RedactedOutputDefinition != null) {
						if(roDef == RedactedOutputDefinition) {
							found = true;
						}
					}
				}

				// This fallback requires RedactedOutputDefinitions.Current to have at least one
				// entry; an empty list throws here, and the catch below logs it.
				if(!found) {
					RedactedOutputDefinition = RedactedOutputDefinitions.Current.First();
				}

				// Once its handler is attached, setting SelectedItem triggers
				// RedactedOutputSettingsCombo_SelectedIndexChanged. That handler stores the name
				// and sets the label. During InitRedactedOutputSettings the handler is not
				// attached yet, which matters because the label does not exist then.
				_redactedOutputSettingsCombo.SelectedItem = RedactedOutputDefinition;
			} catch(Exception exc) {
				Log.Error(exc, "Error during RefreshRedactedOutputDefinitions");
			}
		}

		/// <summary>
		/// The order matters: RefreshOutputItem reads _format, and the layout methods call
		/// GetDefaultPath, which casts the OutputItem built here.
		/// </summary>
		private void Init() {
			_format = GetDefaultFormat();
			RefreshOutputItem();

			switch(_output) {
				case FinalizeOutputEnum.Redacted:
					InitRedactedFile();
					break;
				case FinalizeOutputEnum.Audit:
					InitAuditCopy();
					break;
				case FinalizeOutputEnum.Working:
					InitWorkingCopy();
					break;
				case FinalizeOutputEnum.Report:
					InitReport();
					break;
			}

			// The Init* methods place controls at their initial positions; this call applies the
			// width-based sizing and the visibility for the selected media.
			RefreshControls();
		}

		private void InitRedactedFile() {
			var parentPanel = FinalizeHelper.InitComponentPanel(this);

			var destinationsYEnd = InitDestinationMediaControls(parentPanel, _horizontalMargin, _firstControlY);
			destinationsYEnd = InitDestinationControlsFileSystem(parentPanel, _horizontalMargin, destinationsYEnd);

			// figure out the right side x
			var redactedOutputSettingsX = _destinationTextBox.Location.X + _destinationTextBox.Width + (_horizontalMargin * 2);
			// Zero when there are no output settings, so the Math.Max below uses the left column
			// alone.
			var redactedOutputSettingsYEnd = 0;
			// The settings column starts right of the text box. For example, a text box at x 15
			// and 370 wide puts the column at x 15 + 370 + 30 = 415.
			if(_pdfWorkingFile) {
				redactedOutputSettingsYEnd = InitRedactedOutputSettings(parentPanel, redactedOutputSettingsX, _firstControlY);
			}

			var searchableCheckYEnd = InitSearchableControl(parentPanel, _horizontalMargin, destinationsYEnd);

			// The panel is as tall as the taller of its two columns, plus 5.
			Height = Math.Max(searchableCheckYEnd, redactedOutputSettingsYEnd) + 5;
		}

		private void InitAuditCopy() {
			var parentPanel = FinalizeHelper.InitComponentPanel(this);

			var yEnd = InitDestinationMediaControls(parentPanel, _horizontalMargin, _firstControlY);
			yEnd = InitDestinationControlsFileSystem(parentPanel, _horizontalMargin, yEnd);

			Height = yEnd + 5;
		}

		private void InitWorkingCopy() {
			var parentPanel = FinalizeHelper.InitComponentPanel(this);
			// Passing false leaves Trim out of the combo for working files; InitReport does the
			// same.
			var yEnd = InitDestinationMediaControls(parentPanel, _horizontalMargin, _firstControlY, false);
			yEnd = InitDestinationControlsFileSystem(parentPanel, _horizontalMargin, yEnd);

			Height = yEnd + 5;
		}

		private void InitReport() {
			var parentPanel = FinalizeHelper.InitComponentPanel(this);

			// Reports use two columns: the report-type and destination combos stack on the left,
			// and the save-path box sits at the top of the right column.
			var reportsY = InitReportType(parentPanel, _horizontalMargin, _firstControlY);
			var leftEnd = InitDestinationMediaControls(parentPanel, _horizontalMargin, reportsY, false);

			var rightX = _reportCombo.Location.X + _reportCombo.Width + (_horizontalMargin * 2);
			var rightEnd = InitDestinationControlsFileSystem(parentPanel, rightX, _firstControlY);
			var finalY = Math.Max(leftEnd, rightEnd);

			Height = finalY + 5;
		}

		/// <summary>
		/// The searchable control is available for redacted files.
		/// </summary>
		private int InitSearchableControl(Control parent, int x, int y)
		{
			// The checkbox starts from Searchable, which was loaded from the persisted value in
			// the constructor.
			_searchableCheckBox = new OdlCheckBox {
				Text = "Make redacted document searchable",
				Size = new Size(235, 17),
				Location = new Point(x, y),
				Anchor = AnchorStyles.Top | AnchorStyles.Left,
				Checked = Searchable
			};

			var tooltipMessage = "Click the more info button to learn more about this option.";
			_searchableCheckBoxToolTip.SetToolTip(_searchableCheckBox, tooltipMessage);

			// Each toggle updates Searchable and persists it.
			_searchableCheckBox.CheckedChanged += SearchableCheckBox_CheckedChanged;

			parent.Controls.Add(_searchableCheckBox);

			return y + _searchableCheckBox.Height + _groupPadding;
		}

		/// <summary>
		/// When no media besides the file system is available, no combo is created,
		/// _destinationComboBox stays null, and y comes back unchanged, so the next control takes
		/// its place.
		/// </summary>
		private int InitDestinationMediaControls(Control parent, int x, int y, bool trimValid = true) {

			var anyAvailable = (_trimAvailable && trimValid) || _ecmAvailable || _contentManagerAvailable;
			if(!anyAvailable) {
				return y;
			}

			_destinationComboBox = new OdlComboBox {
				Label = "Destination",
				Location = new Point(x, y),
				Anchor = AnchorStyles.Top | AnchorStyles.Left
			};

			// File is always first, so when the remembered media is not offered,
			// GetDefaultDestination falls back to File.
			var destinations = new List<DestinationMedia> { DestinationMedia.File };
			if(_trimAvailable && trimValid) {
				destinations.Add(DestinationMedia.Trim);
			}
			if(_ecmAvailable) {
				destinations.Add(DestinationMedia.Ecm);
			}
			if(_contentManagerAvailable) {
				destinations.Add(DestinationMedia.ContentManager);
			}

			foreach(var dest in destinations) {
				var destIdent = GetDisplayName(dest);
				_destinationComboBox.Items.Add(destIdent);
			}

			// After the remembered media is picked, the output item is rebuilt so its media
			// matches before GetDefaultPath uses it.
			_destinationMedia = GetDefaultDestination(destinations);
			_destinationComboBox.SelectedItem = GetDisplayName(_destinationMedia);

			// reset the output item
			RefreshOutputItem();

			// The handler is attached after the initial selection, so setting SelectedItem above
			// does not run the change handler or persist anything.
			_destinationComboBox.SelectedIndexChanged += DestinationCombo_SelectedIndexChanged;

			parent.Controls.Add(_destinationComboBox);
			return y + _destinationComboBox.Height + _groupPadding;
		}

		/// <summary>
		/// Initializes the controlst that allow the user to set the output destination to a simple file path using
		/// the file system, and not a media like Content Manager.
		/// </summary>
		private int InitDestinationControlsFileSystem(Control parent, int x, int y) {
			// Redacted and audit outputs get a three-dot button that opens the format and
			// auto-open menu. Working files get one that opens the save-with-original menu.
			// Reports get only the browse button.
			_destinationTextBox = new OdlTextBox {
				Label = "Save to", Location = new Point(x, y), Anchor = AnchorStyles.Top | AnchorStyles.Left
			};

			switch(_output) {
				case FinalizeOutputEnum.Redacted:
				case FinalizeOutputEnum.Audit:
					_redactedAndAuditThreeDotMenuButton = new OdlButtonDefinition {
						Button_Click = RedactedAndAuditThreeDotMenuButton_Click
					};

					_destinationTextBox.AddButton(_redactedAndAuditThreeDotMenuButton, true);

					break;

				case FinalizeOutputEnum.Working:
					var workingFileThreeDotMenuButton = new OdlButtonDefinition {
						Button_Click = WorkingFileThreeDotMenuButton_Click
					};

					_destinationTextBox.AddButton(workingFileThreeDotMenuButton, true);

					break;
			}

			// The folder icon is chosen by theme. The same image is used for the normal and hot
			// states.
			var icon = Settings.LightTheme ? SharedResources.folder_16_2 : SharedResources.folder_16;
			var browseButton = new OdlButtonDefinition {
				Icon = icon, HotIcon = icon, Button_Click = BrowseButton_Click
			};
			_destinationTextBox.AddButton(browseButton, true);

			// GetDefaultPath casts OutputItem to the class for _output, so OutputItem must already
			// have been built for this output kind.
			_path = GetDefaultPath();

			// Builds the item with the default path and writes the path into the text box. The
			// text-change handler is not attached yet at this point.
			RefreshOutputItem(updateText: true);
			ValidateDestinationPath();

			// The handler is attached only after the first text is set, so _updatingPath, which
			// may have been set above, is never consumed. That is why it is reset on the next
			// line.
			_destinationTextBox.TextChanged += DestinationTextBox_TextChanged;
			_updatingPath = false;

			parent.Controls.Add(_destinationTextBox);
			return y + _destinationTextBox.Height + _groupPadding;
		}

		private int InitRedactedOutputSettings(Panel parent, int x, int y) {
			// Called only when _pdfWorkingFile is true. The combo sits above a label that shows
			// the chosen definition's description.
			_redactedOutputSettingsCombo = new OdlComboBox {
				Label = "Output as",
				Location = new Point(x, y),
				Anchor = AnchorStyles.Top | AnchorStyles.Left
			};

			// This runs before the change handler is attached and before the label exists, so the
			// selection made here cannot reach the label.
			RefreshRedactedOutputDefinitions();

			_redactedOutputSettingsCombo.SelectedIndexChanged += RedactedOutputSettingsCombo_SelectedIndexChanged;
			_redactedOutputSettingsCombo.AddButton(new OdlButtonDefinition { Button_Click = RedactedOutputSettingsCombo_Button_Click }, true);

			parent.Controls.Add(_redactedOutputSettingsCombo);

			y = y + _redactedOutputSettingsCombo.Height + _groupPadding;

			// RefreshRedactedOutputDefinitions has already set RedactedOutputDefinition, so
			// Description can be read here.
			_redactedOutputSettingsLabel = new OdlLabel {
				Text = RedactedOutputDefinition.Description,
				Location = new Point(x, y),
				Anchor = AnchorStyles.Top | AnchorStyles.Left
			};

			parent.Controls.Add(_redactedOutputSettingsLabel);

			return y + _redactedOutputSettingsLabel.Height + _groupPadding;
		}

		/// <summary>
		/// Initialize combo for selecting the report type.
		/// </summary>
		private int InitReportType(Panel parent, int x, int y) {
			// The combo lists every type from ReportType.GetAll. The default comes from the
			// default-folders setting or the remembered code.
			_reportCombo = new OdlComboBox {
				Label = "Create", Location = new Point(x, y), Anchor = AnchorStyles.Top | AnchorStyles.Left
			};

			var reportTypes = ReportType.GetAll();
			_reportCombo.Items.AddRange(reportTypes);

			_reportType = GetDefaultReportType(reportTypes);

			_reportCombo.SelectedItem = _reportType;
			// The output item is rebuilt so it carries the selected report type.
			RefreshOutputItem();

			_reportCombo.SelectedIndexChanged += ReportCombo_SelectedIndexChanged;

			parent.Controls.Add(_reportCombo);
			return y + _reportCombo.Height + _groupPadding;
		}

		/// <summary>
		/// Builds two menus: one for redacted and audit outputs, with PDF/TIFF and Open
		/// Automatically, and one for working files, with Save with original document.
		/// </summary>
		private void InitThreeDotMenus() {

			#region redacted and audit menu

			_redactedAndAuditThreeDotMenu = new ContextMenuStrip();

			_pdfMenuItem = _redactedAndAuditThreeDotMenu.Items.Add("PDF") as ToolStripMenuItem;
			_pdfMenuItem.Click += PdfMenuItem_Click;

			_tiffMenuItem = _redactedAndAuditThreeDotMenu.Items.Add("TIFF") as ToolStripMenuItem;
			_tiffMenuItem.Click += TiffMenuItem_Click;

			// The PDF and TIFF checks start from the same default that Init later assigns to
			// _format, so exactly one of them is checked.
			var docFormat = GetDefaultFormat();
			_tiffMenuItem.Checked = docFormat == DocumentFormats.TIFF;
			_pdfMenuItem.Checked = !_tiffMenuItem.Checked;

			_redactedAndAuditThreeDotMenu.Items.Add(new ToolStripSeparator());

			// Its checked state is set later by RefreshOutputItem, from the output item's default.
			_autoOpenMenuItem = _redactedAndAuditThreeDotMenu.Items.Add("Open Automatically") as ToolStripMenuItem;
			_autoOpenMenuItem.Click += AutoOpenMenuItem_Click;

			ThemeHelper.InitializeMenu(_redactedAndAuditThreeDotMenu);

			#endregion

			#region working file

			_workingFileThreeDotMenu = new ContextMenuStrip();
			var saveWithOriginalMenuItem = _workingFileThreeDotMenu.Items.Add("Save with original document") as ToolStripMenuItem;
			saveWithOriginalMenuItem.Click += SaveWithOriginalMenuItem_Click;

			ThemeHelper.InitializeMenu(_workingFileThreeDotMenu);

			#endregion
		}

		/// <summary>
		/// Builds an icon button whose image list holds the normal icon at index 0 and the hot icon
		/// at index 1. When no hot icon is given, the hot icon is the normal one.
		/// </summary>
		private OdlButton MakeButton(int w, int h, int iconW, int iconH, Image icon, Image hotIcon = null) {
			hotIcon = hotIcon ?? icon;

			var il = new ImageList {
				ColorDepth = ColorDepth.Depth32Bit,
				ImageSize = new Size(iconW, iconH)
			};
			il.Images.Add(icon, Color.Transparent);
			il.Images.Add(hotIcon);

			return new OdlButton {
				ImageList = il,
				ImageIndex = 0,
				Size = new Size(w, h)
			};
		}

		#region refresh

		/// <summary>
		/// Report layout keeps its own Height and does not raise HeightRefresh. It only resizes the
		/// two columns and shows or hides the path box.
		/// </summary>
		private void RefreshReportControls() {
			if(_reportCombo == null) { return; }
			// Each column is half the width minus two margins. For example, a width of 800 gives
			// 400 - 30 = 370, and the right column starts at 15 + 370 + 30 = 415.
			_reportCombo.Width = this.Width / 2 - _horizontalMargin * 2;

			if(_destinationTextBox == null) { return; }
			var x = _reportCombo.Location.X + _reportCombo.Width + _horizontalMargin * 2;
			_destinationTextBox.Location = new Point(x, _destinationTextBox.Location.Y);
			_destinationTextBox.Width = this.Width / 2 - _horizontalMargin * 2;

			if(_destinationComboBox == null) { return; }
			_destinationComboBox.Width = _destinationTextBox.Width;
			_destinationComboBox.Refresh();

			// Ecm and ContentManager save back to Job.Origin, so no path box is shown for them.
			if(_destinationMedia == DestinationMedia.Ecm || _destinationMedia == DestinationMedia.ContentManager) {
				_destinationTextBox.Visible = false;
			} else {
				_destinationTextBox.Visible = true;
			}
		}

		/// <summary>
		/// The destination combo stays on top. The path box moves below it only when it is visible,
		/// and Height follows the lower of the two.
		/// </summary>
		private void RefreshWorkingControls() {
			if(_destinationTextBox == null) { return; }
			_destinationTextBox.Width = this.Width / 2 - _horizontalMargin * 2;

			if(_destinationComboBox == null) { return; }
			_destinationComboBox.Width = _destinationTextBox.Width;
			_destinationComboBox.Refresh();

			var y = _destinationComboBox.Location.Y + _destinationComboBox.Height + _groupPadding;
			if(_destinationMedia == DestinationMedia.Ecm || _destinationMedia == DestinationMedia.ContentManager) {
				_destinationTextBox.Visible = false;
			} else {
				_destinationTextBox.Visible = true;
				_destinationTextBox.Location = new Point(_destinationTextBox.Location.X, y);
				y = _destinationTextBox.Location.Y + _destinationTextBox.Height + _groupPadding;
			}

			Height = y + 5;
			HeightRefresh?.Invoke(this, EventArgs.Empty);
		}

		/// <summary>
		/// When the media is not the file system, the path box is hidden, the searchable checkbox
		/// takes its place, and the three-dot button moves onto the destination combo so the format
		/// menu stays reachable.
		/// </summary>
		private void RefreshRedactedControls() {
			if(_destinationTextBox == null) { return; }
			_destinationTextBox.Width = this.Width / 2 - _horizontalMargin * 2;

			if(_destinationComboBox != null) {
				_destinationComboBox.Width = _destinationTextBox.Width;
				_destinationComboBox.Refresh();
			}

			if(_searchableCheckBox == null) { return; }

			if(	_destinationMedia == DestinationMedia.Trim ||
				_destinationMedia == DestinationMedia.Ecm ||
				_destinationMedia == DestinationMedia.ContentManager) {

				_destinationTextBox.Visible = false;
				// The checkbox takes the hidden box's exact position, which collapses the empty
				// row.
				_searchableCheckBox.Location = _destinationTextBox.Location;
				_destinationComboBox?.AddButton(_redactedAndAuditThreeDotMenuButton, true);
			} else {
				_destinationTextBox.Visible = true;
				var y = _destinationTextBox.Location.Y;

				// With no destination combo, the path box keeps its position; otherwise it sits
				// one group below the combo.
				if(_destinationComboBox != null) {
					y = _destinationComboBox.Location.Y + _destinationComboBox.Height + _groupPadding;
					_destinationTextBox.Location = new Point(_destinationTextBox.Location.X, y);
				}

				y = y + _destinationTextBox.Height + _groupPadding;
				_searchableCheckBox.Location = new Point(_searchableCheckBox.Location.X, y);
				_destinationComboBox?.RemoveButton(_redactedAndAuditThreeDotMenuButton, true);
			}

			// The settings column's x depends on the path box width set above, so it is realigned
			// after that width changes.
			if(_pdfWorkingFile) { RefreshRedactedOutputSettingsControls(); }

			// Height covers whichever column ends lower: the checkbox on the left, or the
			// output-settings label on the right.
			var minY = _searchableCheckBox.Location.Y + _searchableCheckBox.Height + _groupPadding;
			if(_redactedOutputSettingsLabel != null) {
				var sY = _redactedOutputSettingsLabel.Location.Y + _redactedOutputSettingsLabel.Height + _groupPadding;
				Height = Math.Max(minY, sY) + 5;
			} else {
				Height = minY + 5;
			}
			HeightRefresh?.Invoke(this, EventArgs.Empty);
		}

		/// <summary>
		/// Same as the redacted layout but without the searchable checkbox. Height follows the
		/// combo when the box is hidden, and the box otherwise.
		/// </summary>
		private void RefreshAuditControls() {
			if(_destinationTextBox == null) { return; }
			_destinationTextBox.Width = this.Width / 2 - _horizontalMargin * 2;

			if(_destinationComboBox == null) { return; }
			_destinationComboBox.Width = _destinationTextBox.Width;
			_destinationComboBox.Refresh();

			var y = _destinationComboBox.Location.Y + _destinationComboBox.Height + _groupPadding;
			if(_destinationMedia == DestinationMedia.Trim ||
				_destinationMedia == DestinationMedia.Ecm ||
				_destinationMedia == DestinationMedia.ContentManager) {
				_destinationTextBox.Visible = false;
				_destinationComboBox.AddButton(_redactedAndAuditThreeDotMenuButton, true);
			} else {
				_destinationTextBox.Visible = true;
				_destinationComboBox.RemoveButton(_redactedAndAuditThreeDotMenuButton, true);
				_destinationTextBox.Location = new Point(_destinationTextBox.Location.X, y);
				y = _destinationTextBox.Location.Y + _destinationTextBox.Height + _groupPadding;
			}

			Height = y + 5;

			HeightRefresh?.Invoke(this, EventArgs.Empty);
		}

		/// <summary>
		/// Dispatches to the layout method for _output. Only the redacted, audit and working
		/// methods change Height.
		/// </summary>
		private void RefreshControls() {
			switch(_output) {
				case FinalizeOutputEnum.Redacted:
					RefreshRedactedControls();
					break;
				case FinalizeOutputEnum.Audit:
					RefreshAuditControls();
					break;
				case FinalizeOutputEnum.Working:
					RefreshWorkingControls();
					break;
				case FinalizeOutputEnum.Report:
					RefreshReportControls();
					break;
				default:
					Log.Error($"Unsupported output type '{_output}'");
					break;
			}
		}

		/// <summary>
		/// Keeps the settings column one double margin right of the path box, with the same
		/// half-width sizing.
		/// </summary>
		private void RefreshRedactedOutputSettingsControls() {
			if(_redactedOutputSettingsCombo == null) { return; }
			if(_destinationTextBox == null) { return; }
			var x = _destinationTextBox.Location.X + _destinationTextBox.Width + _horizontalMargin * 2;
			_redactedOutputSettingsCombo.Location = new Point(x, _redactedOutputSettingsCombo.Location.Y);
			_redactedOutputSettingsCombo.Width = this.Width / 2 - _horizontalMargin * 2;

			_redactedOutputSettingsLabel.Location = new Point(x, _redactedOutputSettingsLabel.Location.Y);
			_redactedOutputSettingsLabel.Width = this.Width / 2 - _horizontalMargin * 2;
		}

		#endregion

		#region get default
		/// <summary>
		/// With default folders active, a configured code that matches no type is logged and the
		/// first type is used. Otherwise the remembered code is tried, then the first type. Either
		/// way at least one type is required.
		/// </summary>
		private ReportType GetDefaultReportType(ReportType[] reportTypes) {
			if(Settings.DefaultFoldersEnabled && _useDefaultFolders && Settings.DefaultFoldersMakeReport) {
				var defaultCode = Settings.DefaultFoldersReportTypeCode;
				foreach(var rt in reportTypes) {
					if(rt.Code == defaultCode) {
						return rt;
					}
				}

				Log.Error($"Unrecognized default folders report type code: {defaultCode}");
				return reportTypes.First();
			}

			var rememberedCode = _rememberedReportTypeCode.Value;
			foreach(var reportType in reportTypes) {
				if(reportType.Code == rememberedCode) {
					return reportType;
				}
			}

			return reportTypes.First();
		}

		/// <summary>
		/// Outside default folders, the format comes only from the remembered TIFF flag, so working
		/// files and reports also get PDF or TIFF here. Their OutputItem ignores _format.
		/// </summary>
		private DocumentFormats GetDefaultFormat() {
			if(!Settings.DefaultFoldersEnabled || !_useDefaultFolders) {
				if(!_rememberedTiffFormat.Value) {
					return DocumentFormats.PDF;
				} else {
					return DocumentFormats.TIFF;
				}
				
			}

			// Under default folders, the redacted and audit formats come from separate settings.
			switch(_output) {
				case FinalizeOutputEnum.Redacted:
					return Settings.DefaultFoldersRedactedFileFormat;
				case FinalizeOutputEnum.Audit:
					return Settings.DefaultFoldersAuditFileFormat;
				case FinalizeOutputEnum.Working:
				case FinalizeOutputEnum.Report:
					// no format options for either of these.
					return DocumentFormats.None;
				default:
					Log.Error($"Unexpected for GetDefaultFormat to be called for output '{_output}'");
					return DocumentFormats.PDF;
			}
		}

		private string GetDefaultPath() {
			// With no job, or a job without DestinationBase, the literal name "filename" is used.
			var fileName = Job?.DestinationBase;
			if(fileName == null) {
				fileName = "filename";
			}

			switch(_output) {
				case FinalizeOutputEnum.Redacted:
					// Each branch asks the output item for its default-folder path when the
					// matching default-folder setting applies, and otherwise for its normal
					// default file path. The redacted case tests the general default-folders flag,
					// while the others test their own make-copy flags.
					if(Settings.DefaultFoldersEnabled && _useDefaultFolders) {
						(OutputItem as RedactedFile).ToDefaultFolder(fileName);
						return OutputItem.Path;
					}

					return (OutputItem as RedactedFile).GetDefaultFilePath(fileName, null);

				case FinalizeOutputEnum.Audit:
					if(Settings.DefaultFoldersMakeAuditCopy && _useDefaultFolders) {
						(OutputItem as AuditCopy).ToDefaultFolder(fileName);
						return OutputItem.Path;
					}

					return (OutputItem as AuditCopy).GetDefaultFilePath(fileName, null);

				case FinalizeOutputEnum.Working:
					if(Settings.DefaultFoldersMakeWorkingCopy && _useDefaultFolders) {
						(OutputItem as WorkingFile).ToDefaultFolder(fileName);
						return OutputItem.Path;
					}

					// Working files default to the source document's folder unless the source is
					// missing or in the temp folder, in which case GetSourceFolder passes null.
					var sourceFolder = GetSourceFolder(Job?.SourcePath);
					return (OutputItem as WorkingFile).GetDefaultFilePath(fileName, sourceFolder);

				case FinalizeOutputEnum.Report:
					if(Settings.DefaultFoldersMakeReport && _useDefaultFolders) {
						(OutputItem as ReportOutputItem).ToDefaultFolder(fileName);
						return OutputItem.Path;
					}

					return (OutputItem as ReportOutputItem).GetDefaultFilePath(fileName, null);

				default:
					return null;
			}
		}

		/// <summary>
		/// The remembered display name is mapped back to a media and used only if it is offered.
		/// Otherwise the first entry, File, is used.
		/// </summary>
		private DestinationMedia GetDefaultDestination(ICollection<DestinationMedia> destinations) {
			var defaultMedia = GetDestinationMedia(_rememberedDestination.Value);
			if(destinations.Contains(defaultMedia)) {
				// return the remembered last destination if available
				return defaultMedia;
			}

			return destinations.First();
		}
		#endregion

		#region destination media

		/// <summary>
		/// Throws NotImplementedException for any media without a display name.
		/// </summary>
		private string GetDisplayName(DestinationMedia destinationMedia) {
			switch(destinationMedia) {
				case DestinationMedia.File:
					return _fileDisplayName;
				case DestinationMedia.Trim:
					return _trimDisplayName;
				case DestinationMedia.Ecm:
					return _ecmDisplayName;
				case DestinationMedia.ContentManager:
					return _cmDisplayName;
				default:
					throw new NotImplementedException($"Unsupported destination '{destinationMedia}'");
			}
		}

		/// <summary>
		/// Maps a remembered or selected display name back to a destination. An unmatched name is
		/// logged and treated as the job's own destination (ECM, Content Manager or the file system).
		/// </summary>
		private DestinationMedia GetDestinationMedia(string displayName) {
			switch(displayName) {
				case _fileDisplayName:
					return DestinationMedia.File;
				case _trimDisplayName:
					return DestinationMedia.Trim;
				case _ecmDisplayName:
					return DestinationMedia.Ecm;
				case _cmDisplayName:
					return DestinationMedia.ContentManager;
			}

			var dest = DestinationMedia.File;
			if(Job is EcmReviewJob) {
				dest = DestinationMedia.Ecm;
			}
			if(Job is ContentManagerReviewJob) {
				dest = DestinationMedia.ContentManager;
			}
			var defaultDisplayName = GetDisplayName(dest);
			Log.Warning($"Defaulting to '{defaultDisplayName}' because '{displayName}' is an unsupported destination");
			return dest;
		}

		#endregion

		/// <summary>
		/// Replaces OutputItem with a fresh object for _output, carrying the current media, format,
		/// report type and auto-open check. It then sets the item's path and optionally pushes the
		/// path into the text box.
		/// </summary>
		private void RefreshOutputItem(bool updateText = false) {
			switch(_output) {

				case FinalizeOutputEnum.Redacted:
					var redactedFile = new RedactedFile(
						new DestinationType(_destinationMedia, _format));

					// The menu check follows each new item's default unless _autoOpenDefaultSet is
					// true. Either way, the item's OpenFile copies the check.
					if(!_autoOpenDefaultSet) {
						_autoOpenMenuItem.Checked = redactedFile.GetDefaultOpenFile();
					}
					redactedFile.OpenFile = _autoOpenMenuItem.Checked;

					OutputItem = redactedFile;
					break;
				case FinalizeOutputEnum.Audit:
					var auditFile = new AuditCopy(
						new DestinationType(_destinationMedia, _format));

					if(!_autoOpenDefaultSet) {
						_autoOpenMenuItem.Checked = auditFile.GetDefaultOpenFile();
					}
					auditFile.OpenFile = _autoOpenMenuItem.Checked;

					OutputItem = auditFile;
					break;
				case FinalizeOutputEnum.Working:
					OutputItem = new WorkingFile(_destinationMedia);
					break;
				case FinalizeOutputEnum.Report:
					OutputItem = new ReportOutputItem(_reportType, _destinationMedia);
					break;
				default:
					Log.Error($"Unsupported FinalizeOutputEnum value {_output}");
					return;
			}

			switch(_destinationMedia) {
				case DestinationMedia.File:
				case DestinationMedia.Trim:
					// Before the path box is first filled, _path is null, so the item is left
					// without a path and the text box is not touched.
					if(_path == null) { return; }

					var dir = Path.GetDirectoryName(_path);
					var filename = Path.GetFileNameWithoutExtension(_path);
					// The extension is lowercased so that ".PDF" and ".TIF" match too.
					var ext = Path.GetExtension(_path).ToLower();

					// For example, "C:\out\doc.pdf" with TIFF becomes "C:\out\doc" with
					// DefaultTiffFileExtension appended, and "C:\out\doc.tiff" with PDF becomes
					// "C:\out\doc.pdf". Other extensions are left alone.
					if(_format == DocumentFormats.TIFF && ext == ".pdf") {
						// pdf path with tiff type
						_path = Path.Combine(dir, $"{filename}{Settings.DefaultTiffFileExtension}");
					} else if(_format == DocumentFormats.PDF) {
						if(ext == ".tif" || ext == ".tiff") {
							// tiff path with pdf type
							_path = Path.Combine(dir, $"{filename}.pdf");
						}
					}

					OutputItem.Path = _path;
					// The flag is set only when the text actually differs, because only then does
					// TextChanged fire and clear it.
					if(updateText && _destinationTextBox.Text != _path) {
						_updatingPath = true;
						_destinationTextBox.Text = _path;
					}
					break;

				// These media save back to the job's origin instead of a local path, so _path is
				// left unchanged.
				case DestinationMedia.Ecm:
				case DestinationMedia.ContentManager:
					OutputItem.Path = Job.Origin;
					break;

				default:
					Log.Warning($"Unsupported destination media {_destinationMedia}");
					break;
			}
		}

		/// <summary>
		/// Used by the text-change handler. The text is taken as typed, but RefreshOutputItem may
		/// still change its extension in _path.
		/// </summary>
		private void RefreshOutputItemPath(String path) {
			_path = path;
			RefreshOutputItem();
		}

		#region save file dialog

		private string GetWorkingFilePath(string defaultPath, string text) {
			return GetFilePath(defaultPath, text, "Save Working File", "Working files|*.rxf|All files|*.*", 1, "rxf");
		}

		private string GetRedactedFilePath(string defaultPath, string text, DocumentFormats format) {
			var filter = GetFilter(format);
			var defaultExt = GetDefaultExt(format);
			return GetFilePath(defaultPath, text, "Save Redacted Document", filter, 1, defaultExt);
		}

		private string GetAuditFilePath(string defaultPath, string text, DocumentFormats format) {
			var filter = GetFilter(format);
			var defaultExt = GetDefaultExt(format);
			return GetFilePath(defaultPath, text, "Save Audit Copy", filter, 1, defaultExt);
		}

		/// <summary>
		/// The filter lists one "CODE files|*ext" pair per format. FilterIndex is 1-based, so if
		/// the default is the second of three formats, the dialog opens on index 2. If the default
		/// is not in the list, it opens on 1.
		/// </summary>
		private string GetReportFilePath(string defaultPath, string text, ReportType reportType, ReportFormat defaultFormat) {
			var defaultIndex = 1;
			var index = 1;

			var sb = new StringBuilder();
			foreach(var format in reportType.Formats) {
				if(sb.Length > 0) {
					sb.Append("|");
				}
				sb.AppendFormat("{0} files|*{1}", format.Code.ToUpper(), format.FileExtension);

				if(format == defaultFormat) {
					defaultIndex = index;
				}
				index++;
			}

			var defaultExt = defaultFormat.FileExtension;

			return GetFilePath(defaultPath, text, "Save Report", sb.ToString(), defaultIndex, defaultExt);
		}

		/// <summary>
		/// Opens a save dialog at the current path. Returns the chosen path, or null on cancel.
		/// </summary>
		private string GetFilePath(string defaultPath, string text, string title, string filter, int index, string defaultExt) {
			var dlg = new SaveFileDialog();
			try {
				// Path.GetFileName and GetDirectoryName throw ArgumentException on an invalid
				// path. In that case the raw text is used for both.
				dlg.FileName = Path.GetFileName(defaultPath);
				dlg.InitialDirectory = Path.GetDirectoryName(defaultPath);
			} catch(ArgumentException) {
				// There was a leftover bad path from changing the radio buttons.
				dlg.FileName = text;
				dlg.InitialDirectory = text;
			}
			dlg.Title = title;
			dlg.Filter = filter;
			dlg.FilterIndex = index;
			dlg.DefaultExt = defaultExt;
			dlg.RestoreDirectory = true;
			// The dialog does not ask about overwriting. An existing file is flagged instead by
			// ValidateDestinationPath, with a warning in the text box.
			dlg.OverwritePrompt = false;

			if(dlg.ShowDialog(this) == DialogResult.OK) {
				return dlg.FileName;
			}

			return null;
		}

		/// <summary>
		/// Only PDF and TIFF have filters. Any other format, such as None, throws
		/// ArgumentException, so only redacted and audit outputs call this.
		/// </summary>
		private static string GetFilter(DocumentFormats format) {
			switch(format) {
				case DocumentFormats.PDF:
					return "PDF files|*.pdf|All files|*.*";
				case DocumentFormats.TIFF:
					return "TIFF files|*.tif;*.tiff|All files|*.*";
				default:
					throw new ArgumentException($"Failed to get filter, unknown document format: \"{format}\"");
			}
		}

		/// <summary>
		/// The TIFF extension comes from settings, so it matches what RefreshOutputItem appends.
		/// </summary>
		private static string GetDefaultExt(DocumentFormats format) {
			switch(format) {
				case DocumentFormats.PDF:
					return "pdf";
				case DocumentFormats.TIFF:
					return Settings.DefaultTiffFileExtension;
				default:
					throw new ArgumentException($"Failed to get default file name extension, unknown document format: \"{format}\"");
			}
		}

		/// <summary>
		/// Returns null for a missing source or one under the system temp folder, so callers fall
		/// back to another folder.
		/// </summary>
		private static string GetSourceFolder(string sourcePath) {
			if(sourcePath == null || IsInTemp(sourcePath)) {
				return null;
			}

			return Path.GetDirectoryName(sourcePath);
		}

		private static bool IsInTemp(string filePath) {
			return filePath.StartsWith(Path.GetTempPath());
		}

		#endregion

		/// <summary>
		/// Only file-system destinations are checked; every other media passes. An existing file
		/// must be openable, and a new path must be creatable.
		/// </summary>
		private bool ValidateDestinationPath() {
			if(_destinationMedia != DestinationMedia.File) {
				return true;
			}

			// The text is made absolute, so a relative entry is resolved against the process's
			// current directory.
			var path = Path.GetFullPath(_destinationTextBox.Text);

			if(File.Exists(path)) {
				return ValidateOverwritable(path);
			}

			return ValidateWritable(path);
		}

		private bool ValidateOverwritable(string filePath) {
			var genericInUseWarning = "There is already a file at this location. If you do not change this path, you will overwrite an existing file.";

			try {
				// Opening the file for read/write succeeds only if it is accessible. Success still
				// shows a warning, because saving would overwrite the file.
				using(File.Open(filePath, System.IO.FileMode.Open, System.IO.FileAccess.ReadWrite)) {
					_destinationTextBox.SetWarning(genericInUseWarning);
					return true;
				}
			} catch(Exception e) {
				// A working file that is in use fails to open. When the exception message starts
				// with the in-use text and the path matches CurrentWorkingFileSavePath ignoring
				// case, only a warning is shown instead of an error.
				if(_output == FinalizeOutputEnum.Working && !string.IsNullOrEmpty(CurrentWorkingFileSavePath)) {
					// An existing working file should appear in the destination text box even though
					// it is open and therefore inaccessible. However, alter the text when it's the same file.
					const string InUseMessage = "The process cannot access the file";
					if(e.Message.StartsWith(InUseMessage)) {
						var fullCurrentPath = Path.GetFullPath(CurrentWorkingFileSavePath);
						if(string.Equals(filePath, fullCurrentPath, StringComparison.OrdinalIgnoreCase)) {
							_destinationTextBox.SetWarning(genericInUseWarning);
							return true;
						}
					}
				}

				// Any other failure shows the exception message as an error and fails validation.
				_destinationTextBox.SetError(e.Message);
				return false;
			}
		}

		/// <summary>
		/// Probes writability by creating the file, closing it and deleting it again. Any failure
		/// shows its message as an error.
		/// </summary>
		private bool ValidateWritable(string filePath) {
			try {
				System.IO.FileStream file = File.Open(filePath, FileMode.Create, System.IO.FileAccess.ReadWrite);
				file.Dispose();
				File.Delete(filePath);
				_destinationTextBox.ClearError();
				return true;
			} catch(Exception error) {
				_destinationTextBox.SetError(error.Message);
				return false;
			}
		}

		#region triggered on

		/// <summary>
		/// Init runs here, so controls are built when the control is first loaded, with the themed
		/// background set first.
		/// </summary>
		private void FinalizeDestinationControl_Load(Object sender, EventArgs e) {
			try {
				BackColor = Theme.Current.Layer2BGC;

				Init();
			} catch(Exception error) {
				Log.Error(error, "Failed to handle FinalizeDestinationControl_Load");
			}
		}

		/// <summary>
		/// Forwards the click to AddDestinationButton_Click subscribers, logging any exception.
		/// </summary>
		private void AddDestButton_Click(Object sender, EventArgs e) {
			try {
				AddDestinationButton_Click?.Invoke(sender, e);
			} catch(Exception error) {
				Log.Error(error, "Failed to handle AddDestButton_Click");
			}
		}

		/// <summary>
		/// Opens the save dialog for _output, starting from the text box. On OK the path is stored,
		/// the item rebuilt, the text box updated and the path validated; on cancel nothing
		/// changes.
		/// </summary>
		private void BrowseButton_Click(Object sender, EventArgs e) {
			try {
				Log.Verbose("BrowseButton_Click called");
				var destinationTextBox = _destinationTextBox;
				string filePath = destinationTextBox.Text;

				switch(_output) {
					case FinalizeOutputEnum.Redacted:
						filePath = GetRedactedFilePath(
							destinationTextBox.Text, destinationTextBox.Text, _format);

						if(filePath == null) {
							// user clicked cancel.
							return;
						}
						break;
					case FinalizeOutputEnum.Audit:
						filePath = GetAuditFilePath(
							destinationTextBox.Text, destinationTextBox.Text, _format);

						if(filePath == null) {
							// user clicked cancel.
							return;
						}
						break;
					case FinalizeOutputEnum.Working:
						filePath = GetWorkingFilePath(
							destinationTextBox.Text, destinationTextBox.Text);

						if(filePath == null) {
							// user clicked cancel.
							return;
						}

						// A path picked by hand cancels the save-beside-original choice. The item
						// is rebuilt below, though.
						OutputItem.SaveBesideOriginal = false;
						break;
					case FinalizeOutputEnum.Report:
						filePath = GetReportFilePath(
							destinationTextBox.Text, destinationTextBox.Text, _reportType, _reportType.DefaultFormat);

						if(filePath == null) {
							// user clicked cancel.
							return;
						}
						break;
					default:
						throw new NotSupportedException($"Unsupported output type '{_output}'");
				}

				// RefreshOutputItem may still change the chosen extension to match _format before
				// the path reaches the text box.
				_path = filePath;
				RefreshOutputItem(updateText: true);
				ValidateDestinationPath();
			} catch(Exception error) {
				Log.Error(error, "Failed to handle BrowseButton_Click");
			}
		}

		// redacted and audit 3 dot menu

		private void RedactedAndAuditThreeDotMenuButton_Click(object sender, EventArgs e) {
			try {
				Log.Verbose("ThreeDotMenuButton_Click called");

				// The menu opens just below the button that was clicked.
				var button = sender as OdlButton;
				_redactedAndAuditThreeDotMenu.Show(button, new Point(0, button.Height));
			} catch(Exception exc) {
				Log.Error(exc, "Error during ThreeDotMenuButton_Click");
			}
		}

		// working file 3 dot menu

		private void WorkingFileThreeDotMenuButton_Click(object sender, EventArgs e) {
			try {
				Log.Verbose("WorkingFileThreeDotMenuButton_Click called");

				var button = sender as OdlButton;

				_workingFileThreeDotMenu.Show(button, new Point(0, button.Height));
			} catch(Exception exc) {
				Log.Error(exc, "Error during WorkingFileThreeDotMenuButton_Click");
			}
		}

		/// <summary>
		/// Typed text becomes _path, the item is rebuilt and the path revalidated. Changes written
		/// by the control itself are skipped once via _updatingPath.
		/// </summary>
		private void DestinationTextBox_TextChanged(object sender, EventArgs e) {
			try {
				Log.Verbose("DestinationTextBox_TextChanged called");

				if(_updatingPath) {
					Log.Verbose("Updating path extension (skip refreshing output item path)");
					_updatingPath = false;
					return;
				}

				// The event comes from the inner OdlTextBoxSimple, so the full text is read from
				// its parent OdlTextBox.
				var path = ((sender as OdlTextBoxSimple).Parent as OdlTextBox).Text;
				RefreshOutputItemPath(path);
				ValidateDestinationPath();
			} catch(Exception error) {
				Log.Error(error, "Failed to handle DestinationTextBox_TextChanged");
			}
		}

		/// <summary>
		/// Switches to PDF, keeps the two menu checks exclusive, and persists the choice for this
		/// output kind.
		/// </summary>
		private void PdfMenuItem_Click(object sender, EventArgs e) {
			try {
				Log.Count("PdfMenuItem_Click");

				_format = DocumentFormats.PDF;
				_pdfMenuItem.Checked = true;
				_tiffMenuItem.Checked = false;

				_rememberedTiffFormat.Value = false;

				// Rebuilding with updateText rewrites a .tif or .tiff path to .pdf and shows it.
				RefreshOutputItem(updateText: true);
				ValidateDestinationPath();
			} catch(Exception exc) {
				Log.Error(exc, "Error during PdfMenuItem_Click");
			}
		}

		/// <summary>
		/// The TIFF counterpart of PdfMenuItem_Click. A .pdf path is rewritten to the TIFF
		/// extension.
		/// </summary>
		private void TiffMenuItem_Click(object sender, EventArgs e) {
			try {
				Log.Count("TiffMenuItem_Click");

				_format = DocumentFormats.TIFF;
				_pdfMenuItem.Checked = false;
				_tiffMenuItem.Checked = true;

				_rememberedTiffFormat.Value = true;

				RefreshOutputItem(updateText: true);
				ValidateDestinationPath();
			} catch(Exception exc) {
				Log.Error(exc, "Error during TiffMenuItem_Click");
			}
		}

		/// <summary>
		/// Toggles the check and stores it as the item's open-file default, then rebuilds the item
		/// so it picks up the new state.
		/// </summary>
		private void AutoOpenMenuItem_Click(object sender, EventArgs e) {
			try {
				Log.Count("AutoOpenMenuItem_Click");

				_autoOpenMenuItem.Checked = !_autoOpenMenuItem.Checked;
				OutputItem.SetOpenFileDefault(_autoOpenMenuItem.Checked);
				RefreshOutputItem();
			} catch(Exception exc) {
				Log.Error(exc, "Error during AutoOpenMenuItem_Click");
			}
		}

		/// <summary>
		/// Moves the working file into the source document's folder and keeps its file name.
		/// </summary>
		private void SaveWithOriginalMenuItem_Click(object sender, EventArgs e) {
			try {
				Log.Verbose("SaveWithOriginalMenuItem_Click called");

				// save in the original folder
				var folder = GetSourceFolder(Job?.SourcePath);
				// For a missing or temp-folder source, the current path's folder is kept.
				if(folder == null) {
					folder = Path.GetDirectoryName(_path);
				}

				var filename = Path.GetFileName(_path);
				// For example, source "D:\scans\a.pdf" and _path "C:\work\a.rxf" give
				// "D:\scans\a.rxf".
				_path = Path.Combine(folder, filename);

				RefreshOutputItem(updateText: true);
				ValidateDestinationPath();

				// This is set after the refresh because RefreshOutputItem replaces OutputItem;
				// setting it earlier would leave the flag on the discarded item.
				OutputItem.SaveBesideOriginal = true;
			} catch(Exception exc) {
				Log.Error(exc, "Error during SaveWithOriginalMenuItem_Click");
			}
		}

		/// <summary>
		/// Each radio's Tag holds a DocumentFormats value. The unchecked event from the radio
		/// losing selection is ignored, so each switch runs once.
		/// </summary>
		private void FormatRadioButton_CheckedChanged(object sender, EventArgs e) {
			try {
				Log.Verbose("FormatRadioButton_CheckedChanged called");

				var radio = sender as OdlRadioButton;
				if(!radio.Checked) {
					return;
				}

				Log.Verbose("Updating format and refreshing output item");

				_format = (DocumentFormats)radio.Tag;
				if(_format == DocumentFormats.TIFF) {
					_rememberedTiffFormat.Value = true;
				} else {
					_rememberedTiffFormat.Value = false;
				}
				RefreshOutputItem(updateText: true);
				ValidateDestinationPath();
			} catch(Exception error) {
				Log.Error(error, "Failed to handle FormatComboBox_SelectedValueChanged");
			}
		}

		/// <summary>
		/// Each toggle is persisted, so the next finalize starts with the same choice.
		/// </summary>
		private void SearchableCheckBox_CheckedChanged(Object sender, EventArgs e) {
			try {
				Log.Verbose("SearchableCheckBox_CheckedChanged called");

				Searchable = (sender as OdlCheckBox).Checked;
				_rememberedSearchable.Value = Searchable;
			} catch(Exception exc) {
				Log.Error(exc, "Error during SearchableCheckBox_CheckedChanged");
			}
		}

		/// <summary>
		/// Resizing re-runs the layout for _output, so column widths track the control's width.
		/// </summary>
		private void FinalizeDestination_Resize(Object sender, EventArgs e) {
			try {
				RefreshControls();
			} catch(Exception exc) {
				Log.Error(exc, "Error during FinalizeDestination_Resize");
			}
		}

		/// <summary>
		/// Stores the chosen definition, remembers its name for RefreshRedactedOutputDefinitions,
		/// and shows its description.
		/// </summary>
		private void RedactedOutputSettingsCombo_SelectedIndexChanged(Object sender, EventArgs e) {
			try {
				RedactedOutputDefinition = _redactedOutputSettingsCombo.SelectedItem as RedactedOutputDefinition;
				_rememberedRedactedOutputDefinition.Value = RedactedOutputDefinition.Name;
				_redactedOutputSettingsLabel.Text = RedactedOutputDefinition.Description;
			} catch(Exception exc) {
				Log.Error(exc, "Error during RedactedOutputSettingsCombo_SelectedIndexChanged");
			}
		}

		/// <summary>
		/// Persists the new type's code. If the path's extension differs from the type's default
		/// format extension, the path is given that extension. The comparison is case-sensitive.
		/// </summary>
		private void ReportCombo_SelectedIndexChanged(Object sender, EventArgs e) {
			try {
				_reportType = _reportCombo.SelectedItem as ReportType;
				_rememberedReportTypeCode.Value = _reportType.Code;

				var updateText = false;

				// make default format match type change, if extension was unchanged
				var pathExt = Path.GetExtension(_path);
				// For example, "C:\r\report.x" becomes "C:\r\report" plus the new default
				// extension.
				var reportExt = _reportType.DefaultFormat.FileExtension;
				if(pathExt != reportExt) {
					var folder = Path.GetDirectoryName(_path);
					var filename = Path.GetFileNameWithoutExtension(_path);

					_path = Path.Combine(folder, $"{filename}{reportExt}");
					updateText = true;
				}

				RefreshOutputItem(updateText);
			} catch(Exception exc) {
				Log.Error(exc, "Error during ReportCombo_SelectedIndexChanged");
			}
		}

		/// <summary>
		/// Maps the selected name back to a media and persists it. The item is rebuilt before the
		/// layout, because the layout hides or shows controls based on the new media.
		/// </summary>
		private void DestinationCombo_SelectedIndexChanged(Object sender, EventArgs e) {
			try {
				var displayName = _destinationComboBox.SelectedItem as string;
				_destinationMedia = GetDestinationMedia(displayName);

				_rememberedDestination.Value = displayName;

				RefreshOutputItem(updateText: true);
				RefreshControls();
			} catch(Exception exc) {
				Log.Error(exc, "Error during DestinationCombo_SelectedIndexChanged");
			}
		}

		private void RedactedOutputSettingsLinkLabel_LinkClicked(Object sender, LinkLabelLinkClickedEventArgs e) {
			try {
				Log.Verbose("RedactedOutputSettingsLinkLabel_LinkClicked clicked");
			} catch(Exception error) {
				Log.Error(error, "Error during RedactedOutputSettingsLinkLabel_LinkClicked");
			}
		}

		/// <summary>
		/// Forwards the combo's button click to RedactedOutputDefinitionsButton_Click subscribers.
		/// </summary>
		private void RedactedOutputSettingsCombo_Button_Click(object sender, EventArgs e) {
			try {
				Log.Verbose("RedactedOutputSettingsCombo_Button_Click clicked");
				RedactedOutputDefinitionsButton_Click?.Invoke(sender, e);
			} catch(Exception exc) {
				Log.Error(exc, "Error during RedactedOutputSettingsCombo_Button_Click");
			}
		}

		/// <summary>
		/// Owner drawing with the default painting, so the tooltip shows the theme colors set in
		/// the constructor.
		/// </summary>
		private void Tooltip_Draw(object sender, DrawToolTipEventArgs e) {
			e.DrawBackground();
			e.DrawBorder();
			e.DrawText();
		}

		#endregion

		/// <summary>
		/// Disposes the components container when it exists, then the base control.
		/// </summary>
		protected override void Dispose(bool disposing) {
			if(disposing && components != null) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Only sets scaling and wires Load and Resize. All child controls are built later, in
		/// Init.
		/// </summary>
		private void InitializeComponent() {
			SuspendLayout();
			AutoScaleDimensions = new SizeF(6F, 13F);
			AutoScaleMode = AutoScaleMode.Font;
			Name = "FinalizeDestination";
			Load += FinalizeDestinationControl_Load;
			Resize += FinalizeDestination_Resize;
			ResumeLayout(false);
		}
	}
}
