/*
 * Contract for a video camera marker on the map. Beyond the shared marker members it exposes the
 * sector entity and sector, a video frame with its default size, and the field of view, bounce
 * height and panomorph video data. Sensors and relays can be tested for pinning against a
 * rectangle and then pinned or unpinned. Field-of-view and frame-arrangement changes are raised as
 * data events. It also exposes the warp perspective points and a projection of video points for
 * the frame.
 */
using System;
using System.Drawing;
using Axiom.Core;
using DRAREREX.System.Map.Contracts.Entities;
using DRAREREX.BusinessLayer.Contracts.Map;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame;
using DRAREREX.Framework.Utility;

namespace DRAREREX.System.Map.Contracts.Entities
{
    public interface IVideoCamera : IMarkerEntity<IVideoCameraMarker>
    {
        Entity SectorEntity { get; }

        VideoCameraState State { get; set; }

        IVideoCameraStyle Style { get; set; }

        FieldOfView FieldOfView { get; set; }

        ICameraSector CameraSector { get; }

        ICameraVideoFrame CameraVideoFrame { get; }

        Single CurrentBounceHeight { get; set; }

        IVideoData PanomorphVideoData { get; set; }

        event DataEventHandler<VideoCameraFieldOfView> FieldOfViewChanged;

        event DataEventHandler<CameraVideoFrameArrangement> VideoFrameArrangementChanged;

        Boolean IsVideoFrameInclined { get; }

        IVideoData VideoFrameData { get; set; }
        
        Size DefaultVideoFrameSize { get; }

        void PinSensor(ISensor sensor);

        void UnpinSensor(ISensor sensor);

        void PinRelay(IRelay relay);

        void UnpinRelay(IRelay relay);

        /// <summary>
        /// Returns a PinnedState for the given entity rectangle; sensors and relays are checked by
        /// separate methods.
        /// </summary>
        PinnedState CanBeSensorPinned(RectangleF entityRect);

        PinnedState CanBeRelayPinned(RectangleF entityRect);

        void ShouldVideoFrameBeInclined(Boolean value);

        /// <summary>
        /// The start parameter defaults to false, so a call with no argument passes false.
        /// </summary>
        void ToggleBouncing(Boolean start = false);

        void ToggleBouncingStop(Boolean stop);

        PointF[] GetWarpPerspective();

        Boolean IsWarpValid { get; }

        PointF ProjectVideoPoint(PointF videoPoint);
    }
}
