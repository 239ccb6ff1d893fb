/*
 * Registers a reporting plugin as an MVC area, using dependencies from a Unity container passed in
 * the area registration state. RegisterArea checks that the container, an IPluginProvider and a
 * ReportModelBinderProvider default binder are present. It then builds a
 * PluginRegistrationContext, lets RegisterPlugin map routes, and only afterwards resolves the
 * plugin type, adding a report binder for it and the plugin itself.
 */
using System;
using System.Web.Mvc;
using Unity;
using DRAREREX.Intellect.DataTypes;

namespace DRAREREX.Reporting.Plugin
{
    public abstract class PluginRegistration : AreaRegistration
    {
        protected abstract Type PluginType { get; }

        /// <summary>
        /// Sealed so every subclass keeps this sequence; subclasses supply only PluginType and may
        /// override RegisterPlugin.
        /// </summary>
        public sealed override void RegisterArea(AreaRegistrationContext context)
        {
            var unityContainer = context.State as UnityContainer;
            if (unityContainer == null)
            { 
                Guard.ThrowException<InvalidOperationException>("A unity container is required."); 
                return;
            }
            
            var pluginProvider = unityContainer.Resolve<IPluginProvider>();
            if(pluginProvider == null)
            { 
                Guard.ThrowException<InvalidOperationException>("A implementation of IPluginProvider in unity container is required."); 
                return;
            }

            var binderProvider = System.Web.Mvc.ModelBinders.Binders.DefaultBinder as ReportModelBinderProvider;
            if(binderProvider == null)
            { 
                Guard.ThrowException<InvalidOperationException>("A report model binder provider (ReportModelBinderProvider) is required."); 
                return;
            }

            var pluginRegistrationContext = new PluginRegistrationContext(binderProvider, context, pluginProvider, unityContainer);
            RegisterPlugin(pluginRegistrationContext);

            // The resolved object is cast to IPlugin, so a PluginType that does not implement it
            // fails here with InvalidCastException, after routes are already mapped.
            var plugin = (IPlugin)unityContainer.Resolve(PluginType);
            pluginRegistrationContext.AddReportBinder(new PluginReportModelBinder(plugin));
            pluginRegistrationContext.AddPlugin(plugin);
        }

        protected virtual void RegisterPlugin(PluginRegistrationContext context)
        {
            // For an area named Sales this maps route Sales_default to
            // Sales/{controller}/{action}/{id}, with Index as the default controller and id
            // optional; an override that skips base maps none of this.
            context.MapRoute(AreaName + "_default",
                             AreaName + "/{controller}/{action}/{id}",
                             new {controller = "Index", id = UrlParameter.Optional});
        }
    }
}
