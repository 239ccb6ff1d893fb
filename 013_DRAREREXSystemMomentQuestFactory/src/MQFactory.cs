/*
 * Builds the MomentQuest controllers and helpers behind the IMQFactory contract, wiring each
 * controller to the view, the graphic controls factory and a parameter corrector. Every call to
 * CreateParameterCorrector yields a new ParameterCorrector, so the criterion editor's primitive
 * factory and the MQ controller's parameter controller factory each hold a separate corrector. The
 * factory keeps no state of its own, so its methods can be called in any order.
 */
using DRAREREX.System.MomentQuest.Contract.Controller;
using DRAREREX.System.MomentQuest.Contract.Factory;
using DRAREREX.System.MomentQuest.Contract.VideoChannel;
using DRAREREX.System.MomentQuest.Controllers.Corrector;
using DRAREREX.System.MomentQuest.Model.Controller;
using IPrimitiveView = DRAREREX.Framework.UI.Contracts.GraphicControls.PrimitiveView.IPrimitiveView;
using IGraphicControlsFactory = DRAREREX.Framework.UI.Contracts.Factories.IGraphicControlsFactory;


namespace DRAREREX.System.MomentQuest.Factory
{
    public class MQFactory : IMQFactory
    {
        public ICriterionEditorController CreateCriterionEditorController(IPrimitiveView view, IGraphicControlsFactory factory)
        {
            // The same view goes to the editor and to the primitive factory, which tracks that
            // view's drawing area for its corrector.
            return new CriterionEditorController(view, new PrimitiveControllerFactory(factory, view, CreateParameterCorrector()));
        }

        public IParameterCorrector CreateParameterCorrector()
        {
            return new ParameterCorrector();
        }

        /// <summary>
        /// The criterion controllers are built with a parameter controller factory of their own corrector.
        /// </summary>
        public IMqController CreateMqController(ICriterionEditorController criterionEditorController,
            DRAREREX.Framework.UI.Contracts.GraphicControls.ArchivePanel.SearchFragments.MomentQuest.ICriteriaView criteriaView,
            IGraphicControlsFactory factory)
        {
            var parameterControllerFactory = new ParameterControllerFactory(factory) { Corrector = CreateParameterCorrector() };
            return new MqController(criterionEditorController, criteriaView, new CriterionControllerBuilder(factory, parameterControllerFactory));
        }

        public IQueryFiller CreateQueryFiller(DRAREREX.BusinessLayer.Contracts.ArchiveSearchQueryManager.IQueryManager queryManager,
            DRAREREX.Framework.UI.Contracts.GraphicControls.Combobox.ICombobox querySelector)
        {
            return new QueryFiller(queryManager, querySelector);
        }
    }
}
