/*
 * Drives a native media monitor through MonitorClient calls, keyed by Guids that callers use in
 * place of raw handles. Four concurrent maps hold the native handles: root containers by root id,
 * one lazily created monitor per root, and live jitter groups and archive groups by connection id.
 * Most public methods wrap their work in a lambda that is queued on a lazily created
 * MonitorQueueProcessor. At run time the lambda looks up or creates the handles it needs, then
 * calls private wrappers that trace-log each call and invoke the native function. CreateRoot must
 * have run before any connect call, because the lazy monitor creation needs a stored root;
 * otherwise those commands return without doing anything. Statistics flow out through a Subject,
 * and Dispose shuts the native side down.
 */
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Reactive.Subjects;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using DRAREREX.BusinessLayer.Contracts.Domain.Archive;
using DRAREREX.BusinessLayer.Contracts.MonitorContainer.MonitorCommands;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.Utility;

namespace DRAREREX.BusinessLayer.Contracts.MonitorContainer
{
	/// <summary>
	/// The handle maps are concurrent dictionaries because some callers touch them directly on
	/// their own thread (GetRootHandle, ReleaseRoot, DestroyMonitor, RenderQueryResults) while
	/// queued commands read and write them too.
	/// </summary>
	public class Monitor : IMonitor, IDisposable
	{
		static readonly ILogger Log = Framework.BaseUtils.Logging.Log.WithContext<Monitor>();

		/// <summary>
		/// Lazy so that no processor exists until the first command is queued; Dispose and
		/// WaitForAllCommandsCompletion check IsValueCreated so they never build one just to
		/// dispose it or wait on it.
		/// </summary>
		readonly Lazy<MonitorQueueProcessor> _monitorProcessor;
		public IObservable<PortMediaStatistics[]> Statistics
		{
			get
			{
				// Each RequestStatistics command pushes one array into the subject, and
				// subscribers receive it through ObserveOnBackground. A Subject is hot, so a
				// subscriber sees only arrays pushed after it subscribes, and nothing is replayed.
				return _statsSubscription.ObserveOnBackground();
			}
		}

		/// <summary>
		/// Adapts an IGroupEventHandler to the CallbackDelegate type, which is the type
		/// archiveGroupAddBreakpoint takes as its callback. OnBreakpoint simply forwards to the
		/// wrapped handler.
		/// </summary>
		public class ArchiveGroupEventHandler : IGroupEventHandler
		{
			readonly IGroupEventHandler _handler;

			// The following field is alive up to the moment, the archive group instance is destroyed.
			// So, it is mandatory to keep it during the entire service life cycle.
			internal readonly CallbackDelegate CallbackInstance;

			public ArchiveGroupEventHandler(IGroupEventHandler handler)
			{
				_handler = handler;
				// Converting the method group once here yields a single delegate instance for the
				// handler's whole life. Converting OnBreakpoint at each call site would create a
				// new delegate object every time.
				CallbackInstance = OnBreakpoint;
			}

			public void OnBreakpoint()
			{
				_handler.OnBreakpoint();
			}
		}

		public interface IGroupEventHandler
		{
			void OnBreakpoint();
		}

		/// <summary>
		/// Root id to root container handle. Entries are added only inside the queued CreateRoot
		/// command, and they are removed directly on the caller's thread by ReleaseRoot.
		/// </summary>
		readonly ConcurrentDictionary<Guid, IntPtr> _roots = new ConcurrentDictionary<Guid, IntPtr>();
		/// <summary>
		/// Root id to monitor handle. It is filled lazily by tryGetOrCreateMonitorByRoot, which
		/// never stores IntPtr.Zero, and entries are removed only by DestroyMonitor.
		/// </summary>
		readonly ConcurrentDictionary<Guid, IntPtr> _monitorsByRoot = new ConcurrentDictionary<Guid, IntPtr>();
		/// <summary>
		/// Connection id to jitter group, one per live connection. ConnectLive does not replace an
		/// existing entry, and DisconnectLive removes the entry and destroys the group.
		/// </summary>
		readonly ConcurrentDictionary<Guid, IntPtr> _jitterGroups = new ConcurrentDictionary<Guid, IntPtr>();
		/// <summary>
		/// Connection id to archive group. Archive connections and time-compressor connections
		/// share this map, so one connection id cannot serve both at once.
		/// </summary>
		readonly ConcurrentDictionary<Guid, IntPtr> _archiveGroups = new ConcurrentDictionary<Guid, IntPtr>();
		readonly Subject<PortMediaStatistics[]> _statsSubscription;
		/// <summary>
		/// Makes a second Dispose call return at once.
		/// </summary>
		bool _disposed;

		/// <summary>
		/// Only the flag is captured here. The processor is constructed from it on the first queued
		/// command.
		/// </summary>
		public Monitor(bool mainThread)
		{
			Log.Info($"Create, mainThread={mainThread}");
			_monitorProcessor = new Lazy<MonitorQueueProcessor>(() => new MonitorQueueProcessor(mainThread));
			_statsSubscription = new Subject<PortMediaStatistics[]>();
		}

		/// <summary>
		/// Runs in this order: the processor is disposed if one was created, then the subject, then
		/// the native shutdown. After the subject is disposed, Rx makes any later OnNext from a
		/// RequestStatistics command throw ObjectDisposedException. shutdownMonitor rethrows SEH
		/// and access-violation errors after logging them, so Dispose can throw.
		/// </summary>
		public void Dispose()
		{
			if (_disposed)
				return;

			_disposed = true;
			Log.Info("Dispose");

			// free the references, otherwise our external code will be not collected, if in reference
			if (_monitorProcessor.IsValueCreated)
				_monitorProcessor.Value.Dispose();
			_statsSubscription.Dispose();

			shutdownMonitor();
		}

