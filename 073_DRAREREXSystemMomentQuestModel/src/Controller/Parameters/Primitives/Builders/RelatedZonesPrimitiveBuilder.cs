/*
 * Creates the primitive that shows two related zones, taking both zones and a direction flag from
 * the parameter in Build, or an empty pair of zones in BuildEmpty.
 */
using System.Collections.Generic;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls.PrimitiveView;
using DRAREREX.Framework.UI.Contracts.GraphicControls.PrimitiveView.Primitive;
using DRAREREX.System.Contracts;
using DRAREREX.System.MomentQuest.Model.Criterion.Parameters;
using PointF=System.Drawing.PointF;

namespace DRAREREX.System.MomentQuest.Model.Controller.Parameters.Primitives.Builders
{
    public class RelatedZonesPrimitiveBuilder : MqAbstractPrimitiveBuilder<RelatedZonesParameter>, IGraphicPrimitiveBuilder<IRelatedZonesPrimitive>
    {
        public RelatedZonesPrimitiveBuilder(RelatedZonesParameter businessObject, IGraphicControlsFactory factory, IVideoFrameDrawingArea drawingArea,
            IPrimitiveViewStyle style) : base(businessObject, factory, drawingArea, style)
        {
        }

        public IRelatedZonesPrimitive Build()
        {
            // Both zones and IsDirectionFromFirstZone are read from the parameter at build time;
            // later changes to the parameter are not copied by the builder.
            return Factory.PrimitiveFactory.CreateRelatedZonesPrimitive(BusinessObject.FirstZone, BusinessObject.SecondZone, BusinessObject.IsDirectionFromFirstZone, DrawingArea, DisplayName, Style);
        }

        public IRelatedZonesPrimitive BuildEmpty()
        {
            // The empty primitive gets two empty zone point lists and a direction flag of true,
            // independent of the parameter's own flag.
            return Factory.PrimitiveFactory.CreateRelatedZonesPrimitive(new List<PointF>(), new List<PointF>(),
                true, DrawingArea, DisplayName, Style);
        }
    }
}
