/*
 * A drop-down property-grid editor for integer bitmask properties. It opens a
 * MaskPropertySelectionControl built from the current int value and the property's enum constraint
 * items, and returns the control's value once the drop-down closes. The value comes back unchanged
 * in several cases: there is no editor service, the value is not an int, the descriptor is not a
 * PropertyDescriptorWrapper around a UnitPropertyDescriptor, or that property's type is not int.
 */
using System;
using System.Drawing.Design;
using System.ComponentModel;
using DRAREREX.BusinessLayer.NblServices.Configurator.Descriptors.MaskPropertySelection;
using System.Windows.Forms.Design;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;

namespace DRAREREX.BusinessLayer.NblServices.Configurator.Descriptors
{
    internal class MaskPropertyEditor : UITypeEditor
    {
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.DropDown;
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            IWindowsFormsEditorService editorService = null;
            if (provider != null)
                editorService = provider.GetService(typeof(IWindowsFormsEditorService)) as IWindowsFormsEditorService;
            if (editorService != null && value is int)
            {
                int val = (int)value;
                PropertyDescriptorWrapper descriptor = context?.PropertyDescriptor as PropertyDescriptorWrapper;
                if (descriptor != null)
                {
                    UnitPropertyDescriptor unitPropertyDescriptor = descriptor.WrappedProperty as UnitPropertyDescriptor;
                    // The declared type must also be int. A boxed int value alone is not enough to
                    // open the mask selector.
                    if (unitPropertyDescriptor != null && unitPropertyDescriptor.PropertyType == typeof(int))
                    {
                        var maskSelector = new MaskPropertySelectionControl(editorService, val, unitPropertyDescriptor.EnumConstraint.Items);
                        // DropDownControl blocks until the drop-down closes, so reading Value
                        // right after it gets the user's final selection.
                        editorService.DropDownControl(maskSelector);
                        value = maskSelector.Value;
                    }
                }
            }
            return value;
        }
    }
}