		/// <summary>
		/// Reads the map directly instead of queuing, so right after CreateRoot it may still return
		/// IntPtr.Zero if the queued create has not run yet.
		/// </summary>
		public IntPtr GetRootHandle(Guid root)
		{
			if (!_roots.TryGetValue(root, out var rootPtr))
				return IntPtr.Zero;

			return rootPtr;
		}

		/// <summary>
		/// The handle is stored through the indexer, so a second CreateRoot with the same id
		/// replaces the handle kept for that id.
		/// </summary>
		public void CreateRoot(Guid id, string logfilePathUtf16, int logLevel)
		{
			CreateMonitorCommand(() =>
				{
					var rootPtr = rootContainerCreateForGrpc(logfilePathUtf16, logLevel);
					_roots[id] = rootPtr;
				}
			);
		}

		/// <summary>
		/// Like the other root commands below, the root is looked up when the command runs, not
		/// when it is queued. A root from a CreateRoot queued earlier is therefore found, and a
		/// root already removed by ReleaseRoot makes the command return silently.
		/// </summary>
		public void ChangeRootLogLevel(Guid root, int logLevel)
		{
			CreateMonitorCommand(() =>
				{
					if (!_roots.TryGetValue(root, out var rootPtr))
						return;

					rootContainerChangeLogLevel(rootPtr, logLevel);
				}
			);
		}

		public void DropRootLogs(Guid root)
		{
			CreateMonitorCommand(() =>
				{
					if (!_roots.TryGetValue(root, out var rootPtr))
						return;

					rootContainerDropLogs(rootPtr);
				}
			);
		}

		/// <summary>
		/// The token arrays and tokensLength are passed to the native call unchanged. Nothing here
		/// checks that the count matches the array lengths.
		/// </summary>
		public void AddRootGrpcConnection(Guid root, string domain, string grpcUrl, string[] tokenKeys, string[] tokenValues, uint tokensLength, string authenticationRealm, string certificate, bool tunelledMMTransportOnly)
		{
			CreateMonitorCommand(() =>
				{
					if (!_roots.TryGetValue(root, out var rootPtr))
						return;

					rootContainerAddGrpcConnection(rootPtr, domain, grpcUrl, tokenKeys, tokenValues, tokensLength, authenticationRealm, certificate, tunelledMMTransportOnly);
				}
			);
		}

		public void RemoveRootGrpcConnection(Guid root, string domain)
		{
			CreateMonitorCommand(() =>
				{
					if (!_roots.TryGetValue(root, out var rootPtr))
						return;

					rootContainerRemoveGrpcConnection(rootPtr, domain);
				}
			);
		}

		public void UpdateRootToken(Guid root, string domain, string tokenKey, string tokenValue)
		{
			CreateMonitorCommand(() =>
				{
					if (!_roots.TryGetValue(root, out var rootPtr))
						return;

					rootContainerUpdateGrpcCredentials(rootPtr, domain, tokenKey, tokenValue);
				}
			);
		}

		/// <summary>
		/// The entry is removed immediately, so commands already queued for this root find no
		/// entry and return early. The native release itself is queued behind any running command
		/// and then waited for. Removing the entry first makes a second release of the same root
		/// a no-op.
		/// </summary>
		public void ReleaseRoot(Guid root)
		{
			if (!_roots.TryRemove(root, out var rootPtr))
				return;

			CreateMonitorCommand(() => rootContainerRelease(rootPtr));
			WaitForAllCommandsCompletion();
		}
		/// <summary>
		/// Runs on the caller's thread: it first waits for the queued commands, then removes and
		/// destroys the monitor. Any exception from the wait or the destruction is logged and not
		/// passed on to the caller. A later command that uses tryGetOrCreateMonitorByRoot will
		/// create a fresh monitor for this root as long as the root is still in _roots.
		/// </summary>
		public void DestroyMonitor(Guid root)
		{
			try
			{
				// Wait for all pending commands to complete to avoid race conditions
				WaitForAllCommandsCompletion();
				
				if (!_monitorsByRoot.TryRemove(root, out var monitorHandle))
					return;

				// Check if monitor handle is null before destruction
				if (monitorHandle == IntPtr.Zero)
				{
					Log.Warn($"Attempt to destroy null monitor handle for root={root}");
					return;
				}

				ExecuteMonitorDestruction(monitorHandle, root);
			}
			catch (Exception ex)
			{
				Log.Error(ex, $"Can`t destroy monitor for root={root}");
			}
		}

		/// <summary>
		/// Runs synchronously and does not create a monitor. Each count goes into the native call
		/// by ref, and the value it comes back with is returned in the tuple as video, app data,
		/// text. For example, with counts 8, 4 and 2 and a root that has no monitor, the method
		/// returns (0, 0, 0) and the arrays are never passed to native code.
		/// </summary>
		public (int, int, int) RenderQueryResults(Guid root, int countVideo, [In, Out] SVideoRenderingResults[] arrayVideoRenderingResults, int countAppData, [In, Out] SAppDataRenderingResults[] arrayAppDataRenderingResults, int countTextData, [In, Out] STextRenderingResults[] arrayTextRenderingResults)
		{
			if (tryGetMonitorByRoot(root, out var monitorHandle))
			{
			MonitorClient.Monitor_Render_QueryResults(monitorHandle, ref countVideo, arrayVideoRenderingResults, ref countAppData, arrayAppDataRenderingResults, ref countTextData, arrayTextRenderingResults);
				return (countVideo, countAppData, countTextData);
			}

			return (0, 0, 0);
		}

