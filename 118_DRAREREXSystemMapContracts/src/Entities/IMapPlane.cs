/*
 * Map surface sprite with a settable incline and a read-only top-edge viewport position, each
 * raising its own change event; it also exposes the map image plane.
 */
using System;

namespace DRAREREX.System.Map.Contracts.Entities
{
    public interface IMapPlane : ISprite, IMouseSupport
    {
        float Incline { get; set; }
        float TopEdgeViewportPosition { get; }
        IMapImagePlane MapImage { get; }
        event EventHandler InclineChanged;
        event EventHandler TopEdgeViewportPositionChanged;
    }
}
