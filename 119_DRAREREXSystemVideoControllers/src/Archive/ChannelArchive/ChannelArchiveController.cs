/*
 * Ties a video monitor's archive view to a timeline controller and a time compressor controller,
 * switching an archive toolbar between timeline, time compressor and search layouts. The
 * constructor and later channel selections attach handlers to the monitor, its substrate, the
 * selected channel and that channel's camera query manager. _lastChannel and _queryManager record
 * which objects currently hold those handlers, so they can be detached when the selection changes
 * or on Dispose. Tab switches always go through switchToTimelineTab or switchToTimeCompressorTab,
 * which keep the toolbar, the compressor controller and the substrate's compressor flag in step.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.ArchiveSearchQueryManager;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.Controllers;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Substrate.ArchiveToolbar;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.Contracts.WinFormsControls;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.DependencyInjector;
using DRAREREX.System.Video.Contracts.Controls.Monitor;
using DRAREREX.System.Video.Controllers.Archive.TimeCompressor;

namespace DRAREREX.System.Video.Controllers.Archive.ChannelArchive
{
    public class ChannelArchiveController : IChannelArchiveController
    {
        private readonly IVideoMonitorView _videoMonitorView;
        private readonly IArchiveToolbar _archiveToolbar;
        private readonly IHorizontalTimelineController _timelineController;
        private readonly ITimeCompressorController _timeCompressorController;
        private static readonly ILogger Log = Framework.BaseUtils.Logging.Log.WithContext<ChannelArchiveController>();

        /// <summary>
        /// Channel that currently holds this controller's handlers; it may differ from
        /// SelectedChannel only while a selection change is being handled.
        /// </summary>
        private IVideoChannel _lastChannel;
        public IVideoChannel SelectedChannel { get; private set; }
        /// <summary>
        /// Query manager of the selected channel's camera that currently holds the
        /// ExecuteQueryRequested handler, or null when nothing is subscribed.
        /// </summary>
        private IQueryManager _queryManager;
        private readonly IGraphicControlsFactory _controlsFactory;

        public ChannelArchiveController(IVideoMonitorView monitorView, IArchiveToolbar archiveToolbar,
            IHorizontalTimelineController timelineController, ITimeCompressorController timeCompressorController, IGraphicControlsFactory controlsFactory)
        {
            _archiveToolbar = Guard.ArgumentNotNull(archiveToolbar, nameof(archiveToolbar));
            _timeCompressorController = Guard.ArgumentNotNull(timeCompressorController, nameof(timeCompressorController));
            _timeCompressorController.ObjectSelected += timeCompressor_ObjectSelected;
            _timelineController = Guard.ArgumentNotNull(timelineController, nameof(timelineController));
            _videoMonitorView = Guard.ArgumentNotNull(monitorView, nameof(monitorView));
            _controlsFactory = Guard.ArgumentNotNull(controlsFactory, nameof(controlsFactory));
            _controlsFactory = Guard.ArgumentNotNull(controlsFactory, nameof(controlsFactory));

            _videoMonitorView.ChannelCollection.SelectedChannelChanged += channelCollection_SelectedChannelChanged;
            _videoMonitorView.Substrate.TimelineRequested += substrate_TimelineRequested;
            _videoMonitorView.Substrate.TimeCompressorRequested += substrate_TimeCompressorRequested;
            // The toolbar shows the same timeline instance the timeline controller drives.
            _archiveToolbar.Timeline = _timelineController.Timeline;
            _videoMonitorView.Substrate.ArchiveSubstrate.AddCustomContainers(_archiveToolbar);

            // Runs only if the toolbar does not already report the timeline as active, because of
            // the guard in switchToTimelineTab.
            switchToTimelineTab();
        }

        /// <summary>первый bool - searchmode, второй bool - необходимо ли выполнять запрос</summary>
        public event KeyValueDataEventHandler<bool, bool> SearchModeChangeRequest;

        public bool IsSearchingOn
        {
            get { return _videoMonitorView.IsSearchingOn; }
        }

        public IHorizontalTimelineController TimelineController
        {
            get { return _timelineController; }
        }

        /// <summary>
        /// Detaches every handler attached in the constructor and on channel selection, then
        /// disposes both injected controllers, which this class treats as its own.
        /// </summary>
        public void Dispose()
        {
            _timeCompressorController.ObjectSelected -= timeCompressor_ObjectSelected;
            _videoMonitorView.ChannelCollection.SelectedChannelChanged -= channelCollection_SelectedChannelChanged;
            _videoMonitorView.Substrate.TimelineRequested -= substrate_TimelineRequested;
            _videoMonitorView.Substrate.TimeCompressorRequested -= substrate_TimeCompressorRequested;
            if (_lastChannel != null)
            {
                _lastChannel.VideoSourceChanged -= selectedChannel_VideoSourceChanged;
                _lastChannel.SearchModeChangeRequested -= channel_SearchModeChangeRequested;
            }
            unsubscribeFromQueryManager();

            _timelineController.Dispose();
            _timeCompressorController.Dispose();
        }

        #region Switch to search

        /// <summary>
        /// Moves the single toolbar instance out of the archive substrate into a new search widget,
        /// with bottomControl below it and rightControl beside it. SwitchToNormalArchiveMode moves
        /// the toolbar back.
        /// </summary>
        public void SwitchToSearchMode(IGraphicControl bottomControl, IGraphicControl rightControl)
        {
            // The timeline tab is opened first, so a running time compressor is closed before the
            // layout changes.
            switchToTimelineTab();

            Log.Debug("Switch to search mode");

            var searchControl = _controlsFactory.CreateWidget(string.Empty);
            searchControl.Controls.Add(_archiveToolbar);
            searchControl.Controls.Add(bottomControl);

            var layout = new SpringLayout();
            searchControl.Layout = layout;
            // The width of 0 is overridden by the left and right constraints below. Only the
            // height stays fixed.
            _archiveToolbar.Size = new global::System.Drawing.Size(0, 43);
            layout.SetConstraint(Edge.Top, _archiveToolbar, 0, Edge.Top, searchControl);
            layout.SetConstraint(Edge.Left, _archiveToolbar, 0, Edge.Left, searchControl);
            layout.SetConstraint(Edge.Right, _archiveToolbar, 0, Edge.Right, searchControl);

            // bottomControl hangs from the toolbar's bottom edge and stretches to the container's
            // bottom, so it takes all the height below the toolbar.
            layout.SetConstraint(Edge.Top, bottomControl, 0, Edge.Bottom, _archiveToolbar);
            layout.SetConstraint(Edge.Left, bottomControl, 0, Edge.Left, searchControl);
            layout.SetConstraint(Edge.Right, bottomControl, 0, Edge.Right, searchControl);
            layout.SetConstraint(Edge.Bottom, bottomControl, 0, Edge.Bottom, searchControl);

            _videoMonitorView.Substrate.SearchSubstrate.AddCustomContainers(searchControl, rightControl);
            _videoMonitorView.SwitchSearching(true, GetModifierType());
        }

        /// <summary>
        /// Returns Substitution when the channel has no camera. Otherwise it reads the camera's
        /// fragment search settings by name and domain, and falls back to Unspecified when those
        /// settings or their modifier are missing.
        /// </summary>
        public ModifierType GetModifierType()
        {
            ICameraAdapter camera = SelectedChannel.Camera;
            if (camera == null)
                return ModifierType.Substitution;

            return ServiceLocator.GetInstance<ICameraConfigurationRepository>()
                .GetFragmentsSearchSettings(camera.Name, camera.Domain)?.ModifierType ?? ModifierType.Unspecified;
        }

        public void SwitchToNormalArchiveMode()
        {
            _videoMonitorView.SwitchSearching(false, ModifierType.Unspecified);
            _videoMonitorView.Substrate.ArchiveSubstrate.AddCustomContainers(_archiveToolbar);
            switchToTimelineTab();
        }

        #endregion

        #region Timing bar

        /// <summary>
        /// Stopping the compressor is done by switching to the timeline, which calls
        /// ProcessTimeCompressorTabClosing when the compressor tab was open.
        /// </summary>
        public void TryStopTimeCompressor()
        {
            switchToTimelineTab();
        }

        #endregion

        #region Control events

        private void substrate_TimeCompressorRequested(object sender, DataEventArgs<bool> e)
        {
            switchToTimeCompressorTab(e.Data);
        }

        private void substrate_TimelineRequested(object sender, EventArgs e)
        {
            switchToTimelineTab();
        }

        /// <summary>
        /// Opens a search layout for the selected camera in the form that hosts the monitor's root
        /// pane. It uses the camera's selected query and an empty time range. It does nothing when
        /// there is no camera, when search is already on, or when no ILayoutSwitcher is registered.
        /// </summary>
        private void queryManager_ExecuteQueryRequested(object sender, EventArgs e)
        {
            if (SelectedChannel?.Camera == null || IsSearchingOn)
            {
                return;
            }

            var workspace = _videoMonitorView.GetRootPane()?.PeerContainer?.FindForm().As<IMonitorForm>();
            ServiceLocator.GetInstanceOrDefault<ILayoutSwitcher>()
                ?.OpenSearch(workspace, null, new[] {(SelectedChannel.Camera, SelectedChannel.EquipmentMonitorController.GetEquipmentInfo())},
                    SelectedChannel.Camera.QueryManager.SelectedQuery.Value, TimeRange.Empty, null, false, true, default(ArchiveSearchPeriod));
        }

        #endregion

        #region Private methods

        /// <summary>
        /// The early return makes repeated calls harmless. The toolbar opens first, then the
        /// compressor controller is told its tab is closing, and last the substrate's compressor
        /// flag is cleared.
        /// </summary>
        private void switchToTimelineTab()
        {
            if (_archiveToolbar.IsTimelineActive)
            {
                return;
            }

            _archiveToolbar.OpenTimeline();
            _timeCompressorController.ProcessTimeCompressorTabClosing();
            _videoMonitorView.Substrate.SetTimeCompressorOn(false);
        }

        private void switchToTimeCompressorTab(bool useMomentQuest)
        {
            if (_archiveToolbar.IsTimeCompressorActive)
            {
                return;
            }

            _archiveToolbar.OpenTimeCompressor();
            // Clears the video freeze on the selected channel before the compressor controller
            // starts.
            resetFreezeProperty();
            _timeCompressorController.ProcessTimeCompressorTabOpening(useMomentQuest);
            _videoMonitorView.Substrate.SetTimeCompressorOn(true);
        }

        private void resetFreezeProperty()
        {
            var selectedChannel = _videoMonitorView.ChannelCollection.SelectedChannel;
            if (selectedChannel != null) selectedChannel.IsVideoFrozen = false;
        }

        #endregion

        #region Channel event handlers

        /// <summary>
        /// Compares the new selection with _lastChannel instead of the event index. For example,
        /// selecting another channel while the compressor is open first returns the old channel to
        /// the timeline and drops its query manager, then attaches everything to the new channel.
        /// Selecting nothing leaves _lastChannel null, so Dispose has nothing to detach.
        /// </summary>
        private void channelCollection_SelectedChannelChanged(object sender, DataEventArgs<Int32> e)
        {
            SelectedChannel = _videoMonitorView.ChannelCollection.SelectedChannel;

            if (SelectedChannel == _lastChannel)
            {
                return;
            }

            if (_lastChannel != null)
            {
                _lastChannel.VideoSourceChanged -= selectedChannel_VideoSourceChanged;
                _lastChannel.SearchModeChangeRequested -= channel_SearchModeChangeRequested;

                if (_archiveToolbar.IsTimeCompressorActive)
                {
                    switchToTimelineTab();
                }

                unsubscribeFromQueryManager();
            }

            if (SelectedChannel != null)
            {
                SelectedChannel.VideoSourceChanged += selectedChannel_VideoSourceChanged;
                SelectedChannel.SearchModeChangeRequested += channel_SearchModeChangeRequested;
                subscribeToQueryManager();
                switchToTimelineTab();
            }

            _lastChannel = SelectedChannel;
        }

        /// <summary>
        /// Forwards the channel's request with the second flag false, so listeners change mode
        /// without running a query.
        /// </summary>
        private void channel_SearchModeChangeRequested(object sender, DataEventArgs<bool> e)
        {
            if (SelectedChannel == null)
            {
                return;
            }

            onSearchModeChangeRequest(e.Data, false);
        }

        #endregion

        #region Query manager

        private void unsubscribeFromQueryManager()
        {
            if (_queryManager == null)
            {
                return;
            }

            _queryManager.ExecuteQueryRequested -= queryManager_ExecuteQueryRequested;
            _queryManager = null;
        }

        private void subscribeToQueryManager()
        {
            if (SelectedChannel == null)
            {
                return;
            }

            _queryManager = SelectedChannel.Camera?.QueryManager;
            if (_queryManager != null)
            {
                _queryManager.ExecuteQueryRequested += queryManager_ExecuteQueryRequested;
            }
        }

        #endregion

        #region Camera events

        /// <summary>
        /// A new video source may bring a different camera, so the query manager subscription is
        /// rebuilt from SelectedChannel.Camera.
        /// </summary>
        private void selectedChannel_VideoSourceChanged(object sender, EventArgs e)
        {
            unsubscribeFromQueryManager();
            subscribeToQueryManager();
        }

        #endregion

        #region Raise events

        private void onSearchModeChangeRequest(bool isSearchModeRequested, bool querySearchMode)
        {
            CallHelper.Call(this, SearchModeChangeRequest, isSearchModeRequested, querySearchMode);
        }

        /// <summary>
        /// Selecting an object in the compressor returns the view to the timeline, but only while a
        /// channel is selected.
        /// </summary>
        private void timeCompressor_ObjectSelected(object sender, DataEventArgs<DateTime> timeStampArgs)
        {
            if (SelectedChannel != null)
            {
                switchToTimelineTab();
            }
        }

        #endregion
    }
}
