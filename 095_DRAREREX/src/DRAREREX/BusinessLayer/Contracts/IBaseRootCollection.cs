/*
 * Declares a set of root containers that has one main root and raises MainRootChanged and
 * ConnectionBroken. ConnectAsync signs in with a user name and password. ConnectBy2FA and
 * ConnectBySupervisorApproval instead take a session id together with a verification code or a
 * supervisor's credentials.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using DRAREREX.BusinessLayer.Contracts.Security;


namespace DRAREREX.BusinessLayer.Contracts
{
    /// <summary>
    /// T is bound to IBaseRootContainer, so MainRoot exposes the container's connection, security
    /// and licence members.
    /// </summary>
    public interface IBaseRootCollection<T> : IDisposable where T : IBaseRootContainer
    {
        event EventHandler MainRootChanged;

        event EventHandler ConnectionBroken;

        T MainRoot { get; }

        bool IsDomainAlive { get; }

        #region [  Connection  ]
        #region < GrpcConnection >

        Task<AuthenticationResult> ConnectAsync(string userName, string password, int deadlineSeconds, CancellationToken token = default(CancellationToken));
        Task<AuthenticationResult> ConnectBy2FA(string sessionId, string verificationCode, int deadlineSeconds, CancellationToken token = default(CancellationToken));
		Task<AuthenticationResult> ConnectBySupervisorApproval(string sessionId, string supervisorUserName, string supervisorPassword, int deadlineSeconds, CancellationToken token = default(CancellationToken));		
        Task ChangePasswordAsync(string password);
        Task ChangeUsernameAsync(string username);

        #endregion
        #endregion

    }
}
