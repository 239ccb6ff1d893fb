/*
 * Hosts a monitor surface in which a container of video channel cells sits between a map view
 * docked behind it and a disabled overlay on the top layer, with a substrate that supplies control
 * padding and the archive and alert toolbars. The constructor connects the channel collection, the
 * channel container, the substrate, the global key and hot-key sources and an idle controller, and
 * Dispose detaches them in turn. Each layout object handed over by the container's LayoutChanged
 * carries the projection and paddings that set the container bounds, and those bounds feed the
 * side-button visibility. Switches between editing, immersion and searching all go through one
 * method that updates channel visibility, enablement and the layout. Side-button updates requested
 * from many places are batched over a 250 ms window and applied through ObserveOnMain.
 */
using Norvivio.Bl.Bookmarks;
using Norvivio.Bl.Security;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Windows.Forms;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.BusinessLayer.Contracts.Domain;
using DRAREREX.BusinessLayer.Contracts.Domain.Component;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.Utility;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.Joystick;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button.SlideButtonContainer;
using DRAREREX.Framework.UI.Contracts.GraphicControls.ContextMenu;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Dialog;
using DRAREREX.Framework.UI.Contracts.GraphicControls.MapToolbar;
using DRAREREX.Framework.UI.Contracts.GraphicControls.PlayControl;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Substrate;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;
using DRAREREX.Framework.UI.Contracts.Joystick;
using DRAREREX.Framework.UI.Contracts.Keyboard;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.Contracts.ThemeManagement;
using DRAREREX.Framework.UI.Contracts.Zoom;
using DRAREREX.Framework.UI.GraphicControls;
using DRAREREX.Framework.UI.GraphicControls.OpenGL;
using DRAREREX.Framework.UI.GraphicControls.VideoChannel;
using DRAREREX.Framework.UI.GraphicControls.VideoChannel.Substrate;
using DRAREREX.Framework.UI.GraphicControls.VideoFrame;
using DRAREREX.Framework.UI.GraphicControls.Widget;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.CustomUIA;
using DRAREREX.Framework.Utility.DependencyInjector;
using DRAREREX.System.Video.Contracts;
using DRAREREX.System.Video.Contracts.Controllers.Monitor;
using DRAREREX.System.Video.Contracts.Controls.Monitor;
using DRAREREX.System.Video.Contracts.Controls.Monitor.Board;
using DRAREREX.System.Video.Controls.Monitor.Zoom.Controllers;
using DRAREREX.System.Video.Factories.Contracts;
using Observable = System.Reactive.Linq.Observable;
using static Norvivio.Bl.Events.AlertState;

namespace DRAREREX.System.Video.Controls.Monitor
{
    public sealed class VideoMonitorView : Widget, IVideoMonitorView
    {
        #region Consts

        /// <summary>
        /// Skin-идентификатор фрейма окна видеотрансляции
        /// </summary>
        public const string MONITOR_VIDEO_FRAME_SKIN_ID = "{31BFA797-FCB6-4C15-9474-A7B70A96F2E5}";

        /// <summary>
        /// Skin-идентификатор контекстного меню
        /// </summary>
        public const string CONTEXT_MENU_SKIN_ID = "{C1C151D1-604E-4732-8743-F8DEA97F0CF9}";

        /// <summary>
        /// Length of the buffering window for side-button updates: every
        /// UpdateSideButtonsVisibility call made within one 250 ms window collapses into a single
        /// real update.
        /// </summary>
        private const int WAIT_MILLISECONDS = 250;

        #endregion Consts

        #region Fields

        /// <summary>
        /// Owns the disposables created in the constructor: the cursor presenter, the idle
        /// controller teardown, the zoom controller, the alert comment controller, the buffered
        /// side-button subscription, the bookmark-list subscription and the selected-camera value.
        /// Dispose releases them all at once.
        /// </summary>
        private readonly CompositeDisposable _cleanup = new CompositeDisposable();

        private readonly IGraphicControlsFactory _controlsFactory;
        private readonly IGlobalEvents _globalEvents;
        /// <summary>
        /// Holds the name of the camera picked on the map. It starts as an empty string and is
        /// reset to empty whenever the channel list is cleared.
        /// </summary>
        private readonly ObservableValue<string> _cameraSelected = new ObservableValue<string>(string.Empty);
        /// <summary>
        /// Tracks whether the bookmark list is shown. A subscription in the constructor sets
        /// VideoChannelsVisible to the opposite value, so the channels are hidden while the list is
        /// open.
        /// </summary>
        private readonly ObservableValue<bool> _bookmarkListVisible = new ObservableValue<bool>(false);
        /// <summary>
        /// Kept in normalized units, as fractions of the channel container's client size; the
        /// possibleFixingCellBounds property scales it to pixels on every draw.
        /// </summary>
        private RectangleF _possibleFixingCellBounds;
        /// <summary>
        /// The layout object last delivered by the container's LayoutChanged event, and null until
        /// that first delivery. IsDynamic, ModifierType and switchMode dereference it without a
        /// check, so they rely on a layout having arrived.
        /// </summary>
        private IXKratorLayout _xkLayout;
        /// <summary>
        /// Set on a single-click mouse down over the elements of the channel that is already
        /// selected, and cleared again by the matching mouse up on that same channel.
        /// </summary>
        private bool _selectedChannelMustBeIncreased;
        private bool _isVideoRenderingStatisticsDisplayEnabled;
        private readonly IVideoChannelCollection _channelCollection;
        private readonly IMonitorZoomController _monitorZoomController;
        private ISubstrate _substrate;
        private bool _videoChannelsVisible;
        /// <summary>
        /// Turns true on the first client size change. Until then, updateSideButtonsVisibility does
        /// not make archive availability depend on whether the container is in the visible area.
        /// </summary>
        private bool _sizeInitialized;
        /// <summary>
        /// Stored on its own so that it can be applied again to every new layout object in
        /// channelContainer_LayoutChanged, and not only to the current one.
        /// </summary>
        private Padding _mapPadding;
        private readonly IVideoMonitorIdleController _idleController;
        private IContextMenu _contextMenu;
        private readonly AlertCommentController _alertCommentController;
        /// <summary>
        /// Carries side-button update requests. The bool is the "open" flag, and the buffered
        /// subscriber ORs together all the flags that arrive in one window.
        /// </summary>
        private readonly Subject<bool> _onUpdateSideButtonsVisibility;
        /// <summary>
        /// Backing field of ViewMode. It is only read back through the property.
        /// </summary>
        private ViewModeAndTransition _viewMode;
        private readonly IUIOptions _uiOptions;

        #endregion Fields

        #region Events

        public event DataEventHandler<ICameraAdapter> SelectCamera;

        public event DataEventHandler<ICameraAdapter> SearchFragmentSelected;
        /// <summary>
        /// Add and remove go straight to MapView, so a handler registered here is called with the
        /// map view as sender and not with this monitor.
        /// </summary>
        public event EventHandler MapViewSizeChanged
        {
            add => MapView.SizeChanged += value;
            remove => MapView.SizeChanged -= value;
        }   

        public ISlideButtonContainer MapButton { get; set; }

        public IMapToolbar MapToolbar { get; set; }

        public IObservableValue<string> CameraSelected => _cameraSelected;
        /// <summary>
        /// The setter raises ViewModeChanged on every assignment, even when the new value equals
        /// the old one.
        /// </summary>
        public ViewModeAndTransition ViewMode
        {
            get => _viewMode;
            set
            {
                _viewMode = value;
                ViewModeChanged.Call(this);
            }
        }

        #endregion Events

