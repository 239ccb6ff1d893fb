/*
 * Draws a map preview's background by drawing each named layer texture found in TextureManager,
 * with an alpha taken from the preview's BackgroundAlpha. For a geo map the texture is fitted into
 * the preview's size through LayoutUtils using the preview's BackgroundImageLayout. For any other
 * map it is drawn at the surface's MapDisplayBounds.
 */
namespace DRAREREX.Framework.UI.GraphicControls.OpenGL.Renderers
{
    using DRAREREX.Framework.UI.Contracts.GraphicControls;
    using DRAREREX.Framework.UI.Contracts.GraphicControls.MapPreview;
    using DRAREREX.Framework.UI.Contracts.Map;
    using DRAREREX.Framework.UI.Layouts;

    using OpenTK.Graphics.OpenGL;
    using global::System.Drawing;

    /// <summary>Определяет класс, используемый для рисования превью картографического слоя.</summary>
    public class MapPreviewRenderer : GraphicControlRenderer, IMapPreviewRenderer
    {
        /// <summary>Модель картографического слоя.</summary>
        private readonly IMapSurface _mapSurface;

        /// <summary>
        /// Инициализирует новый экземпляр класса <see cref="MapPreviewRenderer"/>.
        /// </summary>
        /// <param name="mapSurface">Поверхность.</param>
        public MapPreviewRenderer(IMapSurface mapSurface)
        {
            // Stored as given and read on every layer draw, both for IsGeoMap and, on non-geo
            // maps, for MapDisplayBounds.
            _mapSurface = mapSurface;
        }

        /// <summary>
        /// Рисует фоновую часть графического элемента.
        /// </summary>
        /// <param name="control">Графический элемент.</param>
        /// <param name="graphics">Графический контекст.</param>
        public override void DrawBackground(IGraphicControl control, Contracts.IGraphics graphics)
        {
            // Nothing is drawn after disposal; the graphics argument is not used, and drawing goes
            // through OnDrawBackground.
            if (IsDisposed)
            {
                return;
            }

            OnDrawBackground(control);
        }

        /// <summary>
        /// Рисует фоновую часть графического элемента.
        /// </summary>
        /// <param name="control">Графический элемент.</param>
        protected override void OnDrawBackground(IGraphicControl control)
        {
            // Controls that are not an IMapPreview get no background.
            var mapPreview = control as IMapPreview;
            if (mapPreview == null)
            {
                return;
            }

            foreach (var mapLayer in mapPreview.MapLayers)
            {
                drawMapLayer(mapLayer, mapPreview);
            }
        }

        private void drawMapLayer(string mapLayer, IMapPreview mapPreview)
        {
            Contracts.ITexture layerImage;
            // Layer names with no registered texture are skipped without error.
            if (!TextureManager.TryGetTexture(mapLayer, out layerImage))
            {
                return;
            }

            // Sets the current color to white with alpha BackgroundAlpha/255, which maps 0–255 to
            // 0–1; for example, 128 gives about 0.502.
            GL.Color4(1f, 1f, 1f, mapPreview.BackgroundAlpha / 255f);
            var imageBounds = _mapSurface.IsGeoMap
                ? LayoutUtils.CalculateImageRectangle(
                    new Rectangle(new Point(0, 0), mapPreview.Size),
                    layerImage.OriginalImageSize,
                    mapPreview.BackgroundImageLayout,
                    true)
                : _mapSurface.MapDisplayBounds;

            layerImage.Draw(imageBounds);
        }
    }
}
