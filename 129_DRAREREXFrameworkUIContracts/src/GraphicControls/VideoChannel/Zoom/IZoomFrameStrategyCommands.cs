/*
 * Declares the zoom commands a video frame strategy offers. It reads the zoom steps, the current
 * parameters, and the zoomed and required video sizes. It runs zooms by value, by parameter set or
 * by area, plus drags and moves to a point. Area and parameter zooms take an instant flag that
 * chooses between an immediate and a gradual change.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using DRAREREX.Framework.UI.Utility;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Zoom
{
    public interface IZoomFrameStrategyCommands : IVideoFrameStrategy
    {
        event EventHandler ZoomStepsChanged;

        IEnumerable<float> GetZoomSteps();

        DigitalZoomParameters CurrentZoomParameters { get; }

        Size ZoomedVideoSize { get; }

        Size RequiredVideoSize { get; }

        float GetEquilibratedZoomValue();

        void ExecuteZoomParameters(DigitalZoomParameters zoomParameters, bool instant);

        void ExecuteZoom(float zoomValue, PointF? zoomPoint = null);//relative to desired video size

        void ExecuteDrag(Point newLocation, Point oldLocation);

        bool ExecuteMoveToPoint(Point location, bool resetZoom = false);//screen coordinates

        bool ExecuteMoveToPoint(PointF location);//pointed coordinates 0 .. 1

        void ExecuteAreaZoom(RectangleF areaBounds, bool instant);

        void ExecuteAreaZoomByInputVideo(RectangleF areaBounds, bool instant);
    }
}
