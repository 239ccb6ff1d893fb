/*
 * Writes portqry.exe from resources into the utility folder, runs it to list local ports into
 * ports.txt in the report folder, and deletes the executable afterwards. The result is StartEx's
 * value, or false if the executable could not be written.
 */
using System.Diagnostics;
using System.IO;
using DRAREREX.LanriNix.Support.Const;
using DRAREREX.Framework.UI.LocalizableResources;
using Support;

namespace DRAREREX.LanriNix.Support.Operations
{
    public class CollectNetworkPortOperation : AbstractOperation
    {
        public CollectNetworkPortOperation()
        {
            Description = StringResources.CollectNetworkPortOperation_Desc;
        }

        protected override bool ExecuteOperation()
        {
            var result = false;
            var file = Path.Combine(Locations.UtilityFolder, "portqry.exe");

            if (CreateFileFromResource(file))
            {
                // The executable path and the output path are each wrapped in double quotes, so a
                // path with spaces stays one argument: -local -l "<report folder>\ports.txt" -v.
                var processStartInfo = new ProcessStartInfo("\"" + file + "\"",
                    "-local -l \"" + Path.Combine(Locations.ReportFolder, "ports.txt") + "\" -v");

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
