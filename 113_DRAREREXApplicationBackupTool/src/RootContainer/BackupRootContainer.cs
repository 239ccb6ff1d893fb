using DRAREREX.Application.BackupTool.Contracts;
using DRAREREX.BusinessLayer.Contracts.Security;
using DRAREREX.BusinessLayer.Model;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Application.BackupTool.RootContainer
{
    /// <summary>
    /// Backup tool root container.
    /// </summary>
    internal class BackupRootContainer
        : BaseRootContainer, IBackupRootContainer
    {
        /// <summary>
        /// Creates a new instance of <see cref="BackupRootContainer"/>.
        /// </summary>
        /// <param name="connectionNode">Connection node.</param>
        public BackupRootContainer(ConnectionNode connectionNode)
            : base(connectionNode)
        {
        }

        /// <summary>
        /// Creates securiity manager.
        /// </summary>
        /// <returns>Creates backup securiity manager.</returns>
        protected override IBaseSecurityManager CreateSecurityManager()
        {
            // Each backup root container gets its own backup-specific security manager bound to
            // that container.
            return new BackupSecurityManager(this);
        }
    }
}
