using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using System.Threading;
using System.Threading.Tasks;
using DynamicData;
using Norvivio.Bl.Groups;
using DRAREREX.BusinessLayer.Contracts.Components;
using DRAREREX.BusinessLayer.Contracts.Domain.Component;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.Contracts.Services;
using DRAREREX.Framework.Utility;

namespace DRAREREX.BusinessLayer.Model
{
    /// <summary>
    /// The members the other parts call and no file declared, written from their callers: the group tree, the
    /// common devices' groups, the control panels' reload and the access-control device types.
    /// </summary>
    public partial class DomainComponentCollections
    {
        /// <summary>
        /// The ACFA devices of the domain as the macro conditions offer them: each top device (one with no parent) is a
        /// group, its subordinate devices' types its child types.
        /// </summary>
        public async Task<IReadOnlyList<AcfaDeviceTypeGroup>> GetAcfaDeviceTypesAsync(CancellationToken token = default)
        {
            var components = await SearchAcfaComponentsAsync(false, true, token).ConfigureAwait(false);
            return components
                .Where(component => string.IsNullOrEmpty(component.ParentName))
                .Select(top => new AcfaDeviceTypeGroup
                {
                    DisplayName = top.DisplayName,
                    DeviceTypeName = top.DeviceType?.Name,
                    AccessPoint = top.Identity.Name,
                    ChildTypes = components
                        .Where(component => component.ParentName == top.Identity.Name && component.DeviceType != null)
                        .GroupBy(component => component.DeviceType.Name)
                        .Select(byType => new AcfaDeviceType
                        {
                            DisplayName = byType.First().DeviceType.DisplayName,
                            DeviceTypeName = byType.Key,
                            AccessPoint = top.Identity.Name
                        })
                        .ToList()
                })
                .ToList();
        }

        /// <summary>
        /// Reads the domain's group tree into <see cref="RootGroup"/>, a root folder named after the domain; a failed
        /// read gives a root with no groups, unless a tree was read before.
        /// </summary>
        private async Task listGroupsAsync(CancellationToken token)
        {
            var root = new Group();
            try
            {
                var response = await _root.Grpc.ExecuteAsync<GroupManager.GroupManagerClient, ListGroupsResponse>(client =>
                    client.ListGroupsAsync(new ListGroupsRequest { View = EViewMode.ViewModeTree }, null, _root.DeadlineService.Deadline(client), token))
                    .ConfigureAwait(false);
                root = response.Groups.Count == 1 ? response.Groups[0] : new Group { Groups = { response.Groups } };
            }
            catch (Exception exception)
            {
                Log.Error(exception, "Groups list failed.");
                if (_rootGroup.Value != null)
                    return;
            }

            _rootGroup.OnNext(new Folder.Folder(_root.DomainDisplayName ?? Domain, root, Domain));
        }

        /// <summary>
        /// As loadCameraGroupsAsync, for one common device.
        /// </summary>
        private async Task loadComponentGroupsAsync(ComponentLoadTask<ComponentGroups> task, CancellationToken token)
        {
            try
            {
                var devices = await GetCommonDeviceAdaptersAsync(new[] { task.Name }, token).ConfigureAwait(false);
                updateComponentGroups(devices);
                task.SetResult(devices.Any(device => device.Identity.Name == task.Name));
            }
            catch (Exception e)
            {
                task.OnError(e);
            }
        }

        /// <summary>
        /// The root folder carries the domain's display name.
        /// </summary>
        private void OnDomainDisplayNameChanged(object sender, DataEventArgs<string> e)
        {
            if (_rootGroup.Value != null)
                _rootGroup.Value.DisplayName = e.Data;
        }

        /// <summary>
        /// A change of a held control panel's configuration lists the panels again (one reload per half second of
        /// quiet).
        /// </summary>
        private void subscribeToControlPanelsConfigChanges()
        {
            _cleanup.Add(_root.NotificationService.ConfigChanged.Connect()
                .Where(item => _controlPanels.Lookup(item.Name).HasValue)
                .Throttle(TimeSpan.FromMilliseconds(500))
                .Select(_ => Observable.FromAsync(ReloadControlPanelsAsync))
                .Concat()
                .Subscribe(_ => { }, ex => Log.Error(ex)));
        }
    }
}
