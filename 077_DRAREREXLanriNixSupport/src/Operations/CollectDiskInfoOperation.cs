/*
 * Writes the text returned by DrivesReport.GetReport into drives_defrag_info.txt in the report
 * folder. Any exception while opening or writing is logged as a warning and turned into a false
 * result rather than thrown.
 */
using System;
using System.IO;
using DRAREREX.LanriNix.Support.Const;
using DRAREREX.Framework.UI.LocalizableResources;

namespace DRAREREX.LanriNix.Support.Operations
{
    public class CollectDiskInfoOperation : AbstractOperation
    {
        public CollectDiskInfoOperation()
        {
            Description = StringResources.CollectDefragInfoOperation_Desc;
        }

        protected override bool ExecuteOperation()
        {
            var file = Path.Combine(Locations.ReportFolder, "drives_defrag_info.txt");

            try
            {
                // The false argument makes the writer overwrite an existing file instead of
                // appending to it.
                using (var sw = new StreamWriter(file, false))
                {
                    sw.AutoFlush = true;
                    sw.WriteLine(DrivesReport.GetReport());
                    sw.Close();
                    return true;
                }
            }
            catch (Exception ex)
            {
                Log.Warn(ex, "Can not collect info about drives.");
            }

            return false;
        }
    }
}
