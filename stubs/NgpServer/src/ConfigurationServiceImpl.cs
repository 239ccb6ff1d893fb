// Stand-in for the server's configuration service: the domain's configuration units, in memory, made at start from the
// seed (the root, the domain, its node, each camera as a device with its video channel and detectors, the archives it
// is bound to). A listed unit comes with its properties and its children stripped (by uid or by access point); a factory
// is an empty unit of its type; a change adds, changes or removes units (the domain's display name and the node's
// "hosts/<name>" removal also reach the domain's own records).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Grpc.Core;
using Norvivio.Bl.Config;

namespace NgpServer
{
    internal class ConfigurationServiceImpl : ConfigurationService.ConfigurationServiceBase
    {
        private readonly State _state;
        private readonly Dictionary<string, UnitDescriptor> _units = new Dictionary<string, UnitDescriptor>();
        private readonly Dictionary<string, List<string>> _children = new Dictionary<string, List<string>>();
        private int _next;

        public ConfigurationServiceImpl(State state)
        {
            _state = state;
            var node = state.Node.Status;
            var root = add(null, string.Empty, "Root", "", "");
            var domain = add(root, "domains/" + node.Domain, "Domain", state.Node.DomainDisplayName, "");
            var host = add(domain, "hosts/" + node.NodeName, "Node", node.NodeDisplayName, "");
            foreach (var camera in state.Cameras.Items)
            {
                var device = camera.AccessPoint.Substring(0, camera.AccessPoint.IndexOf("/SourceEndpoint", StringComparison.Ordinal));
                add(host, device, "DeviceIpint", camera.DisplayName, camera.DisplayId, ("enabled", camera.Enabled), ("vendor", camera.Vendor), ("model", camera.Model));
                add(device, camera.AccessPoint, "VideoChannel", camera.DisplayName, camera.DisplayId);
                foreach (var detector in camera.Detectors)
                    add(device, detector.AccessPoint.Replace("/EventSupplier", ""), "AvDetector", detector.DisplayName, detector.DisplayId, ("enabled", detector.Enabled));
                foreach (var archive in camera.ArchiveBindings.Select(binding => binding.Archive).Where(archive => !_units.ContainsKey(archive.AccessPoint)))
                    add(host, archive.AccessPoint, "Archive", archive.DisplayName, "", ("enabled", archive.Enabled));
            }
        }

        public override Task<ListUnitsResponse> ListUnits(ListUnitsRequest request, ServerCallContext context)
        {
            var response = new ListUnitsResponse();
            lock (_state.Lock)
            {
                foreach (var uid in request.UnitUids)
                {
                    if (!_units.TryGetValue(uid, out var unit))
                    {
                        response.NotFoundObjects.Add(uid);
                        continue;
                    }
                    var listed = unit.Clone();
                    listed.Units.Add(childrenOf(uid).Select(child => new UnitDescriptor
                    {
                        Uid = child.Uid, Type = child.Type, DisplayId = child.DisplayId, DisplayName = child.DisplayName,
                        AccessPoint = child.AccessPoint, Stripped = true
                    }));
                    response.Units.Add(listed);
                }
            }
            return Task.FromResult(response);
        }

        public override Task<ListUnitsResponse> ListUnitsByAccessPoints(ListUnitsByAccessPointsRequest request, ServerCallContext context)
        {
            var listed = new ListUnitsRequest();
            lock (_state.Lock)
                listed.UnitUids.Add(request.AccessPoints.Select(accessPoint => _units.Values.FirstOrDefault(unit => unit.AccessPoint == accessPoint)?.Uid ?? accessPoint));
            return ListUnits(listed, context);
        }

        /// <summary>A factory of each type asked for: an empty unit of that type, named as the type, to fill and add.</summary>
        public override Task<BatchGetFactoriesResponse> BatchGetFactories(BatchGetFactoriesRequest request, ServerCallContext context)
        {
            var response = new BatchGetFactoriesResponse();
            foreach (var requested in request.Factories)
            {
                var factory = new UnitDescriptor { Type = requested.UnitType };
                set(factory, "display_name", requested.UnitType);
                response.Items.Add(new BatchGetFactoriesResponse.Types.Item
                {
                    Requested = requested,
                    Status = exists(requested.ParentUid) ? BatchGetFactoriesResponse.Types.Item.Types.EStatus.Ok : BatchGetFactoriesResponse.Types.Item.Types.EStatus.NotFound,
                    Factory = factory
                });
            }
            return Task.FromResult(response);
        }

