/*
 * Live mode of a video channel. On top of the base subscriptions, it listens for arming changes so
 * the border is refreshed. Controls are enabled from the view's selection on activation and from
 * IsConnectionBroken whenever the connection flag changes. Its time box shows only the freeze icon
 * and never a play-direction icon. Like editing mode, it remembers the last frame on deactivation
 * when the connection is broken and content has been received, and tries to restore it on
 * activation when the connection is broken.
 */
using System;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel;
using DRAREREX.Framework.UI.GraphicControls.VideoChannel.ContextMenuProcessor;

namespace DRAREREX.Framework.UI.GraphicControls.VideoChannel.State
{
    class LiveState : VideoChannelState<LiveStateMenuProcessor>
    {
        public LiveState(
            DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.VideoChannelState state, 
            IZoomController monitorVideoFrameController)
            : base(state, monitorVideoFrameController)
        {
        }

        public override bool IsConnectionBrokenIconApplicable => true;

        public override void Activate(VideoChannel channel)
        {
            base.Activate(channel);

            Channel.EquipmentMonitorController.Start(false);
            // Base Activate calls this class's Deactivate for any previous channel, which removes
            // the old handler, so the handler is attached once per activation.
            Channel.ArmedChanged += channel_ArmedChanged;

            SetControlsEnabled(channel.View.IsSelected);
            View.Elements.SetAppearanceForChannelState(VideoChannelStateType.Live);

            if (Channel.IsConnectionBroken)
                Channel.TryToRestoreLastFrame();

            channel.VideoData?.UpdateDetectorParams();
        }

        public override void Deactivate()
        {
            // Channel is null if this state was never activated.
            if(Channel != null)
            {
                Channel.ArmedChanged -= channel_ArmedChanged;
            }

            var channel = Channel;
            if (channel != null && channel.IsConnectionBroken && channel.IsContentReceived)
            {
                Channel.RememberLastFrame();
            }

            // Unsubscribing and remembering the frame both read Channel, so they run before base
            // Deactivate clears it.
            base.Deactivate();
        }

        protected override LiveStateMenuProcessor CreateMenuProcessor()
        {
            return new LiveStateMenuProcessor(Channel, View.ContextMenu);
        }

        #region Overrides of VideoChannelState

        /// <summary>
        /// Replaces the base play-speed logic: when the video is frozen the freeze icon is set,
        /// otherwise a null icon with false is passed. Channel is checked because this is also
        /// reached from the marshalled connection-broken callback.
        /// </summary>
        protected override void UpdateTimeBoxIcon()
        {
            if (View.Style == null || Channel == null)
                return;

            View.Elements.SetTimeBoxIcon(
                Channel.IsVideoFrozen ? View.Style.VideoFreezeIcon : null,
                Channel.IsVideoFrozen);
        }

        protected override void OnConnectionBrokenChanged()
        {
            if (Channel != null)
            {
                // The enable flag is the broken state itself. For example, when the connection
                // breaks, true is passed; when it recovers, false is passed.
                SetControlsEnabled(Channel.IsConnectionBroken);
            }
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// Arming affects the Armed border, so the border status is recomputed.
        /// </summary>
        private void channel_ArmedChanged(object sender, EventArgs e)
        {
            UpdateBorderStatus();
        }

        #endregion
        
    }
}
