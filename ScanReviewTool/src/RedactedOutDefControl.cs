/*
 * A collapsible card for editing one RedactedOutputDefinition. It has a heading with a name box
 * and a three-dot menu, and a body with a description box and colour and quality combos. Edits are
 * written straight back into the definition, and colour or quality changes re-render a
 * FinalizePreview. The Load handler builds four panels, and the Resize handler positions them from
 * the _preview and _compare flags. Height switches between heading only, heading plus body, and
 * the parent's full client height. Toggle handlers set a flag before changing Height so that the
 * Resize pass they trigger lays out the new state.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using OCL_UI;
using OCL_Trapeze;
using OCL_Logging;
using RapidRedact;
using Size = System.Drawing.Size;

namespace ScanReviewTool
{
    /// <summary>
    /// Holds the definition by reference, so the caller's object reflects every edit made here
    /// without an explicit save.
    /// </summary>
    public class RedactedOutDefControl : UserControl
    {
        /// <summary>
        /// _panel1 holds heading and body, _panel2 hosts the preview below it, and _panel3 and
        /// _panel4 form a right-hand column shown only when preview and compare are both on.
        /// </summary>
        private Panel _panel1;
        private Panel _panel2;
        private Panel _panel3;
        private Panel _panel4;

        private Panel _headingPanel;
        private Panel _bodyPanel;
        private OdlTextBox _nameTextBox;
        private OdlTextBox _descriptionTextBox;
        private OdlComboBox _colourTypeCombo;
        private OdlComboBox _qualityCombo;

        private ContextMenuStrip _threeDotMenu;
        private ToolStripMenuItem _previewMenuItem;

        private FinalizePreview _previewControl;

        private bool _preview = false;
        private bool _compare = false;

        private IContainer components;

        /// <summary>
        /// Shared with RefreshLayoutAndWidth through _colourTypeCombo.Location.X, which is taken
        /// there as this margin.
        /// </summary>
        private int _horizontalMargin = 15;
        private int _firstControlY = 15;

        /// <summary>
        /// The definition must be assigned before Load runs, because AddHeading, AddBody and the
        /// combo setup all read it.
        /// </summary>
        public RedactedOutDefControl(RedactedOutputDefinition outDef, Trapeze trapeze)
        {
            InitializeComponent();
            RedactedOutputDefinition = outDef;

            this.Margin = new Padding(0, 0, 0, 1);

            // Only Delete and Preview go into the menu; each click raises the matching handler
            // below.
            _threeDotMenu = new ContextMenuStrip();
            _threeDotMenu.Items.Add("Delete").Click += this.DeleteMenuItem_Click;

            _previewMenuItem = _threeDotMenu.Items.Add("Preview") as ToolStripMenuItem;
            _previewMenuItem.Click += this.PreviewMenutItem_Click;

            ThemeHelper.InitializeMenu(_threeDotMenu);

            _previewControl = new FinalizePreview();
            _previewControl.Initialize(trapeze);
        }

        public RedactedOutputDefinition RedactedOutputDefinition { get; set; }

        public event EventHandler Delete_Click;
        public event EventHandler PreviewMode_Click;
        public event EventHandler CompareMode_Click;

        /// <summary>
        /// True only when Height is exactly heading plus body. In preview or compare mode the
        /// control is as tall as its parent, so this is false there, and a heading click then
        /// shrinks it to heading plus body.
        /// </summary>
        public bool IsExpanded
        {
            get
            {
                return this.Height == _headingPanel.Height + _bodyPanel.Height;
            }
        }

        public void Expand()
        {
            // The 10-pixel bottom margin separates an expanded card from the next one, whereas
            // collapsed cards sit 1 pixel apart.
            this.Margin = new Padding(0, 0, 0, 10);
            this.Height = _headingPanel.Height + _bodyPanel.Height;
        }

        public void Collapse()
        {
            this.Margin = new Padding(0, 0, 0, 1);
            this.Height = _headingPanel.Height;
        }

        private void AddHeading(Panel parent, string text)
        {
            _nameTextBox = new OdlTextBox()
            {
                Location = new Point(0, 0),
                Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right,
            };
            _nameTextBox.Width = parent.Width;
            var threeDot = new OdlButtonDefinition()
            {
                Button_Click = this.ThreeDotButton_Click
            };
            _nameTextBox.AddButton(threeDot, true);

            // The text is set before TextChanged is subscribed, so the initial fill does not write
            // back into the definition.
            _nameTextBox.Text = RedactedOutputDefinition.Name;
            _nameTextBox.TextChanged += this.HandleDefinitionUpdate;
            _nameTextBox.Click += this.HeadingPanel_Click;

            _headingPanel = new Panel()
            {
                BackColor = Color.Pink,
                Size = new Size(parent.Width, _nameTextBox.Height),
                Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right
            };
            _headingPanel.Click += this.HeadingPanel_Click;
            _headingPanel.Controls.Add(_nameTextBox);

            parent.Controls.Add(_headingPanel);
        }

        /// <summary>
        /// Stacks the description row above a row holding the colour and quality combos. The body's
        /// height is the sum of the three 15-pixel gaps and the two row heights.
        /// </summary>
        private void AddBody(Panel parent, int x, int y)
        {
            _bodyPanel = new Panel()
            {
                BackColor = Theme.Current.Layer2BGC,
                Size = new Size(parent.Width, 1),
                Location = new Point(x, y),
                Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right,
            };

            int verticalMargin = _firstControlY;
            int rowGap = 15;
            int controlHeight = 0;
            int controlY = verticalMargin;
            int controlMargin = _horizontalMargin;
            int controlX = controlMargin;

            _descriptionTextBox = new OdlTextBox()
            {
                Label = "Description",
                Location = new Point(controlX, controlY),
                Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right
            };
            // Leaves controlX on each side, so a 400-wide body gives a 370-wide description box.
            _descriptionTextBox.Width = _bodyPanel.Width - controlX * 2;
            _descriptionTextBox.Text = RedactedOutputDefinition.Description;
            _descriptionTextBox.TextChanged += this.HandleDefinitionUpdate;
            _bodyPanel.Controls.Add(_descriptionTextBox);

            controlHeight = _descriptionTextBox.Height;
            controlY += controlHeight + rowGap;
            controlX = controlMargin;

            // Half the width minus a full margin and half a margin: at 400 wide this is 200 - 15 -
            // 7 = 178. The quality combo then starts at 207 and ends at 385, which mirrors the
            // 15-pixel left margin.
            int controlWidth = _bodyPanel.Width / 2 - controlMargin - controlMargin / 2;
            controlX = controlMargin;

            _colourTypeCombo = new OdlComboBox()
            {
                Label = "Color",
                Location = new Point(controlX, controlY)
            };
            _colourTypeCombo.Width = controlWidth;
            InitColourTypeCombo();
            _colourTypeCombo.SelectedIndexChanged += this.ColourTypeCombo_SelectedIndexChanged;
            _bodyPanel.Controls.Add(_colourTypeCombo);

            controlX = _bodyPanel.Width / 2 + controlMargin / 2;

            _qualityCombo = new OdlComboBox()
            {
                Label = "Quality",
                Location = new Point(controlX, controlY),
            };
            _qualityCombo.Width = _colourTypeCombo.Width;
            InitQualityComboValues();
            _qualityCombo.SelectedIndexChanged += this.QualityCombo_SelectedIndexChanged;
            _bodyPanel.Controls.Add(_qualityCombo);

            controlHeight = _qualityCombo.Height;
            controlY += controlHeight + rowGap;
            controlX = controlMargin;

            _bodyPanel.Height = controlY;

            parent.Controls.Add(_bodyPanel);
        }

        /// <summary>
        /// The combo holds display strings, so GetColourText and GetColourValue must keep the same
        /// three strings in step. A definition colour outside these three throws here.
        /// </summary>
        private void InitColourTypeCombo()
        {
            _colourTypeCombo.Items.Add(GetColourText(RedactedOutputColor.BlackAndWhite));
            _colourTypeCombo.Items.Add(GetColourText(RedactedOutputColor.GrayScale));
            _colourTypeCombo.Items.Add(GetColourText(RedactedOutputColor.Color));

            // The selection is made before SelectedIndexChanged is hooked up, so loading neither
            // writes back nor refreshes the preview.
            _colourTypeCombo.SelectedItem = GetColourText(RedactedOutputDefinition.Color);
        }

        /// <summary>
        /// The combo holds the enum values themselves, which QualityCombo_SelectedIndexChanged
        /// casts back.
        /// </summary>
        private void InitQualityComboValues()
        {
            _qualityCombo.Items.Add(RedactedOutputQuality.LetterMedium);
            _qualityCombo.Items.Add(RedactedOutputQuality.LetterLow);
            _qualityCombo.Items.Add(RedactedOutputQuality.LetterAsIs);

            // Original is not among the items, so a definition at Original leaves the combo with
            // no selection.
            if (RedactedOutputDefinition.Quality != RedactedOutputQuality.Original)
            {
                _qualityCombo.SelectedItem = RedactedOutputDefinition.Quality;
            }
        }

        private string GetColourText(RedactedOutputColor colour)
        {
            switch (colour)
            {
                case RedactedOutputColor.BlackAndWhite:
                    return "Black and White";
                case RedactedOutputColor.GrayScale:
                    return "Gray Scale";
                case RedactedOutputColor.Color:
                    return "Color";
                default:
                    throw new NotImplementedException($"Unsupported colour type {colour}");
            }
        }

        private RedactedOutputColor GetColourValue(string text)
        {
            switch (text)
            {
                case "Black and White":
                    return RedactedOutputColor.BlackAndWhite;
                case "Gray Scale":
                    return RedactedOutputColor.GrayScale;
                case "Color":
                    return RedactedOutputColor.Color;
                default:
                    throw new NotImplementedException($"Unsupported colour type {text}");
            }
        }

        /// <summary>
        /// Centres _panel1 at half the control's width. For an 800-wide control, _panel1 is 400
        /// wide at x 200. With preview alone, _panel2 appears below it at the same x. With preview
        /// and compare, _panel1 and _panel2 move to x 0 and _panel3 and _panel4 fill x 400 onward.
        /// </summary>
        private void RefreshLayoutAndWidth()
        {
            int p1p2Width = this.Width / 2;
            int lmargin = p1p2Width - p1p2Width / 2;
            int rmargin = lmargin;

            int p3p4Width = this.Width / 2;

            int p3x = 0;
            int p4x = 0;

            _panel2.Visible = false;
            _panel3.Visible = false;
            _panel4.Visible = false;

            if (_preview && _compare)
            {
                lmargin = 0;
                rmargin = lmargin;

                p3x = p1p2Width;
                
                p4x = p1p2Width;

                _panel2.Visible = true;
                _panel3.Visible = true;
                _panel4.Visible = true;
            }
            else if (_preview)
            {
                _panel2.Visible = true;
            }

            _panel1.Width = p1p2Width;
            _panel1.Location = new Point(lmargin, 0);

            _panel2.Width = p1p2Width;
            _panel2.Location = new Point(rmargin, _panel1.Height);

            _panel3.Width = p3p4Width;
            _panel3.Location = new Point(p3x, 0);

            _panel4.Width = p3p4Width;
            _panel4.Location = new Point(p4x, _panel3.Height);

            // Resize comboboxes to match panel half size
            var halfWidth = _panel1.Width / 2;
            // Repeats the AddBody split using _panel1's width. For a 400-wide panel and a combo x
            // of 15, each combo is 178 wide and the quality combo moves to x 207.
            var comboWidth = halfWidth - _colourTypeCombo.Location.X - _colourTypeCombo.Location.X / 2;

            _colourTypeCombo.Width = comboWidth;
            _qualityCombo.Width = comboWidth;
            _qualityCombo.Location = new Point(halfWidth + _colourTypeCombo.Location.X / 2, _qualityCombo.Location.Y);
        }

        #region Layout events
        private void RedactedOutDefControl_Load(object sender, EventArgs e)
        {
            try
            {
                this.BackColor = Theme.Current.Layer1BGC;

                // The heading and body are built inside _panel1, and _panel1's height is taken
                // from them afterwards.
                _panel1 = new Panel()
                {
                    BackColor = this.BackColor,
                };
                AddHeading(_panel1, RedactedOutputDefinition.Name);
                AddBody(_panel1, 0, _headingPanel.Height);
                _panel1.Height = _headingPanel.Height + _bodyPanel.Height;
                this.Controls.Add(_panel1);

                _panel2 = new Panel()
                {
                    BackColor = Color.Yellow,
                };
                this.Controls.Add(_panel2);

                _panel3 = new Panel()
                {
                    BackColor = Color.Lime,
                };
                // Matching _panel1's height keeps _panel4 level with _panel2 when the compare
                // column is shown.
                _panel3.Height = _panel1.Height;
                this.Controls.Add(_panel3);

                _panel4 = new Panel()
                {
                    BackColor = Color.Red,
                };
                this.Controls.Add(_panel4);

                _previewControl.Location = new Point(0, 0);
                _previewControl.Size = new Size(_panel2.Width, _panel2.Height);
                // Anchored on all sides inside _panel2, so the preview stretches when the toggles
                // resize _panel2.
                _previewControl.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
                _panel2.Controls.Add(_previewControl);

                var settings = new FinalizeSettings(ColourType.BlackAndWhite, FinalizeQuality.Medium);
                _previewControl.RefreshPreview(RedactedOutputDefinition);

                // The card starts collapsed to its heading.
                this.Height = _headingPanel.Height;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Error during RedactedOutDefControl_Load");
            }
        }

        /// <summary>
        /// Also runs whenever a toggle changes Height, and that is how the panels' visibility
        /// follows the flags.
        /// </summary>
        private void RedactedOutDefControl_Resize(object sender, EventArgs e)
        {
            try
            {
                RefreshLayoutAndWidth();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Error during RedactedOutDefControl_Resize");
            }
        }

        private void HeadingPanel_Click(object sender, EventArgs e)
        {
            try
            {
                if (this.IsExpanded)
                {
                    Collapse();
                }
                else
                {
                    Expand();
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Error during HeadingPanel_Click");
            }
        }

        private void HandleDefinitionUpdate(object sender, EventArgs e)
        {
            try
            {
                RedactedOutputDefinition.Name = _nameTextBox.Text;
                RedactedOutputDefinition.Description = _descriptionTextBox.Text;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Error during HandleDefinitionUpdate");
            }
        }

        /// <summary>
        /// PreviewMode_Click is raised before the flag flips. Turning preview on gives _panel2 the
        /// parent's remaining client height below _panel1, and turning it off returns the card to
        /// heading plus body.
        /// </summary>
        private void PreviewButton_Click(object sender, EventArgs e)
        {
            try
            {
                this.PreviewMode_Click?.Invoke(this, e);

                if (!_preview)
                {
                    _preview = true;
                    _panel2.Height = Parent.ClientSize.Height - _panel1.Height;
                    this.Height = Parent.ClientSize.Height;
                }
                else
                {
                    _preview = false;
                    this.Height = _headingPanel.Height + _bodyPanel.Height;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Error during PreviewButton_Click");
            }
        }

        /// <summary>
        /// Works like PreviewButton_Click, but for the compare column, sizing _panel4 below
        /// _panel3.
        /// </summary>
        private void CompareButton_Click(object sender, EventArgs e)
        {
            try
            {
                this.CompareMode_Click?.Invoke(this, e);

                if (!_compare)
                {
                    _compare = true;
                    _panel4.Height = Parent.ClientSize.Height - _panel3.Height;
                    this.Height = Parent.ClientSize.Height;
                }
                else
                {
                    _compare = false;
                    this.Height = _headingPanel.Height + _bodyPanel.Height;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Error during CompareButton_Click");
            }
        }

        private void ThreeDotButton_Click(object sender, EventArgs e)
        {
            try
            {
                // Opens the menu 4 pixels right of and below the top-left corner of the clicked
                // button.
                _threeDotMenu.Show(sender as Control, new Point(4, 4));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Error during ThreeDotButton_Click");
            }
        }

        private void CompareMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                Log.Verbose("CompareMenuItem_Click called");
                this.CompareMode_Click?.Invoke(this, e);

                if (!_compare)
                {
                    _compare = true;
                    _panel4.Height = Parent.ClientSize.Height - _panel3.Height;
                    this.Height = Parent.ClientSize.Height;
                }
                else
                {
                    _compare = false;
                    this.Height = _headingPanel.Height + _bodyPanel.Height;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Error during CompareMenuItem_Click");
            }
        }

        private void PreviewMenutItem_Click(object sender, EventArgs e)
        {
            try
            {
                Log.Verbose("PreviewMenutItem_Click called");
                // The check mark shows the state being entered, since _preview has not flipped
                // yet.
                _previewMenuItem.Checked = !_preview;
                this.PreviewMode_Click?.Invoke(this, e);

                if (!_preview)
                {
                    _preview = true;
                    _panel2.Height = Parent.ClientSize.Height - _panel1.Height;
                    // A zero margin lets the card take the parent's whole client height in
                    // preview. Leaving preview restores the expanded 10-pixel margin.
                    this.Margin = new Padding(0);
                    this.Height = Parent.ClientSize.Height;
                }
                else
                {
                    _preview = false;
                    this.Margin = new Padding(0, 0, 0, 10);
                    this.Height = _headingPanel.Height + _bodyPanel.Height;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Error during PreviewMenutItem_Click");
            }
        }

        private void DeleteMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                Log.Verbose("DeleteMenuItem_Click called");
                Delete_Click?.Invoke(this, e);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Error during DeleteMenuItem_Click");
            }
        }

        private void ColourTypeCombo_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                Log.Verbose("ColourTypeCombo_SelectedIndexChanged called");
                // The string is mapped back through GetColourValue, and an unknown string throws,
                // which is caught and logged.
                RedactedOutputDefinition.Color = GetColourValue(_colourTypeCombo.SelectedItem as string);
                _previewControl.RefreshPreview(RedactedOutputDefinition);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Error during ColourTypeCombo_SelectedIndexChanged");
            }
        }

        private void QualityCombo_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                Log.Verbose("QualityCombo_SelectedIndexChanged called");
                RedactedOutputDefinition.Quality = (RedactedOutputQuality)_qualityCombo.SelectedItem;
                _previewControl.RefreshPreview(RedactedOutputDefinition);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Error during QualityCombo_SelectedIndexChanged");
            }
        }
        #endregion

        #region Component Designer generated code
        /// <summary>
        /// Frees only the designer container. The controls built in Load are children of this
        /// control, and WinForms disposes them along with it.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // RedactedOutDefControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "RedactedOutDefControl";
            this.Load += new System.EventHandler(this.RedactedOutDefControl_Load);
            this.Resize += new System.EventHandler(this.RedactedOutDefControl_Resize);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
