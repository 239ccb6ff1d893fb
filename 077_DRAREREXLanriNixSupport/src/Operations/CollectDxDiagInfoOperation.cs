/*
 * Writes dxdiag.exe from resources into the utility folder and runs it. The report folder is the
 * working directory and the full path of DxDiag.txt is the only argument. The copied executable is
 * then deleted. The result is StartEx's value, or false when the executable could not be written.
 */
using System.Diagnostics;
using System.IO;
using DRAREREX.LanriNix.Support.Const;
using DRAREREX.Framework.UI.LocalizableResources;
using Support;

namespace DRAREREX.LanriNix.Support.Operations
{
    public class CollectDxDiagInfoOperation : AbstractOperation
    {
        private const string PROCESS_NAME = "dxdiag.exe";
        public CollectDxDiagInfoOperation()
        {
            Description = StringResources.CollectDxDiagInfoOperation_Desc;
        }

        protected override bool ExecuteOperation()
        {
            var result = false;
            var outputFile = Path.Combine(Locations.ReportFolder, "DxDiag.txt");
            var utilityFile = Path.Combine(Locations.UtilityFolder, PROCESS_NAME);

            if (CreateFileFromResource(utilityFile))
            {
                var processStartInfo = new ProcessStartInfo
                {
                    WorkingDirectory = Locations.ReportFolder,
                    Arguments = outputFile,
                    FileName = utilityFile
                };

                // The wrapper is stored in the inherited CurrentProcess as well as the local
                // variable, and StartEx is called through CurrentProcess; 60000 is passed as its
                // argument.
                using (var process = CurrentProcess = new ProcessEx(processStartInfo))
                {
                    result = CurrentProcess.StartEx(60000);
                }

                // Deletion runs after the process wrapper has been disposed, and whether or not
                // StartEx succeeded.
                if (File.Exists(utilityFile))
                {
                    File.Delete(utilityFile);
                }
            }

            return result;
        }
    }
}
