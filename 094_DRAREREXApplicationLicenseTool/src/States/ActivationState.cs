/*
 * A wizard state behind the activation page that either turns a prepared activation request into a
 * key online or writes the request to a file offline. Prepare must be called before advancing: it
 * stores the product id, the request and the start-activation flag, and it sets the description
 * and whether anonymous requests are allowed. GetNextStateAsync branches on the mode chosen on the
 * page. Online, it asks the sale service for a key and passes it to
 * ActivationHelper.DistributeActivationKey. Offline, it saves the request to the page's path and
 * returns a result state. When an error is handled, a message is shown and the wizard stays on
 * this state.
 */
using System;
using System.Net;
using System.Threading.Tasks;
using System.Windows.Forms;

using DRAREREX.Application.LicenseTool.Contracts;
using DRAREREX.Application.LicenseTool.Factory;
using DRAREREX.Application.LicenseTool.Pages;
using DRAREREX.Application.LicenseTool.Services;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.UI.WinFormControls.Wizard.Contracts;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Application.LicenseTool.States
{
    internal class ActivationState : AbstractState<ActivationPage>
    {
        private readonly ISaleService _saleService;
        private readonly ILicenseBusinessLayerProvider _businessLayerFacade;

        public ActivationState(ActivationPage page,
            IState previousState,
            ISaleService saleService,
            ILicenseBusinessLayerProvider businessLayerFacade,
            StatesFactory statesFactory)
            : base(page, previousState, statesFactory)
        {
            _saleService = Guard.ArgumentNotNull(saleService, "saleService");
            _businessLayerFacade = Guard.ArgumentNotNull(businessLayerFacade, "businessLayerFacade");

            SetNextStateAvailability(true);

            // This starting value depends only on IsSystemUpgrade; Prepare computes it again with
            // more conditions.
            TypedPage.CanRequestActivationAnonymously = _businessLayerFacade.IsSystemUpgrade;
        }

        public string ProductId { get; private set; }

        public string ActivationRequest { get; private set; }

        public bool IsObvetixStartActivation { get; private set; }

        public void Prepare(string productId, string activationRequest, bool isObvetixStartActivation)
        {
            Log.Debug($"Prepare: productId - '{productId}', isObvetixStartActivation - {isObvetixStartActivation}, activationRequest length - {activationRequest?.Length ?? 0}");
            
            ProductId = productId;
            ActivationRequest = activationRequest;
            IsObvetixStartActivation = isObvetixStartActivation;

            Description = IsObvetixStartActivation
              ? StringResources.LicenseTool_LanriNixStartActivation_DescriptionFormat(ProductTypeExtensions.ProductNameWithFreeLicense(out string _), "Zoobla")
              : StringResources.LicenseTool_Activation_DescriptionFormat("Zoobla");

            // Any one of three conditions allows anonymous requests; for example, an empty
            // ProductId with no system upgrade and a start activation still gives true.
            TypedPage.CanRequestActivationAnonymously = !string.IsNullOrEmpty(ProductId) || _businessLayerFacade.IsSystemUpgrade || IsObvetixStartActivation;
            TypedPage.IsObvetixStartActivation = IsObvetixStartActivation;
        }

        public override async ValueTask<IState> GetNextStateAsync()
        {
            if (TypedPage.IsOfflineActivation)
            {
                Log.Info("Offline activation started.");
                var resultState = processOfflineActivation();
                Log.Info("Offline activation finished.");

                return resultState;
            }
            if (TypedPage.IsOnlineActivation)
            {
                Log.Info("Online activation started.");
                var resultState = processOnlineActivation();
                Log.Info("Online activation finished.");

                return resultState;
            }

            // If neither mode is selected, the current state is returned and the wizard does not
            // move.
            return this;
        }

        private IState processOnlineActivation()
        {
            string generatedKey;
            try
            {
                Log.Info($"Key generation started: ProductId - '{ProductId}', IsObvetixStartActivation - {IsObvetixStartActivation}, ActivationRequest length - {(ActivationRequest?.Length ?? 0)}");
                
                // Only LocalizedException and WebException are caught below; any other exception
                // from key generation leaves GetNextStateAsync.
                generatedKey = _saleService.GenerateKey(ProductId, IsObvetixStartActivation, ActivationRequest);
                
                Log.Info($"Key generation finished. Length of generated key - {(string.IsNullOrEmpty(generatedKey) ? 0 : generatedKey.Length)}.");
            }
            catch (LocalizedException exception)
            {
                // A LocalizedException carries its own text for the user, while a WebException
                // gets the generic online-activation error text.
                return showErrorMessageAndReturnCurrentState(exception, exception.LocalizedMessage);
            }
            catch (WebException exception)
            {
                return showErrorMessageAndReturnCurrentState(exception, StringResources.LicenseTool_OnlineActivationError);
            }

            // The key is not checked here; an empty or null key is passed on to the helper as it
            // is.
            return ActivationHelper.DistributeActivationKey(this, generatedKey, _businessLayerFacade, StatesFactory);
        }

        /// <summary>
        /// Logs the exception, shows the message with the page as owner and returns this state so
        /// the user can try again.
        /// </summary>
        private IState showErrorMessageAndReturnCurrentState(Exception exception, string localizedErrorMessage)
        {
            Log.Error(exception, "Error during key generation.");

            ExtendedMessageBox.ShowError(TypedPage, localizedErrorMessage);

            return this;
        }

        private IState processOfflineActivation()
        {
            // Without a target path, a warning is shown and nothing is saved.
            if (string.IsNullOrEmpty(TypedPage.PathToSaveRequest))
            {
                ExtendedMessageBox.Show(TypedPage, StringResources.LicenseTool_WarningMessageHeader,
                    StringResources.LicenseTool_EmptyPathToSaveRequestWarning);
                return this;
            }

            try
            {
                _businessLayerFacade.SaveActivationRequest(ActivationRequest, TypedPage.PathToSaveRequest);
            }
            catch (LocalizedException exception)
            {
                Log.Error(exception, "Error during saving activation request.");

                ExtendedMessageBox.ShowError(TypedPage, exception.LocalizedMessage);

                return this;
            }

            // The request has been written, so the wizard moves to a result state with the offline
            // success text.
            var state = StatesFactory.GetOperationResultState();
            state.SetStatus(StringResources.LicenseTool_ActivationOfflineStatusOk,
                StringResources.LicenseTool_ActivationResultHeader);

            return state;
        }
    }
}
