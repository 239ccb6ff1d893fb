/*
 * Describes one domain root: its names, its gRPC connection and invoker, and the deadline,
 * security, notification and licence services reached through it. Connection state is reported by
 * the ConnectionBroken, ConnectionSuspend and ConnectionReady events and by the ConnectedChanged
 * stream of bools. It can also be read from the IsDisposed, IsSuspended and IsDomainAlive flags.
 * Sign-in works by password, by a second factor or by a supervisor's approval, and Disconnect and
 * BreakConnection end the connection.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using DRAREREX.BusinessLayer.Contracts.Connection;
using DRAREREX.BusinessLayer.Contracts.DeadlineService;
using DRAREREX.BusinessLayer.Contracts.Security;
using DRAREREX.BusinessLayer.Contracts.Services;
using DRAREREX.Framework.Utility;

namespace DRAREREX.BusinessLayer.Contracts
{
    public interface IBaseRootContainer : IDisposable
    {
        #region [  Properties  ]
        bool IsDisposed { get; }
        bool IsSuspended { get; }
        

        string DomainName { get; }
        
        string DomainDisplayName { get; }

        IGrpcConnection Connection { get; }

        IGrpcInvoker Grpc { get; }

        IDeadlineService DeadlineService { get; }

        IBaseSecurityManager SecurityManager { get; }

        INotificationServiceProxy NotificationService { get; }

        ILicense License { get; }

        bool IsDomainAlive { get; }

        /// <summary>
        /// Видим ли пользователю Корень? (Не параметры объекта)
        /// </summary>
        bool IsVisible { get; }
        
        bool IsService { get; }

        string SponsorHostName { get; }

        ConnectionNode ConnectionNode { get; }

        #endregion

        #region [  Events  ]

        event EventHandler ConnectionBroken;

        event EventHandler ConnectionSuspend;

        event EventHandler ConnectionReady;

        event DataEventHandler<string> DomainDisplayNameChanged;

        IObservable<bool> ConnectedChanged { get; }

        #endregion
        #region [  Connection  ]

        /// <summary>
        /// Named Connect here but ConnectAsync on the root collection; both take the same arguments
        /// and return an AuthenticationResult.
        /// </summary>
        Task<AuthenticationResult> Connect(string userName, string password, int deadlineSeconds, CancellationToken token = default(CancellationToken));
        Task<AuthenticationResult> ConnectBy2FA(string sessionId, string verificationCode, int deadlineSeconds, CancellationToken token = default(CancellationToken));
		Task<AuthenticationResult> ConnectBySupervisorApproval(string sessionId, string supervisorUserName, string supervisorPassword, int deadlineSeconds, CancellationToken token = default(CancellationToken));
        void Disconnect();

        void BreakConnection();

		Task<bool> TryAddNodeToDomainAsync(string domainName);

		/// <summary>
		/// Unlike TryAddNodeToDomainAsync, this call is synchronous and reports its outcome only as
		/// a bool.
		/// </summary>
		bool TryGetDomainInfo();

        #endregion
    }
}
