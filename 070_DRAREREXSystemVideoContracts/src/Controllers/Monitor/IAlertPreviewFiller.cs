/*
 * Declares a disposable filler that supplies video data for a preview of a given size. An out flag
 * reports whether the alert is new. The camera and the viewport size can be changed after
 * attaching.
 */
using System;
using System.Drawing;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame;

namespace DRAREREX.System.Video.Contracts.Controllers.Monitor
{
    /// <summary>
    /// Preview filler for an alert.
    /// </summary>
    public interface IAlertPreviewFiller : IDisposable
    {
        int ViewportId { get; }
        DateTime AlertTime { get; }
        DateTime LastRendererFrameTime { get; }

        IVideoData AttachPreview(Size previewSize, out bool isNewAlert);
        void DetachPreview();
        void ReplaceCamera(ICameraAdapter cameraAdapter);
        void ChangeViewportSize(Size newSize);
    }
}
