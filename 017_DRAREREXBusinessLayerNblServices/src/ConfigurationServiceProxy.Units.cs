using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Threading;
using System.Threading.Tasks;
using Norvivio.Bl.Config;
using Norvivio.Bl.Events;
using DynamicData;
using DynamicData.Kernel;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.BusinessLayer.Contracts.Configurator;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.NblServices.Configurator.Configurators;
using DRAREREX.BusinessLayer.NblServices.Configurator.Descriptors;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.UI.Utility;

namespace DRAREREX.BusinessLayer.NblServices
{
    /// <summary>
    /// The members of the proxy that its other two files call and that no file held, written from those callers and
    /// from IConfigurationServiceProxy: the unit tree is loaded from the server's configuration service (the root
    /// unit, then the stripped children of a unit when they are asked for), every loaded unit is kept in All, and a
    /// unit's saved changes go to the server at once or into the open changes scope.
    /// </summary>
    public partial class ConfigurationServiceProxy
    {
        private readonly object _transactionGate = new object();
        private ConfigUnitPropertiesBuilder _propertiesBuilder;

        public void Dispose()
        {
            _cleanup.Dispose();
        }

        #region Changes

        public IDisposable BeginChanges(bool addFirst = false)
        {
            lock (_transactionGate)
            {
                // A scope opened inside another joins it: the changes are sent when the outer scope commits.
                if (_transaction != null)
                    return _transaction.AddRef();
                ChangeConfigTransaction transaction = null;
                transaction = new ChangeConfigTransaction(_root,
                    Disposable.Create(() => Interlocked.CompareExchange(ref _transaction, null, transaction)), addFirst);
                _transaction = transaction;
                return transaction;
            }
        }

        public async Task AddConfigChangesAsync(ChangeConfigRequest request)
        {
            var transaction = Volatile.Read(ref _transaction);
            if (transaction != null)
            {
                transaction.AddChanges(request);
                return;
            }

            var response = await ChangeConfigStreamAsync(request, _cancellation.Token).ConfigureAwait(false);
            if (response.Failed.Any())
                throw new UnitsFailedException(response.Failed);
            await onChangesSentAsync(request).ConfigureAwait(false);
        }

        public async Task CommitChanges()
        {
            var transaction = Volatile.Read(ref _transaction);
            if (transaction == null)
                return;
            var sent = await transaction.CommitAsync(_cancellation.Token).ConfigureAwait(false);
            if (sent != null)
                await onChangesSentAsync(sent).ConfigureAwait(false);
        }

        public async Task<ChangeConfigResponse> ChangeConfigStreamAsync(ChangeConfigRequest request, CancellationToken token = default)
        {
            var response = new ChangeConfigResponse();
            using (var call = _root.Grpc.GetStreamingCall<ConfigurationService.ConfigurationServiceClient, ChangeConfigResponse>(
                       grpc => grpc.Client.ChangeConfigStream(request, null, grpc.Deadline, token), _root.DeadlineService, token, out var channelId))
            {
                while (await _root.Grpc.MoveNext(channelId, call).ConfigureAwait(false))
                    response.MergeFrom(call.ResponseStream.Current);
            }
            return response;
        }

        /// <summary>
        /// What the server took: removed units leave the cache, and the parents that got units are listed again, so
        /// that the new units appear under them.
        /// </summary>
        private async Task onChangesSentAsync(ChangeConfigRequest sent)
        {
            findUnits(sent.Removed.Select(unit => unit.Uid)).Where(unit => unit.Parent.HasValue).ToList().ForEach(RemoveUnit);
            foreach (var parent in findUnits(sent.Added.Select(unit => unit.Uid)).ToList())
                await reloadUnitAsync(parent, _cancellation.Token).ConfigureAwait(false);
        }

        public async Task ChangeSimilarUnitsAsync(IUnitTypeDescriptor sourceUnit, IList<SimilarUnit> similarUnits, string[] forbiddenProperties)
        {
            var properties = sourceUnit.Properties
                .Where(property => !forbiddenProperties.Contains(property.Name) && !UnitTypeDescriptor.EXCLUDED_COPY_PROPERTY_NAMES.Contains(property.Name))
                .Select(property => new Property { Id = property.Name, Value = property.Value })
                .ToList();
            var request = new ChangeConfigRequest();
            request.Changed.AddRange(similarUnits.Select(unit => new Unit { Uid = unit.Uid, Type = unit.Type, Properties = { properties } }));
            var response = await ChangeConfigStreamAsync(request, _cancellation.Token).ConfigureAwait(false);
            if (response.Failed.Any())
                throw new UnitsFailedException(response.Failed);
        }

