/*
 * Renderer contract: Draw paints one image box. InvalidateImageCache takes no argument, while
 * RemoveImageCache targets a single box. The remaining properties hold the texture and overlay
 * inputs.
 */
using System.Collections.Generic;
using DRAREREX.BusinessLayer.Contracts.Configuration.Camera;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.ImageBox {
    public interface IImageBoxRenderer : IGraphicControlRenderer {
        void Draw(IImageBox imageControl);
        void InvalidateImageCache();
        void RemoveImageCache(IImageBox imageBox);
        ITexture Texture { get; set; }
        IEnumerable<IDetectorTrackingObject> TrackingObjects { get; set; }
        IPrivacyMaskSettings PrivacyMaskSettings { get; set; }

        string Watermark { get; set; }
    }

}
