/*
 * Builds the application's UI elements on request: graphic controls drawn through renderer
 * objects, video frames with their renderers, and WinForms controls, editors and dialogs, all
 * behind three factory contracts implemented by this one class. Most Create methods pair one new
 * control with a renderer built for that call alone; renderers are not reused across calls, except
 * the shared WatermarkRenderer.Instance. Most graphic controls also receive the factory itself, so
 * they can ask it for child controls, layers and renderers. Some receive only LayerFactory. The
 * constructor creates the layer, primitive and bookmark primitive factories once, for the
 * factory's whole lifetime. The comment primitive factory is built on its first read. A few
 * methods build composites by calling sibling Create methods first, among them the number picker,
 * the discrete slider and the sensor view.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects.BoardParams;
using DRAREREX.BusinessLayer.Contracts.Map;
using DRAREREX.Framework.UI.Component.ToolTipProcessor;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.Joystick;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.Contracts.Map;
using DRAREREX.Framework.UI.Contracts.ToolTipProcessor;
using DRAREREX.Framework.UI.Contracts.WinFormsControls;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.ArchiveConfigurationDialog;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DetectorsConfigurationDialog;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DeviceConfigurationDialog;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DeviceConfigurationDialog.DiscoveredIpDevicesView;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.GeneralConfigurationDialog;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.JournalSystemDialog;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.PermissionsConfigurationDialog;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.FileBrowser;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.Pickers;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.TextEditorControl;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.AlertView;
using DRAREREX.Framework.UI.Contracts.GraphicControls.AreaZoomView;
using DRAREREX.Framework.UI.Contracts.GraphicControls.ArchivePanel;
using DRAREREX.Framework.UI.Contracts.GraphicControls.ArchivePanel.SearchFragments;
using DRAREREX.Framework.UI.Contracts.GraphicControls.AutoLayoutPanel;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button.AnimatedButton;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button.CompositeBackgroundButton;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button.DropDownButton;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button.ImageButton;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button.SlideButtonContainer;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button.ToggleButton;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Calendar;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Chart;
using DRAREREX.Framework.UI.Contracts.GraphicControls.CollapsiblePanel;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Combobox;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Container;
using DRAREREX.Framework.UI.Contracts.GraphicControls.ContextMenu;
using DRAREREX.Framework.UI.Contracts.GraphicControls.ControlToolbar;
using DRAREREX.Framework.UI.Contracts.GraphicControls.DesktopLayout;
using DRAREREX.Framework.UI.Contracts.GraphicControls.DeviceInfo;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Dialer;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Dialog;
using DRAREREX.Framework.UI.Contracts.GraphicControls.DigitalZoom;
using DRAREREX.Framework.UI.Contracts.GraphicControls.EventFilterDialog;
using DRAREREX.Framework.UI.Contracts.GraphicControls.ImageBox;
using DRAREREX.Framework.UI.Contracts.GraphicControls.InfoPanel;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Label;
using DRAREREX.Framework.UI.Contracts.GraphicControls.LayoutMenu;
using DRAREREX.Framework.UI.Contracts.GraphicControls.LayoutSelector;
using DRAREREX.Framework.UI.Contracts.GraphicControls.ListView;
using DRAREREX.Framework.UI.Contracts.GraphicControls.MapDialog;
using DRAREREX.Framework.UI.Contracts.GraphicControls.MapPreview;
using DRAREREX.Framework.UI.Contracts.GraphicControls.MapToolbar;
using DRAREREX.Framework.UI.Contracts.GraphicControls.NotificationPanel;
using DRAREREX.Framework.UI.Contracts.GraphicControls.PanelSelector;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Picker;
using DRAREREX.Framework.UI.Contracts.GraphicControls.PlayControl;
using DRAREREX.Framework.UI.Contracts.GraphicControls.PresetListView;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Pseudo3DControl.Joystick;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Pseudo3DControl.Lever;
using DRAREREX.Framework.UI.Contracts.GraphicControls.RollupPanel;
using DRAREREX.Framework.UI.Contracts.GraphicControls.SaveInfoPanel;
using DRAREREX.Framework.UI.Contracts.GraphicControls.ScrollBar;
using DRAREREX.Framework.UI.Contracts.GraphicControls.SearchToolbar;
using DRAREREX.Framework.UI.Contracts.GraphicControls.ShareLayoutDialog;
using DRAREREX.Framework.UI.Contracts.GraphicControls.SideToolbar;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Slider;
using DRAREREX.Framework.UI.Contracts.GraphicControls.SoundLevel;
using DRAREREX.Framework.UI.Contracts.GraphicControls.SystemToolbar;
using DRAREREX.Framework.UI.Contracts.GraphicControls.TabbedToolbar;
using DRAREREX.Framework.UI.Contracts.GraphicControls.TagNTrack;
using DRAREREX.Framework.UI.Contracts.GraphicControls.TelemetryPanel;
using DRAREREX.Framework.UI.Contracts.GraphicControls.TimeBox;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Timeline.Archive;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Timeline.Horizontal;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Timeline.TrackUI;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Bookmark;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Bookmark.Primitive;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Bookmark.Primitive.StaticPrimitive;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Comment;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Comment.Primitive;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Comment.Primitive.StaticPrimitive;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.EquipmentMonitor;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Substrate;
using DRAREREX.Framework.UI.Contracts.GraphicControls.PrimitiveView.HsvControl;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Substrate.ArchiveToolbar;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame.PTZ;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame.Renderer;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;
using DRAREREX.Framework.UI.Contracts.TopPanel;
using DRAREREX.Framework.UI.Component;
using DRAREREX.Framework.UI.GraphicControls.OpenGL.Renderers.StatusButton;
using DRAREREX.Framework.UI.GraphicControls.RollupPanel;
using DRAREREX.Framework.UI.GraphicControls.VideoChannel.Bookmark.Primitive;
using DRAREREX.Framework.UI.GraphicControls.VideoChannel.Substrate.ArchiveToolbar;
using DRAREREX.Framework.UI.GraphicControls.VideoFrame;

using DeviceConfigDialogView = DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.DeviceConfigurationDialog.DeviceConfigurationDialog;
using Renderers = DRAREREX.Framework.UI.GraphicControls.OpenGL.Renderers;
using DRAREREX.Framework.UI.WinFormControls;
using DRAREREX.Framework.UI.WinFormControls.TextEditorControl;
using DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.DeviceConfigurationDialog.DiscoveredIpDeviceControlls;
using DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.ArchiveConfigurationDialog;
using DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.DetectorsConfigurationDialog;
using DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.GeneralConfigurationDialog;
using DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.JournalSystemDialog;
using Norvivio.Bl.Bookmarks;
using DRAREREX.Framework.UI.GraphicControls.VideoChannel.Bookmark;
using DRAREREX.Framework.UI.GraphicControls.VideoChannel.Bookmark.Primitive.Editable;
using DRAREREX.Framework.UI.GraphicControls.VideoChannel.Bookmark.Primitive.Static;
using DRAREREX.Framework.UI.GraphicControls.VideoChannel;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;
using DRAREREX.Framework.UI.WinFormControls.ListView;
using DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel;
using DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.PermissionsConfigurationDialog;
using DRAREREX.Framework.UI.Contracts.GraphicControls.UniversalControls;
using DRAREREX.Framework.UI.GraphicControls.UniversalControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button.VideoStateSwitcher;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Export;
using DRAREREX.Framework.UI.Contracts.GraphicControls.ToolTipControl;
using DRAREREX.Framework.UI.Contracts.GraphicControls.ImmersionModeVideoPoint;
using System.Windows.Forms.VisualStyles;
using DRAREREX.Framework.UI.GraphicControls;
using DRAREREX.System.Video.Controls.Monitor.Board;

#endregion
namespace DRAREREX.Framework.UI.Factories
{
    /// <summary>
    /// Фабрика элементов управления приложения.
    /// </summary>
    public partial class UIControlsFactory : IUIControlsFactory, IGraphicControlsFactory, IWinFormsControlsFactory
    {
        /// <summary>
        /// Compile-time constant. Code that tests it is compiled against the literal false, so a
        /// different value takes effect only after this assembly is rebuilt.
        /// </summary>
        private const bool BUFFERING_SUPPORT = false;

        #region IGraphicControlsFactory Members

        /// <summary>
        /// Chart backgrounds and counter board charts each get their own chart renderer class. The
        /// factory is passed as the last argument rather than LayerFactory.
        /// </summary>
        public IChartBackground CreateChartBackground(string skinId)
        {
            return new GraphicControls.Chart.ChartBackground(skinId, new GraphicControls.OpenGL.Renderers.Chart.ChartBackgroundlRenderer(), this);
        }
        public ICounterBoardChart CreateCounterBoardChart(string skinId)
        {
            return new GraphicControls.Chart.CounterBoardChart(skinId, new GraphicControls.OpenGL.Renderers.Chart.CounterBoardChartRenderer(), this);
        }

        /// <summary>
        /// The big and normal host status buttons use the same renderer class, but each call
        /// constructs a separate renderer. The local is typed by its interface, so another
        /// IHostStatusButtonRenderer implementation could be substituted here without touching the
        /// button constructor call.
        /// </summary>
        public IHostStatusButton CreateBigHostStatusButton(string skinId)
        {          
            IHostStatusButtonRenderer renderer = new HostStatusButtonRenderer();
            return new GraphicControls.DeviceInfo.BigHostStatusButton(skinId, this, renderer);
        }

        public IHostStatusButton CreateHostStatusButton(string skinId)
        {
            IHostStatusButtonRenderer renderer = new HostStatusButtonRenderer();
            return new GraphicControls.DeviceInfo.HostStatusButton(skinId, this, renderer);
        }

        /// <summary>
        /// Mirrors the host status buttons for cameras: one new CameraStatusButtonRenderer per
        /// call. The big and normal variants differ only in the class instantiated, and both take
        /// skin id, factory and renderer in that order.
        /// </summary>
        public ICameraStatusButton CreateBigCameraStatusButton(string skinId)
        {
            ICameraStatusButtonRenderer renderer = new CameraStatusButtonRenderer();
            return new GraphicControls.DeviceInfo.BigCameraStatusButton(skinId, this, renderer);
        }

        public ICameraStatusButton CreateCameraStatusButton(string skinId)
        {
            ICameraStatusButtonRenderer renderer = new CameraStatusButtonRenderer();
            return new GraphicControls.DeviceInfo.CameraStatusButton(skinId, this, renderer);
        }

        /// <summary>
        /// The footer panel takes its renderer first and the factory second, the reverse of the
        /// status buttons above. Argument order follows each control's own constructor, so a line
        /// copied between methods must be checked against that constructor.
        /// </summary>
        public IStatusFooterPanel CreateStatusFooterPanel()
        {
            return new StatusFooterPanel(new GraphicControls.OpenGL.Renderers.GraphicControlRenderer(), this);
        }

        /// <summary>
        /// This substrate and the search, archive, live-only and immersion editing substrates below
        /// all take the same general control renderer type and the factory. Only the concrete
        /// substrate class tells them apart.
        /// </summary>
        public IEditingModeSubstrate CreateEditingModeSubstrate(string skinId)
        {
            GraphicControls.OpenGL.Renderers.GraphicControlRenderer renderer = new GraphicControls.OpenGL.Renderers.GraphicControlRenderer();

            return new GraphicControls.VideoChannel.Substrate.CustomSubstrate.EditingModeSubstrate(skinId, renderer, this);
        }

        public ISearchSubstrate CreateSearchSubstrate(string skinId)
        {
            GraphicControls.OpenGL.Renderers.GraphicControlRenderer renderer = new GraphicControls.OpenGL.Renderers.GraphicControlRenderer();

            return new GraphicControls.VideoChannel.Substrate.CustomSubstrate.SearchModeSubstrate(skinId, renderer, this);
        }

        public IArchiveSubstrate CreateArchiveSubstrate(string skinId)
        {
            GraphicControls.OpenGL.Renderers.GraphicControlRenderer renderer = new GraphicControls.OpenGL.Renderers.GraphicControlRenderer();

            return new GraphicControls.VideoChannel.Substrate.CustomSubstrate.ArchiveSubstrate(skinId, renderer, this);
        }

        public ILiveOnlySubstrate CreateLiveOnlySubstrate(string skinId)
        {
            GraphicControls.OpenGL.Renderers.GraphicControlRenderer renderer = new GraphicControls.OpenGL.Renderers.GraphicControlRenderer();

            return new GraphicControls.VideoChannel.Substrate.CustomSubstrate.LiveOnlySubstrate(skinId, renderer, this);
        }

        /// <summary>
        /// The HSV control and the substrate background get LayerFactory instead of the factory
        /// itself. Through their constructor arguments they can reach layers but not the other
        /// Create methods. The HSV control takes no skin id at all.
        /// </summary>
        public IHsvControl CreateHSVControl()
        {
            return new GraphicControls.HSVControl.HsvControl(new GraphicControls.OpenGL.Renderers.HsvControlRenderer(), this.LayerFactory);
        }

        public ISubstrateBackground CreateSubstrateBackground(string skinId)
        {
            return new GraphicControls.VideoChannel.Substrate.SubstrateBackground(skinId, new GraphicControls.OpenGL.Renderers.SubstrateBackgroundRenderer(), this.LayerFactory);
        }

        public IBaseCustomSubstrate CreateImmersionEditingModeSubstrate(string skinId)
        {
            GraphicControls.OpenGL.Renderers.GraphicControlRenderer renderer = new GraphicControls.OpenGL.Renderers.GraphicControlRenderer();

            return new GraphicControls.VideoChannel.Substrate.CustomSubstrate.ImmersionEditingModeSubstrate(skinId, renderer, this);
        }

        /// <summary>
        /// Set once in the constructor. The private setters keep callers from replacing these
        /// afterwards, so each control built by this instance that reads them sees the same
        /// objects.
        /// </summary>
        public IGraphicControlLayerFactory LayerFactory { get; private set; }
        public IPrimitiveFactory PrimitiveFactory { get; private set; }

		/// <summary>
		/// Assignment order matters. LayerFactory is set before PrimitiveFactory and
		/// BookmarkPrimitiveFactory receive this, so both of them find a non-null LayerFactory if
		/// they read it while being built. BookmarkPrimitiveFactory is still null while
		/// PrimitiveFactory is being constructed.
		/// </summary>
		public UIControlsFactory()
        {
            this.LayerFactory = new GraphicControlLayerFactory();
            this.PrimitiveFactory = new PrimitiveFactory(this);
            this.BookmarkPrimitiveFactory = new BookmarkPrimitiveFactory(this);
        }

        /// <summary>
        /// Declared after the constructor but assigned inside it. Unlike CommentPrimitiveFactory
        /// above, it has no fallback that creates it on demand.
        /// </summary>
        public IBookmarkPrimitiveFactory BookmarkPrimitiveFactory { get; private set; }

        #region Comments

        /// <summary>
        /// The comment chain (133 VideoChannel/Comment, the older generation of the bookmarks) asks
        /// for these; the factory is made at its first use.
        /// </summary>
        public ICommentPrimitiveFactory CommentPrimitiveFactory => _commentPrimitiveFactory ?? (_commentPrimitiveFactory = new CommentPrimitiveFactory(this));

        /// <summary>
        /// Holds the comment primitive factory. It stays null until the first read of
        /// CommentPrimitiveFactory, which constructs one with this factory and stores it here
        /// through the null-coalescing expression. Every later read returns the stored instance.
        /// </summary>
        private ICommentPrimitiveFactory _commentPrimitiveFactory;

        /// <summary>
        /// The drawing area comes from the caller. The factory neither creates nor keeps it; it
        /// only hands it to the editor together with a new general renderer.
        /// </summary>
        public ICommentPrimitiveEditor CreateCommentPrimitiveEditor(string skinId, IVideoFrameDrawingArea drawingArea)
        {
            Renderers.GraphicControlRenderer renderer = new Renderers.GraphicControlRenderer();
            return new GraphicControls.VideoChannel.Comment.Primitive.CommentPrimitiveEditor(skinId, renderer, this, drawingArea);
        }

        /// <summary>
        /// All view content comes from the caller. Title, text and primitive are forwarded
        /// unchanged, and isClosable is passed on as given.
        /// </summary>
        public ICommentView CreateCommentView(string skinId, string title, string text, ICommentPrimitive primitive, bool isClosable)
        {
            Renderers.GraphicControlRenderer renderer = new Renderers.GraphicControlRenderer();
            return new GraphicControls.VideoChannel.Comment.CommentView(skinId, renderer, this, title, text, primitive, isClosable);
        }

        /// <summary>
        /// domain and linkedToVideoChannel are forwarded to the dialog as given; the factory
        /// inspects neither.
        /// </summary>
        public ICommentDialog CreateCommentDialog(string skinId, string domain, bool linkedToVideoChannel)
        {
            Renderers.GraphicControlRenderer renderer = new Renderers.GraphicControlRenderer();
            return new GraphicControls.VideoChannel.Comment.CommentDialog(skinId, renderer, this, domain, linkedToVideoChannel);
        }

        /// <summary>
        /// The time position is the first argument here, ahead of the skin id, unlike most Create
        /// methods. CreateBookmarkDialogTimePoint below keeps the same order.
        /// </summary>
        public ICommentDialogMaskItem CreateCommentDialogMaskItem(DateTime position, string skinId)
        {
            Renderers.GraphicControlRenderer renderer = new Renderers.GraphicControlRenderer();
            return new GraphicControls.VideoChannel.Comment.CommentDialogMaskItem(position, skinId, renderer, this);
        }

        #endregion

        #region Bookmarks

        /// <summary>
        /// Counterpart of CreateCommentPrimitiveEditor for bookmarks: a caller-supplied drawing
        /// area plus a new general renderer, with the factory in between.
        /// </summary>
        public IBookmarkPrimitiveEditor CreateBookmarkPrimitiveEditor(string skinId, IVideoFrameDrawingArea drawingArea)
        {
            GraphicControls.OpenGL.Renderers.GraphicControlRenderer renderer = new GraphicControls.OpenGL.Renderers.GraphicControlRenderer();

            return new GraphicControls.VideoChannel.Bookmark.Primitive.BookmarkPrimitiveEditor(skinId, renderer, this, drawingArea);
        }
        /// <summary>
        /// The export editor takes no drawing area, unlike the bookmark editor above it. It gets
        /// only skin id, renderer and factory.
        /// </summary>
        public IExportPrimitiveEditor CreateExportPrimitiveEditor(string skinId)
        {
            GraphicControls.OpenGL.Renderers.GraphicControlRenderer renderer = new GraphicControls.OpenGL.Renderers.GraphicControlRenderer();

            return new GraphicControls.Dialog.ExportPrimitiveEditor(skinId, renderer, this);
        }

        /// <summary>
        /// The bookmark list view takes the factory before its renderer and has no skin id
        /// parameter.
        /// </summary>
        public IBookmarkListView CreateBookmarkListView()
        {
            return new        GraphicControls.BookmarkList.Views.BookmarkListView(this, new GraphicControls.OpenGL.Renderers.GraphicControlRenderer());
        }

        /// <summary>
        /// Bookmark views are drawn with an image button renderer rather than the general control
        /// renderer, and take no skin id. The bookmark, its primitive and the collapsible flag all
        /// come from the caller.
        /// </summary>
        public IBookmarkView CreateBookmarkView(Bookmark bookmark, IBookmarkPrimitive primitive, bool collapsible)
        {
            Renderers.ImageButtonRenderer imageButtonRenderer = new Renderers.ImageButtonRenderer();
            return new GraphicControls.VideoChannel.Bookmark.BookmarkView(imageButtonRenderer, this, bookmark, primitive, collapsible);
        }

        /// <summary>
        /// The edit dialog has no skin id parameter. The bookmark passed in is handed to the dialog
        /// as it is, and linkedToVideoChannel is forwarded unchanged.
        /// </summary>
        public IBookmarkEditDialog CreateBookmarkDialog(Bookmark bookmark, bool linkedToVideoChannel)
        {
            Renderers.GraphicControlRenderer renderer = new Renderers.GraphicControlRenderer();
            return new GraphicControls.VideoChannel.Bookmark.BookmarkEditDialog(this, renderer, bookmark, linkedToVideoChannel);
        }
        public IDisarmForTimeDialog CreateDisarmForTimeDialog(string cameraName)
        {
            Renderers.GraphicControlRenderer renderer = new Renderers.GraphicControlRenderer();
            // The skin id here is fixed in code rather than taken from the caller, so every disarm
            // dialog uses the same skin and only the camera name varies.
            return new GraphicControls.Dialog.DisarmForTimeDialog("{8D2F4B3C-9A1E-4F2D-B3C5-7E8F9A0B1C2D}", this, renderer, cameraName);
        }
        /// <summary>
        /// Returned through the general IBookmarkDialog contract rather than the edit dialog
        /// contract, so callers see only what that interface exposes.
        /// </summary>
        public IBookmarkDialog CreateRemoveBookmarkDialog(Bookmark bookmark)
        {
            Renderers.GraphicControlRenderer renderer = new Renderers.GraphicControlRenderer();
            return new GraphicControls.VideoChannel.Bookmark.RemoveBookmarkDialog(this, renderer, bookmark);
        }

        /// <summary>
        /// The alarm comment dialog and the alert escalate dialog below take nothing besides the
        /// factory and a new renderer.
        /// </summary>
        public IAlarmCommentDialog CreateAlertCommentDialog()
        {
            Renderers.GraphicControlRenderer renderer = new Renderers.GraphicControlRenderer();
            return new GraphicControls.VideoChannel.Bookmark.AlarmCommentDialog(this, renderer);
        }

        public IAlertEscalateDialog CreateAlertEscalateDialog()
        {
            return new GraphicControls.AlertView.AlertEscalateDialog(this, new Renderers.GraphicControlRenderer());
        }

        /// <summary>
        /// The return type is written through Contracts.GraphicControls.Dialog. The implementation
        /// takes skin id, factory and renderer, in that order.
        /// </summary>
        public Contracts.GraphicControls.Dialog.IArchiveDeleteIntervalDialog CreateArchiveDeleteIntervalDialog(string skinId)
        {
            var renderer = new Renderers.GraphicControlRenderer();
            return new GraphicControls.Dialog.ArchiveDeleteIntervalDialog(skinId, this, renderer);
        }

        /// <summary>
        /// The hot key command is forwarded to the dialog without being read by the factory.
        /// </summary>
        public IHotKeyCommandDialog CreateHotKeyCommandDialog(string skinId, IHotKeyCommand command)
        {
            GraphicControls.OpenGL.Renderers.GraphicControlRenderer renderer = new GraphicControls.OpenGL.Renderers.GraphicControlRenderer();
            return new GraphicControls.Dialog.HotKeyCommandDialog(skinId, this, renderer, command);
        }

        public IReplicateDialog CreateReplicateDialog(string skinId)
        {
            GraphicControls.OpenGL.Renderers.GraphicControlRenderer renderer = new GraphicControls.OpenGL.Renderers.GraphicControlRenderer();
            return new GraphicControls.Dialog.ReplicateDialog(skinId, this, renderer);
        }

        public IBookmarkDialogTimePoint CreateBookmarkDialogTimePoint(DateTime position, string skinId)
        {
            Renderers.GraphicControlRenderer renderer = new Renderers.GraphicControlRenderer();
            return new GraphicControls.VideoChannel.Bookmark.BookmarkDialogTimePoint(position, skinId, renderer, this);
        }

        #endregion

        /// <summary>
        /// The graphic combobox gets a renderer and the factory. The tree combobox below is created
        /// with no arguments, so it receives neither a renderer nor this factory.
        /// </summary>
        public ICombobox CreateCombobox()
        {
            Renderers.GraphicControlRenderer renderer = new Renderers.GraphicControlRenderer();
            return new GraphicControls.Combobox.Combobox(renderer, this);
        }

        public ITreeComboBox CreateTreeComboBox()
        {
            return new TreeComboBox();
        }

        /// <summary>
        /// Both state switchers are created with an empty skin id. The full and the minimized
        /// switcher differ only in the concrete class, and the minimized one lives among the custom
        /// substrates.
        /// </summary>
        public IVideoStateSwitcher CreateVideoStateSwitcher()
        {
            GraphicControls.OpenGL.Renderers.GraphicControlRenderer renderer = new GraphicControls.OpenGL.Renderers.GraphicControlRenderer();
            return new GraphicControls.Button.VideoStateSwitcher.VideoStateSwitcher(string.Empty, renderer, this);
        }

        public IVideoStateSwitcher CreateMinimizedVideoStateSwitcher()
        {
            GraphicControls.OpenGL.Renderers.GraphicControlRenderer renderer = new GraphicControls.OpenGL.Renderers.GraphicControlRenderer();
            return new GraphicControls.VideoChannel.Substrate.CustomSubstrate.MinimizedVideoStateSwitcher(string.Empty, renderer, this);
        }

        /// <summary>
        /// Export and replication panels receive only the skin id and the factory. No renderer is
        /// passed to them from here.
        /// </summary>
        public IExportPanel CreateArchiveExportPanel(string skinId)
        {
            return new GraphicControls.Export.ExportPanel(skinId, this);
        }

        public IReplicationPanel CreateArchiveReplicationPanel(string skinId)
        {
            return new GraphicControls.Export.ReplicationPanel(skinId, this);
        }

        /// <summary>
        /// Built through a builder that receives the factory. The result is whatever Build returns,
        /// so the construction steps live in the builder rather than here; the auto layout panel
        /// below works the same way.
        /// </summary>
        public ISaveInfoPanel CreateSaveInfoPanel()
        {
            return new GraphicControls.SaveInfoPanel.SaveInfoPanelBuilder(this).Build();
        }

        public IAutoLayoutPanel CreateAutoLayoutPanel()
        {
            return new GraphicControls.AutoLayoutPanel.AutoLayoutPanelBuilder(this).Build();
        }

        /// <summary>
        /// The story board is created with an empty skin id and a new general renderer.
        /// </summary>
        public IStoryBoard CreateStoryBoard()
        {
            Renderers.GraphicControlRenderer renderer = new Renderers.GraphicControlRenderer();
            return new GraphicControls.SearchToolbar.StoryBoard(string.Empty, renderer, this);
        }

        /// <summary>
        /// Создает монитор реле
        /// </summary>
        /// <param name="skinId">скин-идентификатор монитора реле</param>
        /// <returns>созданный монитор реле</returns>
        public IRelayView CreateRelayMonitor(string skinId)
        {
            // The relay view is drawn with the layer toggle button renderer rather than the
            // general control renderer.
            return new GraphicControls.VideoChannel.EquipmentMonitor.RelayView(skinId, new Renderers.LayerToggleButtonRenderer(), this);
        }

        /// <summary>
        /// Создает вид монитора сенсора устройства
        /// </summary>
        /// <param name="info">информация о свойстве сенсора устройства</param>
        /// <param name="isEditing">признак, что монитор находится в режиме редактирования или нет</param>
        /// <param name="skinId">скин-идентификатор монитора сенсора устройства</param>
        /// <param name="iconImageBoxSkinId">skin-идентификатор картинки на кнопке</param>
        /// <returns>созданный вид монитора сенсора</returns>
        public ISensorView CreateSensorView(LinkInfo info, bool isEditing, string skinId, string iconImageBoxSkinId)
        {
            Renderers.GraphicControlRenderer renderer = new Renderers.GraphicControlRenderer();
            // The icon image box is built first, through CreateSvgImageBox with
            // iconImageBoxSkinId, and then passed in together with both LayerFactory and the
            // factory itself. For example, iconImageBoxSkinId "s" gives a sensor view whose icon
            // is a new SvgImageBox created with skin "s". info and isEditing are forwarded
            // untouched.
            return new GraphicControls.VideoChannel.EquipmentMonitor.SensorView(info, isEditing, skinId, renderer, this.LayerFactory, this, CreateSvgImageBox(iconImageBoxSkinId));
        }

        /// <summary>
        /// Создание панели связей.
        /// </summary>
        /// <param name="info">Связь устройства</param>
        /// <param name="editingMode">Режим редактирования</param>
        /// <returns>ILinksView</returns>
        public ILinksView CreateLinksView(LinkInfo info, bool editingMode)
        {
            Renderers.GraphicControlRenderer renderer = new Renderers.GraphicControlRenderer();
            // Unlike the sensor view, the links view takes no skin id of its own. Its last
            // argument is an empty string fixed here rather than a value from the caller.
            return new GraphicControls.VideoChannel.EquipmentMonitor.LinksView(info, editingMode, renderer, this.LayerFactory, this, "");
        }

        /// <summary>
        /// The equipment view is created with an empty skin id.
        /// </summary>
        public IEquipmentView CreateEquipmentView()
        {
            Renderers.GraphicControlRenderer renderer = new Renderers.GraphicControlRenderer();
            return new GraphicControls.VideoChannel.EquipmentMonitor.EquipmentView(string.Empty, renderer, this);
        }

        /// <summary>
        /// The map tab panel gets LayerFactory rather than the factory, and it takes no skin id.
        /// </summary>
        public IMapTabPanel CreateMapTabPanel()
        {
            Renderers.GraphicControlRenderer renderer = new Renderers.GraphicControlRenderer();
            return new GraphicControls.MapToolbar.MapTabPanel(renderer, this.LayerFactory);
        }

        /// <summary>
        /// Date pickers and the time picker below are built the same way, with a new general
        /// renderer plus the factory. The local variable only names the result before it is
        /// returned.
        /// </summary>
        public IPicker CreateCalendarPicker(string skinId)
        {
            var renderer = new Renderers.GraphicControlRenderer();
            var calendarPicker = new GraphicControls.Calendar.Picker(skinId, renderer, this);

            return calendarPicker;
        }

        public ITimePicker CreateCalendarDateTimePicker(string skinId)
        {
            var renderer = new Renderers.GraphicControlRenderer();
            var calendarPicker = new GraphicControls.Calendar.TimePicker(skinId, renderer, this);

            return calendarPicker;
        }

        /// <summary>
        /// The vertical container and its popup variant share the argument order: skin id,
        /// renderer, factory.
        /// </summary>
        public IVerticalContainer CreateVerticalContainer(string skinId)
        {
            Renderers.GraphicControlRenderer renderer = new Renderers.GraphicControlRenderer();
            return new GraphicControls.Container.VerticalContainer(skinId, renderer, this);
        }

        public IVerticalPopupContainer CreateVerticalPopupContainer(string skinId)
        {
            Renderers.GraphicControlRenderer renderer = new Renderers.GraphicControlRenderer();
            return new GraphicControls.Container.VerticalPopupContainer(skinId, renderer, this);
        }

        /// <summary>
        /// Both area zoom views use an area zoom renderer and LayerFactory. The telemetry kind and
        /// the digital kind differ only in the class instantiated.
        /// </summary>
        public ITelemetryAreaZoomView CreateTelemetryAreaZoomView(string skinId)
        {
            Renderers.AreaZoomViewRenderer renderer = new Renderers.AreaZoomViewRenderer();
            return new GraphicControls.AreaZoomView.TelemetryAreaZoomView(skinId, renderer, LayerFactory);
        }

		public IDigitalAreaZoomView CreateDigitalAreaZoomView(string skinId)
		{
			Renderers.AreaZoomViewRenderer renderer = new Renderers.AreaZoomViewRenderer();
			return new GraphicControls.AreaZoomView.DigitalAreaZoomView(skinId, renderer, LayerFactory);
		}

        /// <summary>
        /// The animated image box uses the same image box renderer class as the plain and SVG image
        /// boxes, and it also gets LayerFactory rather than the factory.
        /// </summary>
        public IImageBox CreateAnimatedImageBox(string skinId)
        {
            Renderers.ImageBoxRenderer renderer = new Renderers.ImageBoxRenderer();
            return new GraphicControls.ImageBox.AnimatedImageBox(skinId, renderer, LayerFactory);
        }

        public IScrollPanel CreateScrollPanelWithBar(string skinId)
        {
            // Besides the caller's skin id, the scroll panel receives two further skin ids that
            // are fixed here. Callers cannot change those two through this method.
            return new GraphicControls.ControlToolbar.ScrollPanelWithBar(skinId, this, CreateGraphicControlRenderer(), "{9E42D7C2-460A-48C2-B0FE-C1055E325E38}", "{DE65570E-3A74-409D-BA78-C9B16DEA4077}");
        }

        /// <summary>
        /// The side toolbar gets only LayerFactory. The right side buttons panel below gets both
        /// the factory and LayerFactory.
        /// </summary>
        public ISideToolbar CreateSideToolbar(string skinId)
        {
            return new GraphicControls.SideToolbar.SideToolbar(skinId, CreateGraphicControlRenderer(), LayerFactory);
        }

        public IRightSideButtonsPanel CreateRightSideControlPanel(string skinId)
        {
            return new GraphicControls.SideToolbar.RightSideButtonsPanel(skinId, this, CreateGraphicControlRenderer(), LayerFactory);
        }

        /// <summary>
        /// The archive panel is the only control in this class drawn with an ArchivePanelRenderer.
        /// </summary>
        public IArchivePanel CreateArchivePanel(string skinId)
        {
            Renderers.ArchivePanelRenderer renderer = new Renderers.ArchivePanelRenderer();
            return new GraphicControls.ArchivePanel.ArchivePanel(skinId, this, renderer);
        }

        public IEventFilterStatusPane CreateEventFilterStatusPane(string skinId)
        {
            return new GraphicControls.ArchivePanel.EventFilterStatusPane(skinId, this, CreateGraphicControlRenderer());
        }

        public IDialer CreateDialer(string skinId)
        {
            return new GraphicControls.Dialer.Dialer(skinId, this, CreateGraphicControlRenderer());
        }

        public ITelemetryPanel CreateTelemetryPanel(string skinId)
        {
            return new GraphicControls.TelemetryPanel.TelemetryPanel(skinId, this, CreateGraphicControlRenderer());
        }

        /// <summary>
        /// layoutManager, bl and filterControl come from the caller and are forwarded after the
        /// factory and a new renderer. None of them is checked here, so a null reaches the panel
        /// unchanged.
        /// </summary>
        public IObjectTreeSidePanel CreateObjectTreePanel(string skinId, ILayoutManager layoutManager, IBusinessLayerProvider bl, IGraphicControl filterControl)
        {
            return new GraphicControls.ObjectTree.ObjectTreeSidePanel(skinId, this, CreateGraphicControlRenderer(), layoutManager, bl, filterControl);
        }

        public IObjectTreeTabControl CreateObjectTreeTabControl(string skinId)
        {
            return new GraphicControls.ObjectTree.ObjectTreeTabControl(skinId, this, CreateGraphicControlRenderer());
        }

        /// <summary>
        /// The joystick and the lever use the pseudo-3D renderer, while their discrete variants use
        /// the general control renderer. The joystick gets LayerFactory; the lever gets the
        /// factory.
        /// </summary>
        public IJoystick CreateJoystick(string skinId)
        {
            var renderer = new Renderers.Pseudo3DControlRenderer();
            var joystick = new GraphicControls.Pseudo3DControl.Joystick.Joystick(skinId, renderer, LayerFactory);

            return joystick;
        }

        /// <summary>
        /// The discrete joystick takes skin id, factory and renderer, in that order.
        /// </summary>
        public Contracts.GraphicControls.Button.DiscreteJoystick.IDiscreteJoystick CreateDiscreteJoystick(string skinId)
        {
            var renderer = new Renderers.GraphicControlRenderer();
            var joystick = new GraphicControls.Button.DiscreteJoystick.DiscreteJoystick(skinId, this, renderer);

            return joystick;
        }

        /// <summary>
        /// labelSkinId is forwarded after the renderer. The discrete lever below does the same with
        /// topLabelSkinId.
        /// </summary>
        public ILever CreateLever(string skinId, string labelSkinId)
        {
            var renderer = new Renderers.Pseudo3DControlRenderer();
            var lever = new GraphicControls.Pseudo3DControl.Lever.Lever(skinId, this, renderer, labelSkinId);

            return lever;
        }

        public Contracts.GraphicControls.Button.DiscreteLever.IDiscreteLever CreateDiscreteLever(string skinId, string topLabelSkinId)
        {
            var renderer = new Renderers.GraphicControlRenderer();
            var lever = new GraphicControls.Button.DiscreteLever.DiscreteLever(skinId, this, renderer, topLabelSkinId);

            return lever;
        }

        public ILeversPanel CreateLeversPanel(string skinId)
        {
            return new GraphicControls.TelemetryPanel.LeversPanel(skinId, this, CreateGraphicControlRenderer());
        }

        public ITelemetryPresetPanel CreateTelemetryPresetPanel(string skinId)
        {
            return new GraphicControls.TelemetryPanel.TelemetryPresetPanel(skinId, this, CreateGraphicControlRenderer());
        }

        public ITelemetryPresetToolbar CreateTelemetryPresetToolbar(string skinId)
        {
            return new GraphicControls.TelemetryPanel.TelemetryPresetToolbar(skinId, this, CreateGraphicControlRenderer());
        }

        /// <summary>
        /// Each simple button gets its own renderer from CreateGraphicControlRenderer.
        /// CreateNumberPicker and CreateDiscreteSlider build their buttons through this method.
        /// </summary>
        public ISimpleButton CreateSimpleButton(string skinId)
        {
            return new GraphicControls.Button.SimpleButton(skinId, this, CreateGraphicControlRenderer());
        }

        /// <summary>
        /// Delegates to the single-argument overload and then sets Name on the returned button. The
        /// name is therefore assigned after construction, not passed to the constructor.
        /// </summary>
        public ISimpleButton CreateSimpleButton(string skinId, string name)
        {
            var button = CreateSimpleButton(skinId);
            button.Name = name;
            return button;
        }


        /// <summary>
        /// Desktop layout buttons and virtual video wall buttons each use their own dedicated
        /// renderer class.
        /// </summary>
        public IDesktopLayoutButton CreateDesktopLayoutButton(string skinId)
        {
            var renderer = new Renderers.DesktopLayoutButtonRenderer();

            return new GraphicControls.DesktopLayout.DesktopLayoutButton(skinId, this, renderer);
        }

        public IVirtualVideoWallButton CreateVirtualVideoWallButton(string skinId)
        {
            var renderer = new Renderers.VideoWallButtonRenderer();

            return new GraphicControls.DesktopLayout.VirtualVideoWallButton(skinId, this, renderer);
        }

        /// <summary>
        /// The desktop layout toolbar has no skin id. It receives the factory and a new general
        /// renderer.
        /// </summary>
        public IDesktopLayoutToolbar CreateDesktopLayoutToolbar()
        {
            var renderer = CreateGraphicControlRenderer();

            return new GraphicControls.DesktopLayout.DesktopLayoutToolbar(this, renderer);
        }

        /// <summary>
        /// Layout buttons are drawn with an image button renderer, and textSkinId is passed last.
        /// </summary>
        public ILayoutButton CreateLayoutButton(string skinId, string textSkinId)
        {
            var imhBtnRenderer = new Renderers.ImageButtonRenderer();
            return new GraphicControls.DesktopLayout.LayoutButton(skinId, this, imhBtnRenderer, textSkinId);
        }

        public IDesktopLayoutPanel CreateDesktopLayoutPanel()
        {
            return new GraphicControls.DesktopLayout.DesktopLayoutPanel(CreateGraphicControlRenderer(), this);
        }

        /// <summary>
        /// Editor and panel are created separately and then joined by
        /// CreateVideoWallDesktopContainer, which takes both as arguments. That method creates
        /// neither, so callers build them first.
        /// </summary>
        public IVideoWallDesktopEditor CreateVideoWallDesktopEditor()
        {
            return new GraphicControls.DesktopLayout.VideoWallDesktopEditor(CreateGraphicControlRenderer(), this);
        }

        public IVideoWallDesktopContainer CreateVideoWallDesktopContainer(string skinId, IDesktopLayoutPanel panel, IVideoWallDesktopEditor editor)
        {
            return new GraphicControls.DesktopLayout.VideoWallDesktopContainer(skinId, panel, editor, CreateGraphicControlRenderer(), this);
        }

        public IAvailableDesktopLayoutsPanel CreateAvailableDesktopLayoutsPanel()
        {
            return new GraphicControls.DesktopLayout.AvailableDesktopLayoutsPanel(CreateGraphicControlRenderer(), this);
        }

        public ISingleDesktopLayoutControl CreateSingleDesktopLayoutControl()
        {
            return new GraphicControls.DesktopLayout.SingleDesktopLayoutControl(CreateGraphicControlRenderer(), this);
        }

        /// <summary>
        /// Created with no arguments, so this view receives neither a renderer nor the factory.
        /// </summary>
        public IMonitorNumberView CreateMonitorNumberView()
        {
            return new MonitorNumberView();
        }

        /// <summary>
        /// Two overloads, without and with skinTextId. Each constructs its own image button
        /// renderer.
        /// </summary>
        public ICompositeBackgroundButton CreateCompositeBackgroundButton(string skinId)
        {
            var imhBtnRenderer = new Renderers.ImageButtonRenderer();
            return new GraphicControls.Button.CompositeBackgroundButton.CompositeBackgroundButton(skinId, this, imhBtnRenderer);
        }

        public ICompositeBackgroundButton CreateCompositeBackgroundButton(string skinId, string skinTextId)
        {
            var imhBtnRenderer = new Renderers.ImageButtonRenderer();
            return new GraphicControls.Button.CompositeBackgroundButton.CompositeBackgroundButton(skinId, this, imhBtnRenderer, skinTextId);
        }

        /// <summary>
        /// The skin id for the button's animated image box is passed as the last argument.
        /// </summary>
        public IAlertButton CreateAlertButton(string skinId, string animatedImageBoxSkinId)
        {
            var imhBtnRenderer = new Renderers.ImageButtonRenderer();
            return new GraphicControls.Button.AnimatedButton.AlertButton(skinId, this, imhBtnRenderer, animatedImageBoxSkinId);
        }

        /// <summary>
        /// PTZ position, PTZ zoom and the on-screen digital zoom all take the factory before a new
        /// general renderer. The digital zoom has no skin id.
        /// </summary>
        public IVideoFramePTZPosition CreateVideoFramePTZPositionControl(string skinId)
        {
            return new GraphicControls.VideoFrame.PTZ.VideoFramePTZPosition(skinId, this, new Renderers.GraphicControlRenderer());
        }

        public IVideoFramePTZZoom CreateVideoFramePTZZoomControl(string skinId)
        {
            return new GraphicControls.VideoFrame.PTZ.VideoFramePTZZoom(skinId, this, new Renderers.GraphicControlRenderer());
        }

        public IDigitalOnScreenZoom CreateDigitalOnScreenZoomControl()
        {
            return new GraphicControls.DigitalZoom.DigitalOnScreenZoom(this, new Renderers.GraphicControlRenderer());
        }

        /// <summary>
        /// direction is an Edge value and is passed through to the arrows control after the
        /// renderer.
        /// </summary>
        public IVideoFramePTZArrows CreateVideoFramePTZArrows(string skinId, Edge direction)
        {
            return new GraphicControls.VideoFrame.PTZ.VideoFramePTZArrows(skinId, this, new Renderers.GraphicControlRenderer(), direction);
        }

        /// <summary>
        /// All four skin ids come from the caller. The vertical alignment is fixed to Bottom for
        /// every container built here.
        /// </summary>
        public ISlideButtonContainer CreateSlideButtonContainer(string buttonMaxSkinId, string buttonSkinId, string topButtonMaxSkinId, string topButtonSkinId)
        {
            return new GraphicControls.Button.SlideButtonContainer.SlideButtonContainer(buttonMaxSkinId, buttonSkinId, topButtonMaxSkinId, topButtonSkinId, this, new Renderers.GraphicControlRenderer(), VerticalAlignment.Bottom);
        }

        /// <summary>
        /// Delegates with string.Empty as the text skin id. CreateImageButton("x") is therefore the
        /// same as CreateImageButton("x", string.Empty).
        /// </summary>
        public IImageButton CreateImageButton(string skinId)
        {
            return CreateImageButton(skinId, string.Empty);
        }

        /// <summary>
        /// Создает кнопку с изображением.
        /// </summary>
        /// <param name="skinId">SkinId изображения на кнопке</param>
        /// <param name="textSkinId">SkinId картинки с текстом</param>
        /// <returns>Кнопка с изображением</returns>
        public IImageButton CreateImageButton(string skinId, string textSkinId)
        {
            Renderers.ImageButtonRenderer renderer = new Renderers.ImageButtonRenderer();

            return new GraphicControls.Button.ImageButton.ImageButton(skinId, this, renderer, textSkinId);
        }

        public IImmersionModeVideoPoint CreateImmersionModeVideoPoint(string skinId)
        {
            return new GraphicControls.ImmersionModeVideoPoint.ImmersionModeVideoPoint(skinId, this, CreateGraphicControlRenderer(), LayerFactory);
        }

        /// <summary>
        /// The drop-down button is drawn with an image button renderer.
        /// </summary>
        public IDropDownButton CreateDropDownButton(string skinId)
        {
            return new GraphicControls.Button.DropDownButton.DropDownButton(skinId, this, new Renderers.ImageButtonRenderer());
        }

        /// <summary>
        /// The layer toggle button and the default checkbox are the same class with the same
        /// renderer kind: the checkbox is a layer toggle button with an empty skin id. The simple
        /// toggle button uses the general control renderer instead. All three take the factory
        /// before the skin id.
        /// </summary>
        public IToggleButton CreateLayerToggleButton(string skinId)
        {
            var renderer = new Renderers.LayerToggleButtonRenderer();

            return new GraphicControls.Button.ToggleButton.LayerToggleButton(this, skinId, renderer);
        }

        public IToggleButton CreateSimpleToggleButton(string skinId)
        {
            var renderer = new Renderers.GraphicControlRenderer();

            return new GraphicControls.Button.ToggleButton.SimpleToggleButton(this, skinId, renderer);
        }

        public IToggleButton CreateDefaultCheckBox()
        {
            var renderer = new Renderers.LayerToggleButtonRenderer();

            return new GraphicControls.Button.ToggleButton.LayerToggleButton(this, string.Empty, renderer);
        }

        /// <summary>
        /// headerSkinId is separate from the panel's own skinId. Caption and its tooltip are plain
        /// strings, forwarded after the renderer.
        /// </summary>
        public ICollapsiblePanel CreateCollapsiblePanel(string skinId, string headerSkinId, string caption, string captionTooltip)
        {
            GraphicControls.OpenGL.Renderers.GraphicControlRenderer renderer = new GraphicControls.OpenGL.Renderers.GraphicControlRenderer();
            return new GraphicControls.CollapsiblePanel.CollapsiblePanel(skinId, headerSkinId, this, renderer, caption, captionTooltip);
        }

        /// <summary>
        /// The context menu and its items each get a new general renderer.
        /// </summary>
        public IContextMenu CreateContextMenu(string skinId)
        {
            return new GraphicControls.ContextMenu.ContextMenu(skinId, this, CreateGraphicControlRenderer());
        }

        /// <summary>
        /// The caller supplies the hierarchy: key and parentItem are forwarded as given, a null
        /// parentItem included.
        /// </summary>
        public IMenuItem CreateMenuItem(string skinId, string key, IMenuItem parentItem, string text)
        {
            return new GraphicControls.ContextMenu.MenuItem(skinId, key, parentItem, this, text, CreateGraphicControlRenderer());
        }

        /// <summary>
        /// The drop-down menu is returned as IContextMenu, but it gets only LayerFactory, not the
        /// factory.
        /// </summary>
        public IContextMenu CreateDropDownMenu(string skinId)
        {
            return new GraphicControls.DropDownMenu.DropDownMenu(skinId, CreateGraphicControlRenderer(), LayerFactory);
        }

        public ILayoutControl CreateLayoutControl(string skinId)
        {
            return new GraphicControls.LayoutMenu.LayoutControl(skinId, this, CreateGraphicControlRenderer());
        }

        /// <summary>
        /// Drop-down menu items take a separate skin id for their text, and the factory comes
        /// before the renderer.
        /// </summary>
        public IMenuItem CreateDropDownMenuItem(string skinId, string skinTextId, string text)
        {
            return new GraphicControls.DropDownMenu.DropDownMenuItem(skinId, skinTextId, text, this, CreateGraphicControlRenderer());
        }

        /// <summary>
        /// The layout choice item is bound to the layout control given by the caller.
        /// </summary>
        public IMenuItem CreateLayoutChoiceMenuItem(string skinId, ILayoutControl control)
        {
            return new GraphicControls.LayoutMenu.LayoutChoiceMenuItem(skinId, control, this, CreateGraphicControlRenderer());
        }

        /// <summary>
        /// The menu body takes a caller-owned collection of items and a style. It gets LayerFactory
        /// rather than the factory.
        /// </summary>
        public IMenuBody CreateMenuBody(ICollection<IMenuItem> menuItemCollection, ContextMenuStyle style)
        {
            return new GraphicControls.ContextMenu.MenuBody(menuItemCollection, CreateGraphicControlRenderer(), style, LayerFactory);
        }

        public IMenuSlider CreateMenuSlider(string skinId)
        {
            return new GraphicControls.ContextMenu.MenuSlider(skinId, CreateGraphicControlRenderer(), this);
        }

        /// <summary>
        /// Plain and SVG image boxes share the image box renderer class. Each call creates a new
        /// renderer and passes LayerFactory.
        /// </summary>
        public IImageBox CreateImageBox(string skinId)
        {
            Renderers.ImageBoxRenderer renderer = new Renderers.ImageBoxRenderer();
            return new GraphicControls.ImageBox.ImageBox(skinId, renderer, LayerFactory);
        }

        public ISvgImageBox CreateSvgImageBox(string skinId)
        {
            Renderers.ImageBoxRenderer renderer = new Renderers.ImageBoxRenderer();
            return new GraphicControls.ImageBox.SvgImageBox(skinId, renderer, LayerFactory);
        }

        /// <summary>
        /// The detector metadata renderer is given the factory itself. The plain image box
        /// renderer, by contrast, is created without arguments.
        /// </summary>
        public IDetectorMetadataImageBox CreateDetectorMetadataImageBox(string skinId)
        {
            var renderer = new Renderers.DetectorMetadataImageBoxRenderer(this);
            return new GraphicControls.ImageBox.DetectorMetadataImageBox(skinId, renderer, LayerFactory);
        }

        /// <summary>
        /// Labels get a label renderer and LayerFactory. CreateLabel(skinId, text) builds through
        /// this overload and then sets Text, so the text is applied after construction.
        /// </summary>
        public ILabel CreateLabel(string skinId)
        {
            GraphicControls.OpenGL.Renderers.LabelRenderer renderer = new GraphicControls.OpenGL.Renderers.LabelRenderer();
            return new GraphicControls.Label.Label(skinId, renderer, LayerFactory);
        }

        public ILabel CreateLabel(string skinId, string text)
        {
            var label = CreateLabel(skinId);
            label.Text = text;
            return label;
        }

        public ILabel CreateLabel(string skinId, bool isStatic)
        {
            return CreateLabel(skinId);
        }

        /// <summary>
        /// The flicker symbol uses a skin id fixed in code, with the label renderer and
        /// LayerFactory.
        /// </summary>
        public ILabel CreateFlickerSymbol()
        {
            GraphicControls.OpenGL.Renderers.LabelRenderer renderer = new GraphicControls.OpenGL.Renderers.LabelRenderer();
            return new GraphicControls.Label.FlickerSymbol("{0D0B1E39-535E-4C72-BC7B-AE5E4ACA8BE6}", renderer, LayerFactory);
        }

        /// <summary>
        /// The board selector view is returned through the panel selector contract.
        /// </summary>
        public IBoardSelectorView CreatePanelSelectorView(string skinId)
        {
            return new GraphicControls.PanelSelector.BoardSelectorView(skinId, this, CreateGraphicControlRenderer());
        }

        public ILayoutSelectorView CreateLayoutSelectorView(string skinId)
        {
            return new GraphicControls.LayoutSelector.LayoutSelectorView(skinId, this, CreateGraphicControlRenderer());
        }

        public ILayoutThumbnail CreateLayoutThumbnail(string skinId, Guid layoutId, string layoutName, RectangleF[] grid, IButtonTextEditor textEditor)
        {
            // The local is typed as ImageButtonRenderer but holds a LayoutThumbnailRenderer, which
            // must therefore derive from it. grid, layoutId, layoutName and textEditor are
            // forwarded unchanged.
            Renderers.ImageButtonRenderer imhBtnRenderer = new Renderers.LayoutThumbnailRenderer();
            return new GraphicControls.LayoutSelector.LayoutThumbnail(skinId, this, layoutId, layoutName, grid, imhBtnRenderer, textEditor);
        }

        /// <summary>
        /// Uses the public CreateImageButtonRenderer helper instead of constructing the renderer
        /// inline; each call still yields a new renderer.
        /// </summary>
        public IBoardThumbnail CreateBoardThumbnail(string skinId, BoardType boardType, string title)
        {
            return new GraphicControls.PanelSelector.BoardThumbnail(skinId, this, boardType, title, CreateImageButtonRenderer());
        }

        /// <summary>
        /// The map manager is the first argument, ahead of the skin id.
        /// </summary>
        public IMapToolbar CreateMapToolbar(IMapManager mapManager, string skinId)
        {
            return new GraphicControls.MapToolbar.MapToolbar(mapManager, skinId, this, CreateGraphicControlRenderer());
        }

        public IMapSelectorView CreateMapSelectorView(string skinId)
        {
            return new GraphicControls.MapToolbar.MapSelectorView(skinId, this, CreateGraphicControlRenderer());
        }

        /// <summary>
        /// Map tabs are drawn with an image button renderer. In this constructor the renderer comes
        /// before the factory.
        /// </summary>
        public IMapTab CreateMapTab(string skinId, Guid mapId, string mapName, IButtonTextEditor textEditor)
        {
            var renderer = new Renderers.ImageButtonRenderer();
            return new GraphicControls.MapToolbar.MapTab(skinId, mapId, mapName, renderer, this, textEditor);
        }

        /// <summary>
        /// Each list gets two renderers: the outer list view gets a general renderer and the body
        /// gets a list view body renderer. The body is created inline and is not kept by the
        /// factory.
        /// </summary>
        public IListView CreateListView(string skinId)
        {
            var imhBtnRenderer = new Renderers.ListViewBodyRenderer();
            return new GraphicControls.ListView.ListView(
				skinId, 
				CreateGraphicControlRenderer(), 
				this, 
				new GraphicControls.ListView.ListViewBody(imhBtnRenderer, this));
        }

        /// <summary>
        /// Same shape as CreateListView, but the preset body takes the factory before its renderer.
        /// </summary>
        public IPresetListView CreatePresetListView(string skinId)
        {
            var imhBtnRenderer = new Renderers.ListViewBodyRenderer();
            var body = new GraphicControls.PresetListView.PresetListViewBody(this, imhBtnRenderer);
            return new GraphicControls.PresetListView.PresetListView(skinId, CreateGraphicControlRenderer(), this, body);
        }

        /// <summary>
        /// Each play control gets its own new speed converter along with the play control renderer.
        /// </summary>
        public IPlayControl CreatePlayControl(string skinId)
        {
            GraphicControls.OpenGL.Renderers.PlayControlRenderer renderer = new GraphicControls.OpenGL.Renderers.PlayControlRenderer();
			GraphicControls.PlayControl.PlaySpeedConverter converter = new GraphicControls.PlayControl.PlaySpeedConverter();
			return new GraphicControls.PlayControl.PlayControl(skinId, this, renderer, converter);
        }

        /// <summary>
        /// min, max and defaultValue are forwarded without checks.
        /// </summary>
        public ISoundLevel CreateSoundLevel(string skinId, string muteButtonToolTip, string muteButtonSkin, float min, float max, float defaultValue)
        {
            return new GraphicControls.SoundLevel.SoundLevel(skinId, this, CreateGraphicControlRenderer(), muteButtonToolTip, muteButtonSkin, min, max, defaultValue);
        }

        /// <summary>
        /// Fills in the range. CreateSoundLevel(s, tip, skin) equals CreateSoundLevel(s, tip, skin,
        /// 0f, 100f, 50f).
        /// </summary>
        public ISoundLevel CreateSoundLevel(string skinId, string muteButtonToolTip, string muteButtonSkin)
        {
            return CreateSoundLevel(skinId, muteButtonToolTip, muteButtonSkin, 0f, 100f, 50f);
        }

        /// <summary>
        /// The setting button container has no skin id. The button group container below takes the
        /// skin id of its group image last.
        /// </summary>
        public ISettingButtonContainer CreateSettingButtonContainer()
        {
            return new GraphicControls.SystemToolbar.SettingButtonContainer(this, CreateGraphicControlRenderer());
        }

        public IButtonGroupContainer CreateButtonGroupContainer(string groupImageSkinId)
        {
            return new GraphicControls.SystemToolbar.ButtonGroupContainer(this, CreateGraphicControlRenderer(), groupImageSkinId);
        }

        /// <summary>
        /// The notification panel builds its renderer inline; it is the same class
        /// CreateGraphicControlRenderer returns.
        /// </summary>
        public INotificationPanel CreateNotificationPanel(string skinId)
        {
			Renderers.GraphicControlRenderer renderer = new Renderers.GraphicControlRenderer();
            return new GraphicControls.NotificationPanel.NotificationPanel(skinId, this, renderer);
        }

        public ISlidePanel CreateSlidePanel(string skinId)
        {
            return new GraphicControls.TabbedToolbar.SlidePanel(skinId, this, CreateGraphicControlRenderer());
        }

        /// <summary>
        /// Delegates with string.Empty as the skin id.
        /// </summary>
        public ITabbedToolbar CreateTabbedToolbar(bool isSmoothMotionAllowed)
        {
            return CreateTabbedToolbar(string.Empty, isSmoothMotionAllowed);
        }

        /// <summary>
        /// isSmoothMotionAllowed goes to the toolbar as its last argument.
        /// </summary>
        public ITabbedToolbar CreateTabbedToolbar(string skinId, bool isSmoothMotionAllowed)
        {
            return new GraphicControls.TabbedToolbar.TabbedToolbar(skinId, this, CreateGraphicControlRenderer(), isSmoothMotionAllowed);
        }

        public IArchiveToolbar CreateArchiveToolbar(string skinId)
        {
            return new GraphicControls.VideoChannel.Substrate.ArchiveToolbar.ArchiveToolbar(skinId, CreateGraphicControlRenderer(), this);
        }

        /// <summary>
        /// A tab takes its own skin id and a separate skin id for its panel.
        /// </summary>
        public ITab CreateTab(string skinId, string panelSkinId)
        {
            return new GraphicControls.TabbedToolbar.Tab(skinId, panelSkinId, this, CreateGraphicControlRenderer());
        }

        /// <summary>
        /// The top panel has no skin id, and isPinned is passed before the renderer.
        /// </summary>
        public ITopPanel CreateTopPanel(bool isPinned)
        {
            return new GraphicControls.TabbedToolbar.TopPanel(this, isPinned, CreateGraphicControlRenderer());
        }

        public IToolTipControl CreateToolTipControl(string skinId)
        {
            return new GraphicControls.ToolTipControl.ToolTipControl(skinId, this, CreateGraphicControlRenderer());
        }

        /// <summary>
        /// The rollup panel uses a rollup panel renderer. The control panel below uses one too, but
        /// gets LayerFactory instead of the factory.
        /// </summary>
        public IRollupPanel CreateRollupPanel(string skinId, string scrollPanelSkinId)
        {
            return new GraphicControls.RollupPanel.RollupPanel(skinId, scrollPanelSkinId, this, new Renderers.RollupPanelRenderer());
        }


        /// <summary>
        /// The three combobox menus share one constructor shape. The visibility strategy comes from
        /// the caller and is forwarded unchanged.
        /// </summary>
        public IComboboxMenu CreateComboboxMenu(string skinId, IComboboxMenuVisibilityStrategy visibilityStrategy)
        {
            return new GraphicControls.Combobox.ComboboxMenu(skinId, this, CreateGraphicControlRenderer(), visibilityStrategy);
        }

        public IComboboxIntervalMenu CreateComboboxIntervalMenu(string skinId, IComboboxMenuVisibilityStrategy visibilityStrategy)
        {
            return new GraphicControls.Combobox.ComboboxIntervalMenu(skinId, this, CreateGraphicControlRenderer(), visibilityStrategy);
        }

        public IComboboxMenu CreateComboboxMenuWithLimit(string skinId, IComboboxMenuVisibilityStrategy visibilityStrategy)
        {
            return new GraphicControls.Combobox.ComboboxMenuWithLimit(skinId, this, CreateGraphicControlRenderer(), visibilityStrategy);
        }

        public IControlPanel CreateControlPanel()
        {
            return new GraphicControls.ControlToolbar.ControlPanel(new Renderers.RollupPanelRenderer(), LayerFactory);
        }

        /// <summary>
        /// A widget gets only a general renderer and LayerFactory, not the factory.
        /// </summary>
        public IWidget CreateWidget(string skinId)
        {
            return new GraphicControls.Widget.Widget(skinId, CreateGraphicControlRenderer(), LayerFactory);
        }

        /// <summary>
        /// The spacing value goes to the constructor and the name is assigned afterwards. The skin
        /// id is always empty; the vertical widget below follows the same steps.
        /// </summary>
        public IHorizontalWidget CreateHorizontalWidget(int space, string name)
        {
            var widget = new GraphicControls.Widget.HorizontalWidget(string.Empty, CreateGraphicControlRenderer(), LayerFactory, space);
            widget.Name = name;

            return widget;
        }

        public IVerticalWidget CreateVerticalWidget(int space, string name)
        {
            var widget = new GraphicControls.Widget.VerticalWidget(string.Empty, CreateGraphicControlRenderer(), LayerFactory, space);
            widget.Name = name;

            return widget;
        }

        /// <summary>
        /// The base graphic control and its transparency variant both get a general renderer and
        /// LayerFactory.
        /// </summary>
        public IGraphicControl CreateGraphicControl(string skinId)
        {
            return new GraphicControls.GraphicControl(skinId, CreateGraphicControlRenderer(), LayerFactory);
        }

        public IGraphicControl CreateTransparencyGraphicControl(string skinId)
        {
            return new GraphicControls.TransparencyGraphicControl(skinId, CreateGraphicControlRenderer(), LayerFactory);
        }

        /// <summary>
        /// The only control here that takes a WinForms Control (peerContainer). Tooltip processor
        /// and drag-drop manager come from the caller; a processor from CreateToolTipProcessor can
        /// be passed in.
        /// </summary>
        public IRootPane CreateRootPane(
            Control peerContainer,
            IToolTipProcessor toolTipProcessor,
            IDragDropManager dragDropManager)
        {
            return new GraphicControls.RootPane(
                peerContainer,
                toolTipProcessor,
                CreateGraphicControlRenderer(),
                dragDropManager,
                LayerFactory);
        }


        /// <summary>
        /// Each call makes a new processor bound to this factory. The factory does not cache it.
        /// </summary>
        public IToolTipProcessor CreateToolTipProcessor()
        {
            return new ToolTipProcessor(this);
        }

        #endregion

        /// <summary>
        /// The helper most Create methods here use. Each call returns a new renderer, so two
        /// controls never share one obtained through this method.
        /// </summary>
        public IGraphicControlRenderer CreateGraphicControlRenderer()
        {
            return new GraphicControls.OpenGL.Renderers.GraphicControlRenderer();
        }

        /// <summary>
        /// Wraps an existing WinForms control. The constraint requires T to be a reference type
        /// implementing IWinFormsControl, and the adapter is typed by T, so callers keep the
        /// concrete control type.
        /// </summary>
        public IWinFormsControlAdapter<T> CreateWinFormsControlAdapter<T>(T control) where T : class, IWinFormsControl
        {
            var renderer = CreateGraphicControlRenderer();

            return new GraphicControls.WinFormsControlAdapter<T>(renderer, control, LayerFactory);
        }

        /// <summary>
        /// Создание страницы системных кнопок на верх окна
        /// </summary>
        public ISystemToolbar CreateSystemPageToolbar()
        {
            // The system page toolbar takes the factory and a new renderer, and no skin id.
            return new GraphicControls.SystemToolbar.SystemPageToolbar(this, CreateGraphicControlRenderer());
        }

        /// <summary>
        /// The time box gets the factory before the renderer. The system time box below uses an
        /// image button renderer instead.
        /// </summary>
        public ITimeBox CreateTimeBox(string skinId)
        {
            return new GraphicControls.TimeBox.TimeBox(skinId, this, CreateGraphicControlRenderer());
        }

        /// <summary>
        /// Создание кнопки системного времени
        /// </summary>
        public ICompositeBackgroundButton CreateSystemTimeBox(string skinId)
        {
            // Returned through ICompositeBackgroundButton, so callers see the system time box only
            // through that contract.
            var imhBtnRenderer = new Renderers.ImageButtonRenderer();
            return new GraphicControls.SystemTimeBox.SystemTimeBox(skinId, this, imhBtnRenderer);
        }

        /// <summary>
        /// Создает вид серверного времени
        /// </summary>
        /// <param name="skinId">Skin-идентификатор</param>
        /// <returns>Серверное время</returns>
        public IServerTime CreateServerTime(string skinId)
        {
            // The renderer is built inline rather than through CreateGraphicControlRenderer; both
            // produce the same renderer class.
            return new GraphicControls.VideoChannel.ServerTime(skinId, this, new GraphicControls.OpenGL.Renderers.GraphicControlRenderer());
        }

        /// <summary>
        /// Создает панель стриминга
        /// </summary>
        public IStreamQuality CreateStreamQuality()
        {
            // The stream quality view has no skin id, and the renderer comes before the factory.
            return new GraphicControls.VideoChannel.StreamQuality(CreateGraphicControlRenderer(), this);
        }

        /// <summary>
        /// Builds a composite from sibling methods. Two simple buttons and a label are created
        /// first, each with a skin id fixed in code. They are then handed, with a new renderer and
        /// LayerFactory, to the picker control, whose skin id is also fixed. Callers cannot restyle
        /// any part through this method.
        /// </summary>
        public INumberPicker CreateNumberPicker()
        {
            var increaseBtn = CreateSimpleButton("{2A906365-BB82-4B28-AB1D-4D0DC2E06934}");
            var decreaseBtn = CreateSimpleButton("{CE79B6D4-8D3A-4946-ABB1-793427363C9B}");
            var label = CreateLabel("{F24438B9-A5A3-4DA2-8FCA-2CEB12A71771}");

            return new GraphicControls.Picker.PickerControl("{CF18DA72-4D7F-4400-91FC-B040E8F396ED}", CreateGraphicControlRenderer(), LayerFactory, increaseBtn, decreaseBtn, label);
        }

        /// <summary>
        /// Создает контейнер для кнопок оповещения
        /// </summary>
        public IAlertPanelContainer CreateAlertViewContainer(string skinId)
        {
            // The alert panel container takes the renderer before the factory.
            return new GraphicControls.AlertView.AlertPanelContainer(skinId, CreateGraphicControlRenderer(), this);
        }

        /// <summary>
        /// Создает скроллбар
        /// </summary>
        /// <param name="skinId">skin-идентификатор скроллбара</param>
        public IScrollBar CreateScrollBar(string skinId)
        {
            // The scroll bar takes skin id, factory and a new general renderer.
            return new GraphicControls.ScrollBar.ScrollBar(skinId, this, CreateGraphicControlRenderer());
        }

        public IAlertPreview CreateAlertPreview(string previewSkinId, string frameSkinId, int maxZoom, int multiplierZoom)
        {
            // The inner frame's renderer combines a new base video renderer with the shared
            // watermark renderer instance, as CreateBorderedVideoFrameRenderer does.
            var borderedVideoFrameRenderer = new Renderers.VideoFrame.BorderedVideoFrameRenderer(CreateBaseVideoRenderer(), Renderers.VideoFrame.WatermarkRenderer.Instance);
            // The inner frame uses frameSkinId and is created with null as its last argument.
            BorderedVideoFrame borderedVideoFrame = new BorderedVideoFrame(frameSkinId, this, borderedVideoFrameRenderer, null);

            // The outer preview uses previewSkinId and contains the bordered frame built above.
            // maxZoom and multiplierZoom are forwarded as given.
            return new GraphicControls.VideoFrame.AlertPreview(previewSkinId, new Renderers.GraphicControlRenderer(), this, LayerFactory,
                borderedVideoFrame, maxZoom, multiplierZoom);
        }

        #region VideoFrame renderers
        /// <summary>
        /// Same pairing as inside CreateAlertPreview: a new base video renderer plus the shared
        /// WatermarkRenderer.Instance.
        /// </summary>
        public IBorderedVideoFrameRenderer CreateBorderedVideoFrameRenderer()
        {
            return new Renderers.VideoFrame.BorderedVideoFrameRenderer(CreateBaseVideoRenderer(), Renderers.VideoFrame.WatermarkRenderer.Instance);
        }
        #endregion
        #region MapSurface renderers
        /// <summary>
        /// Returns a new map surface renderer on each call.
        /// </summary>
        public IMapSurfaceRenderer CreateGlMapSurfaceRenderer()
        {
            return new GraphicControls.OpenGL.Renderers.GlMapSurfaceRenderer();
        }

        public IMapPreview CreateMapPreview(string skinId, IMapSurface mapSurface)
        {
            // The same map surface object is given to both the renderer and the preview.
            var renderer = new Renderers.MapPreviewRenderer(mapSurface);
            return new GraphicControls.MapPreview.MapPreview(skinId, mapSurface, this, renderer);
        }

        /// <summary>
        /// The map load error view takes skin id, factory and a new renderer.
        /// </summary>
        public IMapLoadError CreateMapLoadError(string skinId)
        {
            return new GraphicControls.MapDialog.MapLoadError(skinId, this, CreateGraphicControlRenderer());
        }
        #endregion
        #region GraphicControl renderers

        /// <summary>
        /// Public helper that returns a new image button renderer. CreateBoardThumbnail and the
        /// search fragment thumbnails get their renderers through it.
        /// </summary>
        public IImageButtonRenderer CreateImageButtonRenderer()
        {
            return new Renderers.ImageButtonRenderer();
        }

        #endregion

        #region TagNTrack
        public ITagNTrackCalibrationView CreateTagNTrackCalibrationView()
        {
            // The calibration view takes no skin id.
            return new GraphicControls.TagNTrack.TagNTrackCalibrationView(CreateGraphicControlRenderer(), this);
        }
        #endregion

        #region ResolutionSelectionPanel

        public Contracts.GraphicControls.ResolutionSelectionPanel.IResolutionSelectionPanel CreateResolutionSelectionPanel()
        {
            return new GraphicControls.ResolutionSelectionPanel.ResolutionSelectionPanel(CreateGraphicControlRenderer(), this);
        }

        #endregion

        /// <summary>
        /// The indicator is attached to the caller's parent control, and parent is forwarded
        /// unchanged.
        /// </summary>
        public ITopPanelCounterIndicator CreateCounterIndicator(ILayoutableControl parent)
        {
            return new GraphicControls.TabbedToolbar.TopPanelCounterIndicator(this, new Renderers.ImageButtonRenderer(), parent);
        }

        /// <summary>
        /// Создание "Диалога на подключение раскладки"
        /// </summary>
        public IShareLayoutDialog CreateShareLayoutDialog()
        {
            var renderer = new Renderers.GraphicControlRenderer();
            return new GraphicControls.ShareLayoutDialog.ShareLayoutDialog(this, renderer);
        }

        #region InfoPanel

        /// <summary>
        /// Multi-line and single-line info views both use image button renderers. The single-line
        /// view also takes a skin id for its info icon.
        /// </summary>
        public IInfoPanelView CreateInfoMultiLinePreview(string skinId)
        {
            var renderer = new Renderers.ImageButtonRenderer();
            return new GraphicControls.InfoPanel.InfoPanelMultiLineView(skinId, renderer, this);
        }

        public IInfoPanelView CreateInfoSingleLinePreview(string skinId, string infoIconSkinId)
        {
            var renderer = new Renderers.ImageButtonRenderer();
            return new GraphicControls.InfoPanel.InfoPanelSingleLineView(skinId, infoIconSkinId, renderer, this);
        }

        #endregion InfoPanel

        #region EventFilterDialog

        /// <summary>
        /// initialFilter is the first constructor argument, ahead of the skin id.
        /// </summary>
        public IEventFilterView CreateEventFilterView(string skinId, EventFilter initialFilter)
        {
            var renderer = CreateGraphicControlRenderer();
            return new GraphicControls.EventFilterDialog.EventFilterView(initialFilter, skinId, renderer, this);
        }

        #endregion

		#region Timeline

		/// <summary>
		/// Horizontal timeline, archive timeline and archive time scale each have a dedicated
		/// renderer. The horizontal timeline takes no skin id; the archive ones take it last.
		/// </summary>
		public IHorizontalTimeline CreateHorizontalTimeline()
		{
			var renderer = new Renderers.Timeline.Horizontal.HorizontalTimelineRenderer();
			return new GraphicControls.Timeline.Horizontal.HorizontalTimeline(renderer, this);
		}

        public IArchiveTimeline CreateArchiveTimeline(string skinId)
        {
            var renderer = new Renderers.Timeline.Archive.ArchiveTimelineRenderer();
            return new GraphicControls.Timeline.Archive.ArchiveTimeline(renderer, this, skinId);
        }

        /// <summary>
        /// isDateTimeVisible and the date and time module skin ids are forwarded after an image
        /// button renderer.
        /// </summary>
        public ISlider CreateSlider(string skinId, bool isDateTimeVisible, string dateModuleSkinId, string timeModuleSkinId)
        {
            return new GraphicControls.Timeline.Archive.Slider(skinId, this, new Renderers.ImageButtonRenderer(), isDateTimeVisible, dateModuleSkinId, timeModuleSkinId);
        }

		public IArchiveTimeScale CreateArchiveTimeScale(string skinId)
		{
            var renderer = new Renderers.Timeline.Archive.ArchiveTimeScaleRenderer();
            return new GraphicControls.Timeline.Archive.ArchiveTimeScale(renderer, this, skinId);
        }
		#endregion.

		/// <summary>
		/// The track title's text is passed last, after a new general renderer.
		/// </summary>
		public ITrackTitle CreateTrackTitle(string skinId, string text)
        {
            return new GraphicControls.Timeline.TrackTitle(skinId, this, CreateGraphicControlRenderer(), text);
        }

        /// <summary>
        /// The archive position selector dialog is returned through the archive panel contract and
        /// takes skin id, factory and renderer.
        /// </summary>
        public IArchivePositionSelectorDialog CreateTimelineCursorPositioningDialog(string skinId)
        {
            return new GraphicControls.ArchivePanel.ArchivePositionSelectorDialog(skinId, this, CreateGraphicControlRenderer());
        }

        #region SearchFragments
        public ISearchFragmentThumbnail CreateSearchFragmentThumbnail(string skinId, Guid trackId, ICameraAdapter cameraAdapter,
            Guid eventId, Framework.Utility.TimeRange fragmentPosition, IAlert alert, bool useZoomOnAlertObject, RectangleF zoomBounds, BusinessLayer.Contracts.DetectorEventDetails.DetectorEventArgs detectorEventArgs)
        {
            // Every piece of fragment data is forwarded in parameter order: track, camera adapter,
            // event, time range, alert, zoom choice and bounds, and detector event arguments. The
            // final argument is an empty string fixed here.
            return new GraphicControls.ArchivePanel.SearchFragments.SearchFragmentThumbnail(skinId, this, trackId, cameraAdapter, 
                eventId, fragmentPosition, alert, useZoomOnAlertObject, zoomBounds, detectorEventArgs, CreateImageButtonRenderer(), "");
        }

        /// <summary>
        /// Story board thumbnails take no skin id, event or alert, only the camera adapter and the
        /// time range.
        /// </summary>
        public ISearchFragmentThumbnail CreateStoryBoardThumbnail(ICameraAdapter cameraAdapter, Framework.Utility.TimeRange fragmentPosition)
        {
            return new GraphicControls.ArchivePanel.SearchFragments.StoryBoardFragmentThumbnail(this, cameraAdapter, fragmentPosition, CreateImageButtonRenderer());
        }

        public ISearchFragmentThumbnail CreateSearchCommentFragmentThumbnail(string skinId, Guid trackId, ICameraAdapter cameraAdapter,
            Guid eventId, DateTime fragmentPosition, IAlert alert, string userComment, bool useZoomOnAlertObject, 
            BusinessLayer.Contracts.DetectorEventDetails.DetectorEventArgs detectorEventArgs)
        {
            // The comment variant takes a single DateTime instead of a time range and adds a user
            // comment. It has no zoom bounds.
            return new GraphicControls.ArchivePanel.SearchFragments.SearchCommentFragmentThumbnail(skinId, this, trackId, cameraAdapter,
                eventId, fragmentPosition, alert, userComment, useZoomOnAlertObject, detectorEventArgs, CreateImageButtonRenderer());
        }

        // The older fragment-search views (nothing in the running client asks for them).
        public IArchiveSearchRangeSelector CreateArchiveSearchRangeSelector()
        {
            return new GraphicControls.ArchivePanel.SearchFragments.ArchiveSearchRangeSelector(CreateGraphicControlRenderer(), this);
        }

        /// <summary>
        /// Takes two skin ids: one for the container and one for its inner panel.
        /// </summary>
        public IScrollableContainer CreateScrollableContainer(string skinId, string panelSkinId)
        {
            return new GraphicControls.Container.ScrollableContainer(skinId, panelSkinId, CreateGraphicControlRenderer(), this);
        }

        /// <summary>
        /// Notification and search comments views take a label skin id and get both the factory and
        /// LayerFactory.
        /// </summary>
        public INotificationView CreateNotificationView(string labelSkinId)
        {
            return new GraphicControls.ArchivePanel.SearchFragments.NotificationView(labelSkinId, this, CreateGraphicControlRenderer(), LayerFactory);
        }

        public ISearchCommentsView CreateSearchCommentsView(string labelSkinId)
        {
            return new GraphicControls.ArchivePanel.SearchFragments.SearchCommentsView(labelSkinId, this, CreateGraphicControlRenderer(), LayerFactory);
        }

        /// <summary>
        /// The three filter views share the argument order skin id, renderer, factory. The alert
        /// type selector is returned through IEventFilterView.
        /// </summary>
        public Contracts.GraphicControls.SearchFragmentEventDataDialog.ISearchFragmentEventFilterView CreateSearchFragmentEventFilterView(string skinId)
        {
            return new GraphicControls.SearchFragmentEventDataDialog.SearchFragmentEventFilterView(skinId, CreateGraphicControlRenderer(), this);
        }

        public IEventFilterView CreateAlertTypeSelector(string skinId)
        {
            return new GraphicControls.SearchFragmentEventDataDialog.AlertTypeSelector(skinId, CreateGraphicControlRenderer(), this);
        }

        public Contracts.GraphicControls.SearchFragmentEventDataDialog.IOtherEventsFilter CreateOtherEventsFilter(string skinId)
        {
            return new GraphicControls.SearchFragmentEventDataDialog.OtherEventsFilter(skinId, CreateGraphicControlRenderer(), this);
        }

        public ITreeViewSelector CreateTreeViewSelector(string skinId, string titleLabelSkinId, string selectedLabelSkinId, string buttonSkinId, string title)
        {
            // The selector of this generation has no title label: the title and its skin are not shown.
            return new GraphicControls.TreeViewSelector(skinId, selectedLabelSkinId, buttonSkinId, CreateGraphicControlRenderer(), this);
        }

        /// <summary>
        /// The moment quest selector view gets no renderer here. The criteria view below gets a
        /// renderer and LayerFactory.
        /// </summary>
        public Contracts.GraphicControls.ArchivePanel.SearchFragments.MomentQuest.IMqSelectorView CreateMqSelectorView(string skinId)
        {
            return new GraphicControls.ArchivePanel.SearchFragments.MomentQuest.MqSelectorView(skinId, this);
        }

        public Contracts.GraphicControls.ArchivePanel.SearchFragments.MomentQuest.ICriteriaView CreateCriteriaView(string skinId)
        {
            return new GraphicControls.ArchivePanel.SearchFragments.MomentQuest.CriteriaView(skinId, this, CreateGraphicControlRenderer(), LayerFactory);
        }

        /// <summary>
        /// The textbox uses a textbox renderer and takes a separate skin id for its text.
        /// </summary>
        public Contracts.GraphicControls.Textbox.ITextbox CreateTextbox(string skinId, string skinTextId)
        {
            return new GraphicControls.Textbox.Textbox(skinId, this, new Renderers.TextboxRenderer(), skinTextId);
        }

        #endregion

        /// <summary>
        /// min, max and defaultValue are forwarded without checks.
        /// </summary>
        public IUniversalSlider CreateUniversalSlider(string skinId, string tooltipText, float min, float max, float defaultValue)
        {
            return new GraphicControls.Slider.UniversalSlider.UniversalSlider(skinId, this, CreateGraphicControlRenderer(), tooltipText, min, max, defaultValue);
        }

        public IDiscreteSlider CreateDiscreteSlider(string skinId, string tooltipText, string zoomInButtonSkinId, string zoomOutButtonSkinId, int min, int max, int defaultValue, int stepCount)
        {
            // The zoom-in and zoom-out buttons are created here through CreateSimpleButton from
            // the caller's skin ids, in that order, and handed to the slider. min, max,
            // defaultValue and stepCount are forwarded unchecked; for example min 0, max 10 and
            // stepCount 5 reach the slider unchanged.
            return new GraphicControls.Slider.Discrete.DiscreteSlider(skinId, this, CreateGraphicControlRenderer(), tooltipText
                    , CreateSimpleButton(zoomInButtonSkinId), CreateSimpleButton(zoomOutButtonSkinId), min, max, defaultValue, stepCount);
        }

        /// <summary>
        /// Both optional arguments default to null. videoData is passed to the frame even when it
        /// is null.
        /// </summary>
        public IVideoFrame CreateVideoFrame(string skinId, IVideoData videoData = null, IWatermarkRenderer watermarkRenderer = null)
        {
            var baseVideoRenderer = CreateBaseVideoRenderer();
            // A null watermarkRenderer is replaced by a new NoWatermarkRenderer, so
            // CreateVideoFrame("s") yields a frame without a watermark. Passing the result of
            // CreateConfigurableWatermarkRenderer makes the frame use that renderer instead.
            var wrk = watermarkRenderer ?? new Renderers.VideoFrame.NoWatermarkRenderer();
            Renderers.VideoFrame.VideoFrameRenderer renderer = new Renderers.VideoFrame.VideoFrameRenderer(baseVideoRenderer, wrk);
            VideoFrame videoFrame = new VideoFrame(skinId, this, renderer, videoData);

            return videoFrame;
        }

        /// <summary>
        /// Each call returns a new configurable watermark renderer, which callers can hand to
        /// CreateVideoFrame.
        /// </summary>
        public IConfigurableWatermarkRenderer CreateConfigurableWatermarkRenderer()
        {
            return new Renderers.VideoFrame.ConfigurableWatermarkRenderer();
        }
        public IMonitorVideoFrame CreateMonitorVideoFrame(string skinId, IVideoData videoData)
        {
            var baseVideoRenderer = CreateBaseVideoRenderer();
            // Monitor frames always use the shared WatermarkRenderer.Instance; no parameter lets a
            // caller choose another one.
            var borderedVideoRenderer = new Renderers.VideoFrame.MonitorVideoFrameRenderer(baseVideoRenderer, Renderers.VideoFrame.WatermarkRenderer.Instance);
            MonitorVideoFrame monitorVideoFrame = new MonitorVideoFrame(skinId, this, borderedVideoRenderer, videoData);

            return monitorVideoFrame;
        }

        /// <summary>
        /// The frame, the elements presenter and the context menu all come from the caller. Only
        /// the channel view renderer is created here.
        /// </summary>
        public IVideoChannelView CreateVideoChannelView(IMonitorVideoFrame videoFrame, IVideoChannelElementsPresenter elementsPresenter, IContextMenu contextMenu)
        {
            return new GraphicControls.VideoChannel.VideoChannelView(this, new Renderers.VideoFrame.VideoChannelViewRenderer(), videoFrame,
                elementsPresenter, contextMenu);
        }

        /// <summary>
        /// The channel substrate is created with an empty skin id.
        /// </summary>
        public ISubstrate CreateVideoChannelSubstrate()
        {
            return new GraphicControls.VideoChannel.Substrate.Substrate(string.Empty, CreateGraphicControlRenderer(), this);
        }

        /// <summary>
        /// Both bottom toolbars are the same class. The final flag is false here and true for the
        /// alarm view; that flag is the only difference between the two methods.
        /// </summary>
        public ISubstrateBottomToolbar CreateVideoChannelSubstrateBottomToolbar(string skinId)
        {
            return new GraphicControls.VideoChannel.Substrate.SubstrateBottomToolbar(skinId, CreateGraphicControlRenderer(), this, false);
        }

        public ISubstrateBottomToolbar CreateAlarmViewBottomToolbar(string skinId)
        {
            return new GraphicControls.VideoChannel.Substrate.SubstrateBottomToolbar(skinId, CreateGraphicControlRenderer(), this, true);
        }

        /// <summary>
        /// The camera menu flag and the favorite button's visibility and toggle state are forwarded
        /// in parameter order.
        /// </summary>
        public IVideoChannelElementsView CreateVideoChannelElements(string skinId, bool allowButtonMenuCamera, bool isFavoriteButtonVisible, bool isFavoriteButtonToggleOn)
        {
            return new GraphicControls.VideoChannel.VideoChannelElementsView(skinId, this, CreateGraphicControlRenderer(), allowButtonMenuCamera,
                isFavoriteButtonVisible, isFavoriteButtonToggleOn);
        }

        /// <summary>
        /// The three search buttons are built by the caller and passed in; the container receives
        /// LayerFactory and the factory as well.
        /// </summary>
        public ISearchFragmensControlContainer CreateSearchFragmentsControlContainer(string skinId,
            ICompositeBackgroundButton searchButton, ISimpleButton previousSearchButton, ISimpleButton nextSearchButton)
        {
            var renderer = new Renderers.GraphicControlRenderer();
            return new GraphicControls.ArchivePanel.SearchFragments.SearchFragmentsControlContainer(skinId,
                this, renderer, LayerFactory, searchButton, previousSearchButton, nextSearchButton);
        }

        /// <summary>
        /// The search result view and the time compressor controls below each get a new general
        /// renderer built inline.
        /// </summary>
        public ISearchResultView CreateSearchResultView(string skinId)
        {
            var renderer = new Renderers.GraphicControlRenderer();
            return new GraphicControls.ArchivePanel.SearchFragments.SearchResultView(skinId, renderer, this);
        }

        public ITimeCompressorPlayControl CreateTimeCompressorPlayControl(string skinId)
        {
            var renderer = new Renderers.GraphicControlRenderer();
            return new GraphicControls.VideoChannel.TimeCompressorPlayControl(skinId, this, renderer);
        }

        public ITimeCompressorView CreateTimeCompressorView(string skinId)
        {
            var renderer = new Renderers.GraphicControlRenderer();
            return new GraphicControls.VideoChannel.TimeCompressorView(skinId, renderer, this);
        }

        /// <summary>
        /// Each call returns a new base video renderer. CreateVideoFrame, CreateMonitorVideoFrame,
        /// CreateAlertPreview and CreateBorderedVideoFrameRenderer each get their own through this
        /// method.
        /// </summary>
        public IVideoRenderer CreateBaseVideoRenderer()
        {
            return new Renderers.VideoFrame.VideoDrawer.BaseVideoRenderer();
        }

        /// <summary>
        /// Panomorph and stitched renderers are bound to the frame passed in and to the dewarp
        /// controller or stitching object. Unlike the base renderer, they can only be created once
        /// that frame exists.
        /// </summary>
        public IVideoRenderer CreatePanomorphVideoRenderer(IVideoFrame videoFrame, Contracts.GraphicControls.VideoFrame.Panomorph.IDewarpController wrapper)
        {
            return new Renderers.VideoFrame.VideoDrawer.PanomorphVideoRenderer(videoFrame, wrapper);
        }

        public IVideoRenderer CreateStitchedVideoRenderer(IMonitorVideoFrame videoFrame, IVideoStitching stitching)
        {
            return new Renderers.VideoFrame.VideoDrawer.StitchedVideoRenderer(videoFrame, stitching);
        }

		/// <summary>
		/// Stitched video underlay, view and crop each have a dedicated renderer. The crop is tied
		/// to a view given by the caller, so the view is created first.
		/// </summary>
		public IStitchedVideoUnderlay CreateStitchedVideoUnderlay()
		{
			return new GraphicControls.VideoChannel.StitchedVideoUnderlay(new Renderers.VideoFrame.StitchedVideoUnderlayRenderer(), this);
		}

		public IStitchedVideoView CreateStitchedVideoView(IVideoStitching videoStitching)
		{
			return new GraphicControls.VideoChannel.StitchedVideoView(videoStitching, new Renderers.VideoFrame.StitchedVideoViewRenderer(), this);
		}

		public IStitchedVideoCrop CreateStitchedVideoCrop(IStitchedVideoView view)
		{
			return new GraphicControls.VideoChannel.StitchedVideoCrop(view, new Renderers.VideoFrame.StitchedVideoCropRenderer(), this);
		}

		/// <summary>
		/// Wraps a frame renderer supplied by the caller.
		/// </summary>
		public IStitchedVideoAreaZoomRenderer CreateStitchedVideoAreaZoomRenderer(IVideoFrameRenderer renderer)
        {
            return new Renderers.VideoFrame.StitchedVideoAreaZoomRenderer(renderer);
        }



        /// <summary>
        /// Each preview gets a new layer drawer factory, a new rendering context from
        /// RenderingContextFactory.CreateRenderingContext(false) and the caller's animation timer.
        /// enableDigitalZoom defaults to true.
        /// </summary>
        public IDevicePreview CreateDevicePreview(IFrameTimer animationTimer, bool enableDigitalZoom = true)
        {
            return new DevicePreview(
                this,
                new RootPaneLayerDrawerFactory(),
                animationTimer,
                RenderingContextFactory.CreateRenderingContext(false),
                enableDigitalZoom);
        }

        /// <summary>
        /// Same setup as CreateDevicePreview, but with no digital zoom flag.
        /// </summary>
        public ITextSourcePreview CreateTextSourcePreview(IFrameTimer animationTimer)
        {
            return new TextSourcePreview(
                this,
                new RootPaneLayerDrawerFactory(),
                animationTimer,
                RenderingContextFactory.CreateRenderingContext(false));
        }

        /// <summary>
        /// Создает диалог конфигурации архивов
        /// </summary>
        public IArchiveConfigurationDialog CreateArchiveConfigurationDialog(string skinId, IFrameTimer animationTimer)
        {
            return new ArchiveConfigurationDialog(skinId, this);
        }

        /// <summary>
        /// Создает диалог конфигурации детекторов
        /// </summary>
        public IDetectorsConfigurationDialog CreateDetectorsConfigurationDialog(string skinId, IFrameTimer animationTimer)
        {
            // The detectors and device configuration dialogs both receive the animation timer
            // along with the skin id and the factory.
            return new DetectorsConfigurationDialog(skinId, this, animationTimer);
        }

        /// <summary>
        /// Takes a WinForms Size and nothing else.
        /// </summary>
        public IDiscoveredIpDeviceView CreateDiscoveredIpDeviceView(Size size)
        {
            return new DiscoveredIpDeviceView(size);
        }

        /// <summary>
        /// Создает диалог конфигурации устройств
        /// </summary>
        public IDeviceConfigurationDialog CreateDeviceConfigurationDialog(string skinId, IFrameTimer animationTimer)
        {
            // DeviceConfigDialogView is the using alias for the WinForms device configuration
            // dialog class.
            return new DeviceConfigDialogView(skinId, this, animationTimer);
        }

        /// <summary>
        /// Создает диалог конфигурации общих параметров клиента
        /// </summary>
        public IGeneralConfigurationDialog CreateGeneralConfigurationDialog(string skinId)
        {
            // The general configuration dialog takes the skin id and the factory.
            return new GeneralConfigurationDialog(skinId, this);
        }

        public ISystemJournalView CreateJournalsDialog(string skinId, Func<string[]> userFunc)
        {
            // userFunc is handed to the dialog without being invoked, and the dialog gets no
            // factory reference.
            return new JournalsDialog(skinId, userFunc);
        }

        /// <summary>
        /// Создает диалог конфигурации разрешений
        /// </summary>
        public IPermissionsConfigurationDialog CreatePermissionsConfigurationDialog(string skinId)
        {
            // Takes only the skin id.
            return new PermissionsConfigurationDialog(skinId);
        }

        public ITextEditorControl CreateTextEditorControl()
        {
            return new TextEditorControl();
        }

	    public IWebBrowserControl CreateWebBrowserControl(WebEngine engine)
        {
			// Delegates to WebBrowserCreator.Create, which chooses the control for the given
			// engine; the factory adds nothing to the result.
			return WinFormControls.WebBrowserControl.WebBrowserCreator.Create(engine);
        }

        public ICustomMonthCalendar CreateCustomMonthCalendar()
        {
            return new CustomMonthCalendar();
        }

        /// <summary>
        /// Both month calendar classes return through the same contract, so callers pick the
        /// calendar by which method they call.
        /// </summary>
        public ICustomMonthCalendar CreateCustomPersianMonthCalendar()
        {
            return new CustomPersianCalendar();
        }

        /// <summary>
        /// The date-time picker panel and the tree view control below are created with no
        /// arguments.
        /// </summary>
        public Contracts.WinFormsControls.DateTimePickerControl.IDateTimePickerPanel CreateDateTimePickerPanel()
        {
            return new WinFormControls.DateTimePickerControl.DateTimePickerPanel();
        }

        public Contracts.TreeViewControl.ITreeViewControl CreateTreeViewControl()
        {
            return new WinFormControls.TreeViewControl.TreeViewControl();
        }

        /// <summary>
        /// The editors from here down to CreateRootFolderSpaceInfoView all return
        /// IBaseObjectEditor. Only NewArchiveEditor, ArchiveEditor and HostSummaryInfoEditor get
        /// the factory; the others are created with no arguments.
        /// </summary>
        public IBaseObjectEditor CreateUnusedArchiveBlockVolumeEditor()
        {
            return new UnusedArchiveDomesticVolumeEditor();
        }

        public IBaseObjectEditor CreateUsedArchiveBlockVolumeEditor()
        {
            return new UsedArchiveDomesticVolumeEditor();
        }

        public IBaseObjectEditor CreateArchiveObjectVolumeEditor()
        {
            return new ArchiveCloudVolumeEditor();
        }

        public IBaseObjectEditor CreateNewArchiveEditor()
        {
            return new NewArchiveEditor(this);
        }

        public IBaseObjectEditor CreateArchiveEditor()
        {
            return new ArchiveEditor(this);
        }

        public IBaseObjectEditor CreateCameraToArchiveBindingEditor()
        {
            return new CameraToArchiveBindingEditor();
        }

        public IBaseObjectEditor CreateArchiveReplicaEditor()
        {
            return new ArchiveReplicaEditor();
        }

        public IBaseObjectEditor CreateHostSummaryInfoEditor()
        {
            return new HostSummaryInfoEditor(this);
        }

        public IBaseObjectEditor CreateVolumeEditor()
        {
            return new VolumeEditor();
        }

        public IBaseObjectEditor CreateRootFolderSpaceInfoView()
        {
            return new RootFolderSpaceInfoView();
        }

        public IFileBrowserView CreateFileBrowserView()
        {
            return new WinFormControls.FIleBrowser.FileBrowserView();
        }

        public IDropDownDialogControl CreateDropDownDialogControl(Control control)
        {
            // Wraps the caller's WinForms control for a drop-down dialog.
            return new WinFormControls.Pickers.DropDownDialogControl(control);
        }

        public IRemoteFileListEditorView CreateRemoveFileListEditorView(ITypeDescriptorContext context, IEnumerable<string> files,
            FileBrowserFilterType fileFilterType, Form parent)
        {
            // The type descriptor context, file list, filter type and parent form are forwarded
            // unchanged.
            return new RemoteFileListEditorView(context, files, fileFilterType, parent);
        }

        public IArchiveEncryptionKeyDialog CreateArchiveEncryptionKeyDialog()
        {
            return new ArchiveEncryptionKeyDialog();
        }

        public ILazyLoadListView CreateLazyLoadListView()
        {
            return new LazyLoadListView();
        }

        public IListValueEditorDialog<T> CreateListValueEditorDialog<T>(IReadOnlyCollection<Framework.Utility.Pair<T, string>> lookup, IReadOnlyCollection<T> values)
        {
            // Generic over the value type. The lookup pairs each value with a string, and the
            // current values are passed alongside it. The global:: prefix makes the type name
            // resolve from the root namespace rather than from names visible inside this
            // namespace.
            return new global::DRAREREX.Framework.UI.WinFormControls.ListValueEditorDialog<T>(lookup, values);
        }

        /// <summary>
        /// Both password editor methods return a new PasswordEditorControl of the same class.
        /// </summary>
        public IPasswordEditorControl CreatePasswordEditorControl()
        {
            return new WinFormControls.PasswordEditor.PasswordEditorControl();
        }
        public IPasswordEditorControl CreateDevicePasswordEditorControl()
        {
            return new WinFormControls.PasswordEditor.PasswordEditorControl();
        }
    }
}
