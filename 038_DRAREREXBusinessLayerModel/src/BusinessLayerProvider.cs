using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Reactive.Disposables;
using System.Threading;
using System.Threading.Tasks;
using DynamicData;
using DRAREREX.BusinessLayer.Configuration;
using DRAREREX.BusinessLayer.Configuration.Dialog;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.BusinessLayer.Contracts.Configuration.Dialog;
using DRAREREX.BusinessLayer.Contracts.Configuration.Settings;
using DRAREREX.BusinessLayer.Contracts.Domain;
using DRAREREX.BusinessLayer.Contracts.Domain.Component;
using DRAREREX.BusinessLayer.Contracts.Folder;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.Contracts.Map;
using DRAREREX.BusinessLayer.Contracts.Security;
using DRAREREX.BusinessLayer.Contracts.SystemEvents;
using DRAREREX.BusinessLayer.LogicalObjects;
using DRAREREX.BusinessLayer.LogicalObjects.Telemetry;
using DRAREREX.BusinessLayer.Model.BusinessLayerObserver;
using DRAREREX.BusinessLayer.Model.Map;
using DRAREREX.BusinessLayer.Model.SystemEvents;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.Utility;
using Norvivio.Bl.Acfa;
using IExportUserSettings = DRAREREX.BusinessLayer.Contracts.Configuration.Settings.IExportUserSettings;

namespace DRAREREX.BusinessLayer.Model
{
    /// <summary>
    /// The main client's business layer over its root collection: the managers of the main domain (layouts, maps,
    /// alerts), the observers of all domains' components, and the look-ups that find a component in whichever domain
    /// holds it. Created once the main root is connected; it owns what it creates. It is its own
    /// <see cref="IComponentPropertiesChangedObserver"/>: a component a root's collections report changed is told to
    /// that observer's listeners.
    /// </summary>
    public partial class BusinessLayerProvider : IBusinessLayerProvider, IComponentPropertiesChangedObserver
    {
        private readonly CompositeDisposable _cleanup = new CompositeDisposable();
        private readonly ConditionalWeakTable<IRootContainer, SemaphoreSlim> _configSections = new ConditionalWeakTable<IRootContainer, SemaphoreSlim>();

        private ILogger Log => Framework.BaseUtils.Logging.Log.WithContext(this);

        public BusinessLayerProvider(IRootCollection rootCollection, bool isScreenWide)
        {
            RootCollection = Guard.ArgumentNotNull(rootCollection, nameof(rootCollection));
            Folders = new SourceCache<IFolder, string>(folder => folder.Id);

            ArchiveExportSettings = new ExportUserSettings();
            QuickExportSettings = new QuickExportSettings();
            LiveExportSettings = new LiveExportSettings();
            DialogSettings = new DialogSettings();

            SystemEventsHistoryManager = add(new SystemEventsHistoryManager());
            LayoutManager = add(new LayoutManager(this, rootCollection.MainRoot, isScreenWide));
            MapManager = add(new MapManager(LayoutManager, rootCollection.MainRoot));
            AlertManager = add(new AlertManager(rootCollection, SystemEventsHistoryManager));
            GeneralAudioSourceController = add(new GeneralAudioSourceController(LayoutManager));
            AlertWorkflowProcessor = add(new AlertWorkflowProcessor(this));

            AlternativeViewCameraAdaptersCache = new AlternativeViewCameraAdaptersCache(this);
            AlternativeViewCameraAdaptersCache.Start();
            _cleanup.Add(Disposable.Create(AlternativeViewCameraAdaptersCache.Stop));

            _cleanup.Add(RootCollection.Roots.Connect()
                .SubscribeMany(root =>
                {
                    var collections = root.DomainComponentCollections;
                    if (collections == null)
                        return Disposable.Empty;
                    collections.ComponentChanged += domainComponentCollections_ComponentChanged;
                    return new CompositeDisposable(
                        Disposable.Create(() => collections.ComponentChanged -= domainComponentCollections_ComponentChanged),
                        collections.Cameras.Connect().Subscribe(_ => CallHelper.Call(this, AvailableCameraAdapterCollectionChanged)),
                        // Each domain's root folder is one of the folders the folder selectors and object trees list.
                        collections.RootGroup.Subscribe(folder => { if (folder != null) Folders.AddOrUpdate(folder); }));
                })
                .Subscribe());

            RootCollection.ConnectionBroken += rootCollection_ConnectionBroken;
            _cleanup.Add(Disposable.Create(() => RootCollection.ConnectionBroken -= rootCollection_ConnectionBroken));
        }

