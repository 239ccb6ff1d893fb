using Norvivio.Bl.Domain;
using Norvivio.Bl.Layout;
using Norvivio.Bl.Maps;
using DynamicData;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using DRAREREX.BusinessLayer.Contracts.Components;
using DRAREREX.BusinessLayer.Contracts.Domain.Component;
using DRAREREX.BusinessLayer.Contracts.Folder;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.Contracts.Map;
using DRAREREX.Framework.Utility;
using garvito.ngp.BusinessLayer;
using ComponentType = DRAREREX.BusinessLayer.Contracts.Domain.Component.ComponentType;

namespace DRAREREX.BusinessLayer.Contracts.Services
{
    /// <summary>
    /// Collection of nodes on Domain
    /// </summary>
    public interface IDomainComponentCollections : IDisposable
    {
        string Domain { get; }
        IObservableValue<IFolder> RootGroup { get; }
        event DataEventHandler<IComponentAdapter> ComponentChanged;

        /// <summary>
        /// Event that implies that list of nodes on domain ware changed. Occurs if the node is added or removed.
        /// </summary>
        event EventHandler NodesVersionChanged;

        IObservableCache<ICommonDeviceAdapter, string> CommonDevices { get; }
        IObservableCache<IHost, string> Nodes { get; }
        IObservableCache<ICameraAdapter, string> Cameras { get; }
        IObservableCache<IAcfaComponentAdapter, string> AcfaComponents { get; }
        IObservableCache<ControlPanel, string> ControlPanels { get; }
        IObservableCache<MapProvider, string> MapProviders { get; }
        /// <summary>
        /// Layouts is keyed by Guid, while every other cache except Maps is keyed by string, so
        /// lookups here need the layout Guid rather than a name.
        /// </summary>
        IObservableCache<ILayoutStrippedInfo, Guid> Layouts { get; }
        IObservableCache<Slideshow, string> Slideshows { get; }
        /// <summary>
        /// Keyed by Guid, like Layouts. GetAvailableMaps also yields MapListItem values, but as a
        /// plain sequence rather than through this cache.
        /// </summary>
        IObservableCache<MapListItem, Guid> Maps { get; }

        /// <summary>
        /// This is a System.Version, whose comparison operators order by major, minor, build and
        /// revision. Compare values with those operators rather than comparing their strings.
        /// </summary>
        Version NodesVersion { get; }

        /// <summary>
        /// Only map providers, layouts and maps have an Ensure step here. Control panels are
        /// refreshed with ReloadControlPanelsAsync and nodes with ListNodesAsync. None of the three
        /// Ensure methods takes a cancellation token, so a caller cannot abandon one once it has
        /// started.
        /// </summary>
        Task EnsureMapProviders();
        Task EnsureLayouts();
        Task EnsureMaps();

        /// <summary>
        /// Synchronous, and it returns IEnumerable, which may be evaluated lazily. Copy the result
        /// to a list if it is read more than once.
        /// </summary>
        IEnumerable<MapListItem> GetAvailableMaps();

        /// <summary>
        /// Takes no cancellation token, unlike the lookup methods, so a reload cannot be cancelled
        /// by the caller.
        /// </summary>
        Task ReloadControlPanelsAsync();

        /// <summary>
        /// Reload domain list of nodes
        /// </summary>
        Task ListNodesAsync();

        /// <summary>
        /// Loads camera adapter by the specified camera name.
        /// </summary>
        /// <param name="cameraNames">Camera names.</param>
        /// <param name="token">Allow execution to be canceled.</param>
        /// <returns><see cref="ICameraAdapter"/></returns>
        Task<IReadOnlyCollection<ICameraAdapter>> GetCameraAdaptersAsync(IEnumerable<string> cameraNames, CancellationToken token = default);
        /// <summary>
        /// Batch lookup for common devices, parallel to GetCameraAdaptersAsync for cameras. The
        /// token defaults to CancellationToken.None, so a call made without one cannot be
        /// cancelled.
        /// </summary>
        Task<IReadOnlyCollection<ICommonDeviceAdapter>> GetCommonDeviceAdaptersAsync(IEnumerable<string> commonDeviceNames, CancellationToken token = default);
        
