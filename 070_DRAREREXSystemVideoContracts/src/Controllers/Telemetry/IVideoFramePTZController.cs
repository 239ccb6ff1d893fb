/*
 * Declares a disposable PTZ controller that is started on a camera, a video frame and a PTZ
 * position control. A toggle for controls visibility is optional. The controller can be stopped,
 * holds settable availability and enabled flags, and reports when a session is lost or restored.
 */
using System;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button.ToggleButton;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame.PTZ;

namespace DRAREREX.System.Video.Contracts.Controllers.Telemetry
{
    public interface IVideoFramePTZController : IDisposable
    {
        bool IsAvailable { get; set; }
        bool IsPTZEnabled { get; set; }

        event EventHandler SessionLost;

        event EventHandler SessionRestored;

        void Start(ICameraAdapter cameraAdapter, IVideoFrame videoFrame, IVideoFramePTZPosition ptzPositionControl, IToggleButton controlsVisibilitySwitcher = null);

        void Stop();
    }
}
