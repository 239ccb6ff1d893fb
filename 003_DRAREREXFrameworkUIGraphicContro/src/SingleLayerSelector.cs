/*
 * Treats only the layer given to the constructor as active, comparing by reference. With a null
 * layer, no non-null layer is active.
 */
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.GraphicControls;

namespace DRAREREX.Framework.UI.GraphicControls.OpenGL
{
    public class SingleLayerSelector : ILayerSelector
    {
        private readonly IGraphicControlLayer _activeLayer;

        public SingleLayerSelector(IGraphicControlLayer activeLayer)
        {
            _activeLayer = activeLayer;
        }

        public bool IsLayerActive(IGraphicControlLayer layer)
        {
            return _activeLayer == layer;
        }
    }
}