        /// <summary>
        /// Loads camera adapter by the specified camera name.
        /// </summary>
        /// <param name="cameraName">The camera name.</param>
        /// <param name="token">Allow execution to be canceled.</param>
        /// <returns><see cref="ICameraAdapter"/></returns>
        Task<ICameraAdapter> GetCameraAdapterAsync(string cameraName, CancellationToken token = default);
        /// <summary>
        /// Takes component names rather than camera names, which is what separates it from
        /// GetCameraAdaptersAsync.
        /// </summary>
        Task<IReadOnlyCollection<ICameraAdapter>> GetCamerasByComponentsAsync(IEnumerable<string> componentNames, CancellationToken token = default);

        /// <summary>
        /// Search list of <see cref="ICameraAdapter"/>
        /// </summary>
        /// <param name="groups">Collection of groups access points CollectionKeys that correspond to groups</param>
        /// <param name="filter">Searching filter</param>
        /// <param name="activatedOnly">Only activated objects</param>
        /// <param name="enabledOnly">Only enabled objects</param>
        /// <param name="token">Allow execution to be canceled.</param>
        /// <returns>List of <see cref="ICameraAdapter"/></returns>
        Task<IReadOnlyCollection<ICameraAdapter>> SearchForCameraAdaptersAsync(IEnumerable<string> groups, string filter = "", bool activatedOnly = true, bool enabledOnly = true, CancellationToken token = default);

        /// <summary>
        /// Loads all cameras that are belong to this domain.
        /// </summary>
        /// <returns>Collection of <see cref="ICameraAdapter"/></returns>
        Task<IReadOnlyCollection<ICameraAdapter>> GetAllCameraAdaptersAsync(CancellationToken token = default);

        /// <summary>
        /// Searches for <see cref="ICommonDeviceAdapter"/> that are belong to this domain.
        /// </summary>
        /// <param name="activatedOnly">if <see langword="true"/>, will retrieve only all common devices that are activated, otherwise also all inactivated</param>
        /// <param name="enabledOnly">if <see langword="true"/>, will retrieve only all common devices that are enabled, otherwise also all disabled</param>
        /// <param name="token">allows execution to be canceled</param>
        /// <returns>Collection <see cref="ICommonDeviceAdapter"/></returns>
        Task<IEnumerable<ICommonDeviceAdapter>> SearchForCommonDeviceAdaptersAsync(
          bool activatedOnly = true,
          bool enabledOnly = true,
          CancellationToken token = default);

        /// <summary>
        /// Search camera by name
        /// </summary>
        /// <param name="cameraName">Camera name</param>
        /// <param name="token">Allow execution to be canceled.</param>
        /// <returns><see cref="IComponentIdentity"/> if component is found, otherwise <see langword="null"/>.</returns>
        Task<IComponentIdentity> SearchCameraAsync(string cameraName, CancellationToken token = default);

        /// <summary>
        /// Search device by name
        /// </summary>
        /// <param name="deviceName">Device name</param>
        /// <param name="token">Allow execution to be canceled.</param>
        /// <returns><see cref="IComponentIdentity"/> if component is found, otherwise <see langword="null"/>.</returns>
        Task<IComponentIdentity> SearchCommonDeviceAsync(string deviceName, CancellationToken token = default);

        /// <summary>
        /// This overload limits results by count instead of taking group keys. Its activatedOnly
        /// defaults to false, while the group overload defaults to true, so switching overloads
        /// without naming that argument changes which cameras come back. It also returns a mutable
        /// List rather than a read-only collection.
        /// </summary>
        Task<List<ICameraAdapter>> SearchForCameraAdaptersAsync(int count, string filter, bool activatedOnly = false, bool enabledOnly = true, CancellationToken token = default);

        /// <summary>
        /// Watch camera by name
        /// </summary>
        /// <param name="cameraName">Camera name</param>
        /// <returns>Observable that send current and all further camera adapter instances</returns>
        IObservable<ICameraAdapter> WatchCamera(string cameraName);

        /// <summary>
        /// Watch Acfa by access point
        /// </summary>
        /// <param name="accessPoint">Acfa access point</param>
        /// <returns>Observable that send current and all further acfa adapter instances</returns>
        IObservable<IAcfaComponentAdapter> WatchAcfaComponent(string accessPoint);

        /// <summary>
        /// Search and receive objects by pages
        /// This function compliant pagination and continues search
        /// </summary>
        /// <param name="hostname">Host name</param>
        /// <param name="token">Allow execution to be canceled.</param>
        /// <param name="stripped">If <see lagn="true"/> return stripped object</param>
        /// <param name="filter">Filter data</param>
        /// <param name="pageSize">Page size</param>
        /// <returns>Async enumerator of list <see cref="ICommonDevice"/></returns>
        IAsyncEnumerable<IList<ICommonDevice>> SearchCommonDevicesForHostAsync(string hostname, CancellationToken token, bool stripped = false, string filter = "", int pageSize = 25);

