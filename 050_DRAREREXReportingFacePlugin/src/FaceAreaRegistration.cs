/*
 * Maps the Face area route and fills the Unity container with the plugin's services, choosing mock
 * or real parts from app settings. With MockServer set to "1", an in-process mock face service
 * host is opened and registered. With MockApi set to "1", the mock API and mock cache are
 * registered along with proxies read from the client config, and registration stops there.
 * Otherwise it registers the SQL-backed cache, the dispatchers, the API and the controller's page
 * count, then trims the cache and gives it the proxy names.
 */
using System.Configuration;
using System.Linq;
using System.ServiceModel;
using System.Web.Mvc;
using DRAREREX.Reporting.FacePlugin.Caching;
using DRAREREX.Reporting.Plugin;
using DRAREREX.Reporting.FacePlugin.Dispatching;
using DRAREREX.Reporting.FacePlugin.Models;
using DRAREREX.Utility;
using Unity;
using Unity.Injection;
using Unity.Lifetime;
using DRAREREX.Reporting.Utility;
using System;
using Drarerex.FaceService.Mock;
using DRAREREX.Reporting.FacePlugin.Models.Api;
using DRAREREX.Reporting.FacePlugin.Contract;
using Drarerex.FaceService.Contract;

namespace DRAREREX.Reporting.FacePlugin
{
	public class FaceAreaRegistration : PluginRegistration
	{
		internal const string NAME = "Face";

		public override string AreaName
		{
			get { return NAME; }
		}

		protected override Type PluginType
		{
			get { return typeof(FacePluginImpl); }
		}

        /// <summary>
        /// Returns the host already opened, and RegisterPlugin stores it as a container instance.
        /// </summary>
        private ServiceHost getOpenMockServiceHost()
        {
            var sh = new ServiceHost(new global::Drarerex.FaceService.Mock.FaceService(MockFacesList.generateFaces(), 5, 100));
            sh.Open();
            return sh;
        }

		protected override void RegisterPlugin(PluginRegistrationContext context)
		{
			context.MapRoute("Face_default", "Face/{controller}/{action}/{id}", new {action = "Index", id = UrlParameter.Optional});

            
            // Only the exact value "1" turns the mock host on; any other value or a missing key
            // leaves it off.
            if (ConfigurationManager.AppSettings.AllKeys.Contains("MockServer") && ConfigurationManager.AppSettings["MockServer"] == "1")
            {
                context.UnityContainer.RegisterInstance(typeof(ServiceHost), getOpenMockServiceHost());
            }
            var client = new string[] { };
            // Mock API mode returns early, so the SQL cache, the dispatchers and the controller
            // injection below are never registered, and the cache is never trimmed or given server
            // names.
            if (ConfigurationManager.AppSettings.AllKeys.Contains("MockApi") && ConfigurationManager.AppSettings["MockApi"] == "1")
            {
                context.UnityContainer
                  .RegisterType<IFacePluginApi, FacePluginMockApi>(new ContainerControlledLifetimeManager())
                  .RegisterType<ICacheProvider, CacheProviderMock>(new ContainerControlledLifetimeManager());
                var mockList = FacePluginImpl.CreateFaceServiceProxies();
                context.UnityContainer.RegisterInstance<IFaceServiceProxyProvider>(new FaceServiceProxyProvider() { Services = mockList });
                return;
            }
            // Removes the OLE DB provider clause wherever it sits, at the start or the end, so
            // "Provider=SQLOLEDB.1;Data Source=x" becomes "Data Source=x".
            var connectionString = ConfigurationManager.ConnectionStrings["ReportSystemConnectionString"].ConnectionString
                .Replace("Provider=SQLOLEDB.1;", "").Replace(";Provider=SQLOLEDB.1", "");

            // A missing setting falls back to 10 pages; a non-numeric value makes int.Parse throw
            // and stops registration.
            int dispetcherPageCount = int.Parse(ConfigurationManager.AppSettings["Face_PageCountInNavigator"] ?? "10");

            // No lifetime manager is given, so each resolve creates a new cache provider built on
            // this connection string.
            context.UnityContainer.RegisterType<ICacheProvider, Cashing.CacheProvider>(
                new InjectionConstructor(
                    new InjectionParameter(connectionString)));

            context.UnityContainer.RegisterType<IPhotoDispatcher, PhotoDispatcher>(new ContainerControlledLifetimeManager());

            // The dispatcher is a singleton, and its PageCountInNavigator is set by a name taken
            // from a lambda, so renaming the property keeps the injection in step.
            context.UnityContainer.RegisterType<IRequestDispatcher, RequestDispatcher>(
                   new ContainerControlledLifetimeManager(),
                   new InjectionProperty(
                      ReflectionUtility.GetMemberName<RequestDispatcher>(c => c.PageCountInNavigator),
                      dispetcherPageCount
                    ));

            // These proxies cover the face-service endpoints of the client config section, and
            // their names later become the cache's server list.
            var list = FacePluginImpl.CreateFaceServiceProxies();
            context.UnityContainer.RegisterInstance<IFaceServiceProxyProvider>(new FaceServiceProxyProvider() { Services = list });
			context.UnityContainer.RegisterType<IFacePluginApi, FacePluginApi>(new ContainerControlledLifetimeManager());
          
		    client = list.Select(c => c.Name).ToArray();
			// The home controller receives the same page count as the request dispatcher.
			context.UnityContainer.RegisterType<Controllers.HomeController>(
			   new InjectionProperty(
					ReflectionUtility.GetMemberName<Controllers.HomeController>(c => c.PageCountInNavigator),
					dispetcherPageCount
				  ));	
			// Drops cache entries older than one month; if Clear throws a SqlException,
			// UpdateDatabase runs instead, and the server names are added in either case.
			var cacheProvider = context.UnityContainer.Resolve<ICacheProvider>();
			if (cacheProvider != null)
			{
				try
				{
					cacheProvider.Clear(DateTime.Now.AddMonths(-1));
				}
				catch (System.Data.SqlClient.SqlException)
				{
					cacheProvider.UpdateDatabase();
				}
				cacheProvider.AddServers(client);
			}
		}
	}
}
