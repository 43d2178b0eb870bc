/*
 * A WinForms user control that lists the redacted output definitions in a vertical, scrolling
 * panel below a header it builds itself, and lets the user create, delete and preview them. Edits
 * are staged: deleted and created definition controls are held in two lists and only applied to
 * the shared RapidRedact.RedactedOutputDefinitions.Current collection when OK is pressed, which
 * then saves and raises OkButton_Click. Cancel puts deleted controls back, drops created ones and
 * raises CancelButton_Click. Preview mode shows one definition control alone and hides the header,
 * tracked through _currentDefInPreview.
 */
using OCL_Logging;
using OCL_Trapeze;
using OCL_UI;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace ScanReviewTool
{
    public partial class RedactedOutputDefinitionsView : UserControl, IOdlView
    {
        /// <summary>
        /// Handed to every RedactedOutDefControl built in AddDefinitionToList. If Initialize has
        /// not been called before Load, those controls are built with null.
        /// </summary>
        Trapeze _trapeze;
        /// <summary>
        /// Controls already removed from the panel whose definitions stay in the shared collection
        /// until OK removes them. Cancel adds these controls back to the panel.
        /// </summary>
        List<Control> _definitionsToDelete = new List<Control> ();
        /// <summary>
        /// Controls for definitions created in this session and not yet added to the shared
        /// collection. Deleting one of these only drops it from this list, so nothing is staged for
        /// removal.
        /// </summary>
        List<Control> _definitionsToCreate = new List<Control> ();

        /// <summary>
        /// The definition control currently shown on its own; null whenever preview mode is off.
        /// </summary>
        Control _currentDefInPreview;
        /// <summary>
        /// Built in Load, so HideHeader and ShowHeader can only run after Load has completed.
        /// </summary>
        Control _header;

        public RedactedOutputDefinitionsView ()
        {
            // Exceptions are logged and not rethrown, so a failed InitializeComponent leaves a
            // partly built control rather than failing the caller.
            try
            {
                InitializeComponent ();
                this.Dock = DockStyle.Fill;
            }
            catch ( Exception ex )
            {
                Log.Error ( ex, "Error during RedactedOutputDefinitionsView construction" );
            }
        }

        public event EventHandler CancelButton_Click;
        public event EventHandler OkButton_Click;

        internal void Initialize( Trapeze trapeze )
        {
            _trapeze = trapeze;
        }

        /// <summary>
        /// Compared with each loaded definition by == during Load, and the matching control starts
        /// expanded. Setting it after Load has no effect.
        /// </summary>
        public RapidRedact.RedactedOutputDefinition DefinitionToExpand { get; internal set; }

        Control MakeHeader ()
        {
            // Header parts are sized from the panel's client width, so the header matches the
            // definition controls below it.
            int width = flowLayoutPanel1.ClientSize.Width;
            Panel header = new Panel ()
            {
                BackColor = Color.Pink,
                Margin = new Padding ( 0, 0, 0, 5 ),
                Size = new Size ( width, 40 )
            };

            int leftMargin = 10;
            OdlLabel label = new OdlLabel ()
            {
                Text = "Manage the Redacted Output Definitions available when saving your redacted file.",
                TextAlign = ContentAlignment.MiddleLeft,
                Location = new Point ( leftMargin, 9 ),
                Size = new Size ( width, 20 ),
                Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right
            };

            int buttonWidth = 100;
            int buttonHeight = 21;
            // With the 40 pixel header and 21 pixel button, integer division gives 20 - 10 = 10.
            // The same value is used as the right gap, so the button sits 10 pixels from both the
            // top and the right edge.
            int topMargin = header.Height / 2 - buttonHeight / 2;
            int buttonXStart = header.Width - buttonWidth - topMargin;
            OdlButton buttonCreate = new OdlButton ()
            {
                OdlButtonGroup = OdlButtonGroup.Secondary,
                Text = "Create New",
                Size = new Size ( buttonWidth, buttonHeight ),
                Location = new Point ( buttonXStart, topMargin ),
                Anchor = AnchorStyles.Top | AnchorStyles.Right
            };
            buttonCreate.Click += CreateNewButton_Click;

            // Overrides the full width given above. For a width of 1405 the button starts at 1405
            // - 100 - 10 = 1295, so the label becomes 1295 - 10 - 5 = 1280 wide and stops 5 pixels
            // short of the button.
            label.Width = buttonXStart - leftMargin - 5;

            header.Controls.Add ( label );
            header.Controls.Add ( buttonCreate );

            return header;
        }

        void HideHeader ()
        {
            _header.Visible = false;
            // Shifts the panel up by the header height into the freed space. The move is relative,
            // so HideHeader and ShowHeader must alternate to keep the panel in place.
            int y = flowLayoutPanel1.Location.Y - _header.Height;
            flowLayoutPanel1.Location = new Point ( 0, y );
        }

        void ShowHeader ()
        {
            _header.Visible = true;
            int y = flowLayoutPanel1.Location.Y + _header.Height;
            flowLayoutPanel1.Location = new Point ( 0, y );
        }

        Control AddDefinitionToList ( RapidRedact.RedactedOutputDefinition definition, bool expand = false, bool focus = false )
        {
            RedactedOutDefControl outdefControl = new RedactedOutDefControl ( definition, _trapeze );
            outdefControl.PreviewMode_Click += DefinitionControl_PreviewMode_Click;
            outdefControl.Delete_Click += DefinitionControl_Delete_Click;
            flowLayoutPanel1.Controls.Add ( outdefControl );
            // Width is set after the control is added, to the panel's current client width;
            // flowLayoutPanel1_ClientSizeChanged keeps it in step afterwards.
            outdefControl.Width = flowLayoutPanel1.ClientSize.Width;

            if ( expand )
            {
                outdefControl.Expand ();
            }

            if ( focus )
            {
                outdefControl.Focus ();
            }

            // Returned so that CreateNewButton_Click can stage the new control for creation.
            return outdefControl;
        }

        void RedactedOutputDefinitionsView_Load ( object sender, EventArgs e )
        {
            try
            {
                _header = MakeHeader ();
                // The header goes on the user control itself, not in the flow panel, so preview
                // and resize handling of the panel's children never touch it.
                this.Controls.Add ( _header );
                // Pushes the panel below the 40 pixel header, to y = 50 with the 10 pixel gap, and
                // shortens it by the header height.
                flowLayoutPanel1.Location = new Point ( 0, _header.Height + 10 );
                flowLayoutPanel1.Height = flowLayoutPanel1.Height - _header.Height;
                var theList = RapidRedact.RedactedOutputDefinitions.Current;
                
                foreach ( var definition in theList )
                {
                    AddDefinitionToList ( definition, definition == DefinitionToExpand );
                    // The following refresh is fairly costly, but it's the only way I can get this to display accurately, regardless of the number of UI elements added
                    Refresh ();
                }
            }
            catch ( Exception ex )
            {
                Log.Error ( ex, "Error during RedactedOutputDefinitionsView_Load" );
            }
        }

        void DefinitionControl_PreviewMode_Click ( object sender, EventArgs e )
        {
            try
            {
                // Preview has three cases: clicking the control already in preview restores
                // everything; clicking another control while one is previewed swaps which one is
                // visible; otherwise every other control is hidden.
                Control triggerControl = sender as Control;

                if ( _currentDefInPreview != null && _currentDefInPreview == triggerControl )
                {
                    foreach ( Control control in flowLayoutPanel1.Controls )
                    {
                        control.Visible = true;
                    }
                    _currentDefInPreview = null;
                    ShowHeader ();
                    return;
                }
                else if ( _currentDefInPreview != null )
                {
                    foreach ( Control control in flowLayoutPanel1.Controls )
                    {
                        if ( control == triggerControl )
                        {
                            control.Visible = true;
                        }
                        if ( control == _currentDefInPreview )
                        {
                            control.Visible = false;
                        }
                    }
                    _currentDefInPreview = triggerControl;
                    HideHeader ();
                    return;
                }

                foreach ( Control control in flowLayoutPanel1.Controls )
                {
                    if ( control != triggerControl )
                    {
                        control.Visible = false;
                    }
                }
                _currentDefInPreview = triggerControl;
                HideHeader ();
            }
            catch ( Exception ex )
            {
                Log.Error ( ex, "Error during DefinitionControl_PreviewMode_Click" );
            }
        }

        void DefinitionControl_Delete_Click ( object sender, EventArgs e )
        {
            try
            {
                // List.Remove returns true only for a control created in this session, whose
                // definition was never added to the shared collection, so there is nothing to
                // delete on OK.
                if ( !_definitionsToCreate.Remove ( sender as Control ) )
                {
                    _definitionsToDelete.Add ( sender as Control );
                }
                flowLayoutPanel1.Controls.Remove ( sender as Control );
                // _definitionsToDelete takes control of the RedactedOutDefControl. We don't want it lying around
                // Deleting the definition in preview leaves preview mode, as a second preview click does.
                if ( _currentDefInPreview != null && _currentDefInPreview == sender as Control )
                {
                    DefinitionControl_PreviewMode_Click ( sender, e );
                }
            }
            catch ( Exception ex ) 
            {
                Log.Error ( ex, "Error during DefinitionControl_Delete_Click" );
            }           
        }

        /// <summary>
        /// Only the panel's width follows the control; the panel's ClientSizeChanged handler then
        /// resizes each definition control.
        /// </summary>
        void RedactedOutputDefinitionsView_Resize ( object sender, EventArgs e )
        {
            try
            {
                flowLayoutPanel1.Width = this.Width;
            }
            catch ( Exception ex )
            {
                Log.Error ( ex, "Error during RedactedOutputDefinitionsView_Resize" );
            }
        }

        void CreateNewButton_Click ( object sender, EventArgs e )
        {
            try
            {
                // The new definition starts with fixed defaults and is not part of the shared
                // collection until OK.
                RapidRedact.RedactedOutputDefinition newDefinition = new RapidRedact.RedactedOutputDefinition
                {
                    Name = "New Definition",
                    Color = RapidRedact.RedactedOutputColor.Color,
                    Quality = RapidRedact.RedactedOutputQuality.Best,
                    Compression = RapidRedact.RedactedOutputCompression.Normal,
                    Resolution = RapidRedact.RedactedOutputResolution.Dpi300
                };
                // Expanded and focused so the user can edit the new definition at once.
                Control theControl = AddDefinitionToList ( newDefinition, true, true );
                _definitionsToCreate.Add ( theControl );
            }
            catch ( Exception ex ) 
            {
                Log.Error ( ex, "Error during CreateNewButton_Click" );
            }
        }

        private void buttonOk_Click ( object sender, EventArgs e )
        {
            // Delete any definitions marked for deletion, add any created ones and save
            try
            {
                // Removals run before additions, then everything is saved once. Each list is
                // cleared after use so a second OK does not apply the same changes twice.
                foreach ( var theControl in _definitionsToDelete )
                {
                    var definition = ( theControl as RedactedOutDefControl )?.RedactedOutputDefinition;
                    RapidRedact.RedactedOutputDefinitions.Current.Remove ( definition);
                }
                _definitionsToDelete.Clear ();

                foreach ( var theControl in _definitionsToCreate )
                {
                    var definition = ( theControl as RedactedOutDefControl )?.RedactedOutputDefinition;
                    RapidRedact.RedactedOutputDefinitions.Current.Add ( definition );
                }
                _definitionsToCreate.Clear ();

                RapidRedact.RedactedOutputDefinitions.Save ();

                // Raised only if every step above succeeded; an exception is logged and the event
                // is skipped.
                OkButton_Click?.Invoke ( sender, e );
            }
            catch ( Exception ex ) 
            {
                Log.Error ( ex, "Error during buttonOk_Click" );
            }            
        }

        private void buttonCancel_Click ( object sender, EventArgs e )
        {
            // Restore any deleted definitions and remove any created ones
            try
            {
                if ( _definitionsToDelete.Count != 0 )
                {
                    foreach ( var definition in _definitionsToDelete )
                    {
                        // Restored controls are appended at the end of the panel, not at their
                        // former positions.
                        flowLayoutPanel1.Controls.Add ( definition );
                    }
                    _definitionsToDelete.Clear ();
                }

                if ( _definitionsToCreate.Count != 0 )
                {
                    foreach ( var definition in _definitionsToCreate )
                    {
                        // Created definitions only ever existed as controls in this view, so
                        // removing them from the panel discards them.
                        flowLayoutPanel1.Controls.Remove ( definition );
                    }
                    _definitionsToCreate.Clear ();
                }

                // Raised after both lists are emptied, so a later OK finds nothing staged.
                CancelButton_Click?.Invoke ( sender, e );
            }
            catch ( Exception ex ) 
            {
                Log.Error ( ex, "Error during buttonCancel_Click" );
            }
        }

        private void flowLayoutPanel1_ClientSizeChanged ( object sender, EventArgs e )
        {
            try
            {
                foreach ( Control control in flowLayoutPanel1.Controls )
                {
                    // Keeps every definition control exactly as wide as the visible area, for
                    // example when the vertical scrollbar appears or disappears and the client
                    // width changes.
                    control.Width = flowLayoutPanel1.ClientSize.Width;
                }
            }
            catch ( Exception ex ) 
            {
                Log.Error ( ex, "Error during flowLayoutPanel1_ClientSizeChanged" );
            }
        }
    }
}
