/*
 * The business layer's root container. It gives one place to reach the root object, the security
 * and time zone managers, the configuration storage and manager, and service proxies ranging from
 * archives and bookmarks to statistics and video walls. Qualify and Unqualify both turn an access
 * point string into an ObjectName. It extends IBaseRootContainer and is disposable, so its owner
 * must dispose it.
 */
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.Contracts.Security;
using DRAREREX.BusinessLayer.Contracts.Services;
using DRAREREX.Framework.Utility;
using garvito.ngp.Common;
using System;

namespace DRAREREX.BusinessLayer.Contracts
{
    public interface IRootContainer : IBaseRootContainer, IDisposable
    {
        IRoot Root { get; }
        ISecurityManager SecurityManager { get; }
        ITimeZoneManager TimeZoneManager { get; }
        IVmdaServiceProxy VmdaService { get; }
        IHeatMapServiceProxy HeatMapBuilder { get; }
        /// <summary>
        /// Written in full because the Recognizer namespace is not imported by the using directives
        /// above.
        /// </summary>
        DRAREREX.BusinessLayer.Contracts.Recognizer.IRecognizerServiceProxy RecognizerService { get; }
        IObjectActivatedServiceProxy ObjectActivatedService { get; }
        IStateControlStateChangedServiceProxy StateControlStateChangedService { get; }
        ICameraArmStateService CameraArmStateService { get; }

        IAcfaEventDispatcher AcfaEventDispatcher { get; }
        IConfigurationServiceProxy ConfigurationService { get; }
        IDomainComponentCollections DomainComponentCollections { get; }
        IDiscoveryProvider DiscoveryProvider { get; }
        IDomainServiceProxy DomainService { get; }
        IDeviceCatalogProxy DeviceCatalog { get; }
        /// <summary>
        /// Written in full, though the Configuration namespace is imported; both members use that
        /// namespace's types.
        /// </summary>
        DRAREREX.BusinessLayer.Contracts.Configuration.ISystemConfigurationStorage
            SystemConfigurationStorage { get; }
        DRAREREX.BusinessLayer.Contracts.Configuration.IConfigurationManager
            ConfigurationManager { get; }

        IAuditJournalService AuditJournalService { get; }

        IStatisticsServiceProxy StatisticsService { get; }

        IVideoWallServiceProxy VideoWallService { get; }
        IAcfaServiceProxy AcfaService { get; }
        IArchiveServiceProxy ArchiveService { get; }
        /// <summary>
        /// Bookmarks resolves relative to the Contracts namespace that encloses this interface.
        /// </summary>
        Bookmarks.IBookmarkServiceProxy BookmarkService { get; }
        IInstallationPackageProviderProxy InstallationPackageService { get; }
        IServerSettingsProxy ServerSettings { get; }
        IEventsSearchService EventsSearchService { get; }
        IDomainManagerProxy DomainManager { get; }
        IDynamicParametersServiceProxy DynamicParametersService { get; }
        ObjectName Qualify(string accessPoint);
        ObjectName Unqualify(string accessPoint);
    }
}
