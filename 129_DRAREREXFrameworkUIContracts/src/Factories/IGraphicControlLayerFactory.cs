/*
 * Exposes graphic control layers in two ways: as an enumerable set, and through five getters for
 * the background, video, video elements, top and dialog layers.
 */
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using System.Collections.Generic;

namespace DRAREREX.Framework.UI.Contracts.Factories
{
    public interface IGraphicControlLayerFactory
    {
        IEnumerable<IGraphicControlLayer> Layers { get; }
        IGraphicControlLayer GetBackgroundLayer();
        IGraphicControlLayer GetVideoLayer();
        IGraphicControlLayer GetVideoElementsLayer();
        IGraphicControlLayer GetTopLayer();
        IGraphicControlLayer GetDialogLayer();
    }
}
