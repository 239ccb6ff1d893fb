/*
 * Bounds the object count of a max object count parameter to the range 1 to 99 using
 * MathHelper.FitToInterval.
 */
using DRAREREX.System.MomentQuest.Model.Criterion;
using DRAREREX.Framework.Utility;
using DRAREREX.System.MomentQuest.Contract.Controller;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.System.MomentQuest.Model.Criterion.Parameters;

namespace DRAREREX.System.MomentQuest.Controllers.Corrector
{
    public class MaxObjectCountParameterCorrector : BaseParameterCorrector, IConcreteParameterCorrector
    {
        private const int MIN_PROPERTY_VALUE = 1;
        private const int MAX_PROPERTY_VALUE = 99;

        public bool IsSupported(IParameter parameter)
        {
            return parameter is MaxObjectCountParameter;
        }

        public override void Correct(IParameter parameter)
        {
            MaxObjectCountParameter maxObjectCountParameter = parameter as MaxObjectCountParameter;

            // A parameter of another type, or null, is only logged and left untouched.
            if (maxObjectCountParameter == null)
            {
                Framework.BaseUtils.Logging.Log.Debug("[MaxObjectCountParameterCorrector] Max object count parameter is null.");
                return;
            }

            correct(maxObjectCountParameter);
        }

        private void correct(MaxObjectCountParameter parameter)
        {
            // ObjectCount is a uint while the helper is called with int bounds, so the value is
            // converted to int, fitted, and converted back.
            parameter.ObjectCount = (uint)MathHelper.FitToInterval((int)parameter.ObjectCount, MIN_PROPERTY_VALUE, MAX_PROPERTY_VALUE);
        }
    }
}
