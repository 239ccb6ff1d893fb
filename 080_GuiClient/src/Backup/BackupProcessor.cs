/*
 * Builds an ngpsh command line that backs up to a JSON file, runs it, and returns the command's
 * output.
 */
using System;
using garvito.ngp.Common.Backup;

namespace GuiClient.Backup
{
    public class BackupProcessor : ProcessorBase<BackupParameters>, IBackupProcessor, IConfigProcessor
    {
        public BackupProcessor(BackupParameters parameters, string sponsorEndpoints) : base(parameters, sponsorEndpoints)
        {
        }

        public string DoWork()
        {

            // Each enabled flag appends a word that starts with a space. For example, WorkLocal
            // plus WorkLicense gives " local license". With no flag set the string stays empty.
            string backupParameters = string.Empty;
            if (Parameters.WorkLocal)
            {
                backupParameters += " local";
            }

            if (Parameters.WorkShared)
            {
                backupParameters += " shared";
            }

            if (Parameters.WorkLicense)
            {
                backupParameters += " license";
            }

            if (Parameters.WorkTickets)
            {
                backupParameters += " tickets";
            }

            // Backslashes in the file path become forward slashes and double quotes are removed,
            // so the path fits inside the quoted argument. For example, C:\bak\a.json becomes
            // C:/bak/a.json.
            string parameters = string.Format("-ORBDefaultInitRef corbaloc:{0} backup backupJson \"{1}\" {2} {3}", _sponsorEndpoints, Parameters.File.Replace("\\", "/").Replace("\"", string.Empty), Parameters.Host, backupParameters);
            string output = RunCommand("ngpsh", parameters, true);
            return output;
        }
    }
}
