/*
 * Wizard state for changing the user name and password. On Next it validates the page input,
 * applies the requested changes through the security manager, writes the new user name to the
 * configuration file and returns to the mode choice page. Invalid input shows a warning, and a
 * failed change keeps the wizard on this page.
 */
using System.Threading.Tasks;

using DRAREREX.Application.LicenseTool.Contracts;
using DRAREREX.Application.LicenseTool.Factory;
using DRAREREX.Application.LicenseTool.Pages;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.UI.WinFormControls.Wizard.Contracts;
using DRAREREX.Framework.Utility.DependencyInjector;

using System.Windows.Forms;

namespace DRAREREX.Application.LicenseTool.States
{
  internal class ChangeCredentialsState : AbstractState<ChangeCredentialsPage>
  {
    /// <summary>
    /// Resolved on every Next request rather than in the constructor.
    /// </summary>
    private IConfigurationStorage _configurationStorage;

    public ChangeCredentialsState(ChangeCredentialsPage page, IState previousState,
      ILicenseBusinessLayerProvider businessLayerProvider, StatesFactory statesFactory)
      : base(page, previousState, statesFactory, businessLayerProvider)
    {
      Description = StringResources.ChangePasswordDialog_Caption;
      // Next starts disabled here.
      SetNextStateAvailability(false);
    }

    public override async ValueTask<IState> GetNextStateAsync()
    {
      _configurationStorage = ServiceLocator.GetInstance<IConfigurationStorage>();

      if (_configurationStorage == null)
        Log.Error(".ctor ServiceLocator.GetInstance<IConfigurationStorage>() == null");

      string warningMessage;

      // CheckInputedData supplies the warning text when validation fails.
      if (TypedPage.CheckInputedData(out warningMessage))
      {
        if (await changeCredentialsAsync())
        {
          saveViewFieldsToConfigFile();

          return StatesFactory.GetChooseLicenseUtilityModeState();
        }

        return this;
      }
      else
        ExtendedMessageBox.ShowWarning(TypedPage, warningMessage);

      return this;
    }

    private async Task<bool> changeCredentialsAsync()
    {
      bool usernameChanged = false;

      try
      {
        // The user name is changed before the password, and each change is attempted only when the
        // page flags it and the value is not blank.
        if (TypedPage.UsernameMustBeChanged && !string.IsNullOrWhiteSpace(TypedPage.Username))
        {
          await BusinessLayerProvider.MainSecurityManager.ChangeUsernameAsync(TypedPage.Username);
          usernameChanged = true;
        }

        if (TypedPage.PasswordMustBeChanged && !string.IsNullOrWhiteSpace(TypedPage.Password))
        {
          await BusinessLayerProvider.MainSecurityManager.ChangePasswordAsync(TypedPage.Password);
        }

        return true;
      }
      catch (System.Exception ex)
      {
        // Only the exception message is logged.
        Log.Error("changeCredentialsAsync: " + ex.Message);

        // The server already accepted the new name, so the config file must hold it.
        if (usernameChanged)
          saveViewFieldsToConfigFile();

        ExtendedMessageBox.ShowWarning(TypedPage, ex.Message);
        return false;
      }
    }

    private void saveViewFieldsToConfigFile()
    {
      // The user name is persisted only when the previous state is the login state, which is then
      // asked to refresh its user name from the file.
      var loginState = PreviousState as LoginState;

      if (loginState != null)
      {
        _configurationStorage.UserName = TypedPage.Username;
        _configurationStorage.Save();
        loginState.ResetUsernameFromConfigFileIfNeeded();
      }
    }
  }
}
