/*
 * Narrows the file browser drop-down to folders. Validate accepts a result only when it is a
 * FileInfo marked as a directory. The view hides the file filter, labels its selection as a folder
 * and allows creating entries. The controller limits navigation and lets only directories that are
 * not a backward entry be selected.
 */
using Norvivio.Bl.Config;
using DRAREREX.BusinessLayer.NblServices.Configurator.FileBrowser;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.WinFormControls.FIleBrowser;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.FileBrowser;

namespace DRAREREX.Framework.UI.WinFormControls.Pickers
{
    public class FolderBrowserDropDown : FileBrowserDropDown
    {
        protected override bool Validate(object result)
        {
            // A null or non-FileInfo result gives false through the null-conditional and the
            // comparison with true.
            return (result as FileInfo)?.IsDirectory == true;
        }

        protected override FileBrowserView CreateFileBrowserView()
        {
            return new FileBrowserView
            {
                CanCreateNewFile = true,
                SelectedFileLabel = StringResources.FolderBrowserEditor_Folder,
                IsFileFilterVisible = false
            };
        }

        protected override FileBrowserController CreateFileBrowserController(IFileBrowserView view)
        {
            return new FileBrowserController(view, SelectedValue,
                FileSystem, FilterDescription, FilterExpression)
            {
                NavigationStrategy = new LimitedNavigationStrategy(FileSystem),
                CanSelect = file => Validate(file) && !file.IsBackward,
            };
        }
    }
}
