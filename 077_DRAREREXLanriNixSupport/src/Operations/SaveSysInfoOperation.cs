/*
 * Runs msinfo32 from the common files folder to save sysinfo.nfo into the report folder, limited
 * to the categories listed in the arguments. The step's result is StartEx's result for a 300 000
 * ms limit. Both paths are quoted when needed, since they may contain spaces.
 */
using Support;
using System.Diagnostics;
using DRAREREX.LanriNix.Support.Const;
using System.IO;
using DRAREREX.Framework.UI.LocalizableResources;

namespace DRAREREX.LanriNix.Support.Operations
{
    public class SaveSysInfoOperation : AbstractOperation
    {
        public SaveSysInfoOperation()
        {
            Description = StringResources.SaveSysInfoOperation_Desc;
        }

        protected override bool ExecuteOperation()
        {
            var startInfo = new ProcessStartInfo(
                DecoratePathByQuoteIfNeeded(Path.Combine(Locations.CommonFilesDir, "Microsoft Shared\\MSInfo\\msinfo32.exe")),
                createAtributesForMsInfo());

            using (CurrentProcess = new ProcessEx(startInfo))
                return CurrentProcess.StartEx(300000);
        }

        private static string createAtributesForMsInfo()
        {
            return "/nfo " + DecoratePathByQuoteIfNeeded(Path.Combine(Locations.ReportFolder, "sysinfo.nfo")) + " /categories +Components+Resources+SWEnv-SWEnvProgramGroup+InternetSettings";
        }
    }
}
