using DRAREREX.Application.BackupTool.Contracts;
using DRAREREX.BusinessLayer.Security;

namespace DRAREREX.Application.BackupTool.RootContainer
{
    /// <summary>
    /// Backup tool security manager.
    /// </summary>
    internal class BackupSecurityManager
        : BaseSecurityManager<IBackupRootContainer>
    {
        /// <summary>
        /// Creates a new instance of <see cref="BackupSecurityManager"/>.
        /// </summary>
        /// <param name="root">Backup tool root container.</param>
        public BackupSecurityManager(IBackupRootContainer root) : base(root)
        {
        }
    }
}
