using System;
using System.Threading.Tasks;
using DRAREREX.BusinessLayer.Configuration;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.Contracts.Recognizer;
using DRAREREX.BusinessLayer.Contracts.Security;
using DRAREREX.BusinessLayer.Contracts.Services;
using DRAREREX.BusinessLayer.NblServices;
using DRAREREX.BusinessLayer.NblServices.Archive;
using DRAREREX.BusinessLayer.NblServices.Bookmarks;
using DRAREREX.BusinessLayer.NblServices.DummyImplementation;
using DRAREREX.BusinessLayer.NGP;
using DRAREREX.BusinessLayer.Security;
using DRAREREX.Framework.Utility;
using garvito.ngp.Common;

namespace DRAREREX.BusinessLayer.Model
{
    /// <summary>
    /// The main client's root of one domain: on top of the base connection it opens the domain's service proxies, the
    /// configuration storage and the component collections once the sponsor host has accepted the login.
    /// </summary>
    public class RootContainer : BaseRootContainer, IRootContainer
    {
        public RootContainer(ConnectionNode connectionNode)
            : base(connectionNode)
        {
        }

        public IRoot Root { get; private set; }
        public new ISecurityManager SecurityManager => (ISecurityManager)base.SecurityManager;
        public ITimeZoneManager TimeZoneManager { get; private set; }
        public IVmdaServiceProxy VmdaService { get; private set; }
        public IHeatMapServiceProxy HeatMapBuilder { get; private set; }
        public IRecognizerServiceProxy RecognizerService { get; private set; }
        public IObjectActivatedServiceProxy ObjectActivatedService { get; private set; }
        public IStateControlStateChangedServiceProxy StateControlStateChangedService { get; private set; }
        public ICameraArmStateService CameraArmStateService { get; private set; }
        public IAcfaEventDispatcher AcfaEventDispatcher { get; private set; }
        public IConfigurationServiceProxy ConfigurationService { get; private set; }
        public IDomainComponentCollections DomainComponentCollections { get; private set; }
        public IDiscoveryProvider DiscoveryProvider { get; private set; }
        public IDomainServiceProxy DomainService { get; private set; }
        public IDeviceCatalogProxy DeviceCatalog { get; private set; }
        public ISystemConfigurationStorage SystemConfigurationStorage { get; private set; }
        public IConfigurationManager ConfigurationManager { get; private set; }
        public IAuditJournalService AuditJournalService { get; private set; }
        public IStatisticsServiceProxy StatisticsService { get; private set; }
        public IVideoWallServiceProxy VideoWallService { get; private set; }
        public IAcfaServiceProxy AcfaService { get; private set; }
        public IArchiveServiceProxy ArchiveService { get; private set; }
        public Contracts.Bookmarks.IBookmarkServiceProxy BookmarkService { get; private set; }
        public IInstallationPackageProviderProxy InstallationPackageService { get; private set; }
        public IServerSettingsProxy ServerSettings { get; private set; }
        public IEventsSearchService EventsSearchService { get; private set; }
        public IDomainManagerProxy DomainManager { get; private set; }
        public IDynamicParametersServiceProxy DynamicParametersService { get; private set; }

        public ObjectName Qualify(string accessPoint)
        {
            return ObjectName.Parse(NamesConverter.Qualify(accessPoint, SponsorHostName));
        }

        public ObjectName Unqualify(string accessPoint)
        {
            return ObjectName.Parse(NamesConverter.Unqualify(accessPoint));
        }

        protected override IBaseSecurityManager CreateSecurityManager()
        {
            return new SecurityManager(this);
        }

        protected override async Task CreateServicesAsync()
        {
            // The base opens the notification channel and the licence first; the proxies below listen on that channel.
            await base.CreateServicesAsync();

            TimeZoneManager = add(new TimeZoneManagerProxy(this));
            VmdaService = add(new VmdaServiceProxy(this));
            RecognizerService = add(new RecognizerServiceProxy(this));
            EventsSearchService = add(new EventsSearchService(this));
            ObjectActivatedService = add(new ObjectActivatedServiceProxy(this));
            StateControlStateChangedService = add(new StateControlStateChangedServiceProxy(this));
            CameraArmStateService = add(new CameraArmStateService(this));
            AcfaEventDispatcher = add(new AcfaEventDispatcher(this));
            DiscoveryProvider = add(new DiscoveryProvider(this));
            DeviceCatalog = add(new DeviceCatalogProxy(this));
            AuditJournalService = add(new AuditJournalService(this));
            StatisticsService = add(new StatisticsServiceProxy(this));
            AcfaService = add(new DummyAcfaServiceProxy());
            ArchiveService = add(new ArchiveServiceProxy(this));
            BookmarkService = add(new BookmarkServiceProxy(this));
            InstallationPackageService = add(new InstallationPackageProviderProxy(this));
            DomainManager = add(new DomainManagerProxy(this));
            ConfigurationService = add(new ConfigurationServiceProxy(this));
            DomainService = add(new DomainServiceProxy(this));
            SystemConfigurationStorage = add(new SystemConfigurationStorage(this));
            ConfigurationManager = add(new ConfigurationManager((ISecurityManager)SecurityManager, SystemConfigurationStorage, this));
            DomainComponentCollections = add(new DomainComponentCollections(this));
            // The domain's media root over this connection (the video model's monitor container), where the host runs the
            // media engine's monitor (the client registers it at start).
            if (Framework.Utility.DependencyInjector.ServiceLocator.GetInstanceOrDefault<Contracts.MonitorContainer.IMonitor>() != null)
            {
                Root = add(new BusinessLayer.NblServices.LegacyComponentsImpl.RootImpl(Connection, DomainName, Framework.BaseUtils.Logging.LogLevel.INFO, string.Empty));
                Root.Initialize();
            }
        }

        protected override void ResetServices()
        {
            base.ResetServices();

            Root = null;
            TimeZoneManager = null;
            VmdaService = null;
            HeatMapBuilder = null;
            RecognizerService = null;
            ObjectActivatedService = null;
            StateControlStateChangedService = null;
            CameraArmStateService = null;
            AcfaEventDispatcher = null;
            ConfigurationService = null;
            DomainComponentCollections = null;
            DiscoveryProvider = null;
            DomainService = null;
            DeviceCatalog = null;
            SystemConfigurationStorage = null;
            ConfigurationManager = null;
            AuditJournalService = null;
            StatisticsService = null;
            VideoWallService = null;
            AcfaService = null;
            ArchiveService = null;
            BookmarkService = null;
            InstallationPackageService = null;
            ServerSettings = null;
            EventsSearchService = null;
            DomainManager = null;
            DynamicParametersService = null;
        }

        private T add<T>(T service)
        {
            // Every service lives until the next reset: the base disposes Cleanup there.
            if (service is IDisposable disposable)
                Cleanup.Add(disposable);
            return service;
        }
    }
}
