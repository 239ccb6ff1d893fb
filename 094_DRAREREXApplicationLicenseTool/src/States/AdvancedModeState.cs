/*
 * Wizard state for the advanced-mode page: on Next it maps the chosen action to another state from
 * the factory. Saving, loading and deleting a key and renaming the domain only navigate. Excluding
 * the host from its domain first asks for confirmation, then calls the business layer and ends on
 * an operation-result page.
 */
using System.Text;
using System.Threading.Tasks;

using DRAREREX.Application.LicenseTool.Factory;
using DRAREREX.Application.LicenseTool.Pages;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.UI.WinFormControls.Wizard.Contracts;

using System.Windows.Forms;
using System;
using DRAREREX.Application.LicenseTool.Contracts;

namespace DRAREREX.Application.LicenseTool.States
{
  internal class AdvancedModeState : AbstractState<AdvancedModePage>
  {
    /// <summary>
    /// Current domain name, passed on to the rename state.
    /// </summary>
    readonly string _domainName;

    public AdvancedModeState(AdvancedModePage page, IState previousState, StatesFactory statesFactory, string domainName)
      : base(page, previousState, statesFactory)
    {
      _domainName = domainName;
      Description = StringResources.LicenseTool_AdvancedMode_Description;
      SetNextStateAvailability(true);
    }

    public override async ValueTask<IState> GetNextStateAsync()
    {
      switch (TypedPage.Action)
      {
        case TypeOfAction.SaveActivationKey:
          return StatesFactory.GetSaveLicenseKeyState(this);

        case TypeOfAction.LoadActivationKey:
          return StatesFactory.GetLoadLicenseKeyState(this);

        case TypeOfAction.DeleteActivationKey:
          return StatesFactory.GetDeleteLicenseKeyState(this);

        case TypeOfAction.RenameDomain:
          return StatesFactory.GetRenameDomainState(this, _domainName);

        case TypeOfAction.ExcludeFromDomain:

          // Two newlines leave a blank line between the warning and the message.
          var messageSb = new StringBuilder(StringResources.DeviceConfiguration_ConfirmRemovingHostFromDomain_Warning + Environment.NewLine + Environment.NewLine);
          messageSb.Append(StringResources.DeviceConfiguration_ConfirmRemovingHostFromDomain_Message);
          var result = ExtendedMessageBox.ShowWarning(TypedPage, messageSb.ToString(), MessageBoxButtons.YesNo);
          // Any answer other than Yes, including closing the box, keeps the wizard on this page.
          if (result != DialogResult.Yes)
            return this;
          // Exclusion runs through DoAsync with a progress message, and its result state becomes
          // the next state.
          return await DoAsync(excludeFromDomain, StringResources.LicenseTool_AsyncOperations_ExcludingFromDomain);

        default:
          Log.Error(string.Format("Unknown value {0} for {1} type", TypedPage.Action, typeof(TypeOfAction)));
          return this;
      }
    }

    /// <summary>
    /// Uses the factory's business-layer facade, not a field of this state; if ExcludeFromDomain
    /// throws, no result state is built.
    /// </summary>
    private IState excludeFromDomain()
    {
      StatesFactory.BusinessLayerFacade.ExcludeFromDomain();
      var operationResultState = StatesFactory.GetOperationResultState();
      operationResultState.SetStatus(StringResources.LicenseTool_ExcludeFromDomainStatusOk, StringResources.HostTypeDescriptor_ExcludeServer);
      return operationResultState;
    }
  }
}