        /// <summary>
        /// The order of the steps matters. The substrate is created before the channel container
        /// because the container is built over it, and before the AlertCommentController because
        /// that controller takes the substrate's rollback bottom toolbar. Handlers added here to
        /// the collection, the container and the substrate are removed in Dispose.
        /// </summary>
        public VideoMonitorView(IVideoControlsFactory videoControlsFactory, IGraphicControlRenderer renderer, IUIOptions uiOptions)
            : base(renderer, videoControlsFactory.ControlsFactory.LayerFactory)
        {
            Guard.ArgumentNotNull(videoControlsFactory, nameof(videoControlsFactory));
            _controlsFactory = Guard.ArgumentNotNull(videoControlsFactory.ControlsFactory, nameof(videoControlsFactory.ControlsFactory));

            // The SpringLayout is kept in a local variable for the docking calls below;
            // ShowBookmarkListView later casts Layout back to SpringLayout to dock the bookmark
            // list.
            var layout = new SpringLayout();
            Layout = layout;
            _uiOptions = uiOptions;
            // The collection is created and owned here. Its eight event subscriptions are mirrored
            // one for one by the unsubscriptions in Dispose.
            _channelCollection = new VideoChannelCollection();
            _channelCollection.SelectedChannelChanging += channelCollection_SelectedChannelChanging;
            _channelCollection.SelectedChannelChanged += channelCollection_SelectedChannelChanged;
            _channelCollection.AllocatedOnMapCameraAdapterListChanged += channelCollection_AllocatedOnMapCameraAdapterListChanged;
            _channelCollection.ChannelZoneStatusChanged += channelCollection_ChannelZoneStatusChanged;
            _channelCollection.ChannelArmedChanged += channelCollection_ChannelArmedChanged;
            _channelCollection.SelectedChannelMouseClick += channelCollection_SelectedChannelMouseClick;
            _channelCollection.BookmarkExportRequested += channelCollection_BookmarkExportRequested;
            _channelCollection.OpenBookmarkListRequested += channelCollection_OpenBookmarkListRequested;

            Layer = _controlsFactory.LayerFactory.GetBackgroundLayer();
            var cursorPresenter = new CursorPresenter(this);
            _cleanup.Add(cursorPresenter);
            createSubstrate();
            ChannelContainer = videoControlsFactory.CreateChannelContainer(_substrate);
            // Clipping is turned on so that channel cells are cut at the container bounds, which
            // can extend outside this control when the projection is zoomed.
            ChannelContainer.ClippingState = true;
            ChannelContainer.MouseClick += channelContainer_MouseClick;
            ChannelContainer.LostCapture += channelContainer_LostCapture;
            ChannelContainer.LayoutChanged += channelContainer_LayoutChanged;
            ChannelContainer.SelectedControlChanged += channelContainer_SelectedControlChanged;
            ChannelContainer.ControlAdded += channelContainer_ChannelsCountChanged;
            ChannelContainer.ControlRemoved += channelContainer_ChannelsCountChanged;
            Controls.Add(ChannelContainer);
            MapView = videoControlsFactory.CreateMapView();
            Controls.Add(MapView);
            // The map is sent behind the channel container, so the video cells are drawn over it.
            // Docking it to this control makes it fill the whole client area.
            Controls.SendToBack(MapView);
            layout.Dock(MapView, this);
            // The overlay is disabled and placed on the top layer, docked to fill the monitor. It
            // is created without a renderer.
            MapOverlay = new GraphicControl(null, videoControlsFactory.ControlsFactory.LayerFactory) { IsEnabled = false };
            Controls.Add(MapOverlay);
            MapOverlay.Layer = videoControlsFactory.ControlsFactory.LayerFactory.GetTopLayer();
            layout.Dock(MapOverlay, this);
            // Global events come from the service locator and not from the constructor arguments,
            // so they are available only once the locator has been set up.
            _globalEvents = ServiceLocator.GetInstance<IGlobalEvents>();
            _idleController = new VideoMonitorIdleController(this, _globalEvents);
            // The teardown removes the BeforeSetIdleMode handler before disposing the idle
            // controller, so no event can reach this view during disposal.
            _cleanup.Add(Disposable.Create(() =>
            {
                _idleController.BeforeSetIdleMode -= idleController_BeforeSetIdleMode;
                _idleController.Dispose();
            }));
            _idleController.BeforeSetIdleMode += idleController_BeforeSetIdleMode;
            subscribeToGlobalEvents();
            IsFocusable = true;
            // Default tuner, used by every channel that CreateChannel builds; callers can replace
            // it through the property before channels are created.
            VideoChannelAppearanceTuner = new OnlyViewVideoChannelAppearanceTuner();
            _monitorZoomController = new MonitorZoomController(this);
            _cleanup.Add(_monitorZoomController);
            // Animation starts on; OnVisibleChanged keeps it in line with the view's visibility
            // from then on.
            IsAnimationActive = true;
            _videoChannelsVisible = true;
            _alertCommentController = new AlertCommentController(_controlsFactory, _substrate.ArchiveSubstrate.RollbackBottomToolbar);
            _cleanup.Add(_alertCommentController);
            // The subject is created after the alert comment controller, but any
            // UpdateSideButtonsVisibility call must wait until this line has run.
            _onUpdateSideButtonsVisibility = new Subject<bool>();
            // Example: calls with false, true and false inside one 250 ms window give one list
            // [false, true, false] and one update with open = true. Windows with no requests give
            // empty lists, which the Where filter drops.
            _cleanup.Add(_onUpdateSideButtonsVisibility
                .Buffer(TimeSpan.FromMilliseconds(WAIT_MILLISECONDS))
                .Where(l => l.Count > 0)
                .ObserveOnMain()
                .Subscribe(values => updateSideButtonsVisibility(values.Any(v => v))));
            // The lambda ignores the value it is given and reads Value instead; showing the
            // bookmark list hides the channels, and hiding the list brings them back.
            _cleanup.Add(_bookmarkListVisible.Subscribe(values => VideoChannelsVisible = !_bookmarkListVisible.Value));
            // The selected-camera observable is disposed together with the view through the
            // cleanup container.
            _cleanup.Add(_cameraSelected);
        }

        #region Overrides of GraphicControl

        /// <summary>
        /// Animation is paused while the monitor is hidden and resumed when it becomes visible
        /// again, before the base handles the change.
        /// </summary>
        protected override void OnVisibleChanged()
        {
            IsAnimationActive = IsVisible;
            base.OnVisibleChanged();
        }

        /// <summary>
        /// The flag only goes one way: once a client size has been set, it stays true for the life
        /// of the view.
        /// </summary>
        protected override void OnClientSizeChanged()
        {
            _sizeInitialized = true;
            base.OnClientSizeChanged();
        }

        /// <summary>
        /// The channel is deselected first, and this is ignored in searching or immersion mode. A
        /// copy of the arguments then goes to BeforeMouseClick, and if any subscriber traps it the
        /// base click handling is skipped. The deselection happens even when the click is trapped.
        /// </summary>
        protected override void OnMouseClick(ChainedMouseEventArgs e)
        {
            DeselectVideoChannel();
            var eventArgs = new ChainedMouseEventArgs(e);
            BeforeMouseClick?.Call(this, eventArgs);
            if (eventArgs.Trapped)
            {
                return;
            }
            base.OnMouseClick(e);
        }

        /// <summary>
        /// The layout advances its animation before the base prepares the scene, so the frame is
        /// drawn with the updated cell positions.
        /// </summary>
        protected override void ProcessPrepareScene()
        {
            _xkLayout?.ProcessAnimation();
            base.ProcessPrepareScene();
        }

        /// <summary>
        /// Global and hot-key handlers are detached first and the constructor's disposables are
        /// released next. The context menu is then taken out of its parent and disposed, after
        /// which the collection, container and substrate handlers are removed and the collection
        /// itself is disposed, before the base disposal.
        /// </summary>
        public override void Dispose()
        {
            unsubscribeFromGlobalEvents();
            _cleanup.Dispose();
            if (_contextMenu != null)
            {
                if (_contextMenu.Parent != null)
                {
                    _contextMenu.Parent.Controls.Remove(_contextMenu);
                }
                _contextMenu.Dispose();
            }
            _channelCollection.SelectedChannelChanging -= channelCollection_SelectedChannelChanging;
            _channelCollection.SelectedChannelChanged -= channelCollection_SelectedChannelChanged;
            _channelCollection.AllocatedOnMapCameraAdapterListChanged -= channelCollection_AllocatedOnMapCameraAdapterListChanged;
            _channelCollection.ChannelZoneStatusChanged -= channelCollection_ChannelZoneStatusChanged;
            _channelCollection.ChannelArmedChanged -= channelCollection_ChannelArmedChanged;
            _channelCollection.SelectedChannelMouseClick -= channelCollection_SelectedChannelMouseClick;
            _channelCollection.BookmarkExportRequested -= channelCollection_BookmarkExportRequested;
            _channelCollection.OpenBookmarkListRequested -= channelCollection_OpenBookmarkListRequested;
            // The digital-zoom handler is attached only to the selected view, in
            // channelCollection_SelectedChannelChanged, so only that view needs it removed here.
            if (_channelCollection.SelectedView != null) 
            {
                _channelCollection.SelectedView.VideoFrame.DigitalZoomPresenter.SizeAndPositionChanged -= selectedChannelDigitalZoomPresenter_SizeAndPositionChanged;
            }
            _channelCollection.Dispose();
            ChannelContainer.MouseClick -= channelContainer_MouseClick;
            ChannelContainer.LostCapture -= channelContainer_LostCapture;
            ChannelContainer.LayoutChanged -= channelContainer_LayoutChanged;
            ChannelContainer.SelectedControlChanged -= channelContainer_SelectedControlChanged;
            ChannelContainer.ControlAdded -= channelContainer_ChannelsCountChanged;
            ChannelContainer.ControlRemoved -= channelContainer_ChannelsCountChanged;
            _substrate.ControlPaddingChanged -= substrate_ControlPaddingChanged;
            _substrate.ClientSizeChanged -= substrate_ClientSizeChanged;
            base.Dispose();
        }

        /// <summary>
        /// In search mode the substrate padding is recalculated before the base resize. The
        /// container bounds are then taken again from the projection of the new size, and the
        /// layout is performed.
        /// </summary>
        protected override void OnSizeChanged()
        {
            if (IsSearchingOn) 
            {
                _substrate.UpdateControlPadding();
            }
            base.OnSizeChanged();
            updateChannelContainerBounds();
            PerformLayout();
        }