        #endregion

        #region Units

        public IUnitTypeDescriptor CreateUnit(IConfigUnit configUnit, IUnitTypeDescriptor parent)
        {
            var configurator = _configurators.OfType<BaseConfigurator>().FirstOrDefault(c => c.Accept(configUnit))
                               ?? (BaseConfigurator)BaseConfigurator.Default;
            var unit = configurator.Transform(configUnit, Domain, LIST_UNITS_SINGLE_MODE, parent);
            unit.Extend(_propertiesBuilder ??= new ConfigUnitPropertiesBuilder(_root, _progressTracker));
            return unit;
        }

        public async Task<IUnitTypeDescriptor> GetUnitAsync(string unitId, IUnitTypeDescriptor parent = null, EUnitDisplayMode displayMode = EUnitDisplayMode.VmWithProperties)
        {
            if (tryGetUnit(unitId, out var unit))
                return unit;
            var configUnit = (await listUnitsAsync(new[] { unitId }, displayMode, _cancellation.Token).ConfigureAwait(false)).FirstOrDefault();
            return configUnit == null ? null : CreateUnit(configUnit, parent);
        }

        public async Task<IUnitTypeDescriptor> GetUnitByAccessPointAsync(string accessPoint, IUnitTypeDescriptor parent = null, EUnitDisplayMode displayMode = EUnitDisplayMode.VmWithProperties)
        {
            var loaded = _allUnits.Items.FirstOrDefault(unit => unit.AccessPoint == accessPoint);
            if (loaded != null)
                return loaded.Origin;
            var response = await _root.Grpc.ExecuteAsync<ConfigurationService.ConfigurationServiceClient, ListUnitsResponse>(
                client => client.ListUnitsByAccessPointsAsync(new ListUnitsByAccessPointsRequest { AccessPoints = { accessPoint }, DisplayMode = (int)displayMode },
                    cancellationToken: _cancellation.Token)).ConfigureAwait(false);
            var configUnit = response.Units.Select(toConfigUnit).FirstOrDefault();
            return configUnit == null ? null : CreateUnit(configUnit, parent);
        }

        public Task<IList<IConfigUnit>> ListUnitsAsync(string unitId, EUnitDisplayMode displayMode)
        {
            var task = new BatchListUnitsTask(unitId, displayMode);
            _batchListUnitsRequested.OnNext(task);
            return task.Task;
        }

        public async Task<IUnitTypeDescriptor> AddUnitAsync(Unit unit, IUnitTypeDescriptor parent, bool lookupCreatedUnit = true, CancellationToken token = default)
        {
            return (await AddUnitsAsync(new[] { unit }, parent, lookupCreatedUnit, false, token).ConfigureAwait(false))?.FirstOrDefault();
        }

        public Task<IList<IUnitTypeDescriptor>> AddUnitsAsync(IList<Unit> units, IUnitTypeDescriptor parent, bool lookupCreatedUnits = true, bool forceAddUnits = false, CancellationToken token = default)
        {
            var task = new AddNewUnitsTask(this, new Dictionary<IUnitTypeDescriptor, IList<Unit>> { { parent, units } }, lookupCreatedUnits, forceAddUnits);
            _addUnitsTaskQueue.Value.OnNext(task);
            return task.Task;
        }

        public Task AddUnitsAsync(IDictionary<IUnitTypeDescriptor, IList<Unit>> units, CancellationToken token = default)
        {
            var task = new AddNewUnitsTask(this, units, true, false);
            _addUnitsTaskQueue.Value.OnNext(task);
            return task.Task;
        }

        /// <summary>
        /// Takes the unit and the units under it out of the cache and out of its parent's children.
        /// </summary>
        public void RemoveUnit(IUnitTypeDescriptor unit)
        {
            unit.Parent.IfHasValue(parent => parent.RemoveChild(unit));
            foreach (var removed in unit.Traverse().ToList())
            {
                _allUnits.RemoveKey(removed.Uid);
                _allUnitsSubscribes.Remove((Domain, removed.Uid));
            }
        }

        public bool TryGetExternEnumerations(UnitType unitType, PropertyName propertyName, out EnumerationConstraints value)
        {
            return _externEnumerations.TryGetValue((string)propertyName, out value);
        }

