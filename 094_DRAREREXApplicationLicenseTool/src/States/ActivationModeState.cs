/*
 * Wizard state behind the activation-mode page: on Next it reads the action the user picked and
 * returns the state to move to. Loading a key and entering a serial number only navigate. Starting
 * activation and the upgrade path do work through the license business layer, run via DoAsync with
 * a progress message, and end in a request-save state or an operation-result state.
 */
using System;
using System.Threading.Tasks;

using DRAREREX.Application.LicenseTool.Factory;
using DRAREREX.Application.LicenseTool.Pages;
using DRAREREX.Application.LicenseTool.Services;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.WinFormControls.Wizard.Contracts;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.DependencyInjector;
using System.Linq;
using DRAREREX.Application.LicenseTool.Contracts;
using DRAREREX.Framework.UI.Utility;

namespace DRAREREX.Application.LicenseTool.States
{
  internal class ActivationModeState : AbstractState<ActivationModePage>
  {
    /// <summary>
    /// Provider passed in by the factory; supplies domain restrictions, the product id and
    /// activation requests.
    /// </summary>
    readonly ILicenseBusinessLayerProvider _businessLayerFacade;

    public ActivationModeState(ActivationModePage page, IState previousState, StatesFactory statesFactory, ILicenseBusinessLayerProvider bl)
      : base(page, previousState, statesFactory)
    {
      _businessLayerFacade = bl;
      Description = StringResources.LicenseTool_AdvancedMode_Description;
      // Next is enabled as soon as the state is created.
      SetNextStateAvailability(true);
    }

    public override async ValueTask<IState> GetNextStateAsync()
    {
      switch (TypedPage.Action)
      {
        case TypeOfAction.LoadActivationKey:
          return StatesFactory.GetLoadLicenseKeyState(this);

        case TypeOfAction.SerialNumberEnterMode:
          return StatesFactory.GetSerialNumberEnterState(this);

        case TypeOfAction.StartActivationMode:
          // A new helper is built for each start-activation request.
          ActivationHelper activationHelper = new ActivationHelper(this, _businessLayerFacade, StatesFactory);
          return await processStartActivationAsync(activationHelper);

        case TypeOfAction.SmartUpgradeActivationMode:
          return await processUpgradeActivationAsync();

        default:
          // An action this switch does not know is logged, and the wizard stays on the current
          // page.
          Log.Error(string.Format("Unknown value {0} for {1} type.", TypedPage.Action, typeof(TypeOfAction)));
          return this;
      }
    }

    private async Task<IState> processUpgradeActivationAsync()
    {
      try
      {
        // Materialized once, and only restrictions whose state is not NotConfigured are sent with
        // the request.
        var restrictions = _businessLayerFacade.GetDomainRestrictionsByDomainRestrictions().ToArray();
        var enableRestriction = restrictions.Where(restriction => restriction.State != HostRestrictionState.NotConfigured);


        string activationRequest = await
          DoAsync(() => _businessLayerFacade.GetActivationRequest(enableRestriction, _businessLayerFacade.ProductId), StringResources.LicenseTool_AsyncOperations_ActivationRequestGenerating);

        // A null or empty request ends in the failure result state without writing any file.
        if (String.IsNullOrEmpty(activationRequest))
          return StatesFactory.GetOperationResultState(StringResources.LicenseTool_OperationResult_ActivationFailed, StringResources.LicenseTool_OperationResult_EmptyRequestErrorDescription);

        var path = ActivationHelper.SaveActivationRequest(activationRequest);

        // An empty path from saving is reported with the same empty-request message.
        if (String.IsNullOrEmpty(path))
          return StatesFactory.GetOperationResultState(StringResources.LicenseTool_OperationResult_ActivationFailed, StringResources.LicenseTool_OperationResult_EmptyRequestErrorDescription);

        return StatesFactory.GetActivationRequestSaveState(this, path,
          StringResources.LicenseTool_ActivationRequestSavePage_BottomDescriptionNoKeyFormat("DRAREREX"));
      } 
      catch(Exception ex)
      {
        // Any exception in this path is logged, and the wizard stays on this page instead of
        // advancing.
        Log.Error(ex, "Error occurred when trying to switch to the next state.");
        return this;
      }
    }

    private async Task<IState> processStartActivationAsync(ActivationHelper activationHelper)
    {
      IState result;

      // Automatic activation is used only when the helper reports it available; otherwise a
      // request file is produced for manual activation.
      if (activationHelper.IsAutomaticActivationAvailable())
      {
        result = await DoAsync(() => activationHelper.PerformAutomaticActivation(TypedPage, true),
          StringResources.LicenseTool_AsyncOperations_ActivationInProgress);
        }
      else
      {
        string activationRequest = await DoAsync(() => activationHelper.GetActivationRequest(TypedPage),
          StringResources.LicenseTool_AsyncOperations_ActivationRequestGenerating);

        if (String.IsNullOrEmpty(activationRequest))
          return StatesFactory.GetOperationResultState(StringResources.LicenseTool_OperationResult_ActivationFailed, StringResources.LicenseTool_OperationResult_EmptyRequestErrorDescription);

        var path = ActivationHelper.SaveActivationRequest(activationRequest);

        result = StatesFactory.GetActivationRequestSaveState(this, path,
          StringResources.LicenseTool_ActivationRequestSavePage_BottomDescriptionFreeVersionFormat("licensing.example", FileSystemConsts.LICENSE_FULL_FILE_NAME));
      }

      // A null result, for example from automatic activation, becomes the generic
      // activation-failed result state.
      return result ?? StatesFactory.GetOperationResultState(StringResources.LicenseTool_OperationResult_ActivationFailed, StringResources.LicenseTool_OperationResult_ActivationFailedDescription);
    }
  }
}
