/*
 * Limits parent navigation so a file browser cannot climb above the root folder given at
 * construction.
 */
using DRAREREX.BusinessLayer.Utility;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.FileBrowser;
using garvito.ngp.BusinessLayer;

namespace DRAREREX.Framework.UI.WinFormControls.FileBrowser
{
    public class NobackNavigationStrategy : IFileBrowserNavigationStrategy
    {
        private RemoteFolder _root;

        public NobackNavigationStrategy(RemoteFolder root)
        {
            _root = root;
        }

        public RemoteFolder GetParentFolder(RemoteFolder folder)
        {
            // Comparison is by path string, so any folder whose path equals the root's counts as
            // root.
            return folder.Path == _root.Path ? null : folder.GetParent();
        }
    }
}
