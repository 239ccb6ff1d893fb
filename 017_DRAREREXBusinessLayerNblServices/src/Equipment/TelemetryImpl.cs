/*
 * Wraps a server-side PTZ telemetry unit behind ITelemetry. Capability queries are answered
 * locally from the capabilities sent with the unit, while session, position, tour, preset and
 * tag-and-track calls go to gRPC services through the root container. Tag-and-track trackers load
 * once through an AsyncLazy, and UpdateTrackers reloads them only after that first load has
 * happened. Tours and presets share one cancellation source, so starting either request cancels
 * any earlier tours or presets request still running. Dispose cancels the pending tour, preset and
 * tracker loads after the base class releases its disposables, including the patrol state control
 * if it was ever created.
 */
using Norvivio.Bl.Primitive;
using Norvivio.Bl.Ptz;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Connection;
using DRAREREX.BusinessLayer.Contracts.DeadlineService;
using DRAREREX.BusinessLayer.Contracts.Domain;
using DRAREREX.BusinessLayer.Contracts.Domain.Component;
using DRAREREX.BusinessLayer.NblServices.LegacyComponentsImpl;
using DRAREREX.Framework.Utility;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Disposables;
using System.Threading;
using System.Threading.Tasks;

namespace DRAREREX.BusinessLayer.NblServices.Equipment
{
    internal class TelemetryImpl : BaseEquipmentComponent, ITelemetry
    {
        public event EventHandler DisplayNameChanged;

        private readonly Norvivio.Bl.Domain.Telemetry _ptz;
        private readonly IRootContainer _root;
        /// <summary>
        /// Lazy, so the patrol state control is only built, and registered for disposal, the first
        /// time Patrol is read.
        /// </summary>
        private readonly Lazy<StateControlImpl> _patrolStateControl;
        /// <summary>
        /// Disposing this cancels its token, which is the token handed to the tracker loader;
        /// Dispose relies on this to stop an in-flight ListTrackers request.
        /// </summary>
        private readonly CancellationDisposable _trackersCancellationToken;
        /// <summary>
        /// The loader stores its result in _tagTrackTrackers and TagTrackPriority rather than
        /// returning it, so awaiting this only signals that those fields are filled.
        /// </summary>
        private readonly AsyncLazy _getTagTrackTrackers;
        /// <summary>
        /// Stays null until the first tracker load completes.
        /// </summary>
        private IEnumerable<TnTTracker>? _tagTrackTrackers;
        /// <summary>
        /// Replaced at the start of each GetToursAsync or GetPresetsInfoAsync call; disposing the
        /// old one cancels whichever of those requests was still running.
        /// </summary>
        private CancellationDisposable _toursCancellationToken;

        /// <summary>
        /// Attempts per tours or presets request; with TIMEOUT_MS, ten timed-out responses add
        /// about 20 seconds of waiting before an empty result.
        /// </summary>
        private const int MAX_REQUEST_ATTEMPTS = 10;
        private const int TIMEOUT_MS = 2000;
        /// <summary>
        /// Attempt index from which retry trace lines get an " Attempt: n" suffix; indices 0 and 1
        /// are logged without it.
        /// </summary>
        private const int LOGGING_ATTEMPTS = 2;

        public bool IsContinuesModeSelected { get; set; } = true;

        public TelemetryImpl(Norvivio.Bl.Domain.Telemetry ptz, IRootContainer root, string parentComponentName)
            : base(
                  accessPoint: ptz.AccessPoint,
                  root: root,
                  isActivated: ptz.IsActivated,
                  identity: new ComponentIdentity(
                      type: ComponentType.PTZ,
                      name: ptz.AccessPoint,
                      displayId: ptz.DisplayId,
                      displayName: ptz.DisplayName),
                  parentComponentName: parentComponentName)
        {
            _ptz = ptz;
            _root = root;

            // QueryCap and GetMaxPresetsCount read everything through this wrapper, so no
            // capability question reaches the server.
            TelemetryCapabilities = new TelemetryCapabilitiesImpl(ptz.Capabilities);

            _patrolStateControl = new(createStateControl);
            _trackersCancellationToken = new();
            // The loader is not started here; it runs on the first await of _getTagTrackTrackers.
            _getTagTrackTrackers = new(getTagTrackTrackersAsync, _trackersCancellationToken.Token);
        }

