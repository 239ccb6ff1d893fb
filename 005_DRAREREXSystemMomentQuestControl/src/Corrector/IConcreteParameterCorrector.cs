using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.System.MomentQuest.Contract.Controller;

namespace DRAREREX.System.MomentQuest.Controllers.Corrector
{
    /// <summary>
    /// A corrector for one kind of parameter; ParameterCorrector hands a parameter to the first one that supports it.
    /// </summary>
    public interface IConcreteParameterCorrector : IParameterCorrector
    {
        bool IsSupported(IParameter parameter);
    }
}
