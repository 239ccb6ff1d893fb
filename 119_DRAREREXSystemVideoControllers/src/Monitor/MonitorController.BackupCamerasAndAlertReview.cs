/*
 * Swaps a disconnected camera for a configured alternative and back, runs alert review started
 * from alarm boards, and turns event-board clicks into archive playback or a face search.
 * Replacement runs replaceCameraIfNeeded, then getAlternativeCameraIfNeeded, then
 * replaceDisconnectedCamera on the UI thread. Connection-state handlers then either retry with the
 * next alternative or restore the original camera. _disconnectedAdapters, keyed by cell index,
 * links those steps. _rollbackTokenSource lets a newer alert review cancel an older one still
 * running. _suppressSelectedControlChangedEventWhileConnectingArchive is set only while a channel
 * is being selected for archive connection.
 */
using DRAREREX.BusinessLayer.Contracts;
using DependencyInjector = DRAREREX.Framework.Utility.DependencyInjector;
using DetectorEventDetails = DRAREREX.BusinessLayer.Contracts.DetectorEventDetails;
using DRAREREX.BusinessLayer.Contracts.Domain;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.LogicalObjects;
using DRAREREX.BusinessLayer.Utility;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.Utility;
using DRAREREX.System.Video.Contracts.Controllers.Monitor;
using DRAREREX.System.Video.Contracts.Controllers.Monitor.BoardController;
using DRAREREX.System.Video.Contracts.Controls.Monitor.Board;
using DRAREREX.System.Video.Contracts.Controls.Monitor.Board.Alarm;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using VideoChannel = DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel;

namespace DRAREREX.System.Video.Controllers.Monitor
{
    public partial class MonitorController : LayoutMonitorController, IMonitorController, ILayoutMonitorController, IDisposable
    {
        private async Task<ICameraAdapter> getAlternativeCameraIfNeeded(ICameraAdapter cameraAdapter, VideoChannel.IVideoChannel channel)
        {
            // A replacement is looked for only when all of these hold: the camera's connection is
            // broken, the monitor is in normal mode, alternatives are configured, and the channel
            // exists and is NotConnected. Anything else returns null, so callers can treat null as
            // "leave the cell alone".
            if (!cameraAdapter.IsConnectionBroken || !View.MonitoringMode.IsNormal || channel == null || cameraAdapter.AlternativeCameras == null || channel.State != VideoChannel.VideoChannelStateType.NotConnected) 
                return null;
            ICameraAdapter alternativeAdapter = null;
            // The first alternative is tried before the second. Empty names are skipped, so if
            // both names are empty nothing is fetched and null is returned.
            var alternativeNames = new[] { cameraAdapter.AlternativeCameras.AlternativeCameraName, cameraAdapter.AlternativeCameras.SecondAlternativeCameraName };
            foreach (var alternativeName in alternativeNames.Where(alternativeName => !alternativeName.IsNullOrEmpty()))
            {
                alternativeAdapter = await BusinessLayerProvider.GetCameraAdapterAsync(alternativeName).ConfigureAwait(false);
                // The loop stops at the first adapter that exists and is connected.
                if (alternativeAdapter != null && !alternativeAdapter.IsConnectionBroken)
                    break;
            }

            return alternativeAdapter;
        }

        private async Task replaceCameraIfNeeded(ICameraAdapter cameraAdapter, VideoChannel.IVideoChannel channel)
        {
            // The helper resumes with ConfigureAwait(false), so this continuation may not be on
            // the UI thread. That is why the replacement below is marshalled.
            ICameraAdapter alternativeAdapter = await getAlternativeCameraIfNeeded(cameraAdapter, channel);

            if (alternativeAdapter != null)
                CallHelper.AsyncMarshalToUiIfRequired(() => replaceDisconnectedCamera(channel, cameraAdapter, alternativeAdapter));
        }