        public event EventHandler ConnectionToSponsorHostBroken;

        public event EventHandler AvailableCameraAdapterCollectionChanged;

        public IAlternativeViewCameraAdaptersCache AlternativeViewCameraAdaptersCache { get; }

        public event DataEventHandler<object> ConfigurationChanged;

        public event DataEventHandler<IActivatedComponent> IsActivatedChanged;

        public event DataEventHandler<IFriendlyNamedComponent> DisplayNameChanged;

        public SourceCache<IFolder, string> Folders { get; set; }

        public IRootCollection RootCollection { get; }

        public ISecurityManager MainSecurityManager => RootCollection.MainRoot?.SecurityManager;

        public IReadOnlyCollection<ISecurityManager> SecurityManagers =>
            RootCollection.Roots.Select(root => root.SecurityManager).Where(manager => manager != null).Distinct().ToList();

        public IConfigurationManager MainConfigurationManager => RootCollection.MainRoot?.ConfigurationManager;

        public ISystemConfigurationStorage MainConfigurationStorage => RootCollection.MainRoot?.SystemConfigurationStorage;

        public IReadOnlyCollection<ISystemConfigurationStorage> ConfigurationStorages =>
            RootCollection.Roots.Select(root => root.SystemConfigurationStorage).Where(storage => storage != null).Distinct().ToList();

        public ILayoutManager LayoutManager { get; }

        public IAlertManager AlertManager { get; }

        public IMapManager MapManager { get; }

        public IComponentPropertiesChangedObserver ComponentPropertiesChangedObserver => this;

        public IAlertWorkflowProcessor AlertWorkflowProcessor { get; }

        public IGeneralAudioSourceController GeneralAudioSourceController { get; }

        public ISystemEventsHistoryManager SystemEventsHistoryManager { get; }

        public IExportUserSettings ArchiveExportSettings { get; }

        public IQuickExportSettings QuickExportSettings { get; }

        public ILiveExportSettings LiveExportSettings { get; }

        public IDialogSettings DialogSettings { get; }

        public bool IsDomainAlive => RootCollection.IsDomainAlive;

        /// <summary>The provider works over the gRPC root collection; it holds no CORBA domain.</summary>
        public garvito.ngp.BusinessLayer.IDomain Domain => throw new NotSupportedException();

        public IEnumerable<garvito.ngp.BusinessLayer.IIpDevice> AvailableIpDeviceWithoutCameraCollection => throw new NotSupportedException();

        public bool IsCamerasLoaded { get; private set; }

        public bool IsConnectionToHostBroken { get; private set; }

        public void AfterLoginInitialization()
        {
            CallHelper.AddTaskExceptionLogging(loadCamerasAsync());
        }

        public bool AnyIncompleteStorageDeferredSaveChanges()
        {
            return ConfigurationStorages.Any(storage => storage.AnyIncompleteDeferredSaveChanges());
        }

        public ConfigCriticalSections CreateConfigCriticalSection()
        {
            // The roots are taken in the collection's order, so two callers never hold them crosswise.
            return new ConfigCriticalSections(RootCollection.Roots.ToList().Select(root =>
            {
                var section = _configSections.GetValue(root, _ => new SemaphoreSlim(1, 1));
                section.Wait();
                return Disposable.Create(() => section.Release());
            }).ToList());
        }

        public ISecurityManager GetSecurityManagerByCamera(ICameraAdapter camera)
        {
            return camera?.Root?.SecurityManager ?? MainSecurityManager;
        }

        public ICameraAdapter CreateCameraAdapterWithoutCamera()
        {
            return NullCameraAdapter.Instance;
        }

        public IAcfaComponentAdapter CreateAcfaAdapterWithoutDevice()
        {
            return new AcfaComponentAdapter(null, null);
        }

        public async Task<ITelemetryService> GetTelemetryServiceAsync(ICameraAdapter camera)
        {
            var telemetry = camera.GetAvailableTelemetry();
            if (telemetry == null)
                return null;

            var result = await telemetry.AcquireSessionAsync().ConfigureAwait(false);
            return result.Session == null ? null : new TelemetryService(camera, telemetry, result.Session);
        }

        public Task<TelemetrySessionAvailableResult> IsTelemetryServiceAvailableAsync(ICameraAdapter camera, CancellationToken token)
        {
            var telemetry = camera.GetAvailableTelemetry();
            return telemetry == null
                ? Task.FromResult(new TelemetrySessionAvailableResult(false, null))
                : telemetry.IsSessionAvailableAsync(token);
        }

