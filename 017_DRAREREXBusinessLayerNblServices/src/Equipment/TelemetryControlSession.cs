/*
 * Runs one PTZ control session against a remote telemetry gRPC service, identified by the wrapped
 * device's access point and a session id handed in at construction. The constructor starts a
 * background keep-alive loop that renews the session and schedules each renewal from the server's
 * expiration time. Each control method makes one blocking call through resetSessionIfFails, which
 * turns exceptions into a false result and, for most status codes, into session loss. Session loss
 * from either path, and Dispose, go through onSessionLost, which stops the loop, raises
 * SessionLost and marks the session invalid.
 */
namespace DRAREREX.BusinessLayer.NblServices.Equipment
{
	using global::System.Reactive.Disposables;

	using Norvivio.Bl.Ptz;
	using static Norvivio.Bl.Ptz.TelemetryService;

	using Google.Protobuf;
	using Google.Protobuf.WellKnownTypes;

	using Grpc.Core;

	using DRAREREX.BusinessLayer.Contracts;
	using DRAREREX.BusinessLayer.Contracts.DeadlineService;
	using DRAREREX.BusinessLayer.Contracts.Domain;
	using DRAREREX.Framework.BaseUtils.Logging;
	using DRAREREX.Framework.Utility;

	using global::System;
	using global::System.Diagnostics;
	using global::System.Drawing;
	using global::System.Threading;
	using global::System.Threading.Tasks;

	using Domain = Norvivio.Bl.Domain;
	using Primitive = Norvivio.Bl.Primitive;

	internal class TelemetryControlSession : ITelemetryControlSession
	{
		private static readonly ILogger Log = DRAREREX.Framework.BaseUtils.Logging.Log.WithContext<TelemetryControlSession>();

		/// <summary>
		/// Upper bound on the wait between keep-alives, and the wait used when the server reports
		/// no expiration time.
		/// </summary>
		private static readonly TimeSpan _keepAliveInterval = TimeSpan.FromSeconds(5);
		/// <summary>
		/// Floor used when the expiration, less one second of margin, is already reached or past,
		/// so renewals are never sent back to back.
		/// </summary>
		private static readonly TimeSpan _minKeepAliveInterval = TimeSpan.FromMilliseconds(500);

		private readonly Domain.Telemetry _ptz;
		private readonly IDeadlineService _deadlineService;
		private readonly IRootContainer _root;

		/// <summary>
		/// Owns the cancellation source for the keep-alive loop; onSessionLost disposes it, which
		/// cancels the token, and then clears it so later calls skip the dispose.
		/// </summary>
		private CancellationDisposable _keepAlive;
		private readonly int _sessionId;
		/// <summary>
		/// True until session loss or Dispose; Dispose sends ReleaseSessionId only while it is
		/// still true, so no release call follows a lost session.
		/// </summary>
		private bool _isValid;

		public TelemetryControlSession(IRootContainer root, Domain.Telemetry ptz, int sessionId, IDeadlineService deadlineService)
		{
			_ptz = ptz;
			_sessionId = sessionId;
			_root = root;
			_isValid = true;
			_deadlineService = deadlineService;

			_keepAlive = new CancellationDisposable();

			// The token is captured before the loop starts, so the loop keeps watching the same
			// source even after onSessionLost sets _keepAlive to null.
			var token = _keepAlive.Token;
			// The loop runs on the thread pool and is not awaited; the constructor returns at once
			// and the first keep-alive goes out right away.
			Task.Run(() => keepAliveAsync(token));
		}

		public bool RemoveTour(string tourName)
		{
			return resetSessionIfFails(() =>
			{
				_root.Grpc.Execute<TelemetryServiceClient, RemoveTourResponse>(client =>
					client.RemoveTour(
						new RemoveTourRequest()
						{
							AccessPoint = _ptz.AccessPoint,
							SessionId = _sessionId,
							TourName = tourName,
						},
						null,
						getDeadline(client)));

				return true;
			});
		}

