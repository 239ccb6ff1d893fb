/*
 * Stores a drawn line and its normal direction as a LineStringWithNormal in the PolyLine property.
 * Save reads the vertices from Line.First and derives the normal from Line.Second through
 * GetNormalDirection. It writes only when no value is stored, or when the stored value differs in
 * its points or in its direction.
 */
using System.Drawing;
using System.Linq;

using Norvivio.Bl.Primitive;

using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts.GraphicControls.PrimitiveView;
using DRAREREX.Framework.UI.Contracts.GraphicControls.PrimitiveView.Primitive;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;
using DRAREREX.System.Common;
using DRAREREX.System.Contracts;

using Primitive = Norvivio.Bl.Primitive;

namespace DRAREREX.System.Configuration.Controllers.Detectors.Adapters
{
    public class DetectorLineStringWithNormalPrimitiveController : AbstractPrimitiveController<IVisualElementUnitTypeDescriptor, ILinePrimitive>
    {
        public DetectorLineStringWithNormalPrimitiveController(IVisualElementUnitTypeDescriptor element, IGraphicPrimitiveBuilder<ILinePrimitive> builder, IPrimitiveView primitiveView)
            : base(element, builder, primitiveView)
        {
        }

        public override void Save()
        {
            // Only a line with exactly MinVertexCount vertices is saved; any other count leaves
            // the property unchanged.
            if (TypedGraphicPrimitive.Line.First.Count != TypedGraphicPrimitive.MinVertexCount)
                return;

            var primitive = new LineStringWithNormal();
            primitive.Points.Add(TypedGraphicPrimitive.Line.First.Select(p => new Primitive.Point(p)));
            // The normal comes from Line.Second, kept apart from the vertices in Line.First.
            primitive.NormalDirection = GetNormalDirection(TypedGraphicPrimitive.Line.Second);

            var newPrimitiveValue = TypedBusinessObject.GetPropertyValue<LineStringWithNormal>(PropertyName.PolyLine);
            // Direction is compared on its own, so flipping the normal while keeping the same
            // points still forces a write.
            if (newPrimitiveValue == null || !ArePrimitivesEqual(primitive.Points.ToArray(), newPrimitiveValue.Points.ToArray()) || primitive.NormalDirection != newPrimitiveValue.NormalDirection)
                TypedBusinessObject.SetPropertyValue(PropertyName.PolyLine, primitive);
        }
    }
}