		public void ConnectLive(Guid root, Guid connectionId, int msLowerBound, int msUpperBound, int viewport, string sourceEndpoint, VideoRenderToTextureParams param)
		{
			CreateMonitorCommand(() =>
				{
					// A connection id that already has a jitter group makes the call a no-op, even
					// if it names a different viewport. Use AddViewportToLive to add ports to an
					// existing connection.
					if (!tryGetOrCreateMonitorByRoot(root, out var monitorHandle) || _jitterGroups.TryGetValue(connectionId, out var _))
						return;

					var jitterGroup = createJitterGroup(monitorHandle, msLowerBound, msUpperBound);
					if (jitterGroup == IntPtr.Zero)
					{
						Log.Error("Can`t create jitter group");
						return;
					}
					// The group is stored before it is connected. If jitterGroupConnect throws,
					// the group is still in the map, and a later DisconnectLive can still destroy
					// it.
					_jitterGroups[connectionId] = jitterGroup;

					jitterGroupConnect(jitterGroup, viewport, sourceEndpoint, preroll: true);
					setPortParams(monitorHandle, viewport, param);
				}
			);
		}

		public void DisconnectLive(Guid root, Guid connectionId, int[] viewports)
		{
			CreateMonitorCommand(() =>
				{
					// The check short-circuits: if the root has no monitor, TryRemove never runs
					// and the jitter group stays in the map. The viewports come from the caller
					// and are not checked against the ports this connection actually used.
					if (!tryGetMonitorByRoot(root, out var monitorHandle) || !_jitterGroups.TryRemove(connectionId, out var jitterGroup))
						return;

					monitorDisconnect(monitorHandle, viewports);
					jitterGroupDestroy(jitterGroup);
				}
			);
		}

		public void AddViewportToLive(Guid root, Guid connectionId, int viewport, string sourceEndpoint, Params portParams)
		{
			CreateMonitorCommand(() =>
				{
					// Needs a jitter group from a previous ConnectLive; without one the call does
					// nothing.
					if (!tryGetOrCreateMonitorByRoot(root, out var monitorHandle) || !_jitterGroups.TryGetValue(connectionId, out var jitterGroup))
						return;

					jitterGroupConnect(jitterGroup, viewport, sourceEndpoint, preroll: true);
					setPortParams(monitorHandle, viewport, portParams);
				}
			);
		}

		/// <summary>
		/// Only the port is disconnected. The jitter group stays in the map until DisconnectLive.
		/// </summary>
		public void RemoveViewportFromLive(Guid root, int viewport)
		{
			CreateMonitorCommand(() =>
				{
					if (!tryGetMonitorByRoot(root, out var monitorHandle))
						return;

					monitorDisconnect(monitorHandle, new[] { viewport });
				}
			);
		}

		public void SetPortParams(Guid root, int viewport, Params param)
		{
			CreateMonitorCommand(() =>
				{
					if (!tryGetOrCreateMonitorByRoot(root, out var monitorHandle))
						return;

					setPortParams(monitorHandle, viewport, param);
				}
			);
		}

		/// <summary>
		/// The cases are matched by runtime type from top to bottom, and a null or unlisted Params
		/// falls through to setEmptyParams. For plain video, the extended native call is used when
		/// either screen dimension is positive: ScreenWidth 1920 with ScreenHeight 0 takes the
		/// extended path and sends height 0, while 0 and 0 takes the short path and never sends
		/// GreenStreamRatio.
		/// </summary>
		void setPortParams(IntPtr monitorHandle, int viewport, Params param)
		{
			switch (param)
			{
				case VideoRenderToTextureParams vrtp:
					if (vrtp.ScreenWidth > 0 || vrtp.ScreenHeight > 0)
					{
						setVideoRenderToTextureParams(monitorHandle, viewport, 
							vrtp.Width, vrtp.Height, vrtp.Texture, vrtp.AllowScaling, 
							(int)vrtp.Stream, vrtp.ScreenWidth, vrtp.ScreenHeight, vrtp.GreenStreamRatio);
					}
					else
					{
						setVideoRenderToTextureParams(monitorHandle, viewport, 
							vrtp.Width, vrtp.Height, vrtp.Texture, vrtp.AllowScaling, 
							(int)vrtp.Stream);
					}
					break;
				case CompositeVideoRenderToTextureParams vrtp:
					// The composite form reads its size, texture and stream from the nested Vrt
					// parameters and has no screen-size variant.
					setCompositeVideoRenderToTextureParams(monitorHandle, viewport, vrtp.VideoStorageSourceAccessPoint, vrtp.Vrt.Width, vrtp.Vrt.Height, vrtp.Vrt.Texture, vrtp.Vrt.AllowScaling, (int)vrtp.Vrt.Stream);
					break;
				case AppDataParams appDataParam:
					setAppDataParams(monitorHandle, viewport, appDataParam.Magic, appDataParam.MainPortIndex);
					break;
				case TextDataParams textDataParam:
					setTextDataParams(monitorHandle, viewport, textDataParam.Length);
					break;
				case AudioParams audioParams:
					setAudioParams(monitorHandle, viewport, audioParams.Volume, audioParams.Balance);
					break;
				default:
					setEmptyParams(monitorHandle, viewport);
					break;
			}
		}

