/*
 * Returns the distinct, non-null configuration types of the currently available plugins. The
 * attribute provider argument is not used.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DRAREREX.Reporting.Plugin;
using System.Reflection;

namespace DRAREREX.Reporting.WebUI.ReportViewer.Settings
{
    internal static class PluginKnownTypeProvider
    {
        public static IEnumerable<Type> GetKnownTypes(ICustomAttributeProvider provider)
        {
            return PluginFactory.PluginProvider.AvailablePlugins.Where(p => p.ConfigurationType != null)
                .Select(p => p.ConfigurationType).Distinct().ToArray();
        }
    }
}
