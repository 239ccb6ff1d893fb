/*
 * File-browser editor for choosing an audio file. It browses the file system of the host behind
 * the edited descriptor, navigates without limits and does not allow creating a new file. The
 * chosen file's path is the result; with no selection the result is an empty string, which
 * Validate rejects.
 */
namespace DRAREREX.System.Configuration.Controllers.Devices.Descriptors
{
    using global::System.ComponentModel;
    using Archives.Descriptors;
    using Framework.UI.Contracts.WinFormsControls.FileBrowser;
    using Framework.UI.LocalizableResources;
    using Framework.UI.WinFormControls.FileBrowser;
    using garvito.ngp.BusinessLayer;

    public class AudioFileBrowserEditor : FileBrowserEditor
    {
        protected override bool CanCreateNewFile
        {
            get { return false; }
        }

        protected override IFileBrowserNavigationStrategy NavigationStrategy
        {
            get { return new UnlimitedNavigationStrategy(); }
        }

        protected override object GetResult(FileBrowserController controller)
        {
            RemoteFile selectedFile = controller.GetSelectedFile();
            // No selection yields an empty string, not null, and Validate then returns false for
            // it.
            if (selectedFile == null)
                return string.Empty;

            return selectedFile.Path;
        }

        protected override bool Validate(object result)
        {
            var selectedPath = result as string;

            return !string.IsNullOrEmpty(selectedPath);
        }

        protected override RemoteFolder GetRootFolder(ITypeDescriptorContext context, object fileSystemObject)
        {
            var typeDescriptor = context.Instance as IHostableTypeDescriptor;
            // An instance that is not an IHostableTypeDescriptor has no host file system, so no
            // root folder is given.
            if (typeDescriptor == null)
                return null;

            return typeDescriptor.Host.FileSystem;
        }
    }
}