		/// <summary>
		/// Reuses the archive group for the connection id or creates a single-threaded one. Every
		/// call then creates a new pull-style source from the endpoints, starting at beginTime and
		/// the cast position, and connects only the given viewport to it with the cookie.
		/// </summary>
		public void ConnectArchive(Guid root, Guid connectionId, int viewport, string beginTime, EStartPosition position, int cookie, string[] sourceEndpoints, PortEndpointSetting[] portSettings, VideoRenderToTextureParams param)
		{
			CreateMonitorCommand(() =>
				{
					if (!tryGetOrCreateMonitorByRoot(root, out var monitorHandle))
						return;

					if (!_archiveGroups.TryGetValue(connectionId, out var archiveGroup))
					{
						archiveGroup = createArchiveGroup(monitorHandle, false);
						// A failed creation stores nothing, so a later call for the same
						// connection id tries to create the group again.
						if (archiveGroup == IntPtr.Zero)
						{
							Log.Error("Can`t create archive group");
							return;
						}

						_archiveGroups[connectionId] = archiveGroup;
					}

					var instanceId = createPullStylePlannedSequenceSourceFromAccessPoints(monitorHandle, sourceEndpoints, beginTime, (int)position, false);
					archiveGroupConnect(archiveGroup, new[] { viewport }, instanceId, cookie);
					setPortParams(monitorHandle, viewport, param);
				}
			);
		}

		/// <summary>
		/// Needs no root: the group handle alone is destroyed, and there is no monitorDisconnect
		/// call for its viewports.
		/// </summary>
		public void DisconnectArchive(Guid connectionId)
		{
			CreateMonitorCommand(() =>
				{
					if (!_archiveGroups.TryRemove(connectionId, out var archiveGroup))
						return;
			
					archiveGroupDestroy(archiveGroup);
				}
			);
		}

		public void AddViewportToArchive(Guid root, Guid connectionId, int viewport, int cookie, string[] sourceEndpoint, Params portParams)
		{
			CreateMonitorCommand(() =>
				{
					if (!tryGetOrCreateMonitorByRoot(root, out var monitorHandle) || !_archiveGroups.TryGetValue(connectionId, out var archiveGroup))
						return;

					// The new source starts at DateTime.MinValue, formatted as a POSIX string,
					// with position 0, unlike ConnectArchive, which takes the start time and
					// position from its caller.
					var instanceId = createPullStylePlannedSequenceSourceFromAccessPoints(monitorHandle, sourceEndpoint, DateTime.MinValue.ToPosixString(), 0, false);
					archiveGroupConnect(archiveGroup, new[] { viewport }, instanceId, cookie);
					setPortParams(monitorHandle, viewport, portParams);
				}
			);
		}

		public void RemoveViewportFromArchive(Guid root, Guid connectionId, int viewport)
		{
			CreateMonitorCommand(() =>
				{
					// The port is disconnected from the monitor first and then removed from the
					// group. The group itself stays in the map.
					if (!tryGetMonitorByRoot(root, out var monitorHandle) || !_archiveGroups.TryGetValue(connectionId, out var archiveGroup))
						return;

					monitorDisconnect(monitorHandle, new[] { viewport });
					archiveGroupRemovePort(archiveGroup, viewport);
				}
			);
		}

		public void RemoveViewportFromArchive(Guid root, Guid connectionId, int[] viewports)
		{
			CreateMonitorCommand(() =>
				{
					// All viewports are disconnected in one native call, and then each one is
					// removed from the group in turn.
					if (!tryGetMonitorByRoot(root, out var monitorHandle) || !_archiveGroups.TryGetValue(connectionId, out var archiveHandle))
						return;

					monitorDisconnect(monitorHandle, viewports);
					viewports.ForEach(v => archiveGroupRemovePort(archiveHandle, v));
				}
			);
		}

		public void SetArchivePosition(Guid connectionId,
			EPlayModeFlags mode, 
			[In, Out] PortEndpointSetting[] settings,
			int requestId)
		{
			// settings must not be null, because its length and entries are read for the log line
			// before the native call. Being [In, Out], the array can carry values written by the
			// native side back to the caller. The reset and the single advance run one after the
			// other inside the same command.
			CreateMonitorCommand(() =>
				{
					if (!_archiveGroups.TryGetValue(connectionId, out var archiveHandle))
						return;

					archiveGroupResetPlayback(archiveHandle, (int)mode, settings, requestId);
					archiveGroupAdvance(archiveHandle);
				}
			);
		}

		public void SetArchivePlaySpeed(Guid connectionId, short speedMul, short speedDiv)
		{
			CreateMonitorCommand(() =>
				{
					if (!_archiveGroups.TryGetValue(connectionId, out var archiveHandle))
						return;

					// The multiplier and divisor are passed unchanged as a pair of shorts.
					archiveGroupSetPlaybackSpeed(archiveHandle, speedMul, speedDiv);
				}
			);
		}

		public void ArchiveAdvanceFrame(Guid connectionId)
		{
			CreateMonitorCommand(() =>
				{
					if (!_archiveGroups.TryGetValue(connectionId, out var archiveHandle))
						return;

					archiveGroupAdvance(archiveHandle);
				}
			);
		}

		/// <summary>
		/// Connects the source straight to the monitor port with preroll, with no jitter group or
		/// archive group, so there is no per-connection state to clean up later.
		/// </summary>
		public void ConnectAudioWithoutVideo(Guid root, int viewport, string source, AudioParams param)
		{
			CreateMonitorCommand(() =>
				{
					if (!tryGetOrCreateMonitorByRoot(root, out var monitorHandle))
						return;

					monitorConenctLive(monitorHandle, viewport, source, true);
					setPortParams(monitorHandle, viewport, param);
				}
			);
		}

		public void DisconnectAudioWithoutVideo(Guid root, int viewport)
		{
			CreateMonitorCommand(() =>
				{
					// Does not create a monitor: with no monitor for the root there is nothing to
					// disconnect.
					if (!tryGetMonitorByRoot(root, out var monitorHandle))
						return;

					monitorDisconnect(monitorHandle, new[] { viewport });
				}
			);
		}

		/// <summary>
		/// The result is not returned. It is pushed to Statistics when the command runs, and
		/// nothing is emitted if the root has no monitor yet.
		/// </summary>
		public void RequestStatistics(Guid root)
		{
			CreateMonitorCommand(() =>
			{
				if (tryGetMonitorByRoot(root, out var monitorHandle))
				{
					var statistics = getPortsMediaStatistics(monitorHandle);
					_statsSubscription.OnNext(statistics);
				}
			});
		}

