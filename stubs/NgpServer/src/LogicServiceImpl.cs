// Stand-in for the server's logic service: the macros the client saves are kept in memory (a launch is printed); its configuration (event age and cleanup,
// alert time-outs, required comments) is kept in memory. An alert is raised by hand on a camera (by the client, or on
// the stand-in's HTTP port, Program); it waits for a
// reaction until a user takes it into review, which he completes (it closes), cancels (it waits again) or continues;
// an escalation gives it a priority and the roles that see it, and it waits again. Each alert and each new state is
// journaled and sent on the event channel (EventStore), and printed; a closed alert takes no more steps.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Google.Protobuf.WellKnownTypes;
using Grpc.Core;
using Norvivio.Bl.Events;
using Norvivio.Bl.Logic;
using EState = Norvivio.Bl.Events.AlertState.Types.EState;

namespace NgpServer
{
    internal class LogicServiceImpl : LogicService.LogicServiceBase
    {
        private readonly State _state;
        private readonly EventStore _events;
        /// <summary>The alerts, by id, each with its journaled event.</summary>
        private readonly Dictionary<string, (Alert Alert, Event Journaled)> _alerts = new Dictionary<string, (Alert, Event)>();

        public LogicServiceImpl(State state, EventStore events)
        {
            _state = state;
            _events = events;
        }

        public override Task<RaiseAlertResponse> RaiseAlert(RaiseAlertRequest request, ServerCallContext context)
        {
            var id = Raise(request.CameraAp, _state.SessionUser(context)?.Login ?? "");
            return Task.FromResult(id == null ? new RaiseAlertResponse() : new RaiseAlertResponse { Result = true, AlertId = id });
        }

        /// <summary>Raises a user's alert on the camera (by its access point); its id, or null for an unknown camera.</summary>
        public string Raise(string cameraAp, string initiator)
        {
            var camera = _state.Cameras.Items.FirstOrDefault(c => c.AccessPoint == cameraAp);
            if (camera == null)
                return null;
            var now = DateTime.UtcNow;
            var cameraRef = new ComponentRef { AccessPoint = camera.AccessPoint, FriendlyName = camera.DisplayName };
            var alert = new Alert
            {
                Guid = Guid.NewGuid().ToString(),
                Timestamp = EventStore.Timestamp(now),
                NodeInfo = new NodeRef { Name = _state.Node.Status.NodeName, FriendlyName = _state.Node.Status.NodeName },
                Camera = cameraRef,
                Archive = new ComponentRef { AccessPoint = camera.ArchiveBindings.FirstOrDefault(b => b.IsDefault)?.Archive.AccessPoint ?? "" },
                InitiatorType = Alert.Types.EInitiatorType.AitUser,
                Initiator = initiator,
                ReasonMask = 4, // a user's alert: the reason bits are 4 user, 8 rule, 16 macro
                RequiredComment = requiredComment() // as a server fills it (the client reads it at each verdict, 007 AlertExtensions.CommentRequired)
            };
            alert.States.Add(new AlertState { Guid = Guid.NewGuid().ToString(), Timestamp = alert.Timestamp, NodeInfo = alert.NodeInfo, Camera = cameraRef, AlertId = alert.Guid, State = EState.StWantReaction });
            lock (_alerts)
                _alerts[alert.Guid] = (alert, _events.Raise(now, EEventType.EtAlert, alert, $"Alert on {camera.DisplayName} raised by {initiator}", camera.AccessPoint));
            return alert.Guid;
        }

        /// <summary>The verdicts that need a comment, from the configuration (none unless the client set them).</summary>
        private Norvivio.Bl.Events.MandatoryComment requiredComment()
        {
            lock (_config)
                return new Norvivio.Bl.Events.MandatoryComment { FalseAlarm = _config.RequiredComment?.FalseAlarm ?? false, SuspiciousSituation = _config.RequiredComment?.SuspiciousSituation ?? false, ConfirmedAlarm = _config.RequiredComment?.ConfirmedAlarm ?? false };
        }

        public override Task<BeginAlertReviewResponse> BeginAlertReview(BeginAlertReviewRequest request, ServerCallContext context)
        {
            return Task.FromResult(new BeginAlertReviewResponse { Result = step(request.AlertId, context, EState.StWantProcessing, true) != null });
        }

        public override Task<ContinueAlertReviewResponse> ContinueAlertReview(ContinueAlertReviewRequest request, ServerCallContext context)
        {
            return Task.FromResult(new ContinueAlertReviewResponse { Result = step(request.AlertId, context, EState.StWantProcessing, true) != null });
        }

        public override Task<CancelAlertReviewResponse> CancelAlertReview(CancelAlertReviewRequest request, ServerCallContext context)
        {
            return Task.FromResult(new CancelAlertReviewResponse { Result = step(request.AlertId, context, EState.StWantReaction, false) != null });
        }

        public override Task<EscalateAlertResponse> EscalateAlert(EscalateAlertRequest request, ServerCallContext context)
        {
            return Task.FromResult(new EscalateAlertResponse { Result = step(request.AlertId, context, EState.StWantReaction, false, state =>
            {
                state.Priority = request.Priority;
                state.UserRoles.Clear();
                state.UserRoles.Add(request.UserRoles);
            }) != null });
        }

        public override Task<CompleteAlertReviewResponse> CompleteAlertReview(CompleteAlertReviewRequest request, ServerCallContext context)
        {
            return Task.FromResult(new CompleteAlertReviewResponse { Result = step(request.AlertId, context, EState.StClosed, true, state =>
            {
                state.Severity = request.Severity;
                state.Bookmark = request.Bookmark;
            }) != null });
        }