        /// <summary>
        /// Passes the cell area for a possible fix, in container pixels, to the container just
        /// before the base finishes drawing.
        /// </summary>
        protected override void AfterOnDraw(IGraphics graphics, ILayerSelector selector)
        {
            ChannelContainer.PossibleFixingCellBounds = possibleFixingCellBounds;
            base.AfterOnDraw(graphics, selector);
        }

        /// <summary>
        /// Replaces the tracked layout object and moves the projection of the old one onto the new
        /// one. The first time, when there is no old layout, the full projection (0, 0, 1, 1) is
        /// used. The map padding, the container bounds and the substrate padding are then applied
        /// again, and LayoutChanged is raised.
        /// </summary>
        private void channelContainer_LayoutChanged(object sender, DataEventArgs<IXKratorLayout> e)
        {
            // The unit rectangle stands for the whole client area, with nothing zoomed or shifted.
            var zoomSettings = new RectangleF(0, 0, 1, 1);
            if (_xkLayout != null) 
            {
                _xkLayout.LayoutChanged -= xkLayout_LayoutChanged;
                _xkLayout.LayoutTransformed -= xkLayout_LayoutTransformed;
                zoomSettings = _xkLayout.Projection;
            }
            _xkLayout = e.Data;
            _xkLayout.Projection = zoomSettings;
            _xkLayout.SetMapPadding(_mapPadding);
            updateChannelContainerBounds();
            // Handlers are attached only after the projection and paddings have been set, so those
            // setup calls do not come back through xkLayout_LayoutChanged for the new layout.
            _xkLayout.LayoutChanged += xkLayout_LayoutChanged;
            _xkLayout.LayoutTransformed += xkLayout_LayoutTransformed;
            _xkLayout.SetSubstratePadding(_substrate.GetControlPadding());
            this.Call(LayoutChanged);
        }

        /// <summary>
        /// Sent for both ControlAdded and ControlRemoved, so subscribers learn only that the count
        /// changed, not in which direction.
        /// </summary>
        private void channelContainer_ChannelsCountChanged(object sender, EventArgs e)
        {
            ChannelsCountChanged?.Call(this);
        }

        #endregion Overrides of GraphicControl

        #region Implementation of IBookmarkListView

        public IBookmarkListView BookmarkListView { get; private set; }

        /// <summary>
        /// Open dialogs are closed first. The list is created, hooked to Export and docked only if
        /// no instance exists yet; after that it is shown and brought to the front. Pushing true to
        /// the visibility value hides the video channels through the constructor's subscription.
        /// </summary>
        public IBookmarkListView ShowBookmarkListView()
        {
            GetRootPane()?.CloseDialogs();
            if (BookmarkListView == null)
            {
                BookmarkListView = _controlsFactory.CreateBookmarkListView();
                BookmarkListView.Export += bookmarkListView_Export;
                Controls.Add(BookmarkListView);
                ((SpringLayout)Layout).Dock(BookmarkListView, this);
            }
            BookmarkListView.IsVisible = true;
            Controls.BringToFront(BookmarkListView);
            _bookmarkListVisible.OnNext(true);
            return BookmarkListView;
        }

        private void bookmarkListView_Export(object sender, DataEventArgs<Bookmark> e)
        {
            BookmarkExportRequested.Call(this, e.Data);
        }

        /// <summary>
        /// Without a list instance nothing happens and no visibility change is pushed. With
        /// hideOnly the instance is kept and only hidden, so the next Show reuses it; otherwise it
        /// is removed and disposed, and the next Show builds a new one.
        /// </summary>
        public void HideBookmarkListView(bool hideOnly = false)
        {
            if (BookmarkListView == null)
            {
                return;
            }
            BookmarkListView.IsVisible = false;
            _bookmarkListVisible.OnNext(false);
            if (hideOnly)
            {
                return;
            }
            Controls.Remove(BookmarkListView);
            BookmarkListView.Dispose();
            BookmarkListView = null;
        }

        #endregion

        #region Implementations of IVideoMonitorView

        public event EventHandler ViewModeChanged;

        public event EventHandler ToggleMapRequest;

        public void ToggleMap()
        {
            ToggleMapRequest.Call(this);
        }
        public event EventHandler ToggleMapTo2DRequest;
        public event DataEventHandler<Bookmark> BookmarkExportRequested;
        public event EventHandler OpenBookmarkListRequested;

        /// <summary>
        /// The observable value is updated before the event is raised, so handlers of
        /// CameraSelectedOnMap already see the new camera in CameraSelected.
        /// </summary>
        public void OnCameraSelectedOnMap(string camera)
        {
            _cameraSelected.OnNext(camera);
            CameraSelectedOnMap.Call(this, camera);
        }
        public void ShowMarkerOnMap(string componentMap)
        {
            ShowMarkerOnMapRequested.Call(this, componentMap);
        }
        public void AddMarkerOnMap(string componentName)
        {
            AddMarkerOnMapRequested.Call(this, componentName);
        }
        public void EnterImmersionForCamera(string cameraName)
        {
            EnterImmersionForCameraRequested.Call(this, cameraName);
        }
        /// <summary>
        /// Only the archive substrate changes here: it gets the alert's initiator and the time
        /// taken from the secured zone. The channel id is not used.
        /// </summary>
        public void SetAlertParameters(int channelId, IAlert alert, ISecuredZoneProxy securedZone)
        {
            _substrate.ArchiveSubstrate.SetAlertInitiatorInfo(alert.GetInitiator());
            _substrate.ArchiveSubstrate.SetAlertTime(securedZone);
        }

        public void ToggleMapTo2D()
        {
            ToggleMapTo2DRequest.Call(this);
        }

        public event EventHandler<ChainedMouseEventArgs> BeforeSetIdleMode;

        public IChannelContainer ChannelContainer { get; }

        public IMapView MapView { get; }

        public GraphicControl MapOverlay { get; }

        public IXKratorLayout XKratorLayout => _xkLayout;

        public bool IsDynamic => _xkLayout.IsDynamic;

        public bool IsMouseIdle => _idleController.IsMouseIdle;

        /// <summary>
        /// Channels are updated only when the value really changes. Channels created later pick up
        /// the current value in CreateChannel.
        /// </summary>
        public bool IsVideoRenderingStatisticsDisplayEnabled 
        {
            get => _isVideoRenderingStatisticsDisplayEnabled;
            set 
            {
                if (_isVideoRenderingStatisticsDisplayEnabled != value)
                {
                    _isVideoRenderingStatisticsDisplayEnabled = value;
                    foreach (var channel in _channelCollection.Channels)
                    {
                        channel.SetIsVideoRenderingStatisticsEnabled(_isVideoRenderingStatisticsDisplayEnabled);
                    } 
                }
            }
        }


        public IVideoChannelCollection ChannelCollection => _channelCollection;

        public IVideoChannelAppearanceTuner VideoChannelAppearanceTuner { get; set; }

        public IMonitorZoomController MonitorZoomController => _monitorZoomController;

        public IAlertPreviewFillerBuilder AlertPreviewFillerBuilder { get; set; }

        /// <summary>
        /// Reads false when there is no layout yet; a value set before the first layout arrives is
        /// not stored and is lost.
        /// </summary>
        public bool IsSmoothMotionAllowed
        {
            get
            {
                var layout = _xkLayout;
                return layout != null && layout.IsSmoothMotionAllowed;
            }
            set
            {
                if (_xkLayout != null)
                {
                    _xkLayout.IsSmoothMotionAllowed = value;
                }
            }
        }

        /// <summary>
        /// Reads and writes go straight to the layout, so this property needs a layout to have been
        /// delivered.
        /// </summary>
        public ModifierType ModifierType
        {
            get => _xkLayout.ModifierType;
            set => _xkLayout.ModifierType = value;
        }

        /// <summary>
        /// Setting the same value does nothing; a real change recomputes the visibility of every
        /// channel, except in search mode, where setChannelsVisibility returns at once.
        /// </summary>
        public bool VideoChannelsVisible
        {
            get => _videoChannelsVisible;
            set
            {
                if (_videoChannelsVisible == value)
                {
                    return;
                }
                _videoChannelsVisible = value;
                setChannelsVisibility();
            }
        }

        /// <summary>
        /// Скорректированный Rectangle, основанный на rectangle, XkratorProjection.
        /// Нормализованный rectangle переводится в координаты клиента, и эта область и растягивается на размер клиента.
        /// С точки расчета ProjectedBounds, по существу, линейное преобразование обратное XkratorProjection.
        /// </summary>
        public Rectangle ProjectedBounds
        {
            get
            {
                // Without a layout the result is Rectangle.Empty, so updateChannelContainerBounds
                // hides the container, because its height of 0 is not above 100.
                if (_xkLayout == null)
                {
                    return Rectangle.Empty;
                }
                return _xkLayout.Project(ClientSize);
            }
        }

