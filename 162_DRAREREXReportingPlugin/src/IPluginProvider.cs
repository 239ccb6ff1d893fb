using System.Collections.Generic;

namespace DRAREREX.Reporting.Plugin
{
    /// <summary>
    /// Holds the registered plug-ins; AvailablePlugins are those the application may use.
    /// </summary>
    public interface IPluginProvider
    {
        IEnumerable<IPlugin> AvailablePlugins { get; }

        void AddPlugin(IPlugin plugin);
    }
}
