/*
 * Connects the video monitor view to the alert workflow processor. The constructor routes view
 * requests (arm change, alert raise, alert reaction, escalation) and processor notifications (zone
 * state, zone armed state) to handlers, and Dispose detaches the same six. View requests resolve a
 * channel to its camera adapter through the layout monitor controller and then call the processor;
 * if review or escalation fails, the current alert processing is cancelled and the zone is
 * redrawn. Zone updates reach the view by matching channels on camera name. Raising, processing or
 * starting review of an alert registers a processed-zone observer, which redraws the zone and may
 * move its channel into alert processing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using System.Threading;
using System.Threading.Tasks;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Domain.Component;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.Utility;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame;
using DRAREREX.Framework.Utility;
using DRAREREX.System.Video.Contracts.Controllers.Monitor;
using DRAREREX.System.Video.Contracts.Controls.Monitor;
using DRAREREX.System.Video.Contracts.Model;
using DRAREREX.System.Video.OpenGL.Archive;
using static Norvivio.Bl.Events.AlertState.Types;

namespace DRAREREX.System.Video.Controllers.Monitor
{
    public class AlertController : IAlertController
    {
        #region dependencies

        private readonly IVideoMonitorModelProxy _videoModel;
        private readonly ILayoutMonitorController _monitorController;
        private readonly IVideoMonitorView _view;
        private readonly IAlertWorkflowProcessor _alertWorkflowProcessor;

        #endregion

        /// <summary>
        /// Subscription returned by SetProcessedZoneActiveObserver. It is reassigned on every
        /// subscribeProcessedZoneChanged call, and Dispose releases whichever one it holds at that
        /// time.
        /// </summary>
        private IDisposable _processedZoneChanged;
        /// <summary>
        /// Created lazily once and then reused, so every registration with the processor passes
        /// this same observer instance.
        /// </summary>
        private AnonymousObserver<ISecuredZoneProxy> _processedZoneObserver;

        public AlertController(
            IVideoMonitorModelProxy model, 
            IVideoMonitorView view, 
            IAlertWorkflowProcessor alertWorkflowProcessor,
            ILayoutMonitorController monitorController)
        {
            _videoModel = Guard.ArgumentNotNull(model, "model");
            _view = Guard.ArgumentNotNull(view, "view");
            _monitorController = Guard.ArgumentNotNull(monitorController, "monitorController");
            _alertWorkflowProcessor = Guard.ArgumentNotNull(alertWorkflowProcessor, "alertWorkflowProcessor");

            // Each subscription here has a matching unsubscription in Dispose, so the two lists
            // must change together.
            _alertWorkflowProcessor.ZoneStateChanged += alertWorkflowProcessor_ZoneStateChanged;
            _alertWorkflowProcessor.ZoneArmedStateChanged += alertWorkflowProcessor_ZoneArmedStateChanged;
            _view.ChannelCollection.ArmedChangeRequested += view_ArmedChangeRequested;
            _view.ChannelCollection.AlertRaiseRequested += view_AlertRaiseRequested;
            _view.AlertReactionRequested += view_AlertReactionRequested;
            _view.AlertEscalated += view_AlertEscalated;
        }


        public void Dispose()
        {
            _processedZoneChanged?.Dispose();
            _processedZoneObserver?.Dispose();

            _alertWorkflowProcessor.ZoneStateChanged -= alertWorkflowProcessor_ZoneStateChanged;
            _alertWorkflowProcessor.ZoneArmedStateChanged -= alertWorkflowProcessor_ZoneArmedStateChanged;
            _view.ChannelCollection.ArmedChangeRequested -= view_ArmedChangeRequested;
            _view.ChannelCollection.AlertRaiseRequested -= view_AlertRaiseRequested;
            _view.AlertReactionRequested -= view_AlertReactionRequested;
            _view.AlertEscalated -= view_AlertEscalated;
        }
        public void FillVideoDataWithDetectorMetadataIfAvailable(int viewportId, ICameraAdapter camera)
        {
            // A viewport without video data is skipped silently, so there is no metadata to fill.
            IVideoData videoData = _videoModel.Model.GetVideoData(viewportId);
            if (videoData == null)
            {
                return;
            }

            DetectorMetadataBuilder.FillMetadataForEvents(videoData.Metadata, camera);
        }

        public void UpdateZoneStatusAppearance(ISecuredZoneProxy zone)
        {
            if (zone == null)
            {
                return;
            }

            // Channels are matched by camera name equal to zone name. Where is deferred, so the
            // query runs once at Any() and again inside the UI callback, where it sees the channel
            // collection as it is then.
            IEnumerable<IVideoChannel> channels = _view.ChannelCollection.Channels.Where(
                (ch) => ch.Camera.Name == zone.Name);

            // Selection is checked before marshalling, so the captured flag reflects the selected
            // channel at call time.
            bool isSelectedChannel = _view.ChannelCollection.SelectedChannel != null && _view.ChannelCollection.SelectedChannel.Camera.Name == zone.Name;
            // Nothing to redraw when the zone is neither selected nor shown in any channel.
            if (!isSelectedChannel && !channels.Any())
            {
                return;
            }

            // Because view changes go through CallHelper, callers such as the workflow
            // continuations below can invoke this method from any thread.
            CallHelper.AsyncMarshalToUiIfRequired(
                () =>
                {
                    if (isSelectedChannel)
                    {
                        _view.Substrate.ArchiveSubstrate.SetAlertTime(zone);
                    }

                    channels.ForEach(
                        channel =>
                        {
                            // With rollback state enabled, detector metadata for the channel's
                            // inner viewport is refreshed before the zone status is repainted.
                            if (zone.IsRollbackStateEnabled())
                            {
                                FillVideoDataWithDetectorMetadataIfAvailable(
                                    _monitorController.GetInnerViewportId(channel.ChannelId), channel.Camera);

                            }
                            _view.ChannelCollection.UpdateZoneStatusAppearanceFor(channel.ChannelId);
                        });
                });
        }


        public async Task AlertReactedRequestAsync(ESeverity severity, string comment)
        {
            // Acts on the currently selected channel, not on the sender. With no camera for it,
            // there is nothing to complete.
            ICameraAdapter cameraAdapter = getCamera(_view.ChannelCollection.SelectedChannelId);
            if (cameraAdapter == null)
            {
                return;
            }

            ISecuredZoneProxy zone = cameraAdapter.Zone;

            try
            {
                await _alertWorkflowProcessor.CompleteAlertReviewAsync(zone, severity, comment).ConfigureAwait(false);
            }
            catch (Exception)
            {
                // Any failure falls back to cancelling current processing and redrawing the zone.
                // The original exception is not logged here.
                await handleCompleteAlertReviewErrorAsync(zone).ConfigureAwait(false);
            }
        }

        private async Task alertEscalatedAsync(IAlertEscalate escalate)
        {
            ICameraAdapter cameraAdapter = getCamera(_view.ChannelCollection.SelectedChannelId);
            if (cameraAdapter == null)
            {
                return;
            }
            ISecuredZoneProxy zone = cameraAdapter.Zone;

            try
            {
                // The role is passed to the processor as its string form.
                await _alertWorkflowProcessor.EscalateAlertAsync(zone, escalate.Priority, escalate.Role.ToString()).ConfigureAwait(false);
            }
            catch (Exception)
            {
                // Escalation failures use the same recovery path as review failures.
                await handleCompleteAlertReviewErrorAsync(zone).ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Recovery: cancel the processor's current alert work, then redraw the zone. Errors during
        /// recovery are logged as warnings and swallowed, so this task never faults.
        /// </summary>
        private async Task handleCompleteAlertReviewErrorAsync(ISecuredZoneProxy zone)
        {
            try
            {
                await _alertWorkflowProcessor.CancelCurrentAlertProcessingAsync().ConfigureAwait(false);
                UpdateZoneStatusAppearance(zone);
            }
            catch (Exception exception)
            {
                Log.Warn(exception, "Complete alert review task failed.");
            }
        }

        public async Task RaiseAlertAsync(IVideoChannel videoChannel)
        {
            // Focus moves to the requesting channel first when it is not already selected.
            if (!ReferenceEquals(videoChannel, _view.ChannelCollection.SelectedChannel))
            {
                videoChannel.View.RequestFocus();
            }

            ICameraAdapter video = getCamera(videoChannel.ChannelId);
            ISecuredZoneProxy zone = video?.Zone;
            if (zone == null)
            {
                return;
            }

            // The observer is registered before the workflow call below, so a processed-zone
            // change caused by that call can reach processedZoneChanged.
            subscribeProcessedZoneChanged();

            // Three cases. No active alert: raise a new one. An active alert held by the current
            // user: go straight to alert processing on the channel, if rollback is enabled.
            // Otherwise: select the zone's alert for review.
            if (!zone.HasActiveAlert)
            {
                await _alertWorkflowProcessor.RaiseAlertAsync(zone).ConfigureAwait(false);
            }
            else if (zone.ProcessedByCurrentUserAlert != null)
            {
                proceedToAlertProcessingIfRollbackStateEnabled(zone);
            }
            else
            {
                await _alertWorkflowProcessor.SelectAlertForReviewAsync(zone).ConfigureAwait(false);
            }
        }

        public async Task<bool> ProcessAlertAsync(Guid alertId, ISecuredZoneProxy zone, CancellationToken token = default)
        {
            subscribeProcessedZoneChanged();
            // Unlike the other awaits in this class, this one has no ConfigureAwait(false), so the
            // continuation resumes on the captured context.
            return await zone.ProcessAlertAsync(alertId, token);
        }

        public Task<bool> BeginAlertReviewAsync(Guid alertId, CancellationToken token)
        {
            subscribeProcessedZoneChanged();
            return _alertWorkflowProcessor.BeginAlertReviewAsync(alertId, token);
        }

        /// <summary>
        /// Observer callback. A null zone is ignored; otherwise the zone is redrawn and may enter
        /// alert processing.
        /// </summary>
        private void processedZoneChanged(ISecuredZoneProxy zone)
        {
            if (zone == null)
            {
                return;
            }

            UpdateZoneStatusAppearance(zone);
            proceedToAlertProcessingIfRollbackStateEnabled(zone);
        }

        private void alertWorkflowProcessor_ZoneStateChanged(object sender, DataEventArgs<ISecuredZoneProxy> e)
        {
            UpdateZoneStatusAppearance(e.Data);
        }

        private void alertWorkflowProcessor_ZoneArmedStateChanged(object sender, DataEventArgs<ISecuredZoneProxy> e)
        {
            // Matches on the zone instance by reference, unlike the name matching elsewhere. Each
            // matching channel gets its camera's current IsArmed value.
            foreach (IVideoChannel videoChannel in _view.ChannelCollection.Channels)
            {
                if (ReferenceEquals(videoChannel.Camera.Zone, e.Data))
                {
                    _view.ChannelCollection.SetChannelArmedState(videoChannel.ChannelId, videoChannel.Camera.IsArmed);
                }
            }
        }

        private void proceedToAlertProcessingIfRollbackStateEnabled(ISecuredZoneProxy alertZone)
        {
            if (alertZone != null && alertZone.IsRollbackStateEnabled())
            {
                // Prefers the selected channel when its camera name matches the zone; otherwise
                // looks the channel up by zone name.
                var selectedVideoChannel = _view.ChannelCollection.SelectedChannel?.Camera.Name == alertZone.Name
                    ? _view.ChannelCollection.SelectedChannel
                    : _view.ChannelCollection.GetChannelBy(alertZone.Name);

                // Proceeds only if the channel has an inner viewport (-1 means none), its camera's
                // zone is this exact instance, and it is neither disconnected nor suspended. The
                // channel is then selected before it enters alert processing.
                if (selectedVideoChannel != null && _monitorController.GetInnerViewportId(selectedVideoChannel.ChannelId) != -1 
                    && selectedVideoChannel.Camera.Zone == alertZone
                    && selectedVideoChannel.State != VideoChannelStateType.Disconnected
                    && !selectedVideoChannel.StateController.IsSuspend)
                {
                    _view.SelectVideoChannel(selectedVideoChannel);
                    selectedVideoChannel.ProceedToAlertProcessing();
                }
            }
        }

        private ICameraAdapter getCamera(int channelId)
        {
            return _monitorController.GetCameraAdapter(channelId);
        }

        /// <summary>
        /// Async void event handler; AlertReactedRequestAsync catches workflow failures itself.
        /// </summary>
        private async void view_AlertReactionRequested(object sender, DataEventArgs<Pair<ESeverity, string>> e)
        {
            await AlertReactedRequestAsync(e.Data.First, e.Data.Second).ConfigureAwait(false);
        }

        private async void view_AlertEscalated(object sender, DataEventArgs<IAlertEscalate> e)
        {
            await alertEscalatedAsync(e.Data).ConfigureAwait(false);
        }

        private async void view_ArmedChangeRequested(object sender, DataEventArgs<ArmStateChangeRequest> e)
        {
            try
            {
                // Only requests sent by a video channel are handled; other senders are ignored.
                var channel = sender as IVideoChannel;
                if (channel == null)
                {
                    return;
                }

                // Exceptions are caught and logged so they do not escape this async void handler.
                await getCamera(channel.ChannelId).SetArmedStateAsync(e.Data.State, e.Data.TimeoutMinutes).ConfigureAwait(false);
            }
            catch (Exception exception)
            {
                Log.Error(exception, "Can`t change camera armed state");
            }
        }

        private async void view_AlertRaiseRequested(object sender, DataEventArgs<IVideoChannel> e)
        {
            try
            {
                // Failures from raising an alert are logged with an empty message and not
                // rethrown.
                await RaiseAlertAsync(e.Data).ConfigureAwait(false);
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        private void subscribeProcessedZoneChanged()
        {
            if (_processedZoneObserver == null)
            {
                _processedZoneObserver = new AnonymousObserver<ISecuredZoneProxy>(processedZoneChanged);
            }

            // Runs on every call, so the processor receives the observer again each time an alert
            // flow starts.
            _processedZoneChanged = _alertWorkflowProcessor.SetProcessedZoneActiveObserver(_processedZoneObserver);
        }

        private static readonly ILogger Log = Framework.BaseUtils.Logging.Log.WithContext<AlertController>();
    }
}
