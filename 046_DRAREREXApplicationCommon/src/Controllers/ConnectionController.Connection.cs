using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.BusinessLayer.Contracts.Security;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility.DependencyInjector;
using Norvivio.Bl.Auth;
using Norvivio.Bl.Domain;
using System.Reactive.Disposables;

namespace DRAREREX.Application.Common.Controllers
{
	/// <summary>
	/// The connection attempt itself: the credentials of the connection view are sent to the selected hosts and, once
	/// the domain has accepted them and the client's installation has passed its integrity check, the connection is
	/// completed (or the view switches to the second factor, the supervisor's approval or the change of credentials).
	/// </summary>
	internal sealed partial class ConnectionController
	{
		private async Task<bool> connectToServerAsync(int deadlineSeconds)
		{
			if (_connectionView == null || _isConnecting)
			{
				return false;
			}

			bool supervisorConfirmation = _connectionView.IsSupervisorConfirmation;
			_connectionToken = new CancellationDisposable();
			_isConnecting = true;
			_connectionView.CanBeClosed = false;
			if (!supervisorConfirmation && _connection2FAState == Connection2FAState.None)
			{
				_userName = _connectionView.UserName;
				_password = _connectionView.Password;
			}

			updateViewForCurrentControllerState(false);

			try
			{
				var token = _connectionToken.Token;
				if (supervisorConfirmation)
				{
					await createBusinessObjectsBySupervisorApprovalAsync(_connectionView.UserName, _connectionView.Password, deadlineSeconds, token).ConfigureAwait(true);
				}
				else if (_connection2FAState != Connection2FAState.None)
				{
					await createBusinessObjectsBy2FAAsync(deadlineSeconds, token).ConfigureAwait(true);
				}
				else
				{
					await createBusinessObjectsAsync(deadlineSeconds, token).ConfigureAwait(true);
				}

				if (_businessLayerProvider == null)
				{
					// The reconnection form took over after a broken connection.
					return false;
				}

				if (!supervisorConfirmation && _rootCollection.MainRoot.SecurityManager.CurrentUser.Roles.Any(r => r.Supervisor != null))
				{
					setStateForSupervisorConfirmation();
					return false;
				}

				var isCloudConnection = await checkCloudConnectionAsync().ConfigureAwait(true);
				return completeSuccessfulConnection(isCloudConnection);
			}
			catch (ChangePasswordException)
			{
				// The view shows the change of credentials; the connection goes on from its Connect button.
				_isConnecting = false;
				updateViewForCurrentControllerState(false);
				return false;
			}
			catch (AccessDeniedException exception) when (exception.Code == AuthenticateResponseEx.Types.EAuthenticateCode.SecondFactorRequested)
			{
				_secondFactorSessionId = exception.SecondFactorSessionId;
				_connection2FAState = Connection2FAState.ServerRequired;
				updateViewFor2FAState();
				return false;
			}
			catch (Exception exception)
			{
				processConnectionError(exception, exception is AccessDeniedException || exception is InvalidSponsorHostException
					? exception.Message
					: StringResources.ConnectionForm_GeneralConnectionErrorMessage);
				resetStateAndShowConnectionView(true, false);
				return false;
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
		/// Checks the client's own installation against its manifests. A compromised installation refuses users
		/// other than unrestricted ones where the domain's policy blocks them, and is reported to those the policy
		/// warns.
		/// </summary>
		private bool checkSystemIntegrity(IRootContainer mainRoot, SystemIntegrityAccessLevel accessLevel, bool isUnrestrictedUser)
		{
			IntegrityInfo localState = LocalIntegrityChecker.State;
			if (localState.State == ESystemIntegrityState.SiTrusted)
			{
				return true;
			}

			Log.Warn($"Client integrity of domain '{mainRoot.DomainDisplayName}' is {localState.State}: {localState.Info}");
			if (accessLevel >= SystemIntegrityAccessLevel.BlockNonAdminUsers && !isUnrestrictedUser)
			{
				LogoffReason = accessLevel == SystemIntegrityAccessLevel.StopNonVitalServices
					? StringResources.ConnectionForm_SystemIntegrityCompromised_NonVitalServicesStopped
					: StringResources.ConnectionForm_SystemIntegrityCompromised;
				return false;
			}

			if ((accessLevel != SystemIntegrityAccessLevel.ShowWarningToAdminOnly || isUnrestrictedUser) && !_integrityDialogueResult.HasValue)
			{
				_integrityDialogueResult = ExtendedMessageBox.Show(_connectionView, StringResources.ConnectionForm_SystemIntegrityCompromisedCaption,
					StringResources.ConnectionForm_SystemIntegrityCompromised + Environment.NewLine + localState.Info, MessageBoxIcon.Warning, MessageBoxButtons.OK);
			}

			return true;
		}
	}
}