		/// <summary>
		/// Raised by onSessionLost, whether from the keep-alive loop, a failed control call or
		/// Dispose, so handlers may run on a thread-pool thread.
		/// </summary>
		public event EventHandler SessionLost;

		/// <summary>
		/// Each pass sends a keep-alive and, on a true result, waits and loops. A false result or
		/// an unexpected exception falls through to onSessionLost, which cancels the token so the
		/// while condition ends the loop. Cancellation, seen as OperationCanceledException or as an
		/// RPC with status Cancelled, exits without raising SessionLost.
		/// </summary>
		private async Task keepAliveAsync(CancellationToken token)
		{
			while (!token.IsCancellationRequested)
			{
				try
				{
					var keepAlive = await _root.Grpc.ExecuteAsync<TelemetryServiceClient, KeepAliveResponse>(client =>
						client.KeepAliveAsync(
							new SessionRequest()
							{
								AccessPoint = _ptz.AccessPoint,
								SessionId = _sessionId,
							},
							null,
							getDeadline(client),
							token)).ConfigureAwait(false);

					// Only an accepted renewal skips the onSessionLost call at the bottom of the
					// loop.
					if (keepAlive.Result)
					{
						// Passing the token lets Dispose or session loss cut the wait short; the
						// resulting OperationCanceledException is caught below and ends the loop.
						await Task.Delay(
							getKeepAliveDelay(keepAlive.ExpirationTime),
							token).ConfigureAwait(false);

						continue;
					}
				}
				catch (OperationCanceledException)
				{
					break;
				}
				catch (Exception ex)
				{
					// A Cancelled status is handled like local cancellation and ends the loop
					// quietly; any other failure is logged and then handled as session loss.
					if (ex is RpcException { StatusCode: StatusCode.Cancelled })
					{
						break;
					}

					Log.Warn(ex, "Can't keep alive telemetry session error");
				}
				onSessionLost();
			}
		}

		/// <summary>
		/// Computes the wait before the next keep-alive as the time left until expiration minus one
		/// second of margin, clamped to the range 500 ms to 5 s.
		/// </summary>
		private static TimeSpan getKeepAliveDelay(Timestamp expirationTime)
		{
			if (expirationTime == null)
			{
				return _keepAliveInterval;
			}

			// ToDateTime yields a UTC time, matching UtcNow. For example, an expiry 3 s away gives
			// 2 s, returned as is; 10 s away gives 9 s, capped at 5 s; 0.5 s away gives -0.5 s,
			// raised to 500 ms.
			var delay = expirationTime.ToDateTime() - DateTime.UtcNow - TimeSpan.FromSeconds(1);
			if (delay > _keepAliveInterval)
			{
				return _keepAliveInterval;
			}

			if (delay <= TimeSpan.Zero)
			{
				return _minKeepAliveInterval;
			}

			return delay;
		}

		/// <summary>
		/// Wraps one control call and returns the action's result, or false if it throws. Every
		/// failure is logged, but DeadlineExceeded and PermissionDenied return false while leaving
		/// the session and its keep-alive running; all other failures end the session.
		/// </summary>
		private bool resetSessionIfFails(Func<bool> action)
		{
			try
			{
				return action();
			}
			catch (Exception ex)
			{
				Log.Warn($"Can't execute PTZ action: {ex}");

				// Exceptions that are not RpcException count as Unknown and therefore do end the
				// session.
				var statusCode = ex is RpcException rpc
					? rpc.StatusCode
					: StatusCode.Unknown;

				if (statusCode != StatusCode.DeadlineExceeded &&
					statusCode != StatusCode.PermissionDenied)
				{
					onSessionLost();
				}

				return false;
			}
		}

