/*
 * Builds the business layer object graph from an NGP root. It reads the domain and wraps it in a
 * system configuration storage, then creates the security, configuration, layout and map managers
 * in dependency order. It hands them all, with a scene and the sponsor host, to a new
 * BusinessLayerProvider. Each manager is registered with ServiceLocator as soon as it exists, so
 * registrations build up as construction goes on. If any step throws, the root is disposed and the
 * exception is rethrown.
 */
using DRAREREX.BusinessLayer.Configuration;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.Contracts.Map;
using DRAREREX.BusinessLayer.Contracts.Security;
using DRAREREX.BusinessLayer.LogicalObjects;
using DRAREREX.BusinessLayer.Model.Map;
using DRAREREX.BusinessLayer.NGP;
using DRAREREX.BusinessLayer.Security;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.DependencyInjector;
using DRAREREX.Framework.Utility.Logging;
using garvito.ngp.BusinessLayer;

namespace DRAREREX.BusinessLayer.Model
{
    /// <summary>
    /// Contains routines for business layer provider creation.
    /// </summary>
    public static class BusinessLayerProviderFactory
    {
        #region Public methods

        /// <summary>
        /// Creates business layer provider.
        /// </summary>
        /// <param name="root">NGP object.</param>
        /// <param name="sponsorHost">Designated host.</param>
        /// <param name="isScreenWide">Indicates initial screen wide mode is semi-screen wide or not.</param>
        /// <returns>
        /// Business layer provider.
        /// </returns>
        public static IBusinessLayerProvider Create(IRoot root, string sponsorHost, bool isScreenWide)
        {
            Log.Info("[BusinessLayerProviderFactory]: Creating business layer provider, sponsor host - {0}, is screen wide - {1}", sponsorHost, isScreenWide);

            // Declared outside the try so the finished provider can be returned after the catch
            // block has had its chance to dispose the root.
            BusinessLayerProvider businessLayerProvider;

            try
            {
                // retrieve domain
                Log.Info("[BusinessLayerProviderFactory]: Receiving domain");
                // The domain is checked through Guard first, because the storage and the
                // configuration manager below are both built on it.
                IDomain domain = Guard.ArgumentNotNull(root.Domain, "root.Domain");
                Log.Info("[BusinessLayerProviderFactory]: Domain received");

                // create settings manager, security manager, configuration manager
                Log.Info("[BusinessLayerProviderFactory]: Creating SystemConfigurationStorage");
                ISystemConfigurationStorage systemConfigurationStorage = new SystemConfigurationStorage(domain);
                Log.Info("[BusinessLayerProviderFactory]: SystemConfigurationStorage created");

                // The security and configuration managers are created before the layout and map
                // managers because those take the configuration manager, and the map manager also
                // the security manager, as constructor arguments.
                ISecurityManager securityManager = createSecurityManager(systemConfigurationStorage);
                IConfigurationManager configurationManager = createConfigurationManager(systemConfigurationStorage, domain);

                // create scene and layout manager
                IScene scene = new Scene("Main scene");

                Log.Info("[BusinessLayerProviderFactory]: Creating LayoutManager");
                // isScreenWide only sets the layout manager's initial mode; the provider itself
                // does not receive it.
                ILayoutManager layoutManager = new LayoutManager(configurationManager, isScreenWide);
                ServiceLocator.RegisterInstance(layoutManager);
                Log.Info("[BusinessLayerProviderFactory]: LayoutManager created");

                // create map manager
                Log.Info("[BusinessLayerProviderFactory]: Creating MapManager");
                IMapManager mapManager = new MapManager(configurationManager, layoutManager, securityManager);
                ServiceLocator.RegisterInstance(mapManager);
                Log.Info("[BusinessLayerProviderFactory]: MapManager created");

                // create business layer provider
                Log.Info("[BusinessLayerProviderFactory]: Creating BusinessLayerProvider");
                // On success, root goes to the provider together with every manager built above.
                // The one storage instance that the security and configuration managers were built
                // from is passed as well.
                businessLayerProvider = new BusinessLayerProvider(
                    root,
                    securityManager,
                    configurationManager,
                    systemConfigurationStorage,
                    layoutManager,
                    mapManager,
                    scene,
                    sponsorHost);
                Log.Info("[BusinessLayerProviderFactory]: BusinessLayerProvider created");
            }
            catch
            {
                Log.Info("[BusinessLayerProviderFactory]: Disposing root");
                // Any failure, including one inside the helper methods, disposes the root given to
                // this factory, so the caller must not use it afterwards. Managers already
                // registered with ServiceLocator stay registered.
                root.Dispose();
                Log.Info("[BusinessLayerProviderFactory]: Root disposed");
                // A bare throw rethrows the original exception with its stack trace intact.
                throw;
            }

            Log.Info("[BusinessLayerProviderFactory]: Business layer provider created");
            return businessLayerProvider;
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Creates security manager.
        /// </summary>
        /// <param name="systemConfigurationStorage">Application configuration storage.</param>
        /// <returns>
        /// Security manager.
        /// </returns>
        private static ISecurityManager createSecurityManager(ISystemConfigurationStorage systemConfigurationStorage)
        {
            Log.Info("[BusinessLayerProviderFactory]: Creating security manager");

            // Only the security section of the storage is passed to SecurityManager, not the whole
            // storage.
            IApplicationConfiguration applicationConfiguration = systemConfigurationStorage.GetSecurityConfigurationSection();

            ISecurityManager securityManager = new SecurityManager(applicationConfiguration);
            ServiceLocator.RegisterInstance(securityManager);

            Log.Info("[BusinessLayerProviderFactory]: Security manager created");
            return securityManager;
        }

        /// <summary>
        /// Creates configuration manager.
        /// </summary>
        /// <param name="systemConfigurationStorage">Application configuration storage.</param>
        /// <param name="domain">Domain.</param>
        /// <returns>
        /// Configuration manager.
        /// </returns>
        private static IConfigurationManager createConfigurationManager(ISystemConfigurationStorage systemConfigurationStorage, IDomain domain)
        {
            Log.Info("[BusinessLayerProviderFactory]: Creating configuration manager");

            // Unlike the security manager, the configuration manager gets the whole storage and
            // the domain.
            IConfigurationManager configurationManager = new ConfigurationManager(systemConfigurationStorage, domain);
            ServiceLocator.RegisterInstance(configurationManager);

            Log.Info("[BusinessLayerProviderFactory]: Configuration manager created");
            return configurationManager;
        }

        #endregion
    }
}
