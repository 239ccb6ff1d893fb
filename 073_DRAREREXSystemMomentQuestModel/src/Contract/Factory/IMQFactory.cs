using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls.PrimitiveView;
using DRAREREX.System.MomentQuest.Contract.Controller;
using DRAREREX.System.MomentQuest.Contract.VideoChannel;

namespace DRAREREX.System.MomentQuest.Contract.Factory
{
    /// <summary>
    /// Creates the MomentQuest criterion editor for a primitive view, and parameter correctors (the client registers one).
    /// </summary>
    public interface IMQFactory
    {
        ICriterionEditorController CreateCriterionEditorController(IPrimitiveView view, IGraphicControlsFactory factory);

        IParameterCorrector CreateParameterCorrector();
    }
}
