/*
 * Navigation strategy that allows climbing to the root. A folder with a parent path gets that
 * parent from the file system. A folder without one but with a path gets an empty FileInfo as its
 * root. An empty path has no parent.
 */
using DRAREREX.BusinessLayer.Contracts.Configurator;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.Contracts.Services;
using DRAREREX.Framework.Utility;
using System.Threading.Tasks;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.FileBrowser;

namespace DRAREREX.BusinessLayer.NblServices.Configurator.FileBrowser
{
    public class UnlimitedNavigationStrategy : IFileBrowserNavigationStrategy
    {
        private readonly INodeRemoteFileSystem _fileSystem;

        public UnlimitedNavigationStrategy(INodeRemoteFileSystem fileSystem)
        {
            _fileSystem = fileSystem;
        }

        public async Task<Norvivio.Bl.Config.FileInfo> GetParentFolderAsync(Norvivio.Bl.Config.FileInfo folder)
            => folder.ParentPath.IsNullOrEmpty() ? folder.Path.IsNullOrEmpty() ? null : new Norvivio.Bl.Config.FileInfo() : await _fileSystem.GetFileAsync(folder.ParentPath);
    }
}