        /// <summary>The alerts not closed, in one answer.</summary>
        public override async Task BatchGetActiveAlerts(BatchGetActiveAlertsRequest request, IServerStreamWriter<BatchGetActiveAlertsResponse> responseStream, ServerCallContext context)
        {
            Alert[] active;
            lock (_alerts)
                active = _alerts.Values.Select(a => a.Alert).Where(a => a.States.Last().State != EState.StClosed).Select(a => a.Clone()).ToArray();
            await responseStream.WriteAsync(new BatchGetActiveAlertsResponse { Alerts = { active } });
        }

        /// <summary>Gives the alert its next state, the session's user its reviewer or none; null for an alert
        /// unknown or closed.</summary>
        private AlertState step(string alertId, ServerCallContext context, EState next, bool byUser, Action<AlertState> set = null)
        {
            var now = DateTime.UtcNow;
            lock (_alerts)
            {
                if (!_alerts.TryGetValue(alertId, out var found) || found.Alert.States.Last().State == EState.StClosed)
                    return null;
                var last = found.Alert.States.Last();
                var state = new AlertState
                {
                    Guid = Guid.NewGuid().ToString(), Timestamp = EventStore.Timestamp(now), NodeInfo = last.NodeInfo, Camera = last.Camera, AlertId = alertId,
                    State = next, Priority = last.Priority, ReviewerType = byUser ? AlertState.Types.EReviewerType.RtUser : AlertState.Types.EReviewerType.RtSystem,
                    Reviewer = byUser ? _state.SessionUser(context)?.Login ?? "" : ""
                };
                state.UserRoles.Add(last.UserRoles);
                set?.Invoke(state);
                found.Alert.States.Add(state);
                found.Journaled.Body = Any.Pack(found.Alert);
                _events.Raise(now, EEventType.EtAlertState, state, $"Alert on {last.Camera.FriendlyName}: {next} by {(byUser ? state.Reviewer : "the server")}", last.Camera.AccessPoint);
                Console.WriteLine($"Alert {alertId}: {next} by {state.Reviewer}, severity {state.Severity}, priority {state.Priority}, roles {string.Join(",", state.UserRoles)}");
                return state;
            }
        }

        /// <summary>The macros, by guid, as the client saved them.</summary>
        private readonly Dictionary<string, MacroConfig> _macros = new Dictionary<string, MacroConfig>();

        /// <summary>All macros in one page.</summary>
        public override Task ListMacrosV2(ListMacrosRequest request, IServerStreamWriter<ListMacrosResponse> responseStream, ServerCallContext context)
        {
            var response = new ListMacrosResponse();
            lock (_macros)
                response.Items.Add(_macros.Values.Select(macro => macro.Clone()));
            return responseStream.WriteAsync(response);
        }

        public override Task<ChangeMacrosResponse> ChangeMacros(ChangeMacrosRequest request, ServerCallContext context)
        {
            lock (_macros)
            {
                foreach (var macro in request.AddedMacros.Concat(request.ModifiedMacros))
                    _macros[macro.Guid] = macro;
                foreach (var guid in request.RemovedMacros)
                    _macros.Remove(guid);
            }
            return Task.FromResult(new ChangeMacrosResponse());
        }

        /// <summary>A macro started by hand is printed; the stand-in runs no actions.</summary>
        public override Task<LaunchMacroResponse> LaunchMacro(LaunchMacroRequest request, ServerCallContext context)
        {
            Console.WriteLine($"LaunchMacro {request.MacroId}");
            return Task.FromResult(new LaunchMacroResponse());
        }

        /// <summary>A server answers with its whole configuration, the alert time-outs and required comments too (028
        /// ConfigurationManager reads them all): it starts with the client's own defaults for the time-outs (028
        /// AlertTimeoutSettings, 300 s pending, 60 s idle) and no comment required, as its raised alerts had.</summary>
        private readonly GetConfigResponse _config = new GetConfigResponse
        {
            RuleAlertTtl = new Norvivio.Bl.Logic.Duration { Seconds = 300 },
            UserAlertTtl = new Norvivio.Bl.Logic.Duration { Seconds = 300 },
            ConditionalTtl = new Norvivio.Bl.Logic.Duration { Seconds = 60 },
            RequiredComment = new Norvivio.Bl.Logic.MandatoryComment()
        };

        public override Task<GetConfigResponse> GetConfig(GetConfigRequest request, ServerCallContext context)
        {
            lock (_config)
                return Task.FromResult(_config.Clone());
        }

        /// <summary>Takes the values the request carries; the others stay.</summary>
        public override Task<ChangeConfigResponse> ChangeConfig(ChangeConfigRequest request, ServerCallContext context)
        {
            lock (_config)
            {
                _config.MaxEventAge = request.MaxEventAge ?? _config.MaxEventAge;
                _config.EventCleanupPeriod = request.EventCleanupPeriod ?? _config.EventCleanupPeriod;
                _config.RuleAlertTtl = request.RuleAlertTtl ?? _config.RuleAlertTtl;
                _config.UserAlertTtl = request.UserAlertTtl ?? _config.UserAlertTtl;
                _config.ConditionalTtl = request.ConditionalTtl ?? _config.ConditionalTtl;
                _config.RequiredComment = request.RequiredComment ?? _config.RequiredComment;
            }
            return Task.FromResult(new ChangeConfigResponse());
        }
    }
}
