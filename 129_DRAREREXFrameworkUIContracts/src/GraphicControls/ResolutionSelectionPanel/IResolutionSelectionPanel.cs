/*
 * Declares a widget that raises separate events for low, high and auto resolution clicks and is
 * refreshed from a resolution list.
 */
using System;
using System.Collections.Generic;

using DRAREREX.BusinessLayer.Contracts.LogicalObjects;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.ResolutionSelectionPanel
{
    public interface IResolutionSelectionPanel : Widget.IWidget
    {
        event EventHandler ResolutionLowClick;
        event EventHandler ResolutionHighClick;
        event EventHandler ResolutionAutoClick;

        void Update(IList<CameraStreamResolution> resolutions);
    }
}
