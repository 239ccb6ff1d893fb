/*
 * Finds the parent folder for a file browser working over a remote node file system. Upward
 * navigation stops at a fixed root folder, and the parent's details are fetched from the remote
 * file system on each request.
 */
using System;
using System.Threading.Tasks;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Configurator;
using DRAREREX.BusinessLayer.Contracts.Services;
using Norvivio.Bl.Config;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.FileBrowser;
using FileInfo = Norvivio.Bl.Config.FileInfo;

namespace DRAREREX.BusinessLayer.NblServices.Configurator.FileBrowser
{
    public class NobackNavigationStrategy : IFileBrowserNavigationStrategy
    {
        public NobackNavigationStrategy(string rootFolderPath, INodeRemoteFileSystem fileSystem, string user = null, string password = null)
        {
            _rootFolderPath = rootFolderPath;
            _user = user;
            _password = password;
            _fileSystem = fileSystem;
        }

        public async Task<FileInfo> GetParentFolderAsync(FileInfo folder)
        {
            // Returns null when the folder is exactly the root path (ordinal string equality, with
            // no trimming) or has no parent path; for example, with root "/data", folder "/data"
            // yields null while "/data/x" fetches "/data".
            var result = folder.Path == _rootFolderPath || folder.ParentPath == null ? null :
                            await _fileSystem.GetFileAsync(folder.ParentPath).ConfigureAwait(false);
            return result;
        }

        private string _rootFolderPath;
        private string _user;
        private string _password;
        private readonly INodeRemoteFileSystem _fileSystem;
    }
}
