using DRAREREX.BusinessLayer.Contracts;

namespace DRAREREX.Application.BackupTool.Contracts
{
    /// <summary>
    /// The root container of the server the backup tool is logged in to.
    /// </summary>
    internal interface IBackupRootContainer : IBaseRootContainer
    {
    }
}
