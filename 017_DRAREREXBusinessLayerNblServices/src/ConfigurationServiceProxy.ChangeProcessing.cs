/*
 * Applies configuration change events and host status changes to the in-memory unit tree.
 * processConfigChanges groups incoming events by action and waits up to five seconds for any
 * pending transaction held in _transaction. It then reloads changed units per host node, loads
 * added units, or removes deleted ones. processHostStatusChanged refreshes the domain unit, then
 * adds, reloads, resets or detaches the reporting host's node unit depending on its domain and
 * state. Both methods find descriptors in the keyed cache _allUnits, reading them through Origin.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.BusinessLayer.Contracts.Configurator;
using DRAREREX.BusinessLayer.Contracts.Services;
using DRAREREX.BusinessLayer.NblServices.Configurator.Descriptors;
using DRAREREX.Framework.BaseUtils.Extensions;
using DRAREREX.Framework.Utility;

using Norvivio.Bl.Events;

using DynamicData;
using DynamicData.Kernel;
using DynamicData.Operators;

using Google.Protobuf.Collections;

using Grpc.Core;

using log4net;

using DomainUnitTypeDescriptor = DRAREREX.BusinessLayer.NblServices.Configurator.Descriptors.DomainUnitTypeDescriptor;

namespace DRAREREX.BusinessLayer.NblServices
{
    public partial class ConfigurationServiceProxy : IConfigurationServiceProxy, IDisposable
    {
        private async Task processConfigChanges(IList<ConfigChangedEvent> changedEvents, CancellationToken token)
        {
            Log.Trace(string.Format("[processConfigChanges] START, events={0}, thread={1}",
                changedEvents.Count, Thread.CurrentThread.ManagedThreadId));

            // LINQ GroupBy keeps the order in which each action first appears and gathers all its
            // events into one group. For example, events [Added, Removed, Added] give the Added
            // group with both events first, then Removed, so interleaved events are not applied in
            // arrival order.
            foreach (IGrouping<ConfigChangedEvent.Types.ChangeAction, ConfigChangedEvent> @group
                in changedEvents.GroupBy(item => item.Action))
            {
                // Re-read before every group with a volatile read, so a transaction reference
                // written by another thread after the previous group is seen here.
                var transaction = Volatile.Read(ref _transaction);
                Log.Trace(string.Format("[processConfigChanges] action={0}, transactionIsNull={1}, thread={2}",
                    group.Key, transaction == null, Thread.CurrentThread.ManagedThreadId));

                if (transaction != null)
                {
                    // Wait for the in-flight NBL transaction to complete before applying changes.
                    // If the transaction takes more than 5 seconds we proceed anyway.
                    Log.Trace(string.Format("[processConfigChanges] awaiting transaction, thread={0}",
                        Thread.CurrentThread.ManagedThreadId));
                    // The delay shares the token, so cancellation also ends it early. That case
                    // lands in the timed-out branch, and the cancellation check below then
                    // returns.
                    var completed = await Task.WhenAny(
                        transaction.Task,
                        Task.Delay(TimeSpan.FromSeconds(5), token))
                        .ConfigureAwait(false);
                    // Task.WhenAny does not throw when the transaction faults or is cancelled, so
                    // such outcomes count as completed here.
                    if (!ReferenceEquals(completed, transaction.Task))
                    {
                        Log.Warn(string.Format("[processConfigChanges] transaction await timed out after 5s, proceeding anyway, thread={0}",
                            Thread.CurrentThread.ManagedThreadId));
                    }
                    else
                    {
                        Log.Trace(string.Format("[processConfigChanges] transaction awaited OK, token.IsCancellationRequested={0}, thread={1}",
                            token.IsCancellationRequested, Thread.CurrentThread.ManagedThreadId));
                    }
                }

                // Checked after the wait, so once cancelled the remaining groups are skipped;
                // groups already applied stay applied.
                if (token.IsCancellationRequested)
                {
                    return;
                }

                switch (group.Key)
                {
                    case ConfigChangedEvent.Types.ChangeAction.Changed:
                        {
                            // Keeps only events for the listed unit types or ACFA devices whose
                            // unit is unknown or stale. A unit counts as current when its stored
                            // Etag starts with the event's Etag, ignoring case. For example, a
                            // stored "ab12-3" and an event "AB12" is dropped as already loaded. An
                            // empty event Etag always matches a known unit.
                            var updatedNodes = group.Where(item =>
                            {
                                var name = new ConfigName(item);

                                return (name.UnitType.In(UnitType.DeviceIpint, UnitType.Archive, UnitType.AudioMonitor,
                                            UnitType.MMExportAgent, UnitType.GlobalTracker, UnitType.EmailModule,
                                            UnitType.Plugin, UnitType.Script, UnitType.Acfa)
                                        || UnitType.AcfaDevices.Contains(name.UnitType))
                                    && (!tryGetUnit((string)name, out var unit) ||
                                        !unit.Etag.StartsWith(item.Etag, StringComparison.InvariantCultureIgnoreCase));
                            });

                            // Changes are batched per node name; nodes whose host unit is not in
                            // _allUnits are skipped and their changes dropped.
                            foreach (var nodeChanges in updatedNodes.GroupBy(c => c.NodeName))
                            {
                                if (!(_allUnits.Lookup(
                                            getHostUnitId(nodeChanges.Key))
                                        .ValueOrDefault()?.Origin is { } nodeUnit))
                                {
                                    continue;
                                }

                                // Built lazily, so tags are only created when runLoadUnitsTask
                                // enumerates them.
                                var tags = nodeChanges.Select(item =>
                                    new UnitChangeTag(item.Name, (UnitType)item.Type, item.Etag, nodeUnit, false));

                                // Awaited per node, so nodes are loaded one after another rather
                                // than concurrently.
                                await runLoadUnitsTask(tags).ConfigureAwait(false);
                            }
                        }
                        break;

                    case ConfigChangedEvent.Types.ChangeAction.Added:
                        await runLoadUnitsTask(getUnitChanges(group)).ConfigureAwait(false);
                        break;

                    case ConfigChangedEvent.Types.ChangeAction.Removed:
                        // Only units with a parent are removed. ToList builds the full list before
                        // any RemoveUnit call runs.
                        findUnits(group.Select(item => item.Name))
                            .Where(item => item.Parent.HasValue).ToList().ForEach(RemoveUnit);
                        break;
                }
            }

            Log.Trace(string.Format("[processConfigChanges] END, thread={0}", Thread.CurrentThread.ManagedThreadId));
        }

        private async Task processHostStatusChanged(CancellationToken token, HostStatus status)
        {
            try
            {
                // Uses the first Domain unit under the root; with no root or no domain there is
                // nothing to update.
                var domain = _rootUnit?.GetUnitsOfType(
                        UnitType.Domain).FirstOrDefault() as DomainUnitTypeDescriptor;

                if (domain == null)
                {
                    return;
                }

                // Refresh the domain unit.
                await updateDomainUnitAsync(domain, false, token).ConfigureAwait(false);

                var unitId = getHostUnitId(status.NodeName);

                var unitDescriptor = _allUnits.Lookup(unitId).ValueOrDefault()?.Origin;

                // The pattern binds as (Starting or Started) and then joins the && terms. An
                // unknown node that is starting or started in this same domain is added as a Node
                // unit and then looked up again.
                if (unitDescriptor == null && !status.Domain.IsNullOrEmpty() && status.Status is
                    HostStatus.Types.EHostState.Starting or HostStatus.Types.EHostState.Started &&
                    status.Domain == domain.Domain)
                {
                    // New node unit has been added
                    await addOrUpdateUnitsAsync(new[]
                    {
                        Tuple.Create(unitId, UnitType.Node)
                    }, domain, false).ConfigureAwait(false);

                    // Get the added unit
                    unitDescriptor = _allUnits.Lookup(unitId).ValueOrDefault()?.Origin;
                }
                else if (unitDescriptor == null)
                {
                    // An unknown node that is not joining this domain needs no change.
                    return;
                }

                // A node reporting an empty or different domain has left this domain, so it is
                // detached if it has a parent.
                if (status.Domain.IsNullOrEmpty() || domain.Domain != status.Domain)
                {
                    if (unitDescriptor?.Parent.HasValue == true)
                    {
                        RemoveUnit(unitDescriptor);
                    }
                }
                else if (status.Status == HostStatus.Types.EHostState.Started)
                {
                    // The server is started: reload its node unit.
                    await reloadNodeUnitAfterRestartAsync(unitDescriptor, token).ConfigureAwait(false);
                }
                else
                {
                    // Any other state of a node in this domain resets a node descriptor first and
                    // then removes it from its parent's children.
                    if (unitDescriptor is NodeUnitTypeDescriptor nodeUnit)
                    {
                        nodeUnit.ResetNodeUnit();
                    }

                    unitDescriptor.Parent.Value.UpdateChildren(u => u.Remove(unitDescriptor));
                }
            }
            catch (Exception exception)
            {
                // Exceptions are logged and not rethrown, so a failure here never faults the
                // returned task.
                Log.Error(exception, "Error processing host status change");
            }
        }
    }
}
