using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.System.Contracts;
using DRAREREX.System.MomentQuest.Contract.Controller;
using DRAREREX.System.MomentQuest.Model.Controller.Parameters.Primitives;
using DRAREREX.System.MomentQuest.Model.Controller.Parameters.Primitives.Builders;
using DRAREREX.System.MomentQuest.Model.Criterion.Parameters;

namespace DRAREREX.System.MomentQuest.Factory
{
    /// <summary>
    /// The strategies for the object size and velocity parameters: a rectangle or a line drawn on the view, labelled with
    /// the parameter's name, and corrected by the shared corrector.
    /// </summary>
    public partial class PrimitiveControllerFactory
    {
        private IPrimitiveController createMinObjectSizePrimitiveController(IParameter parameter) =>
            createSizePrimitiveController(parameter, StringResources.ParameterView_MinObjectSizeParameter);

        private IPrimitiveController createMaxObjectSizePrimitiveController(IParameter parameter) =>
            createSizePrimitiveController(parameter, StringResources.ParameterView_MaxObjectSizeParameter);

        private IPrimitiveController createMinObjectVelocityPrimitiveController(IParameter parameter) =>
            createVelocityPrimitiveController(parameter, StringResources.ParameterView_MinObjectVelocityParameter);

        private IPrimitiveController createMaxObjectVelocityPrimitiveController(IParameter parameter) =>
            createVelocityPrimitiveController(parameter, StringResources.ParameterView_MaxObjectVelocityParameter);

        private IPrimitiveController createSizePrimitiveController(IParameter parameter, string text)
        {
            var sizeParameter = parameter as BaseObjectSizeParameter;
            var builder = new SizePrimitiveBuilder(sizeParameter, _factory, _view.DrawingArea, _view.Style, text);
            return new SizePrimitiveController(sizeParameter, builder, _view, Corrector);
        }

        private IPrimitiveController createVelocityPrimitiveController(IParameter parameter, string text)
        {
            var velocityParameter = parameter as BaseObjectVelocityParameter;
            var builder = new VelocityPrimitiveBuilder(velocityParameter, _factory, _view.DrawingArea, _view.Style, text);
            return new VelocityPrimitiveController(velocityParameter, builder, _view, Corrector);
        }
    }
}
