/*
 * Keeps a duration parameter's time span between one second and 59 minutes 59 seconds by passing
 * it through MathHelper.FitToInterval with those two bounds.
 */
using System;

using DRAREREX.System.MomentQuest.Model.Criterion;
using DRAREREX.Framework.Utility;
using DRAREREX.System.MomentQuest.Contract.Controller;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.System.MomentQuest.Model.Criterion.Parameters;

namespace DRAREREX.System.MomentQuest.Controllers.Corrector
{
    public class DurationParameterCorrector : BaseParameterCorrector, IConcreteParameterCorrector
    {
        private readonly TimeSpan _minDuration;
        private readonly TimeSpan _maxDuration;

        public DurationParameterCorrector()
        {
            _minDuration = new TimeSpan(0, 0, 0, 1);
            // TimeSpan(days, hours, minutes, seconds): this is 59 minutes 59 seconds, just under
            // one hour.
            _maxDuration = new TimeSpan(0, 0, 59, 59);
        }

        public bool IsSupported(IParameter parameter)
        {
            return parameter is DurationParameter;
        }

        public override void Correct(IParameter parameter)
        {
            DurationParameter durationParameter = parameter as DurationParameter;

            // Any other parameter type, or null, makes the cast yield null; the call is then
            // logged at debug level and nothing is changed.
            if (durationParameter == null)
            {
                Framework.BaseUtils.Logging.Log.Debug("[DurationParameterCorrector] Duration parameter is null.");
                return;
            }

            correct(durationParameter);
        }

        private void correct(DurationParameter parameter)
        {
            parameter.Duration = MathHelper.FitToInterval(parameter.Duration, _minDuration, _maxDuration);
        }
    }
}