		/// <summary>
		/// Sends pan, tilt, zoom and mask in one request. A true result means only that the call
		/// returned without throwing.
		/// </summary>
		public bool AbsoluteMove(AbsolutePositionInformation position)
		{
			return resetSessionIfFails(() =>
			{
				_root.Grpc.Execute<TelemetryServiceClient, Empty>(client =>
					client.AbsoluteMove(
						new AbsoluteMoveRequest()
						{
							SessionId = _sessionId,
							AccessPoint = _ptz.AccessPoint,
							AbsolutePosition = new ()
							{
								Pan = position.Pan,
								Tilt = position.Tilt,
								Zoom = position.Zoom,
								Mask = position.Mask,
							},
						},
						null,
						getDeadline(client)));

				return true;
			});
		}

		/// <summary>
		/// The result of resetSessionIfFails is discarded here, so a failure shows only through the
		/// log and, for most status codes, through SessionLost.
		/// </summary>
		public void AreaZoom(RectangleF rectangle)
		{
			resetSessionIfFails(() =>
			{
				_root.Grpc.Execute<TelemetryServiceClient, Empty>(client =>
					client.AreaZoom(
						new AreaZoomRequest()
						{
							SessionId = _sessionId,
							AccessPoint = _ptz.AccessPoint,
							Rectangle = new Primitive.Rectangle()
							{
								H = rectangle.Height,
								W = rectangle.Width,
								X = rectangle.X,
								Y = rectangle.Y,
							},
						},
						null,
						getDeadline(client)));

				return true;
			});
		}

		/// <summary>
		/// Releases the server session only while it is still valid, then always runs
		/// onSessionLost, so SessionLost is raised on disposal even when the session was already
		/// lost.
		/// </summary>
		public void Dispose()
		{
			Log.Debug($"Dispose TelemetryControlSession {_sessionId}");
			if (_isValid)
			{
				ReleaseSession();
				_isValid = false;
			}

			onSessionLost();
		}

		/// <summary>
		/// Builds a capabilities message with only the flag for the given mode set, the counterpart
		/// of the lookup in TelemetryCapabilitiesImpl.IsSupported; an unknown mode sends a
		/// default-constructed message.
		/// </summary>
		private static Capabilities convert(TelemetryParamMode mode) =>
			mode switch
			{
				TelemetryParamMode.Absolute => new () { IsAbsolute = true },
				TelemetryParamMode.Auto => new () { IsAuto = true },
				TelemetryParamMode.Continuous => new () { IsContinuous = true },
				TelemetryParamMode.Relative => new () { IsRelative = true },
				_ => new ()
			};

		/// <summary>
		/// Focus, Iris and Zoom share the CommonRequest shape and differ only in the RPC they call.
		/// </summary>
		public bool Focus(TelemetryParamMode mode, double val)
		{
			return resetSessionIfFails(() =>
			{
				_root.Grpc.Execute<TelemetryServiceClient, Empty>(client =>
					client.Focus(
						new CommonRequest()
						{
							AccessPoint = _ptz.AccessPoint,
							SessionId = _sessionId,
							Value = val,
							Mode = convert(mode),
						},
						null,
						getDeadline(client)));

				return true;
			});
		}

		/// <summary>
		/// FocusAuto and IrisAuto send only the session identity, with no value or mode.
		/// </summary>
		public bool FocusAuto()
		{
			return resetSessionIfFails(() =>
			{
				_root.Grpc.Execute<TelemetryServiceClient, Empty>(client =>
					client.FocusAuto(
						new SessionID()
						{
							AccessPoint = _ptz.AccessPoint,
							SessionId = _sessionId,
						},
						null,
						getDeadline(client)));

				return true;
			});
		}

		public bool Iris(TelemetryParamMode mode, double val)
		{
			return resetSessionIfFails(() =>
			{
				_root.Grpc.Execute<TelemetryServiceClient, Empty>(client =>
					client.Iris(
						new CommonRequest()
						{
							AccessPoint = _ptz.AccessPoint,
							SessionId = _sessionId,
							Value = val,
							Mode = convert(mode),
						},
						null,
						getDeadline(client)));

				return true;
			});
		}

		public bool IrisAuto()
		{
			return resetSessionIfFails(() =>
			{
				_root.Grpc.Execute<TelemetryServiceClient, Empty>(client =>
					client.IrisAuto(
						new SessionID()
						{
							AccessPoint = _ptz.AccessPoint,
							SessionId = _sessionId,
						},
						null,
						getDeadline(client)));

				return true;
			});
		}

