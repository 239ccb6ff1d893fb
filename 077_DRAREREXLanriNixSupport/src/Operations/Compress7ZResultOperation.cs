/*
 * Packs the whole report folder into one archive at the path given to the constructor, using
 * 7za.exe from the utility folder. The operation succeeds only when the tool reports success and
 * the archive file exists afterwards.
 */
using System.Diagnostics;
using System.IO;
using DRAREREX.LanriNix.Support.Const;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.LocalizableResources;
using Support;

namespace DRAREREX.LanriNix.Support.Operations
{
    public class Compress7ZResultOperation : AbstractOperation
    {
        readonly string _filePath;

        public Compress7ZResultOperation(string filePath)
        {
            // Guard.ArgumentNotNullOrEmpty returns the checked value, so a null or empty path is
            // rejected at construction rather than at run time.
            _filePath = Guard.ArgumentNotNullOrEmpty(filePath, "filePath");
            Description = StringResources.Compress7ZResultOperation_Desc;
        }

        protected override bool ExecuteOperation()
        {
            var result = false;
            // Removing an earlier archive first means the File.Exists check after the run can only
            // be satisfied by a file this run produced.
            if (File.Exists(_filePath))
            {
                File.Delete(_filePath);
            }

            var exeFile = Path.Combine(Locations.UtilityFolder, "7za.exe");

            // If 7za.exe is absent, no process runs and false is returned without a log entry.
            if (File.Exists(exeFile))
            {
                // For 7za, "a" adds to the archive, -mx1 selects the lowest compression level and
                // -r recurses into the report folder's subfolders.
                var processStartInfo = new ProcessStartInfo(
                    exeFile,
                    "a \"" + _filePath + "\" \"" + Locations.ReportFolder + "\" -mx1 -r");

                using (var process = CurrentProcess = new ProcessEx(processStartInfo))
                {
                    // int.MaxValue is passed here, where the other operations pass 60000; both
                    // StartEx and the archive's existence must hold for success.
                    result = CurrentProcess.StartEx(int.MaxValue) && File.Exists(_filePath);
                    if (!result)
                    {
                        Log.Error($"The compressing operation was completed with result code: {CurrentProcess.ProcessExitCode}");
                    }
                }
            }

            return result;
        }
    }
}
