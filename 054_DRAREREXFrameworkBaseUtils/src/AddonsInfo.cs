/*
 * Exposes static helpers that each build a new AddonsInfo and ask it for the version string of one
 * named addon.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using garvito.ngp.Common;

namespace DRAREREX.Framework.BaseUtils
{
    public partial class AddonsInfo : ShellExecuter
    {
        /// <summary>
        /// Command name and argument string, kept static and read-only so every instance shares
        /// them.
        /// </summary>
        private static readonly string _fileName = "ngpsh";
        private static readonly string _arguments = "platformInfo collect";

        public AddonsInfo()
        {
        }

        public static string GetIpDriverPackVersion()
        {
            AddonsInfo addonsInfo = new AddonsInfo();
            return addonsInfo.GetAddonVersion("IPDriverPack");
        }

        public static string GetDetectorPackVersion()
        {
            AddonsInfo addonsInfo = new AddonsInfo();
            return addonsInfo.GetAddonVersion("DetectorPack");
        }
    }
}
