/*
 * Keeps one process-wide RepositoryManager that answers service requests for an IUnitTypeRegistry.
 * The first Get call builds it under a lock. Every add-on path is scanned in turn, and its .rep
 * files are parsed into a DeviceInfoRepository while that path's localization loads alongside.
 * Client localization data is added once all paths are done. Tests can install a prepared
 * repository through RepositoryManagerTestInitializer before Get is first called. Deinitialize
 * clears the instance, so the next Get or Initialize builds a new one.
 */
using System;
using System.Linq;
using Drarerex.Ngp.BusinessLayer.Configuration.Parser;
using garvito.ngp.Common.Logging;
using System.Collections.Generic;
using System.IO;
using System.Diagnostics;
using System.Threading.Tasks;
using garvito.ngp.Common;
using Drarerex.Ngp.BusinessLayer.Configuration.Parser.DynamicLocalization;
using Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl.ObjectModel;

namespace Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl
{
    public static class RepositoryManagerTestInitializer
    {
        public static bool Initialize(DeviceInfoRepository deviceInfoRepository)
        {
            return RepositoryManager.Initialize(deviceInfoRepository);
        }

        public static void Deinitialize()
        {
            RepositoryManager.Deinitialize();
        }
    }

    public class RepositoryManager : IConfigurationServiceProvider
    {
        /// <summary>
        /// Guards every read and write of _instance, so creation, test installation and clearing
        /// never overlap.
        /// </summary>
        private static object _lock = new object();
        private static RepositoryManager _instance = null;

        private readonly IUnitTypeRegistry _unitTypeRegistry;

        private RepositoryManager() : this(null)
        { }

        /// <summary>
        /// A null registry selects the loading branch. A given registry is used as is, with no pack
        /// loading and no client localization data added.
        /// </summary>
        private RepositoryManager(IUnitTypeRegistry r)
        {
            if (r == null)
            {
                var rep = new DeviceInfoRepository();
                foreach (var path in AddonPathHelper.Paths)
                {
                    Stopwatch watch = Stopwatch.StartNew();
                    Log.Debug("loading metadata pack from path {0}", path);
                    loadPackMetadata(rep, path);
                    watch.Stop();
                    Log.Debug("metadata pack from path {0} was loaded during {1} ms", path, watch.ElapsedMilliseconds);
                }
                _unitTypeRegistry = rep;
                addClientLocalizationData();
            }
            else
                _unitTypeRegistry = r;
        }

        /// <summary>
        /// Returns false and keeps the existing instance when one is already set. Passing null
        /// still builds an instance, through the constructor's default loading branch.
        /// </summary>
        internal static bool Initialize(DeviceInfoRepository deviceInfoRepository)
        {
            Log.Debug("Rep files repository manager initializing by test repository");
            bool result = false;
            lock (_lock)
            {
                if (_instance != null)
                {
                    Log.Warn("Rep files repository manager already initialized and ready to use. Deinitialize it before!");
                }
                else
                {
                    _instance = new RepositoryManager(deviceInfoRepository);
                    result = true;
                }
            }
            return result;
        }

        /// <summary>
        /// Construction runs inside the lock, so concurrent first callers wait for the whole disk
        /// load and all receive the same instance.
        /// </summary>
        public static IConfigurationServiceProvider Get()
        {
            RepositoryManager result = null;
            lock (_lock)
            {
                if (_instance == null)
                {
                    Log.Debug("Rep files repository manager initializing by default repo");
                    Stopwatch watch = Stopwatch.StartNew();
                    _instance = new RepositoryManager();
                    watch.Stop();
                    Log.Debug("Rep files repository manger was initialized during {0} ms", watch.ElapsedMilliseconds);
                }
                result = _instance;
            }
            return result;
        }

        internal static void Deinitialize()
        {
            lock (_lock)
            {
                _instance = null;
            }
        }

        /// <summary>
        /// A missing directory only logs a warning. A directory with no matching files returns
        /// before localization is loaded for it.
        /// </summary>
        private static void loadPackMetadata(DeviceInfoRepository deviceInfoRepository, string path)
        {
            if (!Directory.Exists(path))
            {
                Log.Warn("Could not load the metadata of pack. Directory \"{0}\" - not found.", path);
                return;
            }
            // Keeps names whose text after the last dot is exactly "rep", case-sensitive. "a.rep"
            // stays, while "a.repx" or "a.REP", which the search pattern can also return, are
            // dropped.
            var fileNames = new List<string>(Directory.GetFiles(path, "*.rep")).FindAll(f =>
            {
                int pos = f.LastIndexOf('.');
                return pos > 0 && ((pos = pos + 1) < f.Length ? f.Substring(pos) : string.Empty) == "rep";
            });
            if (fileNames.Count == 0)
                return;

            Log.Debug(string.Format("Gonna parse {0} *.rep files from {1}.", fileNames.Count, path));

            var tasks = new List<Action>();
            tasks.Add(() =>
            {
                Stopwatch watch = Stopwatch.StartNew();
                // RegisterDeviceInfo may be called from several threads at once here. A file that
                // fails to open or parse is logged and skipped without stopping the others.
                Parallel.ForEach(fileNames, fileName =>
                {
                    try
                    {
                        using (FileStream file = File.OpenRead(fileName))
                        {
                            deviceInfoRepository.RegisterDeviceInfo(file);
                        }
                    }
                    catch (Exception e)
                    {
                        Log.Error(e, "Device repository {0} skipped.", fileName);
                    }
                });
                watch.Stop();
                Log.Debug("parsing metadata for {0} finished during {1} ms", fileNames.Count, watch.ElapsedMilliseconds);
            });
            tasks.Add(() => DynamicLocalizationManager.Instance.LoadLocalization(path));
            // Parsing and localization loading for this path run side by side, and this call
            // returns only after both actions finish. Paths are therefore still processed one
            // after another.
            Parallel.ForEach(tasks, action => 
            {
                action();
            });
        }

        #region SERVICEPROVIDER прослойка для поставки информации с репозитория в классы из 1-й сборки

        /// <summary>
        /// Only IUnitTypeRegistry is served. Any other type logs a debug message and returns null,
        /// and a null type is rejected by the guard.
        /// </summary>
        public object GetService(Type serviceType)
        {
            GuardBl.ArgumentNotNull(serviceType, "serviceType");

            if (typeof(IUnitTypeRegistry) == serviceType)
                return UnitTypeRegistry;

            Log.Debug("Service {0} not found.", serviceType);
            return null;
        }

        public IUnitTypeRegistry UnitTypeRegistry
        {
            get
            {
                return _unitTypeRegistry;
            }
        }

        #endregion SERVICEPROVIDER

        /// <summary>
        /// Добавление данных для локализации, не зашитых в AVDet
        /// </summary>
        private void addClientLocalizationData()
        {
            AVDetectorUnit.AddClientLocalizationData(DynamicLocalizationManager.Instance);
        }
    }
}
