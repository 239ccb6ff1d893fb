/*
 * Creates the temp folder and every working subfolder that the other operations write into. The
 * operation is marked hidden and has no description.
 */
using System.IO;
using DRAREREX.LanriNix.Support.Const;

namespace DRAREREX.LanriNix.Support.Operations
{
    public class CreateTempDirectoryOperation : AbstractOperation
    {
        public CreateTempDirectoryOperation()
        {
            IsHidden = true;
        }

        protected override bool ExecuteOperation()
        {
            // CreateDirectory also creates missing parent folders and does nothing for a folder
            // that already exists, so repeated runs succeed. Any I/O failure propagates.
            Directory.CreateDirectory(Locations.TempFolder);
            Directory.CreateDirectory(Locations.UtilityFolder);
            Directory.CreateDirectory(Locations.ReportFolder);
            Directory.CreateDirectory(Locations.ConfigFolder);
            Directory.CreateDirectory(Locations.DictionaryLocalFolder);
            Directory.CreateDirectory(Locations.DictionarySharedFolder);
            Directory.CreateDirectory(Locations.SupportLogsFolder);
            Directory.CreateDirectory(Locations.SupportSharedDatabaseFolder);
            Directory.CreateDirectory(Locations.SupportTicketsFolder);
            Directory.CreateDirectory(Locations.SupportDumpsFolder);
            Directory.CreateDirectory(Locations.SupportFileVersionsCheckingFolder);

            return true;
        }
    }
}