        /// <summary>
        /// Lists the root unit with its children (the domain) whole, then the domain's stripped children (its nodes).
        /// </summary>
        private async Task listRootUnitAsync(CancellationToken token)
        {
            _progressTracker.Start();
            try
            {
                var root = (await listUnitsAsync(new[] { string.Empty }, LIST_UNITS_SINGLE_MODE, token).ConfigureAwait(false)).FirstOrDefault();
                if (root == null)
                    return;
                root.Units = await listUnitsAsync(root.Units.Select(domain => domain.Uid), LIST_UNITS_SINGLE_MODE, token).ConfigureAwait(false);
                _rootUnit = buildUnit(root, null);
                foreach (var domain in _rootUnit.GetUnitsOfType(UnitType.Domain))
                    await domain.EnsureChildrenLoaded().ConfigureAwait(false);
            }
            catch (Exception error)
            {
                Log.Error(error, "Listing the root unit failed");
            }
            finally
            {
                _progressTracker.Stop();
            }
        }

        /// <summary>
        /// The descriptor of a listed unit, kept in the cache with its children's descriptors (stripped ones until they
        /// are loaded).
        /// </summary>
        private IUnitTypeDescriptor buildUnit(IConfigUnit configUnit, IUnitTypeDescriptor parent)
        {
            var unit = CreateUnit(configUnit, parent);
            addUnit(new UnitSurrogates(unit));
            buildChildren(unit);
            return unit;
        }

        private void buildChildren(IUnitTypeDescriptor unit)
        {
            unit.UpdateChildren((updater, configUnits) =>
            {
                foreach (var child in configUnits.Values.Where(child => !updater.Lookup(child.Uid).HasValue))
                    updater.AddOrUpdate(buildUnit(child, unit));
            });
        }

        /// <summary>
        /// Puts the unit into the cache and sends its saved changes and its children's loads on.
        /// </summary>
        private IUnitTypeDescriptor addUnit(UnitSurrogates surrogates)
        {
            var unit = surrogates.Origin;
            _allUnitsSubscribes.Add((Domain, unit.Uid), new CompositeDisposable(
                unit.ChangeConfigRequested.Subscribe(request => AddConfigChangesAsync(request).ContinueWith(
                    sent => Log.Error(sent.Exception, $"Saving unit '{unit.Uid}' failed"), TaskContinuationOptions.OnlyOnFaulted)),
                unit.LoadUnitsRequested.Subscribe(_loadUnitsRequested.OnNext)));
            _allUnits.AddOrUpdate(surrogates);
            return unit;
        }

        private bool tryGetUnit(string unitId, out IUnitTypeDescriptor unit)
        {
            unit = _allUnits.Lookup(unitId).ValueOrDefault()?.Origin;
            return unit != null;
        }

        private IEnumerable<IUnitTypeDescriptor> findUnits(IEnumerable<string> unitIds)
        {
            return unitIds.Select(unitId => _allUnits.Lookup(unitId).ValueOrDefault()?.Origin).Where(unit => unit != null);
        }

        private static string getHostUnitId(string nodeName) => "hosts/" + nodeName;

        /// <summary>
        /// Lists the given units again and puts them under the parent: a unit it has is updated, a new one is added.
        /// </summary>
        private async Task addOrUpdateUnitsAsync(IEnumerable<Tuple<string, UnitType>> units, IUnitTypeDescriptor parent, bool stripped)
        {
            var listed = await listUnitsAsync(units.Select(unit => unit.Item1).Distinct(),
                stripped ? LIST_UNITS_CHUNK_MODE : LIST_UNITS_SINGLE_MODE, _cancellation.Token).ConfigureAwait(false);
            putUnits(parent, listed);
        }

        private void putUnits(IUnitTypeDescriptor parent, IEnumerable<IConfigUnit> configUnits)
        {
            foreach (var configUnit in configUnits)
            {
                parent.UpdateChildren((updater, children) =>
                {
                    children[configUnit.Uid] = configUnit;
                    var existing = updater.Lookup(configUnit.Uid);
                    if (existing.HasValue)
                    {
                        existing.Value.Update(configUnit, LIST_UNITS_SINGLE_MODE);
                        buildChildren(existing.Value);
                    }
                    else
                    {
                        updater.AddOrUpdate(buildUnit(configUnit, parent));
                    }
                });
            }
        }

        private Task reloadUnitAsync(IUnitTypeDescriptor unit, CancellationToken token)
        {
            return unit.Parent.HasValue
                ? addOrUpdateUnitsAsync(new[] { Tuple.Create(unit.Uid, unit.Type) }, unit.Parent.Value, false)
                : Task.CompletedTask;
        }

        private Task updateDomainUnitAsync(DomainUnitTypeDescriptor domain, bool stripped, CancellationToken token)
        {
            return addOrUpdateUnitsAsync(new[] { Tuple.Create(domain.Uid, domain.Type) }, domain.Parent.Value, stripped);
        }