        public RectangleF XkratorProjection
        {
            get
            {
                if (_xkLayout == null)
                {
                    return RectangleF.Empty;
                }
                return _xkLayout.Projection;
            }
            // With no layout the setter does nothing and raises no event. Otherwise it sets the
            // projection, moves the container bounds, raises XkratorProjectionChanged, forces a
            // layout pass and then applies the substrate padding to the layout again.
            set
            {
                if (_xkLayout == null)
                    return;

                _xkLayout.Projection = value;
                updateChannelContainerBounds();

                XkratorProjectionChanged.Call(this);
                this.InvalidateLayout();
                this.ValidateLayout();
                _xkLayout.SetSubstratePadding(_substrate.GetControlPadding());
            }
        }

        public event EventHandler XkratorProjectionChanged;

        /// <summary>
        /// Immersion counts as on in its normal, editing and searching forms, and searching counts
        /// in both its plain and immersion forms.
        /// </summary>
        public bool IsLayoutOrImmersionEditingMode => MonitoringMode.IsLayoutEditing || MonitoringMode.IsImmersionEditing;

        public bool IsImmersionOn => MonitoringMode.IsImmersionNormal || MonitoringMode.IsImmersionEditing || MonitoringMode.IsImmersionSearching;

        public bool IsSearchingOn => MonitoringMode.IsSearching || MonitoringMode.IsImmersionSearching;

        /// <summary>
        /// Текущий режим работы монитора.
        /// </summary>
        public MonitorViewMode MonitoringMode { get; private set; }

        public IObservableValue<bool> BookmarkListVisible => _bookmarkListVisible;

        public ISubstrate Substrate => _substrate;

        /// <summary>
        /// The value is always stored, but it is pushed to the layout and the container bounds are
        /// recalculated only when a layout exists. Otherwise it waits for
        /// channelContainer_LayoutChanged.
        /// </summary>
        public Padding MapPadding
        {
            get => _mapPadding;
            set
            {
                _mapPadding = value;
                if (_xkLayout != null)
                {
                    _xkLayout.SetMapPadding(value);
                    updateChannelContainerBounds();
                }
            }
        }

        /// <summary>
        /// Returns -1 when no channel has this id; otherwise returns the index of the channel's
        /// view in the container.
        /// </summary>
        public int GetChannelPosition(int channelId)
        {
            var channel = ChannelCollection.GetVideoChannel(channelId);
            return channel == null ? -1 : ChannelContainer.GetIndex(channel.View);
        }

        public event DataEventHandler<int> ChannelCameraStreamPropertiesChanged;

        public event DataEventHandler<Size> ChannelViewportSizeChanged;

        public event EventHandler ChannelsCountChanged;

        public event EventHandler ChannelsCleared;

        /// <summary>
        /// The alert events forward add and remove to the alert comment controller or to the
        /// archive substrate, so handlers receive those objects as sender.
        /// </summary>
        public event DataEventHandler<Pair<Norvivio.Bl.Events.AlertState.Types.ESeverity, string>> AlertReactionRequested
        {
            add => _alertCommentController.AlertResolved += value;
            remove => _alertCommentController.AlertResolved -= value;
        }
        public event DataEventHandler<IAlertEscalate> AlertEscalated
        {
            add => _alertCommentController.AlertEscalated += value;
            remove => _alertCommentController.AlertEscalated -= value;
        }
        public event EventHandler GotoCurrentAlertRequested
        {
            add => _substrate.ArchiveSubstrate.GotoCurrentAlertRequested += value;
            remove => _substrate.ArchiveSubstrate.GotoCurrentAlertRequested -= value;
        }

        public event DataEventHandler<IVideoChannel> AfterChannelCameraAdapterChange;

        public event DataEventHandler<IVideoChannel> BeforeChannelCameraAdapterChange;

        public event KeyValueDataEventHandler<int, VideoChannelStateType> ChannelStateChanged;

        public event EventHandler<ChainedMouseEventArgs> BeforeMouseClick;

        public event EventHandler MonitoringModeChanged;

        public event DataEventHandler<RectangleF> DigitalZoomBoundsChanged;

        public event EventHandler<LayoutTransformedEventArgs> LayoutTransformed;

        public event EventHandler LayoutChanged;

        public event KeyValueDataEventHandler<int, ICameraAdapter> VideoSourceSelected;

        public event DataEventHandler<bool> RequestToReturnFromImmersionMode;

        public event DataEventHandler<string> CameraSelectedOnMap;
        public event DataEventHandler<string> ShowMarkerOnMapRequested;
        public event DataEventHandler<string> AddMarkerOnMapRequested;
        public event DataEventHandler<string> EnterImmersionForCameraRequested;

        /// <summary>
        /// The channel list is cleared first, and ChannelsCleared is raised only after every
        /// channel has been removed and disposed.
        /// </summary>
        public void ClearChannels()
        {
            clearChannelsList();
            ChannelsCleared.Call(this);
        }

        /// <summary>
        /// Returns false for a null camera or for the camera of the channel already selected. In
        /// search mode it only raises SelectCamera; otherwise it selects the channel showing that
        /// camera. It also returns true when no such channel exists.
        /// </summary>
        public bool SelectVideoChannel(ICameraAdapter camera)
        {
            if (camera == null || ChannelCollection.SelectedChannel?.Camera == camera)
            {
                return false;
            }

            if (IsSearchingOn)
            {
                SelectCamera.Call(this, camera);
            }
            else
            {
                var videoChannel = ChannelCollection.GetChannelBy(camera);

                if (videoChannel != null)
                {
                    SelectVideoChannel(videoChannel);
                }
            }
            return true;
        }
        /// <summary>
        /// Works like SelectVideoChannel(ICameraAdapter) but raises SearchFragmentSelected in
        /// search mode, so the two paths can be told apart by their subscribers.
        /// </summary>
        public bool SelectSearchFragmentWithCamera(ICameraAdapter camera)
        {
            if (camera == null || ChannelCollection.SelectedChannel?.Camera == camera)
            {
                return false;
            }

            if (IsSearchingOn)
            {
                SearchFragmentSelected.Call(this, camera);
            }
            else
            {
                var videoChannel = ChannelCollection.GetChannelBy(camera);

                if (videoChannel != null)
                {
                    SelectVideoChannel(videoChannel);
                }
            }
            return true;
        }

        /// <summary>
        /// Returns at once if the channel is already selected. The selection is marshalled to the
        /// UI thread when needed, and a null channel passes a null view. The collection's selection
        /// events then follow from the container change.
        /// </summary>
        public void SelectVideoChannel(IVideoChannel videoChannel)
        {
            if (videoChannel == ChannelCollection.SelectedChannel) return;

            CallHelper.AsyncMarshalToUiIfRequired(() => ChannelContainer.SelectControl(videoChannel?.View));
        }

        /// <summary>
        /// Nothing is deselected in searching or immersion mode, because the selected cell is what
        /// those modes are built around.
        /// </summary>
        public void DeselectVideoChannel()
        {
            if (IsSearchingOn || IsImmersionOn)
            {
                return;
            }
            ChannelContainer.DeselectControl(false);
        }

        /// <summary>
        /// Ids with no matching channel are skipped without error.
        /// </summary>
        public void SetChannelsPlaySpeed(PlaySpeed playSpeed, IEnumerable<int> channelIdCollection)
        {
            foreach (var id in channelIdCollection)
            {
                var videoChannel = ChannelCollection.GetVideoChannel(id);
                if (videoChannel != null)
                {
                    videoChannel.CurrentPlaySpeed = playSpeed;
                }
            }
        }

        public void UpdateChannel(int channelId, ICameraAdapter camera, IVideoData videoData)
        {
            var channel = ChannelCollection.GetVideoChannel(channelId);
            if (channel == null)
            {
                return;
            }

            updateChannel(channel, camera, videoData);
        }

        /// <summary>
        /// The index is read before RemoveChannel, so the board container goes into the same cell
        /// the channel had. The channel is disposed by RemoveChannel, and the zoom controller is
        /// then given the container's current selection.
        /// </summary>
        public void ChangeChannelOnBoard(IVideoChannel channel, IBoardContainer boardContainer)
        {
            var index = ChannelContainer.GetIndex(channel.View);
            RemoveChannel(channel);
            ChannelContainer.InsertControl(boardContainer, index);
            _monitorZoomController.SetSelectedControlIndex(ChannelContainer.GetSelectedControlIndex(), ChannelContainer.SelectedControl != null);
        }

        public void SwitchEditing(bool isEditingOn)
        {
            switchMode(MonitoringMode.SwitchEditingState(isEditingOn));
        }

        public void SwitchImmersion(bool isImmersionOn)
        {
            switchMode(MonitoringMode.SwitchImmersionState(isImmersionOn));
        }

        /// <summary>
        /// Each Switch method builds the new mode from the current one. Only this one also asks for
        /// a side-button update, and that update comes through the 250 ms buffer.
        /// </summary>
        public void SwitchSearching(bool isSearchingOn, ModifierType modifierType = ModifierType.NoneRequired)
        {
            switchMode(MonitoringMode.SwitchSearchingState(isSearchingOn), modifierType);
            UpdateSideButtonsVisibility();
        }

