using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Norvivio.Bl.Config;
using DynamicData;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.BusinessLayer.Contracts.Configurator;
using DRAREREX.Framework.UI.Utility;


namespace DRAREREX.BusinessLayer.Contracts.Services
{
    /// <summary>
    /// Client view of unit configuration; units are cached by string key in All, and disposing
    /// releases the underlying stream.
    /// </summary>
    public interface IConfigurationServiceProxy : IDisposable
    {
        /// <summary>
        /// Emits true while configuration work is in progress and false when it ends.
        /// </summary>
        IObservable<bool> InProgress { get; }

        string Domain { get; }

        /// <summary>
        /// Cache of unit surrogates keyed by a string id, observable through DynamicData.
        /// </summary>
        IObservableCache<UnitSurrogates, string> All { get; }

        /// <summary>
        /// Subscribes to UnitsChanged.
        /// </summary>
        /// <returns>An observable produces UnitsChanged responses of a gRPC stream.
        /// Note: Closes and removes std::stream on final disposal.</returns>
        IObservable<IUnitsChangeSet> Connect();
        
        /// <summary>
        /// Begin modifications with named config objects.
        /// </summary>
        IDisposable BeginChanges(bool addFirst = false);

        /// <summary>
        /// Add changes into to open changes scope if any.
        /// Otherwise just imeediately apply changes to config.
        /// </summary>
        Task AddConfigChangesAsync(ChangeConfigRequest request);

        /// <summary>
        /// Commits open changes if any.
        /// </summary>
        Task CommitChanges();
        
        /// <summary>
        /// Gets unit by access point in configuration
        /// </summary>
        /// <param name="accessPoint">Unit access point</param>
        /// <param name="parent">Parent unit</param>
        Task<IUnitTypeDescriptor> GetUnitByAccessPointAsync(string accessPoint, IUnitTypeDescriptor parent = null, EUnitDisplayMode displayMode = EUnitDisplayMode.VmWithProperties);

        /// <summary>
        /// Same lookup as GetUnitByAccessPointAsync but keyed by unit id; parent and display mode
        /// default the same way.
        /// </summary>
        Task<IUnitTypeDescriptor> GetUnitAsync(string unitId, IUnitTypeDescriptor parent = null, EUnitDisplayMode displayMode = EUnitDisplayMode.VmWithProperties);

        /// <summary>
        /// Creates unit type descriptor based on unit data
        /// </summary>
        IUnitTypeDescriptor CreateUnit(IConfigUnit configUnit, IUnitTypeDescriptor parent);

        /// <summary>
        /// Add unit to configuration
        /// </summary>
        Task<IUnitTypeDescriptor> AddUnitAsync(Unit unit, IUnitTypeDescriptor parent, bool lookupCreatedUnit = true, CancellationToken token = default);
        /// <summary>
        /// Add units to configuration in batchs
        /// </summary>
        Task<IList<IUnitTypeDescriptor>> AddUnitsAsync(IList<Unit> units, IUnitTypeDescriptor parent, bool lookupCreatedUnits = true, bool forceAddUnits = false, CancellationToken token = default);
        /// <summary>
        /// Add units to configuration in batchs
        /// </summary>
        Task AddUnitsAsync(IDictionary<IUnitTypeDescriptor, IList<Unit>> units, CancellationToken token = default);

        /// <summary>
        /// Remove unit from configuration
        /// </summary>
        void RemoveUnit(IUnitTypeDescriptor unit);
        /// <summary>
        /// Get unit factory from configuration
        /// </summary>

        Task<T> GetUnitFactoryAsync<T>(UnitType unitType, IUnitTypeDescriptor parent = null) where T : class, IUnitFactory;
        /// <summary>
        /// Get units factories from configuration
        /// </summary>
        Task<IList<IUnitFactory>> GetUnitFactoriesAsync(UnitType[] unitTypes, IUnitTypeDescriptor parent = null, CancellationToken token = default);
        
        /// <summary>
        /// Sends one change request over the streaming call and returns its response, bypassing any
        /// open changes scope.
        /// </summary>
        Task<ChangeConfigResponse> ChangeConfigStreamAsync(ChangeConfigRequest request, CancellationToken token = default);
        
        /// <summary>
        /// Follows the Try pattern: returns false when no external enumeration exists for the unit
        /// type and property.
        /// </summary>
        bool TryGetExternEnumerations(UnitType unitType, PropertyName propertyName, out EnumerationConstraints value);

        /// <summary>
        /// Loads into the cache the units named by the given config names.
        /// </summary>
        Task LoadUnitsByConfigNamesAsync(IEnumerable<ConfigName> configNames);

        /// <summary>
        /// Streams similar units in batches; each yielded list is one page of results.
        /// </summary>
        IAsyncEnumerable<IReadOnlyList<global::Norvivio.Bl.Config.SimilarUnit>> GetSimilarUnitsAsync(string unitId, string nodeName, ListSimilarUnitsRequest.Types.ESearchMode searchMode, CancellationToken token);
        /// <summary>
        /// Copies properties from the source unit to the similar units, leaving out those named in
        /// forbiddenProperties.
        /// </summary>
        Task ChangeSimilarUnitsAsync(IUnitTypeDescriptor sourceUnit, IList<global::Norvivio.Bl.Config.SimilarUnit> similarUnits, string[] forbiddenProperties);
        Task<IList<IConfigUnit>> ListUnitsAsync(string unitId, EUnitDisplayMode displayMode);
        Task<IConfigUnit> ListFactoryAsync(string unitId, UnitType factoryType, CancellationToken token = default);
        /// <summary>
        /// Passing true for ignorePossibleLimits asks for factories without applying possible
        /// limits.
        /// </summary>
        Task<IList<IConfigUnit>> BatchGetFactoriesAsync(string parentUid, UnitType[] unitTypes, bool ignorePossibleLimits, CancellationToken token = default);
    }
}
