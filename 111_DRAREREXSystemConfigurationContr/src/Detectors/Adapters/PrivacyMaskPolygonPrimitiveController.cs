/*
 * Keeps a privacy mask's point list in step with the polygon drawn for it. The constructor rejects
 * masks that have a normal direction. Save replaces the points with the drawn zone, or with an
 * empty list when the zone has fewer than the minimum number of vertices.
 */
using System.Collections.Generic;
using System.Linq;


using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts.GraphicControls.PrimitiveView;
using DRAREREX.Framework.UI.Contracts.GraphicControls.PrimitiveView.Primitive;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;
using DRAREREX.System.Common;
using DRAREREX.System.Configuration.Controllers.Devices.SelectedObjectController;
using DRAREREX.System.Contracts;

namespace DRAREREX.System.Configuration.Controllers.Detectors.Adapters
{
    public class PrivacyMaskPolygonPrimitiveController : AbstractPrimitiveController<PrivacyMask, IPolygonPrimitive>
    {
        public PrivacyMaskPolygonPrimitiveController(PrivacyMask zone, IGraphicPrimitiveBuilder<IPolygonPrimitive> builder, IPrimitiveView primitiveView)
            : base(zone, builder, primitiveView)
        {
            Guard.Verify(!zone.HasNormalDirection, "Polygone must have closed type.");
        }

        public override void Save()
        {
            // With a minimum of three, a two-point zone stores an empty list, so the mask is
            // cleared rather than holding a partial polygon.
            TypedBusinessObject.Points = TypedGraphicPrimitive.Zone.Count() >= TypedGraphicPrimitive.MinVertexCount ? TypedGraphicPrimitive.Zone.ToList() : new List<global::System.Drawing.PointF>();
        }
    }
}