		/// <summary>
		/// Pan and tilt travel together in one request under the same mode.
		/// </summary>
		public bool Move(TelemetryParamMode mode, double valPan, double valTilt)
		{
			return resetSessionIfFails(() =>
			{
				_root.Grpc.Execute<TelemetryServiceClient, Empty>(client =>
					client.Move(
						new MoveRequest()
						{
							AccessPoint = _ptz.AccessPoint,
							SessionId = _sessionId,
							ValPan = valPan,
							ValTilt = valTilt,
							Mode = convert(mode),
						},
						null,
						getDeadline(client)));

				return true;
			});
		}

		/// <summary>
		/// The operation string is sent as given, and the response body is ignored.
		/// </summary>
		public bool PerformAuxiliaryOperation(string operation)
		{
			return resetSessionIfFails(() =>
			{
				_root.Grpc.Execute<TelemetryServiceClient, PerformAuxiliaryOperationResponse>(client =>
					client.PerformAuxiliaryOperation(
						new PerformAuxiliaryOperationRequest()
						{
							AccessPoint = _ptz.AccessPoint,
							SessionId = _sessionId,
							Operation = operation,
						},
						null,
						getDeadline(client)));

				return true;
			});
		}

		/// <summary>
		/// PlayTour, StopTour, StartFillTour, SetTourPoint and StopFillTour each discard the typed
		/// response, so their true result reflects only that the call did not throw.
		/// </summary>
		public bool PlayTour(string tourName)
		{
			return resetSessionIfFails(() =>
			{
				_root.Grpc.Execute<TelemetryServiceClient, PlayTourResponse>(client =>
					client.PlayTour(
						new PlayTourRequest()
						{
							AccessPoint = _ptz.AccessPoint,
							SessionId = _sessionId,
							TourName = tourName,
						},
						null,
						getDeadline(client)));

				return true;
			});
		}

		public bool StopTour(string tourName)
		{
			return resetSessionIfFails(() =>
			{
				_root.Grpc.Execute<TelemetryServiceClient, StopTourResponse>(client =>
					client.StopTour(
						new StopTourRequest()
						{
							AccessPoint = _ptz.AccessPoint,
							SessionId = _sessionId,
							TourName = tourName,
						},
						null,
						getDeadline(client)));

				return true;
			});
		}

		public bool StartFillTour(string tourName)
		{
			return resetSessionIfFails(() =>
			{
				_root.Grpc.Execute<TelemetryServiceClient, StartFillTourResponse>(client =>
					client.StartFillTour(
						new StartFillTourRequest()
						{
							AccessPoint = _ptz.AccessPoint,
							SessionId = _sessionId,
							TourName = tourName
						},
						null,
						getDeadline(client)));

				return true;
			});
		}

		/// <summary>
		/// Names no tour and carries the preset, dwell time and move speed as given, with no range
		/// checks here.
		/// </summary>
		public bool SetTourPoint(string presetName, int dwellTime, int moveSpeed)
		{
			return resetSessionIfFails(() =>
			{
				_root.Grpc.Execute<TelemetryServiceClient, SetTourPointResponse>(client =>
					client.SetTourPoint(
						new SetTourPointRequest()
						{
							AccessPoint = _ptz.AccessPoint,
							SessionId = _sessionId,
							PresetName = presetName,
							DwellTime = dwellTime,
							MoveSpeed = moveSpeed
						},
						null,
						getDeadline(client)));

				return true;
			});
		}

		public bool StopFillTour(string tourName)
		{
			return resetSessionIfFails(() =>
			{
				_root.Grpc.Execute<TelemetryServiceClient, StopFillTourResponse>(client =>
					client.StopFillTour(
						new StopFillTourRequest()
						{
							AccessPoint = _ptz.AccessPoint,
							SessionId = _sessionId,
							TourName = tourName
						},
						null,
						getDeadline(client)));

				return true;
			});
		}

