/*
 * Returns the folder's parent, or null when there is no parent or the parent's path is empty,
 * which stops navigation there.
 */
using DRAREREX.BusinessLayer.Utility;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.FileBrowser;
using garvito.ngp.BusinessLayer;

namespace DRAREREX.Framework.UI.WinFormControls.FileBrowser
{
    public class LimitedNavigationStrategy : IFileBrowserNavigationStrategy
    {
        public RemoteFolder GetParentFolder(RemoteFolder folder)
        {
            var parent = folder.GetParent();
            return (parent is null || string.IsNullOrEmpty(parent.Path)) ? null : parent;
        }
    }
}
