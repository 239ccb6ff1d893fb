/*
 * Contract for a channel's zoom controller, bound to a channel by Start and released by Stop. It
 * answers which zoom commands are available, reports the zoomed and required video sizes and the
 * current zoom value, and holds the default zoom, auto-fit and auto-tracking settings. The current
 * zoom can be saved and restored, reset or moved to a point, and ProcessViewSizeChange handles a
 * resize of the view.
 */
using System.Drawing;
using DRAREREX.Framework.UI.Contracts.GraphicControls.DigitalZoom;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Zoom;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel
{
    public interface IZoomController
    {
        IUniversalZoomStrategy ZoomStrategy { get; }
        UI.Utility.DigitalZoomParameters DefaultZoomParameters { get; }
        void SetLayoutEditingMode(bool isEditingMode);
        bool IsPointMoveCommandAvailable();
        bool IsAreaZoomCommandAvailable();
        bool IsTelemetryAreaZoomCommandAvailable();
        bool AutoFitEnabled { get; }
        bool AutoTrackingAvailable { get; set; }
        Size ZoomedVideoSize { get; }
        Size RequiredVideoSize { get; }
        float CurrentZoomValue { get; }

        void Start(IVideoChannel channel);
        void Stop();
        void UpdateChannelSelectingAndIdleState(bool isActive);
        void SaveCurrentZoomParameters();
        void RestoreCurrentZoomParameters();
        /// <summary>
        /// Takes the auto-fit flag together with the business layer's default digital zoom
        /// parameters.
        /// </summary>
        void SetDefaultZoom(bool autoFit, BusinessLayer.Contracts.LogicalObjects.DefaultDigitalZoomParameters defaultInfo);
        void SwitchAutoFit();
        void SetAutoTrackingEnabled(bool isEnabled, bool resetDefaultZoom);
        /// <summary>
        /// A call with no argument passes false for resetDefaultInfo.
        /// </summary>
        void ResetZoom(bool resetDefaultInfo = false);
        bool IsZoomed();
        bool IsDefaultZoom();
        bool IsDigitalZoomControlVisible { get; }
        void ExecuteMoveToPoint(PointF point);
        void ProcessViewSizeChange();

        // The older shared digital zoom control (133 DigitalZoom, which 119 DigitalZoomController hands to the
        // selected view) and its availability (133 VideoZoomController).
        IDigitalZoom DigitalZoomControl { get; set; }
        void SetZoomCommandsAvailability(bool isAvailable);
        void UpdateDigitalZoomAvailability();
    }
}
