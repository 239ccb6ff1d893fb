using System.Collections.Generic;

namespace DRAREREX.Reporting.Plugin
{
    /// <summary>
    /// Holds the registered plug-ins (Plugins); AvailablePlugins are those the application may use.
    /// </summary>
    public interface IPluginProvider
    {
        IEnumerable<IPlugin> Plugins { get; }

        IEnumerable<IPlugin> AvailablePlugins { get; }

        void AddPlugin(IPlugin plugin);
    }
}
