/*
 * Contracts for widgets that mark a zoom area: the base returns the area as a rectangle and resets
 * it, one variant defines the area by a center and a corner point, the other by two corner points.
 */
using System.Drawing;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.AreaZoomView
{
    public interface IAreaZoomView : IWidget
    {
        /// <summary>
        /// IAreaZoomViewStyle
        /// </summary>
        IAreaZoomViewStyle Style { get; set; }
        bool IsZoomValueIncorrect { get; set; }

        /// <summary>
        /// Returns the zoomed area
        /// </summary>
        Rectangle GetZoomedArea();

        /// <summary>
        /// reset to default point
        /// </summary>
        void ResetArea();
    }

    public interface ITelemetryAreaZoomView : IAreaZoomView
    {
        Point Center { get; set; }
        Point CornerPoint { get; set; }
    }

    public interface IDigitalAreaZoomView : IAreaZoomView
    {
        Point FirstCornerPoint { get; set; }
        Point SecondCornerPoint { get; set; }

        /// <summary>
        /// Takes a mouse position and applies it to a corner point of the view.
        /// </summary>
        void SetCornerPointToView(Point mousePoint);
    }
}
