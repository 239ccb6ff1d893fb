/*
 * Base for these MomentQuest primitive builders: it forwards the parameter, factory, drawing area
 * and style to the shared builder with fixed values for its remaining arguments, and adds no
 * decoration.
 */
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls.PrimitiveView;
using DRAREREX.Framework.UI.Contracts.GraphicControls.PrimitiveView.Primitive;
using DRAREREX.System.Common;

namespace DRAREREX.System.MomentQuest.Model.Controller.Parameters.Primitives.Builders
{
    public class MqAbstractPrimitiveBuilder<T> : AbstractPrimitiveBuilder<T> where T : class
    {
        protected MqAbstractPrimitiveBuilder(T businessObject, IGraphicControlsFactory factory, IVideoFrameDrawingArea drawingArea, IPrimitiveViewStyle style) : base(businessObject, factory, drawingArea, "", style, false)
        {
        }

        public override IGraphicPrimitive GetDecoratedPrimitive(IGraphicPrimitive primitive)
        {
            // The primitive is returned unchanged, with no wrapper added.
            return primitive;
        }
    }
}
