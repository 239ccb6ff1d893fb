/*
 * Computes cell layouts for immersion mode. Each layout method takes a start layout as a rectangle
 * array together with a zoomed cell index, and returns a rectangle array; IsNextZoomPossible
 * checks whether another step of a given zoom type applies.
 */
using System.Drawing;
using System.Windows.Forms;
using DRAREREX.Framework.UI.Contracts.Zoom;

namespace DRAREREX.Framework.UI.Contracts.LayoutManager
{
    public interface IImmersionLayoutModifier
    {
        bool IsNextZoomPossible(ZoomType zoomType);
        RectangleF[] GetInitLayout(RectangleF[] startLayout, int zoomInIndex);
        RectangleF[] GetModifiedLayout(RectangleF[] startLayout, int zoomInIndex, ZoomType zoomType);
        RectangleF[] SetCollapse(RectangleF[] startLayout, int zoomInIndex);
    }
}