        private void replaceDisconnectedCamera(VideoChannel.IVideoChannel channel, ICameraAdapter disconnectedCamera, ICameraAdapter alternativeCamera)
        {
            int cellIndex = View.GetChannelPosition(channel.ChannelId);

            // TryAdd keeps the first camera recorded for a cell. If an alternative fails and this
            // runs again for the same cell, the original camera stays the one to restore and is
            // not subscribed a second time.
            if (_disconnectedAdapters.TryAdd(cellIndex, disconnectedCamera))
                disconnectedCamera.IsConnectionBrokenChanged += disconnectedCameraAdapter_IsConnectionBrokenChanged;

            // The alternative is watched so that a change in its connection state can trigger
            // another replacement attempt.
            alternativeCamera.IsConnectionBrokenChanged += alternativeAdapter_IsConnectionBrokenChanged;

            assignCameraAdapterToPosition(alternativeCamera, channel);
        }

        private void alternativeAdapter_IsConnectionBrokenChanged(object sender, EventArgs e)
        {
            // The handler fires on any change of state, connected or broken. It unsubscribes at
            // once, so each subscription is handled at most once.
            var cameraAdapter = sender as ICameraAdapter;
            if (cameraAdapter == null) return;

            cameraAdapter.IsConnectionBrokenChanged -= alternativeAdapter_IsConnectionBrokenChanged;

            // The recorded original camera is found by matching this adapter's name against either
            // alternative name. When nothing matches, the default pair has a null Value, and the
            // method returns below.
            var entry = _disconnectedAdapters
                .FirstOrDefault(kvp => kvp.Value.AlternativeCameras != null &&
                                       (kvp.Value.AlternativeCameras.AlternativeCameraName == cameraAdapter.Name ||
                                        kvp.Value.AlternativeCameras.SecondAlternativeCameraName == cameraAdapter.Name));

            var disconnectedAdapter = entry.Value;

            if (disconnectedAdapter == null) return;

            var channel = View.GetChannelByCellIndex(entry.Key);

            // The task is not awaited. replaceCameraIfNeeded acts again only if the original is
            // still broken and the cell's channel is NotConnected.
            replaceCameraIfNeeded(disconnectedAdapter, channel);
        }

        private void disconnectedCameraAdapter_IsConnectionBrokenChanged(object sender, EventArgs e)
        {
            var cameraAdapter = sender as ICameraAdapter;
            // Only a reconnection of the original camera is handled; a change to broken is ignored
            // and the subscription stays.
            if (cameraAdapter == null || cameraAdapter.IsConnectionBroken) return;

            cameraAdapter.IsConnectionBrokenChanged -= disconnectedCameraAdapter_IsConnectionBrokenChanged;

            CallHelper.AsyncMarshalToUiIfRequired(() =>
            {
                // The lookup and removal run on the UI thread, the same thread that adds entries
                // in replaceDisconnectedCamera.
                var entry = _disconnectedAdapters
                    .FirstOrDefault(kvp => kvp.Value == cameraAdapter);

                int cellIndex = entry.Key;
                var disconnectedAdapter = entry.Value;

                // No entry was recorded for this adapter, so there is no cell to restore.
                if (disconnectedAdapter == null) return;

                // Removing the entry first lets a later disconnection of this camera be recorded
                // again by TryAdd.
                _disconnectedAdapters.TryRemove(cellIndex, out var _);

                var channel = View.GetChannelByCellIndex(cellIndex);

                assignCameraAdapterToPosition(disconnectedAdapter, channel);

                // The zone's status appearance is refreshed after the original camera returns to
                // its cell.
                AlertController.UpdateZoneStatusAppearance(disconnectedAdapter.Zone);
            });
        }

        protected override void ClearCellWithBoardByController(IBoardContainer boardContainer)
        {
            // The board's cell is emptied by applying a null video source at its index. Links that
            // now point to an invalid cell are then dropped.
            int cellIndex = View.ChannelContainer.GetIndex(boardContainer);

            applyVideoSourceToCellByPosition(cellIndex, null);

            removeInvalidLinksFor(cellIndex);
        }

