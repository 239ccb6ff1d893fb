/*
 * Claims direction parameters for the dispatcher but inherits the base Correct, which does
 * nothing, so a matched direction parameter stays unchanged.
 */
using DRAREREX.System.MomentQuest.Model.Criterion;
using DRAREREX.Framework.Utility;
using DRAREREX.System.MomentQuest.Contract.Controller;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.System.MomentQuest.Model.Criterion.Parameters;

namespace DRAREREX.System.MomentQuest.Controllers.Corrector
{
    public class DirectionParameterCorrector : BaseParameterCorrector, IConcreteParameterCorrector
    {
        public bool IsSupported(IParameter parameter)
        {
            return parameter is DirectionParameter;
        }
    }
}
