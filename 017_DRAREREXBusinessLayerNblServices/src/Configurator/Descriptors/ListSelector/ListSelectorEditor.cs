/*
 * Shows a drop-down list of vendor or model names for a unit's Vendor or Model property. EditValue
 * opens a ListSelectorView seeded with the current value and starts setValuesAsync without
 * awaiting it. The list therefore fills from the device catalog after the drop-down is already
 * showing. The chosen item, or the old value if none is selected, becomes the result.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms.Design;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.DependencyInjector;
using Norvivio.Bl.Config;
using PropertyDescriptor = System.ComponentModel.PropertyDescriptor;

namespace DRAREREX.BusinessLayer.NblServices.Configurator.Descriptors.ListSelector
{
    public class ListSelectorEditor : UITypeEditor
    {
        #region UITypeEditor implementation

        /// <summary>
        /// The drop-down style is returned whatever the context.
        /// </summary>
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.DropDown;
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            IWindowsFormsEditorService? _editorService = null;

            if (provider != null)
            {
                _editorService = provider.GetService(typeof(IWindowsFormsEditorService)) as IWindowsFormsEditorService;
            }

            // Without an editor service, no list is shown and the value is returned unchanged.
            if (_editorService != null)
            {
                var selectionControl = new ListSelectorView(_editorService, value?.ToString());
                // The list is filled and the drop-down shown from inside the Apply callbacks on
                // the unit descriptor and the property descriptor.
                context?.Instance.As<IUnitTypeDescriptor>()?.Apply(_ =>
                {
                    context.PropertyDescriptor.Apply(property =>
                    {
                        setValuesAsync(selectionControl, _, property);
                        _editorService.DropDownControl(selectionControl);
                    });
                });

                // An empty selection falls back to the original value.
                return selectionControl.SelectedValue ?? value;
            }
            else
            {
                return value;
            }
    }
        #endregion

        #region private

        /// <summary>
        /// It is async void and not awaited, so EditValue does not wait for it. Its result reaches
        /// the view only through the Values setter, and any exception is logged and leaves the list
        /// as it was.
        /// </summary>
        async private void setValuesAsync(ListSelectorView? selectionControl, IUnitTypeDescriptor unitTypeDescriptor, PropertyDescriptor property)
        {
            var values = Enumerable.Empty<string>();

            try
            {
                IRootContainer? root = ServiceLocator.GetInstance<IBusinessLayerProvider>().RootCollection.GetRoot(unitTypeDescriptor.Domain);

                var vendor = unitTypeDescriptor.GetPropertyValue<object>(PropertyName.Vendor)?.ToString() ?? "";
                var model = unitTypeDescriptor.GetPropertyValue<object>(PropertyName.Model)?.ToString() ?? "";

                var device = await root.DeviceCatalog.GetDeviceAsync(vendor, model);

                // A vendor/model that is not in the catalog is treated as the single UNSPECIFIED
                // category.
                var deviceCategories = device != null
                    ? device.Categories
                    : new[] { EDeviceCategory.DEVICE_CATEGORY_UNSPECIFIED }.AsEnumerable();

                // A device in the SERVER category is queried only as a server. For example,
                // categories {SERVER, other} become {SERVER}.
                if (deviceCategories.Contains(EDeviceCategory.DEVICE_CATEGORY_SERVER))
                {
                    deviceCategories = new[] { EDeviceCategory.DEVICE_CATEGORY_SERVER };
                }

                // Vendors are gathered across all chosen categories at once. Models are gathered
                // for the current vendor in each category. Any other property name leaves the list
                // empty.
                if (property.Name == PropertyName.Vendor)
                {
                    values = (await Task.WhenAll(deviceCategories.Select(category => root.DeviceCatalog.GetVendorsAsync(category))))
                        .SelectMany(vendors => vendors);
                }
                else if (property.Name == PropertyName.Model)
                {
                    values = (await Task.WhenAll(deviceCategories.Select(category => root.DeviceCatalog.GetDevicesAsync(category, vendor))))
                        .SelectMany(devices => devices.Select(d => d.Model));
                }
            }
            catch (Exception e)
            {
                Log.Error(e);
                return;
            }

            // Distinct removes names returned by more than one category before the list is shown.
            selectionControl!.Values = values.Distinct().ToList();
        }

        #endregion
    }
}
