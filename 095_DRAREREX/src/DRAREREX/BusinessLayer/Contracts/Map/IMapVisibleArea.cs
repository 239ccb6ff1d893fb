/*
 * Tests whether a point lies in the visible area or in its working area.
 */
using System.Drawing;

namespace DRAREREX.BusinessLayer.Contracts.Map
{
    public interface IMapVisibleArea
    {
        bool Contains(Point point);
        bool WorkingAreaContains(Point point);
    }
}
