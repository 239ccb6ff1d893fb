/*
 * Adds delete-local and delete-shared flags, both true by default, to the backup options.
 */
namespace DRAREREX.Application.BackupTool.Restore
{
    internal class RestoreParameters : BackupParameters
    {
        public bool DeleteLocal { get; set; } = true;

        public bool DeleteShared { get; set; } = true;

        public bool UseNgpsh { get; set; } = false;
    }
}
