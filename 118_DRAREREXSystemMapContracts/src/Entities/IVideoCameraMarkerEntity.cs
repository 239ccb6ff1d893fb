/*
 * Contract for a video camera marker that exposes a camera sector and a camera video frame, each
 * with its own video data. State is read-only and changes through UpdateState, and the field of
 * view can be set here as well as on the sector. Warp support comes as GetWarpPerspective with an
 * IsWarpValid flag, and ProjectVideoPoint maps a point given in video coordinates.
 */
using System.Drawing;
using DRAREREX.System.Video.Contracts.Controllers.Monitor;
using Axiom.Core;

namespace DRAREREX.System.Map.Contracts.Entities
{
    public interface IVideoCameraMarkerEntity : IMarkerEntity
    {
        CameraState CameraStateOnFocusing { get; set; }

        Entity SectorEntity { get; }

        VideoCameraState State { get; }

        bool CanShowVideoFrame { get; set; }

        bool OnlyViewOnArm { get; }

        void UpdateState(VideoCameraState state);

        FieldOfView FieldOfView { get; set; }

        ICameraSector CameraSector { get; }

        ICameraVideoFrame CameraVideoFrame { get; }

        float CurrentBounceHeight { get; set; }

        DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame.IVideoData PanomorphVideoData { get; set; }

        DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame.IVideoData VideoFrameData { get; set; }

        Size DefaultVideoFrameSize { get; }

        void ShouldVideoFrameBeInclined(bool value);

        PointF[] GetWarpPerspective();
        bool IsWarpValid { get; }

        PointF ProjectVideoPoint(PointF videoPoint);

        bool IsVideoFrameInclined { get; }
    }
}