        protected override void WebElementClicked(IBoardController controller, string data, bool isDouble)
        {
        }

        protected override void BoardAlarmSelected(IAlarmBoardController controller, IAlarmInfo alarm)
        {
            // Fire-and-forget: the selection handler does not wait for the review to finish.
            _ = onAlarmBoardSelectionAsync(controller, alarm.CameraAdapter, alarm.Alert);
        }

        public async Task ReviewAlertAsync(VideoChannel.IVideoChannel channel, ICameraAdapter alertCamera, Guid alertId)
        {
            if (channel == null || alertCamera?.Zone == null) return;

            var optionalAlert = alertCamera.Zone.Lookup(alertId);
            // Unknown alert ids and alerts that are no longer pending are ignored.
            if (!optionalAlert.HasValue || !optionalAlert.Value.Pending) return;

            await reviewAlertAsync(channel, alertCamera, optionalAlert.Value)
                .ConfigureAwait(true);
        }

        protected override async void BoardAlarmDoubleClicked(IAlarmBoardController controller, IAlarmInfo alarm)
        {
            // A double-click while the alarm review layout is already open does nothing more.
            if (CurrentLayout.LayoutGuid == StandardLayoutId.ALARM_REVIEW_GUID) return; // already in alarm review

            // The device name of the screen showing the board is passed along, so the alarm review
            // layout opens on that same monitor.
            string currentMonitorDeviceName = global::System.Windows.Forms.Screen.FromControl(controller.BoardContainer.As<IGraphicControl>().GetRootPane().PeerContainer).DeviceName;
            LayoutSwitcher.OpenAlarmReview(controller.BoardSettings, alarm.CameraAdapter, currentMonitorDeviceName);

            if (!alarm.Alert.Pending) return;

            // A user with confirm access starts a review with a fresh rollback token, which
            // cancels any review still running. Otherwise the first channel showing the alert's
            // camera is only selected.
            if (AlertController != null && SecurityPermissionChecker.CheckAlertAccess(Norvivio.Bl.Security.EAlertAccess.Confirm))
                await AlertController.BeginAlertReviewAsync(alarm.Alert.Id, createNewRollbackToken()).ConfigureAwait(false);
            else
            {
                VideoChannel.IVideoChannel videoChannel = View.ChannelCollection.GetVideoChannelsByCameraName(alarm.Alert.CameraName).FirstOrDefault();
                if (videoChannel != null)
                    View.ChannelContainer.SelectControl(videoChannel.View);
            }
        }

        private async Task onAlarmBoardSelectionAsync(IBoardController controller, ICameraAdapter alertCamera, IAlert alert)
        {
            // Only linked channels that have a camera are candidates. With none, or with a null
            // alert, nothing is reviewed.
            IEnumerable<VideoChannel.IVideoChannel> channels = linkedChannelsFor(controller.BoardContainer);
            if (!channels.Any() || alert == null)
                return;
            string cameraName = alert.CameraName;
            // The channel already showing the alert's camera is preferred; otherwise the first
            // linked channel is used and will be reattached.
            VideoChannel.IVideoChannel videoChannel = channels.FirstOrDefault((VideoChannel.IVideoChannel channel) => channel.Camera.Name == cameraName) ?? channels.FirstOrDefault();
            await reviewAlertAsync(videoChannel, alertCamera, alert)
                .ConfigureAwait(true);
        }

