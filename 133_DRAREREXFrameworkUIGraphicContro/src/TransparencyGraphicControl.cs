/*
 * A graphic control whose possible layers are limited to the video-elements layer and the top
 * layer. Both layers are taken from the injected layer factory when the control is constructed.
 */
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using System.Collections.Generic;

namespace DRAREREX.Framework.UI.GraphicControls
{
    public class TransparencyGraphicControl : GraphicControl
    {
        public TransparencyGraphicControl(string skinId,IGraphicControlRenderer renderer, IGraphicControlLayerFactory layerFactory)
            : base(skinId, renderer,layerFactory)
        {
            PossibleLayers = new List<IGraphicControlLayer>()
                             {
                                 LayerFactory.GetVideoElementsLayer(),
                                 LayerFactory.GetTopLayer()
                             };
        }
    }
}
