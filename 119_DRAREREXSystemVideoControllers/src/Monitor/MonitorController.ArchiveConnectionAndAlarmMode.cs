/*
 * Connects monitor channels to archive playback and drives "alarm mode" cell visibility.
 * reconnectToArchive detaches a channel from its archives, then calls connectArchiveVideo, which
 * raises ArchiveConnectRequested and ArchiveConnectFinished and may schedule a delayed cancel of
 * the current user's alert processing. That delayed cancel uses _cancelCurrentAlertProcessingTimer
 * and _cancelAlertProcessingCamera. Alarm mode keeps _alarmModeVisibleSince, keyed by camera name,
 * holding when each red-alert cell's visibility window started. updateAlarmModeVisibility and the
 * periodic tick both read and write it to show, hide, select and zoom cells.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.BusinessLayer.Contracts.DetectorEventDetails;
using DRAREREX.BusinessLayer.Contracts.Domain.Archive;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.Contracts.MediaSource;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.GraphicControls.SideToolbar;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel;
using DRAREREX.Framework.UI.Contracts.Zoom;
using DRAREREX.Framework.Utility;
using DRAREREX.System.Video.Contracts;
using DRAREREX.System.Video.Contracts.Controllers.Archive;
using DRAREREX.System.Video.Contracts.Controllers.Monitor;
using DRAREREX.System.Video.Contracts.Controls.Monitor;
using DRAREREX.System.Video.OpenGL.Archive.UncompletedCommand.TrackDataUpdater;

namespace DRAREREX.System.Video.Controllers.Monitor
{
    public partial class MonitorController : LayoutMonitorController, IMonitorController
    {
        /// <summary>
        /// Returns -1 outside layout editing or when the transformer reports a negative value;
        /// otherwise returns that value after reapplying the layout. Cell parameters are saved
        /// first so the transformer compares against the cells' current state.
        /// </summary>
        private int tryChangeLayoutIfSideCellChanged()
        {
            int monitorViewPorts = -1;

            if (View.MonitoringMode.IsLayoutEditing)
            {
                SaveCellParametersToCurrentLayout();

                monitorViewPorts = _layoutTransformer.GetLayoutIfChannelIndexChanged(CurrentLayout);

                if (monitorViewPorts >= 0)
                {
                    applyLayoutWithoutTransformation(CurrentLayout);
                }
            }

            return monitorViewPorts;
        }

        private void view_AfterChannelCameraAdapterChange(object sender, DataEventArgs<IVideoChannel> e)
        {
            // Only channels already in an archive state (MoiLastFrame or VideoLastFrame) are
            // reconnected. They reuse the controller's current archive position, skip auditing,
            // and then ask for the timeline settings to be restored.
            if (e.Data.State == VideoChannelStateType.MoiLastFrame || e.Data.State == VideoChannelStateType.VideoLastFrame)
            {
                reconnectToArchive(
                    e.Data.ChannelId,
                    e.Data.SelectedArchives,
                    TrackParams.TrackParamsCommonState(),
                    _archiveController.ArchiveModel.ArchivePosition,
                    true);

                CallHelper.Call(RestoreTimelineSettingsRequest, this);
            }
        }

        private void reconnectToArchive(
            int channelId,
            IEnumerable<IArchiveDataSource> archives,
            ITrackParams trackParams,
            DateTime? archivePosition = null,
            bool skipAudit = false)
        {
            // Computed before the disconnect, so toParentCamera records whether any archive was
            // open before this channel's own connection is removed.
            var currentCamera = _archiveController.ArchiveModel.GetArchives().SelectMany(o => o.Value);
            var toParentCamera = currentCamera.Any();

            disconnectChannelIdFromArchives(channelId);

            connectArchiveVideo(channelId, archives, trackParams, archivePosition, skipAudit);

            // do not set position for multiple archives
            if (!_isInProgressOfAllCamerasToArchive)
            {
                var positionRequested = archivePosition ?? _archiveController.ArchiveModel.ArchivePosition;

                // Example: no archives were open and _resetArchivePosition is set, so playback
                // jumps to DateTime.Now. Otherwise it uses the passed position, or the model's
                // current position when none is passed.
                var position = !toParentCamera && _resetArchivePosition
                    ? DateTime.Now
                    : positionRequested;

                _archiveController.ChangeArchivePosition(position);
            }
        }

        private void connectArchiveVideo(
            int channelId,
            IEnumerable<IArchiveDataSource> archives,
            ITrackParams trackParams,
            DateTime? archivePosition = null,
            bool skipAudit = false)
        {
            var videoChannel = View.ChannelCollection.GetVideoChannel(channelId);
            // && binds tighter than ||. So this returns for a missing channel, or for a hidden
            // channel when no search is active; hidden channels still connect while searching.
            if (videoChannel == null || !videoChannel.IsVisible && !isSearchingOn())
            {
                return;
            }

            // Cancels tag-and-track on every live (state None) channel that has a camera before
            // the archive connection starts.
            stopTagNTrack();

            var positionRequested = archivePosition;
            var viewportId = GetInnerViewportId(channelId);

            // When the viewport already plays a track, the last rendered frame time replaces the
            // requested position reported in ArchiveConnectFinished. The old track is removed
            // before the new connect request is raised.
            var archivePresentOnViewport = _archiveController.ContainsTrack(viewportId);
            if (archivePresentOnViewport)
            {
                positionRequested = VideoModel.Model.GetLastRenderedFrameTimeForViewport(viewportId);
                _archiveController.RemoveTrack(viewportId, videoChannel.DefaultPlaySpeed);
            }

            CallHelper.Call(ArchiveConnectRequested, this,
                new ArchiveConnectRequestedEventArg(
                    viewportId,
                    channelId,
                    archives,
                    trackParams,
                    videoChannel.DefaultPlaySpeed,
                    skipAudit
                )
            );

            startDetectorTracking(viewportId, channelId);

            var cameraAdapter = GetCameraAdapter(channelId);
            // Without a business layer provider, audio muting, alert cancellation, text event
            // sources and ArchiveConnectFinished are all skipped, although the connect request was
            // already raised.
            if (BusinessLayerProvider == null)
            {
                return;
            }

            if (_audioSwitcher.IsAudioPlaybackSwitchedOnFor(channelId))
            {
                setMuteStateToCurrentPlayback(videoChannel);
            }

            // Leaving a camera for its archive starts a delayed cancel of the operator's current
            // alert processing on it; as on a channel change, nothing is cancelled during updates
            // (an alert review connects its channel to the archive inside one).
            if (!isUpdating)
                stopCurrentAlertProcessing(cameraAdapter);

            updateTextEventSourcesConnection(videoChannel);

            // Listeners get the viewport, the position to resume from (possibly null) and the
            // channel's default play speed.
            CallHelper.Call(ArchiveConnectFinished, this,
                (viewportId, positionRequested, videoChannel.DefaultPlaySpeed)
            );
        }

        /// <summary>
        /// Search counts as on when either the search layout is active or the view itself reports
        /// searching.
        /// </summary>
        private bool isSearchingOn()
        {
            return
                _layoutManager.IsSearchLayoutActive ||
                _view.IsSearchingOn;
        }

        private void stopTagNTrack()
        {
            View.ChannelCollection.Channels
                .Where(channel => channel.Camera.Camera != null &&
                                  channel.State == VideoChannelStateType.None)
                .ForEach(channel => channel.CancelTagTrackObjectTracking());
        }

        /// <summary>
        /// Acts only when the camera's zone has an alert processed by the current user. Any pending
        /// cancel is stopped, which clears the stored camera and detaches the handler. Then this
        /// camera is stored, and one Tick subscription is attached with the start.
        /// </summary>
        private void stopCurrentAlertProcessing(ICameraAdapter cameraAdapter)
        {
            var zone = cameraAdapter?.Zone;

            if (zone?.ProcessedByCurrentUserAlert == null)
            {
                return;
            }

            stopCancelCurrentAlertProcessingTimer();

            _cancelAlertProcessingCamera = cameraAdapter;
            _cancelCurrentAlertProcessingTimer.Tick += cancelCurrentAlertProcessingTimer_Tick;
            _cancelCurrentAlertProcessingTimer.Start();
        }


        private void cancelCurrentAlertProcessingTimer_Tick(object sender, EventArgs e)
        {
            // The camera is read before stopCancelCurrentAlertProcessingTimer, because that method
            // sets the field to null.
            var cameraToCancel = _cancelAlertProcessingCamera;

            stopCancelCurrentAlertProcessingTimer();
            // The returned task is not awaited; the cancel runs on after the handler returns.
            cancelAlertReviewAsync(cameraToCancel);
        }

        private void stopCancelCurrentAlertProcessingTimer()
        {
            // The stored camera is cleared even when the timer is not running. The handler is
            // detached only while it runs, matching the single subscription added with each Start.
            _cancelAlertProcessingCamera = null;

            if (!_cancelCurrentAlertProcessingTimer.Enabled)
            {
                return;
            }

            _cancelCurrentAlertProcessingTimer.Tick -= cancelCurrentAlertProcessingTimer_Tick;
            _cancelCurrentAlertProcessingTimer.Stop();
        }


        private async Task<bool> cancelAlertReviewAsync(
            ICameraAdapter camera,
            IAlert activeAlert = null,
            CancellationToken token = default)
        {
            // false means the cancel was abandoned because of the token. true means nothing needed
            // cancelling: no camera, an empty camera, no alert processed by the current user, or
            // that alert is activeAlert, which is kept.
            if (token.IsCancellationRequested)
            {
                return false;
            }

            if (camera == null ||
                camera.IsEmpty ||
                camera.Zone?.ProcessedByCurrentUserAlert == null ||
                camera.Zone.ProcessedByCurrentUserAlert == activeAlert)
            {
                return true;
            }

            // Otherwise the outcome is whatever the zone reports from its own cancel attempt.
            return await camera.Zone.TryCancelCurrentAlertProcessingAsync(token);
        }

        #region Event Handlers

        private void channelCollection_ChannelSourceChanged(object sender, DataEventArgs<IVideoChannel> e)
        {
            var videoChannel = e.Data;

            if (videoChannel == null)
            {
                return;
            }

            // When the audio switcher finds another channel showing the same camera with the same
            // microphone, its volume is copied. A new source then plays at the volume already in
            // use.
            if (_audioSwitcher.GetAudioVolumeFromAnySameCamera(
                    videoChannel.ChannelId,
                    videoChannel.Camera,
                    videoChannel.SoundController.LastMicrophone,
                    out var archiveVolume)
            )
            {
                videoChannel.SoundController.AudioVolume = archiveVolume;
            }
        }

        private void view_VideoFrozenChanged(object sender, VideoFrozenChangedEventArgs e)
        {
            var viewportId = GetInnerViewportId(e.ChannelId);

            // Snapshot export availability is refreshed only for live viewports; archive viewports
            // are left unchanged when the frozen state flips.
            if (VideoModel.Model.IsLiveVideo(viewportId))
            {
                TryToSetSnapshotExportAvailabilityToChannel(viewportId, isExportToSnapshotAvailableFor(e.ChannelId));
            }
        }

        private void view_VmdaSourcesConnectRequested(object sender, KeyValueDataEventArgs<int, IEnumerable<IVmdaSource>> e)
        {
            var viewportId = GetInnerViewportId(e.Key);

            // VMDA tracking is rewired only when shouldUpdateVmdaTracking reports that the
            // requested sources differ from the viewport's current video data.
            if (shouldUpdateVmdaTracking(
                    VideoModel.Model.GetVideoData(viewportId), e.Value))
            {
                updateVmdaTrackingConnection(
                    viewportId,
                    e.Value);
            }
        }

        private void view_AutoTrackingEnableRequested(object sender, DataEventArgs<int> e)
        {
            // Outside layout or immersion editing, a selected cell that asks for auto-tracking
            // makes the monitor zoom out and drop its selection.
            if (View.ChannelCollection.GetVideoChannel(e.Data).View.IsSelected && !View.IsLayoutOrImmersionEditingMode)
            {
                View.MonitorZoomController.ZoomOutRequest();
                View.ChannelContainer.DeselectControl();
            }
        }

        private void view_ArchivePositionChangeRequested(object sender, KeyValueDataEventArgs<int, DateTime> e)
        {
            var channel = View.ChannelCollection.GetVideoChannel(e.Key);

            if (channel == null)
            {
                return;
            }

            // A live channel (None) is switched to the archive first and then positioned. A
            // channel already in an archive state is only positioned. Every other state ignores
            // the request.
            switch (channel.State)
            {
                case VideoChannelStateType.None:
                    channel.ConnectToArchive(TrackParams.TrackParamsCommonState());
                    setArchivePosition(GetInnerViewportId(e.Key), e.Value);
                    break;

                case VideoChannelStateType.VideoLastFrame:
                case VideoChannelStateType.MoiLastFrame:
                    setArchivePosition(GetInnerViewportId(e.Key), e.Value);
                    break;
            }
        }

        private void view_StopArchivePlaybackRequested(object sender, EventArgs e)
        {
            _archiveEventsPublisher.SetRequestForStopArchivePlayback();
        }

        #region ==================== Alarm mode ====================

        private void channelCollection_ZoneStatusAppearanceChanged(object sender, DataEventArgs<IVideoChannel> e)
        {
            updateAlarmModeVisibility(e.Data);
        }

        /// <summary>
        /// Does nothing unless the current layout is in alarm mode and no search is running. A
        /// red-alert cell keeps or starts its window and is shown unless expired; any other cell
        /// loses its entry and is hidden.
        /// </summary>
        private void updateAlarmModeVisibility(IVideoChannel channel)
        {
            var layout = CurrentLayout;

            if (layout == null || !layout.IsAlarmMode)
            {
                return;
            }

            if (View.MonitoringMode.IsSearching)
            {
                return;
            }

            var alertButtonAppearance = channel.ZoneStatusAppearance.AlertButtonAppearance;

            var showChannel = alertButtonAppearance == AlertButtonAppearance.RedAlert;

            var cameraName = channel.Camera?.Name;

            if (showChannel)
            {
                if (cameraName != null)
                {
                    // The first time is kept, not overwritten, so repeated appearance events for
                    // the same camera do not restart its window.
                    if (!_alarmModeVisibleSince.ContainsKey(cameraName))
                    {
                        _alarmModeVisibleSince[cameraName] = DateTime.Now;
                    }

                    prolongAlarmModeVisibilityIfNeeded(cameraName);
                }

                // Example: timeout 60 s, entry 10:00:00, now 10:01:30 and no newer pending alert
                // moved the entry, so the cell is expired and stays hidden.
                channel.View.IsVisible = !isAlarmModeChannelExpired(channel);
            }
            else
            {
                if (cameraName != null)
                {
                    _alarmModeVisibleSince.Remove(cameraName);
                }

                channel.View.IsVisible = false;
            }

            if (View.MonitoringMode.IsNormal)
            {
                View.ChannelCollection.Channels
                    .Where(o => o.ZoneStatusAppearance.AlertButtonAppearance != AlertButtonAppearance.RedAlert)
                    .ForEach(o => { o.View.IsVisible = false; });

                // The count uses isAlarmModeChannelVisible (red alert and not expired), not
                // View.IsVisible. A lone such cell is selected and zoomed from 100 to 400, while
                // two or more reset the zoom to 100.
                if (View.ChannelCollection.Channels.Count(o => isAlarmModeChannelVisible(o)) == 1)
                {
                    View.SelectVideoChannel(View.ChannelCollection.Channels.First(o => isAlarmModeChannelVisible(o)));

                    if (View.MonitorZoomController.Step == ZoomStep.Step100)
                    {
                        View.MonitorZoomController.ZoomRequest(ZoomStep.Step400);
                    }
                }
                else
                {
                    View.MonitorZoomController.ZoomRequest(ZoomStep.Step100);
                }
            }
            else
            {
                // Outside normal monitoring mode every cell is shown at zoom 100, whatever its
                // alert state.
                View.ChannelCollection.Channels
                    .ForEach(o => { o.View.IsVisible = true; });
                View.MonitorZoomController.ZoomRequest(ZoomStep.Step100);
            }
        }

        /// <summary>
        /// Periodically hides alarm mode cells whose visibility window has elapsed,
        /// re-shows those that received a newer pending alert and, if only one cell
        /// remains visible, selects it and zooms in.
        /// </summary>
        private void alarmModeExpirationTimer_Tick(object sender, EventArgs e)
        {
            try
            {
                var layout = CurrentLayout;
                // With no recorded cameras there is nothing to expire, so the scan is skipped.
                if ((layout == null) || (!layout.IsAlarmMode) ||
                    (!View.MonitoringMode.IsNormal) || (_alarmModeVisibleSince.Count == 0))
                {
                    return;
                }

                var maxIdleSeconds = AlarmModeMaxIdleTimeInSeconds;
                if (maxIdleSeconds <= 0)
                {
                    return;
                }

                // Entries older than this cutoff are expired. Example: timeout 60 s at 10:05:00
                // gives a cutoff of 10:04:00.
                var expirationLocal = DateTime.Now.AddSeconds(-maxIdleSeconds);
                bool anyChanged = false;

                // A snapshot is iterated because entries are overwritten inside the loop.
                foreach (var entry in _alarmModeVisibleSince.ToArray())
                {
                    if (entry.Value >= expirationLocal)
                    {
                        continue;
                    }

                    // Expired — determine if we should re-show this camera
                    var lostAlert = BusinessLayerProvider.AlertManager.Zones.Items
                        .Where(zone => zone.Name == entry.Key)
                        .SelectMany(x => x.ActiveAlerts.Items)
                        .Where(x => x.Pending && (x.RaisedAt > expirationLocal))
                        .OrderBy(z => z.RaisedAt)
                        .FirstOrDefault();

                    // The earliest pending alert raised after the cutoff becomes the new window
                    // start. Example: cutoff 10:04:00 with pending alerts at 10:03:50, 10:04:20
                    // and 10:04:40 picks 10:04:20, so the window runs until 10:04:20 plus the
                    // timeout.
                    if (lostAlert != null)
                    {
                        _alarmModeVisibleSince[entry.Key] = lostAlert.RaisedAt;
                        var reShowChannel = View.ChannelCollection.Channels
                            .FirstOrDefault(o => o.Camera?.Name == entry.Key);
                        if (reShowChannel != null && !reShowChannel.View.IsVisible)
                        {
                            reShowChannel.View.IsVisible = true;
                            anyChanged = true;
                        }
                    }
                    else
                    {
                        // An expired entry is hidden but not removed. Later ticks re-examine it,
                        // so a newer pending alert can still re-show the cell.
                        var hideChannel = View.ChannelCollection.Channels
                            .FirstOrDefault(o => o.Camera?.Name == entry.Key);
                        if (hideChannel != null && hideChannel.View.IsVisible)
                        {
                            hideChannel.View.IsVisible = false;
                            anyChanged = true;
                        }
                    }
                }

                // Selection and zoom change only when some cell's visibility flipped. Unlike
                // updateAlarmModeVisibility, the count here is by View.IsVisible.
                if (anyChanged)
                {
                    var visibleChannels = View.ChannelCollection.Channels
                        .Where(o => o.View.IsVisible)
                        .ToList();

                    if (visibleChannels.Count == 1)
                    {
                        View.SelectVideoChannel(visibleChannels.First());
                        if (View.MonitorZoomController.Step == ZoomStep.Step100)
                        {
                            View.MonitorZoomController.ZoomRequest(ZoomStep.Step400);
                        }
                    }
                    else
                    {
                        View.MonitorZoomController.ZoomRequest(ZoomStep.Step100);
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are logged so that an exception does not escape the Tick handler.
                Log.Error(ex, "Error while checking expired alarm mode channels");
            }
        }

        /// <summary>
        /// Falls back to 0 when any link in the chain is null; 0 or a negative value disables
        /// expiry everywhere in alarm mode.
        /// </summary>
        private int AlarmModeMaxIdleTimeInSeconds =>
            BusinessLayerProvider?.MainConfigurationManager?.AlertTimeoutSettings?.AlertProcessingMaxIdleTimeInSeconds ?? 0;

        private bool isAlarmModeChannelVisible(IVideoChannel channel)
        {
            return (channel.ZoneStatusAppearance.AlertButtonAppearance == AlertButtonAppearance.RedAlert)
                   && !isAlarmModeChannelExpired(channel);
        }

        /// <summary>
        /// A cell is never expired without a positive timeout, without a camera name, or without an
        /// entry. Otherwise it is expired when its start is strictly earlier than now minus the
        /// timeout.
        /// </summary>
        private bool isAlarmModeChannelExpired(IVideoChannel channel)
        {
            var maxIdleSeconds = AlarmModeMaxIdleTimeInSeconds;
            if (maxIdleSeconds <= 0)
            {
                return false;
            }

            var cameraName = channel.Camera?.Name;
            if (cameraName == null || !_alarmModeVisibleSince.TryGetValue(cameraName, out var visibleSinceLocal))
            {
                return false;
            }

            return visibleSinceLocal < DateTime.Now.AddSeconds(-maxIdleSeconds);
        }

        /// <summary>
        /// Greedy extension of the alarm-mode visibility window. If the camera has a
        /// session whose initial window (visibleSince + idleTimeout) has already
        /// elapsed, we look for a newer pending alert on the same camera whose raise
        /// time is still inside the window — and if found, reset visibleSince to that
        /// new alert's RaisedAt. This keeps the visibility window open as long as
        /// new alerts keep arriving.
        /// </summary>
        private void prolongAlarmModeVisibilityIfNeeded(string cameraName)
        {
            var maxIdleSeconds = AlarmModeMaxIdleTimeInSeconds;
            if (maxIdleSeconds <= 0) return;
            if (!_alarmModeVisibleSince.TryGetValue(cameraName, out var visibleSinceLocal)) return;

            var expiration = DateTime.Now.AddSeconds(-maxIdleSeconds);
            if (visibleSinceLocal >= expiration) return; // still in window; nothing to prolong

            // This uses the same query as the tick: the earliest pending alert on a zone whose
            // name equals the camera name, raised after the cutoff.
            var lostAlert = BusinessLayerProvider.AlertManager.Zones.Items
                .Where(zone => zone.Name == cameraName)
                .SelectMany(x => x.ActiveAlerts.Items)
                .Where(x => x.Pending && (x.RaisedAt > expiration))
                .OrderBy(z => z.RaisedAt)
                .FirstOrDefault();

            if (lostAlert != null)
            {
                _alarmModeVisibleSince[cameraName] = lostAlert.RaisedAt;
            }
        }

        #endregion

        private void channelCollection_SelectedChannelChanged(object sender, DataEventArgs<int> e)
        {
            var channel = GetChannelByChannelId(e.Data);

            // The archive panel is reopened when it was last visible, none of the three right
            // panels is showing, and the newly selected channel is in the MoiLastFrame state.
            if (_lastArchivePanelVisible
                && !View.MonitorZoomController.SideToolbarManager.IsRightPanelVisible(SidePanelsType.PresetAlarmsPanel)
                && !View.MonitorZoomController.SideToolbarManager.IsRightPanelVisible(SidePanelsType.ZoneDevelopmentPanel)
                && !View.MonitorZoomController.SideToolbarManager.IsRightPanelVisible(SidePanelsType.ArchivePanel)
                && channel != null && channel.State == VideoChannelStateType.MoiLastFrame)
            {
                View.MonitorZoomController.SideToolbarManager.Show(SidePanelsType.ArchivePanel);
            }

            onSelectedViewportChanged(GetInnerViewportId(e.Data));
        }

        private void channelCollection_SelectedChannelChanging(object sender, DataEventArgs<int> e)
        {
            // Nothing is cancelled while updating or in the alarm review layout.
            if (isUpdating ||
                CurrentLayout?.LayoutGuid == StandardLayoutId.ALARM_REVIEW_GUID)
            {
                return;
            }

            var channel = View.ChannelCollection.GetVideoChannel(e.Data);
            // Only a channel in the VideoLastFrame state schedules the delayed cancel of its
            // camera's current alert processing.
            if (channel?.State == VideoChannelStateType.VideoLastFrame)
            {
                var cameraAdapter = GetCameraAdapter(e.Data);
                stopCurrentAlertProcessing(cameraAdapter);
            }
        }

        #endregion Event Handlers
    }
}