        public int ReassignCameraToChannel(VideoChannel.IVideoChannel channel, ICameraAdapter camera)
        {
            // A result of -1 means the channel has no viewport mapping, so there is no old source
            // data to clean up.
            int viewportId = GetInnerViewportId(channel.ChannelId);
            if (viewportId != -1)
            {
                cleanUpChannelData(channel.ChannelId, false, viewportId, false);
            }

            // Parameters are read before the new source is set, so they can be put back
            // afterwards.
            var parameters = channel.GetParameters();
            int newInnerViewportId = VideoModel.Model.RegisterSource(camera, channel.ViewportSize, out IVideoData videoData, true);
            AddOrUpdateViewportMapping(newInnerViewportId, channel.ChannelId);

            channel.SetCameraAdapter(camera, View.MonitoringMode);
            channel.VideoData = videoData;

            // Saved parameters are reapplied only when present and not empty. Their text source
            // flags are cleared first, and text event sources are then connected again for the new
            // camera.
            if (parameters?.IsEmpty == false)
            {
                parameters.ShowTextSourceFlags.Clear();
                channel.SetParameters(parameters);
                channel.ConnectTextEventSources();
            }

            return newInnerViewportId;
        }

        private async Task reviewAlertAsync(VideoChannel.IVideoChannel channel, ICameraAdapter alertCamera, IAlert alert)
        {
            if (channel == null) return;

            // Rollback stays suspended for the whole review. The outer finally resumes it and
            // refreshes the appearance on every exit path, including early returns.
            channel.SuspendRollback();
            try
            {
                stopCancelCurrentAlertProcessingTimer();

                // Creating a token cancels any review started earlier. The checks of
                // IsCancellationRequested after each await stop this review if a newer one has
                // begun in the meantime.
                var token = createNewRollbackToken();

                // Every camera on a non-empty channel that is not disconnected, plus the target channel's camera
                // and the alert camera, is asked to cancel its current alert review. Distinct
                // keeps one request per camera. If any of them refuses, the new review does not
                // start.
                if ((await Task.WhenAll(View.ChannelCollection.Channels
                    .Where(c =>
                    {
                        var ca = c.Camera;
                        // Channels with a null or empty camera, and channels that are
                        // Disconnected, are left out of the cancel requests.
                        return ca != null && !ca.IsEmpty && c.State != DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.VideoChannelStateType.Disconnected;
                    })
                    .Select(c => c.Camera)
                    .Concat(new[] { channel.Camera, alertCamera })
                    .Distinct()
                    .Select(camera => cancelAlertReviewAsync(camera, alert, token)))
                    .ConfigureAwait(true))
                    .Any(cancel => !cancel)
                )
                    return;

                if (token.IsCancellationRequested) return;

                // Channel changes are grouped between beginUpdate and endUpdate, and the channel's
                // state controller is suspended. Both are undone in the inner finally.
                beginUpdate();

                (channel.StateController as ISuspendStateSupport).Suspend();

                try
                {
                    // Reattach is needed when the chosen channel shows a different camera. For
                    // example, a channel showing camera A for an alert from camera B gets B's
                    // source registered and mapped in place of A.
                    var reattach = channel.Camera.Name != alertCamera.Name;
                    if (reattach)
                    {
                        removeCameraAdapterFromPosition(channel);

                        var newViewportId = VideoModel.Model.RegisterSource(alertCamera, channel.ViewportSize, out IVideoData videoData, true);
                        AddOrUpdateViewportMapping(newViewportId, channel.ChannelId);

                        View.UpdateChannel(channel.ChannelId, alertCamera, videoData);
                    }

                    if (token.IsCancellationRequested) return;

                    // Processing starts only for an alert not already on review and only with
                    // confirm access. ProceedToAlertProcessing runs only if processing started, no
                    // newer review cancelled this one, and rollback video was requested.
                    if (!alert.OnReview && SecurityPermissionChecker.CheckAlertAccess(Norvivio.Bl.Security.EAlertAccess.Confirm))
                    {
                        var processStart = await AlertController.ProcessAlertAsync(alert.Id, alertCamera.Zone, token).ConfigureAwait(true);
                        if (processStart && !token.IsCancellationRequested)
                        {
                            if (rollbackVideoRequested(channel.ChannelId, alertCamera, alert, reattach))
                            {
                                // start of processing
                                channel.ProceedToAlertProcessing();
                            }
                        }
                    }
                    else
                    {
                        // An alert already on review, or a user without confirm access, gets no
                        // processing. If the camera did not change, the alert is shown on the
                        // existing viewport; if it was reattached, the channel is only selected.
                        if (!reattach)
                        {
                            int viewportId = GetInnerViewportId(channel.ChannelId);
                            setAlertToChannel(channel, viewportId, alert);
                        }
                        else
                            View.ChannelContainer.SelectControl(channel.View);
                    }
                }
                finally
                {
                    (channel.StateController as ISuspendStateSupport).Resume();
                    endUpdate();
                }
            }
            finally
            {
                channel.ResumeRollback();
                channel.UpdateVideoChannelAppearance();
            }
        }

