using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DRAREREX.BusinessLayer.Contracts.MonitorContainer;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.Utility.DependencyInjector;
using garvito.ngp.BusinessLayer;

namespace NVMP
{
   /// <summary>
   /// The prototype's main window: the domain's cameras and VMDA databases, the monitor drawn in a GL control, the
   /// view layouts (1, 4, 6, 9 or 16 views, each showing a camera live in list order), and the time compressor: the
   /// CompressorParams dialog picks a camera, the number of objects and how many days back to start, and the compressed
   /// recordings play, pause and step in a single view.
   /// </summary>
   public class FormMain : Form
   {
      private static readonly int[] LAYOUTS = { 0, 1, 2, 3, 7 };

      private readonly List< ICamera > _sources;
      private readonly LayoutManager _layoutManager = new LayoutManager();
      private readonly List< Guid > _live = new List< Guid >();
      private CorbaRoot _corbaRoot;
      private IMonitorContainer _monitor;
      private Drawer _drawer;
      private CompressorController _compressor;
      private bool _compressing;
      private ICamera _recent;

      public FormMain( string address, int port, List< ICamera > sources, List< IVmdaDatabase > dbs, IRoot system )
      {
         _sources = sources;
         InitializeComponent();
         Text = string.Format( "NVMP - {0}:{1}", address, port );
         camerasList.DisplayMember = "Name";
         camerasList.Items.AddRange( sources.ToArray() );
         databasesList.DisplayMember = "Name";
         databasesList.Items.AddRange( dbs.ToArray() );
         foreach ( int layout in LAYOUTS )
            layoutsBox.Items.Add( string.Format( "{0} views", _layoutManager.GetViewCount( layout ) ) );
      }

      /// <summary>The monitor and its drawing start once the GL control has its context.</summary>
      protected override void OnShown( EventArgs e )
      {
         base.OnShown( e );
         ServiceLocator.RegisterInstance< IMonitor >( new Monitor( false ) );
         _corbaRoot = new CorbaRoot( string.Empty, LogLevel.INFO );
         _corbaRoot.Initialize();
         _monitor = new MonitorContainer( _corbaRoot );
         _drawer = new Drawer( _monitor, glMonitor, _layoutManager );
         _compressor = new CompressorController( _monitor, glMonitor, _drawer );
         layoutsBox.SelectedIndex = 0;
         _drawer.Start();
         UpdateButtons();
      }

      /// <summary>Drawing stops while the GL control still has its window.</summary>
      protected override void OnFormClosing( FormClosingEventArgs e )
      {
         base.OnFormClosing( e );
         if ( e.Cancel || _drawer == null )
            return;
         DisconnectLive();
         _compressor.Dispose();
         _drawer.Dispose();
         _monitor.Dispose();
         _corbaRoot.Dispose();
         _drawer = null;
      }

      /// <summary>
      /// Shows the cameras live in the chosen layout, one a view (view n is the monitor's port n + 1: its viewport ids
      /// start at 1); compressed playback ends.
      /// </summary>
      private void layoutsBox_SelectedIndexChanged( object sender, EventArgs e )
      {
         if ( _drawer == null || layoutsBox.SelectedIndex < 0 )
            return;
         _compressor.Dispose();
         _compressing = false;
         DisconnectLive();
         int layout = LAYOUTS[ layoutsBox.SelectedIndex ];
         _drawer.Layout = layout;
         for ( int view = 0; view < _sources.Count && _layoutManager.IsViewEnabled( layout, view ); view++ )
         {
            Guid connection = Guid.NewGuid();
            _live.Add( connection );
            _monitor.ConnectLive( connection, view + 1, SourceOf( _sources[ view ] ), 0, 0, ViewParams( layout, view ) );
         }
         _drawer.Clean();
         UpdateButtons();
      }

      private void DisconnectLive()
      {
         for ( int view = 0; view < _live.Count; view++ )
            _monitor.DisconnectLive( _live[ view ], new[] { view + 1 } );
         _live.Clear();
      }

      private static string SourceOf( ICamera camera )
      {
         return "hosts/" + camera.Host.Name + "/Cameras/" + camera.Name;
      }

      private VideoRenderToTextureParams ViewParams( int layout, int view )
      {
         LayoutManager.ViewPosition position = _layoutManager.GetViewGeometry( layout, view, glMonitor.Width, glMonitor.Height );
         return new VideoRenderToTextureParams( position.w, position.h, ( int )_drawer.GetTexture( ( short )view ), true, EStream.Auto );
      }

