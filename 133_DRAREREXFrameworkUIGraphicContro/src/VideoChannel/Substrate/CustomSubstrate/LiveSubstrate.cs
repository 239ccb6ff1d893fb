/*
 * A substrate for live video that accepts normal and immersion-normal monitor modes and chooses
 * control padding by the kind of the selected control.
 */
using System.Windows.Forms;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Substrate;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.System.Video.Contracts.Controls.Monitor.Board;

namespace DRAREREX.Framework.UI.GraphicControls.VideoChannel.Substrate.CustomSubstrate
{
    public class LiveSubstrate : BaseCustomSubstrate
    {
        public LiveSubstrate(string skinId, ICustomSubstrateRenderer renderer, IGraphicControlsFactory factory)
            : base(skinId, renderer, factory)
        {
            
        }

        public override bool IsModeSupported(MonitorViewMode mode, IVideoChannel channel)
        {
            // && binds tighter than ||, so a null channel passes, while a non-null one must be in
            // the Normal state.
            return (mode.IsNormal || mode.IsImmersionNormal) && (channel != null && channel.State == VideoChannelStateType.Normal || channel == null);
        }

        public override Padding GetControlPadding()
        {
            // Board containers get only a right inset, reduced by the shadow width, and skip
            // DefaultPadding.
            if (SelectedControl is IBoardContainer)
                return new Padding(0, 0, 24 - LEFT_BOTTOM_BOARD_SHADOW_WIDTH, 0);
            return DefaultPadding + new Padding(23, 0, 24, 0);
        }
    }
}
