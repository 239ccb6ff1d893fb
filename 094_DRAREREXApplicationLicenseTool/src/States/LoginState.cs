using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Norvivio.Bl;
using DRAREREX.Application.LicenseTool.Contracts;
using DRAREREX.Application.LicenseTool.Factory;
using DRAREREX.Application.LicenseTool.Pages;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Security;
using DRAREREX.BusinessLayer.NblServices.ClusterDiscovery;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.UI.WinFormControls.Wizard.Contracts;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.DependencyInjector;
using ConnectionFailedException = DRAREREX.BusinessLayer.Contracts.ConnectionFailedException;
using IConfigurationStorage = DRAREREX.Framework.UI.Utility.IConfigurationStorage;

namespace DRAREREX.Application.LicenseTool.States
{
    using Norvivio.Bl.Auth;

    using CredentialTraits = Norvivio.Bl.Auth.CredentialTraits;

    /// <summary>
    /// First page: server, user name and password. Next connects and logs in, then goes to the mode
    /// choice, or to the credentials change where the server asks for one.
    /// </summary>
    internal class LoginState : AbstractState<LoginPage>
    {
        private readonly LoginPage _loginPage;
        private readonly IHostNamesList _hostList;
        private readonly IConfigurationStorage _configurationStorage;

        private AuthenticationResult _authenticationResult;

        private CancellationTokenSource _searchingTokenSource;

        // Set once the discovered host list has filled the page, so the start-up wait can end.
        private readonly AutoResetEvent _hostListFilledEvent = new AutoResetEvent(false);

        public LoginState(LoginPage loginPage, StatesFactory statesFactory)
            : base(loginPage, null, statesFactory)
        {
            _configurationStorage = ServiceLocator.GetInstance<IConfigurationStorage>();
            if (_configurationStorage == null)
            {
                Log.Error(".ctor ServiceLocator.GetInstance<IConfigurationStorage>() == null");
            }
            _loginPage = loginPage;
            _loginPage.HandleCreated += loginPage_HandleCreated;
            _loginPage.HandleDestroyed += loginPage_HandleDestroyed;
            _loginPage.DiscoveryCluster += loginPage_DiscoveryCluster;
            _hostList = ServiceLocator.GetInstance<IHostNamesList>();
            _hostList.DiscoverHostsUpdated += hostNamesList_DiscoverHostsUpdated;
            initalizeConnectionView();
            SetNextStateAvailability(true);
        }

        public override async ValueTask<IState> GetNextStateAsync()
        {
            saveViewFieldsToConfigFile();
            destructBlProvider();
            var connectionNode = _loginPage.HostNode;
            if (connectionNode == null)
            {
                var hostName = (_loginPage.ClusterNodeName.IsNullOrEmpty() ? _loginPage.HostName : _loginPage.ClusterNodeName).Trim();
                if (hostName.Length > 0)
                {
                    connectionNode = ConnectionNode.CreateFromHostName(hostName);
                }
            }

            if (connectionNode == null)
            {
                return this;
            }

            var businessLayerProvider = await DoAsync(() => tryCreateAndConnectToBlProvider(connectionNode),
                StringResources.LicenseTool_AsyncOperations_ConnectingToServer);
            if (businessLayerProvider == null)
            {
                return this;
            }

            StatesFactory.BusinessLayerFacade = businessLayerProvider;

            IState result;
            var credentialTraits = _authenticationResult.CredentialTraits;
            if (credentialTraits.PasswordMustBeChanged || credentialTraits.UsernameMustBeChanged)
            {
                result = StatesFactory.GetChangeCredentialsState(null, credentialTraits,
                    _authenticationResult.GetForceChangeUserCredentialsDescription());
            }
            else if (credentialTraits.PasswordExpiresSoon &&
                     ExtendedMessageBox.Show(_loginPage, StringResources.ConnectionForm_FormCaptionText,
                         StringResources.ChangePasswordDialog_PasswordExpireSoon, MessageBoxIcon.Information, MessageBoxButtons.YesNo) == DialogResult.Yes)
            {
                result = StatesFactory.GetChangeCredentialsState(null, new CredentialTraits { PasswordMustBeChanged = true });
            }
            else
            {
                result = StatesFactory.GetChooseLicenseUtilityModeState(null);
            }

            TypedPage.Password = string.Empty;
            return result;
        }

        /// <summary>
        /// Reads the licence state from the server again, before the mode choice shows it.
        /// </summary>
        public void UpdateLicenseState()
        {
            StatesFactory.BusinessLayerFacade.UpdateLicense();
        }

        public void ResetUsernameFromConfigFileIfNeeded()
        {
            if (_configurationStorage != null && (_configurationStorage.UserName != TypedPage.UserName))
            {
                TypedPage.UserName = _configurationStorage.UserName;
            }
        }

        private void discoverCluster(string ip, string node)
        {
            if (ip == string.Empty)
                return;

            _loginPage.IsSearching = true;
            if (_searchingTokenSource != null)
            {
                _searchingTokenSource.Cancel();
                _searchingTokenSource.Dispose();
            }

            _searchingTokenSource = new CancellationTokenSource();
            Task.Factory.StartNew(() => ClusterNgpNodeDiscovery.Discover(ip), _searchingTokenSource.Token, TaskCreationOptions.None,
                                  TaskScheduler.Default).ContinueWith(task =>
                                      {
                                          if (task.IsFaulted && task.Exception != null)
                                          {
                                              Log.Error(task.Exception.InnerException, "discoverCluster");
                                              _loginPage.SetClusterNodes(new ConnectionNode[0], string.Empty);
                                              return;
                                          }
                                          _loginPage.SetClusterNodes(task.Result, node);
                                      },
                                  _searchingTokenSource.Token, TaskContinuationOptions.None, CallHelper.MainTaskScheduler);
        }

