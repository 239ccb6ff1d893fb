/*
 * Navigation strategy that gets a folder's parent from the remote file system but treats a parent
 * with an empty path as no parent, so the browser cannot climb to the root.
 */
using DRAREREX.BusinessLayer.Contracts.Configurator;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.Contracts.Services;
using System.Threading.Tasks;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.FileBrowser;

namespace DRAREREX.BusinessLayer.NblServices.Configurator.FileBrowser
{
    public class LimitedNavigationStrategy : IFileBrowserNavigationStrategy
    {
        private readonly INodeRemoteFileSystem _fileSystem;

        public LimitedNavigationStrategy(INodeRemoteFileSystem fileSystem)
        {
            _fileSystem = fileSystem;
        }

        public async Task<Norvivio.Bl.Config.FileInfo> GetParentFolderAsync(Norvivio.Bl.Config.FileInfo folder)
        {
            Norvivio.Bl.Config.FileInfo parent = null;
            try
            {
                if (folder.ParentPath != null)
                {
                    parent = await _fileSystem.GetFileAsync(folder.ParentPath);
                }
            }
            catch
            {
                
            }
            // Lookup errors are swallowed. A missing ParentPath, a null parent or a parent with an
            // empty Path all yield null, which means no parent.
            return parent != null && !string.IsNullOrEmpty(parent.Path) ? parent : null;
        }

    }

}