        /// <summary>
        /// An unchanged mode returns early and raises no MonitoringModeChanged. The layout must
        /// already exist, because it is told about the switch together with the index of the
        /// selected view.
        /// </summary>
        private void switchMode(MonitorViewMode mode, ModifierType modifierType = ModifierType.NoneRequired)
        {
            if (MonitoringMode == mode)
            {
                return;
            }
            MonitoringMode = mode;

            // In search mode all controls are hidden, with the second argument set to true; in
            // every other mode the per-channel visibility rules are applied again.
            if (mode.IsSearching)
            {
                ChannelContainer.SetControlsVisibility(false, true);
            }
            else
            {
                setChannelsVisibility();
            }

            _xkLayout.SwitchMonitoringMode(ChannelContainer.GetIndex(ChannelCollection.SelectedView), mode, modifierType);
            // In search mode only the selected channel stays enabled, because setChannelEnable
            // keeps selected views enabled whatever flag it is given.
            setChannelEnable(!IsSearchingOn);
            _channelCollection.SetMonitoringModeType(MonitoringMode.ModeType);
            // Any heat map on the selected view is cleared on every mode change.
            ChannelCollection.SelectedView?.Elements.View.SetCurrentHeatMap(null);
            MonitoringModeChanged.Call(this);
        }

        /// <summary>
        /// Builds the frame, the elements presenter and the channel, then adds the channel to the
        /// collection only. It is not placed in the container, which CreateChannelInView does, and
        /// none of this view's handlers are attached to it. The selected archives are not used
        /// here.
        /// </summary>
        public IVideoChannel CreateChannel(
            int channelId,
            ICameraAdapter cameraAdapter,
            IVideoData videoData,
            IEnumerable<IVideoFilter> videoFilters,
            bool isContentReceived,
            ILayout favoriteLayout,
            bool isAlarmMode,
            ISelectedArchivesCollection selectedArchives,
            ILayoutManager layoutManager)
        {
            var videoFrame = _controlsFactory.CreateMonitorVideoFrame(MONITOR_VIDEO_FRAME_SKIN_ID, videoData);
            IAlertPreviewFiller alertPreviewFiller = null;
            // An alert preview filler is made only when a builder has been assigned, and the
            // presenter receives null otherwise.
            if (AlertPreviewFillerBuilder != null)
            {
                alertPreviewFiller = AlertPreviewFillerBuilder.CreateAlertPreviewFiller(cameraAdapter);
            }
            // The presenter gets three flags: whether the user may send alerts in any domain,
            // whether a favorite layout exists while no layout or immersion editing is going on,
            // and whether that favorite layout contains this camera.
            var elementsPresenter = new VideoChannelElementsPresenter(
                videoFrame,
                _controlsFactory,
                alertPreviewFiller,
                SecurityPermissionChecker.CheckFeatureAccessForAnyDomain(EFeatureAccess.SEND_ALERT),
                favoriteLayout != null && !IsLayoutOrImmersionEditingMode,
                favoriteLayout != null && favoriteLayout.CameraContains(cameraAdapter.Identity));

            // The contextMenu property creates the shared menu the first time it is read, and
            // gives null while the view has no root pane.
            var videoChannelView = _controlsFactory.CreateVideoChannelView(videoFrame, elementsPresenter, contextMenu);
            var videoChannel = new VideoChannel(
                channelId,
                _controlsFactory,
                videoChannelView,
                cameraAdapter,
                VideoChannelAppearanceTuner,
                videoFilters,
                MonitoringMode,
                layoutManager,
                videoData.StreamResolution)
            {
                View =
                {
                    IsAlarmMode = isAlarmMode
                },
                IsArmed = cameraAdapter.IsArmed,
                IsContentReceived = isContentReceived
            };

            // Status, rendering statistics and mode type are set after construction so that the
            // new channel matches the monitor's current state before it is added.
            videoChannel.UpdateViewConnectionBrokenAndArchiveRecordingStatus();
            videoChannel.SetIsVideoRenderingStatisticsEnabled(_isVideoRenderingStatisticsDisplayEnabled);
            videoChannel.MonitoringModeType = MonitoringMode.ModeType;
            ChannelCollection.AddChannel(videoChannel);
            return videoChannel;
        }

        /// <summary>
        /// A position of -1 appends the cell; any other value inserts it at that index. The
        /// handlers attached here are detached one for one in RemoveChannel.
        /// </summary>
        public void CreateChannelInView(int channelId, ICameraAdapter cameraAdapter, IVideoData videoData, IEnumerable<IVideoFilter> videoFilters, bool isContentReceived, ILayout favoriteLayout, bool isAlarmMode, ISelectedArchivesCollection selectedArchives, ILayoutManager layoutManager, int position)
        {
            var channel = CreateChannel(channelId, cameraAdapter, videoData, videoFilters, isContentReceived, favoriteLayout, isAlarmMode, selectedArchives, layoutManager);

            if (position == -1)
            {
                ChannelContainer.AddControl(channel.View);
            }
            else
            {
                ChannelContainer.InsertControl(channel.View, position);
            }
            UpdateSideButtonsVisibility();
            // The new channel's visibility is set straight away, so an empty, disabled or disarmed
            // camera never shows even briefly, except in editing modes.
            setChannelVisibility(channel);

            channel.StateController.StateChanged += channel_StateChanged;
            channel.ViewportSizeChanged += ChannelViewportSizeChanged;
            channel.VideoSourceSelected += channel_VideoSourceSelected;
            channel.StreamResolutionChanged += channel_StreamResolutionChanged;
            channel.View.Elements.View.MouseUp += elements_MouseUp;
            channel.View.Elements.View.MouseDown += elements_MouseDown;
            channel.View.ContainsFocusChanged += channel_ContainsFocusChanged;
        }

        /// <summary>
        /// A cell holding something other than a channel view, such as a board container, casts to
        /// null, and that null is looked up in the collection.
        /// </summary>
        public IVideoChannel GetChannelByCellIndex(int index)
        {
            return ChannelCollection.GetChannelBy(ChannelContainer.GetControlBy(index) as IVideoChannelView);
        }

        /// <summary>
        /// Returns the middle of the bottom edge of the visible part of the channel's video frame,
        /// in this control's coordinates. Example: a frame at (100, 50) of size 200×150, fully
        /// inside the container, gives (200, 200). A channel not in the collection, or clipped away
        /// entirely, gives Point.Empty.
        /// </summary>
        public Point GetLinkPointOfChannel(IVideoChannel channel)
        {
            if (channel != null && ChannelCollection.Channels.Any(chn => chn.Equals(channel)))
            {
                var location = channel.View.ClientPointToClient(this, channel.View.VideoFrame.Location);
                var rectangle = new Rectangle(location, channel.View.VideoFrame.Size);
                rectangle.Intersect(ChannelContainer.Bounds);

                if (!rectangle.IsEmpty)
                {
                    return rectangle.Location + new Size(rectangle.Width / 2, rectangle.Height);
                }
            }

            return Point.Empty;
        }

        public void ReturnFromImmersionMode(bool withAnimation = true)
        {
            RequestToReturnFromImmersionMode?.Call(this, withAnimation);
        }

        /// <summary>
        /// Заново присваивает камеру указанному каналу
        /// </summary>
        public void ReassignCameraAdapterToChannel(ICameraAdapter camera, IVideoChannel channel, IVideoData videoData)
        {
            // Subscribers get BeforeChannelCameraAdapterChange before the channel changes and
            // AfterChannelCameraAdapterChange after it, with the update in between.
            StartAssigningCameraAdapterTo(channel);
            updateChannel(channel, camera, videoData);
            FinishAssigningCameraAdapterTo(channel);
        }

        /// <summary>
        /// Оповещает о том, что сейчас начнётся назначение камеры видеоканалу
        /// </summary>
        public void StartAssigningCameraAdapterTo(IVideoChannel channel)
        {
            BeforeChannelCameraAdapterChange.Call(this, channel);
        }

        /// <summary>
        /// Оповещает о том, что назначение камеры видеоканалу уже произошло
        /// </summary>
        public void FinishAssigningCameraAdapterTo(IVideoChannel channel)
        {
            AfterChannelCameraAdapterChange.Call(this, channel);

            // In search mode the viewport-size notification is skipped after the After event has
            // been raised.
            if (MonitoringMode.IsSearching) { return; }

            ChannelViewportSizeChanged.Call(channel, channel.View.VideoSize);
        }

        /// <summary>
        /// Обновляет видимость (отображение) каждого переданного видеоканала
        /// </summary>
        /// <param name="channels">Видеоканалы</param>
        public void UpdateChannelsVisibility(IEnumerable<IVideoChannel> channels)
        {
            if (MonitoringMode.IsSearching)
            {
                return;
            }
            channels.ForEach(setChannelVisibility);
        }


        #endregion Implementations of IVideoMonitorView

