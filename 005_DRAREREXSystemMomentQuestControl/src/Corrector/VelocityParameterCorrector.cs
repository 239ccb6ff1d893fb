/*
 * Corrects a velocity parameter whose begin and end points define a segment. The segment is first
 * clipped against the unit square's borders, and its length is taken as the velocity. When
 * MathHelper.FitToInterval with bounds 0.01 and 1 changes that length, the segment is rebuilt at
 * the fitted length. Both points are then written back with SetPoints.
 */
using System;

using DRAREREX.Framework.Utility;
using DRAREREX.System.MomentQuest.Contract.Controller;
using DRAREREX.System.MomentQuest.Model.Criterion;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.System.MomentQuest.Model.Criterion.Parameters;
using DRAREREX.System.MomentQuest.Controllers.Parameter;

namespace DRAREREX.System.MomentQuest.Controllers.Corrector
{
    public class VelocityParameterCorrector : BaseParameterCorrector, IConcreteParameterCorrector
    {
        private const float MIN_VELOCITY = 0.01f;
        private const float MAX_VELOCITY = 1;

        public bool IsSupported(IParameter parameter)
        {
            return parameter is BaseObjectVelocityParameter;
        }

        public override void Correct(IParameter parameter)
        {
            BaseObjectVelocityParameter velocityParameter = parameter as BaseObjectVelocityParameter;
            if (velocityParameter == null)
            {
                Framework.BaseUtils.Logging.Log.Debug("[VelocityParameterCorrector] Velocity parameter is null.");
                return;
            }

            correct(velocityParameter);
        }

        private void correct(BaseObjectVelocityParameter parameter)
        {
            var beginPoint = parameter.BeginPoint;
            var endPoint = parameter.EndPoint;
            // When this corrector is used through ParameterCorrector, DrawingArea is the one its
            // setter passed down; it reaches the segment membership test used while clipping.
            CalculationVelocityHelper.FitToRectangle(DrawingArea, ref beginPoint, ref endPoint);
            var velocity = CalculationVelocityHelper.GetVelocity(beginPoint, endPoint);
            var fixedVelocity = MathHelper.FitToInterval<double>(velocity, MIN_VELOCITY, MAX_VELOCITY);
            // The comparison is exact: the points are rebuilt only when fitting changed the
            // length, so an in-range segment keeps its clipped coordinates.
            if (velocity.CompareTo(fixedVelocity) != 0)
            {
                var result = CalculationVelocityHelper.GetVelocityCoordinates(beginPoint, endPoint, (float)fixedVelocity);
                beginPoint = result.Key;
                endPoint = result.Value;
            }
            parameter.SetPoints(beginPoint, endPoint);
        }
    }
}