        private void loginPage_DiscoveryCluster(object sender, EventArgs e)
        {
            discoverCluster(_loginPage.HostName, string.Empty);
        }

        private void loginPage_HandleCreated(object sender, EventArgs e)
        {
            var parentForm = _loginPage.FindForm();
            if (parentForm != null)
            {
                parentForm.Shown += form_Shown;
            }
        }

        private void loginPage_HandleDestroyed(object sender, EventArgs e)
        {
            _hostList.DiscoverHostsUpdated -= hostNamesList_DiscoverHostsUpdated;
        }

        private async void form_Shown(object sender, EventArgs e)
        {
            await DoAsync(() => _hostListFilledEvent.WaitOne(15000), StringResources.LicenseTool_AsyncOperations_LoadingServersList);
        }

        private void hostNamesList_DiscoverHostsUpdated(object sender, EventArgs e)
        {
            _loginPage.SetHostNames(_hostList.ConnectionNodes);
            _hostListFilledEvent.Set();
        }

        private static void destructBlProvider()
        {
            var provider = ServiceLocator.GetInstanceOrDefault<ILicenseBusinessLayerProvider>();
            if (provider == null)
                return;
            ServiceLocator.UnregisterInstance(provider);
            provider.Dispose();
        }

        /// <summary>
        /// Connects and logs in; on success the provider is registered and returned, on failure the
        /// error is shown and null returned.
        /// </summary>
        private ILicenseBusinessLayerProvider tryCreateAndConnectToBlProvider(ConnectionNode hostNode)
        {
            LicenseBusinessLayerProvider businessLayerProvider = null;
            try
            {
                businessLayerProvider = new LicenseBusinessLayerProvider(hostNode);
                if (login(businessLayerProvider))
                {
                    ServiceLocator.RegisterInstance<ILicenseBusinessLayerProvider>(businessLayerProvider);
                    return businessLayerProvider;
                }
            }
            catch (UriFormatException ex)
            {
                processConnectionError(ex, StringResources.ConnectionForm_ConnectionErrorMessageFormat(StringResources.ConnectionForm_InvalidUri));
            }
            catch (ConnectionFailedException ex)
            {
                processConnectionError(ex, StringResources.ConnectionForm_ConnectionErrorMessageFormat(StringResources.ConnectionForm_ConnectionFailed));
            }
            catch (Exception ex)
            {
                processConnectionError(ex, StringResources.ConnectionForm_GeneralConnectionErrorMessage);
            }

            try
            {
                businessLayerProvider?.Dispose();
            }
            catch
            {
                // The connection error above is the one the operator sees.
            }
            return null;
        }

        private bool login(LicenseBusinessLayerProvider businessLayerProvider)
        {
            _authenticationResult = businessLayerProvider.Login(_loginPage);

            switch (_authenticationResult.AuthenticateCode)
            {
                case AuthenticateResponseEx.Types.EAuthenticateCode.Ok:
                case AuthenticateResponseEx.Types.EAuthenticateCode.PermittedWithPasswordToBeChanged:
                    return true;
                case AuthenticateResponseEx.Types.EAuthenticateCode.AuthFail:
                    Log.Error("Invalid user name or password.");
                    showErrorBox(StringResources.ConnectionForm_ConnectionErrorMessageFormat(StringResources.ConnectionForm_InvalidUserNameOrPassword));
                    break;
                case AuthenticateResponseEx.Types.EAuthenticateCode.AuthBlocked:
                    showErrorBox(StringResources.ConnectionForm_UserLocked);
                    break;
                case AuthenticateResponseEx.Types.EAuthenticateCode.IpCheckFail:
                    showErrorBox(StringResources.ConnectionForm_IpBlocked);
                    break;
                case AuthenticateResponseEx.Types.EAuthenticateCode.AlreadyLoggedIn:
                    showErrorBox(StringResources.ConnectionForm_AlreadyLoggedIn);
                    break;
            }

            return false;
        }

        private void processConnectionError(Exception exception, string errorMessage)
        {
            Log.Error(exception, "LoginState. Connection error");
            showErrorBox(errorMessage);
        }

        private void showErrorBox(string errorMessage)
        {
            TypedPage.SyncMarshalToUIThreadIfRequired(
              () =>
              ExtendedMessageBox.Show(TypedPage,
                StringResources.ConnectionForm_FormCaptionText, errorMessage,
                MessageBoxIcon.Hand, MessageBoxButtons.OK));
        }

        private void initalizeConnectionView()
        {
            if (_configurationStorage != null)
            {
                _loginPage.HostName = _configurationStorage.HostName.Address;
                _loginPage.UserName = _configurationStorage.UserName;
                _loginPage.ClusterNodeName = _configurationStorage.ClusterNodeName;
                if (_configurationStorage.ClusterNodeName != string.Empty)
                {
                    discoverCluster(_loginPage.HostName, _configurationStorage.ClusterNodeName);
                    _hostListFilledEvent.Set();
                }
            }
        }

        private void saveViewFieldsToConfigFile()
        {
            if (_configurationStorage != null)
            {
                _configurationStorage.HostName = HostName.FromString(_loginPage.HostName);
                _configurationStorage.UserName = _loginPage.UserName;
                _configurationStorage.ClusterNodeName = _loginPage.ClusterNodeName;
                _configurationStorage.Save();
            }
        }
    }
}
