/*
 * Keeps one camera configuration manager per domain in a concurrent dictionary and sends
 * per-camera reads and writes to that manager's client storage or camera storage. A domain with no
 * registered manager falls back to a new, empty storage object, so reads get that object's
 * defaults and writes are lost because the object is not kept. Changing overlay text settings
 * raises OverlayTextSettingsChanged after storage is updated. Save calls forward to the named
 * domain's manager, or to every manager, and do nothing for an unknown domain. The class also
 * scans the stored settings for privacy masks and hands mask migration to a service built around
 * this repository.
 */
using DRAREREX.BusinessLayer.Configuration.SerializableObjects;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.ArchiveSearchQueryManager;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.BusinessLayer.Contracts.Configuration.Camera;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.Utility;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Linq;
using System;

namespace DRAREREX.BusinessLayer.Configuration
{
    public partial class CameraConfigurationRepository : ICameraConfigurationRepository
    {
        /// <summary>
        /// Keyed by each manager's Domain. Add uses TryAdd, so a second manager for a domain
        /// already present is ignored and the first one stays registered.
        /// </summary>
        private readonly ConcurrentDictionary<string, ICameraConfigurationManager> _configurationManagers
            = new ConcurrentDictionary<string, ICameraConfigurationManager>();

        private static ILogger Log => Framework.BaseUtils.Logging.Log.WithContext<CameraConfigurationRepository>();

        public IEnumerable<ICameraConfigurationManager> CameraConfigurationManagers => _configurationManagers.Values;

        /// <inheritdoc/>
        public void Add(ICameraConfigurationManager manager) => _configurationManagers.TryAdd(manager.Domain, manager);

        public void Remove(string domainName)
        {
            // An unknown domain is a no-op. A removed manager is disposed here, so callers must
            // not keep using it afterwards.
            if (_configurationManagers.TryRemove(domainName, out ICameraConfigurationManager cameraManager))
                cameraManager.Dispose();
        }

        /// <inheritdoc/>
        public void Dispose() => _configurationManagers.Values.ForEach(manager => manager.Dispose());

        /// <inheritdoc />
        public event DataEventHandler<string> OverlayTextSettingsChanged;

        /// <inheritdoc/>
        public IQuery GetSelectedQuery(string cameraName, string domain) => getClientStorage(domain).GetQuery(cameraName);

        /// <inheritdoc/>
        public IOverlayTextSettings GetOverlayTextSettings(string cameraName, string domain) => getCameraStorage(domain)
            .GetOverlayTextSettings(cameraName);

        /// <inheritdoc/>
        public IFragmentsSearchSettings GetFragmentsSearchSettings(string cameraName, string domain) =>
            ContainsClientConfiguration(cameraName, domain)
                ? getClientStorage(domain).GetFragmentsSearchSettings(cameraName)
                : new FragmentsSearchSettings();

        /// <inheritdoc/>
        public IEnumerable<IQuery> GetQueries(string cameraName, string domain) => getCameraStorage(domain)
            .GetQueries(cameraName);

        /// <inheritdoc/>
        public IDictionary<string, IEnumerable<IQuery>> GetAllQueries(string domain) =>
            getCameraStorage(domain).GetAllQueries();

        /// <inheritdoc/>
        public void SetSelectedQuery(string cameraName, string domain, IQuery query) =>
            getClientStorage(domain).SetQuery(cameraName, query);

        /// <inheritdoc/>
        public void SetFragmentsSearchSettings(string cameraName, string domain, IFragmentsSearchSettings settings) =>
            getClientStorage(domain).SetFragmentsSearchSettings(cameraName, settings);

        /// <inheritdoc/>
        public void SetOverlayTextSettings(string cameraName, string domain, IOverlayTextSettings settings)
        {
            // Storage is written before the event is raised, so a handler that reads
            // GetOverlayTextSettings for this camera sees the new value.
            getCameraStorage(domain).SetOverlayTextSettings(cameraName, settings);
            onEvent(OverlayTextSettingsChanged, cameraName);
        }

        /// <inheritdoc/>
        public void SetQueries(string cameraName, string domain, IEnumerable<IQuery> queries) =>
            getCameraStorage(domain).SetQueries(cameraName, queries);

        /// <inheritdoc/>
        public bool ContainsClientConfiguration(string cameraName, string domain) => getClientStorage(domain).Contains(cameraName);

