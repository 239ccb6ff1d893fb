/*
 * Provides a property-grid drop-down editor for picking a remote file and storing its path as a
 * string. EditValue finds the file system named by the property's FileSystemAttribute and opens
 * the browser at the parent of the current value when that value names an existing file. On OK it
 * turns the validated selection into a forward-slash path. Subclasses can change file creation,
 * navigation, how the selection is read, what counts as valid, and where browsing starts.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Linq;
using DRAREREX.BusinessLayer.Utility;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.FileBrowser;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;
using DRAREREX.Framework.UI.WinFormControls.FileBrowser;
using garvito.ngp.BusinessLayer;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace DRAREREX.System.Configuration.Controllers.Archives.Descriptors
{
    public class FileBrowserEditor : UITypeEditor
    {
        protected virtual bool CanCreateNewFile { get { return true; } }

        protected virtual IFileBrowserNavigationStrategy NavigationStrategy { get { return new UnlimitedNavigationStrategy(); } }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            object result = value;
            // Without an instance, an editor service or a root folder, the value is handed back
            // unchanged, so the property keeps what it had.
            if (context.Instance == null) { return result; }

            var editorService = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
            if (editorService == null) { return result; }

            string itemName;
            RemoteFolder fileSystem = GetRootFolder(context, value, out itemName);
            if (fileSystem == null) { return result; }

					// A FileBrowserFilterAttribute on the property, if present, passes its
					// description and expression on to the controller.
					FileBrowserFilterAttribute filter = context.PropertyDescriptor.Attributes[typeof(FileBrowserFilterAttribute)] as FileBrowserFilterAttribute;
					FileBrowserView control = new FileBrowserView();
					FileBrowserController controller = filter != null
							? new FileBrowserController(control, fileSystem, itemName, CanCreateNewFile, NavigationStrategy, filter.FilterDescription, filter.FilterExpression)
							: new FileBrowserController(control, fileSystem, itemName, CanCreateNewFile, NavigationStrategy);
					var dropDownControl = new FormControl(control) { BackColor = global::System.Drawing.Color.FromKnownColor(KnownColor.Control), AllowDialogResultOk = true };
					// The handler writes into the captured result, which is returned once
					// DropDownControl comes back; if Validate rejects the selection, it returns
					// before CloseDropDown and result keeps the incoming value.
					EventHandler<CloseEventArgs> closedHandler = (sender, e) =>
					{
							if (e.DialogResult == DialogResult.OK)
							{
									object controllerResult = GetResult(controller);
									if (!Validate(controllerResult)) { return; }

									RemoteFileSystemObject file = (RemoteFileSystemObject)controllerResult;
									// Backslashes become forward slashes, so a\b\c.dat is stored
									// as a/b/c.dat; a null selection that a subclass's Validate
									// accepts is stored as an empty string.
									result = file != null ? file.Path.Replace("\\", "/") : string.Empty;
							}
							editorService.CloseDropDown();
					};
					dropDownControl.Closed += closedHandler;
					editorService.DropDownControl(dropDownControl);
					// Detached after DropDownControl returns, so each EditValue call attaches and
					// removes its own handler.
					dropDownControl.Closed -= closedHandler;
			return result;
        }

        protected virtual object GetResult(FileBrowserController controller)
        {
            return controller.GetSelectedFile();
        }

        protected virtual bool Validate(object result)
        {
            return result is RemoteFile;
        }

        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            if ((context != null) && (context.Instance != null)) { return UITypeEditorEditStyle.DropDown; }
            return base.GetEditStyle(context);
        }

        protected virtual RemoteFolder GetFileSystem(ITypeDescriptorContext context)
        {
					PropertyDescriptorWrapper descriptor = context.PropertyDescriptor as PropertyDescriptorWrapper;
					// The file system is read from the wrapped property's attributes, so the grid
					// must supply a PropertyDescriptorWrapper; any other descriptor is logged and
					// yields null.
					Guard.LogAndAssert(descriptor != null, "Invalid type of property descriptor.");
					if (descriptor == null) return null;

					FileSystemAttribute fileSystemAttribute = descriptor.WrappedProperty.Attributes.OfType<FileSystemAttribute>().FirstOrDefault();
					if (fileSystemAttribute == null) return null;

					return fileSystemAttribute.FileSystem;
        }

        /// <summary>
        /// The folder to browse from: the file system the property's attributes name (an editor browsing elsewhere says where).
        /// </summary>
        protected virtual RemoteFolder GetRootFolder(ITypeDescriptorContext context, object fileSystemObject)
        {
            return GetFileSystem(context);
        }

        protected virtual RemoteFolder GetRootFolder(ITypeDescriptorContext context, object fileSystemObject, out string itemName)
        {
            itemName = string.Empty;
            RemoteFolder fileSystem = GetRootFolder(context, fileSystemObject);
            if (fileSystem == null) { return null; }

            try
						{
                // If the current value names an existing file, browsing starts in its parent
                // folder with that file's name passed back as itemName; a null value makes
                // ToString throw inside the try, so browsing starts at the root.
                RemoteFile file = fileSystem.GetFile(fileSystemObject.ToString());
                if (file != null)
                {
                    itemName = file.GetName();
                    return file.Parent;
                }
            }
            catch
            {
                // objects not found, just eat an exception
            }
            
            return fileSystem;
        }
    }
}