		public void ConnectTimeCompressor(Guid root, Guid connectionId, int viewport, int vmdaViewport, string source, string vmdaSource, float areaIntersect, string timeDiffBetweenTracks, uint maxObj,
										  string searchInterval, string timeStep, string startTime, string stopTime, TrackData[] trackData, Params videoParam, Params vmdaParam)
		{
			CreateMonitorCommand(() =>
				{
					if (!tryGetOrCreateMonitorByRoot(root, out var monitorHandle))
						return;

					// Unlike ConnectArchive, an archive group that already exists for the
					// connection id makes this call a no-op. A time compressor therefore always
					// gets a group of its own.
					if (!_archiveGroups.TryGetValue(connectionId, out var archiveGroup))
					{
						archiveGroup = createArchiveGroup(monitorHandle, false);
						if (archiveGroup == IntPtr.Zero)
						{
							Log.Error("Can`t create archive group");
							return;
						}

						_archiveGroups[connectionId] = archiveGroup;
					}
					else
					{
						return;
					}

					// A null trackData is passed through with count 0; otherwise the count is the
					// array's length.
					var instanceId = createTimeCompressorEndpointByAccessPoints(monitorHandle, vmdaSource, 
						source, areaIntersect, timeDiffBetweenTracks, maxObj, searchInterval, timeStep, startTime, stopTime, trackData, trackData?.Length ?? 0);
					
					// Both ports get their parameters before the two viewports are connected
					// together in one archiveGroupConnect call with cookie 0.
					setPortParams(monitorHandle, viewport, videoParam);
					setPortParams(monitorHandle, vmdaViewport, vmdaParam);
					archiveGroupConnect(archiveGroup, new[] { viewport, vmdaViewport }, instanceId, 0);
				}
			);
		}

		public void DisconnectTimeCompressor(Guid root, Guid connectionId, int viewport, int vmdaViewport, string source)
		{
			CreateMonitorCommand(() =>
				{
					if (!tryGetMonitorByRoot(root, out var monitorHandle) || !_archiveGroups.TryRemove(connectionId, out var archiveGroup))
						return;

					monitorDisconnect(monitorHandle, new[] { viewport, vmdaViewport });
					archiveGroupDestroy(archiveGroup);
					// The endpoint is destroyed by the source string the caller passes, because
					// the id returned when the endpoint was created is not kept here.
					destroyTimeCompressorEndpoint(monitorHandle, source);
				}
			);
		}

		IntPtr createMonitor(IntPtr rootHandle)
		{
			var monitor = MonitorClient.Monitor_CreateMonitor(rootHandle);
			logAction(nameof(MonitorClient.Monitor_CreateMonitor), $"root={handleToHex(rootHandle)}, monitor={handleToHex(monitor)}");

			return monitor;
		}

		// Marks the method as able to handle any uncaught exceptions
		[HandleProcessCorruptedStateExceptions]
		[System.Security.SecurityCritical]
		void destroyMonitor(IntPtr monitorHandle)
		{
			logAction(nameof(MonitorClient.Monitor_DestroyContainer), $"monitor={handleToHex(monitorHandle)}");
			MonitorClient.Monitor_DestroyContainer(monitorHandle);
		}

		/// <summary>
		/// Monitor_Shutdown takes no handle, so it is not tied to any root or monitor stored in
		/// this instance.
		/// </summary>
		void shutdownMonitor()
		{
			safeUnmanagedCall(() =>
			{
				logAction(nameof(MonitorClient.Monitor_Shutdown), string.Empty);
				MonitorClient.Monitor_Shutdown();
			}, nameof(MonitorClient.Monitor_Shutdown));
		}

		/// <summary>
		/// The native call receives pinned.CreateArray, and pinned.Array is read while still inside
		/// the using block, before pinned is disposed.
		/// </summary>
		PortMediaStatistics[] getPortsMediaStatistics(IntPtr monitorHandle)
		{
			using (var pinned = new PinnedArray<PortMediaStatistics>())
			{
				logAction(nameof(MonitorClient.Monitor_GetPortsMediaStatistics), $"monitor={handleToHex(monitorHandle)}");
				MonitorClient.Monitor_GetPortsMediaStatistics(monitorHandle, pinned.CreateArray);

				return pinned.Array;
			}
		}
		(short numerator, short denominator) getAudioParams(IntPtr monitorHandle, int port)
		{
			// Both values start at zero, so if the native call writes nothing the method returns
			// (0, 0).
			short numerator = 0;
			short denominator = 0;

			MonitorClient.Monitor_GetAudioParams(monitorHandle, port, ref numerator, ref denominator);
			logAction(nameof(MonitorClient.Monitor_GetAudioParams), $"monitor={handleToHex(monitorHandle)}, port=#{port}");

			return (numerator, denominator);
		}

		void setVideoRenderToTextureParams(IntPtr monitorHandle, int port, int width, int height, int texture, bool scaling, int streamType)
		{
			logAction(nameof(MonitorClient.Monitor_SetVideoRenderToTextureParams), $"texId={texture}, width={width}, height={height}, streamType={streamType}");
			MonitorClient.Monitor_SetVideoRenderToTextureParams(monitorHandle, port, width, height, texture, scaling, streamType);
		}

		void setVideoRenderToTextureParams(IntPtr monitorHandle, int port, int width, int height, int texture, bool scaling, int streamType, int screenWidth, int screenHeight, float greenStreamRatio)
		{
			logAction(nameof(MonitorClient.Monitor_SetVideoRenderToTextureParamsEx), $"port=#{port}, texId={texture}, width={width}, height={height}, screenWidth={screenWidth}, screenHeight={screenHeight}, greenStream={greenStreamRatio}, streamType={streamType}");
			MonitorClient.Monitor_SetVideoRenderToTextureParamsEx(monitorHandle, port, width, height, texture, scaling, streamType, screenWidth, screenHeight, greenStreamRatio);
		}