        /// <inheritdoc/>
        public bool ContainsGeneralConfiguration(string cameraName, string domain) => getCameraStorage(domain).Contains(cameraName);

        /// <inheritdoc/>
        public void Remove(string cameraName, string domain)
        {
            // Clears the camera from both client and camera storage. If the domain has no manager,
            // both calls act on throwaway storages and change nothing that persists.
            getClientStorage(domain).Remove(cameraName);
            getCameraStorage(domain).Remove(cameraName);
        }

        /// <inheritdoc/>
        public void SaveAsync(string domainName)
        {
            // Like the other per-domain save methods, an unregistered domain name is silently
            // ignored.
            if (_configurationManagers.TryGetValue(domainName, out ICameraConfigurationManager manager)) 
                manager.SaveAsync();
        }

        /// <inheritdoc/>
        public void SaveCameraStorage()
        {
            // Unlike the per-domain variants, this saves the camera storage of every registered
            // manager.
            CameraConfigurationManagers.ForEach(configurationManager => configurationManager.SaveCameraStorage());
        }

        /// <inheritdoc/>
        public void SaveCameraClientStorageAsync(string domainName)
        {
            if (_configurationManagers.TryGetValue(domainName, out ICameraConfigurationManager manager)) 
                manager.SaveCameraClientStorageAsync();
        }

        /// <inheritdoc/>
        public void SaveCameraStorageAsync(string domainName)
        {
            if (_configurationManagers.TryGetValue(domainName, out ICameraConfigurationManager manager)) 
                manager.SaveCameraStorageAsync();
        }

        /// <summary>
        /// For example, if no manager is registered for domain "x", this returns a new
        /// CameraClientConfigurationStorage. Anything SetQuery writes to it is gone after the call,
        /// because the object is not stored.
        /// </summary>
        private ICameraClientConfigurationStorage getClientStorage(string domain) => _configurationManagers.TryGetValue(
            domain, out ICameraConfigurationManager manager)
            ? manager.GetClientStorage()
            : (ICameraClientConfigurationStorage)new CameraClientConfigurationStorage();

        /// <summary>
        /// Same fallback as getClientStorage, but for camera storage, which holds overlay text
        /// settings, queries and privacy masks.
        /// </summary>
        private ICameraConfigurationStorage getCameraStorage(string domain) => _configurationManagers.TryGetValue(
            domain, out ICameraConfigurationManager manager)
            ? manager.GetCameraStorage()
            : (ICameraConfigurationStorage)new CameraConfigurationStorage();

        private void onEvent(DataEventHandler<string> eventHandler, string cameraName) => CallHelper.Call(this, eventHandler, cameraName);

        /// <inheritdoc/>
        public bool HasLocalPrivacyMasks()
        {
            try
            {
                // Only cameras that appear as keys of GetAllQueries are checked. The method
                // returns true at the first camera in any domain that has at least one mask.
                foreach (var configurationManager in _configurationManagers.Values)
                {
                    var storage = configurationManager.GetCameraStorage();
                    if (storage != null)
                    {
                        var allQueries = storage.GetAllQueries();
                        foreach (var cameraName in allQueries.Keys)
                        {
                            var privacySettings = storage.GetPrivacyMaskSettings(cameraName);
                            // Null settings, a null Masks collection or an empty one all count as
                            // having no masks.
                            if (privacySettings?.Masks != null && privacySettings.Masks.Any())
                            {
                                return true;
                            }
                        }
                    }
                }

                Log.Debug("No local privacy masks found in storage");
                return false;
            }
            catch (Exception ex)
            {
                // A failure is logged and reported as false, so callers see the same result for an
                // error as for having no masks.
                Log.Error(ex, "Error checking for local privacy masks");
                return false;
            }
        }

        /// <inheritdoc/>
        public async Task<bool> MigratePrivacyMasksAsync()
        {
            try
            {
                // The provider is looked up at call time. A null provider returns false without
                // logging anything.
                var blProvider = Framework.Utility.DependencyInjector.ServiceLocator.GetInstance<IBusinessLayerProvider>();
                if (blProvider == null)
                    return false;

                var migrationService = new PrivacyMaskMigrationService(this, blProvider);
                // ConfigureAwait(false) means the continuation does not go back to the caller's
                // synchronization context. An exception from the migration is logged and turned
                // into false.
                return await migrationService.MigratePrivacyMasksAsync().ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Privacy mask migration failed");
                return false;
            }
        }
    }
}
