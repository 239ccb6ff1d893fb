using System;
using System.Reactive;
using System.Threading;
using System.Threading.Tasks;
using Grpc.Core;
using DRAREREX.BusinessLayer.Contracts.Connection;
using DRAREREX.Framework.Utility;

namespace DRAREREX.BusinessLayer.Contracts
{
    /// <summary>
    /// Grpc connection.
    /// </summary>
    public interface IGrpcConnection : IDisposable
    {
        /// <summary>
        /// Gets the API wrapper.
        /// </summary>
        CallInvoker CallInvoker { get; }

        /// <summary>
        /// Gets the invoker that runs calls over the connection's pool of channels.
        /// </summary>
        IGrpcInvoker Invoker { get; }

        /// <summary>
        /// Gets the state of the connection's general channel.
        /// </summary>
        IObservable<GrpcChannelState> GrpcState { get; }

        /// <summary>
        /// Gets the cloud metadata.
        /// </summary>
        Metadata CloudMetadata { get; set; }

        /// <summary>
        /// The authentication token is held as a metadata entry so it can be attached to calls, and
        /// it is replaced whenever the session is renewed.
        /// </summary>
        Metadata.Entry AuthToken { get; set; }

        /// <summary>
        /// Read-only header entry that carries the client language on calls.
        /// </summary>
        Metadata.Entry AcceptLanguage { get; }

        /// <summary>
        /// Moment the current token stops being valid, used together with RenewSessionTask to
        /// decide when to renew.
        /// </summary>
        DateTime TokenExpiresAt { get; set; }

        /// <summary>
        /// Gets the connection failed notification message.
        /// </summary>
        IObservable<Unit> ConnectionFailed { get; }

        /// <summary>
        /// Gets the connection ready notification message handler.
        /// </summary>
        event EventHandler ConnectionReady;

        /// <summary>
        /// Gets the connection idle notification message handler.
        /// </summary>
        event EventHandler ConnectionIdle;

        /// <summary>
        /// Gets the authentication notification message.
        /// </summary>
        IObservable<Unit> Authenticated { get; }

        /// <summary>
        /// Gets the name of the node to which the connection is bound.
        /// </summary>
        string NodeName { get; }

        /// <summary>
        /// Gets the session expiration notification message.
        /// </summary>
        IObservable<Unit> TokenInvalidated { get; }

        /// <summary>
        /// Gets the endpoint of the connection.
        /// </summary>
        string Endpoint { get; }

        /// <summary>
        /// Gets the security realm of the Active Directory.
        /// </summary>
        string AuthenticationRealm { get; }

        /// <summary>
        /// Gets the security certificate.
        /// </summary>
        string Certificate { get; }

        /// <summary>
        /// Specifies whether the connection needs NAT traversal.
        /// </summary>
        bool NeedTraverseNAT { get; }

        /// <summary>
        /// Specifies whether the connection is a cloud connection or not.
        /// </summary>
        bool IsCloudConnection { get; }

        /// <summary>
        /// Whether calls are routed through a supervisor proxy rather than sent directly.
        /// </summary>
        bool IsSupervisorProxyUsed { get; }

        /// <summary>
        /// Token that is cancelled together with the connection, for tying outstanding calls to its
        /// lifetime.
        /// </summary>
        CancellationToken CancellationToken { get; }

        /// <summary>
        /// Settable so that concurrent callers can share one pending renewal instead of each
        /// starting its own.
        /// </summary>
        Task<bool> RenewSessionTask { get; set; }

        /// <summary>
        /// Flags a connection judged unstable; CloudIssueCount reports how many cloud problems have
        /// been counted.
        /// </summary>
        bool UnstableConnection { get; }

        int CloudIssueCount { get; }

        /// <summary>
        /// Starts monitoring the connection, which is what drives the ConnectionFailed and
        /// ConnectionIdle notifications.
        /// </summary>
        void StartWatchDog();


        /// <summary>
        /// Supplies the cloud connection parameters used when IsCloudConnection is true.
        /// </summary>
        void SetCloudConnectionData(CloudConnectionData cloudConnectionData);
    }
}