        public ICameraAdapter GetCameraAdapter(string cameraName)
        {
            return CallHelper.RunSynchronously(() => GetCameraAdapterAsync(cameraName));
        }

        public ICommonDeviceAdapter GetCommonDeviceAdapter(string commonDeviceName)
        {
            return CallHelper.RunSynchronously(() => GetCommonDeviceAdaptersAsync(new[] { commonDeviceName })).FirstOrDefault();
        }

        public Task<ICameraAdapter> GetCameraAdapterAsync(string cameraName, string domain, CancellationToken token = default)
        {
            return GetCameraAdapterAsync(cameraName, RootCollection.GetRoot(domain), token);
        }

        public async Task<ICameraAdapter> GetCameraAdapterAsync(string cameraName, IRootContainer currentRoot = null, CancellationToken token = default)
        {
            // A layout's empty cell asks with no name (Cell.ResolveAndSetCameraAdapter): no camera has it.
            if (string.IsNullOrEmpty(cameraName))
                return null;
            foreach (var root in rootsHolding(cameraName, currentRoot))
            {
                var camera = await root.DomainComponentCollections.GetCameraAdapterAsync(cameraName, token).ConfigureAwait(false);
                if (camera != null)
                    return camera;
            }

            return null;
        }

        public async Task<IReadOnlyCollection<ICameraAdapter>> GetCameraAdaptersAsync(IEnumerable<string> cameraNames, IRootContainer currentRoot = null, CancellationToken token = default)
        {
            var names = cameraNames.ToList();
            var result = new List<ICameraAdapter>();
            foreach (var root in roots(currentRoot))
                result.AddRange(await root.DomainComponentCollections.GetCameraAdaptersAsync(names.Where(root.DomainComponentCollections.BelongsToDomain), token).ConfigureAwait(false));
            return result;
        }

        public async Task<IReadOnlyCollection<ICommonDeviceAdapter>> GetCommonDeviceAdaptersAsync(IEnumerable<string> commonDeviceNames, IRootContainer currentRoot = null, CancellationToken token = default)
        {
            var names = commonDeviceNames.ToList();
            var result = new List<ICommonDeviceAdapter>();
            foreach (var root in roots(currentRoot))
                result.AddRange(await root.DomainComponentCollections.GetCommonDeviceAdaptersAsync(names.Where(root.DomainComponentCollections.BelongsToDomain), token).ConfigureAwait(false));
            return result;
        }

        public async Task<IReadOnlyCollection<ICameraAdapter>> SearchForCameraAdaptersAsync(IEnumerable<string> groups, string filter = "", bool activatedOnly = true,
            bool enabledOnly = true, IRootContainer currentRoot = null, CancellationToken token = default)
        {
            var groupList = groups?.ToList();
            var result = new List<ICameraAdapter>();
            foreach (var root in roots(currentRoot))
                result.AddRange(await root.DomainComponentCollections.SearchForCameraAdaptersAsync(groupList, filter, activatedOnly, enabledOnly, token).ConfigureAwait(false));
            return result;
        }

        public async Task<IEnumerable<ICommonDeviceAdapter>> SearchForCommonDeviceAdaptersAsync(bool activatedOnly = true, bool enabledOnly = true,
            IRootContainer currentRoot = null, CancellationToken token = default)
        {
            var result = new List<ICommonDeviceAdapter>();
            foreach (var root in roots(currentRoot))
                result.AddRange(await root.DomainComponentCollections.SearchForCommonDeviceAdaptersAsync(activatedOnly, enabledOnly, token).ConfigureAwait(false));
            return result;
        }

        public IEnumerable<ICameraAdapter> GetAvailableCameraAdapters()
        {
            return CallHelper.RunSynchronously(() => GetAvailableCameraAdaptersAsync());
        }

        public async Task<IReadOnlyCollection<ICameraAdapter>> GetAvailableCameraAdaptersAsync(CancellationToken token = default)
        {
            var result = new List<ICameraAdapter>();
            foreach (var root in roots(null))
                result.AddRange(await root.DomainComponentCollections.GetAllCameraAdaptersAsync(token).ConfigureAwait(false));
            return result;
        }

