using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Domain.Archive;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects.BoardParams;
using DRAREREX.BusinessLayer.Contracts.SystemEvents;
using DRAREREX.BusinessLayer.Utility;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.PlayControl;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel;
using DRAREREX.Framework.Utility;
using DRAREREX.System.Video.Contracts.Controls.Monitor;
using DRAREREX.System.Video.OpenGL.Archive.UncompletedCommand.TrackDataUpdater;
using Norvivio.Bl.Security;

namespace DRAREREX.System.Video.Controllers.Monitor
{
    /// <summary>
    /// The handlers and helpers the other parts of the monitor controller subscribe and call.
    /// </summary>
    public partial class MonitorController
    {
        private readonly List<ICameraAdapter> _connectionWatchedCameraAdapters = new List<ICameraAdapter>();

        #region Channel collection

        private void view_LiveVideoRequested(object sender, DataEventArgs<int> e)
        {
            disconnectChannelIdFromArchives(e.Data);
            connectToVideoStream(e.Data);
        }

        private void view_RollbackVideoRequested(object sender, DataEventArgs<int> e)
        {
            var channel = View.ChannelCollection.GetVideoChannel(e.Data);
            var alert = getActiveAlert(e.Data);
            if (channel == null || alert == null)
                return;

            rollbackVideoRequested(e.Data, channel.Camera, alert, false);
        }

        private void view_ArchiveVideoRequested(object sender, ArchiveRequestedEventArgs e)
        {
            reconnectToArchive(e.ChannelId, e.Archives, e.TrackParams, e.ArchivePosition);
        }

        private void channelCollection_SelectedArchiveChanged(object sender, KeyValueDataEventArgs<int, IEnumerable<IArchiveDataSource>> e)
        {
            CallHelper.Call(SelectedArchiveChanged, this, GetInnerViewportId(e.Key), e.Value);
        }

        #endregion

        #region View

        private void view_GotoCurrentAlertRequested(object sender, EventArgs e)
        {
            GotoCurrentAlertRequested(View.ChannelCollection.SelectedChannelId);
        }

        private void view_ChannelCameraStreamPropertiesChanged(object sender, DataEventArgs<int> e)
        {
            var channel = View.ChannelCollection.GetVideoChannel(e.Data);
            if (channel != null && channel.IsMonitoringState())
                selectCameraStream(GetInnerViewportId(e.Data), channel);
        }

        private void view_BeforeChannelCameraAdapterChange(object sender, DataEventArgs<IVideoChannel> e)
        {
            disconnectChannelIdFromArchives(e.Data.ChannelId);
            _audioSwitcher?.RevokeAudioPlaybackOwnershipIfChannelMatch(e.Data.ChannelId);
        }

        private void view_ChannelIndexChanged(object sender, DataEventArgs<Pair<int, int>> e)
        {
            tryChangeLayoutIfSideCellChanged();
        }

        private void view_ControlReplaceRequest(object sender, DataEventArgs<Pair<int, object>> e)
        {
            EquipmentSwitch(e);
        }

        private void view_SelectedControlChanged(object sender, EventArgs e)
        {
            if (_suppressSelectedControlChangedEventWhileConnectingArchive)
                return;

            CallHelper.Call(SelectedControlChanged, this, View.ChannelContainer.SelectedControl is IVideoChannelView);
        }

        private void view_VisibleChanged(object sender, EventArgs e)
        {
            // Streams are not chosen while the monitor is hidden; they are chosen again once it shows.
            if (View.IsVisible)
                _updateCameraStreamsWithTimeout.OnNext(Unit.Default);
        }

        private void eventBoardController_EventSelected(object sender, DataEventArgs<object> e)
        {
            if (e?.Data is ISystemEvent systemEvent)
                BoardEventSelected(View.MonitorZoomController.SideToolbarManager.EventBoardController, systemEvent);
        }

        private void videoModel_ArchivePlaySpeedChanged(object sender, KeyValueDataEventArgs<PlaySpeed, IEnumerable<int>> e)
        {
            var channelIds = e.Value
                .Select(GetChannelIdByViewportId)
                .Where(channelId => channelId.HasValue)
                .Select(channelId => channelId.Value)
                .ToList();
            View.SetChannelsPlaySpeed(e.Key, channelIds);
        }

