/*
 * Keeps an object-size parameter's rectangle and a rectangle primitive in step in both directions.
 * Parameter changes overwrite the primitive's Zone. Primitive edits are copied into the parameter,
 * which is then passed to the corrector. Save copies the primitive's zone without correcting it.
 */
using System.Drawing;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts.GraphicControls.PrimitiveView;
using DRAREREX.Framework.UI.Contracts.GraphicControls.PrimitiveView.Primitive;
using DRAREREX.System.Contracts;
using DRAREREX.System.MomentQuest.Contract.Controller;
using DRAREREX.System.MomentQuest.Model.Criterion.Parameters;

namespace DRAREREX.System.MomentQuest.Model.Controller.Parameters.Primitives
{
    public class SizePrimitiveController : MqAbstractPrimitiveController<BaseObjectSizeParameter, IRectanglePrimitive>
    {
        private readonly IParameterCorrector _corrector;

        public SizePrimitiveController(BaseObjectSizeParameter parameter, IGraphicPrimitiveBuilder<IRectanglePrimitive> builder, IPrimitiveView view, IParameterCorrector parameterCorrector)
            : base(parameter, builder, view)
        {
            _corrector = Guard.ArgumentNotNull(parameterCorrector, nameof(parameterCorrector));
            setDataToPrimitive();
        }

        public override void Save()
        {
            setDataToParameter();
        }

        protected override void ParameterPropertyChanged()
        {
            // The base call refreshes visibility first, and then the rectangle is pushed to the
            // primitive.
            base.ParameterPropertyChanged();
            setDataToPrimitive();
        }

        protected override void PrimitivePropertyChanged()
        {
            setDataToParameter();
            // Correction runs on the parameter only after the edited zone has been copied into it.
            _corrector.Correct(TypedBusinessObject);
        }

        private void setDataToPrimitive()
        {
            TypedGraphicPrimitive.Zone = TypedBusinessObject.Rectangle;
        }

        private void setDataToParameter()
        {
            TypedBusinessObject.Rectangle = TypedGraphicPrimitive.Zone;
        }
    }
}
