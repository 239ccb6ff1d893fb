/*
 * Starts the external license tool as a separate process, using a fixed Unix command or a resolved
 * utility executable depending on the platform.
 */
using System.Diagnostics;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.Utility.Portability;

namespace DRAREREX.Framework.Utility
{
    public static class LicenseToolLauncher
    {
        public static void Execute()
        {
            if (PortabilityUtils.IsRunUnderUnix)
            {
                startUnixLicenseTool();
                return;
            }

            var pathToExe = PathUtility.GetUtilityPath(GlobalConsts.LicenseToolFileName);
            var launcher = new ProcessLauncher(pathToExe, true, true);
            launcher.Start();
        }

        private static void startUnixLicenseTool()
        {
            // On Unix the tool is reached through a fixed executable with a command-line switch,
            // not through the utility path lookup.
            var startInfo = new ProcessStartInfo("/usr/bin/IntellectX", "--licensetool")
            {
                // Disable window display
                UseShellExecute = false,
                CreateNoWindow = true
            };

            // A failed start is logged and swallowed, so Execute returns normally even when the
            // tool cannot launch.
            try
            {
                Process.Start(startInfo);
            }
            catch (System.Exception e)
            {
                Log.Error(e, "Failed to start the license tool");
            }
        }
    }
}