        public override ComponentType Type => ComponentType.PTZ;

        public ITelemetryCapabilities TelemetryCapabilities { get; }

        /// <summary>
        /// The older capability query, answered from the capabilities the server sent with the unit.
        /// </summary>
        public bool QueryCap(garvito.ngp.BusinessLayer.TelemetryCapability capability, TelemetryParamMode mode) =>
            capability switch
            {
                garvito.ngp.BusinessLayer.TelemetryCapability.Stop or garvito.ngp.BusinessLayer.TelemetryCapability.PtdHoriz
                    or garvito.ngp.BusinessLayer.TelemetryCapability.PtdVert => TelemetryCapabilities.IsMoveSupported(mode),
                garvito.ngp.BusinessLayer.TelemetryCapability.PtdZoomIn
                    or garvito.ngp.BusinessLayer.TelemetryCapability.PtdZoomOut => TelemetryCapabilities.IsZoomSupported(mode),
                garvito.ngp.BusinessLayer.TelemetryCapability.Presets => TelemetryCapabilities.MaximumPresetCount > 0,
                garvito.ngp.BusinessLayer.TelemetryCapability.PtdAreaZoom => TelemetryCapabilities.IsAreaZoomSupported,
                garvito.ngp.BusinessLayer.TelemetryCapability.PtdPoint => TelemetryCapabilities.IsPointMoveSupported,
                _ => false
            };

        public int GetMaxPresetsCount() => TelemetryCapabilities.MaximumPresetCount;

