/*
 * Strategy contract that resolves a remote folder's parent for file-browser navigation.
 */
using garvito.ngp.BusinessLayer;

namespace DRAREREX.Framework.UI.Contracts.WinFormsControls.FileBrowser
{
    public interface IFileBrowserNavigationStrategy
    {
        RemoteFolder GetParentFolder(RemoteFolder folder);
    }
}
