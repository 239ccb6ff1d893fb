using System;
using System.Collections.Generic;
using System.Linq;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.GraphicControls;

namespace DRAREREX.Framework.UI.Factories
{
    /// <summary>
    /// Фабрика предоставляющий слои, которые будут отображать графические примитивы
    /// </summary>
    public class GraphicControlLayerFactory : IGraphicControlLayerFactory
    {
        /// <summary>
        /// One layer per enum value, kept in the order Enum.GetValues returns, which is the order
        /// of the underlying values.
        /// </summary>
        private readonly GraphicControlLayer[] _layers;

        /// <summary>
        /// Конструктор
        /// </summary>
        public GraphicControlLayerFactory()
        {
            // Id is the position in that order, so the first value gets 0, the next 1, and so on.
            // The fixed indexes in the getters below depend on the enum keeping at least five
            // values in this order.
            _layers = Enum.GetValues(typeof(GraphicLayerType))
                .Cast<GraphicLayerType>()
                .Select((layer, index) => new GraphicControlLayer(layer) { Id = index })
                .ToArray();
        }        

        /// <summary>
        /// Все доступные слои
        /// </summary>
        public IEnumerable<IGraphicControlLayer> Layers => _layers;

        /// <summary>
        /// Получить самый нижний слой
        /// </summary>
        public IGraphicControlLayer GetBackgroundLayer()
        {
            // Index 0 is the first value of GraphicLayerType.
            return _layers[0];
        }

        /// <summary>
        /// Index 1 is assumed to be the video layer.
        /// </summary>
        public IGraphicControlLayer GetVideoLayer()
        {
            return _layers[1];
        }

        /// <summary>
        /// Index 2 is the layer for elements drawn over the video.
        /// </summary>
        public IGraphicControlLayer GetVideoElementsLayer()
        {
            return _layers[2];
        }

        /// <summary>
        /// Получить верхний слой
        /// </summary>
        public IGraphicControlLayer GetTopLayer()
        {
            // Index 3; an enum with fewer than four values throws here.
            return _layers[3];
        }

        /// <summary>
        /// Получить диалоговый слой
        /// </summary>
        public IGraphicControlLayer GetDialogLayer()
        {
            // Index 4; an enum with fewer than five values throws IndexOutOfRangeException here.
            return _layers[4];
        }
    }
}
