/*
 * Editing mode of a video channel, built on a Disabled channel state with no track parameters. It
 * lowers both minimum frame sizes from the base 250×175 to 0, shows the connection-broken icon,
 * starts the equipment monitor with true, and uses the Disabled appearance. It carries the last
 * frame across a broken connection: Deactivate remembers the frame when the connection is broken
 * and content has been received, and Activate tries to restore it when the connection is broken.
 */
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel;
using DRAREREX.Framework.UI.GraphicControls.VideoChannel.ContextMenuProcessor;

namespace DRAREREX.Framework.UI.GraphicControls.VideoChannel.State
{
    class EditingState : VideoChannelState<EditingStateMenuProcessor>
    {
        #region Constants

        /// <summary>
        /// A minimum of 0 in both directions lets the frame shrink without limit while editing.
        /// </summary>
        private const int MIN_POSSIBLE_VIDEO_FRAME_HEIGHT = 0;
        private const int MIN_POSSIBLE_VIDEO_FRAME_WIDTH = 0;

        #endregion

        public EditingState(IZoomController monitorVideoFrameController)
            : base(new DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.VideoChannelState(VideoChannelStateType.Disabled), monitorVideoFrameController)
        {
        }

        public override int MinPossibleVideoFrameWidth => MIN_POSSIBLE_VIDEO_FRAME_WIDTH;
        public override int MinPossibleVideoFrameHeight => MIN_POSSIBLE_VIDEO_FRAME_HEIGHT;
        public override bool IsConnectionBrokenIconApplicable => true;

        #region VideoChannelState<> Implementation

        public override void Activate(VideoChannel channel)
        {
            base.Activate(channel);

            Channel.EquipmentMonitorController.Start(true);
            View.Elements.SetAppearanceForChannelState(VideoChannelStateType.Disabled);

            if (Channel.IsConnectionBroken)
                Channel.TryToRestoreLastFrame();
        }

        public override void Deactivate()
        {
            var channel = Channel;
            // Channel is null if this state was never activated or was already deactivated.
            if (channel != null && channel.IsConnectionBroken && channel.IsContentReceived)
            {
                Channel.RememberLastFrame();
            }

            // Base Deactivate sets Channel to null, so the frame must be remembered before this
            // call.
            base.Deactivate();
        }

        protected override EditingStateMenuProcessor CreateMenuProcessor()
        {
            return new EditingStateMenuProcessor(Channel, View.ContextMenu);
        }

        #endregion
    }
}
