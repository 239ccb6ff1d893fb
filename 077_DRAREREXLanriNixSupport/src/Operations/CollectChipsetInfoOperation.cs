/*
 * Runs a bundled CPU-information tool that writes an HTML report into the report folder. It picks
 * the 64-bit or the 32-bit executable to match the operating system. The executable is written
 * into the utility folder by the inherited CreateFileFromResource and launched through ProcessEx.
 * It is then deleted again, whatever the run returned.
 */
using System;
using System.Diagnostics;
using System.IO;
using DRAREREX.LanriNix.Support.Const;
using DRAREREX.Framework.UI.LocalizableResources;
using Support;

namespace DRAREREX.LanriNix.Support.Operations
{
    public class CollectChipsetInfoOperation : AbstractOperation
    {
        private const string PROCESS_PARAMS = "-html={0}";
        private const string CPUZ_X32_PROCESS_NAME = "cpuz_x32.exe";
        private const string CPUZ_X64_PROCESS_NAME = "cpuz_x64.exe";

        public CollectChipsetInfoOperation()
        {
            Description = StringResources.CollectChipsetInfoOperation_Desc;
        }

        protected override bool ExecuteOperation()
        {
            var result = false;
            // Environment.Is64BitOperatingSystem reports the operating system's bitness, not this
            // process's, so a 32-bit process on 64-bit Windows still picks cpuz_x64.exe.
            var processName = Environment.Is64BitOperatingSystem ? CPUZ_X64_PROCESS_NAME : CPUZ_X32_PROCESS_NAME;
            var file = Path.Combine(Locations.UtilityFolder, processName);

            // If the executable cannot be written, nothing is launched and the operation returns
            // false.
            if (CreateFileFromResource(file))
            {
                // The argument is "-html=" followed by the report-folder path ending in cpu_info,
                // passed through DecoratePathByQuoteIfNeeded before formatting.
                var processStartInfo = new ProcessStartInfo
                {
                    WorkingDirectory = Locations.ReportFolder,
                    Arguments = string.Format(PROCESS_PARAMS, DecoratePathByQuoteIfNeeded(Path.Combine(Locations.ReportFolder, "cpu_info"))),
                    FileName = file
                };

                using (var process = CurrentProcess = new ProcessEx(processStartInfo))
                {
                    result = CurrentProcess.StartEx(60000);
                }

                if (File.Exists(file))
                {
                    File.Delete(file);
                }
            }

            return result;
        }

    }
}