		/// <summary>
		/// As with AreaZoom, the result of the wrapped call is dropped.
		/// </summary>
		public void PointMove(PointF point)
		{
			resetSessionIfFails(() =>
			{
				_root.Grpc.Execute<TelemetryServiceClient, Empty>(client =>
					client.PointMove(
						new PointMoveRequest()
						{
							AccessPoint = _ptz.AccessPoint,
							SessionId = _sessionId,
							Point = new()
							{
								X = point.X,
								Y = point.Y,
							},
						},
						null,
						getDeadline(client)));

				return true;
			});
		}

		/// <summary>
		/// Maps to the GoPreset RPC, sending the preset index as Position together with the speed.
		/// </summary>
		public bool RecallPreset(int presetIndex, double speed)
		{
			return resetSessionIfFails(() =>
			{
				_root.Grpc.Execute<TelemetryServiceClient, Empty>(client =>
					client.GoPreset(
						new GoPresetRequest()
						{
							AccessPoint = _ptz.AccessPoint,
							SessionId = _sessionId,
							Position = presetIndex,
							Speed = speed
						},
						null,
						getDeadline(client)));

				return true;
			});
		}

		public bool RemovePreset(int presetIndex)
		{
			return resetSessionIfFails(() =>
			{
				_root.Grpc.Execute<TelemetryServiceClient, Empty>(client =>
					client.RemovePreset(
						new RemovePresetRequest()
						{
							AccessPoint = _ptz.AccessPoint,
							SessionId = _sessionId,
							Position = presetIndex
						},
						null,
						getDeadline(client)));

				return true;
			});
		}

		/// <summary>
		/// Public and also called by Dispose. A failure here other than DeadlineExceeded or
		/// PermissionDenied runs onSessionLost itself, and Dispose then runs it again.
		/// </summary>
		public bool ReleaseSession()
		{
			return resetSessionIfFails(() =>
			{
				_root.Grpc.Execute<TelemetryServiceClient, Empty>(client =>
					client.ReleaseSessionId(
						new SessionRequest()
						{
							AccessPoint = _ptz.AccessPoint,
							SessionId = _sessionId,
						},
						null,
						getDeadline(client)));

				return true;
			});
		}

		/// <summary>
		/// Stores the preset at the given index with its label, using the same Position field that
		/// RecallPreset and RemovePreset use.
		/// </summary>
		public bool SetupPreset(int presetIndex, string label)
		{
			return resetSessionIfFails(() =>
			{
				_root.Grpc.Execute<TelemetryServiceClient, Empty>(client =>
					client.SetPreset(
						new SetPresetRequest()
						{
							AccessPoint = _ptz.AccessPoint,
							SessionId = _sessionId,
							Position = presetIndex,
							Label = label
						},
						null,
						getDeadline(client)));

				return true;
			});
		}

		public bool Zoom(TelemetryParamMode mode, double val)
		{
			return resetSessionIfFails(() =>
			{
				_root.Grpc.Execute<TelemetryServiceClient, Empty>(client =>
					client.Zoom(
						new CommonRequest()
						{
							AccessPoint = _ptz.AccessPoint,
							SessionId = _sessionId,
							Value = val,
							Mode = convert(mode),
						},
						null,
						getDeadline(client)));

				return true;
			});
		}

		/// <summary>
		/// Stops the keep-alive loop by disposing its cancellation source, raises SessionLost, then
		/// marks the session invalid. The null-conditional dispose lets this run more than once,
		/// and every call raises the event again.
		/// </summary>
		private void onSessionLost()
		{
			_keepAlive?.Dispose();
			_keepAlive = null;

			SessionLost.Call(this);

			_isValid = false;
		}

		/// <summary>
		/// Each RPC, including every keep-alive pass, asks the deadline service for a fresh
		/// deadline at call time.
		/// </summary>
		private DateTime getDeadline(TelemetryServiceClient service) =>
			_deadlineService.Deadline(service);
	}
}
