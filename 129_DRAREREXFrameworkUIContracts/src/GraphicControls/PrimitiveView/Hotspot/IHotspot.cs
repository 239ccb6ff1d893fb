/*
 * Graphic control used as a hotspot, adding a Click event.
 */
using System;
using DRAREREX.Framework.UI.Contracts.GraphicControls;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.PrimitiveView.Hotspot
{
    public interface IHotspot : IGraphicControl
    {
        event EventHandler Click;
    }
}
