using DRAREREX.BusinessLayer.Utility;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.FileBrowser;
using garvito.ngp.BusinessLayer;

namespace DRAREREX.Framework.UI.WinFormControls.FileBrowser
{
    public class UnlimitedNavigationStrategy : IFileBrowserNavigationStrategy
    {
        /// <summary>
        /// Returns whatever GetParent gives, with no check on the parent's path, unlike the limited
        /// strategy.
        /// </summary>
        public RemoteFolder GetParentFolder(RemoteFolder folder)
        {
            return folder.GetParent();
        }
    }
}