		void setCompositeVideoRenderToTextureParams(IntPtr monitorHandle, int port, string storageSourceAP, int width, int height, int texture, bool scaling, int streamType)
		{
			logAction(nameof(MonitorClient.Monitor_SetCompositeVideoRenderToTextureParams), $"port=#{port}, texId={texture}, width={width}, streamType={streamType}");
			MonitorClient.Monitor_SetCompositeVideoRenderToTextureParams(monitorHandle, port, storageSourceAP, width, height, texture, scaling, streamType);
		}

		void setAppDataParams(IntPtr monitorHandle, int port, int magic, int appDataPort)
		{
			logAction(nameof(MonitorClient.Monitor_SetAppDataParams), $"port=#{port}, appDataPort={appDataPort}");
			MonitorClient.Monitor_SetAppDataParams(monitorHandle, port, magic, appDataPort);
		}

		void setTextDataParams(IntPtr monitorHandle, int port, int textLength)
		{
			logAction(nameof(MonitorClient.Monitor_SetTextDataParams), $"port=#{port}, textLength={textLength}");
			MonitorClient.Monitor_SetTextDataParams(monitorHandle, port, textLength);
		}

		void setAudioParams(IntPtr monitorHandle, int port, int volume, int balance)
		{
			logAction(nameof(MonitorClient.Monitor_SetAudioParams), $"port=#{port}, volume={volume}, balance={balance}");
			MonitorClient.Monitor_SetAudioParams(monitorHandle, port, volume, balance);
		}

		void setEmptyParams(IntPtr monitorHandle, int port)
		{
			logAction(nameof(MonitorClient.Monitor_SetEmptyParams), $"port=#{port}");
			MonitorClient.Monitor_SetEmptyParams(monitorHandle, port);
		}

		void monitorConenctLive(IntPtr monitorHandle, int port, string source, bool preroll)
		{
			logAction(nameof(MonitorClient.Monitor_ConnectLive), $"monitor={handleToHex(monitorHandle)}, port=#{source}");
			MonitorClient.Monitor_ConnectLive(monitorHandle, port, source, preroll);
		}

