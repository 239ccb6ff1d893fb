/*
 * Holds the process-wide singleton that owns the unit type registry and the infra service.
 * Initialize builds it and loads device metadata (.rep files) and localization: from each addon
 * path, from a default driver pack when there are no addon paths, and from the detector pack in
 * every case. Instance throws until Initialize has run. Deinitialize disposes the infra service
 * and clears the singleton, and GetService resolves the two service types it holds.
 */
using System;
using System.IO;
using garvito.ngp.Common;

using garvito.ngp.Application;
using Drarerex.Ngp.BusinessLayer.Configuration.Parser;
using Drarerex.Ngp.BusinessLayer.Configuration.Parser.DeviceInfo;
using Drarerex.Ngp.BusinessLayer.Configuration.Parser.DynamicLocalization;

namespace Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl
{
    public class ServiceManager : IConfigurationServiceProvider
    {
        private const string LOCALIZATION_SEARCH_PATTERN = "*.rep.loc";
        private readonly IUnitTypeRegistry _unitTypeRegistry;
        private readonly InfraService _configurationService;

        /// <summary>
        /// The single instance; it is null before Initialize and after Deinitialize.
        /// </summary>
        private static ServiceManager _instance;

        private ServiceManager(IContainer container)
        {
            // The concrete repository stays in a local variable so that metadata can be registered
            // into it, while the field exposes only the registry interface.
            DeviceInfoRepository repository = new DeviceInfoRepository();
            _unitTypeRegistry = repository;
            _configurationService = new InfraService(container);

            foreach (string packPath in AddonPathHelper.Paths)
            {
                loadPackMetadata(repository, packPath);
            }

            // The fallback applies only when AddonPathHelper.Paths yields nothing.
            // Path.GetFullPath resolves the relative pack path against the current working
            // directory.
            if (!AddonPathHelper.Paths.GetEnumerator().MoveNext())
            {
                loadPackMetadata(repository, Path.GetFullPath("ipint.driverpack/v3.0.0.0"));
            }

            // The detector pack is loaded every time, after the driver packs.
            loadPackMetadata(repository, Path.GetFullPath("detectorpack/v3.0.0.0/"));
        }

        /// <summary>
        /// Takes a ready-made registry and loads no packs.
        /// </summary>
        private ServiceManager(IContainer container, IUnitTypeRegistry repository)
        {
            _unitTypeRegistry = repository;
            _configurationService = new InfraService(container);
        }

        /// <summary>
        /// Инициализация менеджера сервисов.
        /// </summary>
        /// <param name="container">Infra-контейнер.</param>
        internal static void Initialize(IContainer container)
        {
            // Disposes any existing instance first, so its infra service is released before it is
            // replaced.
            if (_instance != null)
            {
                Deinitialize();
            }
            _instance = new ServiceManager(container);
        }

        /// <summary>
        /// Деинициализация менеджера сервисов.
        /// </summary>
        internal static void Deinitialize()
        {
            // Requires an initialized instance, because a null _instance throws here; callers can
            // check IsInitialized first.
            _instance.Dispose();
            _instance = null;
        }

        /// <summary>
        /// Uses the supplied repository as the registry and skips all pack loading.
        /// </summary>
        internal static void Initialize(IContainer container, DeviceInfoRepository deviceInfoRepository)
        {
            _instance = new ServiceManager(container, deviceInfoRepository);
        }

        #region IServiceManager Members

        /// <summary>
        /// Проверяет, инициализирован ли менеджер сервисов..
        /// </summary>
        internal static bool IsInitialized
        {
            get { return _instance != null; }
        }

        /// <summary>
        /// Синглтон.
        /// </summary>
        public static IConfigurationServiceProvider Instance
        {
            get 
            {
                // Reading the field once into a local ensures that the null check and the return
                // see the same reference.
                var m = _instance;
                if (m == null)
                {
                    throw new InvalidOperationException("Service manager not initialized");
                }
                return m;
            }
        }

        #endregion

        /// <summary>
        /// Each .rep file is parsed on its own: a file that fails is reported and skipped while the
        /// remaining files still load, and the using block closes the stream either way. A missing
        /// directory is logged and loads nothing, including localization.
        /// </summary>
        private static void loadPackMetadata(DeviceInfoRepository deviceInfoRepository, string path)
        {
            if (Directory.Exists(path))
            {
                foreach(string file in Directory.GetFiles(path, "*.rep"))
                {
                    using (var fileStream = File.OpenRead(file))
                    {
                        try
                        {
                            deviceInfoRepository.RegisterDeviceInfo(fileStream);
                            LogBl.Debug("Metadata file {0} parsed.", file);
                        }
                        catch (Exception e)
                        {
                            GuardBl.RegisterException(e, string.Format("Metadata file {0} skipped.", file));
                            continue;
                        }
                    }
                }

                // The localization manager reads the culture subfolders of the pack itself.
                try
                {
                    // Localization is loaded once per pack, after all of its .rep files. A failure
                    // here is reported but does not undo the metadata already registered.
                    DynamicLocalizationManager.Instance.LoadLocalization(path);
                    LogBl.Debug("Localization of {0} parsed.", path);
                }
                catch (Exception e)
                {
                    GuardBl.RegisterException(e, string.Format("Localization of {0} skipped.", path));
                }
            }
            else
            {
                LogBl.Error("Could not load the metadata of pack. Directory \"{0}\" - not found.", path);
            }
        }

        #region IServiceProvider Members

        /// <summary>
        /// Matching uses exact type equality, so any other type, including a base type such as
        /// object, is logged and returns null.
        /// </summary>
        public object GetService(Type serviceType)
        {
            GuardBl.ArgumentNotNull(serviceType, "serviceType");
            if (typeof(IUnitTypeRegistry) == serviceType)
            {
                return UnitTypeRegistry;
            }
            else if (typeof(IInfraService) == serviceType)
            {
                return this.InfraService;
            }
            LogBl.Error("Service {0} not found.", serviceType);
            return null;
        }

        #endregion

        #region IDisposable Members

        public void Dispose()
        {
            // Only the infra service is disposed; the registry is left as it is.
            this.InfraService.Dispose();
        }

        #endregion

        public IUnitTypeRegistry UnitTypeRegistry
        {
            get
            {
                return _unitTypeRegistry;
            }
        }

        public IInfraService InfraService
        {
            get
            {
                return _configurationService;
            }
        }
    }
}
