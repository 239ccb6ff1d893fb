/*
 * Removes the report folder and the utility folder recursively, including all their contents, and
 * returns true.
 */
using System.IO;
using DRAREREX.LanriNix.Support.Const;
using DRAREREX.Framework.UI.LocalizableResources;

namespace DRAREREX.LanriNix.Support.Operations
{
    public class DeleteTempFilesOperation : AbstractOperation
    {
        public DeleteTempFilesOperation()
        {
            Description = StringResources.DeleteTempFilesOperation_Desc;
        }

        protected override bool ExecuteOperation()
        {
            // The existence checks avoid a DirectoryNotFoundException when a folder was never
            // created or is already gone.
            if (Directory.Exists(Locations.ReportFolder))
            {
                Directory.Delete(Locations.ReportFolder, true);
            }

            //remove utility folder
            if (Directory.Exists(Locations.UtilityFolder))
            {
                Directory.Delete(Locations.UtilityFolder, true);
            }

            return true;
        }
        
    }
}
