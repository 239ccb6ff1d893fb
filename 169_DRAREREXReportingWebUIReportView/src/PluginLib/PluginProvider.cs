/*
 * Holds the registered report plugins in the order they were added. AddPlugin validates before
 * adding: it rejects a plugin already in the list, and it rejects any plugin whose report
 * descriptors name a report type that an existing plugin already contains. Plugins returns
 * everything registered, while AvailablePlugins filters by the license validator each time it is
 * enumerated.
 */
using System.Collections.Generic;
using System.Linq;
using DRAREREX.Intellect.DataTypes;
using DRAREREX.Logging;
using DRAREREX.Reporting.Plugin;

namespace DRAREREX.Reporting.WebUI.ReportViewer.PluginLib
{
    using DRAREREX.Reporting.Plugin.Licensing;

    internal class PluginProvider : IPluginProvider
    {
        public PluginProvider(LicenseValidator licenseValidator)
        {
            _licenseValidator = Guard.ArgumentNotNull(licenseValidator, "licenseValidator");
        }

        public IEnumerable<IPlugin> AvailablePlugins
        {
            // The filter is lazy, so license checks run again on every enumeration and reflect the
            // validator's current answer.
            get { return _plugins.Where(p => _licenseValidator.IsAllowed(p.GetType()));}
        }

        public IEnumerable<IPlugin> Plugins { get { return _plugins; }}

        public void AddPlugin(IPlugin plugin)
        {
            Guard.ArgumentNotNull(plugin, "plugin");

            // The plugin is appended and logged only after validate returns.
            validate(plugin);

            _plugins.Add(plugin);

            Log.Info("Plug-in \"{0}\" added.", plugin.Name);
        }

        private void validate(IPlugin plugin)
        {
            Guard.Verify(!_plugins.Contains(plugin), "The plug-in {0} already registered.", plugin.Name);

            foreach (var descriptor in plugin.ReportDescriptors)
            {
                // The new plugin is not yet in the list, so its own descriptors are checked only
                // against earlier plugins.
                Guard.Verify(!_plugins.Any(p => p.ContainsReport(descriptor.ReportType)), "Dublicate report name {0}.", descriptor.Name);
            }
        }

        List<IPlugin> _plugins = new List<IPlugin>();
        LicenseValidator _licenseValidator;
    }
}
