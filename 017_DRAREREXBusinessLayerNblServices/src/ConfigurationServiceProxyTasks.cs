using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Norvivio.Bl.Config;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.BusinessLayer.Contracts.Configurator;

namespace DRAREREX.BusinessLayer.NblServices
{
    /// <summary>
    /// One request to add units under one or more parents, queued by ConfigurationServiceProxy: Run sends it, Added and
    /// Failed hold the server's answer, and the task completes with the created units once they are found.
    /// </summary>
    public class AddNewUnitsTask
    {
        private readonly ConfigurationServiceProxy _proxy;
        private readonly IDictionary<IUnitTypeDescriptor, IList<Unit>> _units;
        private readonly bool _forceAddUnits;
        private readonly TaskCompletionSource<IList<IUnitTypeDescriptor>> _result = new TaskCompletionSource<IList<IUnitTypeDescriptor>>();

        public AddNewUnitsTask(ConfigurationServiceProxy proxy, IDictionary<IUnitTypeDescriptor, IList<Unit>> units, bool lookupCreatedUnits, bool forceAddUnits)
        {
            _proxy = proxy;
            _units = units;
            LookupCreatedUnits = lookupCreatedUnits;
            _forceAddUnits = forceAddUnits;
        }

        public IEnumerable<IUnitTypeDescriptor> Parents => _units.Keys;

        public IEnumerable<Unit> Units => _units.Values.SelectMany(units => units);

        public bool MultiParent => _units.Count > 1;

        public bool LookupCreatedUnits { get; }

        public IList<string> Added { get; private set; }

        public IList<Unit> Failed { get; private set; } = new List<Unit>();

        public Exception Error { get; set; }

        public Task<IList<IUnitTypeDescriptor>> Task => _result.Task;

        public async Task Run()
        {
            var request = new ChangeConfigRequest { ForceAddUnits = _forceAddUnits };
            foreach (var parent in _units)
                request.Added.Add(new Unit { Uid = parent.Key.Uid, Type = parent.Key.Type, Units = { parent.Value } });
            var response = await _proxy.ChangeConfigStreamAsync(request).ConfigureAwait(false);
            Added = response.Added.ToList();
            Failed = response.Failed.ToList();
        }

        public void SetResult(IList<IUnitTypeDescriptor> units) => _result.TrySetResult(units);

        public void SetException(Exception error) => _result.TrySetException(error);
    }

    /// <summary>
    /// One unit asked for through ListUnitsAsync; ConfigurationServiceProxy lists the units asked for together in one call.
    /// </summary>
    public class BatchListUnitsTask
    {
        private readonly TaskCompletionSource<IList<IConfigUnit>> _result = new TaskCompletionSource<IList<IConfigUnit>>();

        public BatchListUnitsTask(string unitId, EUnitDisplayMode displayMode)
        {
            UnitId = unitId;
            DisplayMode = displayMode;
        }

        public string UnitId { get; }

        public EUnitDisplayMode DisplayMode { get; }

        public Task<IList<IConfigUnit>> Task => _result.Task;

        public void SetResult(IList<IConfigUnit> units) => _result.TrySetResult(units);

        public void SetException(Exception error) => _result.TrySetException(error);
    }

    /// <summary>
    /// The stripped children of one parent as the server listed them, and the load that asked for them.
    /// </summary>
    public class UnitsChunkLoadedData
    {
        public UnitsChunkLoadedData(LoadStrippedUnitsTask task, IList<IConfigUnit> units, IEnumerable<string> notFound)
        {
            Task = task;
            Units = units;
            NotFound = notFound;
        }

        public LoadStrippedUnitsTask Task { get; }

        public IList<IConfigUnit> Units { get; }

        public IEnumerable<string> NotFound { get; }
    }

    /// <summary>
    /// A unit whose configuration changed (by its config name), and the loaded unit it is listed under.
    /// </summary>
    public class UnitChangeTag
    {
        public UnitChangeTag(string name, UnitType type, string etag, IUnitTypeDescriptor owner, bool stripped)
        {
            Name = name;
            Type = type;
            Etag = etag;
            Owner = owner;
            Stripped = stripped;
        }

        public string Name { get; }

        public UnitType Type { get; }

        public string Etag { get; }

        public IUnitTypeDescriptor Owner { get; }

        /// <summary>Whether the unit is listed stripped (without its properties).</summary>
        public bool Stripped { get; }
    }

    /// <summary>
    /// Disposables kept by key: adding under a key disposes the one it replaces; disposing disposes them all.
    /// </summary>
    public class DisposeMany<TKey> : IDisposable
    {
        private readonly Dictionary<TKey, IDisposable> _items = new Dictionary<TKey, IDisposable>();

        public void Add(TKey key, IDisposable item)
        {
            IDisposable replaced;
            lock (_items)
            {
                _items.TryGetValue(key, out replaced);
                _items[key] = item;
            }
            replaced?.Dispose();
        }

        public void Remove(TKey key)
        {
            IDisposable removed;
            lock (_items)
            {
                if (!_items.TryGetValue(key, out removed))
                    return;
                _items.Remove(key);
            }
            removed.Dispose();
        }

        public void Dispose()
        {
            IDisposable[] items;
            lock (_items)
            {
                items = _items.Values.ToArray();
                _items.Clear();
            }
            foreach (var item in items)
                item.Dispose();
        }
    }
}