        private void onSelectedViewportChanged(int viewportId)
        {
            CallHelper.Call(SelectedViewportChanged, this, viewportId);
        }

        #endregion

        #region Cameras, archives and audio

        private void subscribeOnCameraAdapterCollection()
        {
            foreach (var cameraAdapter in View.ChannelCollection.Channels
                         .Select(channel => channel.Camera)
                         .Where(camera => camera != null && !camera.IsEmpty)
                         .Distinct())
            {
                cameraAdapter.IsConnectionBrokenChanged += cameraAdapter_IsConnectionBrokenChanged;
                _connectionWatchedCameraAdapters.Add(cameraAdapter);
            }
        }

        private void unsubscribeFromCameraAdapterCollection()
        {
            _connectionWatchedCameraAdapters.ForEach(cameraAdapter => cameraAdapter.IsConnectionBrokenChanged -= cameraAdapter_IsConnectionBrokenChanged);
            _connectionWatchedCameraAdapters.Clear();
        }

        private void disconnectChannelIdFromArchives(int channelId, int? internalViewportId = null)
        {
            int viewportId = internalViewportId ?? GetInnerViewportId(channelId);
            if (viewportId == -1 || !_archiveController.ContainsTrack(viewportId))
                return;

            var channel = View.ChannelCollection.GetVideoChannel(channelId);
            CallHelper.Call(ArchiveDisconnectRequested, this, viewportId, channel?.DefaultPlaySpeed ?? default(PlaySpeed));
        }

        private void startDetectorTracking(int viewportId, int channelId)
        {
            var channel = View.ChannelCollection.GetVideoChannel(channelId);
            if (channel == null || !channel.IsShowTrackingEnabled)
                return;

            if (shouldUpdateVmdaTracking(VideoModel.Model.GetVideoData(viewportId), channel.VmdaSources))
                updateVmdaTrackingConnection(viewportId, channel.VmdaSources);
        }

        private bool isExportToSnapshotAvailableFor(int channelId)
        {
            var channel = View.ChannelCollection.GetVideoChannel(channelId);
            return channel != null && !channel.IsVideoFrozen;
        }

        private void setMuteStateToCurrentPlayback(IVideoChannel channel)
        {
            if (channel == null || !_audioSwitcher.IsAudioPlaybackSwitchedOnFor(channel.ChannelId))
                return;

            _audioSwitcher.MuteVolume(channel.SoundController.IsAudioMuted);
        }

        private void updateAvailableMicrophonesForVideoChannels()
        {
            updateAvailableMicrophonesForVideoChannelsAsync(View.ChannelCollection.Channels.ToList());
        }

        private void updateAvailableMicrophonesForVideoChannelsAsync(IEnumerable<IVideoChannel> channels)
        {
            foreach (var channel in channels.Where(channel => channel?.Camera != null && !channel.Camera.IsEmpty))
            {
                var microphones = channel.Camera.GetAvailableMicrophones(EMicrophoneAccess.MicrophoneAccessMonitoring).ToList();
                channel.SoundController.AvailableMicrophoneList = microphones;
                _audioSwitcher?.RevokeAudioPlaybackOwnershipIfNoRights(channel.ChannelId, microphones);
            }
        }

        #endregion

        #region Alerts

        private IAlert getActiveAlert(int channelId)
        {
            var zone = GetCameraAdapter(channelId)?.Zone;
            return zone?.ProcessedByCurrentUserAlert ?? zone?.NextActiveAlertForReview;
        }

        /// <summary>
        /// Plays the channel's archive from the time the alert was raised. False when the camera
        /// has no archive to roll back to.
        /// </summary>
        private bool rollbackVideoRequested(int channelId, ICameraAdapter alertCamera, IAlert alert, bool reattach)
        {
            var channel = View.ChannelCollection.GetVideoChannel(channelId);
            if (channel == null || alertCamera?.HasActivatedArchive != true)
                return false;

            setAlertToChannel(channel, GetInnerViewportId(channelId), alert);
            if (reattach)
                View.ChannelContainer.SelectControl(channel.View);
            return true;
        }