        /// <summary>
        /// Search all cameras for Host
        /// </summary>
        /// <param name="hostname">Host name</param>
        /// <param name="token">Allow execution to be canceled.</param>
        /// <returns>List of <see cref="ICameraAdapter"/></returns>
        Task<IEnumerable<ICameraAdapter>> SearchCamerasForHostAsync(string hostname, CancellationToken token);

        /// <summary>
        /// Configures map providers.
        /// </summary>
        /// <param name="request">map providers configuration request</param>
        /// <returns>awaitable task</returns>
        Task ConfigureMapProvidersAsync(ConfigureMapProvidersRequest request);

        /// <summary>
        /// Search AcfaAdapters with filtering by existence of subordinates
        /// </summary>
        /// <param name="withRelations">false - any component, true - only participating in functional relationships, AFAC or ACFA</param>
        /// <param name="enabledOnly">if <see langword="true"/>, will retrieve only all components that are enabled, otherwise also all disabled</param>
        /// <param name="token">allow execution to be canceled</param>
        /// <returns>List of <see cref="IAcfaComponentAdapter"/></returns>
        Task<IReadOnlyList<IAcfaComponentAdapter>> SearchAcfaComponentsAsync(
          bool withRelations,
          bool enabledOnly,
          CancellationToken token = default);

        /// <summary>
        /// Gets an ACFA component by access point.
        /// </summary>
        /// <param name="accessPoint">An access point to the specified component.</param>
        /// <param name="enabledOnly">if <see langword="true"/>, will retrieve only component that are enabled, otherwise also all disabled</param>
        /// <param name="token">allows execution to be canceled</param>
        /// <returns>ACFA component adapter.</returns>
        Task<IAcfaComponentAdapter> GetAcfaComponentAsync(
          string accessPoint,
          bool enabledOnly = true,
          CancellationToken token = default);

        /// <summary>
        /// Batch form of GetAcfaComponentAsync, with the same enabledOnly default of true. It
        /// returns IEnumerable, unlike the IReadOnlyList returned by SearchAcfaComponentsAsync.
        /// </summary>
        Task<IEnumerable<IAcfaComponentAdapter>> GetAcfaComponentsAsync(
            IEnumerable<string> accessPoints,
            bool enabledOnly = true,
            CancellationToken token = default);

        /// <summary>
        /// Gets an ACFA component types
        /// </summary>
        /// <param name="token">allows execution to be canceled</param>
        /// <returns>ACFA component adapter.</returns>
        Task<IReadOnlyList<AcfaDeviceTypeGroup>> GetAcfaDeviceTypesAsync(CancellationToken token = default);

        /// <summary>
        /// Synchronous and takes no token, unlike the async lookups around it.
        /// </summary>
        bool HasAnyDevices();

        /// <summary>
        /// Search host which became owner of this instance of <see cref="IDomainComponentCollections"/>
        /// Whar a query client to the domain.
        /// </summary>
        /// <returns>Host of sponsor</returns>
        IHost GetSponsorHost();

        /// <summary>
        /// Takes an access point, the same key used by WatchAcfaComponent and
        /// GetAcfaComponentAsync.
        /// </summary>
        bool BelongsToDomain(string accessPoint);
        /// <summary>
        /// Returns <see cref="IObservable{ComponentGroups}"/> that indicated <see cref="ComponentGroups">camera groups</see> in which the camera with <see param="name"/> is a member.
        /// </summary>
        /// <param name="name">The camera name whose groups will be emitted by the specified observable.</param>
        IObservable<ComponentGroups> WatchCameraGroups(string name);

        /// <summary>
        /// Returns <see cref="IObservable{ComponentGroups}"/> that indicated <see cref="ComponentGroups">acfa device groups</see> in which the device with <see param="name"/> is a member.
        /// </summary>
        /// <param name="name">The acfa device name whose groups will be emitted by the specified observable.</param>
        IObservable<ComponentGroups> WatchAcfaGroups(string name);

        /// <summary>
        /// Returns <see cref="IObservable{ComponentGroups}"/> that indicated common <see cref="ComponentGroups">device groups</see> in which the device with <see param="name"/> is a member.
        /// </summary>
        /// <param name="name">The common device name whose groups will be emitted by the specified observable.</param>
        IObservable<ComponentGroups> WatchComponentGroups(string name);
    }
}
