/*
 * Holds the state behind the domain component lists: keyed DynamicData caches for archives,
 * devices, hosts, cameras, ACFA components, control panels, map providers, layouts, slideshows,
 * maps and component groups. Rx subjects carry component load tasks, and concurrent dictionaries
 * hold per-mode and per-key caches and cancellations. Subscriptions and cancellation are grouped
 * in disposables so that teardown can release them together.
 */
using Norvivio.Bl.Domain;
using Norvivio.Bl.Layout;
using Norvivio.Bl.Maps;
using DynamicData;
using Grpc.Core;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Domain.Archive;
using DRAREREX.BusinessLayer.Contracts.Domain.Component;
using DRAREREX.BusinessLayer.Contracts.Folder;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.Contracts.Map;
using DRAREREX.BusinessLayer.Contracts.Services;
using DRAREREX.BusinessLayer.NblServices;
using DRAREREX.Framework.Utility;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Reactive.Disposables;
using System.Reactive.Subjects;
using garvito.ngp.BusinessLayer;
using DRAREREX.BusinessLayer.Contracts.Components;

namespace DRAREREX.BusinessLayer.Model
{
  /// <summary>
  ///   Обеспечивает работу со списками компонентов предметной области.
  /// </summary>
  public partial class DomainComponentCollections : IDomainComponentCollections, IDisposable
  {
    #region Fields

    private const int COMPONENT_LIST_PAGE_SIZE = 100;
    private const int ACFA_LIST_PAGE_SIZE = 1000;
    private const int BUFFER_ITEMS_MAX_COUNT = 100;

    /// <summary>
    /// Each SourceCache keeps one item per key, so adding an item whose key is already present
    /// replaces the earlier item.
    /// </summary>
    private readonly SourceCache<IArchive, string> _archives =
      new SourceCache<IArchive, string>(x => x.Name);
    /// <summary>
    /// The key selector reads the wrapped device's Name, so an adapter must carry a non-null
    /// CommonDevice before it is added.
    /// </summary>
    private readonly SourceCache<ICommonDeviceAdapter, string> _commonDevices =
      new SourceCache<ICommonDeviceAdapter, string>(
        x => x.CommonDevice.Name);
    private readonly SourceCache<IHost, string> _nodes =
      new SourceCache<IHost, string>(x => x.Name);
    private readonly SourceCache<ICameraAdapter, string> _cameraAdapters =
      new SourceCache<ICameraAdapter, string>(x => x.Camera.Name);
    /// <summary>
    /// Keyed by the component's access point, so two adapters sharing an access point collapse into
    /// one entry.
    /// </summary>
    private readonly SourceCache<IAcfaComponentAdapter, string>
      _acfaComponents =
      new SourceCache<IAcfaComponentAdapter, string>(x =>
        x.Component.AccessPoint);
    private readonly SourceCache<ControlPanel, string> _controlPanels =
      new SourceCache<ControlPanel, string>(x => x.AccessPoint);
    private readonly SourceCache<MapProvider, string> _mapProviders =
      new SourceCache<MapProvider, string>(x => x.Id);
    private readonly SourceCache<ILayoutStrippedInfo, Guid> _layouts =
      new SourceCache<ILayoutStrippedInfo, Guid>(x => x.LayoutGuid);
    private readonly SourceCache<Slideshow, string> _slideshows =
      new SourceCache<Slideshow, string>(x => x.Id);
    private readonly SourceCache<MapListItem, Guid> _maps =
      new SourceCache<MapListItem, Guid>(x => x.Id);
    private readonly SourceCache<ComponentGroups, string> _componentGroups =
      new SourceCache<ComponentGroups, string>(x => x.Accesspoint);

    /// <summary>
    /// Subjects are hot: a load task pushed through OnNext reaches only observers subscribed at
    /// that moment.
    /// </summary>
    private readonly Subject<ComponentLoadTask<ComponentGroups>>
      _cameraGroupsLoader =
        new Subject<ComponentLoadTask<ComponentGroups>>();

    private readonly Subject<ComponentLoadTask<ComponentGroups>>
      _acfaGroupsLoader =
        new Subject<ComponentLoadTask<ComponentGroups>>();

