/*
 * Runs online license activation for the wizard. The business layer produces an activation
 * request, and the sale service turns it into an activation key. The key is then distributed
 * through the business layer, and the domain license status is read back with a short retry loop.
 * PerformAutomaticActivation chains GetActivationRequest and ProcessOnlineActivation, and the
 * outcome becomes an operation result state from the states factory. Handled errors show a message
 * box over the owner page's form: a failed request still yields a failed result state, while a
 * failed key generation returns the state this helper was built with.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Grpc.Core;
using DRAREREX.Application.LicenseTool.BusinessLayer;
using DRAREREX.Application.LicenseTool.Contracts;
using DRAREREX.Application.LicenseTool.Services.Client;
using DRAREREX.Application.LicenseTool.States;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.UI.Utility.Wizard.Contracts;
using DRAREREX.Framework.UI.WinFormControls.Wizard.Contracts;
using DRAREREX.Framework.Utility;
using IState = DRAREREX.Framework.UI.WinFormControls.Wizard.Contracts.IState;

namespace DRAREREX.Application.LicenseTool.Services
{
    internal class ActivationHelper
    {
        /// <summary>
        /// The name is fixed, so each save to the temp folder replaces the previous request file.
        /// </summary>
        private const string REQUEST_FILE_NAME = "Activationrequest.txt";
        /// <summary>
        /// Retry policy for reading domain status after distribution: up to 3 reads with 500 ms
        /// between them, so at most about 1 s of sleeping on the calling thread.
        /// </summary>
        private const int MAX_ATTEMPTS = 3;
        private const int DELAY_MS = 500;

        private static readonly ILogger Log = DRAREREX.Framework.BaseUtils.Logging.Log.WithContext<ActivationHelper>();
        private readonly ISaleService _saleService;
        private readonly ILicenseBusinessLayerProvider _blFacade;
        private readonly IState _currentState;

        private Factory.StatesFactory StatesFactory { get; }

        public ActivationHelper(
            IState currentState,
            ILicenseBusinessLayerProvider blFacade,
            Factory.StatesFactory statesFactory)
        {
            _blFacade = Guard.ArgumentNotNull(blFacade, nameof(blFacade));
            _saleService = new SaleService(new SaleServiceExceptionBuilder());
            _currentState = Guard.ArgumentNotNull(currentState, nameof(currentState));
            StatesFactory = statesFactory;
        }

        public bool IsAutomaticActivationAvailable()
        {
            // Reachability is judged by a real test call to the sale service, not only by the
            // state of the network link.
            return NetworkHelper.IsNetConnected();
        }

        public IState PerformAutomaticActivation(IPage owner, bool isObvetixStartActivation)
        {
            // If the business layer fails, GetActivationRequest has already shown its error box
            // and returns an empty string, which the check below catches.
            var activationRequest = GetActivationRequest(owner);

            if (string.IsNullOrEmpty(activationRequest))
            {
                // A missing request ends in a failed result state rather than in the current
                // state.
                var resultState = StatesFactory.GetOperationResultState();
                resultState.SetStatus(
                    StringResources.LicenseTool_ErrorWhilePreparingActivationRequest,
                    StringResources.LicenseTool_AutoActivationFailed,
                    false,
                    null);

                return resultState;
            }

            // Automatic activation sends an empty product id to key generation.
            return ProcessOnlineActivation(
                owner,
                string.Empty,
                isObvetixStartActivation,
                activationRequest);
        }

        public string GetActivationRequest(IPage owner)
        {
            // Starts empty so a business layer failure yields an empty string, which
            // PerformAutomaticActivation treats as having no request.
            var activationRequest = string.Empty;
            try
            {
                activationRequest = _blFacade.GetActivationRequest();
                Log.Debug($"PerformAutomaticActivation - LanriNixStart activation request generated successfully, request length - {activationRequest?.Length ?? 0}.");
            }
            catch (Exception exception)
            {
                Log.Error(
                    exception,
                    "PerformAutomaticActivation - Error occurred while preparing activation request. Current state will be returned.");

                showSilentError(owner, StringResources.LicenseTool_ErrorWhilePreparingActivationRequest);
            }
            return activationRequest;
        }

        /// <summary>
        ///     Saves activation request file to a temp folder.
        /// </summary>
        /// <param name="activationRequest">Activation request.</param>
        /// <returns>Path to the generated request file.</returns>
        public static string SaveActivationRequest(string activationRequest)
        {
            Guard.ArgumentNotNullOrEmpty(activationRequest, nameof(activationRequest));

            // If building the path throws, the empty string is returned; if only the write throws,
            // the error is logged and the already built path is still returned.
            var pathToRequestFile = string.Empty;

            try
            {
                pathToRequestFile = Path.Combine(Path.GetTempPath(), REQUEST_FILE_NAME);

                // Append is false, so an existing request file is overwritten, not extended.
                using (TextWriter writer = new StreamWriter(pathToRequestFile, false))
                {
                    writer.Write(activationRequest);
                }
            }
            catch (Exception exception)
            {
                Log.Error(exception, "SaveActivationRequest - An error occurred in attempt to save request file");
            }

            return pathToRequestFile;
        }

        /// <summary>
        ///     Finds system by the serial number.
        /// </summary>
        /// <param name="serialNumber">Serial number of the system.</param>
        /// <param name="owner">Owner page.</param>
        /// <returns>System information.</returns>
        public Client.SystemInformation FindSystemInformationBySerialNumber(IPage owner, string serialNumber)
        {
            // Any exception from the sale service is logged and shown to the user, and the method
            // then returns null.
            try
            {
                return _saleService.FindSystemInformationBySerialNumber(serialNumber);
            }
            catch (Exception exception)
            {
                Log.Error(
                    exception,
                    $"Error while query sale service for system information by serial number {serialNumber}.");

                showSilentError(owner, StringResources.LicenseTool_ErrorWhilePreparingActivationRequest);
            }
            return null;
        }

        /// <summary>
        ///     Processes online activation.
        /// </summary>
        /// <param name="owner">Owner page.</param>
        /// <param name="productId">The product identifier.</param>
        /// <param name="isObvetixStartActivation">
        ///     true, when generation is requested for Obvetix Smart Start.
        /// </param>
        /// <param name="activationRequest">The request.</param>
        /// <returns>
        ///     A result state.
        /// </returns>
        public IState ProcessOnlineActivation(IPage owner, string productId, bool isObvetixStartActivation, string activationRequest)
        {
            string activationKey;
            try
            {
                // Only the lengths of the request and the key are logged, not their content.
                Log.Info($"ProcessOnlineActivation -  Key generation started: ProductId - '{productId}', IsObvetixStartActivation - {isObvetixStartActivation}, ActivationRequest length - {activationRequest?.Length ?? 0}.");
                // Only LocalizedException and WebException are handled below, each returning the
                // current state; other exception types are not caught in this method.
                activationKey = _saleService.GenerateKey(
                    productId,
                    isObvetixStartActivation,
                    activationRequest);
                Log.Info($"ProcessOnlineActivation - Key generation finished. Length of generated key - {(string.IsNullOrEmpty(activationKey) ? 0 : activationKey.Length)}.");
            }
            catch (LocalizedException exception)
            {
                return showErrorMessageAndGetCurrentState(owner, exception, exception.LocalizedMessage);
            }
            catch (System.Net.WebException exception)
            {
                return showErrorMessageAndGetCurrentState(
                    owner,
                    exception,
                    StringResources.LicenseTool_OnlineActivationError);
            }
            // Reached only when GenerateKey returned normally; the key is passed on even when it
            // is empty.
            return DistributeActivationKey(_currentState, activationKey, _blFacade, StatesFactory);
        }

        private IState showErrorMessageAndGetCurrentState(
            IPage owner,
            System.Exception exception,
            string localizedErrorMessage)
        {
            Log.Error(
                exception,
                "showErrorMessageAndGetCurrentState - Error during key generation. Returning to current state.");

            showSilentError(owner, localizedErrorMessage);

            // Returns the state passed in at construction instead of building a result state.
            return _currentState;
        }

        /// <summary>
        /// Public and static, so it takes the state, facade and factory as arguments instead of
        /// using instance fields.
        /// </summary>
        public static IState DistributeActivationKey(
            IState currentState,
            string activationKey,
            ILicenseBusinessLayerProvider businessLayerFacade,
            Factory.StatesFactory statesFactory)
        {
            // The returned flag becomes the success flag of the result state; domainStatus stays
            // null when distribution failed before any status was read.
            var result = processDistribution(businessLayerFacade, activationKey, out string status, out var domainStatus);
            var resultState = statesFactory.GetOperationResultState();
            resultState.SetStatus(status, StringResources.LicenseTool_ActivationResultHeader, result, domainStatus);

            return resultState;
        }

        /// <summary>
        /// Returns true on success. status receives the localized message for the result page, and
        /// domainStatus receives the per-node statuses when they could be read.
        /// </summary>
        internal static bool processDistribution(
            ILicenseBusinessLayerProvider blFacade,
            string activationKey,
            out string status,
            out IEnumerable<NodeLicenseStatus> domainStatus)
        {
            // Defaults assume success; each failure path below overwrites status.
            status = StringResources.LicenseTool_ActivationStatusOk;
            domainStatus = null;

            var hasError = false;

            try
            {
                blFacade.DistributeActivationKey(activationKey);
                domainStatus = getDomainStatusAfterActivation(blFacade);

                // Null means every attempt in getDomainStatusAfterActivation failed with an
                // RpcException.
                if (domainStatus == null)
                {
                    status = StringResources.LicenseTool_ActivationStatusError;
                    return false;
                }
                // hasError becomes true when the list is empty or no node has HasError set, and
                // that value is what the method returns as success. Example: nodes with HasError
                // false and false give true and keep the OK status, while one node with HasError
                // true gives false and the error status.
                hasError = domainStatus.IsNullOrEmpty() || domainStatus.All(node => !node.HasError);
                if (!hasError)
                {
                    status = StringResources.LicenseTool_ActivationStatusError;
                }
            }
            catch (Factory.LicenseStatusException exception)
            {
                // The exception message becomes the status text, and the method returns false
                // because hasError was never set.
                status = exception.Message;
            }

            catch (System.Exception ex)
            {
                // Any other failure, including a non-RPC exception from the status read, is
                // logged, gets the generic error status and returns false.
                Log.Error(
                    ex,
                    $"ProcessDistribution - Activation failed or the domain license status could not be verified. See inner exception.");
                status = StringResources.LicenseTool_ActivationStatusError;
            }

            return hasError;
        }

        private static IEnumerable<NodeLicenseStatus> getDomainStatusAfterActivation(
            ILicenseBusinessLayerProvider blFacade)
        {
            IEnumerable<NodeLicenseStatus> domainStatus;

            // Only RpcException triggers another attempt; any other exception leaves this method
            // and reaches processDistribution's general catch.
            for (var attempt = 1; attempt <= MAX_ATTEMPTS; attempt++)
            {
                try
                {
                    // ToList reads the whole sequence inside the try, so an RpcException raised
                    // during enumeration of a lazy sequence is retried as well.
                    domainStatus = blFacade.GetDomainStatus().ToList();
                    return domainStatus;
                }
                catch (RpcException rpcException)
                {
                    Log.Debug(
                        rpcException,
                        $"GetDomainStatus after activation attempt {attempt}/{MAX_ATTEMPTS} failed ({rpcException.StatusCode}).");

                    // There is no sleep after the last attempt, so 3 attempts give at most two 500
                    // ms waits.
                    if (attempt < MAX_ATTEMPTS)
                    {
                        Thread.Sleep(DELAY_MS);
                    }
                }
            }

            return null;
        }

        private static void showSilentError(IPage owner, string message)
        {
            // The call is marshalled to the UI thread through CallHelper, and the box is parented
            // to the form that hosts the owner page's content.
            CallHelper.SyncMarshalToUi(() => ExtendedMessageBox.ShowError(owner.Content.FindForm(), message));
        }
    }
}
