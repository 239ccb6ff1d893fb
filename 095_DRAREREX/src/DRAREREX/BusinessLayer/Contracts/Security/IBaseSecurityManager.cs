/*
 * Holds the current session and the security configuration. It exposes providers for roles, users,
 * LDAP servers and LDAP synchronization. It also has login, logout and supervisor calls that
 * return AuthenticationResult, access checks for the current user, and write paths for passwords,
 * usernames and security policy. Entity and global permission changes go through the disposable
 * transaction from BeginTransaction, which gathers them until Commit.
 */
using Norvivio.Bl.Auth;
using Norvivio.Bl.Security;
using Grpc.Core;
using DRAREREX.BusinessLayer.Contracts.Configuration.Settings;
using DRAREREX.Framework.Utility;
using System;
using System.Collections.Generic;
using System.Reactive;
using System.Reactive.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace DRAREREX.BusinessLayer.Contracts.Security
{
    public interface IBaseSecurityManager : IDisposable
    {
        string Domain { get; }
        IRoleProvider Roles { get; }
        IUserProvider Users { get; }
        ILdapProvider Ldaps { get; }
        ILdapSynchronizationProvider LdapSynchronization { get; }
        IObservableValue<ISecurityPolicySettings> SecurityPolicy { get; }

        bool IsAuthenticated { get; }
        IUser CurrentUser { get; }
        string UserLogin { get; }
        IUserAccountPolicy UserAccountPolicy { get; }
        event EventHandler CurrentUserRemoved;

        /// <summary>
        /// Emits Unit, a signal with no payload, so subscribers learn that the event happened but
        /// get no details.
        /// </summary>
        IObservable<Unit> TimezoneDenied { get; }

        Task EnsureEntireConfigurationLoaded();

        AuthenticationResult Login(string userName, string password);

        /// <summary>
        /// Takes a session id and a verification code instead of a user name and password.
        /// </summary>
        AuthenticationResult LoginBy2FA(string sessionId, string verificationCode);

        void Logout();

        Task<bool> UpdateAuthToken(bool reauthenticateRequired);

        /// <summary>
        /// Returns the AuthenticateResponseEx code enum rather than an AuthenticationResult, so
        /// callers see the specific code.
        /// </summary>
        AuthenticateResponseEx.Types.EAuthenticateCode VerifyCurrentUserPassword(string password);

        AuthenticationResult VerifySupervisorCredentials(IRole supervisor, string userName, string password);

        AuthenticationResult AuthenticateSupervisor(string supervisorUserName, string supervisorPassword);

        /// <summary>
        /// Takes the supervisor token as a gRPC Metadata.Entry, which is a key and value pair,
        /// together with a session id.
        /// </summary>
        AuthenticationResult ApproveSupervisorAuthentication(string sessionId, Metadata.Entry supervisorToken);

        bool CheckAccessToVideoWithoutWatermarks();

        bool CheckAccessToFaceRecognitionPersonalData();

        bool CheckAccessToLicensePlateRecognitionPersonalData();

        bool CheckAccessToSimilaritySearchPersonalData();

        bool CheckAccessToVehicleRecognitionPersonalData();

        /// <summary>
        /// The depth is given in hours as an unsigned value, so it cannot be negative.
        /// </summary>
        ulong GetArchiveViewRestrictionsDepthHours();

        bool CheckAccess(EFeatureAccess featureAccess);

        bool CheckAccessToClientSpecialOptions();

        bool CheckAccessToPasswordChange();

        EMapAccess GetMapAccess();

        EAlertAccess GetAlertAccess();

        EBookmarkAccess GetBookmarkAccess();

        EUserRightsSetupAccess GetUserRightsSetupAccess();

        bool CheckPluginAccess(string accessPoint, EPluginAccess access);

        Task ChangePasswordAsync(string password, CancellationToken token = default);

        Task ChangeUsernameAsync(string username, CancellationToken token = default);

        bool CheckPreviousPasswordMatching(Guid userSid, string password);

        IChangeSecurityTransaction BeginTransaction();

        /// <summary>
        /// Begin and End are declared as a pair that brackets a run of configuration saves.
        /// </summary>
        void BeginSaveConfigurationChanges();

        void EndSaveConfigurationChanges();

        void SaveSecurityPolicy(ISecurityPolicySettings settings);
        
        /// <summary>
        /// Returns the LDAP search entries for the server identified by ldapId as a read-only
        /// collection.
        /// </summary>
        Task<IReadOnlyCollection<SearchLDAPResponse2.Types.Entry>> SearchLdapAsync(string ldapId);
    }
}
