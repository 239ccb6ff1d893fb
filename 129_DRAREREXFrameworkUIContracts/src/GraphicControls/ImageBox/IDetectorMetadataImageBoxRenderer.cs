/*
 * Renderer contract that adds draw parameters, a SetMetadata call taking the image box, a frame
 * drawing area and a bookmark, and a separate UpdateLocations call.
 */
using Norvivio.Bl.Bookmarks;
using DRAREREX.Framework.UI.Utility;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.ImageBox {
    public interface IDetectorMetadataImageBoxRenderer : IImageBoxRenderer {
        DetectorMetadataDrawParams DrawParams { get; set; }
        void SetMetadata(IDetectorMetadataImageBox imageBox, IVideoFrameDrawingArea drawingArea, Bookmark bookmark);
        void UpdateLocations();
    }
}
