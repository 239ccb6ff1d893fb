/*
 * Shared base for video channel modes, generic over the context menu processor each mode creates.
 * A state serves one channel at a time. Activate detaches any previous channel, binds the channel
 * and its view, creates the menu processor, resets archive status, freeze, metadata and bookmarks,
 * refreshes the time-box icon and border, subscribes to channel and view events, and restores
 * zoom. Deactivate reverses this by disposing the processor, stopping the equipment monitor,
 * saving zoom, unsubscribing and clearing Channel. The event handlers route to virtual hooks that
 * subclasses override, and the menu processor's zoom-visibility request is re-raised as this
 * state's own event.
 */
using System;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.BaseUtils.Extensions;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel;
using DRAREREX.Framework.UI.GraphicControls.VideoChannel.ContextMenuProcessor;
using DRAREREX.Framework.Utility;
using Norvivio.Bl.Security;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.Contracts.Security;
using DRAREREX.BusinessLayer.Utility;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.GraphicControls;

namespace DRAREREX.Framework.UI.GraphicControls.VideoChannel.State
{
    abstract class VideoChannelState<T> : IChannelState where T : AbstractStateMenuProcessor
    {
        #region Constants

        /// <summary>
        /// These defaults apply unless a subclass overrides them; EditingState uses 0×0 and
        /// RollbackState uses 415×220.
        /// </summary>
        private const int MIN_POSSIBLE_VIDEO_FRAME_HEIGHT = 175;
        private const int MIN_POSSIBLE_VIDEO_FRAME_WIDTH = 250;

        #endregion

        /// <summary>
        /// Channel is non-null only between Activate and Deactivate; most members below read it
        /// without a check.
        /// </summary>
        protected VideoChannel Channel;
        protected T MenuProcessor;

        /// <summary>
        /// A context-bound logger is built on every access.
        /// </summary>
        protected ILogger Log => DRAREREX.Framework.BaseUtils.Logging.Log.WithContext(this);
        protected abstract T CreateMenuProcessor();

        #region Public Properties

        protected IVideoChannelView View { get; private set; }

        public virtual int MinPossibleVideoFrameHeight => MIN_POSSIBLE_VIDEO_FRAME_HEIGHT;
        public virtual int MinPossibleVideoFrameWidth => MIN_POSSIBLE_VIDEO_FRAME_WIDTH;

        public IZoomController MonitorVideoFrameController { get; private set; }

        public ITrackParams TrackParams { get; }
        public DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.VideoChannelState State { get; private set; }
        #endregion

        /// <summary>
        /// The state and zoom controller are required by Guard; trackParams may be null, which is
        /// the case for EditingState.
        /// </summary>
        protected VideoChannelState(
            DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.VideoChannelState state,
            IZoomController monitorVideoFrameController,
            ITrackParams trackParams = null)
        {
            State = Guard.ArgumentNotNull(state, nameof(state));
            MonitorVideoFrameController = Guard.ArgumentNotNull(monitorVideoFrameController, nameof(monitorVideoFrameController));
            TrackParams = trackParams;
        }

        public virtual void Activate(VideoChannel channel)
        {
            // Deactivate is virtual, so a subclass's teardown for the previous channel runs before
            // the new one is bound.
            if (Channel != null)
            {
                Deactivate();
            }

            Channel = Guard.ArgumentNotNull(channel, nameof(channel));
            View = Channel.View;

            // The menu processor is created only after Channel and View are set, because the
            // subclasses' CreateMenuProcessor reads both.
            activateMenuProcessor();

            Channel.UpdateArchiveRecordStatus(false, false);
            // Freeze is cleared before the icon and border are refreshed, so both start from the
            // unfrozen case.
            Channel.IsVideoFrozen = false;

            UpdateTimeBoxIcon();
            UpdateBorderStatus();

            if (Channel.VideoData != null)
            {
                Channel.VideoData.Metadata.Clear();
                Channel.VideoData.BookmarkData.Clear();
            }
            Channel.ShowVideoMetadata = false;

            // Subscribed after the resets above; unsubscribeFromChannelEvents removes exactly this
            // set of handlers.
            subscribeToChannelEvents();
            MonitorVideoFrameController.RestoreCurrentZoomParameters();
        }

        public virtual void Deactivate()
        {
            deactivateMenuProcessor();
            // When no channel is bound, only the menu processor teardown runs, and that itself
            // does nothing when there is no processor.
            if (Channel != null)
            {
                Channel.EquipmentMonitorController.Stop();
                MonitorVideoFrameController.SaveCurrentZoomParameters();
                unsubscribeFromChannelEvents();
                // Cleared last, because the calls above still read Channel.
                Channel = null;
            }
        }

        public virtual bool IsConnectionBrokenIconApplicable => false;

        public virtual void SetControlsEnabled(bool enable)
        {
        }


        public event EventHandler ChangeDigitalZoomVisibilityRequested;

        public void DeactivateFilter()
        {
            // When the state is inactive, MenuProcessor is null and this does nothing.
            var stateMenu = MenuProcessor as AbstractStateMenuProcessor;
            stateMenu?.DeactivateFilter();
        }

        /// <summary>
        /// Reads Channel without a check, so it needs an active channel.
        /// </summary>
        public void ResetDigitalZoom(bool resetDefaultInfo = false)
        {
            Channel.DigitalZoomResetValue(resetDefaultInfo);
        }

        #region Event Handlers

        private void onChangeDigitalZoomVisibilityRequested()
        {
            CallHelper.Call(ChangeDigitalZoomVisibilityRequested, this);
        }

        protected virtual void OnConnectionBrokenChanged()
        {

        }

