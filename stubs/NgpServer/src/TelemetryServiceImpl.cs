// Stand-in for the server's telemetry (PTZ) service over the seed cameras' PTZ units, which are no devices: each command
// is printed and journaled as a PTZ event of its camera (EventStore): a move, zoom, automatic focus or iris (which the
// client sends after each move and zoom), point move or area zoom as manual control, a preset recalled as entered (or,
// for one not set, as not entered). A unit keeps its absolute position (set by an absolute move or a recalled preset; a
// continuous move does not change it) and its presets (each the position it was set at). One session at a time: a
// session acquired is the unit's until released, or until a minute passes without its being kept alive; the stand-in
// has no tours.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Google.Protobuf;
using Google.Protobuf.WellKnownTypes;
using Grpc.Core;
using Norvivio.Bl.Events;
using Norvivio.Bl.Ptz;

namespace NgpServer
{
    internal class TelemetryServiceImpl : TelemetryService.TelemetryServiceBase
    {
        private class Unit
        {
            public ComponentRef Camera, Telemetry;
            public AbsolutePosition Position = new AbsolutePosition();
            public readonly SortedDictionary<int, (string Label, AbsolutePosition Position)> Presets = new SortedDictionary<int, (string, AbsolutePosition)>();
            public int Session;
            public DateTime Expires;
            public UserSessionInformation Holder = new UserSessionInformation();
        }

        private static readonly TimeSpan SessionLife = TimeSpan.FromMinutes(1);
        private readonly State _state;
        private readonly EventStore _events;
        private readonly Dictionary<string, Unit> _units;
        private int _lastSession;

        public TelemetryServiceImpl(State state, EventStore events)
        {
            _state = state;
            _events = events;
            _units = state.Cameras.Items.SelectMany(camera => camera.Ptzs.Select(ptz => (camera, ptz))).ToDictionary(c => c.ptz.AccessPoint, c => new Unit
            {
                Camera = new ComponentRef { AccessPoint = c.camera.AccessPoint, FriendlyName = c.camera.DisplayName },
                Telemetry = new ComponentRef { AccessPoint = c.ptz.AccessPoint, FriendlyName = c.ptz.DisplayName }
            });
        }

        public override Task<AcquireSessionResponse> AcquireSessionId(AcquireSessionRequest request, ServerCallContext context)
        {
            lock (_units)
            {
                var unit = unitOf(request.AccessPoint);
                if (held(unit))
                    return Task.FromResult(new AcquireSessionResponse { ErrorCode = EErrorCode.SessionUnavailable, UserSessionInfo = unit.Holder.Clone() });
                (unit.Session, unit.Expires) = (++_lastSession, DateTime.UtcNow + SessionLife);
                unit.Holder = new UserSessionInformation { UserName = _state.SessionUser(context)?.Login ?? "", HostName = request.HostName };
                return Task.FromResult(new AcquireSessionResponse { SessionId = unit.Session, UserSessionInfo = unit.Holder.Clone(), ExpirationTime = expiration() });
            }
        }

        public override Task<KeepAliveResponse> KeepAlive(SessionRequest request, ServerCallContext context)
        {
            lock (_units)
            {
                var unit = unitOf(request.AccessPoint);
                var kept = held(unit) && unit.Session == request.SessionId;
                if (kept)
                    unit.Expires = DateTime.UtcNow + SessionLife;
                return Task.FromResult(new KeepAliveResponse { Result = kept, ExpirationTime = expiration() });
            }
        }

        public override Task<Empty> ReleaseSessionId(SessionRequest request, ServerCallContext context)
        {
            lock (_units)
            {
                var unit = unitOf(request.AccessPoint);
                if (unit.Session == request.SessionId)
                    (unit.Session, unit.Holder) = (0, new UserSessionInformation());
            }
            return Task.FromResult(new Empty());
        }

        public override Task<IsSessionAvailableResponse> IsSessionAvailable(IsSessionAvailableRequest request, ServerCallContext context)
        {
            lock (_units)
            {
                var unit = unitOf(request.AccessPoint);
                return Task.FromResult(new IsSessionAvailableResponse { IsAvailable = !held(unit), UserSessionInfo = unit.Holder.Clone() });
            }
        }

        public override Task<GetPositionInformationResponse> GetPositionInformation(GetPositionInformationRequest request, ServerCallContext context)
        {
            lock (_units)
                return Task.FromResult(new GetPositionInformationResponse { AbsolutePosition = unitOf(request.AccessPoint).Position.Clone() });
        }

