/*
 * Builds and caches ILogger wrappers around log4net loggers, and configures log4net once when
 * constructed. If the application's config file exists, the constructor loads it with file
 * watching; otherwise it uses the default XML configuration. Any failure is logged through the APP
 * logger. Loggers are cached in a concurrent dictionary, keyed by the type's full name for type
 * lookups and by the given name otherwise.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using log4net;
using log4net.Config;

namespace DRAREREX.Framework.BaseUtils.Logging
{
    public class Log4NetLoggerFactoryAdapter : ILoggerFactoryAdapter
    {
        private readonly ConcurrentDictionary<string, ILogger> _cachedLoggers = new ConcurrentDictionary<string, ILogger>();

        public Log4NetLoggerFactoryAdapter()
        {
            Exception configEx = null;
            try
            {
                var configurationPath = AppDomain.CurrentDomain.SetupInformation.ConfigurationFile;
                if (!string.IsNullOrEmpty(configurationPath) && File.Exists(configurationPath))
                {
                    XmlConfigurator.ConfigureAndWatch(new FileInfo(configurationPath));
                }
                else
                {
                    XmlConfigurator.Configure();
                }
            }
            catch (Exception ex)
            {
                configEx = ex;
            }

            if (configEx != null)
            {
                GetLogger("APP").Error(configEx, "Error during log4net loading");
            }
        }

        public ILogger GetLogger<T>()
        {
            return GetLogger(typeof(T));
        }

        public ILogger GetLogger<T>(T context)
        {
            // A Type passed as context is used directly, so GetLogger(typeof(X)) and
            // GetLogger<X>() share one logger instead of getting one for the Type's runtime class.
            var type = context as Type;
            if (type != null)
            {
                return GetLogger(type);
            }
            return GetLogger(context.GetType());
        }

        public ILogger GetLogger(Type type)
        {
            // The cache key is the full name, but log4net looks the logger up by the short Name.
            // Two types with the same name in different namespaces therefore get separate wrappers
            // over the same log4net logger.
            return getLoggerInternal(type.FullName, _ => new Log4NetLogger(LogManager.GetLogger(type.Name)));
        }

        public ILogger GetLogger(string key = "APP")
        {
            return getLoggerInternal(key, name => new Log4NetLogger(LogManager.GetLogger(name)));
        }

        public void Shutdown()
        {
            LogManager.Shutdown();
            // Clearing the cache after shutdown makes later calls create new wrappers.
            _cachedLoggers.Clear();
        }

        private ILogger getLoggerInternal(string key, Func<string, ILogger> factoryMethod)
        {
            // Under a race GetOrAdd may run the factory more than once, but only one wrapper is
            // stored and returned.
            return _cachedLoggers.GetOrAdd(key, factoryMethod);
        }
    }
}
