/*
 * Links an unclosed polyline business object to a line graphic primitive and writes edits back to
 * it. The constructor checks the polyline's shape before anything else runs. Save copies the
 * primitive's vertices into the polyline only at exactly the minimum vertex count, then always
 * maps the primitive's direction onto the polyline's NormalDirection.
 */
using System.Linq;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts.GraphicControls.PrimitiveView;
using DRAREREX.Framework.UI.Contracts.GraphicControls.PrimitiveView.Primitive;
using DRAREREX.System.Common;
using DRAREREX.System.Contracts;
using Drarerex.Ngp.BusinessLayer.Configuration.Domain;

namespace DRAREREX.System.Configuration.Controllers.Detectors.Adapters
{
	public class DetectorLinePrimitiveController : AbstractPrimitiveController<IPolyline, ILinePrimitive>
	{
		public DetectorLinePrimitiveController(IPolyline element, IGraphicPrimitiveBuilder<ILinePrimitive> builder, IPrimitiveView primitiveView)
			: base(element, builder, primitiveView)
		{
			// The polyline is accepted if any one of the three flags holds: a normal direction,
			// vertical, or a segment.
			Guard.Verify(element.HasNormalDirection || element.IsVertical || element.IsSegment, "Line primitive controller can accept only unclosed polyline.");
		}

		public override void Save()
		{
			// Points are replaced only when the vertex count equals MinVertexCount exactly. With
			// any other count the stored points stay as they were.
			if (TypedGraphicPrimitive.Line.First.Count == TypedGraphicPrimitive.MinVertexCount)
			{
				TypedBusinessObject.Points = TypedGraphicPrimitive.Line.First.ToList();
			}

			// This runs whether or not the points were copied, so a direction change is kept even
			// when the vertices are not.
			udateNormalDirectionBy(TypedGraphicPrimitive.Line.Second);
		}

		private void udateNormalDirectionBy(LineDirection lineDirection)
		{
			switch (lineDirection)
			{
				// The older Direct (crossed both ways) is Bidirectional.
				case LineDirection.Bidirectional:
					TypedBusinessObject.NormalDirection = NormalDirection.Bidirectional;
					break;
				case LineDirection.Left:
					TypedBusinessObject.NormalDirection = NormalDirection.Left;
					break;
				case LineDirection.Right:
					TypedBusinessObject.NormalDirection = NormalDirection.Right;
					break;
				// None (the older Unspecified) keeps the stored direction; any direction not
				// listed throws.
				case LineDirection.None:
					break;
				default:
					Guard.ThrowValueNotSupported(lineDirection, "Direction");
					break;
			}
		}
	}
}
