/*
 * Contracts for a zoom scale. The style supplies two bitmaps, two colors and a cursor X offset.
 * The control has a start and a current point and size, a current value and steps. The renderer's
 * Draw receives the whole control. Each step's data pairs a value with begin and end marks.
 */
using System.Collections.Generic;
using System.Drawing;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.DigitalZoom
{
    public interface IZoomScaleStyle
    {
        Bitmap ScaleFilling { get; }
        Bitmap Scale { get; }
        Color SecondScaleColor { get; }
        Color PrimaryScaleColor { get; }
        int OffsetCursorX { get; }
    }

    public interface IZoomScale : IGraphicControl
    {
        Point StartScalePoint { get; }
        Size StartScaleSize { get; }
        Point CurrentScalePoint { get; }
        Size CurrentScaleSize { get; }
        IZoomScaleStyle Style { get; }
        float CurrentValue { get; set; }
        IList<IZoomScaleData> Steps { get; }

        event DRAREREX.Framework.Utility.DataEventHandler<float> ZoomChangeRequested;
        void InitZoomSteps(IEnumerable<float> steps);
    }

    public interface IZoomScaleRenderer : IGraphicControlRenderer
    {
        void Draw(IZoomScale zoomScale);
    }

    public interface IZoomScaleData
    {
        Point BeginMark { get; } 
        Point EndMark { get; }
        float Value { get; }
    }
}
