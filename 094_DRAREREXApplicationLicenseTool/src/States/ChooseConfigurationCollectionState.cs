/*
 * Wizard state behind the page that asks whether to license the current configuration or to enter
 * a required one. The constructor picks a description text from the product type and enables Next,
 * and GetNextStateAsync then reads the page's choice. Choosing the current configuration builds an
 * activation request and saves it to a file. It then either activates online or moves to the
 * save-request state, while an empty request leads to a failure result state. Choosing to enter a
 * configuration leads to the license-restrictions state.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using DRAREREX.Application.LicenseTool.Contracts;
using DRAREREX.Application.LicenseTool.Factory;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.WinFormControls.Wizard.Contracts;
using DRAREREX.Application.LicenseTool.BusinessLayer;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.Utility;
using DRAREREX.Application.LicenseTool.Pages;
using DRAREREX.Application.LicenseTool.Services;

namespace DRAREREX.Application.LicenseTool.States
{
    /// <summary>
    /// ChooseConfigurationCollectionState state.
    /// </summary>
    internal class ChooseConfigurationCollectionState : AbstractState<ChooseConfigurationCollectionPage>
    {
        private readonly ILicenseBusinessLayerProvider _businessLayerFacade;
        private string _serialNumber;

        /// <summary>
        /// The value is read when Next is pressed, so setting it after construction changes whether
        /// online activation is attempted and which save description is shown.
        /// </summary>
        public string SerialNumber
        {
            get { return _serialNumber; }
            set { _serialNumber = value; }
        }

        public ChooseConfigurationCollectionState(
            ChooseConfigurationCollectionPage page,
            IState previousState,
            ILicenseBusinessLayerProvider businessLayerFacade,
            StatesFactory statesFactory,
            string serialNumber = null)
            : base(page, previousState, statesFactory)
        {
            _businessLayerFacade = Guard.ArgumentNotNull(businessLayerFacade, "BusinessLayerFacade");
            _serialNumber = serialNumber;

            // Product types other than these three leave Description unchanged.
            switch (_businessLayerFacade.ProductType)
            {
                case ProductType.StartDemoVersion:
                    Description = StringResources.LicenseTool_ChooseConfigurationCollection_DescriptionStartUpgrade;
                    break;
                case ProductType.SmartDemoVersion:
                    Description = StringResources.LicenseTool_ChooseConfigurationCollection_DescriptionSmartUpgrade;
                    break;
                case ProductType.DemoVersion:
                    Description = StringResources.LicenseTool_ChooseConfigurationCollection_DescriptionDemo;
                    break;
            }

            // Next is enabled from the start because the page has no fields to validate.
            SetNextStateAvailability(true);
        }

        public override async ValueTask<IState> GetNextStateAsync()
        {
            // Current-configuration path: build the request from the current domain configuration
            // (the hosts' configured restrictions, MomentQuest counts among them), save it to a file,
            // then either activate online or show the saved request.
            if (TypedPage.CurrentConfigurationSelected)
            {
                try
                {
                    // _serialNumber may be null or empty here; it is passed through unchanged, and
                    // the same value later decides the branch below.
                    var activationRequest = await DoAsync(() => _businessLayerFacade.GetActivationRequest(_businessLayerFacade.GetDomainRestrictionsByDomainRestrictions(), _serialNumber),
                        StringResources.LicenseTool_AsyncOperations_ActivationRequestGenerating);

                    // An empty request is turned into an ApplicationException so that it lands in
                    // the catch below and yields the empty-request failure state instead of being
                    // saved.
                    if (string.IsNullOrEmpty(activationRequest))
                    {
                        throw new ApplicationException("[ChooseConfigurationCollectionState]: Activation request failed");
                    }

                    // The request is saved before the online/offline decision, so the file exists
                    // on every path that follows, including an online attempt that fails.
                    var requestPath = ActivationHelper.SaveActivationRequest(activationRequest);
                    if (!string.IsNullOrEmpty(_serialNumber))
                    {
                        if (NetworkHelper.IsNetConnected())
                        {
                            var activationHelper = new ActivationHelper(this,
                                                                        _businessLayerFacade,
                                                                        StatesFactory);
                            // The state that ProcessOnlineActivation returns becomes the next
                            // state; the call runs under DoAsync with the activation-in-progress
                            // text.
                            return await DoAsync(() => activationHelper.ProcessOnlineActivation(TypedPage, _serialNumber, false, activationRequest),
                                           StringResources.LicenseTool_AsyncOperations_ActivationInProgress);
                        }

                        // With no network, the flow falls back to the save state, using the
                        // description for users who have a serial number.
                        return StatesFactory.GetActivationRequestSaveState(this, requestPath,
                                StringResources.LicenseTool_ActivationRequestSavePage_BottomDescription);
                    }
                    // Without a serial number, online activation is never tried and the NoKey
                    // description is used.
                    return StatesFactory.GetActivationRequestSaveState(this, requestPath,
                               StringResources.LicenseTool_ActivationRequestSavePage_BottomDescriptionNoKey);

                }
                catch (ApplicationException e)
                {
                    // Only ApplicationException is caught; other exception types thrown while
                    // building or saving the request propagate to the caller.
                    Guard.LogAndFail("[ChooseConfigurationCollectionState]: GetNextState failed. {0}", e);

                    return StatesFactory.GetOperationResultState(
                        StringResources.LicenseTool_OperationResult_ActivationFailed,
                        StringResources.LicenseTool_OperationResult_EmptyRequestErrorDescription);
                }
            }

            switch (_businessLayerFacade.ProductType)
            {
                case ProductType.DemoVersion:
                case ProductType.StartDemoVersion:
                case ProductType.SmartDemoVersion:
                    return StatesFactory.GetLicenseRestrictionsState(this, _serialNumber, true);
                default:
                    // Any other product type is reported through Guard, then handled like the demo
                    // types.
                    Guard.LogAndFailValueNotSupported(_businessLayerFacade.ProductType,
                        "_businessLayerFacade.ProductType");
                    return StatesFactory.GetLicenseRestrictionsState(this, _serialNumber, true);
            }
        }
    }
}
