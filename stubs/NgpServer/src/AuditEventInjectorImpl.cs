// Stand-in for the server's audit-event injector: what the client tells it the session's user did there (viewed a
// camera's archive; exported the journal) is journaled as an audit event (EventStore), at the moment it is told, with
// the user (login, name, roles), the camera and archive as its components and subjects, and printed. The client's
// system journal lists it (038 AuditSystemEvent, with the Audit severity). An unknown camera, or an archive the camera
// is not bound to, is NotFound.
using System;
using System.Linq;
using System.Threading.Tasks;
using Grpc.Core;
using Norvivio.Bl.Audit;
using Norvivio.Bl.Events;
using EAuditEventType = Norvivio.Bl.Events.AuditEvent.Types.EAuditEventType;

namespace NgpServer
{
    internal class AuditEventInjectorImpl : AuditEventInjector.AuditEventInjectorBase
    {
        private readonly State _state;
        private readonly EventStore _events;

        public AuditEventInjectorImpl(State state, EventStore events)
        {
            _state = state;
            _events = events;
        }

        public override Task<AuditClientResponse> InjectArchiveViewingEvent(InjectArchiveViewingEventRequest request, ServerCallContext context)
        {
            var camera = _state.Cameras.Items.FirstOrDefault(c => c.AccessPoint == request.CameraAp)
                ?? throw new RpcException(new Status(StatusCode.NotFound, "No camera " + request.CameraAp));
            var archive = camera.ArchiveBindings.Select(b => b.Archive).FirstOrDefault(a => a.AccessPoint == request.ArchiveAp)
                ?? throw new RpcException(new Status(StatusCode.NotFound, $"No archive {request.ArchiveAp} of {request.CameraAp}"));
            record(context, EAuditEventType.AeArchiveViewing, $"Archive {archive.DisplayName} of {camera.DisplayName} viewed", new[]
            {
                new ComponentRef { AccessPoint = camera.AccessPoint, FriendlyName = camera.DisplayName },
                new ComponentRef { AccessPoint = archive.AccessPoint, FriendlyName = archive.DisplayName }
            });
            return Task.FromResult(new AuditClientResponse());
        }

        public override Task<AuditClientResponse> InjectNgpJournalExportEvent(InjectNgpJournalExportEventRequest request, ServerCallContext context)
        {
            record(context, EAuditEventType.AeJournalExport, $"Journal from {request.Start} to {request.End} exported", new ComponentRef[0],
                new AuditEvent.Types.Parameter { Name = "start", Value = request.Start }, new AuditEvent.Types.Parameter { Name = "end", Value = request.End });
            return Task.FromResult(new AuditClientResponse());
        }

        /// <summary>Journals and prints the session's user's operation on the components.</summary>
        private void record(ServerCallContext context, EAuditEventType operation, string what, ComponentRef[] components, params AuditEvent.Types.Parameter[] parameters)
        {
            var user = _state.SessionUser(context);
            string roles;
            lock (_state.Lock)
                roles = string.Join(", ", _state.RolesOf(user.Index).Select(id => _state.Security.Roles.FirstOrDefault(r => r.Index == id)?.Name));
            var now = DateTime.UtcNow;
            var description = $"{what} by {user.Login}";
            Console.WriteLine("Audit: " + description);
            _events.Raise(now, EEventType.EtAudit, new AuditEvent
            {
                Guid = Guid.NewGuid().ToString(), Timestamp = EventStore.Timestamp(now), Operation = operation,
                NodeInfo = new NodeRef { Name = _state.Node.Status.NodeName, FriendlyName = _state.Node.Status.NodeName },
                User = new AuditEvent.Types.UserInfo { Name = user.Login, FriendlyName = user.Name, RoleName = roles },
                Components = { components }, Params = { parameters }
            }, description, components.Select(c => c.AccessPoint).ToArray());
        }
    }
}
