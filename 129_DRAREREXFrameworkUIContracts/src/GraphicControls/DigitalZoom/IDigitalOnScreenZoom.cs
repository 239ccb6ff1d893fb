/*
 * On-screen digital zoom widget. It raises requests for a new zoom value, for the default zoom, or
 * for a fit, and it keeps the current and default zoom values.
 */
using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;
using DRAREREX.Framework.Utility;
using System;
using System.Collections.Generic;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.DigitalZoom
{
    public interface IDigitalOnScreenZoom : IWidget
    {
        event DataEventHandler<float> ZoomChangeRequested; // в процентах
        event EventHandler DefaultZoomRequested;
        event EventHandler FitRequested;

        float CurrentZoomValue { get; set; } // в процентах
        float DefaultZoomValue { get; set; }

        void InitZoomSteps(IEnumerable<float> steps);
        bool IsEditMode { get; set; }
        /// <summary>
        /// Write-only: callers can switch auto fit on or off but cannot read it back.
        /// </summary>
        bool IsAutoFitEnabled { set; }

        /// <summary>
        /// Both stepping methods take a zoom value and return the neighbouring step before or after
        /// it, drawn from the steps passed to InitZoomSteps.
        /// </summary>
        float GetPreviousZoomStep(float currentZoom);
        float GetNextZoomStep(float currentZoom);
        bool IsDigitalZoomAvailable { get; set; }
        bool IsHovered { get; }
    }
}
