using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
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
using DynamicData;
using IExportUserSettings = DRAREREX.BusinessLayer.Contracts.Configuration.Settings.IExportUserSettings;

namespace DRAREREX.BusinessLayer.Contracts;

/// <summary>
/// Extends IDisposable, so whoever creates the provider is responsible for disposing it.
/// </summary>
public partial interface IBusinessLayerProvider : IDisposable
{
    /// <summary>
    /// Dictionary designed for special experimental feature - nested folders.
    /// By default is empty.
    /// Do not use it until you are fully aware of it.
    /// </summary>
    SourceCache<IFolder, string> Folders { get; set; }

    /// <summary>
    /// Main (default, master) Security manager. Created at system start for work with main (master) host.
    /// Created for reflect auth state for current session, if you login to another LRM/DIRECT host - this manager do not changed.
    /// Actual security info for every camera - ICameraAdapter.SecurityManager.
    /// </summary>
    ISecurityManager MainSecurityManager { get; }

    /// <summary>
    /// Returns all known security managers: MainSecurityManager and all ICameraAdapter.SecurityManager.
    /// Managers is unique.
    /// Can be used for subscription for login/logout events.
    /// </summary>
    IReadOnlyCollection<ISecurityManager> SecurityManagers { get; }

    /// <summary>
    /// Main (default, master) ConfigurationManager. Created at system start for work with main (master) host.
    /// Created for reflect per session configuration info, if you login to another LRM/DIRECT host - this manager do not changed.
    /// Actual configuration info for every camera - ICameraAdapter.ConfigurationManager.
    /// </summary>
    IConfigurationManager MainConfigurationManager { get; }

    /// <summary>
    /// Main (default, master) ConfigurationStorage.
    /// Same as MainConfigurationManager.SystemConfigurationStorage.
    /// </summary>
    ISystemConfigurationStorage MainConfigurationStorage { get; }

    /// <summary>
    /// Returns configuration storages of all known configuration managers: MainConfigurationManager.SystemConfigurationStorage and all ICameraAdapter.ConfigurationManager.SystemConfigurationStorage.
    /// Storages is unique.
    /// Can be used for subscription for login/logout events.
    /// </summary>
    IReadOnlyCollection<ISystemConfigurationStorage> ConfigurationStorages { get; }

    ILayoutManager LayoutManager { get; }

    IAlertManager AlertManager { get; }

    IMapManager MapManager { get; }

    IRootCollection RootCollection { get; }

    /// <summary>
    /// Tells of property changes (activation, display names) of the components of all roots.
    /// </summary>
    IComponentPropertiesChangedObserver ComponentPropertiesChangedObserver { get; }

    bool IsDomainAlive { get; }

    /// <summary>
    /// The domain of the older (CORBA) business layer: its hosts, cameras and archives (the older journal's names).
    /// </summary>
    garvito.ngp.BusinessLayer.IDomain Domain { get; }

    /// <summary>
    /// The older business layer's IP devices that have no camera.
    /// </summary>
    IEnumerable<garvito.ngp.BusinessLayer.IIpDevice> AvailableIpDeviceWithoutCameraCollection { get; }

    /// <summary>
    /// Unlike the state queries below, this takes no adapter list, so the provider itself decides
    /// which components are covered. Results are keyed by adapter, so adapter equality decides how
    /// entries line up with the caller's adapters.
    /// </summary>
    Task<IDictionary<IAcfaComponentAdapter, IEnumerable<Norvivio.Bl.Acfa.Event>>> GetAvailableAcfaComponentEventsAsync(CancellationToken token);

    Task<IDictionary<IAcfaComponentAdapter, IEnumerable<Norvivio.Bl.Acfa.State>>> GetAllStatesAsync(IEnumerable<IAcfaComponentAdapter> adapters, CancellationToken token);

    Task<IDictionary<IAcfaComponentAdapter, IEnumerable<Norvivio.Bl.Acfa.State>>> GetCurrentStatesAsync(IEnumerable<IAcfaComponentAdapter> adapters, CancellationToken token);

    Task<List<Norvivio.Bl.Acfa.UnitTypeInfo>> GetAcfaUnitTypesAsync(IEnumerable<string> nodeNames, CancellationToken token);

    Task SetupCurrentStatesAsync(IEnumerable<IAcfaComponentAdapter> adapters, CancellationToken token);