    private readonly Subject<ComponentLoadTask<ComponentGroups>>
      _componentGroupsLoader =
        new Subject<ComponentLoadTask<ComponentGroups>>();

    /// <summary>
    /// Readonly, so these tasks can be assigned only in an initializer or a constructor.
    /// </summary>
    private readonly LoadItemsTask<MapProvider> _loadMapProvidersTask;
    private readonly LoadItemsTask<ControlPanel> _loadControlPanelsTask;
    private readonly LoadItemsTask<ListLayoutsResponse> _loadLayoutsTask;
    private readonly LoadItemsTask<MapMeta> _loadMapsTask;

    private readonly IRootContainer _root;
    /// <summary>
    /// Disposing this disposes every subscription added to it; anything added after that is
    /// disposed at once.
    /// </summary>
    private readonly CompositeDisposable _cleanup =
      new CompositeDisposable();
    /// <summary>
    /// Disposing this cancels its Token, which signals every operation that was handed that token.
    /// </summary>
    private readonly CancellationDisposable _cancellation =
      new CancellationDisposable();

    /// <summary>
    /// Uses a concurrent dictionary so entries can be added and removed from several threads
    /// without extra locking.
    /// </summary>
    private readonly ConcurrentDictionary<string, object> _loadingComponents =
      new ConcurrentDictionary<string, object>();

    #endregion // Fields

    #region Properties

    /// <summary>
    /// Starts as null, so readers must handle a missing root folder until a value is set.
    /// </summary>
    private readonly ObservableValue<IFolder> _rootGroup = new ObservableValue<IFolder>(null);

    private readonly Subject<ComponentLoadTask<ICameraAdapter>>
      _camerasLoader =
        new Subject<ComponentLoadTask<ICameraAdapter>>();

    private readonly Subject<ComponentLoadTask<IAcfaComponentAdapter>>
      _acfaComponentsLoader =
        new Subject<ComponentLoadTask<IAcfaComponentAdapter>>();

    /// <summary>
    /// Assigning a new Disposable here disposes the previous subscription, so only one camera state
    /// subscription is active at a time.
    /// </summary>
    private readonly SerialDisposable _camerasStateControlSubscription =
      new SerialDisposable();

    /// <summary>
    /// Not readonly, so these updaters can be replaced after construction.
    /// </summary>
    private IDisposable _mapProvidersUpdater;
    private IDisposable _layoutsUpdater;
    private IDisposable _mapsUpdater;

    /// <summary>
    /// Holds one CancellationDisposable per string key, so work for a single key can be cancelled
    /// without touching the others.
    /// </summary>
    private readonly ConcurrentDictionary<string, CancellationDisposable>
      _platformInfoCancellations =
        new ConcurrentDictionary<string, CancellationDisposable>();

    /// <summary>
    /// Keeps a separate ACFA cache for each display mode, so results for one mode are never served
    /// for another.
    /// </summary>
    private readonly ConcurrentDictionary<
        ListAcfaComponentsRequest.Types.EDisplayMode, AcfaCache>
      _acfaComponentsCache =
        new ConcurrentDictionary<ListAcfaComponentsRequest.Types.EDisplayMode,
          AcfaCache>();

    private readonly ConcurrentDictionary<CameraCacheKey, CameraCache>
      _cameraComponentsCache =
        new ConcurrentDictionary<CameraCacheKey, CameraCache>();

    /// <summary>
    /// Fixed int key for the common device cache below, which is keyed by int.
    /// </summary>
    private const int CommonDeviceCacheKey = 0;

    /// <summary>
    /// The dictionary is thread-safe, but its List values are not, so changing a stored list from
    /// several threads needs its own synchronisation.
    /// </summary>
    private readonly ConcurrentDictionary<int, List<CommonDevice>>
      _commonDeviceComponentsCache =
        new ConcurrentDictionary<int, List<CommonDevice>>();
    
    /// <summary>
    /// Метаданные [header] к запросам списочных данных.
    /// </summary>
    private Metadata _listExceptionProcessingHeader;

    #endregion // Propertries
  }
}
