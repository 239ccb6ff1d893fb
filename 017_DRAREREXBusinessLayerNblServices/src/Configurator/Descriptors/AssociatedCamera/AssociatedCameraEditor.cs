/*
 * Opens a drop-down list in the property grid for choosing the camera linked to a unit, optionally
 * mixed with common devices. EditValue creates a lazy-loading list view, preselects the current
 * value and reads AssociatedCameraEditorSettingsAttribute from the property. It then binds a data
 * source limited to the unit's parent node. The value changes only when the view closes with OK.
 * Once the drop-down returns, the handler is detached, the data source is disposed, and the view
 * is disposed in the finally block.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.BusinessLayer.Contracts.Configurator;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;
using DRAREREX.Framework.Utility.DependencyInjector;

namespace DRAREREX.BusinessLayer.NblServices.Configurator.Descriptors.AssociatedCamera
{
    public class AssociatedCameraEditor : UITypeEditor
    {
        #region UITypeEditor overrides

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            // `result` starts as the incoming value, so closing with anything other than OK, or
            // lacking a context or editor service, leaves the property unchanged.
            var result = value;
            if (context != null && context.Instance != null)
            {
                var editorService = provider?.GetService(typeof(IWindowsFormsEditorService)) as IWindowsFormsEditorService;
                if (editorService != null)
                {
                    var factory = ServiceLocator.GetInstance<Framework.UI.Contracts.Factories.IUIControlsFactory>();
                    var view = factory.CreateLazyLoadListView();

                    try
                    {
                        IComponentDataSource? ds = null;
                        view.SelectedValue = value as string;
                        bool createCommonDevicesDataSource = false;

                        // Without the settings attribute, the list gets a "not selected" entry and
                        // shows cameras only.
                        if (context.PropertyDescriptor?.Attributes[typeof(AssociatedCameraEditorSettingsAttribute)]
                            is AssociatedCameraEditorSettingsAttribute settings)
                        {
                            view.AddNotSelectedItem = settings.AddNotSelectedItem;
                            createCommonDevicesDataSource = settings.WithCommonDevices;
                        }
                        else
                        {
                            view.AddNotSelectedItem = true;
                        }

                        // A data source is bound only when the instance is a unit descriptor with
                        // a Node-type parent. Otherwise the view opens with no source bound.
                        if (context.Instance is IUnitTypeDescriptor descriptor)
                        {
                            INodeUnitTypeDescriptor? parent = (descriptor.GetParentOfType(UnitType.Node) as INodeUnitTypeDescriptor);
                            if (parent != null)
                            {
                                IRootContainer root = ServiceLocator.GetInstance<IBusinessLayerProvider>().RootCollection.GetRoot(descriptor.Domain);
                                // Cameras are filtered to the parent node's DisplayId, and the
                                // unit's own AccessPoint is excluded, so a unit cannot be linked
                                // to itself.
                                var cameraDataSource = new CameraDataSource(root, new CameraDataSourceFilterParams()
                                {
                                    NodeName = parent.DisplayId,
                                    ExcludeCamera = descriptor.AccessPoint
                                }, true);

                                if (createCommonDevicesDataSource)
                                {
                                    var commonDevicesDataSource = new CommonDeviceDataSource(root,
                                        new CommonDeviceDataSourceFilterParams { NodeName = parent.DisplayId }, true);
                                    // Both sources are merged into one
                                    // AggregatedComponentDataSource, so the list shows cameras and
                                    // common devices of the node together.
                                    ds = new AggregatedComponentDataSource(cameraDataSource, commonDevicesDataSource);
                                }
                                else
                                {
                                    ds = cameraDataSource;
                                }

                                view.Bind(ds);
                            }
                        }

                        // This local function captures `result` and `view`. On OK it copies the
                        // view's SelectedValue into `result`, and on any close it calls
                        // CloseDropDown so that DropDownControl returns.
                        void closeHandler(object sender, CloseEventArgs e)
                        {
                            if (e.DialogResult == DialogResult.OK)
                            {
                                result = view.SelectedValue;
                            }

                            editorService.CloseDropDown();
                        }

                        view.Closed += closeHandler;
                        // DropDownControl shows the view and returns only once the drop-down is
                        // closed. That is why the handler can be removed and the data source
                        // disposed right after this call.
                        editorService.DropDownControl(view.Control);
                        view.Closed -= closeHandler;

                        ds?.Dispose();

                        return result;
                    }
                    finally
                    {
                        view?.Dispose();
                    }
                }
            }

            return result;
        }       

        /// <summary>
        /// The drop-down style is offered only when there is an instance to edit. Otherwise the
        /// base style is used.
        /// </summary>
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            if (context != null && context.Instance != null)
            {
                return UITypeEditorEditStyle.DropDown;
            }
            return base.GetEditStyle(context);
        }

        #endregion
    }
}