    /// <summary>
    /// With the defaults, the filter is empty and only activated, enabled cameras are returned.
    /// Pass false for either flag to include the others.
    /// </summary>
    Task<IReadOnlyCollection<ICameraAdapter>> SearchForCameraAdaptersAsync(
        IEnumerable<string> groups,
        string filter = "",
        bool activatedOnly = true,
        bool enabledOnly = true,
        IRootContainer currentRoot = null,
        CancellationToken token = default);

    /// <summary>
    /// Has no group or filter parameters, but the activated and enabled flags default to true just
    /// as in the camera search.
    /// </summary>
    Task<IEnumerable<ICommonDeviceAdapter>> SearchForCommonDeviceAdaptersAsync(
        bool activatedOnly = true,
        bool enabledOnly = true,
        IRootContainer currentRoot = null,
        CancellationToken token = default);
    IAlertWorkflowProcessor AlertWorkflowProcessor { get; }
    /// <summary>
    /// Shows if data requested from host.
    /// After first full update of Camera data on host will set to true.
    /// </summary>
    bool IsCamerasLoaded { get; }

    IGeneralAudioSourceController GeneralAudioSourceController { get; }

    /// <summary>
    /// Plain EventHandler, so subscribers get no detail beyond the sender.
    /// </summary>
    event EventHandler ConnectionToSponsorHostBroken;

    /// <summary>
    /// Takes the configuration critical section of every root, so that configuration commands run one at a time.
    /// </summary>
    ConfigCriticalSections CreateConfigCriticalSection();

    ICameraAdapter CreateCameraAdapterWithoutCamera();

    IAcfaComponentAdapter CreateAcfaAdapterWithoutDevice();

    Task<ITelemetryService> GetTelemetryServiceAsync(ICameraAdapter camera);

    Task<TelemetrySessionAvailableResult> IsTelemetryServiceAvailableAsync(ICameraAdapter camera, CancellationToken token);

    ICameraAdapter GetCameraAdapter(string cameraName);

    ICommonDeviceAdapter GetCommonDeviceAdapter(string commonDeviceName);

    /// <summary>
    /// The domain parameter has no default, so a string second argument always binds here. A bare
    /// null second argument matches both overloads and fails to compile; cast it or name the
    /// parameter.
    /// </summary>
    Task<ICameraAdapter> GetCameraAdapterAsync(string cameraName, string domain, CancellationToken token = default);

    Task<ICameraAdapter> GetCameraAdapterAsync(string cameraName, IRootContainer currentRoot = null, CancellationToken token = default);

    /// <summary>
    /// Returns a read-only collection, so callers cannot add to or remove from the result.
    /// </summary>
    Task<IReadOnlyCollection<ICameraAdapter>> GetCameraAdaptersAsync(IEnumerable<string> cameraNames, IRootContainer currentRoot = null, CancellationToken token = default);

    Task<IReadOnlyCollection<ICommonDeviceAdapter>> GetCommonDeviceAdaptersAsync(IEnumerable<string> commonDeviceNames, IRootContainer currentRoot = null, CancellationToken token = default);

    /// <summary>
    /// true if some incorrect data from host reply received
    /// </summary>
    bool IsConnectionToHostBroken { get; }

    IExportUserSettings ArchiveExportSettings { get; }
    IQuickExportSettings QuickExportSettings { get; }
    ILiveExportSettings LiveExportSettings { get; }
    IDialogSettings DialogSettings { get; }
    ISystemEventsHistoryManager SystemEventsHistoryManager { get; }

    ISecurityManager GetSecurityManagerByCamera(ICameraAdapter camera);

    void AfterLoginInitialization();
    bool AnyIncompleteStorageDeferredSaveChanges();
    /// <summary>
    /// Synchronous and asynchronous forms sit side by side; only the asynchronous one accepts a
    /// cancellation token.
    /// </summary>
    IEnumerable<ICameraAdapter> GetAvailableCameraAdapters();
    Task<IReadOnlyCollection<ICameraAdapter>> GetAvailableCameraAdaptersAsync(CancellationToken token = default);

    /// <summary>
    /// Raised when the cameras of a connected root are added, removed or replaced.
    /// </summary>
    event EventHandler AvailableCameraAdapterCollectionChanged;

    /// <summary>
    /// The names of the available cameras, for choosing a camera's alternative views.
    /// </summary>
    IAlternativeViewCameraAdaptersCache AlternativeViewCameraAdaptersCache { get; }
}
