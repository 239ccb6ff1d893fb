using Axiom.Core;
using DRAREREX.System.Map.Contracts;

namespace DRAREREX.System.Map.AxiomRenderFramework
{
    /// <summary>
    /// Описывает внешний вид линии (сегмента) на карте.
    /// </summary>
    internal class LineStyle : ILineStyle
    {
        /// <summary>
        /// Width and color of one line state; both are fixed at construction.
        /// </summary>
        public float Width { get; private set; }
        public ColorEx Color { get; private set; }


        internal LineStyle(float width, ColorEx color)
        {
            Width = width;
            Color = color;
        }
    }
}
