/*
 * Keeps an object-velocity parameter's begin and end points and a two-point line primitive in step
 * in both directions, correcting the parameter after each primitive edit. Both paths back to the
 * parameter refuse geometry that is not yet usable. Save skips an uncompleted primitive, and edit
 * handling skips a line with fewer than two points.
 */
using System.Collections.Generic;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts.GraphicControls.PrimitiveView;
using DRAREREX.Framework.UI.Contracts.GraphicControls.PrimitiveView.Primitive;
using DRAREREX.Framework.Utility;
using DRAREREX.System.Contracts;
using DRAREREX.System.MomentQuest.Contract.Controller;
using DRAREREX.System.MomentQuest.Model.Criterion.Parameters;
using PointF=System.Drawing.PointF;

namespace DRAREREX.System.MomentQuest.Model.Controller.Parameters.Primitives
{
    public class VelocityPrimitiveController : MqAbstractPrimitiveController<BaseObjectVelocityParameter, ILinePrimitive>
    {
        private readonly IParameterCorrector _corrector;

        public VelocityPrimitiveController(BaseObjectVelocityParameter parameter, IGraphicPrimitiveBuilder<ILinePrimitive> builder, IPrimitiveView view, IParameterCorrector parameterCorrector)
            : base(parameter, builder, view)
        {
            _corrector = Guard.ArgumentNotNull(parameterCorrector, nameof(parameterCorrector));
            setDataToPrimitive();
        }

        public override void Save()
        {
            if (!TypedGraphicPrimitive.IsCompleted)
            {
                Log.Info($"Cannot save data to velocity parameter because graphic primitive is uncompleted.");
                return;
            }
            setDataToParameter();
        }

        protected override void ParameterPropertyChanged()
        {
            base.ParameterPropertyChanged();
            setDataToPrimitive();
        }

        protected override void PrimitivePropertyChanged()
        {
            // setDataToParameter reads indices 0 and 1, so a line still being drawn with one point
            // is ignored until a second point arrives.
            if (TypedGraphicPrimitive.Line.First.Count < 2)
                return;
            setDataToParameter();
            _corrector.Correct(TypedBusinessObject);
        }

        private void setDataToPrimitive()
        {
            // The primitive's direction is set to LineDirection.None each time, whatever it was
            // before.
            TypedGraphicPrimitive.Line = new Pair<IList<PointF>, LineDirection>(
                new List<PointF>() {TypedBusinessObject.BeginPoint, TypedBusinessObject.EndPoint}, LineDirection.None);
        }

        private void setDataToParameter()
        {
            // Points beyond the second are ignored; SetPoints receives the first two in order.
            TypedBusinessObject.SetPoints(TypedGraphicPrimitive.Line.First[0], TypedGraphicPrimitive.Line.First[1]);
        }
    }
}
