/*
 * Pairs an archive image request with what came back: a video texture, tracked objects and privacy
 * mask settings. These match the arguments that IAlarmView.SetContent takes besides time and
 * watermark.
 */
using System.Collections.Generic;
using DRAREREX.BusinessLayer.Contracts.Configuration.Camera;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame;

namespace DRAREREX.System.Video.Contracts.Model
{
    public interface IImageResult
    {
        IArchiveImageRequest Request { get; }
        IVideoTexture Texture { get; }
        IEnumerable<IDetectorTrackingObject> TrackingObjects { get; }
        IPrivacyMaskSettings PrivacyMaskSettings { get; }
    }
}