        public override Task<ChangeConfigResponse> ChangeConfig(ChangeConfigRequest request, ServerCallContext context)
        {
            var response = new ChangeConfigResponse();
            lock (_state.Lock)
            {
                foreach (var parent in request.Added)
                {
                    foreach (var unit in parent.Units)
                    {
                        if (_units.ContainsKey(parent.Uid))
                            response.Added.Add(addUnit(parent.Uid, unit));
                        else
                            response.Failed.Add(unit);
                    }
                }
                foreach (var unit in request.Changed)
                {
                    if (!_units.TryGetValue(unit.Uid, out var changed))
                    {
                        response.Failed.Add(unit);
                        continue;
                    }
                    foreach (var property in unit.Properties)
                        set(changed, property.Id, property.Value);
                    if (unit.Uid == "domains/" + _state.Node.Status.Domain)
                        _state.Node.DomainDisplayName = changed.DisplayName;
                }
                foreach (var unit in request.Removed)
                {
                    if (!_units.ContainsKey(unit.Uid) || (unit.Uid.StartsWith("hosts/") && !_state.DropNode(unit.Uid.Substring("hosts/".Length))))
                        response.Failed.Add(unit);
                    else
                        remove(unit.Uid);
                }
            }
            return Task.FromResult(response);
        }

        public override async Task ChangeConfigStream(ChangeConfigRequest request, IServerStreamWriter<ChangeConfigResponse> responseStream, ServerCallContext context)
        {
            await responseStream.WriteAsync(await ChangeConfig(request, context));
        }

        private string add(string parent, string uid, string type, string displayName, string displayId, params (string id, object value)[] properties)
        {
            var unit = new UnitDescriptor { Uid = uid, Type = type, AccessPoint = uid, ConfigName = uid, Status = EUnitStatus.UnitStatusActive };
            set(unit, "display_name", displayName);
            set(unit, "display_id", displayId);
            foreach (var (id, value) in properties)
                set(unit, id, value);
            _units[uid] = unit;
            if (uid.Length > 0)
            {
                if (!_children.TryGetValue(parent, out var children))
                    _children[parent] = children = new List<string>();
                children.Add(uid);
            }
            return uid;
        }

        /// <summary>A new unit (and the units in it) under the parent; one without a uid gets "parent/Type.N".</summary>
        private string addUnit(string parent, Unit unit)
        {
            var uid = unit.Uid.Length > 0 ? unit.Uid : $"{parent}/{unit.Type}.{++_next}";
            add(parent, uid, unit.Type, "", "", unit.Properties.Select(property => (property.Id, property.Value)).ToArray());
            foreach (var child in unit.Units)
                addUnit(uid, child);
            return uid;
        }

        private void set(UnitDescriptor unit, string id, object value)
        {
            var property = unit.Properties.FirstOrDefault(p => p.Id == id);
            if (property == null)
                unit.Properties.Add(property = new PropertyDescriptor { Id = id, Name = id, Type = value is bool ? "bool" : value is int ? "int32" : "string" });
            property.Value = value;
            if (id == "display_name")
                unit.DisplayName = value as string ?? "";
            else if (id == "display_id")
                unit.DisplayId = value as string ?? "";
        }

        private void remove(string uid)
        {
            foreach (var child in _children.TryGetValue(uid, out var children) ? children.ToList() : new List<string>())
                remove(child);
            _units.Remove(uid);
            _children.Remove(uid);
            foreach (var siblings in _children.Values)
                siblings.Remove(uid);
        }

        private bool exists(string uid)
        {
            lock (_state.Lock)
                return _units.ContainsKey(uid);
        }

        private IEnumerable<UnitDescriptor> childrenOf(string uid)
        {
            return _children.TryGetValue(uid, out var children) ? children.Select(child => _units[child]) : Enumerable.Empty<UnitDescriptor>();
        }
    }
}
