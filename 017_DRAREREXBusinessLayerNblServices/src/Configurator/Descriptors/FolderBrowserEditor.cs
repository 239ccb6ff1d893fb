/*
 * Turns the shared file browser editor into a folder picker. The view hides the file filter and
 * does not offer creating a new file, and the controller is built with the folder filter
 * description. A result is accepted only when it is a FileInfo that is a directory, and the
 * browser lets the user select only directories that are not backward entries.
 */
using Norvivio.Bl.Config;
using DRAREREX.BusinessLayer.NblServices.Configurator.FileBrowser;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.FileBrowser;
using DRAREREX.Framework.UI.LocalizableResources;
using System.ComponentModel;
using System.Threading.Tasks;

namespace DRAREREX.BusinessLayer.NblServices.Configurator.Descriptors
{
    public class FolderBrowserEditor : FileBrowserEditor
    {
        protected override Task<FileInfo> GetResultAsync(FileBrowserController controller)
        {
            return controller.GetSelectedFolderAsync();
        }

        /// <summary>
        /// Null, a non-FileInfo value or a plain file all give false; only a directory passes.
        /// </summary>
        protected override bool Validate(object result)
        {
            var path = result as FileInfo;
            return path != null && path.IsDirectory;
        }

        protected override IFileBrowserView CreateFileBrowserView(IWinFormsControlsFactory controlsFactory)
        {
            var fileBrowserView = base.CreateFileBrowserView(controlsFactory);
            fileBrowserView.SelectedFileLabel = StringResources.FolderBrowserEditor_Folder;
            fileBrowserView.IsFileFilterVisible = false;
            fileBrowserView.CanCreateNewFile = false;
            return fileBrowserView;
        }

        protected override FileBrowserController CreateFileBrowserController(
            ITypeDescriptorContext? context,
            object value,
            IFileBrowserView view)
        {
            // The regex "^$" matches only the empty string. CanSelect reuses Validate and also
            // excludes entries whose IsBackward is true.
            return new FileBrowserController(
                view,
                value,
                FileSystem,
                StringResources.FolderBrowserAttributeCreator_FilterDescription,
                "^$")
            {
                CanSelect = file => Validate(file) && !file.IsBackward
            };
        }
    }
}
