using System.Threading.Tasks;
using DRAREREX.Application.LicenseTool.Factory;
using DRAREREX.Application.LicenseTool.Pages;
using DRAREREX.Application.LicenseTool.Services;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.WinFormControls.Wizard.Contracts;

namespace DRAREREX.Application.LicenseTool.States
{
    /// <summary>
    /// Activation by serial number: an activation request for the domain is built with the entered
    /// product id, then activated online where the sale service answers, else saved to a file to send.
    /// </summary>
    internal class SerialNumberEnterState : AbstractState<SerialNumberEnterPage>
    {
        public SerialNumberEnterState(SerialNumberEnterPage page, IState previousState, StatesFactory statesFactory)
            : base(page, previousState, statesFactory)
        {
            Description = StringResources.LicenseTool_SerialNumberEnterPage_HeaderDescription;
        }

        public override async ValueTask<IState> GetNextStateAsync()
        {
            var businessLayer = StatesFactory.BusinessLayerFacade;
            var serialNumber = TypedPage.SerialNumber.Trim();

            string activationRequest = await DoAsync(
                () => businessLayer.GetActivationRequest(businessLayer.GetDomainRestrictionsByDomainRestrictions(), serialNumber),
                StringResources.LicenseTool_AsyncOperations_ActivationRequestGenerating);

            if (string.IsNullOrEmpty(activationRequest))
                return StatesFactory.GetOperationResultState(StringResources.LicenseTool_OperationResult_ActivationFailed, StringResources.LicenseTool_OperationResult_EmptyRequestErrorDescription);

            var activationHelper = new ActivationHelper(this, businessLayer, StatesFactory);
            if (activationHelper.IsAutomaticActivationAvailable())
            {
                var result = await DoAsync(() => activationHelper.ProcessOnlineActivation(TypedPage, serialNumber, false, activationRequest),
                    StringResources.LicenseTool_AsyncOperations_ActivationInProgress);
                return result ?? StatesFactory.GetOperationResultState(StringResources.LicenseTool_OperationResult_ActivationFailed, StringResources.LicenseTool_OperationResult_ActivationFailedDescription);
            }

            var path = ActivationHelper.SaveActivationRequest(activationRequest);
            return StatesFactory.GetActivationRequestSaveState(this, path, StringResources.LicenseTool_ActivationRequestSavePage_BottomDescription);
        }
    }
}
