/*
 * Image box that overlays detector metadata. UpdateMetadata takes the metadata together with a
 * bookmark, and DetectorMetadata exposes metadata read-only. Further settable inputs cover line
 * color, width and dash mask, primitive style, texture, tracking objects, privacy mask settings
 * and a watermark.
 */
using System.Collections.Generic;
using System.Drawing;
using Norvivio.Bl.Bookmarks;
using DRAREREX.BusinessLayer.Contracts.Configuration.Camera;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Bookmark.Primitive;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.ImageBox {
    public interface IDetectorMetadataImageBox : IImageBox {
        Color MaskColor { get; set; }
        int LineWidth { get; set; }
        ushort LineDashMask { get; set; }
        IVideoDataMetadata DetectorMetadata { get; }

        void UpdateMetadata(IVideoDataMetadata metadata, Bookmark bookmark);

        IPrimitiveStyle Style { get; set; }

        void SetTexture(ITexture texture);

        IEnumerable<IDetectorTrackingObject> TrackingObjects { get; set; }

        IPrivacyMaskSettings PrivacyMaskSettings { get; set; }

        string Watermark { get; set; }
    }
}
