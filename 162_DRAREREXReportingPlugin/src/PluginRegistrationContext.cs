using System;
using System.Collections.Generic;
using System.Web.Mvc;
using System.Web.Routing;
using Unity;

namespace DRAREREX.Reporting.Plugin
{
    /// <summary>
    /// Provides settings and context for plugin registration, including an instance of an <see cref="UnityContainer"/>.
    /// </summary>
    public class PluginRegistrationContext
    {
        private readonly ReportModelBinderProvider _reportModelBinderProvider;
        private readonly AreaRegistrationContext _areaContext;
        private readonly IPluginProvider _pluginProvider;

        /// <summary>
        /// Bundles the area registration context with the shared binder provider and plugin
        /// provider so a plugin registers routes, binders and itself through one object.
        /// </summary>
        public PluginRegistrationContext(ReportModelBinderProvider reportModelBinderProvider, 
            AreaRegistrationContext areaContext,IPluginProvider pluginProvider, UnityContainer unityContainer)
        {
            UnityContainer = unityContainer;
            _reportModelBinderProvider = reportModelBinderProvider;
            _areaContext = areaContext;
            _pluginProvider = pluginProvider;
        }

        /// <summary>
        /// Gets the <see cref="UnityContainer"/> for the adminarea application.
        /// </summary>
        public UnityContainer UnityContainer { get; private set; }


        /// <summary>
        /// Gets the name of the area to register.
        /// </summary>
        public string AreaName { get { return _areaContext.AreaName; } }

        /// <summary>
        /// Gets a collection of namespaces from which your controller's factory will search for matching controller names.
        /// </summary>
        public ICollection<string> Namespaces { get { return _areaContext.Namespaces; } }


        /// <summary>
        /// Gets the collection of routes where a matching URL pattern may be found.
        /// </summary>
        public RouteCollection Routes { get { return _areaContext.Routes; } }

        /// <summary>
        /// Gets a value that can be used to indicate namespaces in the DataTokens property of a matching route.
        /// </summary>
        [Obsolete]
        public object State { get { return _areaContext.Routes; } }

        /// <summary>
        /// Adds a <see cref="IPlugin"/>.
        /// </summary>
        public void AddPlugin(IPlugin plugin)
        {
            // Plugins and binders are only collected here; matching happens later when a request
            // is bound.
            _pluginProvider.AddPlugin(plugin);
        }

        /// <summary>
        /// Adds a <see cref="IReportModelBinder"/>.
        /// </summary>
        public void AddReportBinder(IReportModelBinder reportModelBinder)
        {
            _reportModelBinderProvider.AddReportBinder(reportModelBinder);
        }

        /// <summary>
        /// The MapRoute overloads only fill absent arguments with null and end in the five-argument
        /// form, so route behaviour matches the area context's own MapRoute.
        /// </summary>
        public Route MapRoute(string name, string url)
        {
            return MapRoute(name, url, null);
        }

        public Route MapRoute(string name, string url, object defaults)
        {
            return MapRoute(name, url, defaults, null);
        }

        public Route MapRoute(string name, string url, string[] namespaces)
        {
            return MapRoute(name, url, null /* defaults */, namespaces);
        }

        public Route MapRoute(string name, string url, object defaults, object constraints)
        {
            return MapRoute(name, url, defaults, constraints, null);
        }

        public Route MapRoute(string name, string url, object defaults, string[] namespaces)
        {
            return MapRoute(name, url, defaults, null /* constraints */, namespaces);
        }

        /// <summary>
        /// Routes mapped here belong to this area, so the area name and namespaces of the context
        /// apply to them.
        /// </summary>
        public Route MapRoute(string name, string url, object defaults, object constraints, string[] namespaces)
        {
            return _areaContext.MapRoute(name, url, defaults, constraints, namespaces);
        }
    }
}
