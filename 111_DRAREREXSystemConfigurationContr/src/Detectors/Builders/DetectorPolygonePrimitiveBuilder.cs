/*
 * Builds polygon primitives for detector zones from a polyline. The constructor clones the given
 * style and sets its fill from the polyline's IsFilled flag. Build passes the points, closed flag,
 * vertex limits and detector type name to the factory. Polylines with a normal direction are not
 * built as polygons, and privacy masks also get a menu that carries their JSON form.
 */
using Norvivio.Bl.Primitive;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls.PrimitiveView;
using DRAREREX.Framework.UI.Contracts.GraphicControls.PrimitiveView.Primitive;
using DRAREREX.System.Common;
using DRAREREX.System.Contracts;
using DRAREREX.System.Configuration.Controllers.Devices.SelectedObjectController;
using Drarerex.Ngp.BusinessLayer.Configuration.Domain;
using System.Collections.Generic;
using System.Drawing;
using Color = System.Drawing.Color;
using PrivacyMask = DRAREREX.System.Configuration.Controllers.Devices.SelectedObjectController.PrivacyMask;
using DRAREREX.Framework.UI.Contracts;

namespace DRAREREX.System.Configuration.Controllers.Detectors.Builders
{
  public class DetectorPolygonePrimitiveBuilder : AbstractPrimitiveBuilder<IPolyline>, IGraphicPrimitiveBuilder<IPolygonPrimitive>
  {
    private readonly int _minVertexCount;
    private readonly int _maxVertexCount;
    private readonly string _detectorTypeName;

    public DetectorPolygonePrimitiveBuilder(
      IPolyline polyline,
      IGraphicControlsFactory factory,
      IVideoFrameDrawingArea drawingArea,
      IPrimitiveViewStyle style,
      bool isReadOnly,
      int minVertexCount,
      int maxVertexCount,
      string detectorTypeName,
      Color insideColor)
      : base(polyline, factory, drawingArea, polyline.DisplayName, style.Clone(), isReadOnly)
    {
      // InsideColor is set on the result of style.Clone() handed to the base, not on the style
      // argument itself. Unfilled polylines get Transparent.
      this.Style.InsideColor = polyline.IsFilled ? insideColor : Color.Transparent;
      this._minVertexCount = minVertexCount;
      this._maxVertexCount = maxVertexCount;
      this._detectorTypeName = detectorTypeName;
    }

    public IPolygonPrimitive Build()
    {
      // A missing polyline, or one with a normal direction, yields null, so callers must handle
      // getting no primitive.
      if (this.BusinessObject == null || this.BusinessObject.HasNormalDirection)
        return null;
      IPolygonPrimitive polygonPrimitive = this.Factory.PrimitiveFactory.CreatePolygonPrimitive(this.DrawingArea, this.DisplayName, this.Style, this.BusinessObject.Points, this.BusinessObject.IsClosed, this._minVertexCount, this._maxVertexCount, this._detectorTypeName) as IPolygonPrimitive;
      // Only a PrivacyMask business object gets a menu. Any other polyline is returned as the
      // factory made it.
      if (!(this.BusinessObject is PrivacyMask businessObject))
        return polygonPrimitive;
      polygonPrimitive.HasMenu = true;
      polygonPrimitive.MenuData = PrivacyMask.ToJsonString(businessObject);
      return polygonPrimitive;
    }

    /// <summary>
    /// The empty primitive is closed and has no points, but keeps the vertex limits and type name.
    /// </summary>
    public IPolygonPrimitive BuildEmpty() => this.Factory.PrimitiveFactory.CreatePolygonPrimitive(this.DrawingArea, this.DisplayName, this.Style, new List<PointF>(), true, this._minVertexCount, this._maxVertexCount, this._detectorTypeName);
  }
}
