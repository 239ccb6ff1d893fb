/*
 * Creates a component with a display id from creation parameters, either started or stopped.
 */
using garvito.ngp.BusinessLayer;

namespace DRAREREX.BusinessLayer.Contracts
{
    public interface IBusinessObjectCreationCustomizer
    {
        void CreateStartedComponentWithDisplayId(IComponentCreationParameters creationParameters);

        void CreateStoppedComponentWithDisplayId(IComponentCreationParameters creationParameters);
    }
}
