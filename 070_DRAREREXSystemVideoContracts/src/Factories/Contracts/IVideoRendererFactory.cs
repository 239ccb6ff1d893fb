using DRAREREX.Framework.UI.Contracts.GraphicControls.Thumbnail;

namespace DRAREREX.System.Video.Factories.Contracts
{
    /// <summary>
    /// Creates renderers for the video controls (declared nowhere; written from 128's VideoRendererFactory and
    /// the alert selector that takes it).
    /// </summary>
    public interface IVideoRendererFactory
    {
        IThumbnailRenderer CreateCameraThumbnailRenderer();
    }
}
