/*
 * A wizard state whose next step applies an activation key through
 * ActivationHelper.processDistribution and then always moves to an operation-result state that
 * shows the outcome. ActivationKey must be assigned before the wizard advances, because it is read
 * only when that next step runs.
 */
using System.Threading.Tasks;
using DRAREREX.Application.LicenseTool.Contracts;
using DRAREREX.Application.LicenseTool.Factory;
using DRAREREX.Application.LicenseTool.Pages;
using DRAREREX.Application.LicenseTool.Services;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.WinFormControls.Wizard.Contracts;

namespace DRAREREX.Application.LicenseTool.States
{
    internal class DistributeActivationKeyState : AbstractState<DistributeActivationKeyPage>
    {
        private readonly ILicenseBusinessLayerProvider _businessLayerFacade;

        public DistributeActivationKeyState(DistributeActivationKeyPage page,
            IState previousState,
            ILicenseBusinessLayerProvider businessLayerFacade,
            StatesFactory statesFactory)
            : base(page, previousState, statesFactory)
        {
            _businessLayerFacade = Guard.ArgumentNotNull(businessLayerFacade, "businessLayerFacade");

            Description = StringResources.LicenseTool_DistributeActivationKey_Description;
            SetNextStateAvailability(true);
        }

        /// <summary>
        /// The value is passed to the helper unchanged; it is not checked here for null or empty.
        /// </summary>
        public string ActivationKey { get; set; }

        public override async ValueTask<IState> GetNextStateAsync()
        {
            var operationResult = StatesFactory.GetOperationResultState();

            string resultDescription;
            // The helper gives a success flag, a description and a status through out parameters;
            // all of them go to the result state.
            var isOk = ActivationHelper.processDistribution(_businessLayerFacade, ActivationKey, out resultDescription, out var status);

            // A failed distribution still advances the wizard; the result page then shows the
            // failure flag and the status.
            operationResult.SetStatus(resultDescription, StringResources.LicenseTool_ActivationResultHeader, isOk, status);

            return operationResult;
        }
    }
}
