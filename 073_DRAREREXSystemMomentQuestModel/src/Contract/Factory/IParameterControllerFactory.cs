using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.System.MomentQuest.Contract.Controller;
using DRAREREX.System.MomentQuest.Contract.VideoChannel.Parameter;

namespace DRAREREX.System.MomentQuest.Contract.Factory
{
    /// <summary>
    /// Creates the editor controller of a criterion's parameter, or null for a parameter with no editor.
    /// </summary>
    public interface IParameterControllerFactory
    {
        IParameterCorrector Corrector { get; set; }

        IParameterController Create(ICriterion criterion, IParameter parameter);
    }
}
