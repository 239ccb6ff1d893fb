/*
 * Gives the file browser a file-picking mode. Files cannot be created, and only a RemoteFile is
 * accepted as the result.
 */
using DRAREREX.System.Configuration.Controllers.Archives.Descriptors;

namespace DRAREREX.System.Configuration.Controllers.Devices.Descriptors
{
    using global::System.ComponentModel;

    using DRAREREX.Framework.UI.WinFormControls.FileBrowser;

    using garvito.ngp.BusinessLayer;

    public class RemoteFileBrowserEditor : FileBrowserEditor
    {
        protected override bool CanCreateNewFile
        {
            get
            {
                return false;
            }
        }

        protected override object GetResult(FileBrowserController controller)
        {
            return controller.GetSelectedFile();
        }

        protected override bool Validate(object result)
        {
            return result is RemoteFile;
        }

        /// <summary>
        /// The property's path is resolved to a RemoteFile, which is then passed to the inherited
        /// GetRootFolder in place of the string. An empty value, a missing file system, or an
        /// exception during the lookup returns the file system's root with an empty item name.
        /// </summary>
        protected override RemoteFolder GetRootFolder(ITypeDescriptorContext context, object fileSystemObject, out string elentName)
        {
            elentName = string.Empty;
            var fileSystem = GetFileSystem(context);
            if (fileSystem != null && fileSystemObject != null && fileSystemObject.ToString() != string.Empty)
            {
                try
                {
                    RemoteFile file = fileSystem.GetFile(fileSystemObject.ToString());
                    return base.GetRootFolder(context, file, out elentName);
                }
                catch
                {
                }
            }

            return fileSystem;
        }
    }
}