        private CancellationToken createNewRollbackToken()
        {
            // Cancelling the previous source signals every review still holding its token. The new
            // source then becomes the current one.
            _rollbackTokenSource?.Cancel();
            _rollbackTokenSource = new CancellationTokenSource();
            return _rollbackTokenSource.Token;
        }

        protected override void BoardEventSelected(IBoardController controller, DRAREREX.BusinessLayer.Contracts.SystemEvents.ISystemEvent selEvent)
        {
            // Only linked channels still in monitoring state are switched to the archive at the
            // event time; channels already in archive are left as they are.
            IEnumerable<VideoChannel.IVideoChannel> channels = getLinkedChannelsInNotArchiveStateFor(controller.BoardContainer);
            connectToArchiveForChannels(channels, selEvent.ArchiveTime);

            if (View.ChannelContainer.SelectedControl != controller.BoardContainer)
                View.ChannelContainer.SelectControl(controller.BoardContainer);
            
            // The archive position is moved to the event time once the board is selected.
            setArchivePosition(0, selEvent.ArchiveTime);
        }

        protected override void BoardEventDoubleClicked(IBoardController controller, DRAREREX.BusinessLayer.Contracts.SystemEvents.ISystemEvent selEvent)
        {
            if (View.MonitoringMode.IsLayoutEditing)
                return;

            // Only detector events go on. An event passes if it is a face appearance or if it
            // carries a detector rectangle.
            if (!(selEvent is DRAREREX.BusinessLayer.Model.SystemEvents.DetectorSystemEvent detectorEvent) ||
                (detectorEvent.DetectorEventType != "faceAppeared" && detectorEvent.DetectorRectangle == null))
                return;

            var cameraEventEnabledSelection = _layoutLinkedControls
                .GetLinkedControlsFor(controller.BoardContainer)
                .Where(o => o is Framework.UI.Contracts.GraphicControls.VideoChannel.IVideoChannelView);

            VideoChannel.IVideoChannel detectorChannel = View.ChannelCollection.GetChannelBy(detectorEvent.CameraId?.AccessPoint);
            // The event's camera must be shown in a channel linked to this board; otherwise the
            // click is ignored.
            if (detectorChannel == null || !cameraEventEnabledSelection.Contains(detectorChannel.View))
                return;

            View.ChannelContainer.SelectControl(detectorChannel.View);

            // Without an activated archive the channel is selected but no archive or search work
            // is done.
            if (detectorChannel.Camera?.HasActivatedArchive != true)
                return;

            // The other linked channels are set to NotConnected, so only the detector channel
            // plays the archive.
            cameraEventEnabledSelection
                .Where(o => o != detectorChannel.View)
                .ForEach(oo => View.ChannelCollection.GetChannelBy(oo as VideoChannel.IVideoChannelView).SetState(DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.VideoChannelStateType.NotConnected));

            if (detectorChannel.State == VideoChannel.VideoChannelStateType.NotConnected)
                connectChannelToArchive(detectorChannel);

            setArchivePosition(0, detectorEvent.ArchiveTime);

            ICriteriaBuilder criteriaBuilder = DependencyInjector.ServiceLocator.GetInstance<ICriteriaBuilder>();
            // The face criteria are built from the event time in UTC and the detector rectangle
            // written as text.
            Query searchQuery = new Query("!Auto", criteriaBuilder.BuildFace(detectorEvent.ArchiveTime.ToUniversalTime(), DetectorEventDetails.DetectorEventRectangle.ToString(detectorEvent.DetectorRectangle)));

            // The query is added, made the selected query, and then removed from the manager.
            // After that the search cameras are cleared, the channel enters search mode, and the
            // search is run when ready.
            detectorChannel.Camera.QueryManager.Add(searchQuery, true);
            detectorChannel.Camera.QueryManager.SelectQueryById(detectorChannel.Camera, searchQuery.Id);
            detectorChannel.Camera.QueryManager.Remove(detectorChannel.Camera, searchQuery, true);
            SearchFragmentsController.SelectedCameras.Clear();
            detectorChannel.SetSearchMode(true);
            SearchFragmentsController.PerformSearchWhenReady();
        }