      private void glMonitor_Resize( object sender, EventArgs e )
      {
         if ( _drawer == null )
            return;
         if ( _compressing )
            _compressor.ResetRenderingParams();
         for ( int view = 0; view < _live.Count; view++ )
            _monitor.SetPortParams( view + 1, ViewParams( _drawer.Layout, view ) );
      }

      /// <summary>Asks for a camera, object count and start, and plays its recordings time-compressed in one view.</summary>
      private void compressButton_Click( object sender, EventArgs e )
      {
         using ( CompressorParams dialog = new CompressorParams( _sources, _recent ) )
         {
            if ( dialog.ShowDialog( this ) != DialogResult.OK )
               return;
            _recent = dialog.Source;
            layoutsBox.SelectedIndexChanged -= layoutsBox_SelectedIndexChanged;
            layoutsBox.SelectedIndex = 0;
            layoutsBox.SelectedIndexChanged += layoutsBox_SelectedIndexChanged;
            DisconnectLive();
            _drawer.Layout = 0;
            _drawer.Clean();
            _drawer.Progress = new ProgressController( this, progressBar );
            _compressor.Reset( dialog.Source, dialog.StartPoint, dialog.MaxObjects );
            _compressing = true;
            statusLabel.Text = string.Format( "{0}: {1} objects from {2:g}", dialog.Source.Name, dialog.MaxObjects, dialog.StartPoint.ToLocalTime() );
            if ( dialog.PlayImmediately )
               _compressor.Play();
         }
         UpdateButtons();
      }

      private void playButton_Click( object sender, EventArgs e )
      {
         _compressor.Play();
         UpdateButtons();
      }

      private void pauseButton_Click( object sender, EventArgs e )
      {
         _compressor.Pause();
         UpdateButtons();
      }

      private void stepButton_Click( object sender, EventArgs e )
      {
         _compressor.NextFrame();
         UpdateButtons();
      }

      private void UpdateButtons()
      {
         playButton.Enabled = _compressing && !_compressor.IsRunning;
         pauseButton.Enabled = _compressing && _compressor.IsRunning;
         stepButton.Enabled = _compressing;
         if ( !_compressing )
            statusLabel.Text = string.Format( "{0} cameras live", _live.Count );
      }

      #region Designer generated code

