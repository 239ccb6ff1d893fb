// Stand-in for the server's group manager: the domain's group tree (folders that cameras and other components join;
// the client's camera tree and the configuration's groups page show it), kept in memory. It starts as the domain's
// root group (named after the domain) with a subgroup for each group id a seed camera names; what the client changes
// is kept: groups by ChangeGroups, and memberships, which are the cameras' own group ids, by SetObjectsMembership.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Grpc.Core;
using Norvivio.Bl.Events;
using Norvivio.Bl.Groups;

namespace NgpServer
{
    internal class GroupManagerImpl : GroupManager.GroupManagerBase
    {
        private readonly State _state;
        private readonly EventStore _events;
        /// <summary>Each group by id, with its parent's id (none for the root) and without its subgroups.</summary>
        private readonly List<Group> _groups = new List<Group>();

        public GroupManagerImpl(State state, EventStore events)
        {
            _state = state;
            _events = events;
            var root = new Group { GroupId = Guid.NewGuid().ToString(), Name = state.Node.DomainDisplayName };
            _groups.Add(root);
            _groups.AddRange(state.Cameras.Items.SelectMany(camera => camera.GroupIds).Distinct()
                .Select(id => new Group { GroupId = id, Name = id, Parent = root.GroupId }));
        }

        /// <summary>The tree: the root group with its subgroups in it, in either view.</summary>
        public override Task<ListGroupsResponse> ListGroups(ListGroupsRequest request, ServerCallContext context)
        {
            lock (_groups)
                return Task.FromResult(new ListGroupsResponse { Groups = { _groups.Where(g => g.Parent == "").Select(tree) } });
        }

        private Group tree(Group group)
        {
            var copy = group.Clone();
            copy.Groups.Add(_groups.Where(g => g.Parent == group.GroupId).Select(tree));
            return copy;
        }

        /// <summary>Removed groups go with their subgroups and memberships, then changed groups take their name, description
        /// and parent (by id), then added groups join (a parent that is not a group is NotFound).</summary>
        public override Task<ChangeGroupsResponse> ChangeGroups(ChangeGroupsRequest request, ServerCallContext context)
        {
            lock (_groups)
            {
                var removed = new HashSet<string>(request.RemovedGroups);
                while (_groups.RemoveAll(g => removed.Contains(g.GroupId)) > 0)
                    removed.UnionWith(_groups.Where(g => removed.Contains(g.Parent)).Select(g => g.GroupId));
                lock (_state.Lock)
                    foreach (var camera in _state.Cameras.Items)
                        foreach (var id in camera.GroupIds.Where(removed.Contains).ToList())
                            camera.GroupIds.Remove(id);
                foreach (var group in request.ChangedGroupsInfo.Concat(request.AddedGroups))
                {
                    if (_groups.All(g => g.GroupId != group.Parent))
                        throw new RpcException(new Status(StatusCode.NotFound, "No group " + group.Parent));
                    _groups.RemoveAll(g => g.GroupId == group.GroupId);
                    _groups.Add(new Group { GroupId = group.GroupId, Name = group.Name, Description = group.Description, Parent = group.Parent });
                }
            }
            return Task.FromResult(new ChangeGroupsResponse());
        }

        /// <summary>Objects (cameras, by access point) leave and join groups (a group or camera not known is NotFound); each
        /// group whose members changed is told on the event channel.</summary>
        public override Task<SetObjectsMembershipResponse> SetObjectsMembership(SetObjectsMembershipRequest request, ServerCallContext context)
        {
            lock (_groups)
                lock (_state.Lock)
                {
                    foreach (var membership in request.RemovedObjects.Concat(request.AddedObjects))
                        if (_groups.All(g => g.GroupId != membership.GroupId) || _state.Cameras.Items.All(c => c.AccessPoint != membership.Object))
                            throw new RpcException(new Status(StatusCode.NotFound, "No group " + membership.GroupId + " or object " + membership.Object));
                    foreach (var membership in request.RemovedObjects)
                        _state.Cameras.Items.First(c => c.AccessPoint == membership.Object).GroupIds.Remove(membership.GroupId);
                    foreach (var membership in request.AddedObjects)
                    {
                        var camera = _state.Cameras.Items.First(c => c.AccessPoint == membership.Object);
                        if (!camera.GroupIds.Contains(membership.GroupId))
                            camera.GroupIds.Add(membership.GroupId);
                    }
                }
            foreach (var membership in request.RemovedObjects.Concat(request.AddedObjects))
                _events.Send(EEventType.GroupMembershipChanged, new GroupMembershipChangedEvent { GroupId = membership.GroupId }, membership.Object);
            return Task.FromResult(new SetObjectsMembershipResponse());
        }
    }
}
