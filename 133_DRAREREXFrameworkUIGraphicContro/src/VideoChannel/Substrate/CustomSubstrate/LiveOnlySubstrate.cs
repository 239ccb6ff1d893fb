/*
 * Offers a live-only substrate for a channel only in normal or immersion-normal view modes, when
 * the channel is active and has no archive data source. When a channel is set, it reserves
 * right-hand padding equal to the toolbar buttons' width.
 */
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Substrate;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using System.Windows.Forms;

namespace DRAREREX.Framework.UI.GraphicControls.VideoChannel.Substrate.CustomSubstrate
{
    /// <summary>
    /// Represents player substate that displaying live only and have toolbar with alert buttons
    /// </summary>
    public class LiveOnlySubstrate : BaseSubstrateWithBottomToolbar, ILiveOnlySubstrate
    {
        #region Constructor

        public LiveOnlySubstrate(string skinId, IGraphicControlRenderer renderer, IGraphicControlsFactory factory)
            : base(skinId, renderer, factory)
        {
        }

        #endregion

        #region ISubstrateBase members

        public override bool IsModeSupported(MonitorViewMode mode, IVideoChannel channel)
        {
            // A null channel fails the check before State is read, so no channel means the mode is
            // unsupported.
            return (mode.IsNormal || mode.IsImmersionNormal) && channel != null 
                && channel.State == VideoChannelStateType.ACTIVE && !channel.IsArchiveDataSourceAvailable;
        }

        public override Padding GetControlPadding()
        {
            // Without a channel no space is reserved; ToolbarButtonsWidth comes from the base
            // class.
            int widthOffset = Channel != null ? ToolbarButtonsWidth : 0;
            return new Padding(0, 0, widthOffset, 0);
        }

        #endregion
    }
}
