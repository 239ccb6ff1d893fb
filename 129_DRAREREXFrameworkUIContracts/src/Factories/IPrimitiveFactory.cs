/*
 * Declares the factory for shapes created against an IVideoFrameDrawingArea (lines, masks,
 * rectangles, polygons, circles, sector rectangles and related zones), along with hotspots and
 * primitive decorators. Most shape methods take the drawing area, a display name and an
 * IPrimitiveViewStyle, with geometry given in PointF coordinates. Several methods end with an
 * optional primaryColor whose default, new Color(), equals Color.Empty. Both decorator methods
 * take and return IGraphicPrimitive, so the result of one can be passed back into either to stack
 * wrappers.
 */
using System.Collections.Generic;
using System.Drawing;
using Norvivio.Bl.Primitive;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.UI.Contracts.GraphicControls.PrimitiveView;
using DRAREREX.Framework.UI.Contracts.GraphicControls.PrimitiveView.Hotspot;
using DRAREREX.Framework.UI.Contracts.GraphicControls.PrimitiveView.Primitive;
using Color = System.Drawing.Color;

namespace DRAREREX.Framework.UI.Contracts.Factories
{
	public interface IPrimitiveFactory
	{
		IPrimitiveView CreatePrimitiveView(string skinId);

		/// <summary>
		/// Returns the same ILinePrimitive type as CreateVelocityPrimitive, but this method also
		/// takes a LineDirection and an optional primaryColor.
		/// </summary>
		ILinePrimitive CreateLinePrimitive(IVideoFrameDrawingArea drawingArea, string displayName,
			IList<PointF> initialLinePoints, LineDirection lineDirection, IPrimitiveViewStyle style,
			Color primaryColor = new Color());

		IMaskPrimitive CreateMaskPrimitive(IVideoFrameDrawingArea drawingArea, string displayName, Mask currentMask,
			IPrimitiveViewStyle style);

		IRectanglePrimitive CreateSizePrimitive(IVideoFrameDrawingArea drawingArea, string displayName,
			IPrimitiveViewStyle style, IList<PointF> points, string text);

		ILinePrimitive CreateVelocityPrimitive(IVideoFrameDrawingArea drawingArea, string displayName,
			IList<PointF> initialLinePoints, IPrimitiveViewStyle style, string text);

		/// <summary>
		/// The two CreatePolygonPrimitive overloads differ only in the isClosed flag. A call that
		/// passes a bool after zoneData binds here; a call that passes the vertex counts straight
		/// after zoneData binds to the next overload.
		/// </summary>
		IPolygonPrimitive CreatePolygonPrimitive(IVideoFrameDrawingArea drawingArea, string displayName,
			IPrimitiveViewStyle style, IEnumerable<PointF> zoneData, bool isClosed, int minVertexCount, int maxVertexCount,
			string parentTypeName = "", Color primaryColor = new Color());

		IPolygonPrimitive CreatePolygonPrimitive(IVideoFrameDrawingArea drawingArea, string displayName,
			IPrimitiveViewStyle style, IEnumerable<PointF> zoneData, int minVertexCount, int maxVertexCount,
			string parentTypeName = "", Color primaryColor = new Color());

		IPolygonWithFrontEdgePrimitive CreatePolygonWithFrontEdgePrimitive(IVideoFrameDrawingArea drawingArea,
			string displayName, IPrimitiveViewStyle style, IEnumerable<PointF> zoneData, int minVertexCount,
			int maxVertexCount, string parentTypeName = "", int frontEdge = 0, Color primaryColor = new Color());

		ICirclePrimitive CreateCirclePrimitive(IVideoFrameDrawingArea drawingArea, string displayName,
			IPrimitiveViewStyle style, PointF center, float radius, float aspect);

		IRectangleWithSectorsPrimitive CreateRectangleWithSectorsPrimitive(IVideoFrameDrawingArea drawingArea,
			string displayName, IPrimitiveViewStyle style, RectangleF areaOfInterest, IEnumerable<PointF> sectors,
			RectangleF? fisheyeArea = null, Color primaryColor = new Color());

		/// <summary>
		/// isDirectionFromFirstZone is a nullable bool, so it has three states: true, false and
		/// null. Unlike the other shape methods, this one takes the two zones before the drawing
		/// area.
		/// </summary>
		IRelatedZonesPrimitive CreateRelatedZonesPrimitive(IEnumerable<PointF> firstZone, IEnumerable<PointF> secondZone,
			bool? isDirectionFromFirstZone, IVideoFrameDrawingArea drawingArea, string displayName, IPrimitiveViewStyle style,
			Color primaryColor = new Color());

		IRectanglePrimitive CreateRectanglePrimitive(IVideoFrameDrawingArea drawingArea,
			string displayName, IPrimitiveViewStyle style, IList<PointF> points, Color primaryColor = new Color());

		IHotspot CreateHotspot(string skinId, string title, string text);

		IMovableHotspot CreateMovableHotspot(string skinId, string title, string text);

		IGraphicPrimitive CreateDeletablePrimitiveDecorator(IGraphicPrimitive primitive);

		IGraphicPrimitive CreateReadOnlyPrimitiveDecorator(IGraphicPrimitive primitive);
	}
}
