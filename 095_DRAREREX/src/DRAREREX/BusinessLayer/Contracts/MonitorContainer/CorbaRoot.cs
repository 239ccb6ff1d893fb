/*
 * Wraps a single native root container held by IMonitor and shared by the whole process. Every
 * instance reports the same static Id, and a static counter of initialized instances decides when
 * the root exists: the first Initialize creates it and the last Dispose of an initialized instance
 * releases it. All other members forward to IMonitor with that Id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;

using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.Utility;
using DependencyInjector = DRAREREX.Framework.Utility.DependencyInjector;

namespace DRAREREX.BusinessLayer.Contracts.MonitorContainer {
	public class CorbaRoot : ICorbaRoot {
		private static readonly ILogger Log = DRAREREX.Framework.BaseUtils.Logging.Log.WithContext<CorbaRoot>();
		/// <summary>
		/// Created once per process, so all instances address the same native root, and a root
		/// recreated after a full release reuses this Id.
		/// </summary>
		private static readonly Guid _root = Guid.NewGuid();
		private static int _rootCount;

		public Guid Id => _root;
		/// <summary>
		/// Fetched from IMonitor on every read rather than cached.
		/// </summary>
		public IntPtr Handle => _monitor.GetRootHandle(Id);

		private readonly IMonitor _monitor;
		private readonly string _logFilePath;
		private readonly LogLevel _logLevel;
		private bool _disposed;
		private bool _initialized;

		public CorbaRoot(string logFilePath, LogLevel logLevel) {
			_monitor = DependencyInjector.ServiceLocator.GetInstance<IMonitor>()
				?? throw new InvalidOperationException("IMonitor not available.");
			_logFilePath = logFilePath;
			_logLevel = logLevel;
		}
		public void Initialize() {
			// An instance counts once, however often it initializes.
			if (_initialized)
				return;
			_initialized = true;

			// Only the call that moves the count from 0 to 1 creates the root, so that instance's
			// log path and level are the ones passed on. For example, with two initialized
			// instances the count is 2 and the second one's settings are never sent.
			if (Interlocked.Increment(ref _rootCount) == 1) {
				Log.Debug("Initializing root container...");
				_monitor.CreateRoot(Id, _logFilePath, CorbaLogLevelMapper.ToCorbaInt(_logLevel));
			}
		}

		public void ChangeLogLevel(int logLevel) { _monitor.ChangeRootLogLevel(Id, logLevel); }

		public void DropLogs() { _monitor.DropRootLogs(Id); }

		public void AddGrpcConnection(string domain, string grpcUrl, Dictionary<string, string> grpcMetadata, string authenticationRealm, string certificate, bool tunneledOnly) {
			_monitor.AddRootGrpcConnection(Id,
				domain,
				grpcUrl,
				grpcMetadata.Keys.ToArray(),
				grpcMetadata.Values.ToArray(),
				(uint)grpcMetadata.Count,
				authenticationRealm,
				certificate,
				tunneledOnly);
		}

		public void RemoveGrpcConnection(string domain) { _monitor.RemoveRootGrpcConnection(Id, domain); }

		public void UpdateGrpcCredentials(string domain, string tokenKey, string tokenValue) { _monitor.UpdateRootToken(Id, domain, tokenKey, tokenValue); }

		public void Dispose() {
			if (_disposed)
				return;
			_disposed = true;

			// The native root is released only when the last initialized instance goes away;
			// disposing an instance that never called Initialize leaves the count alone.
			if (_initialized && Interlocked.Decrement(ref _rootCount) == 0) {
				_monitor.ReleaseRoot(Id);
				Log.Debug("Root container disposed.");
			}
		}
	}
}
