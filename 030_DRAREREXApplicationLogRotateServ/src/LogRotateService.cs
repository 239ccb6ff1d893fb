using System;
using DRAREREX.Framework.BaseUtils.Logging;

namespace DRAREREX.Application.LogRotateService
{
    /// <summary>
    /// The Windows service that moves and archives the logs by the settings in config.xml. It reads
    /// them when it starts, so saved settings take effect after a restart.
    /// </summary>
    public static class LogRotateService
    {
        public const string ServiceName = "DRAREREX_LogRotate_Service";

        /// <summary>
        /// A service that can't be restarted is logged; the settings stay saved.
        /// </summary>
        public static void RestartMe()
        {
            var serviceController = new SimpleServiceController(ServiceName);
            try
            {
                serviceController.StopAndWait();
                serviceController.StartAndWait();
            }
            catch (Exception e)
            {
                Log.Error(e, "Can't restart the service '{0}'", ServiceName);
            }
        }
    }
}