        /// <summary>
        /// Built only once, and attached to the root pane rather than to this control, so it can
        /// appear above everything. Dispose removes it from that parent.
        /// </summary>
        private IContextMenu contextMenu
        {
            get
            {
                if (_contextMenu == null && GetRootPane() != null)
                {
                    _contextMenu = _controlsFactory.CreateContextMenu(CONTEXT_MENU_SKIN_ID);
                    GetRootPane().Controls.Add(_contextMenu);
                }
                return _contextMenu;
            }
        }

        private void xkLayout_LayoutTransformed(object sender, LayoutTransformedEventArgs e)
        {
            LayoutTransformed?.Call(this, e);
        }

        /// <summary>
        /// A layout change invalidates this control's layout, the substrate's layout and the video
        /// elements layer, so cells, toolbars and overlays are all redrawn.
        /// </summary>
        private void xkLayout_LayoutChanged(object sender, EventArgs e)
        {
            InvalidateLayout();
            _substrate.InvalidateLayout();
            LayerFactory.GetVideoElementsLayer().Invalidate();
            _controlsFactory.LayerFactory.GetVideoElementsLayer().Invalidate();
        }

        /// <summary>
        /// Matches by reference the elements view that raised a mouse event, and returns null when
        /// no channel owns that view.
        /// </summary>
        private IVideoChannel getChannelForExistingElementsView(object elementsView)
        {
            return _channelCollection.Channels.FirstOrDefault(videoChannel => videoChannel.View.Elements.View == elementsView);
        }

        /// <summary>
        /// The substrate is made unfocusable, and its padding and size events are hooked here and
        /// unhooked in Dispose.
        /// </summary>
        private void createSubstrate()
        {
            _substrate = _controlsFactory.CreateVideoChannelSubstrate();
            _substrate.ControlPaddingChanged += substrate_ControlPaddingChanged;
            _substrate.ClientSizeChanged += substrate_ClientSizeChanged;
            _substrate.IsFocusable = false;
        }

        /// <summary>
        /// The selected camera is reset and the container emptied first. The channels are then
        /// walked through CreateBufferedIterator while RemoveChannel removes each one from the same
        /// collection.
        /// </summary>
        private void clearChannelsList()
        {
            _cameraSelected.OnNext(string.Empty);
            ChannelContainer.Clear();

            foreach (var channel in ChannelCollection.Channels.CreateBufferedIterator())
            {
                RemoveChannel(channel);
            }
        }

        /// <summary>
        /// The sender is the channel view whose focus state changed. Its channel is found by id and
        /// selected only if the view now holds focus.
        /// </summary>
        private void channel_ContainsFocusChanged(object sender, EventArgs e)
        {
            var elementsPresenter = (IVideoChannelView)sender;
            var channel = _channelCollection.GetVideoChannel(elementsPresenter.ChannelId);
            if (channel != null)
            {
                tryToSelectVideoChannel(channel);
            }
        }

        private void tryToSelectVideoChannel(IVideoChannel videoChannel)
        {
            if (videoChannel.View.ContainsFocus)
            {
                SelectVideoChannel(videoChannel);
            }
        }

        /// <summary>
        /// Only the state handler of the selected channel is attached, so at most one channel feeds
        /// updateButtonsSelectedChannel at a time.
        /// </summary>
        private void unsubscribeFromSelectedChannel()
        {
            var channel = ChannelCollection.SelectedChannel;
            if (channel != null)
            {
                unsubscribeChannelEvents(channel);
            }
        }

        private void subscribeToSelectedChannel()
        {
            var channel = ChannelCollection.SelectedChannel;

            if (channel == null) return;

            subscribeChannelEvents(channel);
            updateButtonsSelectedChannel(channel);
        }

        private void subscribeChannelEvents(IVideoChannel channel)
        {
            channel.StateController.StateChanged += selectedChannelStateController_StateChanged;
        }

        private void unsubscribeChannelEvents(IVideoChannel channel)
        {
            channel.StateController.StateChanged -= selectedChannelStateController_StateChanged;
        }

        private void selectedChannelStateController_StateChanged(object sender, EventArgs e)
        {
            updateButtonsSelectedChannel(ChannelCollection.SelectedChannel);
        }

        /// <summary>
        /// Passes the selected cell index to the zoom controller, together with whether a cell is
        /// selected at all.
        /// </summary>
        private void channelContainer_SelectedControlChanged(object sender, EventArgs e)
        {
            var selectedCellIndex = ChannelContainer.GetSelectedControlIndex();
            var isControlSelected = ChannelContainer.SelectedControl != null;
            _monitorZoomController.SetSelectedControlIndex(selectedCellIndex, isControlSelected);
        }

        /// <summary>
        /// The channel id and the chosen camera are forwarded. The focus request that follows
        /// leads, through ContainsFocusChanged, to that channel being selected.
        /// </summary>
        private void channel_VideoSourceSelected(object sender, DataEventArgs<ICameraAdapter> e)
        {
            var videoChannel = (IVideoChannel)sender;
            VideoSourceSelected.Call(this, videoChannel.ChannelId, e.Data);
            videoChannel.View.RequestFocus();
        }

        /// <summary>
        /// Container coordinates are converted to this control's coordinates and sent into
        /// OnMouseClick, so a click inside the container also triggers deselection and
        /// BeforeMouseClick.
        /// </summary>
        private void channelContainer_MouseClick(object sender, MouseEventArgs e)
        {
            var newLocation = ChannelContainer.ClientPointToParent(new Point(e.X, e.Y));
            OnMouseClick(new ChainedMouseEventArgs(e.Button, e.Clicks, newLocation.X, newLocation.Y, e.Delta));
        }

        private void channelContainer_LostCapture(object sender, EventArgs e)
        {
            ProcessLostCapture();
        }

        private void channel_StreamResolutionChanged(object sender, EventArgs e)
        {
            var channel = (IVideoChannel)sender;
            if (channel == null)
            {
                return;
            }
            ChannelCameraStreamPropertiesChanged.Call(this, channel.ChannelId);
        }

        /// <summary>
        /// Each channel's state change is forwarded with its id and new state, and causes a
        /// buffered side-button update.
        /// </summary>
        private void channel_StateChanged(object sender, EventArgs e)
        {
            var channel = sender as IVideoChannel;
            if (channel == null)
            {
                return;
            }
            ChannelStateChanged.Call(this, channel.ChannelId, channel.State);
            UpdateSideButtonsVisibility();
        }

        /// <summary>
        /// Double clicks and clicks made while nothing is selected are ignored. A mouse up on the
        /// selected channel ends the flag set by the matching mouse down, and a layout pass follows
        /// in every other single-click case.
        /// </summary>
        private void elements_MouseUp(object sender, MouseEventArgs e)
        {
            if (ChannelCollection.SelectedChannel == null)
            {
                return;
            }

            if (e.Clicks >= 2)
            {
                return;
            }

            IVideoChannel channel = getChannelForExistingElementsView(sender);

            if (_selectedChannelMustBeIncreased && ChannelCollection.SelectedChannel == channel)
            {
                _selectedChannelMustBeIncreased = false;
            }

            this.InvalidateLayout();
        }

        /// <summary>
        /// The flag records whether the press landed on the channel that was already selected.
        /// Double clicks and presses made while nothing is selected leave it unchanged.
        /// </summary>
        private void elements_MouseDown(object sender, MouseEventArgs e)
        {
            if (ChannelCollection.SelectedChannel == null)
            {
                return;
            }

            if (e.Clicks >= 2)
            {
                return;
            }

            IVideoChannel channel = getChannelForExistingElementsView(sender);
            _selectedChannelMustBeIncreased = ChannelCollection.SelectedChannel == channel;
        }

        /// <summary>
        /// Pushes the substrate's current padding to the layout when one exists, so the cells keep
        /// clear of the substrate's toolbars.
        /// </summary>
        private void substrate_ControlPaddingChanged(object sender, EventArgs e)
        {
            _xkLayout?.SetSubstratePadding(_substrate.GetControlPadding());
        }

        /// <summary>
        /// A change in the substrate's size makes it recalculate its own control padding.
        /// </summary>
        private void substrate_ClientSizeChanged(object sender, EventArgs e)
        {
            _substrate.UpdateControlPadding();
        }

        /// <summary>
        /// Every handler attached in CreateChannelInView is detached before the channel is taken
        /// out of the container and the collection. Disposal comes last, after the side-button
        /// update has been requested.
        /// </summary>
        public void RemoveChannel(IVideoChannel channel)
        {
            IVideoChannelElementsPresenter channelElementsView = channel.View.Elements;
            channelElementsView.View.MouseUp -= elements_MouseUp;
            channelElementsView.View.MouseDown -= elements_MouseDown;
            channel.View.ContainsFocusChanged -= channel_ContainsFocusChanged;
            channel.ViewportSizeChanged -= ChannelViewportSizeChanged;
            channel.VideoSourceSelected -= channel_VideoSourceSelected;
            channel.StreamResolutionChanged -= channel_StreamResolutionChanged;
            channel.StateController.StateChanged -= channel_StateChanged;
            ChannelContainer.RemoveControl(channel.View);
            ChannelCollection.RemoveChannel(channel);
            UpdateSideButtonsVisibility();
            channel.Dispose();
        }

