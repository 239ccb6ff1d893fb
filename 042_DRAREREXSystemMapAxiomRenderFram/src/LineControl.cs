using System.Drawing;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.GraphicControls;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.System.Video.OpenGL.Renderers;

namespace DRAREREX.System.Map.AxiomRenderFramework
{
    /// <summary>
    /// Элемент линии связи
    /// </summary>
    public class LineControl : GraphicControl
    {
        /// <summary>
        /// The dash bitmap is passed in from outside and is not disposed here.
        /// </summary>
        private readonly Bitmap _dashImage;
        private PointF _start, _end;
        private IGraphicControlsFactory _controlsFactory;

        private readonly LinkLineRenderer _renderer = new LinkLineRenderer();

        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="renderer">рендерер</param>
        /// <param name="layerFactory">фабрика слоев</param>
        /// <param name="start">начало линии</param>
        /// <param name="end">конец линии</param>
        /// <param name="controlsFactory">фабрика элементов UI</param>
        /// <param name="dashImage">Изображение штриха линии</param>
        public LineControl(IGraphicControlRenderer renderer, IGraphicControlLayerFactory layerFactory, PointF start, PointF end, IGraphicControlsFactory controlsFactory, Bitmap dashImage)
            : base(renderer, layerFactory)
        {
            _dashImage = dashImage; 
            _start = start;
            _end = end;
            _controlsFactory = controlsFactory;
        }

        /// <summary>
        /// Нарисовать объект
        /// </summary>
        /// <param name="graphics">графический контекст</param>
        /// <param name="selector">селектор слоев</param>
        public override void Draw(IGraphics graphics, ILayerSelector selector)
        {
            // The line is drawn through the OpenGL renderer before base.Draw, so the base drawing
            // goes on top of it. The endpoints are converted from PointF by ToPoint, which works
            // in whole pixels.
            _renderer.Draw(new[] { _start.ToPoint(), _end.ToPoint() }, _dashImage);
            base.Draw(graphics, selector);
        }
    }
}
