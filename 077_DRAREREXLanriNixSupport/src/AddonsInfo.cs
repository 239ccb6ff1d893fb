using DRAREREX.Application.Common;
using Newtonsoft.Json.Linq;

namespace DRAREREX.LanriNix.Support {
    /// <summary>
    /// Информация об Addon-ах, кроме Report Info: VMDA plugin, DriverPack и т.д.
    /// </summary>
    internal partial class AddonsInfo : ShellExecutor {

        private static readonly string _fileName = "ngpsh";
        private static readonly string _arguments = "platformInfo collect";

        /// <summary>
        /// Запросить версию установленного IP Driver Pack-а. 
        /// </summary>
        public static string GetIpDriverPackVersion() {
            // Each query builds a fresh instance, so nothing is shared or cached between the IP
            // Driver Pack and Detector Pack lookups.
            return (new AddonsInfo()).GetAddonVersion("IPDriverPack");
        }

        /// <summary>
        /// Запросить версию установленного Detector Pack-a. 
        /// </summary>
        public static string GetDetectorPackVersion() {
            return (new AddonsInfo()).GetAddonVersion("DetectorPack");
        }
    }
}