        private async Task reloadNodeUnitAfterRestartAsync(IUnitTypeDescriptor nodeUnit, CancellationToken token)
        {
            await reloadUnitAsync(nodeUnit, token).ConfigureAwait(false);
            await nodeUnit.EnsureChildrenLoaded().ConfigureAwait(false);
        }

        private IEnumerable<UnitChangeTag> getUnitChanges(IEnumerable<ConfigName> configNames)
        {
            foreach (var configName in configNames)
            {
                if (tryGetUnit((string)configName, out var unit) && unit.Parent.HasValue)
                    yield return new UnitChangeTag((string)configName, configName.UnitType, unit.Etag, unit.Parent.Value, false);
            }
        }

        private IEnumerable<UnitChangeTag> getUnitChanges(IEnumerable<ConfigChangedEvent> changes)
        {
            foreach (var change in changes)
            {
                if (tryGetUnit(getHostUnitId(change.NodeName), out var nodeUnit))
                    yield return new UnitChangeTag(change.Name, (UnitType)change.Type, change.Etag, nodeUnit, false);
            }
        }

        private async Task runLoadUnitsTask(IEnumerable<UnitChangeTag> changes)
        {
            _progressTracker.Start();
            try
            {
                foreach (var owner in changes.GroupBy(change => change.Owner))
                {
                    foreach (var byMode in owner.GroupBy(change => change.Stripped))
                        await addOrUpdateUnitsAsync(byMode.Select(change => Tuple.Create(change.Name, change.Type)), owner.Key, byMode.Key)
                            .ConfigureAwait(false);
                }
            }
            finally
            {
                _progressTracker.Stop();
            }
        }

        private async Task onLoadUnitsRequestedAsync(IList<LoadStrippedUnitsTask> tasks)
        {
            _progressTracker.Start();
            try
            {
                foreach (var task in tasks.Distinct())
                {
                    try
                    {
                        var stripped = new List<string>();
                        task.Parent.EvaluateChildren(children => stripped.AddRange(children.Values.Where(u => u.Stripped && !u.NotFound).Select(u => u.Uid)));
                        if (stripped.Count == 0)
                        {
                            task.SetResult(true);
                            continue;
                        }

                        var listed = await listUnitsAsync(stripped, LIST_UNITS_CHUNK_MODE, _cancellation.Token).ConfigureAwait(false);
                        _unitsChunkLoadedSubject.OnNext(new UnitsChunkLoadedData(task, listed, stripped.Except(listed.Select(u => u.Uid)).ToList()));
                    }
                    catch (Exception error)
                    {
                        task.SetException(error);
                    }
                }
            }
            finally
            {
                _progressTracker.Stop();
            }
        }

        private void onUnitsChunkLoadedBatch(IList<UnitsChunkLoadedData> chunks)
        {
            foreach (var chunk in chunks)
            {
                var parent = chunk.Task.Parent;
                try
                {
                    putUnits(parent, chunk.Units);
                    foreach (var notFound in chunk.NotFound)
                        parent.SetChildNotFound(notFound);
                    parent.UpdateChildrenLoading();
                    chunk.Task.SetResult(true);
                }
                catch (Exception error)
                {
                    chunk.Task.SetException(error);
                }
            }
        }

        private async Task onBatchListUnitsRequestedAsync(IList<BatchListUnitsTask> tasks)
        {
            foreach (var mode in tasks.GroupBy(task => task.DisplayMode))
            {
                try
                {
                    var listed = await listUnitsAsync(mode.Select(task => task.UnitId).Distinct(), mode.Key, _cancellation.Token).ConfigureAwait(false);
                    foreach (var task in mode)
                        task.SetResult(listed.Where(unit => unit.Uid == task.UnitId).ToList());
                }
                catch (Exception error)
                {
                    foreach (var task in mode)
                        task.SetException(error);
                }
            }
        }

        private async Task<IList<IConfigUnit>> listUnitsAsync(IEnumerable<string> unitIds, EUnitDisplayMode displayMode, CancellationToken token)
        {
            var response = await _root.Grpc.ExecuteAsync<ConfigurationService.ConfigurationServiceClient, ListUnitsResponse>(
                client => client.ListUnitsAsync(new ListUnitsRequest { UnitUids = { unitIds }, DisplayMode = (int)displayMode },
                    cancellationToken: token)).ConfigureAwait(false);
            foreach (var constraints in response.ExternEnumConstraints)
                _externEnumerations[constraints.Key] = constraints.Value;
            return response.Units.Select(toConfigUnit).ToList();
        }