        private IEnumerable<VideoChannel.IVideoChannel> linkedChannelsFor(ISelectableControl selControl)
        {
            // Only linked controls that are video channel views are kept, and only if they map to
            // a channel that has a camera.
            var channels = new List<VideoChannel.IVideoChannel>();
            _layoutLinkedControls.GetLinkedControlsFor(selControl)
                .ForEach(linkControl =>
                {
                    if (linkControl is VideoChannel.IVideoChannelView videoChannelView)
                    {
                        VideoChannel.IVideoChannel videoChannel = View.ChannelCollection.GetChannelBy(videoChannelView);
                        if (videoChannel?.Camera != null)
                            channels.Add(videoChannel);
                    }
                });

            return channels;
        }

        private IEnumerable<VideoChannel.IVideoChannel> getLinkedChannelsInNotArchiveStateFor(ISelectableControl selControl)
        {
            return linkedChannelsFor(selControl).Where(videoChannel => videoChannel.IsMonitoringState());
        }

        private void connectToArchiveForChannels(IEnumerable<VideoChannel.IVideoChannel> channels, DateTime position)
        {
            foreach (VideoChannel.IVideoChannel channel in channels)
            {
                connectChannelToArchive(channel, position);
            }
        }

        private void connectChannelToArchive(VideoChannel.IVideoChannel channel, DateTime? archivePosition = null)
        {
            // The flag is set only while the channel is selected and is cleared in finally, even
            // if the selection throws. The archive connection itself runs after the flag is reset.
            _suppressSelectedControlChangedEventWhileConnectingArchive = true;
            try
            {
                View.SelectVideoChannel(channel);
            }
            finally
            {
                _suppressSelectedControlChangedEventWhileConnectingArchive = false;
            }

            channel.ConnectToArchive(OpenGL.Archive.UncompletedCommand.TrackDataUpdater.TrackParams.TrackParamsCommonState(), archivePosition);
        }

        private void saveChannelsParametersTo(ILayout layout, bool copyVideoParams)
        {
            // Video parameters are copied only when asked, and null is passed otherwise. Board
            // parameters are always saved.
            var channelParameters = copyVideoParams ? getChannelsParametersOfCurrentLayout() : null;
            IDictionary<int, DRAREREX.BusinessLayer.Contracts.LogicalObjects.BoardParams.IFullBoardSettings> mapContainerParameters = getBoardParametersOfCurrentLayout();

            setChannelsParametersToLayout(layout, channelParameters, mapContainerParameters);
        }

        private void channelCollection_FavoriteButtonClicked(object sender, DataEventArgs<ICameraAdapter> e)
        {
            CallFavoriteButtonClicked(e.Data);
        }
    }
}