        public async Task<IDictionary<IAcfaComponentAdapter, IEnumerable<Event>>> GetAvailableAcfaComponentEventsAsync(CancellationToken token)
        {
            var result = new Dictionary<IAcfaComponentAdapter, IEnumerable<Event>>();
            foreach (var root in roots(null))
            {
                var adapters = root.DomainComponentCollections.AcfaComponents.Items.ToList();
                var events = await root.AcfaService.ListEventsAsync(adapters.Select(adapter => adapter.Name), token).ConfigureAwait(false);
                foreach (var adapter in adapters)
                    if (events.TryGetValue(adapter.Name, out var adapterEvents))
                        result[adapter] = adapterEvents;
            }

            return result;
        }

        public Task<IDictionary<IAcfaComponentAdapter, IEnumerable<State>>> GetAllStatesAsync(IEnumerable<IAcfaComponentAdapter> adapters, CancellationToken token)
        {
            return listStatesAsync(adapters, ListUnitsStatesRequest.Types.EStatesMode.SmAll, token);
        }

        public Task<IDictionary<IAcfaComponentAdapter, IEnumerable<State>>> GetCurrentStatesAsync(IEnumerable<IAcfaComponentAdapter> adapters, CancellationToken token)
        {
            return listStatesAsync(adapters, ListUnitsStatesRequest.Types.EStatesMode.SmCurrent, token);
        }

        public Task<List<UnitTypeInfo>> GetAcfaUnitTypesAsync(IEnumerable<string> nodeNames, CancellationToken token)
        {
            return RootCollection.MainRoot.AcfaService.ListUnitTypesAsync(nodeNames, token);
        }

        public async Task SetupCurrentStatesAsync(IEnumerable<IAcfaComponentAdapter> adapters, CancellationToken token)
        {
            foreach (var byRoot in adapters.Where(adapter => adapter.Component != null).GroupBy(adapter => adapter.Root))
                await byRoot.Key.AcfaService.SetupVisualizationAsync(byRoot.Select(adapter => adapter.Component), token).ConfigureAwait(false);
        }

        public void Dispose()
        {
            _cleanup.Dispose();
            Folders.Dispose();
        }

        private async Task<IDictionary<IAcfaComponentAdapter, IEnumerable<State>>> listStatesAsync(IEnumerable<IAcfaComponentAdapter> adapters,
            ListUnitsStatesRequest.Types.EStatesMode mode, CancellationToken token)
        {
            var result = new Dictionary<IAcfaComponentAdapter, IEnumerable<State>>();
            foreach (var byRoot in adapters.Where(adapter => adapter.Component != null).GroupBy(adapter => adapter.Root))
            {
                var states = await byRoot.Key.AcfaService.ListStatesAsync(byRoot.Select(adapter => adapter.Component), mode, token).ConfigureAwait(false);
                foreach (var adapter in byRoot)
                    if (states.TryGetValue(adapter.Component, out var adapterStates))
                        result[adapter] = adapterStates;
            }

            return result;
        }

        /// <summary>
        /// The given root alone, or every connected one.
        /// </summary>
        private IEnumerable<IRootContainer> roots(IRootContainer currentRoot)
        {
            return currentRoot != null ? new[] { currentRoot } : RootCollection.Roots.Where(root => root.DomainComponentCollections != null).ToList();
        }

        private IEnumerable<IRootContainer> rootsHolding(string accessPoint, IRootContainer currentRoot)
        {
            return roots(currentRoot).Where(root => currentRoot != null || root.DomainComponentCollections.BelongsToDomain(accessPoint));
        }

        private async Task loadCamerasAsync()
        {
            await GetAvailableCameraAdaptersAsync().ConfigureAwait(false);
            IsCamerasLoaded = true;
        }

        private void domainComponentCollections_ComponentChanged(object sender, DataEventArgs<IComponentAdapter> e)
        {
            CallHelper.Call(this, ConfigurationChanged, (object)e.Data);
            if (e.Data is IActivatedComponent activated)
                CallHelper.Call(this, IsActivatedChanged, activated);
            if (e.Data is IFriendlyNamedComponent named)
                CallHelper.Call(this, DisplayNameChanged, named);
        }

        private void rootCollection_ConnectionBroken(object sender, EventArgs e)
        {
            Log.Warn("The connection to the sponsor host is broken");
            IsConnectionToHostBroken = true;
            CallHelper.Call(this, ConnectionToSponsorHostBroken);
        }

        private T add<T>(T item)
        {
            if (item is IDisposable disposable)
                _cleanup.Add(disposable);
            return item;
        }
    }
}
