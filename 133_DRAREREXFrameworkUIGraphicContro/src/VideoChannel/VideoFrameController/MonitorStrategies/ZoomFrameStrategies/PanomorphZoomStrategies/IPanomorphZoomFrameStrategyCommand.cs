using System.Collections.Generic;
using System.Drawing;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Zoom;

namespace DRAREREX.Framework.UI.GraphicControls.VideoChannel.VideoFrameController.MonitorStrategies.ZoomFrameStrategies.PanomorphZoomStrategies
{
    /// <summary>
    /// The zoom and move commands PanomorphZoomStrategy hands to its current command strategy over
    /// the dewarp controller (PanomorphPTZZoomStrategy).
    /// </summary>
    public interface IPanomorphZoomFrameStrategyCommand : IZoomFrameStrategyCommands
    {
        Size ZoomedVideoSize { get; }
        Size RequiredVideoSize { get; }
        DigitalZoomParameters CurrentZoomParameters { get; }
        void ExecuteZoomParameters(DigitalZoomParameters zoomParameters, bool instant);
        void ExecuteZoom(float zoomValue, PointF? zoomPoint = null);
        void ExecuteDrag(Point newLocation, Point oldLocation);
        bool ExecuteMoveToPoint(Point location, bool resetZoom = false);
        bool ExecuteMoveToPoint(PointF location);
        void ExecuteAreaZoom(RectangleF areaBounds, bool instant);
        void ExecuteAreaZoomByInputVideo(RectangleF areaBounds, bool instant);
        float GetEquilibratedZoomValue();
        void Start();
        void Stop();
        IEnumerable<float> GetZoomSteps();
    }
}