        private void updateButtonsSelectedChannel(IVideoChannel channel)
        {
            // The alert button is not refreshed while the mouse is idle, and a null channel is
            // ignored.
            if (channel == null || IsMouseIdle)
            {
                return;
            }
            channel.View.Elements.View.UpdateAlertButtonAppearance(channel.IsRollbackEnabled());
        }

        /// <summary>
        /// Search mode is left untouched here, because switchMode hides its controls. Otherwise the
        /// container applies the global flag first and each channel then gets its own rule.
        /// </summary>
        private void setChannelsVisibility()
        {
            if (MonitoringMode.IsSearching)
            {
                return;
            }
            ChannelContainer.SetControlsVisibility(_videoChannelsVisible, false);

            foreach (var channel in ChannelCollection.Channels)
            {
                setChannelVisibility(channel);
            }
        }

        private void channelCollection_SelectedChannelMouseClick(object o, EventArgs e)
        {
            // A mouse click on the selected channel deselects it unless the zoom step is 100 or 60
            // percent.
            if (MonitorZoomController.Step != ZoomStep.HundredPercents && MonitorZoomController.Step != ZoomStep.SixtyPercents)
            {
                DeselectVideoChannel();
            }
        }
        private void channelCollection_BookmarkExportRequested(object sender, DataEventArgs<Bookmark> e)
        {
            BookmarkExportRequested.Call(this, e.Data);
        }
        private void channelCollection_OpenBookmarkListRequested(object sender, EventArgs e)
        {
            OpenBookmarkListRequested.Call(this);
        }
        private void channelCollection_ChannelArmedChanged(object o, DataEventArgs<IVideoChannel> e)
        {
            if (!MonitoringMode.IsSearching)
            {
                setChannelVisibility(e.Data);
            }
        }

        /// <summary>
        /// A channel is hidden outside layout or immersion editing when its camera is empty or
        /// disabled, or when arming is allowed but the camera is not armed. Example: in Normal
        /// mode, an enabled, armed camera in alarm mode whose alert button appearance is not
        /// LayoutEditing stays hidden, because none of the three final conditions holds.
        /// </summary>
        private void setChannelVisibility(IVideoChannel channel)
        {
            bool isCameraArmed = channel.CheckControlAccess(VideoChannelControlAccess.ArmCamera) && !channel.Camera.IsArmed;
            bool hideChannel = !IsLayoutOrImmersionEditingMode && (channel.Camera.IsEmpty || isCameraArmed || !channel.Camera.Enabled);
            channel.View.IsVisible = _videoChannelsVisible && !hideChannel && (MonitoringMode.IsLayoutEditing || !channel.View.IsAlarmMode || channel.ZoneStatusAppearance.AlertButtonAppearance == AlertButtonAppearance.LayoutEditing);
        }

        /// <summary>
        /// Views that are selected stay enabled even when isEnable is false.
        /// </summary>
        private void setChannelEnable(bool isEnable)
        {
            foreach (var channel in ChannelCollection.Channels)
            {
                channel.View.IsEnabled = isEnable || channel.View.IsSelected;
            }
        }

        /// <summary>
        /// Runs before the selection moves. It detaches the state handler and the digital-zoom
        /// handler from the outgoing channel, and releases focus if the outgoing view holds it, so
        /// focus does not stay on a channel that is no longer selected.
        /// </summary>
        private void channelCollection_SelectedChannelChanging(object sender, EventArgs e)
        {
            unsubscribeFromSelectedChannel();

            var rootPane = GetRootPane();
            if (_channelCollection.SelectedView == null || rootPane == null)
            {
                return;
            }

            _channelCollection.SelectedView.VideoFrame.DigitalZoomPresenter.SizeAndPositionChanged -= selectedChannelDigitalZoomPresenter_SizeAndPositionChanged;

            if (_channelCollection.SelectedView.ContainsFocus)
            {
                rootPane.FocusManager.ReleaseFocus(rootPane.FocusManager.FocusOwner);
            }
        }

        /// <summary>
        /// Runs after the selection moves. It attaches the handlers to the new channel, passes it
        /// to the alert comment controller and asks for a side-button update, opening the telemetry
        /// buttons only when the new channel is in Normal state.
        /// </summary>
        private void channelCollection_SelectedChannelChanged(object sender, EventArgs e)
        {
            if (_channelCollection.SelectedChannel != null)
            {
                subscribeToSelectedChannel();
            }
            if (_channelCollection.SelectedView != null)
            {
                _channelCollection.SelectedView.VideoFrame.DigitalZoomPresenter.SizeAndPositionChanged += selectedChannelDigitalZoomPresenter_SizeAndPositionChanged;
            }
            _alertCommentController.SetSelectedChannel(_channelCollection.SelectedChannel);
            var channel = _channelCollection.SelectedChannel;
            UpdateSideButtonsVisibility(channel?.State == VideoChannelStateType.Normal);
        }

        /// <summary>
        /// Zone status changes count here only for the selected channel, whose alert button is then
        /// refreshed.
        /// </summary>
        private void channelCollection_ChannelZoneStatusChanged(object sender, DataEventArgs<IVideoChannel> e)
        {
            if (e.Data != null && e.Data == ChannelCollection.SelectedChannel)
            {
                updateButtonsSelectedChannel(ChannelCollection.SelectedChannel);
            }
        }

        /// <summary>
        /// The immersion button becomes available when a channel with a camera is selected, and is
        /// marked as on the map when that camera is placed there.
        /// </summary>
        private void channelCollection_AllocatedOnMapCameraAdapterListChanged(object sender, EventArgs e)
        {
            var channel = _channelCollection.SelectedChannel;
            var cameraSelected = channel != null && channel.Camera != null;
            bool isCameraOnMap = cameraSelected && channel.IsCameraOnMap;
            Substrate.UpdateImmersionInButtonAvailability(cameraSelected, isCameraOnMap);
        }

        /// <summary>
        /// The key is the viewport size and the value is the placement of the zoomed image, which
        /// together give the visible part as a fraction of the image. Example: a viewport of
        /// 800×600 and an image at (-400, -300) of size 1600×1200 give (0.25, 0.25, 0.5, 0.5).
        /// </summary>
        private void selectedChannelDigitalZoomPresenter_SizeAndPositionChanged(object sender, KeyValueDataEventArgs<Size, Rectangle> e)
        {
            float x = (float)-e.Value.Left / e.Value.Width;
            float y = (float)-e.Value.Top / e.Value.Height;
            float width = (float)e.Key.Width / e.Value.Width;
            float height = (float)e.Key.Height / e.Value.Height;
            DigitalZoomBoundsChanged.Call(this, new RectangleF(x, y, width, height));
        }

        /// <summary>
        /// Key presses go to the selected view first and then to the substrate, and both always
        /// receive them.
        /// </summary>
        private void globalEvents_GlobalKeyDown(object sender, GlobalKeyEventArgs e)
        {
            ChannelCollection.SelectedView?.ProcessKeyDown(e.Key);
            _substrate.ProcessKeyDown(e.Key);
        }

        private void globalEvents_GlobalKeyUp(object sender, GlobalKeyEventArgs e)
        {
            ChannelCollection.SelectedView?.ProcessKeyUp(e.Key);
            _substrate.ProcessKeyUp(e.Key);
        }

        private void globalEvents_GlobalKeyPressed(object sender, GlobalKeyPressedEventArgs e)
        {
            _substrate.ProcessKeyPressed(e);
        }

        /// <summary>
        /// The root pane's draw hook is what draws the selection border; it is attached and
        /// detached together with the root pane.
        /// </summary>
        protected override void SubscribeRootPane()
        {
            if (RootPane != null)
            {
                RootPane.LayerBeforeDraw += rootPane_LayerBeforeDraw;
            }
        }

        protected override void UnsubscribeRootPane()
        {
            if (RootPane != null)
            {
                RootPane.LayerBeforeDraw -= rootPane_LayerBeforeDraw;
            }
        }

