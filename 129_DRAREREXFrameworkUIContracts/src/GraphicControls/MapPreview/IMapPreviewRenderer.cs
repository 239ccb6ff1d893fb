namespace DRAREREX.Framework.UI.Contracts.GraphicControls.MapPreview
{
    /// <summary>
    /// The renderer of a map preview (003 MapPreviewRenderer): it draws the map surface's layer as the preview's
    /// background; 133's MapPreview only invalidates its style.
    /// </summary>
    public interface IMapPreviewRenderer : IGraphicControlRenderer
    {
    }
}
