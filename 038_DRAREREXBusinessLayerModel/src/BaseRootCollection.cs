/*
 * Holds a main root container of type T and connects to a server through a replaceable connection
 * strategy. ConnectAsync(user, password, ...) stores the credentials and hands control to the
 * strategy. The strategy is given this collection, and ConnectAsync(T root) lets a root log in
 * with the stored credentials. Two-factor and supervisor steps, and password and username changes,
 * go straight to MainRoot, so a root must be set first. A composite disposable owns the
 * cancellation source and the current strategy.
 */
using System;
using System.Collections.Generic;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading;
using System.Threading.Tasks;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Security;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.Utility;

namespace DRAREREX.BusinessLayer.Model
{
    /// <summary>
    /// Ресурсный класс, обеспечивающий клиентов объектами корневого класса системы и получением взаимодействия с удаленным сервером.
    /// </summary>
    public abstract class BaseRootCollection<T> : IBaseRootCollection<T>, IDisposable where T : IBaseRootContainer
    {
        public event EventHandler ConnectionBroken;

        public event EventHandler MainRootChanged;

        public T MainRoot
        {
            get => _mainRoot;
            set
            {
                _mainRoot = value;
                // The event is raised after the assignment, so handlers read the new root; it
                // fires even when the same value is set again.
                CallHelper.Call(this, MainRootChanged);
            }
        }

        public abstract T CreateRootContainer(ConnectionNode node);

        /// <summary>
        /// Reads through MainRoot, so it needs a root to be set.
        /// </summary>
        public bool IsDomainAlive => MainRoot.IsDomainAlive;

        protected IRootConnectionStrategy ConnectionStrategy
        {
            get => _connectionStrategy;
            set
            {
                // Setting the same instance again does nothing, so the current strategy is not
                // removed and disposed.
                if (ReferenceEquals(_connectionStrategy, value)) return;
                if (_connectionStrategy != null)
                {
                    // CompositeDisposable.Remove also disposes the old strategy; the new one stays
                    // owned by _cleanup until it is replaced or the collection is disposed.
                    _cleanup.Remove(_connectionStrategy);
                }
                _connectionStrategy = value;
                if (_connectionStrategy != null)
                {
                    _cleanup.Add(_connectionStrategy);
                }
            }
        }

        private ILogger Log => Framework.BaseUtils.Logging.Log.WithContext(this);

        /// <summary>
        /// Its token is cancelled when _cleanup is disposed, which stops pending password or
        /// username changes.
        /// </summary>
        private readonly CancellationDisposable _cancellationToken = new CancellationDisposable();
        private readonly CompositeDisposable _cleanup = new CompositeDisposable();
        private T _mainRoot;
        private string _userName;
        private string _password;
        private IRootConnectionStrategy _connectionStrategy;

        protected BaseRootCollection()
        {
            _cleanup.Add(_cancellationToken);
        }

        protected BaseRootCollection(IEnumerable<ConnectionNode> nodes) : this()
        {
            ConnectionStrategy = new SingleRootConnectionStrategy<T>(this, nodes, null);
        }

        public Task<AuthenticationResult> ConnectAsync(string userName, string password, int deadlineSeconds,
            CancellationToken token = default(CancellationToken))
        {
            // Stored before the strategy runs so that ConnectAsync(T root) can read them.
            _userName = userName;
            _password = password;
            return ConnectionStrategy.ConnectAsync();
        }
    
        public Task<AuthenticationResult> ConnectAsync(T root)
        {
            // Uses a fixed 30-second deadline for every root.
            return root.Connect(_userName, _password, 30);
        }

        public Task<AuthenticationResult> ConnectBy2FA(string sessionId, string verificationCode, int deadlineSeconds, CancellationToken token = default(CancellationToken))
        {
            return MainRoot.ConnectBy2FA(sessionId, verificationCode, deadlineSeconds, token);
        }

        public Task<AuthenticationResult> ConnectBySupervisorApproval(string sessionId, string supervisorUserName, string supervisorPassword, int deadlineSeconds, CancellationToken token = default(CancellationToken))
        {
            return MainRoot.ConnectBySupervisorApproval(sessionId, supervisorUserName, supervisorPassword, deadlineSeconds, token);
        }

        public async Task ChangePasswordAsync(string password)
        {
            await MainRoot.SecurityManager.ChangePasswordAsync(password, _cancellationToken.Token);
            // Updated only after the server call succeeds, so a failed change leaves the old
            // password for later reconnects.
            _password = password;
        }

        public async Task ChangeUsernameAsync(string username)
        {
            await MainRoot.SecurityManager.ChangeUsernameAsync(username, _cancellationToken.Token);
            _userName = username;
        }

        public void RaiseConnectionBroken()
        {
            CallHelper.Call(this, ConnectionBroken);
        }

        public void Dispose()
        {
            Log.Trace("Dispose enter");
            // Cancels _cancellationToken and disposes the current strategy.
            _cleanup.Dispose();
        }
    }
}