        private static IConfigUnit toConfigUnit(UnitDescriptor unit)
        {
            return new ConfigUnit
            {
                Uid = unit.Uid,
                DisplayId = unit.DisplayId,
                AccessPoint = unit.AccessPoint,
                DisplayName = unit.DisplayName,
                Type = unit.Type,
                ConfigName = unit.ConfigName,
                Status = unit.Status,
                Stripped = unit.Stripped,
                ConfigEtag = unit.ConfigEtag,
                PropertyCategory = unit.PropertyCategory,
                FactoryTypes = unit.Factory.Select(factory => factory.Type).ToList(),
                Units = unit.Units.Select(toConfigUnit).ToList(),
                Properties = unit.Properties.ToList(),
                Traits = unit.Traits.ToList(),
                DestructionArgs = unit.DestructionArgs.ToList(),
                ResetOperations = unit.ResetOperations.Select(operation => new ResetConfigurationOperation(operation.Id, operation.DisplayName)).ToList()
            };
        }

        #endregion

        #region Factories

        public async Task<T> GetUnitFactoryAsync<T>(UnitType unitType, IUnitTypeDescriptor parent = null) where T : class, IUnitFactory
        {
            return (await GetUnitFactoriesAsync(new[] { unitType }, parent).ConfigureAwait(false)).OfType<T>().FirstOrDefault();
        }

        public async Task<IList<IUnitFactory>> GetUnitFactoriesAsync(UnitType[] unitTypes, IUnitTypeDescriptor parent = null, CancellationToken token = default)
        {
            var factories = new List<IUnitFactory>();
            foreach (var unitType in unitTypes)
            {
                var configurator = _configurators.OfType<BaseConfigurator>().FirstOrDefault(c => c.AcceptFactory(unitType));
                if (configurator != null)
                    factories.AddRange(await configurator.GetUnitFactoriesAsync(unitType, Domain, parent, token).ConfigureAwait(false)
                                       ?? Enumerable.Empty<IUnitFactory>());
            }
            return factories;
        }

        public async Task<IConfigUnit> ListFactoryAsync(string unitId, UnitType factoryType, CancellationToken token = default)
        {
            return (await BatchGetFactoriesAsync(unitId, new[] { factoryType }, false, token).ConfigureAwait(false)).FirstOrDefault();
        }

        public async Task<IList<IConfigUnit>> BatchGetFactoriesAsync(string parentUid, UnitType[] unitTypes, bool ignorePossibleLimits, CancellationToken token = default)
        {
            var request = new BatchGetFactoriesRequest();
            request.Factories.AddRange(unitTypes.Select(unitType => new RequestedFactory
            {
                ParentUid = parentUid,
                UnitType = unitType,
                IgnorePossibleLimits = ignorePossibleLimits
            }));
            var response = await _root.Grpc.ExecuteAsync<ConfigurationService.ConfigurationServiceClient, BatchGetFactoriesResponse>(
                client => client.BatchGetFactoriesAsync(request, cancellationToken: token)).ConfigureAwait(false);
            return response.Items.Where(item => item.Status == BatchGetFactoriesResponse.Types.Item.Types.EStatus.Ok && item.Factory != null)
                .Select(item => toConfigUnit(item.Factory)).ToList();
        }

        #endregion

        #region Subscriptions

        private IObservable<IUnitsChangeSet> createDomainUnitsObservable()
        {
            return _allUnits.Connect().MergeMany(units => units.Origin.WhenUnitsChanged()
                .Select(changes => (IUnitsChangeSet)new UnitsChangeSet(changes, units.Origin)));
        }

        private IDisposable subscribeUnitConfigurationChanged()
        {
            return _root.NotificationService.ConfigChanged.Connect(domainWide: true)
                .Buffer(TimeSpan.FromMilliseconds(LOAD_UNITS_DELAY_MILLISECONDS)).Where(changes => changes.Count > 0)
                .Select(changes => Observable.FromAsync(token => processConfigChanges(changes, token)))
                .Concat()
                .Subscribe(_ => { }, error => Log.Error(error, "Processing configuration changes failed"));
        }

        private IDisposable subscribeHostStatusChanged()
        {
            return _root.NotificationService.HostStatus.Connect(domainWide: true)
                .Select(status => Observable.FromAsync(token => processHostStatusChanged(token, status)))
                .Concat()
                .Subscribe(_ => { }, error => Log.Error(error, "Processing host status failed"));
        }

        #endregion
    }
}
