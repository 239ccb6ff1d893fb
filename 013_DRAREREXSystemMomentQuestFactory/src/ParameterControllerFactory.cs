/*
 * Creates the controller and view for one criterion parameter. It tests each controller type's
 * IsSupported in a fixed sequence, and the first match wins. The matching view is created from the
 * graphic controls factory and passed in together with the shared Corrector. Create returns null
 * when no controller type accepts the parameter.
 */
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.System.MomentQuest.Contract;
using DRAREREX.System.MomentQuest.Contract.Controller;
using DRAREREX.System.MomentQuest.Contract.Factory;
using DRAREREX.System.MomentQuest.Contract.VideoChannel.Parameter;
using DRAREREX.System.MomentQuest.Controllers.Parameter;


namespace DRAREREX.System.MomentQuest.Factory
{
    /// <summary>
    /// Фабрика контроллеров подкритериев.
    /// </summary>
    public class ParameterControllerFactory : IParameterControllerFactory
    {
        private readonly IGraphicControlsFactory _factory;

        /// <summary>
        /// Получает или задаёт корректор параметра.
        /// </summary>
        /// <value>Корректор параметра.</value>
        public IParameterCorrector Corrector { get; set; }

        public ParameterControllerFactory(IGraphicControlsFactory factory)
        {
            _factory = Guard.ArgumentNotNull(factory, "factory");
        }
        
        /// <inheritdoc />
        public IParameterController Create(ICriterion criterion, IParameter parameter)
        {
            // The order of these checks matters only if more than one controller type accepts the
            // same parameter; the earliest check takes it.
            if (SizeParameterController.IsSupported(parameter))
            {
                var view = _factory.CreateTwoPickerParameterView();
                return new SizeParameterController(parameter, view, Corrector);

            }
            
            if (VelocityParameterController.IsSupported(parameter))
            {
                var view = _factory.CreateOnePickerParameterView();
                return new VelocityParameterController(parameter, view, Corrector);
            }

            if (DurationParameterController.IsSupported(parameter))
            {
                var view = _factory.CreateTwoPickerParameterView();
                return new DurationParameterController(parameter, view, Corrector);
            }

            if (MaxObjectCountParameterController.IsSupported(parameter))
            {
                var view = _factory.CreateOnePickerParameterView();
                return new MaxObjectCountParameterController(parameter, view, Corrector);
            }

            if (EnterOrExitParameterController.IsSupported(parameter))
            {
                var view = _factory.CreateTwoRadioButtonView();
                return new EnterOrExitParameterController(parameter, view, Corrector);
            }

            if (DirectionParameterController.IsSupported(parameter))
            {
                var view = _factory.CreateDirectionParameterView();
                // Each direction controller receives its own new converter instance.
                return new DirectionParameterController(parameter, view, Corrector, new DirectionConverter());
            }

            if (ColorRangeParameterController.IsSupported(parameter))
            {
                var view = _factory.CreateColorRangeParameterView();
                return new ColorRangeParameterController(parameter, view, Corrector);
            }

            if (ObjectTypeParameterController.IsSupported(parameter))
            {
                // This is the only branch that uses the criterion, to tell the view whether the
                // abandoned-object option is available.
                var view = _factory.CreateObjectTypeParameterView(criterion.IsAbandonedObjectAvailable);
                return new ObjectTypeParameterController(parameter, view, Corrector);
            }

            // Callers such as CriterionControllerBuilder treat null as "no controller" and skip
            // the parameter.
            return null;
        }
    }
}
