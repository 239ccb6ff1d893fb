/*
 * Exposes publicly the initialization, state check and teardown of ServiceManager, whose matching
 * members are internal, so code outside the assembly can manage the singleton.
 */
using garvito.ngp.Application;
using Drarerex.Ngp.BusinessLayer.Configuration.Parser;

namespace Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl
{
    public static class ServiceManagerFactory
    {
        #region IServiceManager Members

        public static bool IsInitialized
        {
            get { return ServiceManager.IsInitialized; }
        }

        /// <summary>
        /// Disposes any earlier instance and loads the metadata packs.
        /// </summary>
        public static void Initialize(IContainer container)
        {
            ServiceManager.Initialize(container);
        }

        public static void Initialize(IContainer container, DeviceInfoRepository deviceInfoRepository)
        {
            // Uses the given repository and loads no packs.
            ServiceManager.Initialize(container, deviceInfoRepository);
        }

        public static void Deinitialize()
        {
            ServiceManager.Deinitialize();
        }

        #endregion
    }
}
