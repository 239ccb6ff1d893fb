/*
 * Map preview style contract exposing a single digital zoom left indent.
 */
namespace DRAREREX.Framework.UI.Contracts.GraphicControls.MapPreview
{
    public interface IMapPreviewStyle
    {
        int DigitalZoomLeftIndent { get; set; }
    }
}
