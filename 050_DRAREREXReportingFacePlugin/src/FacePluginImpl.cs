/*
 * Describes the Face plugin to the host, giving its page tree, allowed role, role descriptors and
 * configuration type, and applies a saved configuration to the WCF client setup. Apply rebuilds
 * the system.serviceModel/client section: it keeps endpoints of other contracts, adds one endpoint
 * per configured server for the face service contract, writes the file and refreshes the section.
 * It then disposes the current proxies, rebuilds them from the refreshed section through
 * CreateFaceServiceProxies and passes their names to the cache. Both Apply and the area
 * registration set the shared proxy provider, so proxies created here replace those made at
 * startup.
 */
using System.Configuration;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Configuration;
using System.Web.Configuration;
using DRAREREX.Reporting.FacePlugin.Caching;
using DRAREREX.Reporting.Plugin;
using DRAREREX.Reporting.Plugin.Security;
using DRAREREX.Reporting.FacePlugin.Settings;
using DRAREREX.Reporting.Plugin.Settings;
using DRAREREX.Utility;
using DRAREREX.Logging;
using System.Collections.Generic;
using System.IO;
using DRAREREX.Reporting.FacePlugin.Models;
using DRAREREX.Reporting.FacePlugin.Contract;
using Drarerex.FaceService.Contract;
using DRAREREX.Reporting.Plugin.Licensing;

namespace DRAREREX.Reporting.FacePlugin
{
    [License(IntellectName = "FACE_RECOGNITION_WEB")]
    internal class FacePluginImpl : PluginBase
    {
        /// <summary>
        /// Endpoints are compared with this full contract name to tell face-service endpoints apart
        /// from all others in the client section.
        /// </summary>
        private static readonly string _contract = typeof(IFaceService).FullName;
        private static readonly IEnumerable<string> ROLES = new[] { "FaceOperator" };

        private static readonly IPageDescriptor _rootPage = new Page("Face", "FacePlugin", typeof(Resources), "~/Face/Home/Index")
        {
            ChildPages = new[]
            {
                new Page("SearchByPhoto", "SearchByPhoto", typeof (Resources), "~/Face/Home/SearchByPhoto")
            }
        };

        private static readonly IEnumerable<IPluginRole> _roles = PluginRoleCollectionFactory.Create<FaceRoles>();

        private readonly ICacheProvider _cache;
        private readonly PluginSettingsOptions _settingOptions;
        private readonly IFaceServiceProxyProvider _provider;

        /// <summary>
        /// Receives the cache, the settings options that supply the client section path, and the
        /// shared proxy provider that the area registration puts in the container.
        /// </summary>
        public FacePluginImpl(ICacheProvider cache, PluginSettingsOptions settingOptions, IFaceServiceProxyProvider provider)
        {
            _settingOptions = settingOptions;
            _cache = cache;
            _provider = provider;
        }

        public override IPageDescriptor RootPage
        {
            get { return _rootPage; }
        }

        public override IEnumerable<string> AllowRoles
        {
            get { return ROLES; }
        }

        public override IEnumerable<IPluginRole> Roles
        {
            get { return _roles; }
        }

        public override System.Type ConfigurationType
        {
            get { return typeof(FaceConfiguration); }
        }

        public override void Apply(PluginConfiguration configuration)
        {
          
            // обновить конфиг c 
            var bindingSection = (BindingsSection)WebConfigurationManager.GetSection("system.serviceModel/bindings");
            // Takes the first configured binding, across all binding types, whose name contains
            // "Client". Its binding type and configuration name are copied onto every new
            // endpoint, and empty strings are used when no binding matches.
            var clientBinding = bindingSection.BindingCollections.SelectMany(b => b.ConfiguredBindings,(b,bc) =>new { b, bc}).Where(b => b.bc.Name.Contains("Client"))
                .Select(b => new { Bindings = b.b, BindingConfiguration = b.bc })
                .FirstOrDefault();

            var oldSection = (ClientSection)WebConfigurationManager.GetSection("system.serviceModel/client");
            var config = new ClientSection();
            // Endpoints of other contracts are carried over unchanged, so only face-service
            // endpoints are replaced, and any face endpoint missing from the new configuration
            // disappears.
            foreach (ChannelEndpointElement endpoint in oldSection.Endpoints.Cast<ChannelEndpointElement>().Where(e => e.Contract != _contract))
            {
                config.Endpoints.Add(endpoint);
            }

            var faceConfiguration = (FaceConfiguration) configuration;

            // Each server becomes one endpoint named by its Id; a relative or malformed Address
            // makes the Uri constructor throw before anything is written.
            foreach (var s in faceConfiguration.Servers)
            {
                config.Endpoints.Add(new ChannelEndpointElement
                {
                    Address = new System.Uri(s.Address),
                    Contract = _contract,
                    Name = s.Id,
                    Binding = clientBinding != null ? clientBinding.Bindings.BindingName : string.Empty,
                    BindingConfiguration = clientBinding != null ? clientBinding.BindingConfiguration.Name : string.Empty
                });
            }

            // The file at ClientSectionPath is overwritten, and RefreshSection makes the next
            // GetSection read it again, which CreateFaceServiceProxies depends on.
            var cofig = config.Serialize();
            using (var writer = new StreamWriter(_settingOptions.ClientSectionPath))
            {
                writer.Write(cofig);
            }
            ConfigurationManager.RefreshSection("system.serviceModel/client");


            
            // A null Services list counts as empty, and the old proxies are disposed before
            // replacements are created.
            IEnumerable<IFaceServiceProxy> old = _provider.Services ?? new IFaceServiceProxy[] { };
            foreach (var faceServiceProxy in old)
            {
                faceServiceProxy.Dispose();
            }
            _provider.Services = FacePluginImpl.CreateFaceServiceProxies();
            
            // The names passed are the endpoint names, which are the configured server Ids.
            _cache.AddServers(_provider.Services.Select( s => s.Name).ToArray());
        }

        /// <summary>
        /// Logs each endpoint whose contract equals the face service contract and wraps it in a
        /// FaceServiceProxy, passing the endpoint name for both arguments. Other endpoints are
        /// skipped, and no matching endpoint yields an empty list.
        /// </summary>
        public static IEnumerable<IFaceServiceProxy> CreateFaceServiceProxies()
        {
              var oldSection = (ClientSection)WebConfigurationManager.GetSection("system.serviceModel/client");
                  List<IFaceServiceProxy> services = new List<IFaceServiceProxy>();
              foreach (ChannelEndpointElement endpoint in oldSection.Endpoints.Cast<ChannelEndpointElement>().Where(e => e.Contract == _contract))
              {
                  var config = string.Format("Name: {0}; Address: {1}; Binding: {2}; Contract: {3}", endpoint.Name,
                                                   endpoint.Address.ToString(), endpoint.Binding, endpoint.Contract);
                  Log.Info("FaceService client configuration: {0}", config);

                  services.Add(new FaceServiceProxy(endpoint.Name, endpoint.Name));
              }
              return services;
        }
    }
}
