/*
 * Rollback mode of a video channel. It raises the minimum frame size from the base 250×175 to
 * 415×220, refreshes detector parameters, applies the Rollback appearance, and switches the
 * channel to its rollback play speed. It has no Deactivate override, so the base teardown applies
 * unchanged.
 */
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel;
using DRAREREX.Framework.UI.GraphicControls.VideoChannel.ContextMenuProcessor;

namespace DRAREREX.Framework.UI.GraphicControls.VideoChannel.State
{
    class RollbackState : VideoChannelState<RollbackStateMenuProcessor>
    {

        #region Constants

        private const int MIN_POSSIBLE_VIDEO_FRAME_HEIGHT = 220;
        private const int MIN_POSSIBLE_VIDEO_FRAME_WIDTH = 415;

        #endregion

        
        public RollbackState(
            DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.VideoChannelState state, 
            IZoomController monitorVideoFrameController,
            DRAREREX.Framework.UI.Contracts.ITrackParams trackParams) 
            : base(state, monitorVideoFrameController, trackParams)
        {
        }

        #region Public Properties

        public override int MinPossibleVideoFrameHeight => MIN_POSSIBLE_VIDEO_FRAME_HEIGHT;
        public override int MinPossibleVideoFrameWidth => MIN_POSSIBLE_VIDEO_FRAME_WIDTH;

        #endregion

        #region VideoChannelState<> Implementation

        /// <summary>
        /// Unlike archive mode, this does not start the equipment monitor and leaves metadata
        /// display off, as base Activate set it.
        /// </summary>
        public override void Activate(VideoChannel channel)
        {
            base.Activate(channel);

            channel.VideoData?.UpdateDetectorParams();

            View.Elements.SetAppearanceForChannelState(VideoChannelStateType.Rollback);
            // Assigned after base Activate has subscribed to CurrentPlaySpeedChanged, so if this
            // assignment raises that event, the time box icon is updated for the new speed.
            Channel.CurrentPlaySpeed = Channel.PlaySpeedInRollback;
        }

        protected override RollbackStateMenuProcessor CreateMenuProcessor()
        {
            return new RollbackStateMenuProcessor(Channel, View.ContextMenu);
        }

        #endregion

    }
}
