/*
 * Chooses where a service's log level and rolling settings come from. Configs flagged as settings
 * sources are tried first, primaries before fallbacks, and the first one that reads without error
 * wins. When no config is flagged, the log levels of all configs are merged and every readable
 * rolling setting is returned.
 */
using System.Collections.Generic;
using System.Linq;
using System;
using DRAREREX.Framework.BaseUtils.Logging;

namespace DRAREREX.Application.LogRotateService
{
    public static class SettingsSourceReader
    {
        public static ELogLevel ReadLogLevel(Config[] configs)
        {
            var settingsSources = getSettingsSources(configs).ToArray();
            // In the merge branch, an exception from any configurator is not caught here.
            return settingsSources.Length != 0 
                ? readFirstLogLevel(settingsSources)
                : LogLevelHelpers.AggregateLogLevels(configs.Select(c => c.logConfigurator.GetLogLevel()));
        }

        /// <summary>
        /// This is an iterator, so configurators are read only when the result is enumerated; with
        /// sources it yields at most one item, possibly none.
        /// </summary>
        public static IEnumerable<LogRollingSettings> ReadRollingSettingsForService(Config[] configs)
        {
            var sources = getSettingsSources(configs).ToArray();
            if (sources.Length != 0)
            {
                var settings = readFirstRollingSettings(sources);

                if (!LogRollingSettings.IsDummy(settings))
                    yield return settings;

                yield break;
            }

            foreach (var config in configs)
            {
                var settings = tryReadRollingSettings(config);

                if (!LogRollingSettings.IsDummy(settings))
                    yield return settings;
            }
        }

        private static IEnumerable<Config> getSettingsSources(Config[] configs)
        {
            // Example: configs A (fallback) and B (primary) give the order B, A; a config with
            // both flags appears twice.
            return configs.Where(c => c.UseAsSettingsSource).
                Concat(configs.Where(c => c.UseAsSettingsSourceFallback));
        }

        private static ELogLevel readFirstLogLevel(IEnumerable<Config> sources)
        {
            foreach (var source in sources)
            {
                try
                {
                    return source.logConfigurator.GetLogLevel();
                }
                catch (Exception ex)
                {
                    Log.Error(ex, string.Format("Cannot read log level from {0}", source.logConfigurator));
                }
            }
            
            Log.Error("Cannot read log level from any client config.");
            // Reached only when every source threw.
            return ELogLevel.Unknown;
        }

        private static LogRollingSettings readFirstRollingSettings(IEnumerable<Config> sources)
        {
            foreach (var config in sources)
            {
                var cfg = tryReadRollingSettings(config);
                if (!LogRollingSettings.IsDummy(cfg))
                    return cfg;
            }

            Log.Error("Cannot read rolling settings from any client config.");
            return LogRollingSettings.Dummy;
        }

        /// <summary>
        /// Turns any read failure into the dummy value, so one broken configurator does not stop
        /// the loops above.
        /// </summary>
        private static LogRollingSettings tryReadRollingSettings(Config config)
        {
            try
            {
                return config.logConfigurator.GetRollingSettings();
            }
            catch (Exception ex)
            {
                Log.Error(ex, string.Format("Cannot read rolling settings from {0}", config.logConfigurator));
                return LogRollingSettings.Dummy;
            }
        }
    }
}
