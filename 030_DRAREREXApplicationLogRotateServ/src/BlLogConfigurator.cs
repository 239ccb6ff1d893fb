/*
 * Sets up log4net for the log rotate service by handing the base configurator the shared config
 * file found in the product's bin folder.
 */
using System.IO;
using garvito.ngp.Common.Logging;

namespace DRAREREX.Application.LogRotateService
{
    public class BlLogConfigurator : Log4NetLogConfigurator
    {
        private const string X_PATH_BASE = @"";

        public BlLogConfigurator(string productInstallDir) 
            : base(GetConfigFilePath(productInstallDir), X_PATH_BASE)
        {
        }

        /// <summary>
        /// Static so it can be called in the base constructor argument; for example, "C:\Prod"
        /// yields "C:\Prod\bin\" plus the common config file name.
        /// </summary>
        private static string GetConfigFilePath(string productInstallDir)
        {
            return Path.Combine(productInstallDir, "bin", Log.GetCommonConfigFileName());
        }
    }
}
