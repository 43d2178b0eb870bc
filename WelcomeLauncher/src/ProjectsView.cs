/*
 * Shows the current project inside a flow panel that fills the control, and swaps it for a centred
 * loading message while a project is being opened. Drag-and-drop events raised on the panel are
 * logged and re-raised through the ProjectViewDrag events. Any exception thrown by subscribers is
 * logged instead of propagated. When the panel's client size changes, every tracked ProjectView is
 * told to refresh its layout. ProjectViews is kept separately from the panel's controls, so the
 * loading-message methods change what is displayed without changing the list.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using OCL_UI;
using OCL_Logging;

namespace WelcomeLauncher
{
    public partial class ProjectsView : UserControl, IOdlView
    {
        private FlowLayoutPanel _projectsPanel;
        private bool _dragDropIndication;

        /// <summary>
        /// Tracks the views that get RefreshView on resize. Add keeps it to a single entry.
        /// </summary>
        public List<ProjectView> ProjectViews { get; } = new List<ProjectView>();

        public ProjectsView()
        {
            InitializeComponent();
            InitializeView();
        }

        public event DragEventHandler ProjectViewDragDrop;

        public event DragEventHandler ProjectViewDragEnter;

        public event EventHandler ProjectViewDragLeave;

        /// <summary>
        /// Write-only. Setting the value it already holds returns without refreshing.
        /// </summary>
        public bool DragDropIndication
        {
            set
            {
                if( value == _dragDropIndication )
                {
                    return;
                }

                _dragDropIndication = value;
                RefreshProjectsPanel();
            }
        }

        /// <summary>
        /// Replaces rather than appends. Every existing view is disposed, and both the list and the
        /// panel are emptied before the new view goes in, so at most one project is shown.
        /// </summary>
        public void Add( ProjectView projectView )
        {
            foreach( ProjectView view in ProjectViews )
            {
                view.Dispose();
            }
            ProjectViews.Clear();
            _projectsPanel.Controls.Clear();

            ProjectViews.Add( projectView );
            _projectsPanel.Controls.Add( projectView );
        }

        public void DisplayLoadingMessage()
        {
            // Sized to the flow panel at the time of the call, so it does not follow later
            // resizes.
            Panel panel = new Panel() {
                BackColor = OCL_UI.Theme.Current.Layer1BGC,
                Width = _projectsPanel.Width, Height = _projectsPanel.Height,
            };
            Size labelSize = new Size( 500, 100 );
            // Centres the label. For example, an 800×600 panel gives the label a location of (150,
            // 250).
            int labelX = panel.Width / 2 - ( labelSize.Width / 2 );
            int labelY = panel.Height / 2 - ( labelSize.Height / 2 );
            Label label = new Label()
            {
                Text = "Loading project...",
                Anchor = AnchorStyles.Left | AnchorStyles.Right,
                Size = labelSize,
                Location = new Point( labelX, labelY ),
                Font = new Font( OCL_UI.Theme.Current.FontName, 14, FontStyle.Bold ),
                TextAlign = ContentAlignment.MiddleCenter,
                ForeColor = OCL_UI.Theme.Current.LabelTC,
                BackColor = OCL_UI.Theme.Current.TileBGC
            };
            panel.Controls.Add( label );

            // Removes whatever is shown, including a project view, but leaves ProjectViews
            // untouched.
            _projectsPanel.Controls.Clear();
            _projectsPanel.Controls.Add( panel );
        }

        public void ClearLoadingMessage()
        {
            // Removes the loading panel or anything else shown. ProjectViews is not changed, and
            // nothing is re-added here.
            _projectsPanel.Controls.Clear();
        }

        private void InitializeView()
        {
            // AllowDrop is needed for the panel to raise the drag events wired below.
            _projectsPanel = new FlowLayoutPanel() {
                Name = "projectsFlowLayoutPanel",
                BackColor = OCL_UI.Theme.Current.Layer1BGC,
                Dock = DockStyle.Fill,
                AllowDrop = true
            };
            // Hides the horizontal scrollbar.
            _projectsPanel.HorizontalScroll.Visible = false;
            _projectsPanel.ClientSizeChanged += ProjectsPanel_ClientSizeChanged;
            _projectsPanel.DragDrop += ProjectsPanel_DragDrop;
            _projectsPanel.DragEnter += ProjectsPanel_DragEnter;
            _projectsPanel.DragLeave += ProjectsPanel_DragLeave;

            Controls.Add( _projectsPanel );
        }

        private void RefreshProjectsPanel()
        {
        }

        private void ProjectsPanel_DragLeave( object sender, EventArgs e )
        {
            // The panel, not this control, is passed on as sender. A subscriber's exception is
            // logged here instead of escaping the event.
            try
            {
                Log.Verbose( "ProjectsPanel_DragLeave" );
                ProjectViewDragLeave?.Invoke( sender, e );
            }
            catch( Exception ex )
            {
                Log.Error( ex, "Error during ProjectsPanel_DragLeave" );
            }
        }

        private void ProjectsPanel_DragDrop( object sender, DragEventArgs e )
        {
            try
            {
                Log.Verbose( "ProjectsPanel_DragDrop" );
                ProjectViewDragDrop?.Invoke( sender, e );
            }
            catch( Exception ex )
            {
                Log.Error( ex, "Error during ProjectsPanel_DragDrop" );
            }
        }

        private void ProjectsPanel_DragEnter( object sender, DragEventArgs e )
        {
            try
            {
                Log.Verbose( "ProjectsPanel_DragEnter" );
                ProjectViewDragEnter?.Invoke( sender, e );
            }
            catch( Exception ex )
            {
                Log.Error( ex, "Error during ProjectsPanel_DragEnter" );
            }
        }

        private void ProjectsPanel_ClientSizeChanged( object sender, EventArgs e )
        {
            try
            {
                Log.Verbose( "ProjectsPanel_ClientSizeChanged" );
                // Each project view re-lays itself out for the panel's new client size.
                foreach( ProjectView view in ProjectViews )
                {
                    view.RefreshView();
                }
            }
            catch (Exception ex)
            {
                Log.Error( ex, "Error during ProjectsPanel_ClientSizeChanged" );
            }
        }

        private void ProjectsView_Load( object sender, EventArgs e )
        {
            try
            {
                Log.Verbose( "ProjectsView_Load" );
                // Applies the theme background once the control loads.
                BackColor = OCL_UI.Theme.Current.Layer1BGC;
            }
            catch (Exception ex)
            {
                Log.Error( ex, "Error during ProjectsView_Load" );
            }
        }
    }
}
