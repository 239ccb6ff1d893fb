using DRAREREX.Framework.UI.Contracts.GraphicControls;

namespace DRAREREX.Framework.UI.GraphicControls.VideoChannel.Substrate.CustomSubstrate
{
    /// <summary>
    /// The bottom toolbar of the older substrates (AlertSubstrate), which make their own; the current
    /// ones take theirs through AddCustomContainers.
    /// </summary>
    public abstract partial class BaseSubstrateWithBottomToolbar
    {
        protected IGraphicControl BottomToolbar { get; set; }

        protected bool IsBottomToolbarVisible()
        {
            return BottomToolbar != null && BottomToolbar.IsVisible;
        }
    }
}
