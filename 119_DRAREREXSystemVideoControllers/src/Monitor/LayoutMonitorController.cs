/*
 * Maps video monitor layouts onto the view and tracks which internal viewport id feeds each
 * channel id. It creates, reuses and tears down video channels and board controllers when a layout
 * is applied. Start wires the configuration, view, root and frame timer subscriptions, and Stop
 * removes them; Dispose releases only the reactive pipeline built in the constructor. Viewport
 * size changes are cached per viewport, pushed into a subject, buffered for 1.5 s and applied to
 * the video model on the main thread. Frame timer ticks drive slideshow paging, which raises
 * LayoutSwitchingRequired for the next existing layout of the active slideshow. Several protected
 * virtual hooks have empty bodies here, so their effect depends on overrides.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.BusinessLayer.Contracts.Domain;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects.BoardParams;
using DRAREREX.BusinessLayer.Contracts.SystemEvents;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.PlayControl;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.Layouts.XKrator;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.Contracts;
using DependencyInjector = DRAREREX.Framework.Utility.DependencyInjector;
using DRAREREX.System.Video.Contracts.Controllers.Archive;
using DRAREREX.System.Video.Contracts.Controllers.Monitor;
using DRAREREX.System.Video.Contracts.Controllers.Monitor.BoardController;
using DRAREREX.System.Video.Contracts.Controls.Monitor;
using DRAREREX.System.Video.Contracts.Controls.Monitor.Board;
using DRAREREX.System.Video.Contracts.Controls.Monitor.Board.Alarm;
using DRAREREX.System.Video.Contracts.Model;
using DRAREREX.System.Video.Controllers.Monitor.BoardController;
using DRAREREX.System.Video.Controls.Monitor;
using DRAREREX.System.Video.Controls.Monitor.LayoutModifier;
using DRAREREX.System.Video.Factories.Contracts;
using GlobalConsts = DRAREREX.Framework.BaseUtils.GlobalConsts;
using StandardLayoutId = DRAREREX.BusinessLayer.Contracts.StandardLayoutId;

namespace DRAREREX.System.Video.Controllers.Monitor
{
    public abstract partial class LayoutMonitorController : ILayoutMonitorController, IDisposable
    {
        /// <summary>
        /// Default paging interval in seconds, used until Start reads PagingTime from
        /// configuration; processLayoutPaging compares it with elapsed TotalSeconds.
        /// </summary>
        private const int LAYOUT_PAGING_INTERVAL = 5;
        /// <summary>
        /// Viewport update interval in ms.
        /// Resize event is fired when animation ends
        /// </summary>
        private const int VIEWPORT_SIZE_UPDATE_TIMEOUT_MS = 1500;

        /// <summary>
        /// Holds the manager whose ConfigurationChanged event is subscribed; when the main root
        /// changes, the handler is moved from the old manager to the new one.
        /// </summary>
        private IConfigurationManager _configurationManager;
        /// <summary>
        /// Index into SlideshowLayouts of the active slideshow; any negative value means paging is
        /// off.
        /// </summary>
        private int _nLayoutPagingActive = -1;
        protected readonly IBoardFactory BoardFactory;

        /// <summary>
        /// Boards created for board cells of the current layout; each is subscribed when created
        /// and is unsubscribed and disposed in clearBoardCollection.
        /// </summary>
        protected readonly IList<IBoardController> BoardControllers;
        /// <summary>
        /// Latest wanted size per viewport id that is not yet sent to the model; an entry is
        /// removed once sent, or when its viewport is removed.
        /// </summary>
        private readonly ConcurrentDictionary<int, Size> _viewportSizeCache = new ConcurrentDictionary<int, Size>();

        /// <summary>
        /// Paging interval in seconds, refreshed on Start and on every UIOptions change.
        /// </summary>
        private int _pagingTime;
        /// <summary>
        /// Start of the current paging interval: set when paging is activated and after every
        /// switch attempt.
        /// </summary>
        private DateTime _lastLayoutSwitchingTime;
        /// <summary>
        /// Emits viewport ids whose cached size changed; the constructor buffers it so bursts
        /// collapse into one batch.
        /// </summary>
        private readonly Subject<int> _onChangeViewportSize;
        /// <summary>
        /// While true, ChangeViewportSize only caches sizes; EndSizeUpdate pushes them all.
        /// </summary>
        private bool _isSizeUpdating;
        /// <summary>
        /// Holds the buffered size subscription and the bookmark list subscription; only Dispose
        /// releases it, Stop does not.
        /// </summary>
        private readonly CompositeDisposable _cleanup;
        protected ILogger Log => Framework.BaseUtils.Logging.Log.WithContext(this);

        /// <summary>
        /// Read once at construction and passed with every size change sent to the model.
        /// </summary>
        private readonly float _scaleRatio;

        /// <summary>
        /// Sets up only state that needs no business layer provider, except the scale ratio, which
        /// is read through the service locator; everything depending on the provider is wired in
        /// Start.
        /// </summary>
        protected LayoutMonitorController(IVideoMonitorModelProxy model, IVideoMonitorView view, IBoardFactory boardFactory)
        {
            BoardFactory = Guard.ArgumentNotNull(boardFactory, nameof(boardFactory));
            VideoModel = Guard.ArgumentNotNull(model, nameof(model));
            View = Guard.ArgumentNotNull(view, nameof(view));
            InnerViewportToChannelMapping = new ConcurrentDictionary<int, int>();
            ChannelFreeIdPool = new FreeIdPool();
            view.VideoChannelAppearanceTuner = new OnlyViewVideoChannelAppearanceTuner();
            View.AlertPreviewFillerBuilder = null;
            BoardControllers = new List<IBoardController>();
            _onChangeViewportSize = new Subject<int>();
            // Ids are gathered in 1500 ms windows, empty windows are dropped and each batch is
            // handled on the main thread. Example: ids 3, 3, 5 in one window give the batch [3, 3,
            // 5], which updateViewportSize reduces to 3 and 5, each sent once with its latest
            // cached size.
            _cleanup = new CompositeDisposable
            {
                _onChangeViewportSize
                    .Buffer(TimeSpan.FromMilliseconds(VIEWPORT_SIZE_UPDATE_TIMEOUT_MS))
                    .Where(l => l.Any())
                    .ObserveOnMain()
                    .Subscribe(updateViewportSize)
            };
            // Placeholder until Start replaces it with the configured PagingTime.
            _pagingTime = LAYOUT_PAGING_INTERVAL;
            _scaleRatio = Convert.ToSingle(DependencyInjector.ServiceLocator.GetInstance<IBusinessLayerProvider>()
                .MainConfigurationManager.UIOptions.GreenStreamScaleRatio);
        }

        protected IVideoMonitorModelProxy VideoModel { get; }
        public Size ScreenResolution { get; set; }
        public IVideoMonitorView View { get; }
        public bool IsLayoutOrImmersionEditingMode => View.IsLayoutOrImmersionEditingMode;
        public bool IsEditingMode => View.MonitoringMode.IsLayoutEditing;
        /// <summary>
        /// Keyed by internal viewport id with the channel id as value; the reverse lookup in
        /// GetInnerViewportId is a linear scan.
        /// </summary>
        private ConcurrentDictionary<int, int> InnerViewportToChannelMapping { get; }

        public IBusinessLayerProvider BusinessLayerProvider { get; protected set; }
        protected IFreeIdPool ChannelFreeIdPool { get; }
        /// <summary>
        /// Makes Start and Stop return early when repeated, and makes ApplyLayout and
        /// SetXKratorLayout skip building before Start.
        /// </summary>
        protected bool IsStarted { get; private set; }

        /// <summary>
        /// Currently used layout.
        /// </summary>
        public ILayout CurrentLayout { get; set; }

        /// <summary>
        /// Check currently creating layout but not saved (configurator).
        /// </summary>
        public bool IsNewLayoutCreating { get; set; }

        public ILayout LastSavedLayout { get; set; }

        /// <summary>
        /// True only while processLayoutPaging raises LayoutSwitchingRequired, so handlers can tell
        /// a paging switch from other switches.
        /// </summary>
        public bool CanContinueLayoutPaddingEvenLayoutCellSelected { get; private set; }

        public event EventHandler LayoutApplied;

        public event DataEventHandler<ILayout> LayoutSwitchingRequired;

        public event EventHandler BookmarkListViewVisibleChanged;

        /// <summary>
        /// The configuration manager is stored before subscribing to it, and CreateControllers runs
        /// after BusinessLayerProvider is set because the alert controller needs its workflow
        /// processor. The id pool is refilled before channels can be created, and the frame timer
        /// is hooked near the end so paging starts only after the rest is wired.
        /// </summary>
        public virtual void Start(IBusinessLayerProvider businessLayerProvider)
        {
            if (IsStarted) return;
            BusinessLayerProvider = Guard.ArgumentNotNull(businessLayerProvider, nameof(businessLayerProvider));

            _configurationManager = BusinessLayerProvider.MainConfigurationManager;

            SubscribeOnConfigurationManager();

            _pagingTime = BusinessLayerProvider.MainConfigurationManager.UIOptions.PagingTime;

            CreateControllers();
            SubscribeOnChannelCollection();
            SubscribeOnView();
            SubscribeOnModels();

            BusinessLayerProvider.RootCollection.MainRootChanged += rootCollection_MainRootChanged;

            ChannelFreeIdPool.RefillPool();

            VideoModel.FrameTimer.Elapsed += frameTimer_Elapsed;

            IsStarted = true;
        }

        /// <summary>
        /// Paging is turned off first, then boards and channels are torn down while the model and
        /// view are still subscribed. ReleaseControllers runs last because it nulls
        /// BusinessLayerProvider.
        /// </summary>
        public virtual void Stop()
        {
            if (!IsStarted) return;
            VideoModel.FrameTimer.Elapsed -= frameTimer_Elapsed;

            BusinessLayerProvider.RootCollection.MainRootChanged -= rootCollection_MainRootChanged;

            setLayoutPaging(-1);

            XKrator?.Dispose();

            clearBoardCollection();

            UnsubscribeFromConfigurationManager();

            UnsubscribeFromChannelCollection();

            UnsubscribeFromView();

            UnsubscribeFromModels();

            _viewportSizeCache.Clear();

            clearChannels();

            ReleaseControllers();

            IsStarted = false;
        }

        /// <summary>
        /// Releases only the size buffer and bookmark subscriptions; it does not call Stop.
        /// </summary>
        public void Dispose()
        {
            _cleanup.Dispose();
        }

        /// <summary>
        /// Alert previews are refreshed for all given viewports. Each viewport with a mapped
        /// channel gets its last rendered frame time, which is stored by channel id and passed to
        /// ProcessContentForChannel; unmapped viewports are skipped. A second viewport mapping to
        /// an already seen channel is reported and skipped, so the first one wins. Channels are
        /// refreshed only when at least one time was collected.
        /// </summary>
        public virtual void UpdateContent(IEnumerable<int> viewportIdCollection)
        {
            var data = new Dictionary<int, DateTime>();

            View.ChannelCollection.RefreshAlertPreview(viewportIdCollection);

            foreach (var viewportId in viewportIdCollection)
            {
                var channelIdOrNull = GetChannelIdByViewportId(viewportId);
                if (!channelIdOrNull.HasValue) continue;
                if (data.ContainsKey(channelIdOrNull.Value))
                {
                    Guard.LogAndFailWithTimeout("[LayoutMonitorController] Duplicate channel id detected: {0}. The conflicting channel will not be updated.", channelIdOrNull);
                    continue;
                }

                var lastRenderedFrameTime = VideoModel.Model.GetLastRenderedFrameTimeForViewport(viewportId);
                data.Add(channelIdOrNull.Value, lastRenderedFrameTime);
                ProcessContentForChannel(viewportId, channelIdOrNull.Value, lastRenderedFrameTime);
            }
            if (data.Count > 0)
                View.ChannelCollection.RefreshChannels(data);
        }

        /// <summary>
        /// Per-channel hook called from UpdateContent; empty here.
        /// </summary>
        protected virtual void ProcessContentForChannel(int viewportId, int channelId, DateTime lastRenderedFrameTime)
        {

        }

        /// <summary>
        /// Empty here; ApplyLayout calls it during alarm review and for changed cells of the same
        /// layout.
        /// </summary>
        public virtual void AssignCameraAdapterToPosition(ICameraAdapter newCameraAdapter, int position, CellVideoParameters videoParameters = null, bool tryToSelect = true, PlaySpeed playSpeed = default, bool theSameLayout = true, DateTime? archivePosition = null)
        {
        }

        /// <summary>
        /// With CurrentLayout null, isLayoutSameCurrent returns false and the alarm review test
        /// fails, so ApplyLayout does a full rebuild of the same layout.
        /// </summary>
        protected virtual void ReApplyCurrentLayout()
        {
            if (CurrentLayout == null) return;

            var prevLayout = CurrentLayout;

            CurrentLayout = null;//хак для того чтобы переприменить текущий лэйаут

            ApplyLayout(prevLayout);
        }

        /// <summary>
        /// Runs one of three modes. Alarm review keeps the alert cameras in place and refills the
        /// other positions. Same layout updates channels in place. Any other layout rebuilds
        /// channels and boards, reusing channels whose camera is still present.
        /// </summary>
        public virtual void ApplyLayout(ILayout layout)
        {
            // External setup always forces a full rebuild.
            var isSameLayout = !DependencyInjector.ServiceLocator
                .GetInstance<IApplicationEnvironment>().IsExternalSetup && isLayoutSameCurrent(layout);

            // Channels whose camera appears in the new layout, mapped to their old viewport id.
            // Their mapping is dropped before clearChannels, so their model sources and channel
            // ids survive for reuse; any that are not reused are cleaned up after the cell loop.
            var alreadyExisting = new Dictionary<IVideoChannel, int>();

            // Review mode needs the alarm layout on alert review and the same instance passed in
            // again.
            var isAlarmReview = CurrentLayout != null && CurrentLayout.LayoutGuid == StandardLayoutId.ALARM_GUID &&
                                CurrentLayout.OnAlertReview && CurrentLayout == layout;
            // During alarm review the XKrator layout is left unchanged.
            if (!isAlarmReview)
            {
                if (isSameLayout)
                {
                    XKrator.SetTheSameLayout(layout);
                }
                else
                {
                    SetXKratorLayout(layout);
                }
            }

            // Before leaving a dynamic layout, each channel's parameters and archive state are
            // written into the DynamicLayout cell at that channel's position.
            if (!isSameLayout && CurrentLayout is {IsDynamic : true})
            {
                var dynLayout = BusinessLayerProvider.LayoutManager.DynamicLayout;
                View.ChannelCollection.Channels.ForEach(channel =>
                {
                    if (dynLayout.TryGetCellAtPosition(View.GetChannelPosition(channel.ChannelId), out var cell))
                    {
                        cell.VideoParameters = channel.GetParameters();
                        cell.VideoParameters.ShouldConnectToArchive = channel.State == VideoChannelStateType.Archive;
                    }
                });
            }

            // removeViewport takes these viewports out of the mapping, so the clearChannels call
            // that follows neither removes their sources nor returns their ids. The search layout
            // considers every channel of a camera; other layouts consider only channels in
            // monitoring state.
            if (!isSameLayout && !isAlarmReview)
            {
                layout.Cells
                .Where(cell => cell.CameraAdapter != null)
                .ForEach(cell =>
                {
                    foreach (var channel in View.ChannelCollection.GetVideoChannelsByCameraName(cell.CameraAdapter.Name)
                        .Where(o => layout.LayoutGuid == StandardLayoutId.SEARCH_GUID || o.IsMonitoringState()))
                    {
                        var viewportId = GetInnerViewportId(channel.ChannelId);
                        if (!alreadyExisting.ContainsKey(channel))
                        {
                            alreadyExisting.Add(channel, viewportId);
                            removeViewport(viewportId);
                        }
                    }
                });
                
                clearBoardCollection();
                clearChannels();
            }

            // The teardown above runs even when stopped or when the domain is gone; only the
            // rebuild is skipped, and CurrentLayout is then left unchanged.
            if (!IsStarted || !BusinessLayerProvider.IsDomainAlive) return;

            // Example: with 4 cells, position 1 showing a camera with an alert on review, and
            // queued cameras A and B, position 0 gets A, position 1 is kept, position 2 gets B and
            // position 3 gets an empty adapter.
            if (isAlarmReview)
            {
                var queue = new ConcurrentQueue<ICell>(layout.Cells.Where(c => !c.CameraAdapter.IsEmpty && !c.CameraAdapter.Zone.AnyAlertOnReview));
                var cellsCount = isSameLayout ? layout.Cells.Count : CurrentLayout.Cells.Count;
                for (var i = 0; i < cellsCount; i++)
                {
                    var channel = View.GetChannelByCellIndex(i);
                    if (channel.Camera.Zone?.AnyAlertOnReview == true) continue;

                    // When the queue is empty, TryDequeue leaves cell null, so the parameter step
                    // below is skipped.
                    var camera = queue.TryDequeue(out var cell) ? cell.CameraAdapter : BusinessLayerProvider.CreateCameraAdapterWithoutCamera();
                    AssignCameraAdapterToPosition(camera, i, tryToSelect: false, theSameLayout: isSameLayout);
                    if (cell != null)
                    {
                        channel.SetParameters(cell.VideoParameters);
                        channel.View.VideoFrame.StitchingModel.SetParameters(cell.VideoStitchingParameters);
                    }
                }

                if (isSameLayout) CurrentLayout = layout;
            }
            else
            {
                // Assigned before the loop because the reuse branch reads CurrentLayout.IsDynamic,
                // which must refer to the new layout.
                CurrentLayout = layout;

                // The cell index doubles as the view position used by GetChannelByCellIndex.
                for (var cellPos = 0; cellPos < layout.Cells.Count; cellPos++)
                {
                    var cell = layout.Cells.ElementAt(cellPos);

                    // Boards are created only for a changed layout; for the same layout the
                    // existing boards were not cleared and stay.
                    if (cell.BoardSettings != null)
                    {
                        if (!isSameLayout)
                        {
                            var newBoard = createBoardController(cell.BoardSettings);
                            if (newBoard != null)
                            {
                                BoardControllers.Add(newBoard);
                                View.ChannelContainer.AddControl(newBoard.BoardContainer);
                            }
                            else
                            {
                                Log.Info("ApplyLayout: boarder params is not supported.");
                            }
                        }
                    }
                    else if (cell.CameraAdapter != null)
                    {
                        //Ячейка, в которой уже стоит видеоканал и в новой раскладке на том же месте тот же камера адаптер
                        if (isSameLayout)
                        {
                            // Cell parameters are passed to the assignment only when the new
                            // adapter has a camera and the old channel was not empty, but they are
                            // applied to the channel afterwards in both cases.
                            var existingChannel = View.GetChannelByCellIndex(cellPos);

                            if (existingChannel.Camera != cell.CameraAdapter)
                            {
                                CellVideoParameters videoParameters = null;
                                if (cell.CameraAdapter.Camera != null && !existingChannel.Camera.IsEmpty)
                                {
                                    videoParameters = cell.VideoParameters;
                                }

                                AssignCameraAdapterToPosition(cell.CameraAdapter, cellPos, videoParameters, false);
                                existingChannel.SetParameters(cell.VideoParameters);
                            }
                            else
                            {
                                // Same camera in the same cell: only tag and track parameters are
                                // refreshed.
                                existingChannel.UpdateTagAndTrackParams();
                            }

                            existingChannel.View.VideoFrame.StitchingModel.SetParameters(cell.VideoStitchingParameters);
                        }
                        else
                        {
                            //origin comment: Используем ранее сконфигурированный Channel, если CameraAdapter в alreadyExisting
                            var channelToReuse = alreadyExisting.Keys
                                .FirstOrDefault(o => o.Camera != null && o.Camera == cell.CameraAdapter);
                            if (channelToReuse != null)
                            {
                                var videoParams = cell.VideoParameters;
                                // A clone is changed so the cell's stored parameters keep their
                                // resolution while the new channel starts at Auto.
                                if (IsNewLayoutCreating)
                                {
                                    videoParams = videoParams.Clone();
                                    videoParams.StreamResolution = CameraStreamResolution.Auto;
                                }

                                // Dynamic layouts keep the channel's previous state, such as
                                // archive; other layouts force monitoring.
                                var state = CurrentLayout.IsDynamic
                                    ? channelToReuse.State
                                    : VideoChannelStateType.Monitoring;
                                reuseVideoChannel(channelToReuse, alreadyExisting[channelToReuse], state, videoParams, cell.VideoStitchingParameters, -1);
                                // Removed so the final cleanup does not release this channel's
                                // source and id.
                                alreadyExisting.Remove(channelToReuse);
                            }
                            else
                            {
                                // No match: a new source, viewport id and channel id are created,
                                // sized from the cell's share of the view.
                                CreateVideoChannel(cell, GetCellSize(cell));
                            }
                        }
                    }
                }
            }

            // Leftover matched channels were not reused: their sources are removed and their
            // channel ids returned to the pool.
            alreadyExisting.ForEach(o => CleanUpChannelData(o.Key.ChannelId, true, o.Value));

            View.ValidateLayout();
            
            CallHelper.Call(LayoutApplied, this);

            // Alarm layouts in normal monitoring hide every channel whose alert button is not
            // highlighted.
            if (CurrentLayout is {IsAlarmMode : true} && View.MonitoringMode.IsNormal)
            {
                View.ChannelCollection.Channels
                    .ForEach(channel =>
                    {
                        if (channel.ZoneStatusAppearance.AlertButtonAppearance !=
                            AlertButtonAppearance.Highlighted)
                        {
                            channel.View.IsVisible = false;
                        }
                    });
            }

            // The comparison is against a newly created empty adapter; only a layout camera that
            // differs from it is selected.
            if (!isAlarmReview && layout.SelectedCamera != null && layout.SelectedCamera != BusinessLayerProvider.CreateCameraAdapterWithoutCamera())
            {
                SetSelectedChannelFor(layout.SelectedCamera);
            }

            // A selected channel without a camera is deselected.
            if (View.ChannelCollection.SelectedChannel != null && View.ChannelCollection.SelectedChannel.Camera.Camera == null)
            {
                View.DeselectVideoChannel();
            }

            // Runs last so that boards receive the cameras of channels that now exist.
            fillLinkedControls();
        }

        private void fillLinkedControls()
        {
            BoardControllers.ForEach(boardController =>
            {
                boardController.SetLinkedCameraAdapters(getLinkedCameras(boardController.BoardContainer));
            });
        }

        /// <summary>
        /// Only linked controls that are video channel views count; a view with no channel or a
        /// channel without a camera is skipped, so the result can be empty.
        /// </summary>
        private IList<ICameraAdapter> getLinkedCameras(ISelectableControl selControl)
        {
            var cameras = new List<ICameraAdapter>();

            var linkedControls = View.ChannelContainer.LayoutLinkedControls.GetLinkedControlsFor(selControl);

            //в предыдущей реализации здесь был выбор только дочерних IMultipleZoomChannelController
            foreach (var linkedChannelView in linkedControls.OfType<IVideoChannelView>())
            {
                var channel = View.ChannelCollection.GetChannelBy(linkedChannelView);
                if (channel?.Camera != null)
                {
                    cameras.Add(channel.Camera);
                }
            }

            return cameras;
        }

        /// <summary>
        /// True only outside layout and immersion editing, when the current layout has the same
        /// guid and cell count, the view holds as many channels as cells, and every cell's
        /// dimensions match in order. Example: a 2x2 grid with the same guid but one resized cell
        /// returns false and causes a full rebuild.
        /// </summary>
        private bool isLayoutSameCurrent(ILayout layout)
        {
            var res = false;
            if (!View.IsLayoutOrImmersionEditingMode && !View.IsImmersionOn && CurrentLayout != null
                && CurrentLayout.LayoutGuid == layout.LayoutGuid && CurrentLayout.Cells.Count == layout.Cells.Count &&
                View.ChannelCollection.Channels.Count() == layout.Cells.Count)
            {
                res = true;
                for (var i = 0; i < layout.Cells.Count; i++)
                {
                    var c1 = CurrentLayout.Cells.ElementAt(i);
                    var c2 = layout.Cells.ElementAt(i);
                    if (!c1.Dimensions.Equals(c2.Dimensions))
                    {
                        res = false;
                        break;
                    }
                }
            }

            return res;
        }


        /// <summary>
        /// Does nothing if no channel shows that camera.
        /// </summary>
        public void SetSelectedChannelFor(ICameraAdapter cameraAdapter)
        {
            var channel = View.ChannelCollection.GetChannelBy(cameraAdapter);
            if (channel != null)
            {
                View.SelectVideoChannel(channel);
            }
        }

        /// <summary>
        /// An existing mapping for the viewport is overwritten.
        /// </summary>
        protected void AddOrUpdateViewportMapping(int viewportId, int channelId)
        {
            InnerViewportToChannelMapping.AddOrUpdate(viewportId, channelId, (key, oldValue) => channelId);
        }

        /// <summary>
        /// The mapping is restored under the old viewport id before the view channel is recreated
        /// with the channel's old id, camera and video data.
        /// </summary>
        private void reuseVideoChannel(IVideoChannel channel, int viewportId, VideoChannelStateType state, CellVideoParameters videoParameters, VideoStitchingParameters stitchingParameters, int index)
        {
            AddOrUpdateViewportMapping(viewportId, channel.ChannelId);
            CreateChannelInView(channel.ChannelId, channel.Camera, channel.VideoData, state, VideoModel.Model.GetAvailableFilterList(), videoParameters, stitchingParameters, channel.IsContentReceived, index);
        }

        #region Boards
        /// <summary>
        /// Same as the board branch of ApplyLayout, but a null result from the factory is skipped
        /// without logging.
        /// </summary>
        protected void CreateBoardChannel(IFullBoardSettings settings)
        {
            var newBoard = createBoardController(settings);
            if (newBoard != null)
            {
                BoardControllers.Add(newBoard);
                View.ChannelContainer.AddControl(newBoard.BoardContainer);
            }
        }
        #endregion  Boards
        #region Video channels

        /// <summary>
        /// Returns an empty string when the channel is null or the camera has no default or first
        /// archive.
        /// </summary>
        public string GetDefaultArchiveName(IVideoChannel channel)
        {
            return channel?.Camera.DefaultOrFirstArchive?.Name ?? "";
        }

        /// <summary>
        /// Uses the view size, or the root pane's client size when the view has none yet, scaled by
        /// the cell's fractional dimensions and truncated. Example: 1920x1080 with a 0.5x0.5 cell
        /// gives 960x540. If no size is known or the dimensions are empty, the default viewport
        /// size is returned.
        /// </summary>
        protected Size GetCellSize(ICell cell)
        {
            var viewportSize = GlobalConsts.DEFAULT_VIEW_PORT_SIZE;
            var size = ((ILayoutableControl)View).Size;
            if (size == Size.Empty && View.CoordinateParent is IRootPane rootPane)
                size = rootPane.ClientRectangle.Size;

            if (size != Size.Empty && cell.Dimensions != SizeF.Empty)
            {
                viewportSize = new Size((int)(size.Width * cell.Dimensions.Width),
                    (int)(size.Height * cell.Dimensions.Height));
            }

            return viewportSize;
        }

        protected void CreateVideoChannel(ICameraAdapter cameraAdapter, Size viewportSize,
            CellVideoParameters videoParameters, VideoStitchingParameters stitchingParameters = null, int index = -1)
        {
            createVideoChannel(cameraAdapter, viewportSize, videoParameters, stitchingParameters, index);
        }

        protected void CreateVideoChannel(ICell cell, Size viewportSize)
        {
            createVideoChannel(cell.CameraAdapter, viewportSize, cell.VideoParameters, cell.VideoStitchingParameters, -1);
        }

        /// <summary>
        /// Order matters: the model registers the source and returns the viewport id, a channel id
        /// is taken from the pool and mapped, then the hook and view creation run with the
        /// monitoring state and no received content.
        /// </summary>
        private void createVideoChannel(ICameraAdapter cameraAdapter, Size viewportSize,
            CellVideoParameters videoParameters, VideoStitchingParameters stitchingParameters, int index)
        {
            var viewportId = RequestVideoDataFor(cameraAdapter, viewportSize, out var videoData);

            var channelId = ChannelFreeIdPool.GetNextId();
            AddOrUpdateViewportMapping(viewportId, channelId);

            ProcessChannel(viewportId, cameraAdapter);

            CreateChannelInView(channelId, cameraAdapter, videoData, VideoChannelStateType.Monitoring, VideoModel.Model.GetAvailableFilterList(), videoParameters, stitchingParameters, false, index);
        }

        protected virtual void CreateChannelInView(int channelId, ICameraAdapter cameraAdapter, IVideoData videoData, VideoChannelStateType newState, IEnumerable<IVideoFilter> filterList, CellVideoParameters videoParameters, VideoStitchingParameters stitchingParameters, bool isContentReceived, int index)
        {
            
        }

        /// <summary>
        /// Overridable source registration; by default it delegates to
        /// RequestVideoDataWithoutPreselectedFor.
        /// </summary>
        protected virtual int RequestVideoDataFor(ICameraAdapter cameraAdapter, Size viewportSize, out IVideoData videoData)
        {
            return RequestVideoDataWithoutPreselectedFor(cameraAdapter, viewportSize, out videoData);
        }

        /// <summary>
        /// Returns the viewport id produced by the model's RegisterSource.
        /// </summary>
        public int RequestVideoDataWithoutPreselectedFor(ICameraAdapter cameraAdapter, Size viewportSize, out IVideoData videoData)
        {
            return VideoModel.Model.RegisterSource(cameraAdapter, viewportSize, out videoData, true);
        }

        #endregion

        #region IMonitorController members

        public virtual ILayout GetLastAppliedLayout()
        {
            return CurrentLayout;
        }

        /// <summary>
        /// Setting the current value again does nothing, so it does not restart the interval.
        /// </summary>
        public int LayoutPagingActive
        {
            get { return _nLayoutPagingActive; }
            set
            {
                if (_nLayoutPagingActive != value)
                    setLayoutPaging(value);
            }
        }

        /// <summary>
        /// A non-negative index restarts the interval from now; a negative one only turns paging
        /// off.
        /// </summary>
        private void setLayoutPaging(int nLayoutPagingActive)
        {
            _nLayoutPagingActive = nLayoutPagingActive;
            if (nLayoutPagingActive >= 0)
                _lastLayoutSwitchingTime = DateTime.Now;
        }

        /// <summary>
        /// Paging is checked on every frame timer tick; the interval test makes most ticks return
        /// at once.
        /// </summary>
        private void frameTimer_Elapsed(object sender, EventArgs e)
        {
            processLayoutPaging();
        }

        /// <summary>
        /// Returns early until the interval has elapsed, and when there is no provider or the index
        /// is outside SlideshowLayouts.
        /// </summary>
        private void processLayoutPaging()
        {
            if ((DateTime.Now - _lastLayoutSwitchingTime).TotalSeconds < _pagingTime
                || BusinessLayerProvider == null
                || _nLayoutPagingActive < 0 || _nLayoutPagingActive >= BusinessLayerProvider.LayoutManager.SlideshowLayouts.Count)
            {
                return;
            }

            var pagingLayouts = BusinessLayerProvider.LayoutManager.SlideshowLayouts[_nLayoutPagingActive].LayoutsIds.ToList();

            if (pagingLayouts.Count == 0)
            {
                return;
            }

            // The current guid is looked up as a string, giving -1 when absent. Example with [A,
            // B, C]: from B (1) the loop tries C (2); from C it wraps to A (0); from -1 it starts
            // at A. A single-id list holding the current layout ends on the start index, so no
            // switch happens.
            var currentIndex = pagingLayouts.IndexOf(CurrentLayout.LayoutGuid.ToString());
            var nextIndex = currentIndex;
            var steps = 0;
            // The loop moves forward in a circle and skips ids that the layout manager no longer
            // contains. If it returns to the start index, or finds no existing layout, no switch happens.
            do
            {
                ++nextIndex;
                if (nextIndex >= pagingLayouts.Count)
                    nextIndex = 0;
            }
            while (++steps < pagingLayouts.Count && nextIndex != currentIndex && !BusinessLayerProvider.LayoutManager.ContainsLayout(Guid.Parse(pagingLayouts[nextIndex])));

            Log.Debug($"processLayoutPaging: currentIndex={currentIndex}, nextIndex={nextIndex}, pagingLayouts.Count={pagingLayouts.Count}");
            if (currentIndex == nextIndex || !BusinessLayerProvider.LayoutManager.ContainsLayout(Guid.Parse(pagingLayouts[nextIndex]))) return;

            // The flag and interval are reset in finally, so a throwing handler is logged and the
            // next attempt waits another full interval.
            CanContinueLayoutPaddingEvenLayoutCellSelected = true;

            try
            {
                CallHelper.Call(this, LayoutSwitchingRequired, BusinessLayerProvider.LayoutManager.GetLayout(Guid.Parse(pagingLayouts[nextIndex])));
            }
            catch (Exception ex)
            {
                Log.Debug(ex, "processLayoutPaging: LayoutSwitchingRequired failed");
            }
            finally
            {
                CanContinueLayoutPaddingEvenLayoutCellSelected = false;
                _lastLayoutSwitchingTime = DateTime.Now;
            }
        }

        /// <summary>
        /// Returns the first viewport mapped to the channel, or -1 when none is.
        /// </summary>
        public int GetInnerViewportId(int channelId)
        {
            foreach (var map in InnerViewportToChannelMapping)
            {
                if (map.Value == channelId)
                    return map.Key;
            }
            return -1;
        }

        /// <summary>
        /// Falls back to a new empty adapter when the channel is not in the view.
        /// </summary>
        public ICameraAdapter GetCameraAdapter(int channelId)
        {
            var channel = View.ChannelCollection.GetVideoChannel(channelId);
            if (channel != null)
                return channel.Camera;

            return BusinessLayerProvider.CreateCameraAdapterWithoutCamera();
        }

        /// <summary>
        /// Returns null when the viewport is not mapped.
        /// </summary>
        public int? GetChannelIdByViewportId(int viewportId)
        {
            return InnerViewportToChannelMapping.TryGetValue(viewportId, out var channelId) ? channelId : default(int?);
        }

        protected IVideoChannel GetChannelByChannelId(int channelId)
        {
            return View.ChannelCollection.GetVideoChannel(channelId);
        }

        public IAlertController AlertController { get; private set; }
        public ISearchFragmentsController SearchFragmentsController { get; set; }

        #endregion  IMonitorController members

        /// <summary>
        /// After this call size changes are still cached but no longer pushed to the buffer, so no
        /// viewport resize is sent until EndSizeUpdate.
        /// </summary>
        public void BeginSizeUpdate()
        {
            _isSizeUpdating = true;
        }

        /// <summary>
        /// Every cached viewport is pushed, including ones cached during the update and ones
        /// earlier skipped as off-screen; the buffer collapses the burst.
        /// </summary>
        public void EndSizeUpdate()
        {
            _isSizeUpdating = false;
            foreach (int viewportId in _viewportSizeCache.Keys)
                _onChangeViewportSize.OnNext(viewportId);
        }

        /// <summary>
        /// Only the UIOptions group triggers a reload, which reapplies the current layout.
        /// </summary>
        private void configurationManager_ConfigurationChanged(object sender, DataEventArgs<ConfigurationSettingsGroup> eventArgs)
        {
            if (eventArgs.Data == ConfigurationSettingsGroup.UIOptions)
            {
                onConfigurationChanged();
            }
        }

        protected IXKratorLayout XKrator { get; private set; }

        /// <summary>
        /// The previous XKrator layout is disposed before it is replaced; nothing happens before
        /// Start or for a null layout.
        /// </summary>
        protected void SetXKratorLayout(ILayout layout)
        {
            if (!IsStarted)
            {
                Log.Debug("SetXKratorLayout is not started.");
                return;
            }

            if (layout == null)
            {
                Log.Debug("Layout is null.");
                return;
            }

            XKrator?.Dispose();
            XKrator = createXKratorLayout(layout);
            View.ChannelContainer.SetLayout(XKrator);
        }


        /// <summary>
        /// Smooth motion is read when the layout is built, so a changed setting takes effect only
        /// through a new XKrator layout, as onConfigurationChanged causes by reapplying the layout.
        /// </summary>
        private IXKratorLayout createXKratorLayout(ILayout layout)
        {
            var isSmoothMoveAvailable =
                BusinessLayerProvider.MainConfigurationManager.UIOptions.IsSmoothMotionAllowed;

            return new XKratorLayout(layout, isSmoothMoveAvailable, new LayoutModifierBuilder(View),
                View.MonitoringMode, View.ChannelCollection);
        }

        /// <summary>
        /// Removes the model source, drops the viewport mapping and cached size, and returns the
        /// channel id to the pool only when asked.
        /// </summary>
        protected virtual void CleanUpChannelData(int channelId, bool returnChannelId, int internalViewportId)
        {
            VideoModel.Model?.RemoveSource(internalViewportId, false);
            removeViewport(internalViewportId);

            if (returnChannelId)
                ChannelFreeIdPool.ReturnId(channelId);
        }

        /// <summary>
        /// Dropping the cached size keeps a pending buffered batch from sending a size for this
        /// viewport.
        /// </summary>
        private void removeViewport(int viewportId)
        {
            InnerViewportToChannelMapping.TryRemove(viewportId, out _);
            _viewportSizeCache.TryRemove(viewportId, out _);
        }

        protected virtual void ProcessChannel(int viewportId, ICameraAdapter cameraAdapter)
        {

        }

        /// <summary>
        /// Ignored when the channel has no viewport.
        /// </summary>
        protected virtual void ChangeChannelViewportSize(int channelId, Size newSize)
        {
            var viewportId = GetInnerViewportId(channelId);
            if (viewportId == -1)
                return;

            ChangeViewportSize(viewportId, channelId, newSize);
        }

        /// <summary>
        /// Zero width or an unknown channel is ignored. A preferred stitching size wins; otherwise
        /// a channel whose top-left lies beyond the parent's width or height gets the default size,
        /// and panomorph mode raises each side to its minimum. Aspect correction is skipped in
        /// panomorph mode. The result is cached and pushed unless BeginSizeUpdate is active.
        /// </summary>
        protected void ChangeViewportSize(int viewportId, int channelId, Size size)
        {
            if (size.Width == 0)
                return;

            var channel = GetChannelByChannelId(channelId);
            if (channel == null) return;
            var isPanomorphEnabled = channel.View.VideoFrame.Panomorph.IsPanomorphModeActive;
            if (channel.View.VideoFrame.StitchingModel.PreferredViewportSize != Size.Empty)
            {
                size = channel.View.VideoFrame.StitchingModel.PreferredViewportSize;
            }
            else
            {
                var clientLocation = View.ChannelContainer.ClientPointToRoot(channel.View.VisibleBounds.Location);
                // An empty parent size disables this check.
                var isChannelOutsideWorkArea = !View.Parent.Size.IsEmpty && (clientLocation.X >= View.Parent.Width || clientLocation.Y >= View.Parent.Height);

                size = isChannelOutsideWorkArea ? GlobalConsts.DEFAULT_VIEW_PORT_SIZE : size;

                if (isPanomorphEnabled)
                    size = new Size(Math.Max(size.Width, GlobalConsts.PanomorphViewportMinSize.Width), Math.Max(size.Height, GlobalConsts.PanomorphViewportMinSize.Height));
            }

            if (!size.IsEmpty && !isPanomorphEnabled)
            {
                size = VideoHelper.CorrectVideoSize(size, channel.View.CurrentAspectRatio);
            }
                

            _viewportSizeCache.AddOrUpdate(viewportId, size, (key, oldValue) => size);
            if (!_isSizeUpdating) _onChangeViewportSize.OnNext(viewportId);
        }

        /// <summary>
        /// Only ids with both a cached size and a mapping are handled, and only when their channel
        /// is visible. A channel lying outside the view bounds is skipped unless its video data
        /// exists and has never requested a size. The cache entry is removed only after sending, so
        /// skipped ids are retried on the next push.
        /// </summary>
        private void updateViewportSize(IEnumerable<int> viewports)
        {
            viewports.Distinct().ForEach(viewportId =>
            {
                if (_viewportSizeCache.TryGetValue(viewportId, out var size) &&
                    InnerViewportToChannelMapping.TryGetValue(viewportId, out var channelId))
                {
                    var channel = GetChannelByChannelId(channelId);

                    if (channel is {IsVisible : true})
                    {
                        var bounds = channel.View.VisibleBounds;
                        var clientLocation = View.ChannelContainer.ClientPointToRoot(bounds.Location);
                        var isWindowVisible = new Rectangle(clientLocation, bounds.Size).IntersectsWith(View.Bounds);
                        if (!isWindowVisible && channel.VideoData?.LastRequestedVideoSourceSize.IsEmpty != true)
                        {
                            // не запрашиваем видео, если окно изменяет свой размер вне видимой области
                            return;
                        }

                        VideoModel.Model.ChangeViewportSize(viewportId, size, ScreenResolution, _scaleRatio);
                        _viewportSizeCache.TryRemove(viewportId, out _);
                    }
                }
            });
        }

        #region Configuration changing processing

        protected virtual void SubscribeOnConfigurationManager()
        {
            _configurationManager.ConfigurationChanged += configurationManager_ConfigurationChanged;
        }

        protected virtual void UnsubscribeFromConfigurationManager()
        {
            _configurationManager.ConfigurationChanged -= configurationManager_ConfigurationChanged;
        }

        #endregion Configuration changing processing

        /// <summary>
        /// Runs in Start after BusinessLayerProvider is set, because the alert controller needs its
        /// workflow processor.
        /// </summary>
        protected virtual void CreateControllers()
        {
            AlertController = new AlertController(VideoModel, View, BusinessLayerProvider.AlertWorkflowProcessor, this);
        }

        /// <summary>
        /// After this BusinessLayerProvider is null, so processLayoutPaging returns early.
        /// </summary>
        protected virtual void ReleaseControllers()
        {
            BusinessLayerProvider = null;
            AlertController.Dispose();
            AlertController = null;
        }
        #region Boards ================================================================================================
        protected virtual void ClearCellWithBoardByController(IBoardContainer boardContainer)
        {

        }

        protected virtual void BoardAlarmSelected(IAlarmBoardController controller, IAlarmInfo alarm)
        {

        }

        protected virtual void BoardEventSelected(IBoardController controller, ISystemEvent selEvent)
        {

        }

        protected virtual void BoardAlarmDoubleClicked(IAlarmBoardController controller, IAlarmInfo alarm)
        {

        }

        protected virtual void BoardEventDoubleClicked(IBoardController controller, ISystemEvent selEvent)
        {

        }

        protected virtual void WebElementClicked(IBoardController controller, string data, bool isDouble)
        {

        }

        #region Board Controller subscriptions & processing

        /// <summary>
        /// Subscription happens before the board is returned; subscribeOnBoardController ignores a
        /// null result.
        /// </summary>
        private IBoardController createBoardController(IFullBoardSettings boardSettings)
        {
            var controller = BoardFactory.Create(boardSettings);
            subscribeOnBoardController(controller);
            return controller;
        }

        protected IBoardController createBoardController(BoardType boardType)
        {
            var controller = BoardFactory.Create(boardType);
            subscribeOnBoardController(controller);
            return controller;
        }

        private void subscribeOnBoardController(IBoardController boardController)
        {
            if (boardController == null) return;

            boardController.RemoveBoardRequested += boardController_RemoveBoardRequested;
            boardController.HidingChanged += boardController_HidingChanged;
            boardController.ObjectClicked += boardController_EventSelected;
            boardController.ObjectDoubleClicked += boardController_EventDoubleClicked;
        }

        /// <summary>
        /// Unsubscribes the four handlers attached on creation, then disposes the board; null is
        /// ignored.
        /// </summary>
        protected virtual void RemoveBoardController(IBoardController boardController)
        {
            if (boardController == null) return;

            boardController.RemoveBoardRequested -= boardController_RemoveBoardRequested;
            boardController.HidingChanged -= boardController_HidingChanged;
            boardController.ObjectClicked -= boardController_EventSelected;
            boardController.ObjectDoubleClicked -= boardController_EventDoubleClicked;
            boardController.Dispose();
        }

        #endregion

        #endregion Boards

        #region Events subscriptions & processing

        protected virtual void SubscribeOnChannelCollection()
        {

        }

        protected virtual void UnsubscribeFromChannelCollection()
        {

        }

        /// <summary>
        /// The bookmark subscription goes into _cleanup, so UnsubscribeFromView does not remove it;
        /// only Dispose does.
        /// </summary>
        protected virtual void SubscribeOnView()
        {
            View.ChannelViewportSizeChanged += view_channelViewportSizeChanged;
            _cleanup.Add(View.BookmarkListVisible.Subscribe(_ =>
                CallHelper.Call(this, BookmarkListViewVisibleChanged)));
        }

        protected virtual void UnsubscribeFromView()
        {
            View.ChannelViewportSizeChanged -= view_channelViewportSizeChanged;
        }

        #region Models events

        protected virtual void SubscribeOnModels()
        {

        }

        protected virtual void UnsubscribeFromModels()
        {

        }

        #endregion Models events

        #region View event handlers

        /// <summary>
        /// Only size changes raised by a video channel are handled.
        /// </summary>
        private void view_channelViewportSizeChanged(object sender, DataEventArgs<Size> data)
        {
            if (sender is IVideoChannel channel)
                ChangeChannelViewportSize(channel.ChannelId, data.Data);
        }

        #region Boards

        private void boardController_RemoveBoardRequested(object sender, DataEventArgs<IBoardContainer> e)
        {
            ClearCellWithBoardByController(e.Data);
        }

        /// <summary>
        /// Hiding a board deselects the selected control first, then the XKrator layout
        /// recalculates around hidden panels.
        /// </summary>
        private void boardController_HidingChanged(object sender, DataEventArgs<bool> e)
        {
            if (e.Data)
                View.ChannelContainer.DeselectControl(false);
            XKrator.UpdateLayoutForHiddenPanels();
        }

        /// <summary>
        /// Dispatch is by sender type and data type: event boards need an ISystemEvent, alarm
        /// boards an IAlarmInfo, web boards a string; any other combination is ignored.
        /// </summary>
        private void boardController_EventSelected(object sender, DataEventArgs<object> e)
        {
            switch (sender)
            {
                case EventBoardController eventBoard when e?.Data is ISystemEvent:
                    BoardEventSelected(eventBoard, (ISystemEvent) e.Data);
                    return;
                case IAlarmBoardController alarmBoard when e?.Data is IAlarmInfo:
                    BoardAlarmSelected(alarmBoard, (IAlarmInfo) e.Data);
                    return;
                case WebBoardController webBoardController:
                    if (e?.Data is string str)
                        WebElementClicked(webBoardController, str, false);
                    break;
            }
        }

        /// <summary>
        /// Same dispatch as single clicks, with web clicks marked as double.
        /// </summary>
        private void boardController_EventDoubleClicked(object sender, DataEventArgs<object> e)
        {
            switch (sender)
            {
                case EventBoardController eventBoard when e?.Data is ISystemEvent:
                    BoardEventDoubleClicked(eventBoard, (ISystemEvent) e.Data);
                    return;
                case IAlarmBoardController alarmBoard when e?.Data is IAlarmInfo:
                    BoardAlarmDoubleClicked(alarmBoard, (IAlarmInfo) e.Data);
                    return;
                case WebBoardController webBoardController:
                    if (e?.Data is string str)
                        WebElementClicked(webBoardController, str, true);
                    break;
            }
        }

        #endregion
        #endregion View event handlers

        #endregion Events subscriptions & processing

        /// <summary>
        /// Each board is unsubscribed and disposed before the list is emptied.
        /// </summary>
        private void clearBoardCollection()
        {
            foreach (var boardController in BoardControllers)
            {
                RemoveBoardController(boardController);
            }
            BoardControllers.Clear();
        }

        private void clearChannels()
        {
            // Captured only for the trace message below.
            var cells = CurrentLayout?.Cells?.Count ?? 0;

            // A snapshot is iterated because CleanUpChannelData removes entries from this
            // dictionary; every mapped viewport loses its source and returns its channel id.
            foreach (var pair in InnerViewportToChannelMapping.ToList())
            {
                CleanUpChannelData(pair.Value, true, pair.Key);
            }
            View.ClearChannels();

            Log.Trace($"Clear channels for layout <{CurrentLayout?.DisplayIdWithName ?? ""}>, cells={cells}");
        }

        /// <summary>
        /// Moves the handler from the old configuration manager to the new root's one, then applies
        /// its settings as if they had changed.
        /// </summary>
        private void rootCollection_MainRootChanged(object sender, EventArgs e)
        {
            UnsubscribeFromConfigurationManager();

            _configurationManager = BusinessLayerProvider.MainConfigurationManager;

            SubscribeOnConfigurationManager();
            onConfigurationChanged();
        }

        /// <summary>
        /// Reapplying the layout makes the new smooth motion setting reach a freshly built XKrator
        /// layout.
        /// </summary>
        private void onConfigurationChanged()
        {
            _pagingTime = BusinessLayerProvider.MainConfigurationManager.UIOptions.PagingTime;
            View.IsSmoothMotionAllowed = BusinessLayerProvider.MainConfigurationManager.UIOptions.IsSmoothMotionAllowed;
            View.IsVideoRenderingStatisticsDisplayEnabled = BusinessLayerProvider.MainConfigurationManager.UIOptions.ShowVideoRenderingStatistics;

            ReApplyCurrentLayout();
        }
    }
}
