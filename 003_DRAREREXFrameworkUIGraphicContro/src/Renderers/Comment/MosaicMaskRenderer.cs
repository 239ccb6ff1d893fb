using System;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Bookmark.Primitive.Renderer;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Comment.Primitive.Renderer;

namespace DRAREREX.Framework.UI.GraphicControls.OpenGL.Renderers.Comment
{
    /// <summary>
    /// Lets the mask renderers, which draw through a privacy mask renderer, draw through the
    /// comment generation's mosaic renderer instead; the mosaic renderer stays its owner's.
    /// </summary>
    internal class MosaicMaskRenderer : IPrivacyMaskRenderer
    {
        private readonly IMosaicRenderer _mosaicRenderer;

        public MosaicMaskRenderer(IMosaicRenderer mosaicRenderer)
        {
            _mosaicRenderer = mosaicRenderer;
        }

        public void Draw(Action<ITexture> drawFigure, IVideoFrameDrawingArea drawingArea, ITexture freezeTexture = null)
        {
            _mosaicRenderer.Draw(drawFigure, drawingArea, freezeTexture);
        }

        public void Dispose()
        {
        }
    }
}
