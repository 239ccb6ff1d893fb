using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing.Design;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Services;
using DRAREREX.BusinessLayer.NblServices.Configurator.FileBrowser;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.FileBrowser;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.DependencyInjector;

namespace DRAREREX.BusinessLayer.NblServices.Configurator.Descriptors
{
    /// <summary>
    /// The UI editor which is used to pick a file.
    /// 
    /// The class expects <see cref="FileSystemAttribute"/> to be attached to a property being described,
    /// and implements <see cref="GetResultAsync"/>, <see cref="CreateFileBrowserController"/> and <see cref="GetFileSystem"/>.
    /// to make sure that it works correctly. You can override them in derived classes if you do not need file system attribute,
    /// or want to specify your own filtration expression.
    /// </summary>
    public class FileBrowserEditor : UITypeEditor
    {
        protected INodeRemoteFileSystem FileSystem { get; set; }

        /// <summary>
        /// Edits the value of the specified object using the editor style indicated by the UITypeEditor.GetEditStyle method.
        /// </summary>
        /// <param name="context">An <see cref="System.ComponentModel.ITypeDescriptorContext"/> that can be used to gain additional context information.</param>
        /// <param name="provider">An <see cref="System.IServiceProvider"/> that this editor can use to obtain services.</param>
        /// <param name="value">The object to edit.</param>
        /// <returns>
        /// The new value of the object. If the value of the object has not changed, this should return the same object it was passed.
        /// </returns>
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            // Without an edited instance, an editor service or a file system, the value is
            // returned unchanged and no dialog opens.
            if (context == null || context.Instance == null)
            {
                return value;
            }

            var editorService = provider?.GetService(typeof(IWindowsFormsEditorService))
                as IWindowsFormsEditorService;

            if (editorService == null)
            {
                return value;
            }

            FileSystem = GetFileSystem(context);
            if (FileSystem == null)
            {
                return value;
            }

            var result = value;

            IUIControlsFactory controlsFactory = ServiceLocator.GetInstance<IUIControlsFactory>();
            var fileBrowserView = CreateFileBrowserView(controlsFactory);

            var controller = CreateFileBrowserController(context, value, fileBrowserView);
            // The controller's task is not awaited, so the browser can fill in while the drop-down
            // is already open.
            controller.RunAsync();

            var dropMediaPickerControl = controlsFactory.CreateDropDownDialogControl(fileBrowserView.Control);

            dropMediaPickerControl.AllowDialogResultOk = true;

            EventHandler<CloseEventArgs> onClosed = async (sender, e) =>
            {
                try
                {
                    if (e.DialogResult == DialogResult.OK)
                    {
                        // An invalid selection returns early without closing the drop-down, so the
                        // user can pick again.
                        var resultFile = await GetResultAsync(controller);
                        if (!Validate(resultFile))
                        {
                            return;
                        }
                        result = resultFile.GetUniversalPath();
                    }
                }
                catch (Exception exception)
                {
                    // Exceptions are logged rather than rethrown because an async void handler has
                    // no caller that could catch them.
                    Log.Error(exception, "");
                }

                // Closing the drop-down lets the blocking DropDownControl call return with the
                // updated result.
                editorService.CloseDropDown();
            };

            dropMediaPickerControl.Closed += onClosed;

            editorService.DropDownControl(dropMediaPickerControl.Control);

            // The handler is removed after the drop-down returns, so it cannot fire again for this
            // control.
            dropMediaPickerControl.Closed -= onClosed;

            // The value stays unchanged unless the user confirmed with OK and a valid file was
            // resolved.
            return result;
        }

        protected virtual IFileBrowserView CreateFileBrowserView(IWinFormsControlsFactory controlsFactory)
        {
            return controlsFactory.CreateFileBrowserView();
        }

        protected virtual FileBrowserController CreateFileBrowserController(ITypeDescriptorContext context, object value, IFileBrowserView view)
        {
            // A filter attribute on the property supplies the description and expression. Without
            // one, the controller is created with no filter.
            var filterAttribute = context.PropertyDescriptor?.Attributes.OfType<IFileBrowserFilterAttribute>().FirstOrDefault();
            if (filterAttribute != null)
            {
                string filterDescription = "";
                string filterExpression = "";

                var userDefinedAttribute = filterAttribute as FileBrowserFilterAttribute;
                if (userDefinedAttribute != null)
                {
                    filterDescription = userDefinedAttribute.FilterDescription;
                    filterExpression = userDefinedAttribute.FilterExpression;
                }
                else if (filterAttribute is ComputationalFileBrowserFilterAttribute attributeAsComputational)
                {
                    (filterDescription, filterExpression) = attributeAsComputational.GetFileFilterExpression();
                }              

                return new FileBrowserController(view, value, FileSystem, filterDescription, filterExpression)
                {
                    CanSelect = (result) => Validate(result)
                };
            }
            else
            {
                return new FileBrowserController(view, value, FileSystem)
                {
                    CanSelect = (result) => Validate(result)
                };
            }

        }

        protected virtual async Task<Norvivio.Bl.Config.FileInfo> GetResultAsync(FileBrowserController controller) => await controller.GetSelectedFileAsync();


        /// <summary>
        /// Only a FileInfo that is a file, not a folder, counts as a valid result.
        /// </summary>
        protected virtual bool Validate(object result) => result is Norvivio.Bl.Config.FileInfo fileInfo && fileInfo.IsFile;

        /// <summary>
        /// Gets the editor style used by the EditValue method.
        /// </summary>
        /// <param name="context">An <see cref="System.ComponentModel.ITypeDescriptorContext"/> that can be used to gain additional context information.</param>
        /// <returns>
        /// A <see cref="UITypeEditorEditStyle"/> value that indicates the style of editor used by the EditValue method. If the <see cref="UITypeEditor"/> does not support this method, then GetEditStyle will return <see cref="UITypeEditorEditStyle.None"/>.
        /// </returns>
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            if (context == null || context.Instance == null)
            {
                return base.GetEditStyle(context);
            }

            return UITypeEditorEditStyle.DropDown;
        }

        /// <summary>
        /// Gets file system to use for read/write operations with files.
        /// </summary>
        /// <param name="context">Context describing edited property.</param>
        /// <returns>Instance of file system or null if file system is not specified.</returns>
        protected virtual INodeRemoteFileSystem GetFileSystem(ITypeDescriptorContext context)
        {
            var propertyDescriptor = context.PropertyDescriptor as PropertyDescriptorWrapper;
            // The file system is read from the wrapped property, so the descriptor must be a
            // PropertyDescriptorWrapper; otherwise null is returned after logging.
            Guard.LogAndAssert(propertyDescriptor != null, "Invalid type of property descriptor.");

            var attribute = propertyDescriptor?.WrappedProperty.Attributes.OfType<FileSystemAttribute>().FirstOrDefault();
            return attribute?.FileSystem;
        }
    }
}
