using DRAREREX.Application.BackupTool.Contracts;
using DRAREREX.Application.BackupTool.RootContainer;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Model;
using DRAREREX.Framework.Utility;
using System.Collections.Generic;

namespace DRAREREX.Application.BackupTool.RootCollection
{
    /// <summary>
    /// Backup tool root collection.
    /// </summary>
    internal class BackupRootCollection
        : BaseRootCollection<IBackupRootContainer>
    {
        /// <summary>
        /// Creates a new instance of <see cref="BackupRootCollection"/>.
        /// </summary>
        /// <param name="nodes">Connect nodes.</param>
        public BackupRootCollection(IEnumerable<ConnectionNode> nodes) : base(nodes)
        {
        }

        /// <summary>
        /// Creates appropriate root container.
        /// </summary>
        /// <param name="node">The node.</param>
        /// <returns>New backup root container.</returns>
        public override IBackupRootContainer CreateRootContainer(ConnectionNode node)
        {
            // Every connection node in the collection is wrapped in a backup root container, which
            // in turn creates its backup security manager.
            return new BackupRootContainer(node);
        }
    }
}
