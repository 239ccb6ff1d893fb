/*
 * Marker drag behavior that also exposes the mouse offset.
 */
using System.Drawing;

namespace DRAREREX.System.Map.Contracts
{
    public interface IMarkerEntityDragging : IDragBehavior
    {
        Point MouseOffset { get; }
    }
}