        public override Task<PresetCollectionResponse> GetPresetsInfo(GetPresetsInfoRequest request, ServerCallContext context)
        {
            lock (_units)
                return Task.FromResult(new PresetCollectionResponse
                {
                    PresetInfo = { unitOf(request.AccessPoint).Presets.Select(p => new PresetInfo { Position = p.Key, Label = p.Value.Label, Name = p.Value.Label,
                        AbsolutePan = p.Value.Position.Pan, AbsoluteTilt = p.Value.Position.Tilt, AbsoluteZoom = p.Value.Position.Zoom }) }
                });
        }

        public override Task<GetToursResponse> GetTours(GetToursRequest request, ServerCallContext context)
        {
            lock (_units)
                unitOf(request.AccessPoint);
            return Task.FromResult(new GetToursResponse());
        }

        public override Task<Empty> Move(MoveRequest request, ServerCallContext context) => manual(request.AccessPoint, request);

        public override Task<Empty> Zoom(CommonRequest request, ServerCallContext context) => manual(request.AccessPoint, request);

        public override Task<Empty> FocusAuto(SessionID request, ServerCallContext context) => manual(request.AccessPoint, request);

        public override Task<Empty> IrisAuto(SessionID request, ServerCallContext context) => manual(request.AccessPoint, request);

        public override Task<Empty> PointMove(PointMoveRequest request, ServerCallContext context) => manual(request.AccessPoint, request);

        public override Task<Empty> AreaZoom(AreaZoomRequest request, ServerCallContext context) => manual(request.AccessPoint, request);

        public override Task<Empty> AbsoluteMove(AbsoluteMoveRequest request, ServerCallContext context)
        {
            lock (_units)
                unitOf(request.AccessPoint).Position = request.AbsolutePosition.Clone();
            return manual(request.AccessPoint, request);
        }

        public override Task<Empty> SetPreset(SetPresetRequest request, ServerCallContext context)
        {
            lock (_units)
            {
                var unit = unitOf(request.AccessPoint);
                unit.Presets[request.Position] = (request.Label, unit.Position.Clone());
            }
            Console.WriteLine($"PTZ {request.AccessPoint}: SetPreset {request}");
            return Task.FromResult(new Empty());
        }

        public override Task<Empty> RemovePreset(RemovePresetRequest request, ServerCallContext context)
        {
            lock (_units)
                unitOf(request.AccessPoint).Presets.Remove(request.Position);
            Console.WriteLine($"PTZ {request.AccessPoint}: RemovePreset {request}");
            return Task.FromResult(new Empty());
        }

        public override Task<Empty> GoPreset(GoPresetRequest request, ServerCallContext context)
        {
            lock (_units)
            {
                var unit = unitOf(request.AccessPoint);
                var found = unit.Presets.TryGetValue(request.Position, out var preset);
                if (found)
                    unit.Position = preset.Position.Clone();
                record(unit, request, found ? PTZEvent.Types.Reason.PerEnteredPreset : PTZEvent.Types.Reason.PerCannotEnterPreset, request.Position);
            }
            return Task.FromResult(new Empty());
        }

        private Task<Empty> manual(string accessPoint, IMessage request)
        {
            lock (_units)
                record(unitOf(accessPoint), request, PTZEvent.Types.Reason.PerManualControl, 0);
            return Task.FromResult(new Empty());
        }

        /// <summary>Prints the command and journals it as the unit's PTZ event.</summary>
        private void record(Unit unit, IMessage request, PTZEvent.Types.Reason reason, int preset)
        {
            Console.WriteLine($"PTZ {unit.Telemetry.AccessPoint}: {request.Descriptor.Name} {request}");
            var now = DateTime.UtcNow;
            _events.Raise(now, EEventType.EtPtzevent, new PTZEvent
            {
                Guid = Guid.NewGuid().ToString(), Timestamp = EventStore.Timestamp(now), Camera = unit.Camera, Telemetry = unit.Telemetry,
                NodeInfo = new NodeRef { Name = _state.Node.Status.NodeName, FriendlyName = _state.Node.Status.NodeName }, Reason = reason, Preset = preset
            }, $"{unit.Telemetry.FriendlyName} on {unit.Camera.FriendlyName}: {request.Descriptor.Name}", unit.Camera.AccessPoint, unit.Telemetry.AccessPoint);
        }

        private Unit unitOf(string accessPoint)
        {
            return _units.TryGetValue(accessPoint, out var unit) ? unit : throw new RpcException(new Status(StatusCode.NotFound, "No PTZ " + accessPoint));
        }

        private static bool held(Unit unit) => unit.Session != 0 && unit.Expires > DateTime.UtcNow;

        private static Timestamp expiration() => Timestamp.FromDateTime(DateTime.UtcNow + SessionLife);
    }
}