        /// <summary>
        /// Priority is frozen, then pause, then forward, then backward; with no match the icon
        /// stays null. For example, paused and frozen video shows the freeze icon. The freeze flag
        /// is passed along separately.
        /// </summary>
        protected virtual void UpdateTimeBoxIcon()
        {
            if (View.Style == null)
                return;

            string icon = null;

            if (Channel.IsVideoFrozen)
            {
                icon = View.Style.VideoFreezeIcon;
            }
            else if (Channel.CurrentPlaySpeed.IsPause)
            {
                icon = View.Style.PauseArchivePlayIcon;
            }
            else if (Channel.CurrentPlaySpeed.IsPositive)
            {
                icon = View.Style.ForwardArchivePlayIcon;
            }
            else if (Channel.CurrentPlaySpeed.IsNegative)
            {
                icon = View.Style.BackwardArchivePlayIcon;
            }

            View.Elements.SetTimeBoxIcon(icon, Channel.IsVideoFrozen);
        }

        #endregion

        #region Private/Protected Methods

        /// <summary>
        /// Priority is Alarm, then Connection for frozen video, then Rollback for the Archive
        /// state, then Armed, then Empty. For example, an armed channel with frozen video gets
        /// Connection, and an armed live channel gets Armed.
        /// </summary>
        public void UpdateBorderStatus()
        {
            if (Channel == null)
                return;

            var zone = Channel.Camera.Zone;

            // Alarm needs a non-null zone with an active alert and the user's accept/reject alert
            // permission; without that permission, the next cases are tried.
            if (zone is { HasActiveAlert: true } &&
                SecurityPermissionChecker.CheckAlertAccess(
                    EAlertAccess.Alert_AcceptReject))
                Channel.StatusBorder = StatusBorder.Alarm;
            else if (Channel.IsVideoFrozen)
                Channel.StatusBorder = StatusBorder.Connection;
            else if (Channel.State == VideoChannelStateType.Archive)
            {
                Channel.StatusBorder = StatusBorder.Rollback;
            }
            else if (Channel.IsArmed)
                Channel.StatusBorder = StatusBorder.Armed;
            else
                Channel.StatusBorder = StatusBorder.Empty;

            View.Elements.UpdateBorderStatus(Channel.StatusBorder);
        }

        private void activateMenuProcessor()
        {
            MenuProcessor = CreateMenuProcessor();
            MenuProcessor.ChangeDigitalZoomVisibilityRequested += menuProcessor_ChangeDigitalZoomVisibilityRequested;
        }

        private void deactivateMenuProcessor()
        {
            if (MenuProcessor == null)
                return;

            // The handler is detached before Dispose, so a disposed processor no longer reaches
            // this state.
            MenuProcessor.ChangeDigitalZoomVisibilityRequested -= menuProcessor_ChangeDigitalZoomVisibilityRequested;
            MenuProcessor.Dispose();
            MenuProcessor = null;
        }

        private void menuProcessor_ChangeDigitalZoomVisibilityRequested(object sender, EventArgs e)
        {
            onChangeDigitalZoomVisibilityRequested();
        }

        #endregion

        #region CHANNEL subscriptions

        private void channel_SelectedChanged(object sender, EventArgs e)
        {
            // Senders that are not an IVideoChannel are ignored.
            if (!(sender is IVideoChannel channel))
                return;
            SetControlsEnabled(channel.View.IsSelected);
            UpdateBorderStatus();
        }

        private void channel_VideoSourceChanged(object sender, EventArgs e)
        {
            // A video source change always enables controls, whatever the selection is.
            SetControlsEnabled(true);
            UpdateBorderStatus();
        }
    

        private void channel_CurrentPlaySpeedChanged(object sender, EventArgs e)
        {
            UpdateTimeBoxIcon();
        }

        private void channel_SkinApplied(object sender, EventArgs e)
        {
            UpdateTimeBoxIcon();
        }

        private void channel_StreamResolutionChanged(object sender, EventArgs e)
        {
            UpdateTimeBoxIcon();
        }

        private void channel_VideoFrozenChanged(object sender, EventArgs e)
        {
            UpdateTimeBoxIcon();
            UpdateBorderStatus();
        }

        private void channel_ConnectionBrokenChanged(object sender, EventArgs e)
        {
            // The update is queued to the UI thread when needed. Channel is checked again inside
            // because the state may be deactivated before the queued action runs.
            CallHelper.AsyncMarshalToUiIfRequired(() =>
            {
                if (Channel == null)
                    return;
                UpdateTimeBoxIcon();
                OnConnectionBrokenChanged();
            });
        }

        private void unsubscribeFromChannelEvents()
        {
            Channel.View.SkinApplied -= channel_SkinApplied;
            Channel.View.SelectedChanged -= channel_SelectedChanged;
            Channel.VideoSourceChanged -= channel_VideoSourceChanged;
            Channel.CurrentPlaySpeedChanged -= channel_CurrentPlaySpeedChanged;
            Channel.VideoFrozenChanged -= channel_VideoFrozenChanged;
            Channel.ConnectionBrokenChanged -= channel_ConnectionBrokenChanged;
            Channel.StreamResolutionChanged -= channel_StreamResolutionChanged;
        }

        private void subscribeToChannelEvents()
        {
            Channel.View.SkinApplied += channel_SkinApplied;
            Channel.View.SelectedChanged += channel_SelectedChanged;
            Channel.VideoSourceChanged += channel_VideoSourceChanged;
            Channel.CurrentPlaySpeedChanged += channel_CurrentPlaySpeedChanged;
            Channel.VideoFrozenChanged += channel_VideoFrozenChanged;
            Channel.ConnectionBrokenChanged += channel_ConnectionBrokenChanged;
            Channel.StreamResolutionChanged += channel_StreamResolutionChanged;
        }

        #endregion
    }
}
