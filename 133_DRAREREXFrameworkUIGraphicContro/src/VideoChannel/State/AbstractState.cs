/*
 * Base for each video channel state. A concrete state supplies its menu processor and may override
 * the virtual hooks. Activate binds the state to a VideoChannel: it creates the menu processor,
 * clears freeze, metadata and comment data, refreshes the time-box icon and border, subscribes to
 * channel and view events and restores zoom. Deactivate reverses this by disposing the menu
 * processor, stopping the equipment monitor, saving zoom, unsubscribing and clearing Channel.
 * Between the two calls, the handlers keep the icon and border current, and the protected On
 * methods raise archive and fragment requests to listeners.
 */
namespace DRAREREX.Framework.UI.GraphicControls.VideoChannel.State
{
    #region Usings

    using global::System;

    using DRAREREX.Framework.BaseUtils;
    using DRAREREX.Framework.UI.Contracts;
    using DRAREREX.Framework.UI.Contracts.GraphicControls;
    using DRAREREX.Framework.UI.Contracts.GraphicControls.ContextMenu;
    using DRAREREX.Framework.UI.Contracts.GraphicControls.PlayControl;
    using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel;
    using DRAREREX.Framework.UI.GraphicControls.VideoChannel.ContextMenuProcessor;
    using DRAREREX.Framework.Utility;

    #endregion

