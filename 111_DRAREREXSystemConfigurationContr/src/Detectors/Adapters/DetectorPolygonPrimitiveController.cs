/*
 * Links a closed polyline zone to a polygon graphic primitive. Save writes the primitive's
 * vertices back into the zone, or an empty list when the polygon has too few vertices.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts.GraphicControls.PrimitiveView;
using DRAREREX.Framework.UI.Contracts.GraphicControls.PrimitiveView.Primitive;
using DRAREREX.System.Common;
using DRAREREX.System.Contracts;
using Drarerex.Ngp.BusinessLayer.Configuration.Domain;

namespace DRAREREX.System.Configuration.Controllers.Detectors.Adapters
{
	public class DetectorPolygonPrimitiveController : AbstractPrimitiveController<IPolyline, IPolygonPrimitive>
	{
		public DetectorPolygonPrimitiveController(IPolyline zone, IGraphicPrimitiveBuilder<IPolygonPrimitive> builder,
			IPrimitiveView primitiveView)
			: base(zone, builder, primitiveView)
		{
			// Only a polyline without a normal direction is treated as closed and accepted here.
			Guard.Verify(!zone.HasNormalDirection, "Polygone must have closed type.");
		}

		public override void Save()
		{
			// Unlike the line controller, an undersized shape clears the stored points instead of
			// keeping them. If MinVertexCount were 3, a two-vertex polygon would save as an empty
			// list.
			TypedBusinessObject.Points = TypedGraphicPrimitive.Zone.Count() >= TypedGraphicPrimitive.MinVertexCount
				? TypedGraphicPrimitive.Zone.ToList()
				: new List<PointF>();
		}
	}
}
