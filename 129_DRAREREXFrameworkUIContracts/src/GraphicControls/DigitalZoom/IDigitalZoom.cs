/*
 * Zoom control contract. User actions arrive as request events: a target value, zoom in, zoom out,
 * default zoom, or the fit toggle. Callers push state back through CurrentZoomValue,
 * SetFitButtonState and SetDefaultZoomState. InitZoomSteps takes raw float values, and Steps
 * exposes IZoomScaleData entries.
 */
using System;
using System.Collections.Generic;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.DigitalZoom
{
    public interface IDigitalZoom : IGraphicControl
    {
        event DRAREREX.Framework.Utility.DataEventHandler<float> ZoomChangeRequested;
        event EventHandler ZoomInRequested;
        event EventHandler ZoomOutRequested;
        event EventHandler DefaultZoomRequested;
        event DRAREREX.Framework.Utility.DataEventHandler<bool> FitRequested;

        float CurrentZoomValue { get; set; }
        bool IsFitButtonUsing { get; set; }
        
        void SetFitButtonState(bool isToggle);
        void SetDefaultZoomState(bool isDefaultZoom);
        void InitZoomSteps(IEnumerable<float> steps);
        IList<IZoomScaleData> Steps { get; }
    }
}
