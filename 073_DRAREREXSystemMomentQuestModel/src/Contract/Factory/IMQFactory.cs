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

        /// <summary>
        /// The older fragment search's MomentQuest controller (119 ArchiveSearchModeMomentQuestSwitcher): the editor's
        /// criterion shown in the criteria view, its parameters edited through the factory's views.
        /// </summary>
        IMqController CreateMqController(ICriterionEditorController criterionEditorController,
            DRAREREX.Framework.UI.Contracts.GraphicControls.ArchivePanel.SearchFragments.MomentQuest.ICriteriaView criteriaView,
            IGraphicControlsFactory factory);

        /// <summary>
        /// Keeps the saved queries' selector in step with the camera's query manager (119
        /// ArchiveSearchModeMomentQuestSwitcher).
        /// </summary>
        IQueryFiller CreateQueryFiller(DRAREREX.BusinessLayer.Contracts.ArchiveSearchQueryManager.IQueryManager queryManager,
            DRAREREX.Framework.UI.Contracts.GraphicControls.Combobox.ICombobox querySelector);
    }
}
