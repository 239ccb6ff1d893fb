/*
 * Archive mode of a video channel. After the shared base setup, it starts the equipment monitor
 * with false, switches the view to the Archive appearance, refreshes detector parameters, and
 * turns metadata display back on. Its context menu is handled by an ArchiveStateMenuProcessor
 * built from the channel and its context menu. A missing menu processor is only logged, on both
 * activation and deactivation.
 */
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel;
using DRAREREX.Framework.UI.GraphicControls.VideoChannel.ContextMenuProcessor;

namespace DRAREREX.Framework.UI.GraphicControls.VideoChannel.State
{
    class ArchiveState : VideoChannelState<ArchiveStateMenuProcessor>
    {
        public ArchiveState(
            DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.VideoChannelState state, 
            IZoomController monitorVideoFrameController,
            DRAREREX.Framework.UI.Contracts.ITrackParams trackParams) 
            : base(state, monitorVideoFrameController, trackParams)
        {

        }

        #region VideoChannelState<> Implementation

        public override void Activate(VideoChannel channel)
        {
            base.Activate(channel);

            Channel.EquipmentMonitorController.Start(false);
            View.Elements.SetAppearanceForChannelState(VideoChannelStateType.Archive);
            if (MenuProcessor == null)
            {
                Log.Error("MenuProcessor should not be null.");
            }

            channel.VideoData?.UpdateDetectorParams();
            // Base Activate sets ShowVideoMetadata to false, so this line has to run after it to
            // leave metadata visible in archive.
            Channel.ShowVideoMetadata = true;
        }

        public override void Deactivate()
        {
            if (MenuProcessor == null)
            {
                Log.Error("MenuProcessor should not be null.");
            }

            // Base Deactivate disposes the menu processor and sets it to null, so the check has to
            // come first.
            base.Deactivate();
        }

        protected override ArchiveStateMenuProcessor CreateMenuProcessor()
        {
            // Called from base Activate after Channel and View are assigned, so both are set here.
            return new ArchiveStateMenuProcessor(Channel, View.ContextMenu);
        }

        #endregion
    }
}
