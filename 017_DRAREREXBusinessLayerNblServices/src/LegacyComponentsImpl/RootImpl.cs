/*
 * Owns the native root for one domain and attaches that domain's gRPC connection to it. The
 * constructor creates the native root and registers it, the log-size timer and the token-refresh
 * subscription in one CompositeDisposable. Initialize must follow to initialize the native root
 * and add the connection with its metadata. Monitor and AudioInputDevices are created on first
 * read, and most public members throw ObjectDisposedException once Dispose has run. Every 30
 * seconds a one-shot timer checks the native log file and hands it to the shared appender for
 * rollover when it grows past the appender's limit.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reactive.Disposables;
using System.Threading;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Connection;
using DRAREREX.BusinessLayer.Contracts.Domain.Component;
using DRAREREX.BusinessLayer.Contracts.MonitorContainer;
using DRAREREX.BusinessLayer.NblServices.Equipment;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.Logging;
using log4net.Appender;
using Log = DRAREREX.Framework.BaseUtils.Logging.Log;


#nullable enable


namespace DRAREREX.BusinessLayer.NblServices.LegacyComponentsImpl
{
     public class RootImpl : IRoot
    {
        #region Const

        /// <summary>
        /// The timer fires once after this delay and is re-armed from its callback, so checks never
        /// overlap.
        /// </summary>
        private static readonly TimeSpan LOG_TIMER_PERIOD = TimeSpan.FromSeconds(30);

        #endregion
        #region Fields
        private ICorbaRoot? _corbaRoot;
        private Timer? _logTimer;
        /// <summary>
        /// Static, so all instances share it; Dispose leaves it set for the instances still running.
        /// </summary>
        private static UserHomeRollingFileAppender? _logAppender;
        private readonly string _logFilePath;
        private IEnumerable<IAudioCardInfo>? _audioInputDevices;
        private IMonitorContainer? _monitor;
        private IGrpcConnection? _connection;
        private readonly string _domainName;
        private readonly CompositeDisposable _cleanup;
        /// <summary>
        /// A fresh contextual logger is obtained on each use.
        /// </summary>
        private ILogger _log => Log.WithContext(this);

        #endregion

        #region Init

        public IMonitorContainer Monitor
        {
            get
            {
                checkDisposed();
                // Created once and disposed in Dispose. The null-forgiving operator relies on
                // checkDisposed having confirmed the native root still exists.
                return _monitor ?? (_monitor = new Contracts.MonitorContainer.MonitorContainer(_corbaRoot!));
            }
        }

        public IEnumerable<IAudioCardInfo> AudioInputDevices
        {
            get
            {
                checkDisposed();
                // The device list is read from the native side once and cached, so devices added
                // or removed later are not seen by this instance.
                return _audioInputDevices ?? (_audioInputDevices = InputDevicesList.Get(_corbaRoot!));
            }
        }

        public RootImpl(IGrpcConnection connection, string domainName, LogLevel logLevel, string logFilePath)
        {
            // Created first because checkDisposed and Dispose both depend on it.
            _cleanup = new CompositeDisposable();
            _log.Debug($"Create root container for domain={domainName}");

            _connection = connection;
            _domainName = domainName;
            _corbaRoot = new CorbaRoot(logFilePath, logLevel);
            _cleanup.Add(_corbaRoot);

            // Log rollover is set up only when the logger has a UserHomeRollingFileAppender;
            // otherwise no timer is started.
            _logAppender = Log.Logger.As<Framework.BaseUtils.Logging.Log4NetLogger>()?.Appenders.OfType<UserHomeRollingFileAppender>().FirstOrDefault();
            if (_logAppender is not null)
            {
                _logFilePath = logFilePath;
                _logTimer = new Timer(onLogTimer, null, LOG_TIMER_PERIOD, Timeout.InfiniteTimeSpan);
                _cleanup.Add(_logTimer);
            }

            // Each Authenticated signal pushes the connection's current token to the native root
            // for this domain. The subscription ends when the cleanup set is disposed.
            _cleanup.Add(_connection.Authenticated.Subscribe(_ =>
            {
                updateGrpcCredentials(_domainName, _connection.AuthToken!.Key, _connection.AuthToken!.Value);
            }));
        }

        #endregion

        #region IRoot Members

        public void Initialize()
        {
            // The native root is initialized before the connection is registered with it. This
            // method does not check for disposal.
            _corbaRoot!.Initialize();
            // A missing certificate is passed to the native side as an empty string.
            addGrpcConnection(_domainName, _connection!.Endpoint, _connection!.AuthenticationRealm, _connection!.Certificate ?? string.Empty, _connection!.NeedTraverseNAT);
        }

        public void ChangeLogLevel(int logLevel)
        {
            checkDisposed();
            _corbaRoot!.ChangeLogLevel(logLevel);
        }

        public void DropLogs()
        {
            checkDisposed();
            _corbaRoot!.DropLogs();
        }

        #endregion

        #region IDisposable
        public IDisposable GrabAudioFromMicrophone(string sinkEndpointName, int deviceId, int sensitivity)
        {
            checkDisposed();
            return new LiveAudioGrabConnection(_corbaRoot!, sinkEndpointName, deviceId, sensitivity);
        }


        public void Dispose()
        {
            // Makes repeated calls harmless: after the first Dispose, later calls return at once.
            if (_cleanup.IsDisposed)
            {
                return;
            }

            _log.Debug($"Disposing root container for domain={_domainName}");


            if (_monitor is not null)
            {
                // Runs only if a monitor was created: it waits for that monitor's pending commands
                // before the connection is removed.
                Framework.Utility.DependencyInjector.ServiceLocator.GetInstanceOrDefault<IMonitor>()?.WaitForAllCommandsCompletion();
            }

            // The connection is removed while the native root is still alive, because the cleanup
            // set disposes that root a few steps later.
            removeGrpcConnection(_domainName);
            _monitor?.Dispose();
            _monitor = null;

            // Releases the native root, the log timer and the token subscription. From here on,
            // checkDisposed throws.
            _cleanup.Dispose();
            _corbaRoot = null;
            _logTimer = null;
            _audioInputDevices = null;
            _connection = null;
        }

        #endregion
        #region Implementation


        private void onLogTimer(object? state)
        {
            try
            {
                // Any failure here, such as a missing file, is swallowed, and the check simply
                // waits for the next period.
                var f = new FileInfo(_logFilePath);
                var len = f.Length;
                var limit = _logAppender?.MaxFileSize;
                // If the appender is gone, the limit is null and the comparison is false, so no
                // rollover happens.
                if (len > limit)
                {
                    _logAppender!.RollOverRenameExternalFile(_logFilePath);
                }
            }
            // ReSharper disable once EmptyGeneralCatchClause
            catch (Exception)
            {
            }
            finally
            {
                try
                {
                    // Re-arms the one-shot timer. Dispose sets the field to null, which stops the
                    // cycle, and a timer disposed concurrently is ignored.
                    _logTimer?.Change(LOG_TIMER_PERIOD, Timeout.InfiniteTimeSpan);
                }
                catch (ObjectDisposedException)
                {
                    // NOP. Timer already was disposed.
                }
            }
        }


        private void addGrpcConnection(string domain, string grpcUrl, string authenticationRealm, string certificate, bool tunelledMMTransportOnly)
        {
            checkDisposed();

            // Without cloud metadata, the auth token is the only header pair. With cloud metadata,
            // those pairs are copied instead and the token is left out.
            var metadata = _connection!.CloudMetadata.IsNullOrEmpty()
                ? new Dictionary<string, string>
                {
                    { _connection.AuthToken!.Key, _connection.AuthToken!.Value },
                }
                : _connection.CloudMetadata.ToDictionary(k => k.Key, v => v.Value);

            if (_connection.CloudMetadata.IsNullOrEmpty() && _connection.IsSupervisorProxyUsed)
            {
                // Only the non-cloud path through a supervisor proxy adds the header naming the
                // target node.
                metadata.Add("ngp-node", _connection.NodeName);
            }

            if (!_connection.CloudMetadata.IsNullOrEmpty() && string.IsNullOrEmpty(certificate))
            {
                // The error is logged, but the connection is still added below.
                _log.Error($"Cloud connection to domain={domain} has no TLS certificate, video channels will not start. url={grpcUrl}, realm={authenticationRealm}");
            }

            _corbaRoot!.AddGrpcConnection(domain, grpcUrl, metadata, authenticationRealm, certificate, tunelledMMTransportOnly);
        }

        private void updateGrpcCredentials(string domain, string tokenKey, string tokenValue)
        {
            checkDisposed();
            _corbaRoot!.UpdateGrpcCredentials(domain, tokenKey, tokenValue);
        }

        private void removeGrpcConnection(string domain)
        {
            // Does not call checkDisposed, because Dispose calls it after the disposed check and
            // before the cleanup runs.
            _corbaRoot!.RemoveGrpcConnection(domain);
        }

        private void checkDisposed()
        {
            if (_cleanup.IsDisposed)
            {
                throw new ObjectDisposedException("CorbaRoot");
            }
        }

        #endregion
    }
}