        private void setAlertToChannel(IVideoChannel channel, int viewportId, IAlert alert)
        {
            // A channel hidden by another's expansion is selected first, so it is shown and its archive connects.
            if (!channel.IsVisible)
                View.ChannelContainer.SelectControl(channel.View);
            channel.GoToAlertTime = alert.RaisedAt;
            reconnectToArchive(channel.ChannelId, channel.SelectedArchives, TrackParams.TrackParamsCommonState(), alert.RaisedAt);
        }

        #endregion

        #region Layout parameters

        private IDictionary<int, CellVideoParameters> getChannelsParametersOfCurrentLayout()
        {
            var parameters = new Dictionary<int, CellVideoParameters>();
            foreach (var channel in View.ChannelCollection.Channels)
            {
                int position = View.ChannelContainer.GetIndex(channel.View);
                if (position != -1)
                    parameters[position] = channel.GetParameters();
            }
            return parameters;
        }

        private IDictionary<int, IFullBoardSettings> getBoardParametersOfCurrentLayout()
        {
            var parameters = new Dictionary<int, IFullBoardSettings>();
            foreach (var boardController in BoardControllers)
            {
                int position = View.ChannelContainer.GetIndex(boardController.BoardContainer);
                if (position != -1)
                    parameters[position] = boardController.BoardSettings;
            }
            return parameters;
        }

        /// <summary>
        /// Video parameters are written only when given (null when they are not copied); board
        /// parameters always.
        /// </summary>
        private void setChannelsParametersToLayout(ILayout layout, IDictionary<int, CellVideoParameters> channelParameters, IDictionary<int, IFullBoardSettings> boardParameters)
        {
            if (layout == null)
                return;

            foreach (var cell in layout.Cells)
            {
                if (channelParameters != null && channelParameters.TryGetValue(cell.Position, out var videoParameters))
                    cell.VideoParameters = videoParameters;
                if (boardParameters.TryGetValue(cell.Position, out var boardSettings))
                    cell.BoardSettings = boardSettings;
            }
        }

        #endregion

        #region Favorite and dynamic layouts

        /// <summary>
        /// A channel's favorite button: the camera goes into the favorite layout or, when it is there, out of it.
        /// </summary>
        public void CallFavoriteButtonClicked(ICameraAdapter cameraAdapter)
        {
            var favoriteLayout = BusinessLayerProvider.LayoutManager.FavoriteLayout;
            if (favoriteLayout == null || cameraAdapter == null || cameraAdapter.IsEmpty)
                return;

            var cameras = favoriteLayout.ContainedCameras.Where(camera => camera.Name != cameraAdapter.Name).ToList();
            if (!favoriteLayout.CameraContains(cameraAdapter.Identity))
                cameras.Add(cameraAdapter);
            replaceFavoriteLayout(favoriteLayout, cameras);
        }

        /// <summary>
        /// The favorite layout's template was chosen again: its cameras are laid out in it.
        /// </summary>
        public void UpdateFavoriteLayout()
        {
            var favoriteLayout = BusinessLayerProvider.LayoutManager.FavoriteLayout;
            if (favoriteLayout != null)
                replaceFavoriteLayout(favoriteLayout, favoriteLayout.ContainedCameras.ToList());
        }

        /// <summary>
        /// The dynamic layout is made again for the cameras it holds (the layout manager picks it by their count).
        /// </summary>
        public void UpdateDynamicLayout()
        {
            var dynamicLayout = BusinessLayerProvider.LayoutManager.DynamicLayout;
            if (dynamicLayout != null)
                BusinessLayerProvider.LayoutManager.CreateDynamicLayout(Guid.Empty, dynamicLayout.ContainedCameras.ToList());
        }

        /// <summary>
        /// As the layout manager makes the dynamic layout: the cameras laid out in the favorite template, stored under the
        /// favorite id; the monitors showing it apply it again on LayoutReplaced.
        /// </summary>
        private void replaceFavoriteLayout(ILayout favoriteLayout, IEnumerable<ICameraAdapter> cameras)
        {
            var layoutManager = BusinessLayerProvider.LayoutManager;
            var layout = layoutManager.CreateLayout(layoutManager.FavoriteLayoutGuid, cameras);
            layout.LayoutGuid = StandardLayoutId.FAVORITE_GUID;
            layout.DisplayName = favoriteLayout.DisplayName;
            layoutManager.ReplaceLayout(layout);
        }

        #endregion
    }
}
