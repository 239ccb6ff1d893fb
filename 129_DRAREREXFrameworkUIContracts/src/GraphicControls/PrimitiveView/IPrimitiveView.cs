/*
 * Device preview top control that hosts graphic primitives and their hotspots. SetPrimitives loads
 * the primitives and Clear empties the view. Hotspots are added or removed singly or per
 * primitive, and UpdateLocationsOfPrimitives repositions the primitives. The view also exposes hit
 * testing for movable primitives and the primary primitive's bounds.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using DRAREREX.Framework.UI.Contracts.GraphicControls.PrimitiveView.Hotspot;
using DRAREREX.Framework.UI.Contracts.GraphicControls.PrimitiveView.Primitive;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.PrimitiveView
{
    public interface IPrimitiveView : ITopControlForDevicePreview
    {
        event EventHandler DrawingAreaChanged;
        IPrimitiveViewStyle Style { get; set; }
        void Clear();
        void UpdateLocationsOfPrimitives();
        void SetPrimitives(IEnumerable<IGraphicPrimitive> graphicPrimitives);
        void AddHotspotsFrom(IGraphicPrimitive primitive);
        void AddHotspot(IGraphicControl hotspot);
        void RemoveHotspots(IEnumerable<IGraphicControl> hotspots);
        void RemoveHotspotsFrom(IGraphicPrimitive primitive);
        RectangleF GetPrimaryPrimitiveBounds();
        bool IsPointBelongToMovablePrimitive(Point point);
    }
}
