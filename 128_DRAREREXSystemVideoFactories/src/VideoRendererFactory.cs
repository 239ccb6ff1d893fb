/*
 * Gives out camera thumbnail renderers through the IVideoRendererFactory contract, building a new
 * ThumbnailRenderer for each request.
 */
using DRAREREX.Framework.UI.Contracts.GraphicControls.Thumbnail;
using DRAREREX.Framework.UI.GraphicControls.OpenGL.Renderers;
using DRAREREX.System.Video.Factories.Contracts;

namespace DRAREREX.System.Video.Factories
{
    public class VideoRendererFactory:IVideoRendererFactory
    {

        public IThumbnailRenderer CreateCameraThumbnailRenderer()
        {
            // Nothing is cached, so each call returns a separate instance.
            return  new ThumbnailRenderer();
        }
    }
}
