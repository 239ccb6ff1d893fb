/*
 * The base for registry-collecting steps. ExportData runs regedit /e to write one key into a named
 * file in the report folder, and returns StartEx's result for a 60 000 ms limit.
 */
using Support;
using DRAREREX.LanriNix.Support.Const;
using System.Diagnostics;
using System.IO;

namespace DRAREREX.LanriNix.Support.Operations.ReestrOperation
{
    public abstract class AbstractRegistryOperation : AbstractOperation
    {
        protected bool ExportData(string sectionName, string fileName)
        {
            var startInfo = new ProcessStartInfo("regedit.exe",
                "/e \"" + Path.Combine(Locations.ReportFolder, fileName) + "\" " + sectionName);

            using (CurrentProcess = new ProcessEx(startInfo))
                return CurrentProcess.StartEx(60000);
        }
    }
}
