/*
 * Runs the login page. It fills the fields from stored configuration, keeps the server dropdown
 * fed from a periodically updated host list, and searches cluster nodes in the background. On Next
 * it saves the fields and disposes any earlier provider, then resolves the chosen or typed node,
 * connecting and logging in inside a background operation. A successful login registers the
 * provider with the service locator and stores the authentication result, which GetNextStateAsync
 * then reads to choose between a credential-change state and the license utility mode state.
 * Failures show an error box and keep the wizard on this page.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Norvivio.Bl;
using DRAREREX.Application.BackupTool.Contracts;
using DRAREREX.Application.BackupTool.Factory;
using DRAREREX.Application.BackupTool.Pages;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Security;
using DRAREREX.BusinessLayer.NblServices.ClusterDiscovery;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.DependencyInjector;
using ConnectionFailedException = DRAREREX.BusinessLayer.Contracts.ConnectionFailedException;
using IConfigurationStorage = DRAREREX.Framework.UI.Utility.IConfigurationStorage;

namespace DRAREREX.Application.BackupTool.States
{
    using Norvivio.Bl.Auth;
    using Norvivio.Bl.Security;

    using CredentialTraits = Norvivio.Bl.Auth.CredentialTraits;

    internal class LoginState : AbstractState<LoginPage>
    {
        #region Fields

        private readonly LoginPage _loginPage;
        private readonly IHostNamesList _hostList; // discovering is periodical in this entity
        private readonly IConfigurationStorage _configurationStorage;

        /// <summary>
        /// Written by login during connection and read by GetNextStateAsync once the background
        /// operation returns, to see whether credentials must or should be changed.
        /// </summary>
        private AuthenticationResult _authenticationResult;

        private CancellationTokenSource _searchingTokenSource;

        // We need to finish search task -> OnDiscoverHostsUpdated handles join
        // shd servers cannot make room on init phase
        private readonly AutoResetEvent _hostListFilledEvent = new AutoResetEvent(false);

        #endregion

        #region Constructors

        public LoginState(LoginPage loginPage, StatesFactory statesFactory) : this(loginPage, null, statesFactory)
        {
        }

        /// <summary>
        /// A missing configuration storage is only logged; field loading and saving then do
        /// nothing. Handlers are attached before initalizeConnectionView runs, and Next is enabled
        /// at once because empty input is handled in GetNextStateAsync by staying on this page.
        /// </summary>
        public LoginState(LoginPage loginPage, IState previousState, StatesFactory statesFactory) : base(loginPage, previousState, statesFactory)
        {
            _configurationStorage = ServiceLocator.GetInstance<IConfigurationStorage>();
            if (_configurationStorage == null)
            {
                Log.Error(".ctor ServiceLocator.GetInstance<IConfigurationStorage>() == null");
            }
            _loginPage = loginPage.ArgumentNotNull("loginPage");
            _loginPage.HandleCreated += loginPage_HandleCreated;
            _loginPage.HandleDestroyed += loginPage_HandleDestroyed;
            _loginPage.DiscoveryCluster += loginPage_DiscoveryCluster;
            _hostList = ServiceLocator.GetInstance<IHostNamesList>();
            _hostList.DiscoverHostsUpdated += hostNamesList_DiscoverHostsUpdated;
            initalizeConnectionView();
            SetNextStateAvailability(true);
        }

        #endregion

        #region Methods

        public override async ValueTask<IState> GetNextStateAsync()
        {
            // Fields are saved before connecting so typed values persist even if the connection
            // fails, and a provider from an earlier login is unregistered and disposed so only the
            // new one can end up in the service locator.
            saveViewFieldsToConfigFile();
            destructBlProvider();
            var connectionNode = _loginPage.HostNode;
            var fromCluster = !_loginPage.ClusterNodeName.IsNullOrEmpty();
            if (connectionNode == null) // when user typed cluster name manually, IP-address, avoid hand dropdowns
            {
                // With no node picked from the list, the cluster node name wins over the host name
                // when it is filled; blank text after trimming leaves the node null and the state
                // stays put.
                var hname = (fromCluster ? _loginPage.ClusterNodeName : _loginPage.HostName).Trim();
                if (hname.Length > 0)
                {
                    connectionNode = ConnectionNode.CreateFromHostName(hname);
                }
            }

            if (connectionNode == null)
            {
                return this;
            }

            if (fromCluster)
            {
                // For a cluster node, the proxy server from configuration storage is applied to
                // the node before connecting.
                ProxyServerHelper.ApplySupervisorProxy(StatesFactory.ConfigurationStorage.ProxyServer, new[] {connectionNode});
            }

            // The lambda yields the license utility mode state only when the provider connected
            // and no credential change is demanded; otherwise it yields this state, which the
            // credential checks below may still replace.
            var result = await DoAsync(() =>
            {
                if (tryCreateAndConnectToBlProvider(connectionNode, out var businessLayerProvider))
                {
                    StatesFactory.InitAllStates();
                    StatesFactory.BusinessLayerProvider = businessLayerProvider;
                    if (!_authenticationResult.CredentialTraits.PasswordMustBeChanged && !_authenticationResult.CredentialTraits.UsernameMustBeChanged)
                        return StatesFactory.GetChooseLicenseUtilityModeState(this);
                }
                return this;
            }, StringResources.LicenseTool_AsyncOperations_ConnectingToServer);

            // With no provider on the factory the wizard stays on the login page, any error having
            // been shown during the attempt.
            if (StatesFactory.BusinessLayerProvider == null)
            {
                return this;
            }

            IState nextState;
            // A forced username or password change takes priority; an expiring password leads to
            // the change page only when the user answers Yes to the notice, and then a traits
            // object demanding a password change is built with an empty message.
            if (_authenticationResult.CredentialTraits.PasswordMustBeChanged ||
                _authenticationResult.CredentialTraits.UsernameMustBeChanged)
            {
                var stateMessage = _authenticationResult.GetForceChangeUserCredentialsDescription();
                nextState = StatesFactory.GetChangeCredentialsState(this, _authenticationResult.CredentialTraits,
                    stateMessage);
            }
            else if (_authenticationResult.CredentialTraits.PasswordExpiresSoon &&
                     ExtendedMessageBox.ShowInfo(_loginPage, StringResources.ChangePasswordDialog_PasswordExpireSoon) ==
                     DialogResult.Yes)
            {
                var credentialTraits = new CredentialTraits { PasswordMustBeChanged = true };

                nextState = StatesFactory.GetChangeCredentialsState(this, credentialTraits, "");
            }
            else
            {
                nextState = result;
            }

            // The password field is cleared on every outcome that reaches here, and the fields are
            // saved a second time only when the wizard actually leaves this page.
            TypedPage.Password = string.Empty;
            if (nextState != this)
                saveViewFieldsToConfigFile();

            return nextState;
        }

        /// <summary>
        /// Starts a background cluster node search for the given address and hands the result to
        /// the page on the main task scheduler, preselecting node; an empty address does nothing.
        /// The token of any earlier search is cancelled and disposed first, and since the
        /// continuation is tied to that token, an older search whose continuation has not started
        /// no longer overwrites the node list.
        /// </summary>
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
                                          // A faulted search is logged and leaves the page with an
                                          // empty node list and no selection.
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
            // Raised by the page; the current host name text is searched with no node preselected.
            discoverCluster(_loginPage.HostName, string.Empty);
        }

        private void loginPage_HandleCreated(object sender, EventArgs e)
        {
            // Subscribes to Shown on the form holding the page, if there is one, so the host list
            // wait begins once that form is displayed.
            var parentForm = _loginPage.FindForm();
            if (parentForm != null)
            {
                parentForm.Shown += form_Shown;
            }
        }

        private void loginPage_HandleDestroyed(object sender, EventArgs e)
        {
            // Detaches from the host list so its periodic updates stop reaching a page whose
            // handle is gone.
            _hostList.DiscoverHostsUpdated -= hostNamesList_DiscoverHostsUpdated;
        }

        private async void form_Shown(object sender, EventArgs e)
        {
            // Shows the loading-servers progress while waiting up to 15000 milliseconds for the
            // host list event; the wait ends early once the event has been set and otherwise gives
            // up after the timeout.
            await DoAsync(() => _hostListFilledEvent.WaitOne(15000), StringResources.LicenseTool_AsyncOperations_LoadingServersList);
        }

        private void hostNamesList_DiscoverHostsUpdated(object sender, EventArgs e)
        {
            // Pushes the current nodes into the dropdown and releases a pending wait in
            // form_Shown; as an AutoResetEvent, one Set releases one wait or stays signalled until
            // the next wait.
            _loginPage.SetHostNames(_hostList.ConnectionNodes);
            _hostListFilledEvent.Set();
        }

        private static void destructBlProvider()
        {
            // Removes a provider registered by an earlier successful login from the service
            // locator before disposing it; with none registered it returns at once.
            var provider = ServiceLocator.GetInstanceOrDefault<IBackupBusinessLayerProvider>();
            if (provider == null)
                return;
            ServiceLocator.UnregisterInstance(provider);
            provider.Dispose();
        }

        /// <summary>
        /// Returns true only when login succeeds and the provider reports a connection, and only
        /// then registers it as IBackupBusinessLayerProvider. Every other path, whether a refused
        /// login, a provider that is not connected, or an exception, falls through to dispose the
        /// provider, ignore errors from disposing, and return false with a null out value.
        /// </summary>
        private bool tryCreateAndConnectToBlProvider(ConnectionNode hostNode,
          out BackupBusinessLayerProvider businessLayerProvider)
        {
            businessLayerProvider = null;
            try
            {
                businessLayerProvider = new BackupBusinessLayerProvider(hostNode);
                var loggedIn = login(businessLayerProvider);

                if (loggedIn)
                {
                    if (!businessLayerProvider.IsConnected)
                    {
                        Log.Error("Server not belongs to domain.");
                        showErrorBox(StringResources.ConnectionForm_ConnectionErrorMessageFormat(
                          StringResources.ConnectionForm_ServerNotInDomain));
                    }
                    else
                    {
                        ServiceLocator.RegisterInstance<IBackupBusinessLayerProvider>(businessLayerProvider);
                        return true;
                    }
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
            catch (System.IO.FileNotFoundException ex)
            {
                // FileNotFoundException and FileLoadException derive from IOException, so their
                // handlers must stay above the IOException one to get the unknown-error text
                // instead of the disk space message.
                processConnectionError(ex, StringResources.ConnectionForm_UnknownError);
            }
            catch (TypeLoadException ex)
            {
                processConnectionError(ex, StringResources.ConnectionForm_UnknownError);
            }
            catch (System.IO.FileLoadException ex)
            {
                processConnectionError(ex, StringResources.ConnectionForm_UnknownError);
            }
            catch (System.IO.IOException ex)
            {
                processConnectionError(ex,
                  StringResources.ConnectionForm_ConnectionErrorMessageFormat(
                    StringResources.ConnectionForm_InvalidDiskSpace));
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
                // everything is ok, it's end of operations
            }
            businessLayerProvider = null;
            return false;
        }

        private bool login(BackupBusinessLayerProvider businessLayerProvider)
        {
            // Stores the authentication result and maps its code to success. Ok also requires
            // settings setup access, otherwise an insufficient-rights box is shown;
            // PermittedWithPasswordToBeChanged succeeds without that check, leaving the change to
            // GetNextStateAsync. Each refusal listed shows its own message, and any other code
            // returns false silently.
            _authenticationResult = businessLayerProvider.Login(_loginPage.UserName,
              _loginPage.Password, _loginPage);
            var result = false;

            switch (_authenticationResult.AuthenticateCode)
            {
                case AuthenticateResponseEx.Types.EAuthenticateCode.Ok:
                    if (!businessLayerProvider.MainSecurityManager.CheckAccess(EFeatureAccess.FeatureAccessSettingsSetup))
                    {
                        showErrorBox(StringResources.BackupTool_RightsNotEnough);
                    }
                    else
                    {
                        result = true;
                    }
                    break;
                case AuthenticateResponseEx.Types.EAuthenticateCode.AuthFail:
                    Log.Error("Invalid user name or password.");
                    showErrorBox(StringResources.ConnectionForm_ConnectionErrorMessageFormat(StringResources.ConnectionForm_InvalidUserNameOrPassword));
                    break;
                case AuthenticateResponseEx.Types.EAuthenticateCode.PermittedWithPasswordToBeChanged:
                    result = true;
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

            return result;
        }

        private void processConnectionError(Exception exception, string errorMessage)
        {
            // Logs the exception, then shows the message chosen by the caller.
            Log.Error(exception, "LoginState. Connection error");
            showErrorBox(errorMessage);
        }

        private void showErrorBox(string errorMessage)
        {
            // Error boxes are raised from the background connection work, so the message box is
            // marshalled to the page's UI thread when needed.
            TypedPage.SyncMarshalToUIThreadIfRequired(
              () =>
              ExtendedMessageBox.Show(TypedPage,
                StringResources.ConnectionForm_FormCaptionText, errorMessage,
                MessageBoxIcon.Hand, MessageBoxButtons.OK));
        }

        private void initalizeConnectionView()
        {
            // Copies stored host, user and cluster node names into the page; a stored cluster node
            // name starts a search for that node on the stored host and sets the host list event,
            // so the wait in form_Shown returns without waiting for discovery.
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
            // Writes the page's host, user and cluster node names back to storage and saves them;
            // without storage nothing happens.
            if (_configurationStorage != null)
            {
                _configurationStorage.HostName = HostName.FromString(_loginPage.HostName);
                _configurationStorage.UserName = _loginPage.UserName;
                _configurationStorage.ClusterNodeName = _loginPage.ClusterNodeName;
                _configurationStorage.Save();
            }
        }

        public void ResetUsernameFromConfigFileIfNeeded()
        {
            // Puts the stored username back into the page when the page shows a different one;
            // without storage it does nothing.
            if (_configurationStorage != null && (_configurationStorage.UserName != TypedPage.UserName))
            {
                TypedPage.UserName = _configurationStorage.UserName;
            }
        }
        #endregion
    }
}
