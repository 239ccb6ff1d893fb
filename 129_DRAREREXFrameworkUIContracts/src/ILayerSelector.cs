/*
 * Answers whether a given graphic control layer is currently active.
 */
using DRAREREX.Framework.UI.Contracts.GraphicControls;

namespace DRAREREX.Framework.UI.Contracts
{
    public interface ILayerSelector
    {
        bool IsLayerActive(IGraphicControlLayer layer);
    }
}
