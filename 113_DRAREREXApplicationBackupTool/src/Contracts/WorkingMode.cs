/*
 * Lists the five modes in which the tool can run.
 */
namespace DRAREREX.Application.BackupTool.Contracts
{
    public enum WorkingMode
    {
        Revert,
        RevertShd,
        Backup,
        Restore,
        Rename
    }
}
