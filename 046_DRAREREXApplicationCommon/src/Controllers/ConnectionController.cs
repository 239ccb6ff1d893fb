/*
 * Runs the client login flow. It builds the connection form and fills it from auto-logon options,
 * remember-me data or stored settings, then on Connect discovers cloud or cluster nodes, creates
 * the root collection and the business layer provider through a load sequence, authenticates, and
 * checks domain membership, client version, licensing and system integrity before raising
 * Connected. Errors go through processConnectionError. When the sponsor host connection broke, a
 * reconnection form and a BackgroundWorker wait for the server and retry a bounded number of
 * times. State shared in fields (tokens, the 2FA state, the cached cloud check, the last main
 * node) links the steps, and cleanBusinessObjects runs before each attempt so earlier objects are
 * unloaded.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Net;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reflection;
using System.Security;
using System.ServiceProcess;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Norvivio.Bl.Auth;
using Norvivio.Bl.Domain;
using Norvivio.Bl.Events;
using Norvivio.Bl.License;
using Norvivio.Bl.Package;
using DynamicData;
using DynamicData.Kernel;
using DRAREREX.BusinessLayer.Configuration;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.BusinessLayer.Contracts.Configuration.Settings;
using DRAREREX.BusinessLayer.Contracts.Domain.Component;
using DRAREREX.BusinessLayer.Contracts.Security;
using DRAREREX.BusinessLayer.Model;
using DRAREREX.BusinessLayer.NblServices.ClusterDiscovery;
using DRAREREX.BusinessLayer.Utility;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.BaseUtils.WindowsRegistry;
using DRAREREX.Framework.UI.Contracts.WinFormsControls;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.OEM;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.UI.WinFormControls;
using DRAREREX.Framework.UI.WinFormControls.ChangeCredentials;
using DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.DeviceConfigurationDialog;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.Contracts;
using DRAREREX.Framework.Utility.DependencyInjector;
using DRAREREX.Framework.Utility.Portability;
using DRAREREX.Framework.Utility.Shutdown;
using DRAREREX.System.Video.Contracts.Controllers;
using DRAREREX.System.Video.Contracts.Controllers.Monitor;
using DRAREREX.System.Video.Contracts.Controls.Monitor.Board.EventFilters;
using DRAREREX.System.Video.Controllers.Monitor.BoardController.EventFilters;

namespace DRAREREX.Application.Common.Controllers
{
	internal sealed partial class ConnectionController
	{
		/// <summary>
		/// Exception type that carries only a message and adds no data of its own to Exception.
		/// </summary>
		private class AllDomainsOfflineException : Exception
		{
			public AllDomainsOfflineException(string message) : base(message)
			{
			}
		}

		/// <summary>
		/// Records which side asked for a second factor. doDiscoverCloudAsync sets CloudRequired
		/// when the cloud login reports Is2FARequired, so the next cloud login goes through
		/// LoginWith2FAAsync. processConnectionError, the cancel handler and
		/// resetStateAndShowConnectionView put it back to None.
		/// </summary>
		private enum Connection2FAState
		{
			None = 0,
			CloudRequired = 1,
			ServerRequired = 2,
		}


		/// <summary>
		/// Limit checked in serverCheckingProcessCompleted. The counter starts at 0 and is
		/// incremented once per retry, so five retries run and the sixth completed wait gives up
		/// and shows the general connection error.
		/// </summary>
		private const int MAX_RECONNECTION_ATTEMPTS = 5;

		private IConnectionForm _connectionView;
		private Form _reconnectionForm;
		private Form _logoffForm;

		/// <summary>
		/// Lets connectionView_FormShown try an automatic connection only once. The first show
		/// clears it, and only ResetAndShowConnectionView sets it again, after a broken sponsor
		/// host connection.
		/// </summary>
		private bool _allowAutoConnect = true;

		/// <summary>
		/// Copied from _password in applyConnectionViewFieldsToConfig after a successful login.
		/// tryReconnect puts it back into the view so the automatic reconnect can authenticate
		/// again.
		/// </summary>
		private string _reconnectionPassword;
		private IBusinessLayerProvider _businessLayerProvider;
		private IRootCollection _rootCollection;

		/// <summary>
		/// True while an attempt runs. It drives the Connect and Cancel button states, the wait
		/// cursor, the cancel caption and whether the reconnection form shows progress.
		/// </summary>
		private bool _isConnecting;

		private static ILogger Log => DRAREREX.Framework.BaseUtils.Logging.Log.WithContext<ConnectionController>();
		private readonly IConfigurationStorage _configurationStorage;
		private readonly IApplicationFormFactory _appFormFactory;
		private readonly AutomaticConnectionOptions _isAutoLogonOptions;
		private readonly RememberMeOptions _rememberMeOptions;
		private readonly ClientConnectionOptions _clientConnectionOptions;
		/// <summary>
		/// Set to wake waitUntilTimeoutOrCancel before its timeout when the server check is
		/// cancelled. As an auto-reset event, each Set releases a single wait.
		/// </summary>
		private readonly AutoResetEvent _cancelEvent = new AutoResetEvent(false);
		private readonly IHostNamesList _hostNamesList;

		private readonly bool _isUsingNativeShell;

		private DemoCheckResult _demoCheckResult;
		private readonly Bitmap _overrideBackground;

		/// <summary>
		/// Set when the user closes the reconnection form with nothing connected. It then blocks
		/// both auto logon and remember-me auto connect until ResetAndShowConnectionView clears it
		/// after a broken sponsor host connection.
		/// </summary>
		private bool _isAutoLogonFinished;
		/// <summary>
		/// True during the final iteration of the auto connect loop. autoLogonActive becomes false
		/// then, so that attempt's error is shown to the user.
		/// </summary>
		private bool _isAutoLogonLastAttempt;
		/// <summary>
		/// True only while the auto connect loop in connectionView_FormShown runs; its finally
		/// block clears it together with the last-attempt flag.
		/// </summary>
		private bool _autoLogonUsed;

		/// <summary>
		/// Set by the provider's ConnectionToSponsorHostBroken event. It makes
		/// resetStateAndShowConnectionView start the reconnection flow instead of the login form,
		/// and makes createBusinessObjectsAsync keep retrying instead of rethrowing.
		/// reconnectionForm_Closed and the retry limit clear it.
		/// </summary>
		private bool _connectionWasBroken;
		/// <summary>
		/// True while no connection form is open. setConnectionView builds a new form only when
		/// this is true or the form is null. It starts true so the first call creates one.
		/// </summary>
		private bool _connectionViewWasClosed;
		/// <summary>
		/// Holds the pending cloud token refresh. Assigning a new Disposable replaces the previous
		/// timer, and the object is added to the load sequence, so unloading stops further
		/// refreshes.
		/// </summary>
		private SerialDisposable _updateAuthTokenDisposable;
		private readonly LoadSequence _loadSequence;
		/// <summary>
		/// Token shared by cluster discovery and direct connection tests. It is created lazily,
		/// disposed by cancelConnectionToken and set to null after a resumed connection.
		/// </summary>
		private CancellationDisposable _searchingTokenSource;
		/// <summary>
		/// Main node of the most recent attempt. createBusinessObjectsAsync puts it first in the
		/// host order, and the server check uses it to choose its wait length and to decide whether
		/// to watch the local service.
		/// </summary>
		private ConnectionNode _lastMainConnectedNode;
		private readonly CloudConnectionHelper _cloudHelper;
		private CloudCredential _cloudCredentials;
		private int _reconnectionAttemptCount;
		private ChangeCredentialsControl _changeCredentialsControl;

		private BackgroundWorker _serverCheckingThread;

		private string _userName;
		private string _password;
		/// <summary>
		/// Hosts written as remember-me data for non-cloud connections by
		/// getRememberMeHostsForStorage.
		/// </summary>
		private List<ConnectionNode> _connectionSelectedHosts;

		/// <summary>
		/// Cached dialog answers for one attempt: null means the dialog is still to be shown, and a
		/// stored answer is reused without asking again. connectionView_ConnectClicked clears all
		/// three before a fresh attempt.
		/// </summary>
		private DialogResult? _integrityDialogueResult;
		private DialogResult? _demoLicenseDialogueResult;
		private DialogResult? _updateClientVersionDialogueResult;

		private readonly bool _isExternalSetup;

		private Connection2FAState _connection2FAState;
		private string _secondFactorSessionId;

		/// <summary>
		/// Cached outcome of checkCloudConnectionAsync. connectionView_HostnameChanged clears it so
		/// the next check asks the cloud again.
		/// </summary>
		private bool? _cloudConnectionLastCheckResult;
		/// <summary>
		/// Cancellation for the running attempt. The cancel handler checks for null to choose
		/// between aborting the attempt and closing the form.
		/// </summary>
		private CancellationDisposable _connectionToken;

		/// <summary>
		/// Validity of the change-credentials editors. A field the server does not require to
		/// change starts valid, and Connect is enabled only when both flags are true.
		/// </summary>
		private bool _isUsernameValid;
		private bool _isPasswordOrConfirmValid;

		/// <summary>
		/// Only stores dependencies and creates option objects; no form exists until
		/// ResetAndShowConnectionView. The cloud helper is registered in the service locator for
		/// other code and unregistered in processCancelClick. In external setup, the management
		/// API's authenticate event starts externalLogin.
		/// </summary>
		internal ConnectionController(Bitmap overrideBackground, IConfigurationStorage configurationStorage, IApplicationFormFactory appFormFactory)
		{
			_overrideBackground = overrideBackground;
			_configurationStorage = Guard.ArgumentNotNull(configurationStorage, nameof(configurationStorage));
			_appFormFactory = Guard.ArgumentNotNull(appFormFactory, nameof(appFormFactory));
			_connectionViewWasClosed = true;

			_isUsingNativeShell = ShellManager.IsUsingNativeShell;
			_loadSequence = new LoadSequence(this);
			_isAutoLogonOptions = new AutomaticConnectionOptions();
			_rememberMeOptions = new RememberMeOptions();
			_clientConnectionOptions = new ClientConnectionOptions();
			_isAutoLogonFinished = false;

			_hostNamesList = ServiceLocator.GetInstance<IHostNamesList>();
			_isExternalSetup = AppEnvironment.IsExternalSetup;

			_cloudHelper = new CloudConnectionHelper();
			ServiceLocator.RegisterInstance(_cloudHelper);

			if (_isExternalSetup)
			{
				ServiceLocator.GetInstance<IManagementApi>().OnAuthenticate += (o, args) => externalLogin(args.Data);
			}

			resetReconnectionAttempt();
		}

		public event EventHandler Connected;
		public event EventHandler CloseRequested;

		/// <summary>
		/// Called once the connection succeeded. It hides the form, clears the connecting flag,
		/// then detaches all handlers and closes the form through removeConnectionView. In external
		/// setup it also reports readiness to the management API with an empty message.
		/// </summary>
		public void HideConnectionView()
		{
			_connectionView.Hide();
			Log.Debug("ApplyConnection method, connection is successfully, controller connected");
			_isConnecting = false;

			removeConnectionView();

			if (_isExternalSetup)
			{
				ServiceLocator.GetInstance<IManagementApi>().SetReady(true, "");
			}
		}

		public async Task AdviseChangeUserPasswordAsync(IWin32Window owner)
		{
			string description = null;
			ISecurityManager securityManager = _businessLayerProvider.MainSecurityManager;
			// An empty password is validated only to get the policy's requirement text in
			// description; the boolean result is ignored.
			securityManager.UserAccountPolicy.ValidatePassword(string.Empty, out description);

			IChangeCredentialsForm ccDialog = _appFormFactory.CreateChangeCredentialsForm(_overrideBackground);
			ccDialog.SecurityManager = securityManager;
			ccDialog.Requirements = description;
			// The current password is requested only when the security manager is already
			// authenticated.
			ccDialog.RequestCurrentPassword = securityManager.IsAuthenticated;

			if (ccDialog.ShowDialog(owner) == DialogResult.OK)
			{
				try
				{
					// Failures of the change are shown as a warning on the connection view and are
					// not rethrown to the caller.
					await changePasswordAsync(ccDialog.Password);
				}
				catch (Exception exception)
				{
					ExtendedMessageBox.ShowWarning(_connectionView, exception.Message);
				}
			}
		}

		/// <summary>
		/// True during an automatic attempt that is not the last one, and processConnectionError
		/// then stays silent. With MaxReconnectAttempts of 3, errors from attempts 1 and 2 are
		/// hidden and only attempt 3's error is displayed.
		/// </summary>
		private bool autoLogonActive => _autoLogonUsed && !_isAutoLogonLastAttempt && !_isAutoLogonFinished;

		private bool isServerCheckingThreadRunning => _serverCheckingThread?.IsBusy ?? false;

		/// <summary>
		/// Auto logon needs the option enabled, auto logon not yet finished, and at least one
		/// configured host.
		/// </summary>
		private bool shouldUseAutoLogon => _isAutoLogonOptions.AutoLogon && !_isAutoLogonFinished && _isAutoLogonOptions.HostNames.Any();

		/// <summary>
		/// Remember-me auto connect requires auto logon to be off, so the two modes never both
		/// start on form show. It also needs stored data with a non-empty host list and a
		/// configuration that allows remembering the password.
		/// </summary>
		private bool shouldUseRememberMeAutoConnect
			=> !_isAutoLogonOptions.AutoLogon &&
			   !_isAutoLogonFinished &&
			   _configurationStorage.AllowRememberPassword &&
			   _rememberMeOptions.HasData &&
			   _rememberMeOptions.HostNames != null &&
			   _rememberMeOptions.HostNames.Any();

		private IApplicationEnvironment AppEnvironment => ServiceLocator.GetInstance<IApplicationEnvironment>();

		/// <summary>
		/// Returns at once while an open form exists, so repeated calls reuse it. Otherwise it
		/// creates the form, wires the handlers that removeConnectionView later detaches, centers
		/// the form on the start screen and fills it. Auto-logon data wins over remember-me data,
		/// which wins over stored host settings. With exactly one selected host that names a
		/// cluster node, discovery runs in the background to fill the node list, except after a
		/// broken sponsor host connection.
		/// </summary>
		private void setConnectionView(bool isConnectionToSponsorHostBroken)
		{
			if (!_connectionViewWasClosed && _connectionView != null)
			{
				return;
			}

			_connectionViewWasClosed = false;
			_connectionView = _appFormFactory.CreateConnectionForm(_overrideBackground);
			_connectionView.CancelClicked += connectionView_CancelClicked;
			_connectionView.ConnectClicked += connectionView_ConnectClicked;
			_connectionView.ProxySettingsChanged += connectionView_ProxySettingsChanged;
			_connectionView.DiscoveryCluster += connectionView_DiscoveryCluster;
			_connectionView.HostnameChanged += connectionView_HostnameChanged;
			_connectionView.FormShown += connectionView_FormShown;
			_connectionView.FormClosed += connectionView_FormClosed;

			_connectionView.UserName = _configurationStorage.UserName;
			_connectionView.StartPosition = FormStartPosition.Manual;
			_connectionView.Location = VideoHelper.CalculateLocationOfCenteredControl(AppEnvironment.StartApplicationScreen.Bounds, _connectionView.Size);

			Version version = getClientVersion();
			_connectionView.Version = "v." + version;

			if (!_isExternalSetup)
			{
				// Options are reread for each new form. In external setup they are skipped because
				// externalLogin supplies the login data.
				_isAutoLogonOptions.LoadSettingsFromConfig();
				_rememberMeOptions.LoadSettingsFromConfig();
				_clientConnectionOptions.LoadSettingsFromConfig();
			}

			_connectionView.AddPreferredHosts(_clientConnectionOptions.PreferredConnections);
			_connectionView.AddHostCollection(_hostNamesList.ConnectionNodes);
			_hostNamesList.DiscoverHostsUpdated += hostNamesList_DiscoverHostsUpdated;

			// Remember password is offered only when the configuration allows it and auto logon is
			// off, because auto logon already supplies stored credentials.
			_connectionView.AllowRememberPassword = _configurationStorage.AllowRememberPassword && !_isAutoLogonOptions.AutoLogon;

			if (_isAutoLogonOptions.AutoLogon)
			{
				setAutoLogonSelectedHosts();
				_connectionView.UserName = _isAutoLogonOptions.Login;
				_connectionView.Password = _isAutoLogonOptions.Password;
				_connectionView.RememberPassword = true;
				_connectionView.ShowPasswordLettersButton = false;
				// Discovery is skipped when auto logon will connect by itself on form show.
				if (_connectionView.SelectedHosts.Count == 1 &&
					!isConnectionToSponsorHostBroken &&
					!shouldUseAutoLogon)
				{
					var selectedHost = _connectionView.SelectedHosts[0];
					if (!string.IsNullOrEmpty(selectedHost.ClusterNodeName))
					{
						// The task is not awaited. The node list fills later while the form is
						// already visible.
						discoverCloudOrClusterAsync(selectedHost.HostName, selectedHost.ClusterNodeName);
					}
				}

				return;
			}

			if (_rememberMeOptions.HasData)
			{
				applyRememberMeToConnectionView();
				if (_connectionView.SelectedHosts.Count == 1 &&
					!isConnectionToSponsorHostBroken)
				{
					var selectedHost = _connectionView.SelectedHosts[0];
					if (!string.IsNullOrEmpty(selectedHost.ClusterNodeName))
					{
						discoverCloudOrClusterAsync(selectedHost.HostName, selectedHost.ClusterNodeName);
					}
				}

				return;
			}

			// Fallback with neither auto logon nor remember-me data: the stored host name and
			// port.
			string mainHostName = _configurationStorage.HostName.Address;
			int mainHostPort = _configurationStorage.HostName.PortOrDefault;
			if (!string.IsNullOrEmpty(_configurationStorage.ClusterNodeName))
			{
				var mainHostNode = new ConnectionNode(mainHostName, _configurationStorage.ClusterNodeName, resolveClusterNodeUrl);
				_connectionView.SelectedHosts = new List<ConnectionNode>() { mainHostNode };
				// For a stored cluster node, discovery runs only when the cloud check fails,
				// because discoverIfClusterConnectionAsync always passes false for the cloud flag.
				discoverIfClusterConnectionAsync(mainHostName, _configurationStorage.ClusterNodeName);
			}
			else if (_isAutoLogonOptions.HostNames.Count > 0)
			{
				// Auto logon is off at this point, but any configured auto logon hosts are still
				// used to prefill the host list.
				setAutoLogonSelectedHosts();
			}
			else
			{
				// A plain host without a cluster node needs no discovery.
				var mainHostNode = new ConnectionNode(mainHostName, "", mainHostPort, "");
				_connectionView.SelectedHosts = new List<ConnectionNode>() { mainHostNode };
			}
		}

		private void setRememberMeSelectedHosts()
		{
			// Nodes that name a cluster node are rebuilt with resolveClusterNodeUrl so their URL
			// is resolved from the cluster address. Other nodes are kept as stored.
			_connectionView.SelectedHosts = _rememberMeOptions.HostNames.Select(connectionNode =>
				string.IsNullOrEmpty(connectionNode.ClusterNodeName) ?
					connectionNode :
					new ConnectionNode(
						connectionNode.HostName,
						connectionNode.ClusterNodeName, resolveClusterNodeUrl)).ToList();
				// The saved main host is moved to the front so it is tried first.
				_connectionView.MoveHostToFirstIndex(_rememberMeOptions.HostName);
		}

		private void applyRememberMeToConnectionView()
		{
			if (_rememberMeOptions.HasData)
			{
				setRememberMeSelectedHosts();
				_connectionView.UserName = _rememberMeOptions.Login;
				_connectionView.Password = _rememberMeOptions.Password;
				_connectionView.RememberPassword = true;
				_connectionView.ShowPasswordLettersButton = false;
			}
			else
			{
				_connectionView.RememberPassword = false;
			}
		}

		/// <summary>
		/// Used before the form is shown again. It rereads remember-me data and the remember
		/// option, and leaves the fields alone when auto logon controls them. It does nothing in
		/// external setup or without a form.
		/// </summary>
		private void reloadRememberMeOnConnectionView()
		{
			if (_isExternalSetup || _connectionView == null)
			{
				return;
			}

			_rememberMeOptions.LoadSettingsFromConfig();
			_connectionView.AllowRememberPassword = _configurationStorage.AllowRememberPassword && !_isAutoLogonOptions.AutoLogon;

			if (_isAutoLogonOptions.AutoLogon)
			{
				return;
			}

			applyRememberMeToConnectionView();
		}

		private void setAutoLogonSelectedHosts()
		{
			// Same node rebuilding as setRememberMeSelectedHosts, but from the auto logon options
			// and with their MainHostName moved first.
			_connectionView.SelectedHosts = _isAutoLogonOptions.HostNames.Select(connectionNode =>
				string.IsNullOrEmpty(connectionNode.ClusterNodeName) ?
					connectionNode :
					new ConnectionNode(
						connectionNode.HostName,
						connectionNode.ClusterNodeName, resolveClusterNodeUrl)).ToList();
			_connectionView.MoveHostToFirstIndex(_isAutoLogonOptions.MainHostName);
		}

		private static string resolveClusterNodeUrl(string nodeName, string clusterAddress)
		{
			return ClusterNgpNodeDiscovery.ResolveClusterNodeUrl(nodeName, clusterAddress);
		}

		/// <summary>
		/// Detaches every handler attached in setConnectionView, plus the host list event, so later
		/// events don't reach a closed form. It then closes the form and any reconnection form.
		/// </summary>
		private void removeConnectionView()
		{
			if (_connectionView != null)
			{
				_hostNamesList.DiscoverHostsUpdated -= hostNamesList_DiscoverHostsUpdated;
				_connectionView.CancelClicked -= connectionView_CancelClicked;
				_connectionView.ProxySettingsChanged -= connectionView_ProxySettingsChanged;
				_connectionView.ConnectClicked -= connectionView_ConnectClicked;
				_connectionView.DiscoveryCluster -= connectionView_DiscoveryCluster;
				_connectionView.HostnameChanged -= connectionView_HostnameChanged;
				_connectionView.FormClosed -= connectionView_FormClosed;
				_connectionView.FormShown -= connectionView_FormShown;
				closeConnectionForm();
				_connectionView = null;
			}

			if (_reconnectionForm != null)
			{
				_reconnectionForm.Close();
				_reconnectionForm = null;
			}
		}

		private void closeConnectionForm()
		{
			ServiceLocator.UnregisterInstance(_connectionView);
			// CanBeClosed is set to true before Close; resetControllerStateFields otherwise ties
			// it to the native shell flag.
			_connectionView.CanBeClosed = true;
			_connectionView.Close();
		}

		/// <summary>
		/// After a broken sponsor host connection, auto logon and auto connect are enabled again so
		/// the form can reconnect without user input.
		/// </summary>
		internal void ResetAndShowConnectionForm(bool isConnectionToSponsorHostBroken = false)
		{
			if (isConnectionToSponsorHostBroken)
			{
				_isAutoLogonFinished = false;
				_allowAutoConnect = true;
			}

			setConnectionView(isConnectionToSponsorHostBroken);
			resetStateAndShowConnectionView();
		}

		/// <summary>
		/// Unloads everything the load sequence holds and closes the logoff form if one is open.
		/// </summary>
		internal void ResetState()
		{
			cleanBusinessObjects();
			tryCloseLogoffForm();
		}

		/// <summary>
		/// Only one logoff form exists at a time. In external setup, the management API is marked
		/// not ready and its stored login and password are cleared.
		/// </summary>
		internal void ShowLogoff()
		{
			if (_logoffForm != null)
			{
				return;
			}

			showLogoffForm();

			if (_isExternalSetup)
			{
				var mngAPI = ServiceLocator.GetInstance<IManagementApi>();
				mngAPI.SetReady(false, "");
				mngAPI.Login = string.Empty;
				mngAPI.Password = string.Empty;
			}
		}

		private void showLogoffForm()
		{
			Action action = () =>
			{
				_logoffForm = _appFormFactory.CreateLogoffForm();
				_logoffForm.StartPosition = FormStartPosition.Manual;
				_logoffForm.Location = VideoHelper.CalculateLocationOfCenteredControl(AppEnvironment.StartApplicationScreen.Bounds, _logoffForm.Size);
				_logoffForm.Show();
			};

			// Runs on the UI thread and blocks the caller until the form has been shown.
			CallHelper.SyncMarshalToUiIfRequired(action);
		}

		internal string LogoffReason;

		/// <summary>
		/// _lastMainConnectedNode is cleared so a manual attempt starts from the view's host order.
		/// A running server wait is stopped: CancelAsync alone would not end WaitOne early, so the
		/// event is set as well.
		/// </summary>
		private async Task<bool> applyConnectionAsync()
		{
			_lastMainConnectedNode = null;

			if (isServerCheckingThreadRunning)
			{
				_serverCheckingThread.CancelAsync();
				_cancelEvent.Set();
			}

			Log.Info("Current client version is " + _connectionView.Version);

			return await connectToServerAsync(30).ConfigureAwait(false);
		}

		private void businessLayerProvider_ConnectionToSponsorHostBroken(object sender, EventArgs e)
		{
			Log.Info("Received ConnectionToSponsorHostBroken event");
			_connectionWasBroken = true;
		}

		private void resetReconnectionAttempt()
		{
			_reconnectionAttemptCount = 0;
		}

		/// <summary>
		/// True when the attempt uses exactly the auto logon hosts, in the same order as
		/// SequenceEqual requires, and the same credentials. saveConfiguration then does not store
		/// them as remember-me data.
		/// </summary>
		private bool isAutoLogonDataUsed => _isAutoLogonOptions.AutoLogon
			&& _isAutoLogonOptions.HostNames.SequenceEqual(_connectionView.SelectedHosts)
			&& _isAutoLogonOptions.Login == _userName
			&& _isAutoLogonOptions.Password == _password;

		/// <summary>
		/// For each root in the collection, every time its connection turns true, this attaches a
		/// LicenseStatusChanged handler. An expired license shows the demo notice and then forces
		/// shutdown. An unavailable license service or an inactive domain adds a notification panel
		/// message. A demo license while some root is invalid shows the demo notice, and Cancel
		/// there closes the main form. All UI work is marshalled to the UI thread asynchronously.
		/// </summary>
		private void subscribeToLicenseChange()
		{
			_rootCollection.Roots.Connect()
				.SubscribeMany(root => root.ConnectedChanged
					.Where(isConnected => isConnected)
					.Subscribe(_ =>
					{
						root.License.LicenseStatusChanged += (sender, args) =>
						{
							var status = args.Data.Item1.Status_;
							if (status.In(LicenseServiceEvent.Types.EStatus.LicenseExpired, LicenseServiceEvent.Types.EStatus.DemoExpired))
							{
								Action expiredAction = () =>
								{
									var currentRoots = _rootCollection.Roots;
									// Cleared so the notice is shown again instead of reusing an
									// earlier answer.
									_demoLicenseDialogueResult = null;
									showDemoNoticeIfNeeded(currentRoots);
									forceShutdownOnLicenseExpiration(root, status);
								};

								CallHelper.AsyncMarshalToUiIfRequired(expiredAction);
								return;
							}

							if (status == LicenseServiceEvent.Types.EStatus.LsUnavailable
								|| args.Data.Item2 == LicenseServiceEvent.ValueOneofCase.AnyInactive)
							{
								var notificationPanelManager = ServiceLocator.GetInstance<INotificationPanelManager>();
								if (notificationPanelManager == null)
								{
									return;
								}

								// The inactive-domain text has its line breaks replaced by spaces
								// so it fits one panel line, and is filled with the domain display
								// name and the license end date. The unavailable-service text
								// starts with the current time.
								string message = args.Data.Item2 == LicenseServiceEvent.ValueOneofCase.AnyInactive
									? string.Format(
										StringResources.ToBeExpiredNoticeForm_AnyInactiveNoticeText.Replace(Environment.NewLine, " "),
										root.DomainDisplayName,
										root.License.EndsAt.ToShortDateString())
									: string.Format("{0:G} {1}", DateTime.Now, StringResources.NotificationService_LicenseServiceEvent_LsUnavailableFormat(root.DomainDisplayName));
								notificationPanelManager.AddMessage(message, false, true, false);
								return;
							}

							var roots = _rootCollection.Roots;
							// The demo notice is shown only when some root has an invalid license
							// and this root itself is a demo.
							if (!anyRootsWithInvalidLicense(roots) || !root.License.IsDemo)
							{
								return;
							}

							Action demoAction = () =>
							{
								_demoLicenseDialogueResult = null;
								if (showDemoNoticeIfNeeded(roots) == DemoCheckResult.BackToLoginScreen)
								{
									ServiceLocator.GetInstanceOrDefault<IMainFormController>()?.ForceFormClose();
								}
							};

							CallHelper.AsyncMarshalToUiIfRequired(demoAction);
						};
					}))
				.Subscribe();
		}

		/// <summary>
		/// Prefers closing the main form through its controller. Without a controller, it exits the
		/// WinForms application directly.
		/// </summary>
		private void forceShutdownOnLicenseExpiration(IRootContainer root, LicenseServiceEvent.Types.EStatus status)
		{
			Log.Info($"License expired (status: {status}) for domain '{root.DomainDisplayName}'. Forcing client shutdown.");
			var mainFormController = ServiceLocator.GetInstanceOrDefault<IMainFormController>();
			if (mainFormController != null)
			{
				mainFormController.ForceFormClose();
				return;
			}

			global::System.Windows.Forms.Application.Exit();
		}

		/// <summary>
		/// Runs after each server wait. A cancelled wait does nothing. At the retry limit,
		/// reconnection stops and the login form shows with the error text kept. Otherwise the
		/// counter is incremented, and an exception-free wait starts a new connectToServerAsync
		/// that is not awaited; an exception stored by the worker is shown instead.
		/// </summary>
		private void serverCheckingProcessCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			if (e.Cancelled)
			{
				return;
			}

			updateViewForCurrentControllerState();

			if (_reconnectionAttemptCount >= MAX_RECONNECTION_ATTEMPTS)
			{
				_connectionWasBroken = false;
				resetReconnectionAttempt();
				// hideProgress is false so the error text set just after stays visible.
				resetStateAndShowConnectionView(true, false);
				var canceledException = new OperationCanceledException(StringResources.ConnectionForm_GeneralConnectionErrorMessage);
				processConnectionError(canceledException, canceledException.Message);
				return;
			}

			Interlocked.Increment(ref _reconnectionAttemptCount);

			if (e.Result == null)
			{
				connectToServerAsync(30);
				return;
			}

			var exception = (Exception)e.Result;
			processConnectionError(exception, exception.Message);
		}

		private void startServerCheckingThread()
		{
			if (isServerCheckingThreadRunning)
			{
				return;
			}

			_serverCheckingThread = new BackgroundWorker();
			_serverCheckingThread.DoWork += serverCheckingProcess;
			_serverCheckingThread.WorkerSupportsCancellation = true;
			_serverCheckingThread.RunWorkerCompleted += serverCheckingProcessCompleted;
			_serverCheckingThread.RunWorkerAsync();
		}

		/// <summary>
		/// Runs on the worker thread. For a local host without a cluster node, it polls the host
		/// service every 100 ms until the service runs, then waits the reconnect delay; remote
		/// hosts only wait. Cancellation sets e.Cancel. Any other exception is stored in e.Result
		/// for serverCheckingProcessCompleted to report.
		/// </summary>
		private void serverCheckingProcess(object sender, DoWorkEventArgs e)
		{
			try
			{
				if (isLocalServerConnect())
				{
					using (var serviceController = new ServiceController("DRAREREX_Host_Service"))
					{
						try
						{
							while (serviceController.Status != ServiceControllerStatus.Running)
							{
								if (isServerCheckingCancelled())
								{
									e.Cancel = true;
									break;
								}

								Thread.Sleep(100);
								// Refresh is required because ServiceController caches Status
								// between reads.
								serviceController.Refresh();
							}
						}
						catch (InvalidOperationException exception)
						{
							// A failed status query is logged and the wait still follows, so the
							// retry goes on.
							Log.Error(exception, "Service check status error.");
						}
						catch (NotImplementedException)
						{
							Log.Debug("Service status checking is not implemented for the current system.");
						}

						if (!e.Cancel && waitUntilTimeoutOrCancel())
						{
							e.Cancel = true;
						}
					}
				}
				else if (waitUntilTimeoutOrCancel())
				{
					e.Cancel = true;
				}
			}
			catch (Exception exception)
			{
				e.Result = exception;
			}
		}

		/// <summary>
		/// Waits 5 s when the last main node was a cluster node, otherwise 30 s, and returns
		/// earlier when _cancelEvent is set. The result reports cancellation, not whether the
		/// timeout elapsed.
		/// </summary>
		private bool waitUntilTimeoutOrCancel()
		{
			var lastNode = _lastMainConnectedNode;
			int timeout = lastNode != null && !string.IsNullOrEmpty(lastNode.ClusterNodeName) ? 5000 : 30000;
			_cancelEvent.WaitOne(timeout);
			return isServerCheckingCancelled();
		}

		private bool isServerCheckingCancelled()
		{
			// A missing reconnection form also counts as cancelled, because
			// reconnectionForm_Closed clears it when the user ends reconnection.
			return _serverCheckingThread.CancellationPending || _reconnectionForm == null;
		}

		/// <summary>
		/// Disables Connect at once so a second click can't start a parallel attempt. With the
		/// change-credentials screen open, it validates and applies the new credentials first, and
		/// on failure re-enables the editors and the button. When roots from the earlier login
		/// still exist, that connection is resumed instead of starting a new one. Otherwise cached
		/// dialog answers are cleared so a fresh attempt asks again.
		/// </summary>
		private async void connectionView_ConnectClicked(object sender, EventArgs e)
		{
			_connectionView.IsButtonConnectEnabled = false;
			_connectionView.MaskPasswordInput();

			if (_changeCredentialsControl != null)
			{
				_changeCredentialsControl.DisableEditors();

				string error = null;
				if (!_changeCredentialsControl.CheckInputedData(out error))
				{
					ExtendedMessageBox.ShowWarning(_connectionView, error);
					_changeCredentialsControl.EnableEditors();
					_connectionView.IsButtonConnectEnabled = true;
					return;
				}

				if (!await applyNewCredentialsAsync())
				{
					_changeCredentialsControl.EnableEditors();
					_connectionView.IsButtonConnectEnabled = true;
					return;
				}

				_changeCredentialsControl = null;
				_connectionView.SwitchToConnection();

				if (_rootCollection?.Roots.Count > 0)
				{
					await resumeConnectionAfterCredentialsChangeAsync();
					return;
				}
			}

			_integrityDialogueResult = null;
			_demoLicenseDialogueResult = null;
			_updateClientVersionDialogueResult = null;
			await applyConnectionAsync();
		}

		/// <summary>
		/// Only the Default proxy mode resets the proxy settings. A SecurityException is reported
		/// as a connection error with the proxy failure message.
		/// </summary>
		private void connectionView_ProxySettingsChanged(object sender, EventArgs e)
		{
			try
			{
				if (_configurationStorage.ProxyServer.ProxyMode == ProxyServerSettings.EProxyMode.Default)
				{
					ProxyServerHelper.ResetProxyServerSettings();
				}
			}
			catch (SecurityException exception)
			{
				processConnectionError(exception, StringResources.ConnectionForm_ConnectionErrorMessageFormat(StringResources.ConnectionForm_ProxySettingsFailed));
			}
		}

		/// <summary>
		/// Prefers an online service node, then any online node, then the first node. First throws
		/// when ClusterNodes is empty.
		/// </summary>
		private ConnectionNode getPreferredNode()
		{
			return _connectionView.ClusterNodes.FirstOrDefault(n => n.IsService && n.IsOnline)
					?? _connectionView.ClusterNodes.FirstOrDefault(n => n.IsOnline)
					?? _connectionView.ClusterNodes.First();
		}

		/// <summary>
		/// Completes the pending second-factor session with supervisor credentials; the session id
		/// is cleared once the call returns. Wrong user, wrong supervisor and a supervisor needing
		/// 2FA each become an AccessDeniedException with its own message. The 2FA case is reported
		/// under the general Error code. Any code other than Ok, PasswordExpiringSoon or
		/// ChangePasswordRequired also fails.
		/// </summary>
		private async Task connectToDomainBySupervisorApprovalAsync(string supervisorUserName, string supervisorPassword, int deadlineSeconds, CancellationToken token)
		{
			var result = await _rootCollection.ConnectBySupervisorApproval(_secondFactorSessionId,
				supervisorUserName, supervisorPassword, deadlineSeconds, token);
			_secondFactorSessionId = null;
			IRootContainer mainRoot = _rootCollection.MainRoot;
			switch (result.AuthenticateCode)
			{
				case AuthenticateResponseEx.Types.EAuthenticateCode.FailureUserNotFound:
					throw new AccessDeniedException(result.AuthenticateCode, StringResources.ConnectionForm_InvalidUserNameOrPassword);
				case AuthenticateResponseEx.Types.EAuthenticateCode.Supervisor:
					throw new AccessDeniedException(result.AuthenticateCode, StringResources.ConnectionForm_WrongSupervisor);
				case AuthenticateResponseEx.Types.EAuthenticateCode.Supervisor2FaRequired:
					throw new AccessDeniedException(AuthenticateResponseEx.Types.EAuthenticateCode.Error, StringResources.ConnectionForm_Supervisor2FANotSupported);
			}

			if (result.AuthenticateCode != AuthenticateResponseEx.Types.EAuthenticateCode.Ok
				&& result.AuthenticateCode != AuthenticateResponseEx.Types.EAuthenticateCode.PasswordExpiringSoon
				&& result.AuthenticateCode != AuthenticateResponseEx.Types.EAuthenticateCode.ChangePasswordRequired)
			{
				throw new AccessDeniedException(result.AuthenticateCode, StringResources.ConnectionForm_ConnectionFailed);
			}

			// A main root whose domain membership isn't confirmed, or that has no domain name, is
			// rejected as an invalid sponsor host.
			if (!await verifyBelongsToDomainAsync(mainRoot, mainRoot.ConnectionNode) || mainRoot.DomainName == null)
			{
				throw new InvalidSponsorHostException();
			}

			await checkClientVersionAsync(mainRoot);

			switch (result.AuthenticateCode)
			{
				case AuthenticateResponseEx.Types.EAuthenticateCode.Ok:
				case AuthenticateResponseEx.Types.EAuthenticateCode.PasswordExpiringSoon:
					// The must-change flags open the change-credentials screen, which throws
					// ChangePasswordException and stops the attempt. A password that merely
					// expires soon only prompts the user.
					if (result.CredentialTraits.PasswordMustBeChanged || result.CredentialTraits.UsernameMustBeChanged)
					{
						forceChangeUserCredentials(result);
					}
					else if (result.CredentialTraits.PasswordExpiresSoon)
					{
						adviseChangeUserPassword(result);
					}

					break;
				case AuthenticateResponseEx.Types.EAuthenticateCode.ChangePasswordRequired:
					forceChangeUserCredentials(result);
					break;
			}
		}

		/// <summary>
		/// Sends the password field's current text together with the pending session id, then runs
		/// the same domain, version and credential checks as connectToDomainAsync.
		/// </summary>
		private async Task connectToDomainBy2FAAsync(int deadlineSeconds, CancellationToken token)
		{
			var result = await _rootCollection.ConnectBy2FA(_secondFactorSessionId, _connectionView.Password, deadlineSeconds, token);
			_secondFactorSessionId = null;
			IRootContainer mainRoot = _rootCollection.MainRoot;
			if (!await verifyBelongsToDomainAsync(mainRoot, mainRoot.ConnectionNode) || mainRoot.DomainName == null)
			{
				throw new InvalidSponsorHostException();
			}

			await checkClientVersionAsync(mainRoot);

			switch (result.AuthenticateCode)
			{
				case AuthenticateResponseEx.Types.EAuthenticateCode.Ok:
					if (result.CredentialTraits.PasswordMustBeChanged || result.CredentialTraits.UsernameMustBeChanged)
					{
						forceChangeUserCredentials(result);
					}
					else if (result.CredentialTraits.PasswordExpiresSoon)
					{
						adviseChangeUserPassword(result);
					}

					break;
				case AuthenticateResponseEx.Types.EAuthenticateCode.ChangePasswordRequired:
					forceChangeUserCredentials(result);
					break;
			}
		}
		/// <summary>
		/// Plain login with the credentials stored in _userName and _password, followed by the
		/// domain check, the version check and credential handling.
		/// </summary>
		private async Task connectToDomainAsync(int deadlineSeconds, CancellationToken token)
		{
			var result = await _rootCollection.ConnectAsync(_userName, _password, deadlineSeconds, token);
			IRootContainer mainRoot = _rootCollection.MainRoot;
			if (!await verifyBelongsToDomainAsync(mainRoot, mainRoot.ConnectionNode) || mainRoot.DomainName == null)
			{
				throw new InvalidSponsorHostException();
			}

			await checkClientVersionAsync(mainRoot);

			switch (result.AuthenticateCode)
			{
				case AuthenticateResponseEx.Types.EAuthenticateCode.Ok:
					if (result.CredentialTraits.PasswordMustBeChanged || result.CredentialTraits.UsernameMustBeChanged)
					{
						forceChangeUserCredentials(result);
					}
					else if (result.CredentialTraits.PasswordExpiresSoon)
					{
						adviseChangeUserPassword(result);
					}

					break;
				case AuthenticateResponseEx.Types.EAuthenticateCode.ChangePasswordRequired:
					forceChangeUserCredentials(result);
					break;
			}
		}

		/// <summary>
		/// The main node goes first, then the others, in a reactive source list. A cloud main node
		/// forces cross-system mode and starts domain status polling and token refresh. Both are
		/// added to the load sequence before the root collection, so unloading stops them together
		/// with it.
		/// </summary>
		private void createRootCollection(ConnectionNode mainNode, IEnumerable<ConnectionNode> otherNodes)
		{
			var nodes = new EnumerableSourceList<ConnectionNode>();
			nodes.Add(mainNode);
			nodes.AddRange(otherNodes);
			var crossSystem = _isAutoLogonOptions.CrossSystem;
			if (mainNode.ConnectToCloud)
			{
				crossSystem = true;
				_loadSequence.Add(watchCloudDomainsStatus(mainNode, nodes));
				// The earlier refresh holder is disposed first so its pending timer stops.
				_updateAuthTokenDisposable?.Dispose();
				_updateAuthTokenDisposable = new SerialDisposable();
				scheduleCloudTokenUpdate(mainNode.HostName, mainNode.CloudConnectionData.CloudCredential, nodes);
				_loadSequence.Add(_updateAuthTokenDisposable);
			}

			_rootCollection = new RootCollection(nodes, crossSystem);
			_loadSequence.Add(_rootCollection);
		}

		/// <summary>
		/// Checks every 10 s. Concat runs the checks one after another without overlap. On an
		/// error, the whole sequence is resubscribed after 10 s, which restarts the interval.
		/// </summary>
		private IDisposable watchCloudDomainsStatus(ConnectionNode mainNode, ISourceList<ConnectionNode> connectionNodes)
		{
			return Observable.Interval(TimeSpan.FromSeconds(10))
				.Select(_ => Observable.FromAsync(token => checkCloudDomainsStatusAsync(mainNode, connectionNodes, token)))
				.Concat()
				.RetryWithBackOff<Unit, Exception>((ex, count) => TimeSpan.FromSeconds(10))
				.Subscribe();
		}

		/// <summary>
		/// Syncs the node list with the domains the cloud reports. Index 0, the main node, is never
		/// removed or replaced. Other nodes are removed when their domain is gone and replaced when
		/// their status changed, and new domains are appended. For example, list [M, A, B] with
		/// cloud result [A with new status, C] becomes [M, A', C].
		/// </summary>
		private async Task checkCloudDomainsStatusAsync(ConnectionNode mainNode, ISourceList<ConnectionNode> connectionNodes, CancellationToken token)
		{
			var result = await getDomainsAsync(mainNode.HostName, token);

			var mainHostNode = result.FirstOrDefault(n => n.CloudConnectionData.DomainId == mainNode.CloudConnectionData.DomainId);
			if (mainHostNode is not null)
			{
				// Always set main node to the first position
				result.Remove(mainHostNode);
				result.Insert(0, mainHostNode);
			}

			// Duplicate domain ids make ToDictionary throw, which fails this check; the retry in
			// watchCloudDomainsStatus then resubscribes after 10 s.
			var newItems = result.ToDictionary(node => node.CloudConnectionData.DomainId);

			connectionNodes.Edit(innerList =>
			{
				var snapshot = innerList.AsArray();
				var forRemove = new List<ConnectionNode>();
				for (int index = 1; index < snapshot.Length; index++)
				{
					var node = snapshot[index];
					if (!newItems.TryGetValue(node.CloudConnectionData.DomainId, out var newNode))
					{
						forRemove.Add(node);
					}
					else if (newNode.CloudConnectionData.Status != node.CloudConnectionData.Status)
					{
						innerList[index] = newNode;
					}
				}

				// Compared by DomainId only, so domains already in the snapshot, including the
				// main node's, are not added twice.
				var newForAdd = newItems.Values.Except(snapshot, new ExpressionEqualityComparer<ConnectionNode>(
					(x, y) => x.CloudConnectionData.DomainId == y.CloudConnectionData.DomainId));
				innerList.Remove(forRemove);
				innerList.AddRange(newForAdd);
			});
		}

		/// <summary>
		/// Schedules the refresh at two thirds of the token's remaining lifetime. A token with 60
		/// minutes left is refreshed 40 minutes from now, 20 minutes before expiry. No refresh is
		/// scheduled when the token can't be parsed.
		/// </summary>
		private void scheduleCloudTokenUpdate(string hostName, CloudCredential cloudCredential, ISourceList<ConnectionNode> connectionNodes)
		{
			if (!CloudConnectionHelper.TryParseTokenInfo(cloudCredential.AccessToken, out var tokenInfo))
			{
				return;
			}

			// Subtracts one third of the remaining time from the expiry time.
			var refreshTime = tokenInfo.ExpAtUtc.AddTicks(-(tokenInfo.ExpAtUtc - DateTime.UtcNow).Ticks / 3);
			Log.Info($"Cloud token expires at {tokenInfo.ExpAtUtc}. Next token update {refreshTime}");

			_updateAuthTokenDisposable.Disposable = Observable.Timer(refreshTime)
				.Select(_ => Observable.FromAsync(token => updateCloudTokenAsync(hostName, cloudCredential, connectionNodes, token)))
				.Concat()
				.RetryWithBackOff<Unit, Exception>((ex, count) => TimeSpan.FromSeconds(10))
				.Subscribe();
		}

		/// <summary>
		/// Stores the new credentials, rewrites every node with the same host, port and cluster
		/// name but updated cloud data, then schedules the next refresh from the new token. The
		/// chain continues until the holder is disposed.
		/// </summary>
		private async Task updateCloudTokenAsync(string hostName, CloudCredential cloudCredential, ISourceList<ConnectionNode> connectionNodes, CancellationToken token)
		{
			var updatedCreds = await _cloudHelper.RefreshTokenAsync(hostName, cloudCredential, token);
			_cloudCredentials = updatedCreds;

			connectionNodes.Edit(innerList =>
			{
				var domains = innerList.AsArray().Select(node => node.CloudConnectionData).ToArray();
				for (int index = 0; index < domains.Length; index++)
				{
					// The data object is updated in place, and a new ConnectionNode is also
					// written back at the same index so the source list reports a change.
					domains[index].CloudCredential = updatedCreds;
					innerList[index] = new ConnectionNode(
						innerList[index].HostName,
						innerList[index].Port,
						innerList[index].ClusterNodeName,
						domains[index]);
				}
			});

			scheduleCloudTokenUpdate(hostName, updatedCreds, connectionNodes);
		}

		private Version getClientVersion()
		{
			return Assembly.GetEntryAssembly().GetName().Version;
		}

		/// <summary>
		/// Skipped on Unix. It compares the entry assembly version with the sponsor host's server
		/// version. Only when the client is older and the install type is not server-client does it
		/// ask the server for a package, offering the update if the package is newer. Errors are
		/// logged and rethrown so the attempt fails.
		/// </summary>
		private async Task checkClientVersionAsync(IRootContainer root)
		{
			if (PortabilityUtils.IsRunUnderUnix)
			{
				return;
			}

			try
			{
				PlatformInfo sh = root.DomainComponentCollections.GetSponsorHost().PlatformInfo;

				Log.Info($"Sponsor host '{sh.NodeName}' has version - {sh.ServerVersion}");
				Version clientVersion = getClientVersion();

				if (clientVersion < sh.ServerVersion && !RegistryHelper.IsServerClientInstallType())
				{
					CheckPackageAvailabilityResponse package = await root.InstallationPackageService.CheckPackageAvailabilityAsync().ConfigureAwait(true);
					if (!package.IsEmpty && clientVersion < package.Version)
					{
						await updateClientVersionAsync(root, clientVersion, package).ConfigureAwait(true);
					}
				}
			}
			catch (Exception exception)
			{
				Log.Error(exception, "Error in checkClientVersion");
				throw;
			}
		}

		/// <summary>
		/// The dialog is shown once per attempt and its answer reused. Yes downloads the package
		/// with progress text, starts PackageInstall.exe with the quoted package path, closes the
		/// login and throws OperationCanceledException to stop the attempt. Cancel throws the same
		/// exception. Any other answer returns and the connection continues with the current
		/// client.
		/// </summary>
		private async Task updateClientVersionAsync(IRootContainer root, Version clientVersion, CheckPackageAvailabilityResponse package)
		{
			string message =
				string.Format(StringResources.ConnectionForm_DifferentServerVersionSoUpgrade,
					$"IntellectX {clientVersion}",
					$@"{package.ProductName} {package.Version}" +
					Environment.NewLine);

			Log.Warn(message);

			if (!_updateClientVersionDialogueResult.HasValue)
			{
				_updateClientVersionDialogueResult = ExtendedMessageBox.Show(_connectionView, StringResources.Global_ErrorCaption, message, MessageBoxIcon.Error, MessageBoxButtons.YesNoCancel);
			}

			switch (_updateClientVersionDialogueResult ?? DialogResult.OK)
			{
				case DialogResult.Yes: // Update client button
					string packageHolder = await root.InstallationPackageService.DownloadInstallerPackageAsync(
						package,
						(progress) =>
						{
							showLoadingForm(string.Format("{0} {1}%",
								StringResources.DetectorEventInfoControl_SnapshotLoadingStatus, progress));
						}).ConfigureAwait(true);

					try
					{
						Log.Info("Execute installer package.");
						Process.Start(new ProcessStartInfo(PathUtility.GetUtilityPath("PackageInstall.exe"))
						{
							Arguments = $"\"{packageHolder}\"",
						});
					}
					catch (Exception exception)
					{
						// A failure to start the installer is wrapped so the caller sees a package
						// installation error with the cause attached.
						throw new PackageInstallationException("Error running PackageInstall.exe", exception);
					}

					processCancelClick(ShutdownChoices.Close);
					throw new OperationCanceledException();

				case DialogResult.Cancel: // Cancel client update
					throw new OperationCanceledException();
			}
		}

		private void throwIfConnectionAborted()
		{
			_connectionToken.Token.ThrowIfCancellationRequested();
		}

		/// <summary>
		/// Always ends by throwing ChangePasswordException, which createBusinessObjectsAsync
		/// rethrows unchanged, so the attempt stops while the form shows the embedded editor. A
		/// password that expires soon counts as one that must change, and the requirements text
		/// covers only the fields to change.
		/// </summary>
		private void showChangeCredentialsScreen(CredentialTraits credentialTraits, string description = "")
		{
			ISecurityManager securityManager = _rootCollection.MainRoot.SecurityManager;
			bool usernameMustBeChanged = credentialTraits.UsernameMustBeChanged;
			bool passwordMustBeChanged = credentialTraits.PasswordMustBeChanged || credentialTraits.PasswordExpiresSoon;

			string requirements = securityManager.UserAccountPolicy.GetAllRequirements(
				usernameMustBeChanged,
				passwordMustBeChanged);

			_isUsernameValid = !usernameMustBeChanged;
			_isPasswordOrConfirmValid = !passwordMustBeChanged;

			_changeCredentialsControl = new ChangeCredentialsControl
			{
				SecurityManager = securityManager,
				Description = description,
				Requirements = requirements,
				UsernameMustBeChanged = usernameMustBeChanged,
				PasswordMustBeChanged = passwordMustBeChanged,
				Dock = DockStyle.Fill,
				BackColor = Color.Transparent
			};

			_changeCredentialsControl.UsernameChanged += (s, e) => usernameChanged();
			_changeCredentialsControl.PasswordOrConfirmChanged += (s, e) => passwordOrConfirmChanged();

			_connectionView.SwitchToChangeCredentials(_changeCredentialsControl);

			throw new ChangePasswordException();
		}

		private void usernameChanged()
		{
			if (_changeCredentialsControl.UsernameMustBeChanged)
			{
				// Only a username the server requires to change is validated; otherwise the flag
				// keeps its initial true value.
				_isUsernameValid = _changeCredentialsControl.ValidateUsername(out string _);
			}
			updateButtonConnectState();
		}

		private void passwordOrConfirmChanged()
		{
			if (_changeCredentialsControl.PasswordMustBeChanged)
			{
				string error;
				// The new password and its confirmation must both pass before Connect is enabled.
				_isPasswordOrConfirmValid =
					_changeCredentialsControl.ValidateNewPassword(out error)
					&& _changeCredentialsControl.ValidateConfirmationPassword(out error);
			}
			updateButtonConnectState();
		}

		private void updateButtonConnectState()
		{
			_connectionView.IsButtonConnectEnabled = _isUsernameValid && _isPasswordOrConfirmValid;
		}

		/// <summary>
		/// Changes the username before the password, and a blank input skips its step. View fields
		/// are updated before each server call. Any exception is shown as a warning and yields
		/// false, so the caller re-enables the editors.
		/// </summary>
		private async Task<bool> applyNewCredentialsAsync()
		{
			try
			{
				if (_changeCredentialsControl.UsernameMustBeChanged && !string.IsNullOrWhiteSpace(_changeCredentialsControl.Username))
				{
					_connectionView.UserName = _changeCredentialsControl.Username;
					await changeUsernameAsync(_changeCredentialsControl.Username).ConfigureAwait(true);
					_userName = _changeCredentialsControl.Username;
				}

				if (_changeCredentialsControl.PasswordMustBeChanged && !string.IsNullOrWhiteSpace(_changeCredentialsControl.Password))
				{
					_connectionView.Password = _changeCredentialsControl.Password;
					// On success changePasswordAsync also stores the new password in _password.
					await changePasswordAsync(_changeCredentialsControl.Password).ConfigureAwait(true);
				}

				return true;
			}
			catch (Exception e)
			{
				ExtendedMessageBox.ShowWarning(_connectionView, e.Message);
				return false;
			}
		}

		/// <summary>
		/// Continues with the existing root collection after a credential change instead of
		/// reconnecting. The license service and provider are built only when they don't exist yet,
		/// followed by the integrity check. A user with a supervisor role who isn't confirmed yet
		/// is sent to supervisor confirmation. Errors are shown and the form reset with the error
		/// text kept.
		/// </summary>
		private async Task resumeConnectionAfterCredentialsChangeAsync()
		{
			// Read before the reset below clears the view flag.
			bool supervisorAlreadyConfirmed = _connectionView.IsSupervisorConfirmation;
			var password = _password;

			_connectionToken = new CancellationDisposable();
			_isConnecting = true;
			_connectionView.CanBeClosed = false;
			_connection2FAState = Connection2FAState.None;
			_secondFactorSessionId = null;
			_connectionView.IsSupervisorConfirmation = false;
			_connectionView.Password = password;
			_userName = _connectionView.UserName;
			_password = password;
			updateViewForCurrentControllerState();

			try
			{
				if (_businessLayerProvider is null)
				{
					showLoadingForm(StringResources.ConnectionForm_Loading);

					var licenseTypeService = new LicenseTypeService(_rootCollection);
					await licenseTypeService.InitializeAsync().ConfigureAwait(true);
					_loadSequence.Register<ILicenseTypeService>(licenseTypeService);

					if (_rootCollection.IsMultiDomain
						&& !licenseTypeService.IsMultiDomainConnectionAvailable)
					{
						throw new MultiDomainConnectionException();
					}

					createBusinessLayerProvider(_rootCollection);

					var systemIntegrityAccessLevel = _businessLayerProvider.MainSecurityManager.SecurityPolicy.Value.SystemIntegrityAccessLevel;
					var isCurrentUserHaveUnrestrictedRole = _businessLayerProvider.MainSecurityManager.CurrentUser.Roles
						.Any(r => r.IsUnrestricted);

					if (!checkSystemIntegrity(
						    _rootCollection.MainRoot,
						    systemIntegrityAccessLevel,
						    isCurrentUserHaveUnrestrictedRole))
					{
						throw new InvalidSponsorHostException("System integrity verification has failed!");
					}
				}

				if (!supervisorAlreadyConfirmed)
				{
					if (_rootCollection.MainRoot.SecurityManager.CurrentUser.Roles.Any(r => r.Supervisor != null))
					{
						setStateForSupervisorConfirmation();
						return;
					}
				}

				// Normally returns the result cached during the earlier attempt.
				var isCloudConnection = await checkCloudConnectionAsync().ConfigureAwait(true);
				completeSuccessfulConnection(isCloudConnection);
			}
			catch (Exception exception)
			{
				processConnectionError(exception, StringResources.ConnectionForm_GeneralConnectionErrorMessage);
				// hideProgress is false so the error shown just before stays visible.
				resetStateAndShowConnectionView(true, false);
			}
			finally
			{
				if (_connectionView != null)
				{
					ServiceLocator.UnregisterInstance(_connectionView);
				}
				_connectionToken = null;
				_searchingTokenSource = null;
			}
		}

		/// <summary>
		/// Checks for an abort before post-login initialization, then saves settings and runs the
		/// demo license check, which can return to the login form or close the application. A
		/// second abort check follows, then the retry count is reset, license monitoring starts and
		/// the token is disposed before Connected is raised. Every path that returns gives true.
		/// </summary>
		private bool completeSuccessfulConnection(bool isCloudConnection)
		{
			throwIfConnectionAborted();
			_businessLayerProvider.AfterLoginInitialization();

			IPasswordPolicySettings passwordPolicySetting = _businessLayerProvider.MainSecurityManager.SecurityPolicy.Value;
			bool policyAllowsRemember = passwordPolicySetting != null && passwordPolicySetting.AllowRememberMeFeature;

			// Stored so the next login form offers Remember password according to the server
			// policy.
			_configurationStorage.AllowRememberPassword = policyAllowsRemember;
			_connectionView.AllowRememberPassword = policyAllowsRemember && !_isAutoLogonOptions.AutoLogon;

			if (applyConnectionViewFieldsToConfig(isCloudConnection))
			{
				saveConfiguration(policyAllowsRemember, isCloudConnection);
			}

			_demoCheckResult = checkDemo(_rootCollection.Roots);

			switch (_demoCheckResult)
			{
				case DemoCheckResult.BackToLoginScreen:
					resetControllerStateFields();
					resetStateAndShowConnectionView();
					return true;
				case DemoCheckResult.ActivationToolLaunched:
					processCancelClick(ShutdownChoices.Close);
					return true;
			}

			throwIfConnectionAborted();
			resetReconnectionAttempt();
			subscribeToLicenseChange();
			showLoadingForm(StringResources.ConnectionForm_FormLoading);
			// Disposing the token disables Cancel, so the load that follows Connected can't be
			// aborted from this form.
			cancelConnectionToken();

			Log.Debug("ApplyConnection method, executing onSuccessConnectAttained()");
			CallHelper.Call(Connected, this);
			return true;
		}

		private async Task changePasswordAsync(string password)
		{
			try
			{
				await _rootCollection.ChangePasswordAsync(password);
				_password = password;
			}
			catch (Exception exception)
			{
				Log.Error(exception, "Change password error: " + exception.Message);
				throw;
			}
		}

		private async Task changeUsernameAsync(string username)
		{
			try
			{
				await _rootCollection.ChangeUsernameAsync(username);
			}
			catch (Exception exception)
			{
				Log.Error(exception, "Change username error: " + exception.Message);
				throw;
			}
		}

		/// <summary>
		/// A cloud connection means the cloud endpoint answers and the selected hosts can't be
		/// reached directly. The cached value is returned whatever hostname is passed. Only
		/// HostnameChanged or useLastResult set to false forces a new check.
		/// </summary>
		private async Task<bool> checkCloudConnectionAsync(string hostname = null, bool useLastResult = true)
		{
			if (useLastResult && _cloudConnectionLastCheckResult.HasValue)
			{
				return _cloudConnectionLastCheckResult.Value;
			}

			bool isCloudAvailable = await _cloudHelper.CheckIsCloudAvailableAsync(hostname ?? _connectionView.HostName);
			bool isServerDirect = await isServerDirectConnection(hostname);
			var result = isCloudAvailable && !isServerDirect;
			_cloudConnectionLastCheckResult = result;
			return result;
		}

		/// <summary>
		/// Safe to call twice: a disposed token returns at once. The search token is disposed too,
		/// so running discovery stops.
		/// </summary>
		private void cancelConnectionToken()
		{
			if (_connectionToken.IsDisposed)
			{
				return;
			}

			_connectionView.IsButtonCancelEnabled = false;
			_searchingTokenSource?
				.Dispose();
			_connectionToken.Dispose();
		}

		/// <summary>
		/// Direct when any selected host has explicit endpoints, or cluster discovery succeeds, or
		/// any host passes TestConnectionAsync. Discovery errors are swallowed and fall through to
		/// the connection tests.
		/// </summary>
		private async Task<bool> isServerDirectConnection(string hostName)
		{
			if (_connectionView.SelectedHosts.Any(node => !node.Endpoints.IsNullOrEmpty()))
			{
				return true;
			}

			if (_searchingTokenSource is null)
			{
				_searchingTokenSource = new CancellationDisposable();
			}

			try
			{
				if (hostName is not null)
				{
					await doDiscoverClusterAsync(hostName, _searchingTokenSource.Token);
				}
				else
				{
					// Without a host name, each distinct selected host name is tried for
					// discovery.
					await doDiscoverClusterAsync(_connectionView.SelectedHosts.Select(n => n.HostName).Distinct().ToList(), _searchingTokenSource.Token);
				}
				return true;
			}
			catch
			{
			}

			var isDirectConnectionResult = (await Task
				.WhenAll(_connectionView.SelectedHosts
					.Select(
						mainNode => mainNode.TestConnectionAsync(_searchingTokenSource.Token)))
				.ConfigureAwait(false)).Any(b => b);
			
			return isDirectConnectionResult;
		}

		private void connectionView_HostnameChanged(object sender, EventArgs e)
		{
			_cloudConnectionLastCheckResult = null;
		}

		/// <summary>
		/// async void handler. Errors are logged here because nothing awaits this method.
		/// </summary>
		private async void connectionView_DiscoveryCluster(object sender, EventArgs e)
		{
			try
			{
				await updateClusterNodesAsync(_connectionView.HostName, _connectionView.ClusterNodeName).ConfigureAwait(false);
			}
			catch (Exception exception)
			{
				Log.Error(exception, "");
			}
		}

		/// <summary>
		/// Discovers cluster nodes only; when the cloud answers, it does nothing.
		/// </summary>
		private async Task discoverIfClusterConnectionAsync(string ip, string node)
		{
			var isCloudAvailable = await checkCloudConnectionAsync(ip);
			if (!isCloudAvailable)
			{
				await discoverCloudOrClusterAsync(ip, node, false).ConfigureAwait(false);
			}
		}

		private async Task discoverCloudOrClusterAsync(string ip, string node)
		{
			var isCloudAvailable = await checkCloudConnectionAsync(ip);
			await discoverCloudOrClusterAsync(ip, node, isCloudAvailable).ConfigureAwait(false);
		}

		/// <summary>
		/// The cloud check uses the view's current host name rather than ip. When the cloud is
		/// available, the node list is left unchanged.
		/// </summary>
		private async Task updateClusterNodesAsync(string ip, string node)
		{
			await doDiscoverClusterAsync(async searchingToken =>
			{
				var isCloudAvailable = await checkCloudConnectionAsync(_connectionView.HostName);
				if (isCloudAvailable)
				{
					return;
				}

				var connectedNodes = await doDiscoverClusterAsync(ip, searchingToken.Token);
				_connectionView.AddClusterNodeCollection(connectedNodes, node);
			}, ip);
		}

		private async Task discoverCloudOrClusterAsync(string ip, string node, bool isCloudConnection)
		{
			await doDiscoverClusterAsync(async searchingToken =>
			{
				IEnumerable<ConnectionNode> connectedNodes;
				if (isCloudConnection)
				{
					connectedNodes = await doDiscoverCloudAsync(ip, searchingToken.Token);
				}
				else
				{
					connectedNodes = await doDiscoverClusterAsync(ip, searchingToken.Token);
				}

				_connectionView.AddClusterNodeCollection(connectedNodes, node);
			}, ip);
		}

		/// <summary>
		/// An empty ip logs and returns without touching the view. The discovering flag is set for
		/// the whole action and always cleared. Cancellation is ignored. Access denied, failed
		/// connection and bad URI errors reach the caller. Other errors are logged and the node
		/// list is emptied.
		/// </summary>
		private async Task doDiscoverClusterAsync(Func<CancellationDisposable, Task> action, string ip)
		{
			if (ip.IsNullOrEmpty())
			{
				Log.Error("IP address is empty. Stopping the connection.");
				return;
			}

			_connectionView.ClusterDiscovering = true;
			if (_searchingTokenSource is null)
			{
				_searchingTokenSource = new CancellationDisposable();
			}

			try
			{
				await action(_searchingTokenSource);
			}
			catch (TaskCanceledException)
			{
			}
			catch (AccessDeniedException)
			{
				throw;
			}
			catch (ConnectionFailedException)
			{
				throw;
			}
			catch (UriFormatException)
			{
				throw;
			}
			catch (Exception exception)
			{
				Log.Error(exception, "discoverCluster");
				_connectionView.AddClusterNodeCollection(Enumerable.Empty<ConnectionNode>(), string.Empty);
			}
			finally
			{
				_connectionView.ClusterDiscovering = false;
			}
		}

		/// <summary>
		/// Cloud discovery without a cloud availability check.
		/// </summary>
		private Task discoverCloudAsync(string ip, string node)
		{
			return discoverCloudOrClusterAsync(ip, node, true);
		}

		private Task<IEnumerable<ConnectionNode>> doDiscoverClusterAsync(string ip, CancellationToken token)
		{
			// Splits a comma-separated list so several cluster servers are tried in turn.
			return doDiscoverClusterAsync(new List<string>(ip.Split(',')), token);
		}

		/// <summary>
		/// Runs two rounds over all servers, with a 3 s delay before the second round. The first
		/// non-empty result is returned, and an empty result counts as a failure. For servers [a,
		/// b] that both fail, the order is a, b, wait, a, b, and then the last error is thrown. The
		/// delay honors the token, so cancellation ends the search.
		/// </summary>
		private static async Task<IEnumerable<ConnectionNode>> doDiscoverClusterAsync(IReadOnlyList<string> clusterServers, CancellationToken token)
		{
			if (!clusterServers.Any())
			{
				return Enumerable.Empty<ConnectionNode>();
			}

			Exception error = null;
			for (int attempt = 1; attempt <= 2; attempt++)
			{
				if (attempt > 1)
				{
					await Task.Delay(TimeSpan.FromSeconds(3), token).ConfigureAwait(false);
				}

				foreach (string server in clusterServers)
				{
					try
					{
						Log.Info("Trying to discover cluster at the address " + server + "...");

						var nodes = await Task.Run(
							() => ClusterNgpNodeDiscovery.Discover(server, resolveClusterNodeUrl), token).ConfigureAwait(false);

						if (!nodes.Any())
						{
							throw new DiscoveryFailedException("There are no cluster nodes.");
						}

						return nodes;
					}
					catch (Exception exception)
					{
						error = exception;
						// The log includes the HTTP status code when the inner WebException
						// carries an HttpWebResponse.
						Log.Error(
							exception,
							exception.InnerException is WebException webException && webException.Response is HttpWebResponse httpWebResponse ?
							$"Discovering cluster at the address {server} failed with status code '{httpWebResponse.StatusCode}'." :
							$"Discovering cluster at the address {server} failed.");
					}
				}
			}

			throw error;
		}

		/// <summary>
		/// Logs in to the cloud with the view's credentials, using the 2FA login when the state
		/// asks for it. Null credentials give an empty list. When the cloud asks for a second
		/// factor, the state is set to CloudRequired and an empty list is returned so the next try
		/// uses the 2FA login. Otherwise the domains are listed.
		/// </summary>
		private async Task<List<ConnectionNode>> doDiscoverCloudAsync(string ip, CancellationToken searchingToken)
		{
			CloudCredential credential;
			if (_connection2FAState == Connection2FAState.CloudRequired)
			{
				credential = await _cloudHelper.LoginWith2FAAsync(ip, _connectionView.UserName, _connectionView.Password, searchingToken);
			}
			else
			{
				credential = await _cloudHelper.LoginAsync(ip, _connectionView.UserName, _connectionView.Password, searchingToken);
			}

			_cloudCredentials = credential;
			_connection2FAState = Connection2FAState.None;
			if (_cloudCredentials is null)
			{
				return new List<ConnectionNode>();
			}

			if (_cloudCredentials.Is2FARequired)
			{
				_connection2FAState = Connection2FAState.CloudRequired;
				return new List<ConnectionNode>();
			}

			return await getDomainsAsync(ip, searchingToken);
		}

		private async Task<List<ConnectionNode>> getDomainsAsync(string ip, CancellationToken token = default)
		{
			string host;
			int port;
			// Host and port come from an absolute URI when ip parses as one; otherwise TryParseIp
			// is used with 443 as the default port.
			if (!CloudConnectionHelper.TryGetAbsoluteUri(ip, out host, out port))
			{
				host = ConnectionNode.TryParseIp(ip, 443, out port);
			}

			var domains = (await _cloudHelper.GetDomainsAsync(ip, _cloudCredentials, token))
				.Select(domain => createCloudConnectionNode(domain, host, port))
				.ToList();

			return domains;
		}

		/// <summary>
		/// When the domain has a public URL, the part before the first '/' is parsed with 443 as
		/// the default port. If that yields no host, the default host and port are used.
		/// </summary>
		private static ConnectionNode createCloudConnectionNode(CloudConnectionData domain, string defaultHost, int defaultPort)
		{
			if (!domain.PublicArpUrl.IsNullOrEmpty())
			{
				string cloudHost = ConnectionNode.TryParseIp(domain.PublicArpUrl.Split('/')[0], 443, out int cloudPort);
				if (!cloudHost.IsNullOrEmpty())
				{
					return new ConnectionNode(cloudHost, cloudPort, domain.Name, domain);
				}
			}

			return new ConnectionNode(defaultHost, defaultPort, domain.Name, domain);
		}

		/// <summary>
		/// Shows the form in supervisor confirmation mode. The progress area shows the confirmation
		/// prompt in place of the loading text.
		/// </summary>
		private void setStateForSupervisorConfirmation()
		{
			resetControllerStateFields();
			_connectionView.IsSupervisorConfirmation = true;
			updateViewForCurrentControllerState(false);
			showLoadingForm(StringResources.ConnectionForm_SupervisorConfirmation, false);
			showConnectionView();
		}

		private void setStateForFailedSupervisorConfirmation(string status)
		{
			resetControllerStateFields();
			updateViewForCurrentControllerState(false);
			showLoadingForm(status, false);
			showConnectionView();
		}

		/// <summary>
		/// Always unloads business objects and clears the 2FA and supervisor state, and stops there
		/// in external setup. A broken connection starts reconnection. Otherwise, with showWindow,
		/// remember-me data is reapplied, the form is shown, and any LogoffReason is displayed once
		/// and then cleared.
		/// </summary>
		private void resetStateAndShowConnectionView(bool showWindow = true, bool hideProgress = true)
		{
			ResetState();

			_connectionView.IsSupervisorConfirmation = false;
			_secondFactorSessionId = null;
			_connection2FAState = Connection2FAState.None;
			resetControllerStateFields();
			if (_isExternalSetup)
			{
				return;
			}

			updateViewForCurrentControllerState(hideProgress);

			if (_connectionWasBroken)
			{
				tryReconnect();
			}
			else if (showWindow)
			{
				reloadRememberMeOnConnectionView();
				showConnectionView();
				if (!LogoffReason.IsNullOrEmpty())
				{
					ExtendedMessageBox.Show
					(
						_connectionView,
						StringResources.ConnectionForm_SystemIntegrityCompromisedCaption,
						LogoffReason,
						MessageBoxIcon.Error,
						MessageBoxButtons.OK
					);
				}

				LogoffReason = string.Empty;
			}
		}

		/// <summary>
		/// Only one reconnection form exists at a time, and the logoff form is closed first. The
		/// last good password is restored before the server wait starts.
		/// </summary>
		private void tryReconnect()
		{
			if (_reconnectionForm != null)
			{
				return;
			}

			tryCloseLogoffForm();
			_reconnectionForm = _appFormFactory.CreateReconnectionForm(_overrideBackground);
			_reconnectionForm.StartPosition = FormStartPosition.Manual;
			_reconnectionForm.Location = VideoHelper.CalculateLocationOfCenteredControl(AppEnvironment.StartApplicationScreen.Bounds, _reconnectionForm.Size);
			_reconnectionForm.Closed += reconnectionForm_Closed;
			_reconnectionForm.Show();

			if (!string.IsNullOrEmpty(_reconnectionPassword))
			{
				_connectionView.Password = _reconnectionPassword;
			}

			startServerCheckingThread();
			updateViewForCurrentControllerState();
		}

		private void tryCloseLogoffForm()
		{
			if (_logoffForm == null)
			{
				return;
			}

			Action action = () => { _logoffForm.Close(); };
			CallHelper.SyncMarshalToUiIfRequired(action);

			_logoffForm = null;
		}

		/// <summary>
		/// Closing the form ends reconnection. If nothing is connected, the server wait is stopped,
		/// the password cleared and auto logon marked finished so it won't start again, and the
		/// login form is shown.
		/// </summary>
		private void reconnectionForm_Closed(object sender, EventArgs eventArgs)
		{
			_connectionWasBroken = false;
			_reconnectionForm = null;
			if (_rootCollection == null || _rootCollection.Roots.Count == 0)
			{
				if (isServerCheckingThreadRunning)
				{
					_serverCheckingThread.CancelAsync();
					_cancelEvent.Set();
				}

				_connectionView.Password = string.Empty;
				_isAutoLogonFinished = true;
				showConnectionView();
			}
		}

		/// <summary>
		/// Unloads everything added or registered in the load sequence, including the provider's
		/// unsubscribe callback, then drops the references.
		/// </summary>
		private void cleanBusinessObjects()
		{
			Log.Debug("CleanBusinessObjects called");
			_loadSequence.UnloadAll();
			_businessLayerProvider = null;
			_rootCollection = null;
		}

		/// <summary>
		/// Hides whichever window is visible while the notice is up, and shows it again only when
		/// the login continues.
		/// </summary>
		private DemoCheckResult checkDemo(IEnumerable<IRootContainer> roots)
		{
			if (anyRootsWithInvalidLicense(roots))
			{
				hideReconnectionFormOrConnectionView();
				DemoCheckResult demoCheckResult = showDemoNoticeIfNeeded(roots);
				if (demoCheckResult != DemoCheckResult.Continue)
				{
					return demoCheckResult;
				}

				showReconnectionFormOrConnectionView();
			}

			return DemoCheckResult.Continue;
		}

		private void showReconnectionFormOrConnectionView()
		{
			if (_reconnectionForm != null)
			{
				_reconnectionForm.Show();
			}
			else
			{
				_connectionView.ShowForm();
			}
		}

		private void hideReconnectionFormOrConnectionView()
		{
			if (_reconnectionForm != null)
			{
				_reconnectionForm.Hide();
			}
			else
			{
				_connectionView.Hide();
			}
		}

		/// <summary>
		/// Stops at the first root whose service status is Part. The expiry date is shown only to
		/// users with an unrestricted role. Any answer, including Ignore when no dialog was needed,
		/// is cached in _demoLicenseDialogueResult, so later roots reuse it. Cancel returns to the
		/// login form, and OK launches the license tool.
		/// </summary>
		private DemoCheckResult showDemoNoticeIfNeeded(IEnumerable<IRootContainer> roots)
		{
			DemoCheckResult result = DemoCheckResult.Continue;
			foreach (IRootContainer root in roots)
			{
				var noteState = root.License.ServiceStatus;
				if (noteState == LicenseServiceStatus.Part)
				{
					break;
				}

				DemoState demoState = new DemoState(root);
				if (demoState.IsShowExpiredAt)
				{
					bool hasUnrestrictedRole = root.SecurityManager.CurrentUser.Roles.Any(r => r.IsUnrestricted);
					if (!hasUnrestrictedRole)
					{
						demoState.IsShowExpiredAt = false;
					}
				}

				_demoLicenseDialogueResult ??= showDemoModeNotice(root, demoState);
				switch (_demoLicenseDialogueResult)
				{
					case DialogResult.Cancel:
						result = DemoCheckResult.BackToLoginScreen;
						break;
					case DialogResult.OK:
						LicenseToolLauncher.Execute();
						result = DemoCheckResult.ActivationToolLaunched;
						break;
				}
			}

			return result;
		}

		/// <summary>
		/// Any root whose license service isn't active makes this true. Otherwise it is true when a
		/// license is expiring or unavailable, or is a demo unless a special OEM vendor flag is
		/// set.
		/// </summary>
		private static bool anyRootsWithInvalidLicense(IEnumerable<IRootContainer> roots)
		{
			if (roots.All(r => r.License.ServiceStatus.IsActive()))
			{
				return roots.Any(r => r.License.IsExpiring
					|| (r.License.IsDemo && !OemSpecialVendors.IsLorrifen)
					|| r.License.IsUnavailable);
			}
			return true;
		}

		/// <summary>
		/// Returns Ignore without a dialog when the license status is Ok and no expiry date is to
		/// be shown. The form is disposed after the dialog closes.
		/// </summary>
		private DialogResult showDemoModeNotice(IRootContainer root, DemoState state)
		{
			Bitmap formBackground = AppContext.TryToSearchConnectionFormOverrideBackground(_configurationStorage);
			var demoForm = (DemoModeNoticeForm)_appFormFactory.CreateDemoModeNoticeForm(formBackground);

			int count = 0;
			Log.Info("Check license statuses...");
			Log.Info("Host name {0}, status {1}", root.DomainName, root.License.ServiceStatus);

			if (root.License.ServiceStatus != LicenseServiceStatus.Ok)
			{
				demoForm.AddServerNotice(root.SponsorHostName, root.License);
				count++;
			}

			demoForm.SetDemoState(root.DomainDisplayName, state);

			if (count == 0 && !state.IsShowExpiredAt)
			{
				return DialogResult.Ignore;
			}

			DialogResult result = demoForm.ShowDialog();
			demoForm.Dispose();
			return result;
		}

		/// <summary>
		/// A root without a domain name asks the user to add the node to a domain. Otherwise a
		/// missing display name leads to a rename prompt. A dialog the user cancels yields false.
		/// Exceptions are logged and rethrown.
		/// </summary>
		private async Task<bool> verifyBelongsToDomainAsync(IRootContainer root, ConnectionNode connectionNode)
		{
			try
			{
				return String.IsNullOrEmpty(root.DomainName)
					? await tryAddNodeToDomainAsync(root, connectionNode)
					: await verifyDomainDisplayName(root);
			}
			catch (Exception exception)
			{
				Log.Error(exception, "Cannot verify node's domain.");
				throw;
			}
		}

		private async Task<bool> tryAddNodeToDomainAsync(IRootContainer root, ConnectionNode connectionNode)
		{
			Log.Info("Adding node {0} to domain.", connectionNode.ToString());
			string domainName;
			using (var dlg = new EnterNewDomainNameDialog(StringResources.HostNotInDomain_DescriptionFormat(connectionNode), null))
			{
				if (dlg.ShowDialog(_connectionView) != DialogResult.OK)
				{
					return false;
				}

				domainName = dlg.DomainName;
			}

			// Progress text is shown before the server call, which may take a while.
			showLoadingForm(string.Format(StringResources.ConnectionForm_AddingToDomain, connectionNode));
			return await root.TryAddNodeToDomainAsync(domainName).ConfigureAwait(false);
		}

		private async Task<bool> verifyDomainDisplayName(IRootContainer root)
		{
			Log.Debug("VerifyBelongsToDomain - domain is ok");

			if (root.DomainDisplayName != null)
			{
				return true;
			}

			using (var dlg = new EnterNewDomainNameDialog(StringResources.EnterNewDomainName_Text, null))
			{
				if (dlg.ShowDialog(_connectionView) == DialogResult.OK)
				{
					await root.DomainManager.RenameDomainAsync(dlg.DomainName);
				}
				else
				{
					return false;
				}
			}

			return true;
		}

		/// <summary>
		/// Stays silent during non-final automatic attempts. External setup reports the error
		/// through the management API. Otherwise discovery is marked finished, any 2FA state is
		/// reset, supervisor mode is left, and the message is shown as an error.
		/// </summary>
		private void processConnectionError(Exception exception, string errorMessage)
		{
			if (autoLogonActive)
			{
				return;
			}

			Log.Error(exception, "Connection error message: " + errorMessage);
			if (_isExternalSetup)
			{
				ServiceLocator.GetInstance<IManagementApi>().SetReady(false, errorMessage);
			}
			else
			{
				_connectionView.ClusterDiscovering = false;
				if (_connection2FAState != Connection2FAState.None)
				{
					_connectionView.Reset2FAState();
					_connection2FAState = Connection2FAState.None;
					_secondFactorSessionId = null;
				}

				_connectionView.IsSupervisorConfirmation = false;
				showLoadingForm(errorMessage, true);
			}
		}

		/// <summary>
		/// Verifies against the first supervisor role among the current user's roles. Only Ok
		/// without a required password change passes. Known failure codes set a message, and a
		/// supervisor needing 2FA reads as an invalid user name or password. Error throws, and an
		/// unknown code goes to Guard.ThrowValueNotSupported.
		/// </summary>
		private bool confirmBySupervisor(string supervisor, string password, out string error)
		{
			error = null;
			bool passed = false;
			IRole supervisorRole = _businessLayerProvider.MainSecurityManager.CurrentUser.Roles.Select(r => r.Supervisor).FirstOrDefault(s => s != null);
			var authResult = _businessLayerProvider.MainSecurityManager.VerifySupervisorCredentials(supervisorRole, supervisor, password);
			switch (authResult.AuthenticateCode)
			{
				case AuthenticateResponseEx.Types.EAuthenticateCode.Ok:
					if (authResult.CredentialTraits.PasswordMustBeChanged)
					{
						error = StringResources.ChangePasswordDialog_MustChangeDefaultCredentials;
					}
					else
					{
						passed = true;
					}

					break;
				case AuthenticateResponseEx.Types.EAuthenticateCode.FailureUserNotFound:
					error = StringResources.ConnectionForm_InvalidUserNameOrPassword;
					break;
				case AuthenticateResponseEx.Types.EAuthenticateCode.Supervisor:
					error = StringResources.ConnectionForm_WrongSupervisor;
					break;
				case AuthenticateResponseEx.Types.EAuthenticateCode.UserTimezoneNotAllowed:
					error = StringResources.MainFormController_UserTimezoneNotAllowed;
					break;
				case AuthenticateResponseEx.Types.EAuthenticateCode.ChangePasswordRequired:
					error = StringResources.ChangePasswordDialog_MustChangeInvalidPassword;
					break;
				case AuthenticateResponseEx.Types.EAuthenticateCode.Blocked:
					error = StringResources.ConnectionForm_UserLocked;
					break;
				case AuthenticateResponseEx.Types.EAuthenticateCode.IpAddressNotAllowed:
					error = StringResources.ConnectionForm_IpBlocked;
					break;
				case AuthenticateResponseEx.Types.EAuthenticateCode.Supervisor2FaRequired:
					error = StringResources.ConnectionForm_InvalidUserNameOrPassword;
					break;
				case AuthenticateResponseEx.Types.EAuthenticateCode.Error:
					throw new Exception();
				default:
					Guard.ThrowValueNotSupported(authResult, "AuthenticationErrorCode");
					break;
			}

			return passed;
		}

		private void forceChangeUserCredentials(AuthenticationResult authenticateResult)
		{
			string description = authenticateResult.GetForceChangeUserCredentialsDescription();
			showChangeCredentialsScreen(authenticateResult.CredentialTraits, description);
		}

		private void adviseChangeUserPassword(AuthenticationResult authenticateResult)
		{
			// Only a Yes answer opens the change screen, which then throws
			// ChangePasswordException.
			if (ExtendedMessageBox.ShowInfo(_connectionView, StringResources.ChangePasswordDialog_PasswordExpireSoon) == DialogResult.Yes)
			{
				showChangeCredentialsScreen(authenticateResult.CredentialTraits);
			}
		}

		/// <summary>
		/// The provider is registered with a callback that detaches the broken-connection handler
		/// on unload. The event processor is created from the provider and registered after it.
		/// </summary>
		private void createBusinessLayerProvider(IRootCollection rootCollection)
		{
			bool isWideScreen = VideoHelper.IsScreenWide(AppEnvironment.StartApplicationScreen.Bounds);

			_businessLayerProvider = new BusinessLayerProvider(rootCollection, isWideScreen);
			_businessLayerProvider.ConnectionToSponsorHostBroken += businessLayerProvider_ConnectionToSponsorHostBroken;
			_loadSequence.Register<IBusinessLayerProvider>(_businessLayerProvider, () =>
			{
				_businessLayerProvider.ConnectionToSponsorHostBroken -= businessLayerProvider_ConnectionToSponsorHostBroken;
			});

			IEventProcessor eventProcessor = new EventProcessor(_businessLayerProvider);
			_loadSequence.Register(eventProcessor);
		}

		private void hideLoadingForm()
		{
			_connectionView?.HideLoadingProgressText();
		}

		/// <summary>
		/// Marshalled to the UI thread asynchronously. The reconnection form shows progress only
		/// while connecting and not for an error.
		/// </summary>
		private void showLoadingForm(string progressTxt, bool error = false)
		{
			Action action = () =>
			{
				_connectionView?.ShowLoadingProgressText(progressTxt);
				(_reconnectionForm as ReconnectionForm)?.ShowConnectingProgress(_isConnecting && !error, progressTxt);
			};

			CallHelper.AsyncMarshalToUiIfRequired(action);
		}

		/// <summary>
		/// In order: abort a running attempt; leave a pending 2FA step and return to login;
		/// otherwise stop any server wait and close the login with the chosen shutdown action.
		/// </summary>
		private void connectionView_CancelClicked(object sender, DataEventArgs<ShutdownChoices> e)
		{
			if (_connectionToken is not null)
			{
				cancelConnectionToken();
				return;
			}

			if (_connection2FAState != Connection2FAState.None)
			{
				_connection2FAState = Connection2FAState.None;
				resetStateAndShowConnectionView();
				_connectionView.Reset2FAState();
				return;
			}

			if (isServerCheckingThreadRunning)
			{
				_serverCheckingThread.CancelAsync();
				_cancelEvent.Set();
			}

			processCancelClick(e.Data);
		}

		/// <summary>
		/// Cleans up and closes the form. Unless running as the native shell or after the license
		/// tool was launched, it then performs the chosen force close, restart or log off; Close
		/// only closes.
		/// </summary>
		private void processCancelClick(ShutdownChoices choice)
		{
			updateViewForCurrentControllerState();
			cleanBusinessObjects();

			if(_cloudHelper is not null)
			{
				ServiceLocator.UnregisterInstance(_cloudHelper);
			}
			Log.Info("Login canceled by user");
			closeConnectionForm();

			if (!_isUsingNativeShell && _demoCheckResult != DemoCheckResult.ActivationToolLaunched)
			{
				if (choice == ShutdownChoices.ForceClose)
				{
					ShutdownHelper.ForcingShutdown();
				}
				else if (choice == ShutdownChoices.Restart)
				{
					ShutdownHelper.Restart();
				}
				else if (choice == ShutdownChoices.Logoff)
				{
					ShutdownHelper.Logoff();
				}
			}
		}

		/// <summary>
		/// Marks the form closed so the next setConnectionView builds a new one.
		/// </summary>
		private void connectionView_FormClosed(object sender, FormClosedEventArgs e)
		{
			CallHelper.Call(CloseRequested, this);
			ServiceLocator.UnregisterInstance(_connectionView);
			_connectionViewWasClosed = true;
		}

		private void hostNamesList_DiscoverHostsUpdated(object sender, EventArgs e)
		{
			CallHelper.AsyncMarshalToUiIfRequired(() => _connectionView?.AddHostCollection(_hostNamesList.ConnectionNodes));
		}

		/// <summary>
		/// Initializes the main task scheduler and registers the form as ISynchronizeInvoke on the
		/// UI thread. Auto connect runs at most once per enable. With 3 attempts and a 10 s
		/// timeout, the sequence is fail, wait 10 s, fail, wait 10 s, then a third attempt whose
		/// error is shown. A MaxReconnectAttempts of 0 makes no attempt. The finally block clears
		/// both auto-logon flags.
		/// </summary>
		private async void connectionView_FormShown(object sender, EventArgs e)
		{
			try
			{
				CallHelper.InitializeMainTaskScheduler();
				ServiceLocator.RegisterInstance<ISynchronizeInvoke>(_connectionView);
				if (!_allowAutoConnect)
				{
					return;
				}

				_allowAutoConnect = false;

				if (!shouldUseAutoLogon &&
					!shouldUseRememberMeAutoConnect)
				{
					return;
				}

				_autoLogonUsed = true;
				int timeout = _isAutoLogonOptions.ConnectTimeoutSeconds;
				int maxReconnectAttempts = _isAutoLogonOptions.MaxReconnectAttempts;
				for (int i = 0; i < maxReconnectAttempts; i++)
				{
					int connectAttemptNumber = i + 1;
					// Marking the final attempt lets processConnectionError show its error.
					_isAutoLogonLastAttempt = connectAttemptNumber == maxReconnectAttempts;
					Log.Debug($"Automatic connection attempt number {connectAttemptNumber} begins");
					if (await applyConnectionAsync().ConfigureAwait(true))
					{
						break;
					}

					Log.Warn("Automatic connection failed.");
					if (connectAttemptNumber == maxReconnectAttempts)
					{
						break;
					}

					Log.Warn($"Attempt number {connectAttemptNumber} from {maxReconnectAttempts}. Wait {timeout} seconds for next attempt");
					await Task.Delay(TimeSpan.FromSeconds(timeout)).ConfigureAwait(true);
				}
			}
			catch (Exception exception)
			{
				Log.Error(exception, "Auto connect failed");
			}
			finally
			{
				_isAutoLogonLastAttempt = false;
				_autoLogonUsed = false;
			}
		}

		/// <summary>
		/// Shows the login form and closes any reconnection or logoff form.
		/// </summary>
		private void showConnectionView()
		{
			_connectionView.ShowForm();
			if (_reconnectionForm != null)
			{
				_reconnectionForm.Close();
				_reconnectionForm = null;
			}

			tryCloseLogoffForm();
		}

		private void resetControllerStateFields()
		{
			_isConnecting = false;
			// The form stays closable only under the native shell.
			_connectionView.CanBeClosed = _isUsingNativeShell;
		}

		/// <summary>
		/// Does nothing while the reconnection form is open. Connect is enabled only when idle with
		/// no server wait. The cancel caption reads Abort while connecting, Restart when started as
		/// shell, and Close otherwise.
		/// </summary>
		private void updateViewForCurrentControllerState(bool hideProgress = true)
		{
			if (_reconnectionForm != null)
			{
				return;
			}

			if (!_isConnecting)
			{
				_connectionView.IsButtonCancelEnabled = true;
			}

			_connectionView.IsButtonConnectEnabled = !_isConnecting && !isServerCheckingThreadRunning;
			_connectionView.SetFormEnabled(_connectionView.IsButtonConnectEnabled);
			_connectionView.Cursor = _isConnecting ? Cursors.WaitCursor : Cursors.Default;

			if (isServerCheckingThreadRunning)
			{
				showLoadingForm(
					_isConnecting ? StringResources.MessageBox_Abort : StringResources.ConnectionForm_WaitingForServerStart,
					false);
			}
			else
			{
				_connectionView.SetCancelButtonText(
					_isConnecting
						? StringResources.MessageBox_Abort
						: ShellManager.IsStartedAsShell
							? StringResources.ConnectionForm_Restart
							: StringResources.Global_Close);

				if (_isConnecting)
				{
					showLoadingForm(StringResources.ConnectionForm_Loading, false);
				}
				else if (hideProgress)
				{
					hideLoadingForm();
				}
			}
		}

		private void updateViewFor2FAState()
		{
			_connectionView.IsSupervisorConfirmation = false;
			_connectionView.Cursor = Cursors.Default;
			_connectionView.PrepareFor2FA();
			cleanBusinessObjects();
			resetControllerStateFields();
			showLoadingForm(StringResources.ConnectionForm_2FARequiredText);
		}

		/// <summary>
		/// Keeps the password for reconnection. It returns false, so nothing is saved, when no host
		/// is selected. A cloud connection stores the authentication realm (or the typed host) with
		/// the port parsed from the host field, and clears the cluster node name.
		/// </summary>
		private bool applyConnectionViewFieldsToConfig(bool isCloudConnection)
		{
			_reconnectionPassword = _password;
			var mainHostNodeName = _connectionView.SelectedHosts.FirstOrDefault();
			if (mainHostNodeName == null)
			{
				return false;
			}

			_configurationStorage.HostName = isCloudConnection
				? HostName.FromAddressAndPort(getCloudHostNameForStorage(), getCloudPort())
				: HostName.FromAddressAndPort(mainHostNodeName.HostName, mainHostNodeName.Port);

			_configurationStorage.UserName = _userName;
			_configurationStorage.ClusterNodeName = !isCloudConnection ? _connectionView.ClusterNodeName : string.Empty;
			return true;
		}

		/// <summary>
		/// When remembering is allowed, a requested remember-me that isn't the auto-logon data is
		/// saved; otherwise existing remember-me data is cleared. Both branches return before
		/// _configurationStorage.Save, which runs only when neither applies.
		/// </summary>
		private void saveConfiguration(bool policyAllowsRemember, bool isCloudConnection)
		{
			var savePassword = policyAllowsRemember && !_isAutoLogonOptions.AutoLogon;
			if (savePassword)
			{
				if (_rememberMeOptions.IsRememberMeRequested && !isAutoLogonDataUsed)
				{
					var data = getRememberMeHostsForStorage(isCloudConnection).ToList();
					_rememberMeOptions.SaveRememberMe(data, _userName, _password);
					return;
				}

				if (_rememberMeOptions.HasData)
				{
					_rememberMeOptions.ClearRememberMe();
					return;
				}
			}

			_configurationStorage.Save();
		}

		private IEnumerable<ConnectionNode> getRememberMeHostsForStorage(bool isCloudConnection)
		{
			if (!isCloudConnection)
			{
				return _connectionSelectedHosts;
			}

			// A cloud login is remembered as a single node for the stored cloud host and port.
			return new[] { new ConnectionNode(getCloudHostNameForStorage(), string.Empty, getCloudPort()) };
		}

		/// <summary>
		/// Port from an absolute URI in the host field, otherwise from TryParseIp with 443 as the
		/// default.
		/// </summary>
		private int getCloudPort()
		{
			if (!CloudConnectionHelper.TryGetAbsoluteUri(_connectionView.HostName, out var host, out var cloudPort))
			{
				ConnectionNode.TryParseIp(_connectionView.HostName, 443, out cloudPort);
			}

			return cloudPort;
		}

		private string getCloudHostNameForStorage()
		{
			return _cloudCredentials?.AuthenticationRealm ?? _connectionView.HostName;
		}

		/// <summary>
		/// Uses the last main node, or else the only selected host; several hosts without a last
		/// node give false. The host counts as local when its name matches the machine name,
		/// ignoring case, and it names no cluster node.
		/// </summary>
		private bool isLocalServerConnect()
		{
			if (_lastMainConnectedNode == null && _connectionView.SelectedHosts.Count != 1)
			{
				return false;
			}

			var mainHostName = _lastMainConnectedNode ?? _connectionView.SelectedHosts[0];
			return mainHostName.HostName.Equals(Environment.MachineName, StringComparison.InvariantCultureIgnoreCase)
				   && string.IsNullOrEmpty(mainHostName.ClusterNodeName);
		}

		/// <summary>
		/// Ignored without a form. The server defaults to the machine name. The data is loaded into
		/// the auto logon options and the form, and applyConnectionAsync runs synchronously.
		/// </summary>
		private void externalLogin(AuthenticateParams param)
		{
			if (_connectionView == null)
			{
				return;
			}

			string server = param.Server ?? Environment.MachineName;
			string clusterNodeName = param.ClusterNodeName;

			// Use default NGP port by default
			int port = param.Port > 0 ? param.Port : 20109;

			_isAutoLogonOptions.LoadSettingsFromExternal(new[] { new ConnectionNode(server, "", port, clusterNodeName) }, param.Login, param.Password);
			_connectionView.SelectedHosts = _isAutoLogonOptions.HostNames;
			_connectionView.UserName = _isAutoLogonOptions.Login;
			_connectionView.Password = _isAutoLogonOptions.Password;
			CallHelper.RunSynchronously(applyConnectionAsync);
		}

		private Task createBusinessObjectsAsync(int deadlineSeconds, CancellationToken token)
		{
			// Only the plain login applies the cloud proxy settings; the 2FA and supervisor paths
			// pass false.
			return createBusinessObjectsAsync(() => connectToDomainAsync(deadlineSeconds, token), true, token);
		}

		private Task createBusinessObjectsBy2FAAsync(int deadlineSeconds, CancellationToken token)
		{
			return createBusinessObjectsAsync(() => connectToDomainBy2FAAsync(deadlineSeconds, token), false, token);
		}

		private Task createBusinessObjectsBySupervisorApprovalAsync(string supervisorUserName, string supervisorPassword,
			int deadlineSeconds, CancellationToken token)
		{
			return createBusinessObjectsAsync(() => connectToDomainBySupervisorApprovalAsync(supervisorUserName, supervisorPassword, deadlineSeconds, token), false, token);
		}

		/// <summary>
		/// Unloads old objects and picks the main node: a preferred cluster node for the cloud,
		/// otherwise the last main node ahead of the selected hosts. A cloud main node takes the
		/// other cluster nodes, else the other selected hosts. The proxy is configured, then roots
		/// are created and the login runs, followed by the license, multi-domain and integrity
		/// checks. ChangePasswordException passes through unchanged. Other errors unload objects
		/// and are rethrown unless the connection was broken. In that case cancellation closes the
		/// reconnection form, and other errors restart the server wait.
		/// </summary>
		private async Task createBusinessObjectsAsync(Func<Task> connectToDomain, bool applyCloudProxy, CancellationToken token)
		{
			try
			{
				ConnectionNode mainHostNode;

				cleanBusinessObjects();
				throwIfConnectionAborted();

				var isCloudAvailable = await checkCloudConnectionAsync();
				if (isCloudAvailable)
				{
					mainHostNode = getPreferredNode();
				}
				else
				{
					List<ConnectionNode> selectedHosts = _connectionView.SelectedHosts.ToList();

					// make firstly connection using exact previously used node
					if (_lastMainConnectedNode is not null)
					{
						// Matched by qualified node name so the last node isn't listed twice.
						// Selected [A, B] with last node B becomes [B, A].
						var mainNodeInSelectedList =
							selectedHosts.FirstOrDefault(host => host.QualifiedNodeName == _lastMainConnectedNode.QualifiedNodeName);

						if (mainNodeInSelectedList is not null)
						{
							selectedHosts.Remove(mainNodeInSelectedList);
						}

						selectedHosts.Insert(0, _lastMainConnectedNode);
					}

					mainHostNode = selectedHosts.FirstOrDefault();
				}

				if (mainHostNode == null)
				{
					throw new InvalidOperationException("Connection node is undefined.");
				}

				var nodesOtherThanMain = mainHostNode.ConnectToCloud
					? _connectionView.ClusterNodes.Where(node => node != mainHostNode).ToList()
					: _connectionView.SelectedHosts.Where(node => node.QualifiedNodeName != mainHostNode.QualifiedNodeName).ToList();
				var proxy = _configurationStorage.ProxyServer;
				// A non-default proxy applies only to a plain cloud login. A cluster main node
				// without the cloud gets the supervisor proxy across all nodes.
				if (applyCloudProxy && isCloudAvailable && proxy.ProxyMode != ProxyServerSettings.EProxyMode.Default)
				{
					ProxyServerHelper.ApplyProxyServerSettings(proxy);
				}
				else if (!isCloudAvailable && !string.IsNullOrEmpty(mainHostNode.ClusterNodeName))
				{
					ProxyServerHelper.ApplySupervisorProxy(proxy, nodesOtherThanMain.Concat(mainHostNode));
				}

				_loadSequence.Register<ICameraConfigurationRepository>(new CameraConfigurationRepository());
				Log.Info($"Connection started. Node: {mainHostNode.QualifiedNodeName}, user name: {_connectionView.UserName}");
				throwIfConnectionAborted();
				showLoadingForm(string.Format(StringResources.ConnectionForm_ConnectingTo, mainHostNode.HostName));
				createRootCollection(mainHostNode, nodesOtherThanMain);
				// Stored before login, so a failed reconnect retries this node first and the
				// server wait uses the shorter cluster delay.
				_lastMainConnectedNode = mainHostNode;
				await connectToDomain().ConfigureAwait(true);
				throwIfConnectionAborted();

				var licenseTypeService = new LicenseTypeService(_rootCollection);
				await licenseTypeService.InitializeAsync();
				_loadSequence.Register<ILicenseTypeService>(licenseTypeService);

				if (_rootCollection.IsMultiDomain
					&& !licenseTypeService.IsMultiDomainConnectionAvailable)
				{
					throw new MultiDomainConnectionException();
				}

				showLoadingForm(StringResources.ConnectionForm_Loading);
				createBusinessLayerProvider(_rootCollection);

				var systemIntegrityAccessLevel = _businessLayerProvider.MainSecurityManager.SecurityPolicy.Value.SystemIntegrityAccessLevel;
				// The current user is found by name. A missing user counts as having no
				// unrestricted role.
				IUser currentUser = _businessLayerProvider.MainSecurityManager.Users.FirstOrDefault(u => u.Name == _connectionView.UserName);
				if (!checkSystemIntegrity(_rootCollection.MainRoot, systemIntegrityAccessLevel, currentUser?.Roles.Any(r => r.IsUnrestricted) == true))
				{
					throw new InvalidSponsorHostException("System integrity verification has failed!");
				}
			}
			catch (ChangePasswordException)
			{
				throw;
			}
			catch (Exception exception)
			{
				cleanBusinessObjects();

				if (!_connectionWasBroken)
				{
					throw;
				}

				Log.Info(exception, "Attempt of reconnect is failed.");

				if (_reconnectionForm != null)
				{
					// Cancellation ends reconnection by closing its form. Other failures turn off
					// the progress display and start a new server wait.
					if (exception is OperationCanceledException)
					{
						_reconnectionForm.Close();
					}
					else
					{
						((ReconnectionForm)_reconnectionForm).ShowConnectingProgress(false);
						startServerCheckingThread();
					}
				}
			}
		}
	}
}