      private void InitializeComponent()
      {
         this.toolStrip = new System.Windows.Forms.ToolStrip();
         this.layoutsBox = new System.Windows.Forms.ToolStripComboBox();
         this.compressButton = new System.Windows.Forms.ToolStripButton();
         this.playButton = new System.Windows.Forms.ToolStripButton();
         this.pauseButton = new System.Windows.Forms.ToolStripButton();
         this.stepButton = new System.Windows.Forms.ToolStripButton();
         this.split = new System.Windows.Forms.SplitContainer();
         this.camerasLabel = new System.Windows.Forms.Label();
         this.camerasList = new System.Windows.Forms.ListBox();
         this.databasesLabel = new System.Windows.Forms.Label();
         this.databasesList = new System.Windows.Forms.ListBox();
         this.glMonitor = new NVMP.GlMonitorControl();
         this.statusStrip = new System.Windows.Forms.StatusStrip();
         this.statusLabel = new System.Windows.Forms.ToolStripStatusLabel();
         this.progressBar = new System.Windows.Forms.ToolStripProgressBar();
         this.toolStrip.SuspendLayout();
         this.split.Panel1.SuspendLayout();
         this.split.Panel2.SuspendLayout();
         this.split.SuspendLayout();
         this.statusStrip.SuspendLayout();
         this.SuspendLayout();
         // 
         // toolStrip
         // 
         this.toolStrip.Items.AddRange( new System.Windows.Forms.ToolStripItem[] { this.layoutsBox, this.compressButton, this.playButton, this.pauseButton, this.stepButton } );
         this.toolStrip.Name = "toolStrip";
         // 
         // layoutsBox
         // 
         this.layoutsBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
         this.layoutsBox.Name = "layoutsBox";
         this.layoutsBox.SelectedIndexChanged += new System.EventHandler( this.layoutsBox_SelectedIndexChanged );
         // 
         // compressButton
         // 
         this.compressButton.Name = "compressButton";
         this.compressButton.Text = "Compress time...";
         this.compressButton.Click += new System.EventHandler( this.compressButton_Click );
         // 
         // playButton
         // 
         this.playButton.Name = "playButton";
         this.playButton.Text = "Play";
         this.playButton.Click += new System.EventHandler( this.playButton_Click );
         // 
         // pauseButton
         // 
         this.pauseButton.Name = "pauseButton";
         this.pauseButton.Text = "Pause";
         this.pauseButton.Click += new System.EventHandler( this.pauseButton_Click );
         // 
         // stepButton
         // 
         this.stepButton.Name = "stepButton";
         this.stepButton.Text = "Step";
         this.stepButton.Click += new System.EventHandler( this.stepButton_Click );
         // 
         // split
         // 
         this.split.Dock = System.Windows.Forms.DockStyle.Fill;
         this.split.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
         this.split.Name = "split";
         this.split.Size = new System.Drawing.Size( 1024, 590 );
         this.split.Panel1.Controls.Add( this.databasesList );
         this.split.Panel1.Controls.Add( this.databasesLabel );
         this.split.Panel1.Controls.Add( this.camerasList );
         this.split.Panel1.Controls.Add( this.camerasLabel );
         this.split.Panel2.Controls.Add( this.glMonitor );
         this.split.SplitterDistance = 180;
         // 
         // camerasLabel
         // 
         this.camerasLabel.Dock = System.Windows.Forms.DockStyle.Top;
         this.camerasLabel.Name = "camerasLabel";
         this.camerasLabel.Text = "Cameras:";
         // 
         // camerasList
         // 
         this.camerasList.Dock = System.Windows.Forms.DockStyle.Top;
         this.camerasList.Height = 200;
         this.camerasList.Name = "camerasList";
         // 
         // databasesLabel
         // 
         this.databasesLabel.Dock = System.Windows.Forms.DockStyle.Top;
         this.databasesLabel.Name = "databasesLabel";
         this.databasesLabel.Text = "VMDA databases:";
         // 
         // databasesList
         // 
         this.databasesList.Dock = System.Windows.Forms.DockStyle.Fill;
         this.databasesList.Name = "databasesList";
         // 
         // glMonitor
         // 
         this.glMonitor.Dock = System.Windows.Forms.DockStyle.Fill;
         this.glMonitor.Name = "glMonitor";
         this.glMonitor.Resize += new System.EventHandler( this.glMonitor_Resize );
         // 
         // statusStrip
         // 
         this.statusStrip.Items.AddRange( new System.Windows.Forms.ToolStripItem[] { this.statusLabel, this.progressBar } );
         this.statusStrip.Name = "statusStrip";
         // 
         // statusLabel
         // 
         this.statusLabel.Name = "statusLabel";
         // 
         // progressBar
         // 
         this.progressBar.Name = "progressBar";
         this.progressBar.Step = 10;
         this.progressBar.Visible = false;
         // 
         // FormMain
         // 
         this.ClientSize = new System.Drawing.Size( 1024, 640 );
         this.Controls.Add( this.split );
         this.Controls.Add( this.statusStrip );
         this.Controls.Add( this.toolStrip );
         this.Name = "FormMain";
         this.toolStrip.ResumeLayout( false );
         this.toolStrip.PerformLayout();
         this.split.Panel1.ResumeLayout( false );
         this.split.Panel2.ResumeLayout( false );
         this.split.ResumeLayout( false );
         this.statusStrip.ResumeLayout( false );
         this.statusStrip.PerformLayout();
         this.ResumeLayout( false );
         this.PerformLayout();
      }

      private System.Windows.Forms.ToolStrip toolStrip;
      private System.Windows.Forms.ToolStripComboBox layoutsBox;
      private System.Windows.Forms.ToolStripButton compressButton;
      private System.Windows.Forms.ToolStripButton playButton;
      private System.Windows.Forms.ToolStripButton pauseButton;
      private System.Windows.Forms.ToolStripButton stepButton;
      private System.Windows.Forms.SplitContainer split;
      private System.Windows.Forms.Label camerasLabel;
      private System.Windows.Forms.ListBox camerasList;
      private System.Windows.Forms.Label databasesLabel;
      private System.Windows.Forms.ListBox databasesList;
      private GlMonitorControl glMonitor;
      private System.Windows.Forms.StatusStrip statusStrip;
      private System.Windows.Forms.ToolStripStatusLabel statusLabel;
      private System.Windows.Forms.ToolStripProgressBar progressBar;

      #endregion
   }
}