		/// <summary>
		/// The explicit length lets the native side size the array. For ports { 3, 5 } the log
		/// shows "port=#3,#5".
		/// </summary>
		void monitorDisconnect(IntPtr monitorHandle, int[] ports)
		{
			logAction(nameof(MonitorClient.Monitor_Disconnect), $"monitor={handleToHex(monitorHandle)}, port={ports.Select(p => $"#{p}").JoinToString(",")}");
			MonitorClient.Monitor_Disconnect(monitorHandle, ports, ports.Length);
		}

		string createTimeCompressorEndpointByAccessPoints(IntPtr monitorHandle, string vmdaStorageSource, string archiveStorageSource, float areaIntersect, string timeDiffBetweenTracks, uint maxObjOnFrame,
			string searchingTimeInterval, string timeStep, string startTime, string stopTime, TrackData[] trackIds, int trackIdsCount)
		{
			var accessPoint = MonitorClient.CreateTimeCompressorEndpointByAccessPoints(monitorHandle, vmdaStorageSource, archiveStorageSource, areaIntersect, timeDiffBetweenTracks, maxObjOnFrame, searchingTimeInterval, timeStep, startTime, stopTime, trackIds, trackIdsCount);
			logAction(nameof(MonitorClient.CreateTimeCompressorEndpointByAccessPoints), $"monitor={handleToHex(monitorHandle)}, accessPoint={accessPoint}");
			return accessPoint;
		}

		void destroyTimeCompressorEndpoint(IntPtr monitorHandle, string accessPoint)
		{
			logAction(nameof(MonitorClient.DestroyTimeCompressorEndpoint), $"monitor={handleToHex(monitorHandle)}, accessPoint={accessPoint}");
			MonitorClient.DestroyTimeCompressorEndpoint(monitorHandle, accessPoint);
		}

		IntPtr createArchiveGroup(IntPtr monitorHandle, bool multiThreaded)
		{
			var archive = MonitorClient.Monitor_CreateArchiveGroup(monitorHandle, multiThreaded);
			logAction(nameof(MonitorClient.Monitor_CreateArchiveGroup), $"monitor={handleToHex(monitorHandle)}, archive={handleToHex(archive)}, multiThreaded={multiThreaded}");

			return archive;
		}

		bool archiveGroupIsReverse(IntPtr archiveHandle)
		{
			var isReverse = MonitorClient.ArchiveGroup_IsReverse(archiveHandle);
			logAction(nameof(MonitorClient.ArchiveGroup_IsReverse), $"archive={handleToHex(archiveHandle)}, reverse={isReverse}");

			return isReverse;
		}

		void archiveGroupConnect(IntPtr archiveHandle, int[] ports, string instanceId, int cookie)
		{
			// For ports { 3, 5 } the log shows "ports=3,5".
			logAction(nameof(MonitorClient.ArchiveGroup_Connect), $"archive={handleToHex(archiveHandle)}, ports={string.Join(",", ports)}, instanceId={instanceId}, cookie={cookie}");
			MonitorClient.ArchiveGroup_Connect(archiveHandle, ports, ports.Length, instanceId, cookie);
		}

		void archiveGroupRemovePort(IntPtr archiveHandle, int port)
		{
			logAction(nameof(MonitorClient.ArchiveGroup_RemovePort), $"archive={handleToHex(archiveHandle)}, port=#{port}");
			MonitorClient.ArchiveGroup_RemovePort(archiveHandle, port);
		}

		void archiveGroupResetPlayback(IntPtr archiveHandle, int mode, [In, Out] PortEndpointSetting[] settings, int requestId)
		{
			// Start times are de-duplicated for the log. Two settings for ports 1 and 2 with the
			// same start time T log "port=#1;#2" and "time=T" once.
			logAction(nameof(MonitorClient.ArchiveGroup_ResetPlayback), $"archive={handleToHex(archiveHandle)}, " +
			                                                                      $"requestId={requestId}, " +
			                                                                      $"port={settings.Select(s => $"#{s.PortIndex}").JoinToString(";")}, " +
			                                                                      $"mode={mode}, " +
			                                                                      $"time={settings.DistinctBy(s => s.StartTime).Select(s => $"{s.StartTime}").JoinToString(", ")}");
			MonitorClient.ArchiveGroup_ResetPlayback(archiveHandle, mode, settings, settings.Length);
		}

		void archiveGroupAdvance(IntPtr archiveHandle)
		{
			logAction(nameof(MonitorClient.ArchiveGroup_Advance), $"archive={handleToHex(archiveHandle)}");
			MonitorClient.ArchiveGroup_Advance(archiveHandle);
		}

		void archiveGroupSetPlaybackSpeed(IntPtr archiveHandle, short speedMul, short speedDiv)
		{
			logAction(nameof(MonitorClient.ArchiveGroup_SetPlaybackSpeed), $"archive={handleToHex(archiveHandle)}, speedMul={speedMul}, speedDiv={speedDiv}");
			MonitorClient.ArchiveGroup_SetPlaybackSpeed(archiveHandle, speedMul, speedDiv);
		}

		void archiveGroupDestroy(IntPtr archiveHandle)
		{
			logAction(nameof(MonitorClient.ArchiveGroup_Destroy), $"archive={handleToHex(archiveHandle)}");
			MonitorClient.ArchiveGroup_Destroy(archiveHandle);
		}

		void archiveGroupRemoveBreakpoint(IntPtr archiveHandle, int id)
		{
			logAction(nameof(MonitorClient.ArchiveGroup_RemoveBreakpoint), $"archive={handleToHex(archiveHandle)}, id={id}");
			MonitorClient.ArchiveGroup_RemoveBreakpoint(archiveHandle, id);
		}

		int archiveGroupAddBreakpoint(IntPtr archiveHandle, string timestamp, CallbackDelegate callback)
		{
			logAction(nameof(MonitorClient.ArchiveGroup_AddBreakpoint), $"archive={handleToHex(archiveHandle)}, timestamp={timestamp}");
			return MonitorClient.ArchiveGroup_AddBreakpoint(archiveHandle, timestamp, callback);
		}

		string createPullStylePlannedSequenceSourceFromAccessPoints(IntPtr monitorHandle, string[] sources, string beginTime, int position, bool isReverse)
		{
			logAction(nameof(MonitorClient.CreatePullStylePlannedSequenceSourceFromAccessPoints), $"monitor={handleToHex(monitorHandle)}, beginTime={beginTime}, sources={sources.JoinToString(";")}");
			// The source count is taken from the array, so sources must not be null. Both callers
			// pass isReverse as false.
			return MonitorClient.CreatePullStylePlannedSequenceSourceFromAccessPoints(monitorHandle, sources, sources.Length, beginTime, position, isReverse);
		}

		IntPtr createJitterGroup(IntPtr monitorHandle, int msLowerBound, int msUpperBound)
		{
			var jitterGroupHandle = MonitorClient.Monitor_CreateJitterGroup(monitorHandle, msLowerBound, msUpperBound);
			logAction(nameof(MonitorClient.Monitor_CreateJitterGroup), $"monitor={handleToHex(monitorHandle)}, jitterGroup={handleToHex(jitterGroupHandle)} msLowerBound={msLowerBound}, msUppedBound={msUpperBound}");

			return jitterGroupHandle;
		}

		void jitterGroupConnect(IntPtr jitterGroupHandle, int viewport, string instanceId, bool preroll)
		{
			logAction(nameof(MonitorClient.JitterGroup_Connect), $"handle={handleToHex(jitterGroupHandle)}, viewport=#{viewport}, instanceId={instanceId}, preroll={preroll}");
			MonitorClient.JitterGroup_Connect(jitterGroupHandle, viewport, instanceId, preroll);
		}

		void jitterGroupDestroy(IntPtr jitterGroup)
		{
			logAction(nameof(MonitorClient.JitterGroup_Destroy), $"jitter={handleToHex(jitterGroup)}");
			MonitorClient.JitterGroup_Destroy(jitterGroup);
		}

		IntPtr rootContainerCreateForGrpc(string logfilePathUtf16, int logLevel)
		{
			var rootHandle = MonitorClient.RootContainer_CreateForGrpc(logfilePathUtf16, logLevel);
			logAction(nameof(MonitorClient.RootContainer_CreateForGrpc), $"root={handleToHex(rootHandle)}");

			return rootHandle;
		}

		void rootContainerAddGrpcConnection(IntPtr rootHandle, string domain, string grpcUrl, string[] tokenKeys, string[] tokenValues, uint tokensLength, string authenticationRealm, string certificate, bool tunelledMMTransportOnly)
		{
			logAction(nameof(MonitorClient.RootContainer_AddGrpcConnection), $"root={handleToHex(rootHandle)}, domain={domain}, url={grpcUrl}, realm={authenticationRealm}");
			MonitorClient.RootContainer_AddGrpcConnection(rootHandle, domain, grpcUrl, tokenKeys, tokenValues, tokensLength, authenticationRealm, certificate, tunelledMMTransportOnly);
		}

		void rootContainerRemoveGrpcConnection(IntPtr rootHandle, string domain)
		{
			logAction(nameof(MonitorClient.RootContainer_RemoveGrpcConnection), $"root={rootHandle}, domain={domain}");
			MonitorClient.RootContainer_RemoveGrpcConnection(rootHandle, domain);
		}

		void rootContainerUpdateGrpcCredentials(IntPtr rootHandle, string domain, string tokenKey, string tokenValue)
		{
			logAction(nameof(MonitorClient.RootContainer_UpdateGrpcCredentials), $"root={handleToHex(rootHandle)}, domain={domain}");
			MonitorClient.RootContainer_UpdateGrpcCredentials(rootHandle, domain, tokenKey, tokenValue);
		}

		/// <summary>
		/// Errors are logged by safeUnmanagedCall and then rethrown inside the queued command that
		/// ReleaseRoot submitted.
		/// </summary>
		void rootContainerRelease(IntPtr rootHandle)
		{
			safeUnmanagedCall(() =>
			{
				logAction(nameof(MonitorClient.RootContainer_Release), $"root={handleToHex(rootHandle)}");
				MonitorClient.RootContainer_Release(rootHandle);
			}, $"releasing root handle={handleToHex(rootHandle)}");
		}

		void rootContainerChangeLogLevel(IntPtr rootHandle, int logLevel)
		{
			logAction(nameof(MonitorClient.RootContainer_ChangeLogLevel), $"root={handleToHex(rootHandle)}");
			MonitorClient.RootContainer_ChangeLogLevel(rootHandle, logLevel);
		}

		void rootContainerDropLogs(IntPtr rootHandle)
		{
			logAction(nameof(MonitorClient.RootContainer_DropLogs), $"root={handleToHex(rootHandle)}");
			MonitorClient.RootContainer_DropLogs(rootHandle);
		}

		bool tryGetMonitorByRoot(Guid root, out IntPtr monitorHandle)
		{
			monitorHandle = IntPtr.Zero;
			// On a miss TryGetValue leaves monitorHandle as IntPtr.Zero.
			return _monitorsByRoot.TryGetValue(root, out monitorHandle);
		}

		/// <summary>
		/// Called from inside queued commands. It creates the monitor for a root that exists but
		/// has none yet. A zero handle from the native create is not stored, so the next command
		/// for that root tries again.
		/// </summary>
		bool tryGetOrCreateMonitorByRoot(Guid root, out IntPtr monitorHandle)
		{
			// First try to get existing monitor
			if (tryGetMonitorByRoot(root, out monitorHandle))
				return true;

			// If monitor doesn't exist, try to create it based on root
			if (!_roots.TryGetValue(root, out var rootHandle))
				return false;

			Log.Info($"Lazy monitor creation for root={root} (race condition recovery)");
			monitorHandle = createMonitor(rootHandle);
			if (monitorHandle == IntPtr.Zero)
			{
				Log.Error($"Can`t create monitor during lazy initialization for root={root}");
				return false;
			}

			_monitorsByRoot[root] = monitorHandle;
			return true;
		}

		/// <summary>
		/// Every public operation except DestroyMonitor and RenderQueryResults is routed through
		/// here, so native calls run in queue order on the processor rather than on the caller's
		/// thread. The first call creates the processor.
		/// </summary>
		void CreateMonitorCommand(Action action)
		{
			var command = new MonitorCommand(Log, action);
			_monitorProcessor.Value.AddCommand(command);
		}

		void logAction(string method, string param)
		{
			// Logs at Trace level, so these per-call lines show up only when trace logging is
			// enabled.
			Log.Trace(method + ", " + param);
		}

		string handleToHex(IntPtr handle)
		{
			// Formats the handle as 64-bit hex without padding; a handle of 4096 becomes "0x1000".
			return $"0x{handle.ToInt64():X}";
		}

		/// <summary>
		/// The success line is logged only when safeUnmanagedCall returns normally. An error it
		/// rethrows is logged a second time here and then swallowed.
		/// </summary>
		void ExecuteMonitorDestruction(IntPtr monitorHandle, Guid root)
		{
			try
			{
				Log.Info($"Executing destruction of monitor handle={handleToHex(monitorHandle)}, root={root}");
				
				safeUnmanagedCall(() => {
					destroyMonitor(monitorHandle);
				}, $"destroying monitor handle={handleToHex(monitorHandle)}, root={root}");
				
				Log.Info($"Successfully destroyed monitor handle={handleToHex(monitorHandle)}, root={root}");
			}
			catch (Exception ex)
			{
				Log.Error(ex, $"Failed to destroy monitor handle={handleToHex(monitorHandle)}, root={root}");
			}
		}

		// Safe method to execute unmanaged calls with exception handling
		void safeUnmanagedCall(Action action, string operationName)
		{
			// Only SEHException and AccessViolationException are logged here, and both are
			// rethrown with throw so their stack trace is kept. Any other exception passes through
			// without being logged.
			try
			{
				action();
			}
			catch (System.Runtime.InteropServices.SEHException ex)
			{
				Log.Error(ex, $"SEH exception during {operationName}");
				throw;
			}
			catch (AccessViolationException ex)
			{
				Log.Error(ex, $"Access violation during {operationName}");
				throw;
			}
		}

		/// <summary>
		/// Returns at once, without creating the processor, when no command has ever been queued.
		/// DestroyMonitor and ReleaseRoot call it before they touch native handles directly.
		/// </summary>
		public void WaitForAllCommandsCompletion()
		{
			// Wait up to 3 minutes for all commands to complete
			if (!_monitorProcessor.IsValueCreated)
				return;
			_monitorProcessor.Value.WaitForAllCommandsCompletion(180000);
		}
	}
}
