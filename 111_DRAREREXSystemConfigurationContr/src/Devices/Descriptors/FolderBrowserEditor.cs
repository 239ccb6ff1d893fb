/*
 * Gives the file browser a folder-picking mode. Files cannot be created, navigation is not
 * limited, and only a RemoteFolder is accepted as the result. The browser opens on the parent of
 * the folder already in the property, with that folder marked as the current item.
 */
using DRAREREX.System.Configuration.Controllers.Archives.Descriptors;

namespace DRAREREX.System.Configuration.Controllers.Devices.Descriptors
{
    using global::System.ComponentModel;

    using DRAREREX.BusinessLayer.Utility;
    using DRAREREX.Framework.UI.Contracts.WinFormsControls.FileBrowser;
    using DRAREREX.Framework.UI.WinFormControls.FileBrowser;

    using garvito.ngp.BusinessLayer;

    public class FolderBrowserEditor : FileBrowserEditor
    {
        protected override bool CanCreateNewFile
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// A new strategy object is returned on each read.
        /// </summary>
        protected override IFileBrowserNavigationStrategy NavigationStrategy
        {
            get
            {
                return new UnlimitedNavigationStrategy();
            }
        }

        protected override object GetResult(FileBrowserController controller)
        {
            return controller.GetSelectedFolder();
        }

        protected override bool Validate(object result)
        {
            return result is RemoteFolder;
        }

        /// <summary>
        /// Example: if the value names folder "Cam1" inside "Video", itemName becomes "Cam1" and
        /// "Video" is returned. An empty value, a missing file system, or an exception from the
        /// lookup leaves itemName empty and starts the browser at the file system's root.
        /// </summary>
        protected override RemoteFolder GetRootFolder(ITypeDescriptorContext context, object fileSystemObject, out string itemName)
        {
            itemName = string.Empty;
            var fileSystem = GetFileSystem(context);
            if (fileSystem != null && fileSystemObject != null && fileSystemObject.ToString() != string.Empty)
            {
                try
                {
                    var root = fileSystem.GetFolder(fileSystemObject.ToString());
                    // A null result leaves the file-system root in place as the fallback.
                    fileSystem = root ?? fileSystem;
                    if (root != null)
                    {
                        itemName = root.GetName();
                        return root.Parent;
                    }
                }
                catch
                {
                }
            }

            return fileSystem;
        }
    }
}