        /// <summary>
        /// Callers cannot await this async void method, so every failure is caught and logged
        /// inside it instead of propagating.
        /// </summary>
        public async void UpdateTrackers()
        {
            // A refresh never performs the first load: if nothing has awaited the trackers yet,
            // there is nothing to compare against.
            if (!_getTagTrackTrackers.IsValueCreated)
            {
                return;
            }
            try
            {
                // Snapshot the previous list and priority before the reload overwrites both
                // fields.
                var prevTrackers = _tagTrackTrackers;
                var prevPriority = TagTrackPriority;
                // Reset drops the cached result, so the following await runs
                // getTagTrackTrackersAsync again.
                _getTagTrackTrackers.Reset();
                await _getTagTrackTrackers.ConfigureAwaitFalse();

                // Order is ignored, so a reload returning the same trackers as B, A instead of A,
                // B raises no event; a changed priority alone still does.
                if (!CollectionHelper.CollectionEqualsWithoutOrder(prevTrackers, _tagTrackTrackers) ||
                    prevPriority != TagTrackPriority)
                {
                    this.AsyncCall(TrackersChanged);
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }

        /// <summary>
        /// The first call triggers the load; later calls return the cached list until
        /// UpdateTrackers resets it.
        /// </summary>
        public async Task<IEnumerable<TnTTracker>?> GetTagTrackTrackersAsync()
        {
            await _getTagTrackTrackers.ConfigureAwaitFalse();
            return _tagTrackTrackers;
        }

        private async Task getTagTrackTrackersAsync(CancellationToken token)
        {
            // Without a tag-and-track unit or with an empty access point, no request is made and
            // an empty list is cached; TagTrackPriority keeps its current value.
            if (_ptz.TagAndTrack == null ||
                _ptz.TagAndTrack.AccessPoint == string.Empty)
            {
                _tagTrackTrackers = Array.Empty<TnTTracker>();
                return;
            }

            var result =
                await _root.Grpc.ExecuteAsync((TagAndTrackService.TagAndTrackServiceClient client) => client.ListTrackersAsync(
                    new()
                    {
                        AccessPoint = _ptz.TagAndTrack.AccessPoint
                    }, null, Root.DeadlineService.Deadline(client,
                        EServiceOpertions.GetOperation), token))
                .ConfigureAwait(false);

            // Priority is written before the list, and both come from the same response.
            TagTrackPriority = result.Mode;
            _tagTrackTrackers = result.Trackers;
        }

        public event EventHandler? PresetCollectionUpdated;
        public event EventHandler? TrackersChanged;

        /// <summary>The server changes a role's permissions through the security configuration, not through the telemetry.</summary>
        public void SetRolePermissions(Guid roleId, Guid[] permissionIds, string[] parameters) => throw new NotSupportedException();

        public ETagAndTrackMode TagTrackPriority { get; private set; }

        public IStateControl Patrol => patrolStateControl;

        /// <summary>
        /// Passed straight from the unit data; nothing in this class decides between discrete and
        /// continuous moves.
        /// </summary>
        public bool DiscreteOverContinous => _ptz.DiscreteOverContinuous;

        public override bool Enabled => _ptz.Enabled;

        private StateControlImpl patrolStateControl => _patrolStateControl.Value;

        /// <summary>
        /// Sends this machine's name as the host so the server can record who owns the session; the
        /// call uses no cancellation token.
        /// </summary>
        public async Task<AcquireTelemetrySessionResult> AcquireSessionAsync()
        {
            var result = await _root.Grpc.ExecuteAsync((TelemetryService.TelemetryServiceClient client) =>
                   client.AcquireSessionIdAsync(
                       new AcquireSessionRequest() { AccessPoint = _ptz.AccessPoint, HostName = Environment.MachineName },
                       deadline: Root.DeadlineService.Deadline(client, EServiceOpertions.ModifyOperation),
                       cancellationToken: default))
                          .ConfigureAwait(false);

            // The session gets its own id and the deadline service, so later control calls go
            // through it rather than through this object.
            return new AcquireTelemetrySessionResult(
                new TelemetryControlSession(_root, _ptz, result.SessionId, Root.DeadlineService), null);
        }

        /// <summary>
        /// Blocking call; when the unit has no tag-and-track part, an empty access point is sent
        /// and the server decides what that means.
        /// </summary>
        public void FollowTrack(string corbaName, int trackId)
        {
            _root.Grpc.Execute((TagAndTrackService.TagAndTrackServiceClient client) => client.FollowTrack(
                new()
                {
                    AccessPoint = _ptz.TagAndTrack != null ? _ptz.TagAndTrack.AccessPoint : string.Empty,
                    TrackerId = corbaName,
                    TrackId = trackId
                }, null, Root.DeadlineService.Deadline(client, EServiceOpertions.ModifyOperation)));
        }

        /// <summary>
        /// Yields null when the response carries no absolute position; otherwise pan, tilt, zoom
        /// and mask are copied into a new PtzPoint.
        /// </summary>
        public async Task<PtzPoint> GetAbsolutePositionAsync(CancellationToken token = default)
            => (await _root.Grpc.ExecuteAsync((TelemetryService.TelemetryServiceClient client) =>
                client.GetPositionInformationAsync(
                    new()
                    {
                        AccessPoint = _ptz.AccessPoint,
                    },
                    deadline: Root.DeadlineService.Deadline(client, EServiceOpertions.GetOperation),
                    cancellationToken: token)).ConfigureAwait(false)).AbsolutePosition is { } p
                ? new PtzPoint { Pan = p.Pan, Tilt = p.Tilt, Zoom = p.Zoom, Mask = p.Mask }
                : null;

        /// <summary>
        /// Retries only while the server answers TimedOut: the first attempt runs because lastError
        /// starts as TimedOut, Success returns tour names, and any other code returns an empty
        /// list.
        /// </summary>
        public async Task<IEnumerable<string>> GetToursAsync()
        {
            // Disposing the previous source cancels a tours or presets request that is still
            // retrying.
            _toursCancellationToken?.Dispose();
            _toursCancellationToken = new();

            var token = _toursCancellationToken.Token;

            var request = new GetToursRequest { AccessPoint = _ptz.AccessPoint };

            GetToursResponse.Types.EErrorCode lastError = GetToursResponse.Types.EErrorCode.TimedOut;

            // An exception other than a gRPC cancel leaves lastError unchanged, so the next
            // attempt starts immediately without the delay.
            for (int i = 0; i < MAX_REQUEST_ATTEMPTS && !token.IsCancellationRequested && lastError == GetToursResponse.Types.EErrorCode.TimedOut; i++)
            {
                try
                {
                    var response = await _root.Grpc.ExecuteAsync((TelemetryService.TelemetryServiceClient client) =>
                            client.GetToursAsync(request, deadline: Root.DeadlineService.Deadline(client,
                                EServiceOpertions.GetOperation), cancellationToken: token))
                        .ConfigureAwait(false);
                    lastError = response.ErrorCode;
                    // Checked after the response because cancellation can arrive while the call is
                    // completing; a cancelled call returns empty rather than stale data.
                    if (token.IsCancellationRequested)
                    {
                        Log.Debug($"{nameof(GetToursAsync)} was cancelled");
                        return Enumerable.Empty<string>();
                    }
                    switch (response.ErrorCode)
                    {
                        case GetToursResponse.Types.EErrorCode.Success:
                            return response.Tours.Select((tour) => tour.Name);
                        case GetToursResponse.Types.EErrorCode.TimedOut:
                            logTraceWithAttempts(
                                $"{nameof(GetToursAsync)} return code: {response.ErrorCode}. Try to get tours again after timeout {TIMEOUT_MS}ms",
                                i);
                            // The delay follows every TimedOut answer, including the tenth, so ten
                            // timeouts mean ten requests and ten waits.
                            await Task.Delay(TIMEOUT_MS, token).ConfigureAwait(false);
                            break;
                        default:
                            Log.Error($"{nameof(GetToursAsync)} is failed. ErrorCode: {response.ErrorCode}");
                            return Enumerable.Empty<string>();
                    }
                }
                catch (Exception e)
                {
                    // A gRPC Cancelled status means a newer tours or presets call or Dispose
                    // replaced the token, so it ends quietly; a cancelled delay instead goes to
                    // the general error log, and the loop then stops on the token check.
                    if (e is Grpc.Core.RpcException rpcException && rpcException.StatusCode == Grpc.Core.StatusCode.Cancelled)
                    {
                        Log.Debug($"{nameof(GetToursAsync)} was cancelled");
                        return Enumerable.Empty<string>();
                    }

                    Log.Error(e, $"{nameof(GetToursAsync)} is failed");
                }
            }
            return Enumerable.Empty<string>();
        }

        /// <summary>
        /// Same retry scheme as GetToursAsync and the same cancellation field, so a presets request
        /// cancels a running tours request and the reverse.
        /// </summary>
        public async Task<IDictionary<int, string>> GetPresetsInfoAsync()
        {
            _toursCancellationToken?.Dispose();
            _toursCancellationToken = new();

            var token = _toursCancellationToken.Token;

            var request = new GetPresetsInfoRequest { AccessPoint = _ptz.AccessPoint };

            PresetCollectionResponse.Types.EErrorCode lastError =
                PresetCollectionResponse.Types.EErrorCode.TimedOut;

            for (int i = 0; i < MAX_REQUEST_ATTEMPTS && !token.IsCancellationRequested && lastError == PresetCollectionResponse.Types.EErrorCode.TimedOut; i++)
            {
                try
                {
                    var response = await _root.Grpc.ExecuteAsync((TelemetryService.TelemetryServiceClient client) =>
                            client.GetPresetsInfoAsync(request, deadline: Root.DeadlineService.Deadline(
                                    client,
                                    EServiceOpertions.GetOperation),
                                cancellationToken: token))
                        .ConfigureAwait(false);
                    lastError = response.ErrorCode;
                    if (token.IsCancellationRequested)
                    {
                        Log.Debug($"{nameof(GetPresetsInfoAsync)} was cancelled");
                        return new Dictionary<int, string>();
                    }
                    switch (response.ErrorCode)
                    {
                        case PresetCollectionResponse.Types.EErrorCode.Success:
                            // Keyed by preset position; duplicate positions make ToDictionary
                            // throw, and because lastError is already Success the loop then ends
                            // and an empty dictionary is returned.
                            return response.PresetInfo.ToDictionary((key) => key.Position, (value) => value.Label);
                        case PresetCollectionResponse.Types.EErrorCode.TimedOut:
                            logTraceWithAttempts(
                                $"GetPresetsInfoAsync return code: {response.ErrorCode}. Try to get presets info again after timeout {TIMEOUT_MS}ms",
                                i);
                            await Task.Delay(TIMEOUT_MS, token).ConfigureAwait(false);
                            break;
                        default:
                            Log.Error($"GetPresetsInfoAsync is failed. ErrorCode: {response.ErrorCode}");
                            return new Dictionary<int, string>();
                    }
                }
                catch (Exception e)
                {
                    if (e is Grpc.Core.RpcException rpcException && rpcException.StatusCode == Grpc.Core.StatusCode.Cancelled)
                    {
                        Log.Debug($"GetPresetsInfoAsync was cancelled");
                        return new Dictionary<int, string>();
                    }
                    Log.Error(e, $"GetPresetsInfoAsync is failed");
                }
            }
            return new Dictionary<int, string>();
        }

        /// <summary>
        /// The owner is built from the response even when the session is available, and it reads
        /// UserSessionInfo without a null check.
        /// </summary>
        public async Task<TelemetrySessionAvailableResult> IsSessionAvailableAsync(CancellationToken token)
        {
            var result =
                await _root.Grpc.ExecuteAsync((TelemetryService.TelemetryServiceClient client) => client.IsSessionAvailableAsync(
                        new IsSessionAvailableRequest { AccessPoint = _ptz.AccessPoint },
                        deadline: Root.DeadlineService.Deadline(client, EServiceOpertions.GetOperation), cancellationToken: token))
                    .ConfigureAwait(false);

            return new TelemetrySessionAvailableResult(
                result.IsAvailable,
                new TelemetrySessionOwner(result.UserSessionInfo.UserName, result.UserSessionInfo.HostName));
        }

        /// <summary>
        /// Same addressing as FollowTrack: an empty access point is sent when there is no
        /// tag-and-track unit.
        /// </summary>
        public void MoveToCoords(string corbaName, float x, float y)
        {
            _root.Grpc.Execute((TagAndTrackService.TagAndTrackServiceClient client) => client.MoveToCoords(
                new()
                {
                    AccessPoint = _ptz.TagAndTrack != null ? _ptz.TagAndTrack.AccessPoint : string.Empty,
                    TrackerId = corbaName,
                    X = x,
                    Y = y
                }, null, Root.DeadlineService.Deadline(client, EServiceOpertions.ModifyOperation)));
        }

        /// <summary>
        /// An empty message is skipped; for example attempt 3 yields "... Attempt: 3", while
        /// attempts 0 and 1 are logged as given.
        /// </summary>
        private void logTraceWithAttempts(string log, int attempt)
        {
            if (log.IsNullOrEmpty())
            {
                return;
            }
            if (attempt >= LOGGING_ATTEMPTS)
            {
                log += $" Attempt: {attempt}";
            }
            Log.Trace(log);
        }

        public override void Dispose()
        {
            // Base disposal runs first and releases registered disposables such as the patrol
            // state control; then the tours, presets and tracker tokens are cancelled.
            base.Dispose();
            _toursCancellationToken?.Dispose();
            _trackersCancellationToken?.Dispose();
        }

        /// <summary>
        /// Runs once through the Lazy; AddDisposable ties the control's lifetime to this component,
        /// so only a control that was actually created gets disposed.
        /// </summary>
        private StateControlImpl createStateControl()
        {
            var stateControl = new StateControlImpl(_ptz.PatrolStateControlAccessPoint, Norvivio.Bl.State.EPriority.Normal, Root);
            AddDisposable(stateControl);
            return stateControl;
        }
    }
}
