/*
 * Binds report models whose types the wrapped plugin recognizes: IsMatch asks the plugin, and
 * CreateModel has the plugin build the instance, which DefaultModelBinder then fills from request
 * values.
 */
using DRAREREX.Intellect.DataTypes;
using System;
using System.Web.Mvc;

namespace DRAREREX.Reporting.Plugin
{
    public class PluginReportModelBinder : DefaultModelBinder, IReportModelBinder
    {
        private IPlugin _plugin;
        public PluginReportModelBinder(IPlugin plugin)
        {
            _plugin = Guard.ArgumentNotNull(plugin, "plugin");
        }

        public bool IsMatch(Type modelType)
        {
            return _plugin.ContainsReport(modelType);
        }


        protected override object CreateModel(ControllerContext controllerContext, ModelBindingContext bindingContext, Type modelType)
        {
            return _plugin.CreateReport(modelType);
        }
    }
}
