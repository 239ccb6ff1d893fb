/*
 * Runs the page where the user changes username and password. On Next it validates the input and
 * sends the requested changes to the security manager. On success it saves the username to
 * configuration storage and moves on to choosing the license utility mode. On a validation or
 * server failure it shows a warning and returns itself, keeping the user on this page. If the
 * previous state is a login state, that state is asked to reset its username from the config file
 * after each save. The configuration storage is fetched at the start of each Next, before any save
 * can need it.
 */
namespace DRAREREX.Application.BackupTool.States
{
    using System;
    using System.Threading.Tasks;
    using System.Windows.Forms;
    
    using DRAREREX.Application.BackupTool.Contracts;
    using DRAREREX.Application.BackupTool.Factory;
    using DRAREREX.Application.BackupTool.Pages;
    using DRAREREX.Framework.UI.LocalizableResources;
    using DRAREREX.Framework.UI.Utility;
    using DRAREREX.Framework.Utility.DependencyInjector;

    internal class ChangeCredentialsState : AbstractState<ChangeCredentialsPage>
    {
        private IConfigurationStorage _configurationStorage;

        public ChangeCredentialsState(ChangeCredentialsPage page, IState previousState,
            IBackupBusinessLayerProvider businessLayerProvider, StatesFactory statesFactory)
            : base(page, previousState, statesFactory, businessLayerProvider)
        {
            Description = StringResources.ChangePasswordDialog_Caption;
            SetNextStateAvailability(false);
        }

        public override async ValueTask<IState> GetNextStateAsync()
        {
            _configurationStorage = ServiceLocator.GetInstance<IConfigurationStorage>();

            if (_configurationStorage == null)
            {
                Log.Error(".ctor ServiceLocator.GetInstance<IConfigurationStorage>() == null");
            }

            // CheckInputedData returns the validation message through its out parameter, and the
            // server is called only when the check passes.
            if (TypedPage.CheckInputedData(out string message))
            {
                if (await changeCredentialsAsync())
                {
                    // The username is saved only once the server accepted it, so the stored
                    // username never gets ahead of the server.
                    saveViewFieldsToConfigFile();
                    return StatesFactory.GetChooseLicenseUtilityModeState(null);
                }

                // The warning for a failed server call was already shown inside
                // changeCredentialsAsync, so this branch only keeps the wizard on the same page.
                return this;
            }

            ExtendedMessageBox.ShowWarning(TypedPage, message, MessageBoxButtons.OK);
            return this;
        }
        

        /// <summary>
        /// The username is changed before the password. usernameChanged records whether that first
        /// call completed, so a failure in the password call can still persist the name the server
        /// accepted.
        /// </summary>
        private async Task<bool> changeCredentialsAsync()
        {
            bool usernameChanged = false;

            try
            {
                if (TypedPage.UsernameMustBeChanged)
                {
                    await BusinessLayerProvider.MainSecurityManager.ChangeUsernameAsync(TypedPage.Username);
                    usernameChanged = true;
                }

                if (TypedPage.PasswordMustBeChanged)
                {
                    await BusinessLayerProvider.MainSecurityManager.ChangePasswordAsync(TypedPage.Password);
                }
              
                return true;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Change credentials error");

                // The server already accepted the new name, so the config file must hold it.
                if (usernameChanged)
                    saveViewFieldsToConfigFile();

                ExtendedMessageBox.ShowWarning(TypedPage, ex.Message, MessageBoxButtons.OK);
              
                return false;
            }
        }

        /// <summary>
        /// Nothing is written unless the previous state is a LoginState, so a wizard entered from
        /// elsewhere never updates the stored username.
        /// </summary>
        private void saveViewFieldsToConfigFile()
        {
            if (PreviousState is LoginState lPreviousState)
            {
                _configurationStorage.UserName = TypedPage.Username;
                _configurationStorage.Save();
                lPreviousState.ResetUsernameFromConfigFileIfNeeded();
            }
        }
    }
}
