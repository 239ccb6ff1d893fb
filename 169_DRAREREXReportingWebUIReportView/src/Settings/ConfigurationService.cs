/*
 * Receives new settings for a named plugin and hands them to that plugin. Apply rejects a null or
 * empty name and a null configuration, then writes the configuration to the debug log as indented
 * JSON. It then finds the plugin by case-insensitive name among AvailablePlugins and calls its
 * Apply. A new service instance is kept for each client session.
 */
namespace DRAREREX.Reporting.WebUI.ReportViewer.Settings
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.ServiceModel;
	using System.Web;
	using System.Web.Caching;
	using System.Web.Mvc;
	using System.Web.Routing;

	using DRAREREX.Reporting.Plugin;
	using DRAREREX.Reporting.Plugin.Settings;
	using DRAREREX.Logging;
	using DRAREREX.Intellect.DataTypes;
	using Newtonsoft.Json;
	using Newtonsoft.Json.Converters;

	/// <summary>
	/// Configuration service class
	/// </summary>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.PerSession)]
	public class ConfigurationService : IConfigurationService
	{
		#region Methods

		/// <summary>
		/// Save configuration for selected plugin
		/// </summary>
		/// <param name="pluginName">Plugin name</param>
		/// <param name="configuration">Configuration</param>
		public void Apply(string pluginName, PluginConfiguration configuration)
		{
			Guard.ArgumentNotNullOrEmpty(pluginName, "pluginName");
			Guard.ArgumentNotNull(configuration, "configuration");
			// Serialized only for logging; enums are written by name and dates in ISO format, so
			// the log stays readable.
			string json = JsonConvert.SerializeObject(configuration, Formatting.Indented, new StringEnumConverter(), new IsoDateTimeConverter());
			Log.Debug("ConfigurationService.Apply", new object[0]);
			Log.Debug(pluginName, new object[0]);
			Log.Debug("{0}", new object[] { json });
			// The name match ignores case, so "Reports" and "reports" find the same plugin; if
			// several match, the first one wins.
			var plugin =
				PluginFactory.PluginProvider.AvailablePlugins
					.Where(p => string.Equals(p.Name, pluginName, StringComparison.OrdinalIgnoreCase))
					.FirstOrDefault();
			if (plugin == null)
			{
				// An unknown plugin name makes the Guard helper throw KeyNotFoundException, which
				// carries the requested name.
				Guard.ThrowException(new KeyNotFoundException(string.Format("The plugin {0} not found.", pluginName)));
			}

			plugin.Apply(configuration);
		}

		#endregion
	}
}