    /// <summary>
    /// Базовый класс для всех состояний видеоканала.
    /// Создается методом Activate(...).
    /// Уничтожается методом Deactivate()
    /// </summary>
    internal abstract class AbstractState<T> : IChannelState
        where T : AbstractStateMenuProcessor
    {
        /// <summary>
        /// Defaults returned by the virtual MinPossibleVideoFrame properties. Subclasses change the
        /// limit by overriding those properties.
        /// </summary>
        private const int MIN_POSSIBLE_VIDEO_FRAME_HEIGHT = 175;
        private const int MIN_POSSIBLE_VIDEO_FRAME_WIDTH = 250;

        /// <summary>
        /// Set by Activate and cleared by Deactivate. A null value marks the state as inactive, and
        /// both methods test it.
        /// </summary>
        protected VideoChannel Channel;
        /// <summary>
        /// Replaced on each Activate through CreateMenuProcessor, then unsubscribed, disposed and
        /// nulled on Deactivate.
        /// </summary>
        protected T MenuProcessor;

        /// <summary>
        /// Called once per Activate. The result must not be null, because activateMenuProcessor
        /// subscribes to it at once.
        /// </summary>
        protected abstract T CreateMenuProcessor();

        protected IVideoChannelView View { get; private set; }

        /// <summary>
        /// PlaySpeed has a new PlaySpeed() default, so it is a value type whose default value is
        /// used when no speed is given. trackParams may stay null.
        /// </summary>
        public AbstractState(VideoChannelState state, IZoomController monitorVideoFrameController, ITrackParams trackParams = null, PlaySpeed playSpeed = new PlaySpeed())
        {
            State = Guard.ArgumentNotNull(state, "state");
            MonitorVideoFrameController = Guard.ArgumentNotNull(monitorVideoFrameController, "monitorVideoFrameController");
            TrackParams = trackParams;
            PlaySpeed = playSpeed;
        }

        #region IChannelState

        public virtual int MinPossibleVideoFrameHeight
        {
            get { return MIN_POSSIBLE_VIDEO_FRAME_HEIGHT; }
        }

        public virtual int MinPossibleVideoFrameWidth
        {
            get { return MIN_POSSIBLE_VIDEO_FRAME_WIDTH; }
        }

        public virtual void Activate(VideoChannel channel)
        {
            // Activating a state that is already active first tears down the old binding, so the
            // old menu processor is disposed and channel handlers are not attached twice.
            if (Channel != null)
                Deactivate();

            Channel = Guard.ArgumentNotNull(channel, "channel");

            View = Channel.View;

            activateMenuProcessor();

            // Freeze and record status are reset before the icon and border refresh, so both
            // choose their non-frozen variants.
            Channel.UpdateArchiveRecordStatus(false, false);

            Channel.IsVideoFrozen = false;

            UpdateTimeBoxIcon();

            UpdateBorderStatus();

            // When VideoData is null, the null-conditional skips the whole chain and no metadata
            // or comment data is cleared.
            Channel.VideoData?.Metadata.Clear();
            Channel.VideoData?.UserCommentData.Clear();
            Channel.ShowVideoMetadata = false;

            // Subscribes after the initial refresh. From here on, the handlers keep the icon and
            // border in step with the channel.
            subscribeToChannelEvents();

            // Paired with SaveCurrentZoomParameters in Deactivate, so zoom settings carry across a
            // switch of state.
            MonitorVideoFrameController.RestoreCurrentZoomParameters();
        }

        public virtual void Deactivate()
        {
            // The menu processor is torn down even when no channel is bound.
            deactivateMenuProcessor();

            if (Channel != null)
            {
                Channel.EquipmentMonitorController.Stop();
                MonitorVideoFrameController.SaveCurrentZoomParameters();
                unsubscribeFromChannelEvents();
                // Cleared last because unsubscribeFromChannelEvents reads Channel.
                Channel = null;
            }
        }

        public event EventHandler SetArchiveRangeBeginRequested;
        public event EventHandler SetArchiveRangeEndRequested;
        public event EventHandler DeselectArchiveRangeRequested;
        public event EventHandler NextFragmentRequested;
        public event EventHandler PreviousFragmentRequested;
        public event EventHandler ChangeDigitalZoomVisibilityRequested;
        public event DataEventHandler<DateTime> ArchivePositionChangeRequested;

        public IZoomController MonitorVideoFrameController { get; private set; }

        public ITrackParams TrackParams { get; private set; }

        public PlaySpeed PlaySpeed { get; }

        public VideoChannelState State { get; private set; }

        /// <summary>
        /// False by default. States that show a connection-broken icon override this.
        /// </summary>
        public virtual bool IsConnectionBrokenIconApplicable
        {
            get { return false; }
        }

        #endregion

        #region abstract and virtual methods

        /// <summary>
        /// No-op by default. It is called with the selection flag when selection changes and with
        /// true when the video source changes.
        /// </summary>
        public virtual void SetControlsEnabled(bool enable)
        { }

        #endregion

        #region methods

        public void DeactivateFilter()
        {
            if (MenuProcessor != null)
                MenuProcessor.DeactivateFilter();
        }

        public void ResetDigitalZoom(bool resetDefaultInfo = false)
        {
            Channel.DigitalZoomResetValue(resetDefaultInfo);
        }

        #endregion

        #region protected methods

        protected void onPreviousFragmentRequested()
        {
            CallHelper.Call(PreviousFragmentRequested, this);
        }

        protected void onNextFragmentRequested()
        {
            CallHelper.Call(NextFragmentRequested, this);
        }

        private void onChangeDigitalZoomVisibilityRequested()
        {
            CallHelper.Call(ChangeDigitalZoomVisibilityRequested, this);
        }

        protected void OnArchivePositionChangeRequested(DateTime position)
        {
            CallHelper.Call(ArchivePositionChangeRequested, this, position);
        }

        protected virtual void OnConnectionBrockenChanged()
        {
        }

        #endregion

        #region private and internal methods

        protected virtual void SetVisibilityOfMenuItem(IMenuItem menuItem, bool isVisible)
        {
            // Does nothing without a channel or context menu. The item is added only when asked to
            // be visible and the video source is linked; otherwise it is removed, so an unlinked
            // source always hides it.
            if (Channel != null && View.ContextMenu != null)
            {
                if (isVisible && Channel.IsVideoSourceLinked)
                    View.ContextMenu.Add(menuItem);
                else
                    View.ContextMenu.Remove(menuItem);
            }
        }

        protected virtual void UpdateTimeBoxIcon()
        {
            // Without a style there are no icon names, so the icon is left unchanged.
            if (View.Style == null)
                return;

            var iconUrl = (string) null;

            // Freeze wins over the play speed, then pause, forward and backward. A frozen, paused
            // channel shows the freeze icon. If nothing matches, null is passed to the view.
            if (Channel.IsVideoFrozen)
                iconUrl = View.Style.VideoFreezeIcon;
            else if (Channel.CurrentPlaySpeed.IsPause)
                iconUrl = View.Style.PauseArchivePlayIcon;
            else if (Channel.CurrentPlaySpeed.IsPositive)
                iconUrl = View.Style.ForwardArchivePlayIcon;
            else if (Channel.CurrentPlaySpeed.IsNegative)
                iconUrl = View.Style.BackwardArchivePlayIcon;

            View.Elements.SetTimeBoxIcon(iconUrl, Channel.IsVideoFrozen);
        }

        public void UpdateBorderStatus()
        {
            if (Channel == null)
                return;

            // An active zone alert beats freeze, freeze beats archive, and otherwise armed or none
            // is used. A frozen archive channel without an alert gets Freeze.
            if (Channel.Camera.Zone != null && Channel.Camera.Zone.HasActiveAlert)
                Channel.StatusBorder = StatusBorder.Alert;
            else if (Channel.IsVideoFrozen)
                Channel.StatusBorder = StatusBorder.Freeze;
            else if (Channel.State == VideoChannelStateType.Archive)
                Channel.StatusBorder = StatusBorder.Archive;
            else
                Channel.StatusBorder = Channel.IsArmed ? StatusBorder.Armed : StatusBorder.None;

            View.Elements.UpdateBorderStatus(Channel.StatusBorder);
        }

        protected virtual void ProcessCurrentPlaySpeedChanged()
        {
        }

        #endregion

        #region menu processor methods

        private void activateMenuProcessor()
        {
            MenuProcessor = CreateMenuProcessor();
            MenuProcessor.ChangeDigitalZoomVisibilityRequested += menuProcessor_ChangeDigitalZoomVisibilityRequested;
        }

        private void deactivateMenuProcessor()
        {
            if (MenuProcessor != null)
            {
                MenuProcessor.ChangeDigitalZoomVisibilityRequested -= menuProcessor_ChangeDigitalZoomVisibilityRequested;
                MenuProcessor.Dispose();
                MenuProcessor = null;
            }
        }

        private void menuProcessor_ChangeDigitalZoomVisibilityRequested(object sender, EventArgs e)
        {
            onChangeDigitalZoomVisibilityRequested();
        }

        #endregion

        #region event handling

        private void channel_SelectedChanged(object sender, EventArgs e)
        {
            // Events whose sender is not an IVideoChannel are ignored.
            var channel = sender as IVideoChannel;
            if (channel == null)
                return;
            SetControlsEnabled(channel.View.IsSelected);
            UpdateBorderStatus();
        }

        private void channel_VideoSourceChanged(object sender, EventArgs e)
        {
            // A new video source always re-enables the controls, whatever the selection.
            SetControlsEnabled(true);
            UpdateBorderStatus();
        }

        private void channel_CurrentPlaySpeedChanged(object sender, EventArgs e)
        {
            UpdateTimeBoxIcon();
            ProcessCurrentPlaySpeedChanged();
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
            // The update is marshalled to the UI thread when required. Channel is checked again
            // inside because Deactivate may have run before the delegate executes.
            CallHelper.AsyncMarshalToUiIfRequired(() =>
            {
                if (Channel == null)
                    return;
                UpdateTimeBoxIcon();
                OnConnectionBrockenChanged();
            });
        }

        /// <summary>
        /// Must remove exactly the handlers attached in subscribeToChannelEvents, one for one.
        /// </summary>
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

        #region protected methods
        /// <summary>
        /// Subclasses call these to forward archive range requests to the state's listeners with
        /// this state as sender.
        /// </summary>
        protected void OnDeselectArchiveRangeRequested()
        {
            CallHelper.Call(DeselectArchiveRangeRequested, this);
        }

        protected void OnSetArchiveRangeEndRequested()
        {
            CallHelper.Call(SetArchiveRangeEndRequested, this);
        }

        protected void OnSetArchiveRangeBeginRequested()
        {
            CallHelper.Call(SetArchiveRangeBeginRequested, this);
        }

      
        #endregion
    }
}
