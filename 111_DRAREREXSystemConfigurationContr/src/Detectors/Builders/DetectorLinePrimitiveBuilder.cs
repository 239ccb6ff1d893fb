/*
 * Builds a line primitive for a detector polyline. Build passes the polyline's points to the
 * factory, with an empty list when they are null, together with a drawing direction derived from
 * the normal direction and the vertical and segment flags. BuildEmpty creates the same kind of
 * primitive with no points and direction None. The base class supplies the drawing area, style and
 * color, and the display name is empty.
 */
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls.PrimitiveView;
using DRAREREX.Framework.UI.Contracts.GraphicControls.PrimitiveView.Primitive;
using DRAREREX.System.Common;
using DRAREREX.System.Contracts;
using Drarerex.Ngp.BusinessLayer.Configuration.Domain;
using System.Collections.Generic;
using System.Drawing;
using DRAREREX.Framework.UI.Contracts;

namespace DRAREREX.System.Configuration.Controllers.Detectors.Builders
{
  public class DetectorLinePrimitiveBuilder : AbstractPrimitiveBuilder<IPolyline>, IGraphicPrimitiveBuilder<ILinePrimitive>
  {
    public DetectorLinePrimitiveBuilder(
      IPolyline polyline,
      IGraphicControlsFactory factory,
      IVideoFrameDrawingArea drawingArea,
      IPrimitiveViewStyle style,
      bool isReadOnly)
      : base(polyline, factory, drawingArea, string.Empty, style, isReadOnly)
    {
    }

    public ILinePrimitive Build()
    {
      // A null point list is replaced by an empty one, so the factory always receives a list.
      IList<PointF> points = this.BusinessObject.Points ?? new List<PointF>();
      LineDirection lineDirectionBy = DetectorLinePrimitiveBuilder.getLineDirectionBy(this.BusinessObject.NormalDirection, this.BusinessObject.IsVertical, this.BusinessObject.IsSegment);
      return this.Factory.PrimitiveFactory.CreateLinePrimitive(this.DrawingArea, this.DisplayName, points, lineDirectionBy, this.Style, this.PrimaryColor);
    }

    public ILinePrimitive BuildEmpty() => this.Factory.PrimitiveFactory.CreateLinePrimitive(this.DrawingArea, this.DisplayName, new List<PointF>(), LineDirection.None, this.Style, this.PrimaryColor);

    /// <summary>
    /// Vertical wins over segment, and both win over the normal direction; e.g. a vertical forward
    /// line is drawn Vertical, not Left. The older drawing names map as DashDot = Vertical, DashDotDot = Segment,
    /// RegularLine = Bidirectional, DashLine = Left, ShortDashLine = Right; the older normal directions Undefined,
    /// BidirectionalCrossing, ForwardDirection and ReverseDirection are None, Bidirectional, Left and Right.
    /// </summary>
    private static LineDirection getLineDirectionBy(
      NormalDirection normalDirection,
      bool isVertical,
      bool isSegment)
    {
      // An unset direction is only logged. It still draws, falling through to Bidirectional unless
      // a flag decides first.
      if (normalDirection == NormalDirection.None)
        Log.Debug("[DetectorSettingsAdapter]: Polyline has uninitialized normalDirection property.");
      if (isVertical)
        return LineDirection.Vertical;
      if (isSegment)
        return LineDirection.Segment;
      // Example: Left with neither flag set gives Left, while None gives Bidirectional, the same
      // as an explicit two-way line.
      switch (normalDirection)
      {
        case NormalDirection.None:
        case NormalDirection.Bidirectional:
          return LineDirection.Bidirectional;
        case NormalDirection.Left:
          return LineDirection.Left;
        case NormalDirection.Right:
          return LineDirection.Right;
        default:
          // Values other than the four handled ones are reported through Guard. If that call
          // returns, the final return yields Bidirectional.
          Guard.ThrowValueNotSupported<NormalDirection>(normalDirection, "NormalDirection");
          break;
      }
      return LineDirection.Bidirectional;
    }
  }
}