        /// <summary>
        /// The selection border is drawn only before the video elements layer (over the video), in Normal mode, while visible
        /// and with the highlight option on, for a visible selected cell with a real border colour.
        /// </summary>
        private void rootPane_LayerBeforeDraw(object sender, DataEventArgs<GraphicLayerType> e)
        {
            if (!_uiOptions.ShowSelectedLayoutCellHighlight || e.Data != GraphicLayerType.VideoElementsLayer || (!MonitoringMode.IsNormal || !IsVisible) || ChannelContainer.SelectedControl == null)
                return;
            var cell = ChannelContainer.SelectedControl;

            if (cell == null || !cell.IsVisible || cell.Parent == null || cell.SelectionStyle == null || cell.SelectionStyle.BorderColor == default || cell.SelectionStyle.BorderColor == Color.Empty || cell.SelectionStyle.BorderColor == Color.Transparent)
                return;

            Size clientSizeSelection;
            Point lt;
            Point rb;

            // When the substrate is visible, the border follows its size and position; otherwise
            // it follows the selected cell.
            ILayoutableControl sizeSelector = !_substrate.IsVisible ? cell : (ILayoutableControl)_substrate;

            clientSizeSelection = sizeSelector.Size;
            // The location is converted from the cell parent's client coordinates to root pane
            // coordinates, because the border is drawn for the whole pane.
            lt = ((IGraphicControl)cell.Parent).ClientPointToAnsector(sizeSelector.Location, GetRootPane());
            rb = new Point(lt.X + clientSizeSelection.Width, lt.Y + clientSizeSelection.Height);

            int borderWidth = cell.SelectionStyle.BorderWidth;
            // The rectangle is pushed out by half the border width on every side. Example: a width
            // of 4 gives d = 2, so a 100×80 area at (10, 10) is drawn from (8, 8) to (112, 92).
            int d = borderWidth / 2;

            OpenGLHelper.DrawRectangleBorder(borderWidth, new Point(lt.X - d, lt.Y - d), new Point(rb.X + d, rb.Y + d), cell.SelectionStyle.BorderColor, true);
        }

        /// <summary>
        /// A hot key is acted on only when this view's form is the active form, so only one monitor
        /// window responds. The 2D command raises ToggleMapTo2DRequest and the 3D command raises
        /// ToggleMapRequest.
        /// </summary>
        private void hotKeys_CommandExecuteRequest(object sender, HotKeyCommandEventArgs dataEventArgs)
        {
            var ownerRootPane = GetRootPane();
            if (ownerRootPane == null || ownerRootPane.PeerContainer.FindForm() != Form.ActiveForm)
                return;
            switch (dataEventArgs.Command)
            {
                case DRAREREX.Framework.Joystick.HotKeyComands.GlobalCommands.MapCommands.SetMapTo2D _:
                    ToggleMapTo2D();
                    break;
                case DRAREREX.Framework.Joystick.HotKeyComands.GlobalCommands.MapCommands.SetMapTo3D _:
                    ToggleMap();
                    break;
            }
        }

        /// <summary>
        /// Key and hot-key subscriptions are made once in the constructor and removed in Dispose
        /// through unsubscribeFromGlobalEvents.
        /// </summary>
        private void subscribeToGlobalEvents()
        {
            _globalEvents.GlobalKeyDown += globalEvents_GlobalKeyDown;
            _globalEvents.GlobalKeyUp += globalEvents_GlobalKeyUp;
            _globalEvents.GlobalKeyPressed += globalEvents_GlobalKeyPressed;
            ServiceLocator.GetInstance<IHotKeysInputManager>().CommandExecuteRequest += hotKeys_CommandExecuteRequest;
        }

        private void unsubscribeFromGlobalEvents()
        {
            if (_globalEvents != null)
            {
                _globalEvents.GlobalKeyDown -= globalEvents_GlobalKeyDown;
                _globalEvents.GlobalKeyUp -= globalEvents_GlobalKeyUp;
                _globalEvents.GlobalKeyPressed -= globalEvents_GlobalKeyPressed;
            }
            // The hot-key manager is fetched again from the locator, because no reference to it is
            // stored.
            var hotKeysManager = ServiceLocator.GetInstance<IHotKeysInputManager>();
            if (hotKeysManager != null)
            {
                hotKeysManager.CommandExecuteRequest -= hotKeys_CommandExecuteRequest;
            }
        }

        /// <summary>
        /// Passes on the idle controller's notice with this view as sender, so subscribers can act
        /// on it before idle mode is set.
        /// </summary>
        private void idleController_BeforeSetIdleMode(object sender, ChainedMouseEventArgs e)
        {
            BeforeSetIdleMode?.Call(this, e);
        }

        /// <summary>
        /// The container takes the projected bounds and is hidden when they are 100 pixels tall or
        /// less. Example: a projection that leaves a 90-pixel-high area hides the cells, while 120
        /// shows them. A side-button update is requested each time.
        /// </summary>
        private void updateChannelContainerBounds()
        {
            ChannelContainer.Bounds = ProjectedBounds;
            ChannelContainer.IsVisible = ProjectedBounds.Height > 100;
            UpdateSideButtonsVisibility();
        }

        /// <summary>
        /// Scales the normalized rectangle by the container's client size. Example: (0.5, 0, 0.5,
        /// 1) on an 800×600 container gives (400, 0, 400, 600).
        /// </summary>
        private Rectangle possibleFixingCellBounds
        {
            get
            {
                var clientSize = ChannelContainer.ClientSize;
                return new Rectangle(
                    (int)(_possibleFixingCellBounds.X * clientSize.Width),
                    (int)(_possibleFixingCellBounds.Y * clientSize.Height),
                    (int)(_possibleFixingCellBounds.Width * clientSize.Width),
                    (int)(_possibleFixingCellBounds.Height * clientSize.Height));
            }
        }

        /// <summary>
        /// This public entry only queues the request. The real update runs at most once per 250 ms
        /// window, with open set to true if any queued call passed true.
        /// </summary>
        public void UpdateSideButtonsVisibility(bool open = false)
        {
            _onUpdateSideButtonsVisibility.OnNext(open);
        }

        /// <summary>
        /// A channel is considered only when the selection has a non-empty camera. The method
        /// returns without changes while the zoom controller has no side toolbar manager, and any
        /// exception is logged and swallowed, so a failed update never reaches the batching
        /// subscription.
        /// </summary>
        private void updateSideButtonsVisibility(bool open = false)
        {
            try
            {
                IVideoChannel channel = null;
                if (_channelCollection.SelectedChannel != null)
                {
                    if (_channelCollection.SelectedChannel.Camera?.IsEmpty == false)
                        channel = _channelCollection.SelectedChannel;
                }

                var playing = ChannelCollection.Channels.Any(ch => ch.State == VideoChannelStateType.Playback);

                var sideToolbarManager = MonitorZoomController.SideToolbarManager;
                if (null == sideToolbarManager)
                {
                    return;
                }

                // The buffer buttons are offered only in Normal state, for a connected,
                // telemetry-capable selected camera, with the container in view and no searching
                // or immersion active.
                var bufferButtonBlock = isChannelContainerInVisibleArea() &&
                    !IsSearchingOn &&
                    !IsImmersionOn
                    && channel != null
                    && channel.Camera.IsTelemetrySupported
                    && !channel.IsConnectionBroken
                    && channel.State == VideoChannelStateType.Normal;

                // The archive counts as available when at least one channel has an archive data
                // source and no layout or immersion editing is going on; before the first size
                // change, the container position is not checked.
                var isArchiveAvailable = (!_sizeInitialized || isChannelContainerInVisibleArea()) && !IsLayoutOrImmersionEditingMode
                    && ChannelCollection.Channels.Any(ch => ch.IsArchiveDataSourceAvailable);
                var updateTelemetryVisibility = open;
                var updateProceduresVisibility = playing;
                var updateImmersionInButtonVisibility = channel != null &&
                                                        channel.IsSearchMode &&
                                                        channel?.State == VideoChannelStateType.Playback;

                // When there is no usable selection, the cameras passed are those of the playing
                // channels if any channel is playing, or else all non-empty cameras; otherwise
                // only the selected camera is passed.
                var cameraAdapters = channel == null ?
                                                 (playing ?
                                                  ChannelCollection.Channels.Where(o => o.State == VideoChannelStateType.Playback).Select(o => o.Camera) :
                                                  ChannelCollection.Channels.Where(o => !o.Camera.IsEmpty).Select(o => o.Camera)) :
                                                  new List<ICameraAdapter>() { channel.Camera };

                sideToolbarManager.UpdateSideButtonsVisibility(bufferButtonBlock,
                                                               isArchiveAvailable,
                                                               updateTelemetryVisibility,
                                                               updateProceduresVisibility,
                                                               updateImmersionInButtonVisibility,
                                                               cameraAdapters);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "UpdateSideButtonsVisibility Failed!");
            }
        }
        /// <summary>
        /// The container counts as visible when its projected bottom is more than 20 pixels from
        /// the top and its right edge is past 0. Example: bounds at y = -500 with a height of 510
        /// give a bottom of 10, so the result is false.
        /// </summary>
        private bool isChannelContainerInVisibleArea()
        {
            var VHC_viewAreaTop = 20; //Минимально допустимый отступ верхней границы контейнера от границы окна ЛК
            var bounds = ProjectedBounds;
            return ((bounds.Bottom > VHC_viewAreaTop) && (bounds.Right > 0));
        }

        /// <summary>
        /// The camera is set together with the current monitoring mode, and the data and appearance
        /// are updated before the visibility of every channel is recomputed, so the updated channel
        /// follows the same rules as the rest.
        /// </summary>
        private void updateChannel(IVideoChannel channel, ICameraAdapter camera, IVideoData videoData)
        {
            channel.SetCameraAdapter(camera, MonitoringMode);
            channel.VideoData = videoData;
            channel.UpdateVideoChannelAppearance();
            setChannelsVisibility();
        }
    }
}
