/*
 * Drop-down editor for choosing an alternative camera. It reads the
 * LazyLoadAlternativeAdaptersAttribute on the edited property to get the manager that supplies the
 * camera list. It then hosts a LazyLoadListBoxView and its controller inside a FormControl in the
 * grid's drop-down. The selected camera is returned only when the form closes with OK, and the
 * property's AlternativeCameraViewTypeConverter is updated so the grid shows the chosen display
 * name.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;
using DRAREREX.Framework.UI.WinFormControls.LazyLoadListBoxView;


namespace DRAREREX.System.Configuration.Controllers.Devices.Descriptors
{
    public class LazyLoadAlternativeAdaptersEditor : UITypeEditor
    {
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, Object value)
        {
            object result = value;

            // If the provider, context, instance or descriptor is missing, the value is returned
            // unchanged and no drop-down is shown.
            if (provider == null || context == null ||
                context.Instance == null || context.PropertyDescriptor == null)
            {
                return result;
            }

            IWindowsFormsEditorService editorService =
                (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));

            if (editorService == null)
            {
                return result;
            }

            LazyLoadAlternativeAdaptersAttribute attribute = context.PropertyDescriptor.Attributes[typeof(LazyLoadAlternativeAdaptersAttribute)] as LazyLoadAlternativeAdaptersAttribute;
            AlternativeCameraViewTypeConverter typeConverter = null;


            // The converter is reached only through a PropertyDescriptorWrapper around a
            // ValuePropertyDescriptor. Otherwise it stays null: the controller gets an empty
            // display value, and the display text is not updated.
            var propertyDescrWrapper = context.PropertyDescriptor as PropertyDescriptorWrapper;
            if (propertyDescrWrapper != null)
            {
                var valueDescriptor = propertyDescrWrapper.WrappedProperty as ValuePropertyDescriptor;
                if (valueDescriptor != null)
                {
                    typeConverter = valueDescriptor.Converter as AlternativeCameraViewTypeConverter;
                }
            }


            // Without the attribute there is no list source, so a warning is logged and the value
            // is kept.
            if (attribute == null)
            {
                Log.Warn("[LazyLoadAlternativeAdaptersEditor]: EditValue - Alternative camera adapters attribute not found");
                return result;
            }

            string val = value as string;

            string displayValue = String.Empty;

            if(typeConverter != null)
            {
                displayValue = typeConverter.DisplayValue;
            }

            var view = new LazyLoadListBoxView();
            var controller = new LazyLoadListBoxController(view, attribute.Manager, val, displayValue);
            var formControl = new FormControl(view)
                                  {
                                      BackColor = Color.FromKnownColor(KnownColor.Control),
                                      AllowDialogResultOk = true
                                  };
            
            // On an OK close, the selected camera and its display name are taken. Every close
            // disposes the controller and closes the drop-down, which lets DropDownControl return.
            EventHandler<CloseEventArgs> handler = (sender, e) =>
                                                       {
                                                           if (e.DialogResult == DialogResult.OK)
                                                           {
                                                               result = controller.SelectedCamera;
                                                               if (typeConverter != null)
                                                               {
                                                                   typeConverter.DisplayValue = controller.SelectedDisplayName;
                                                               }
                                                           }
                                                           controller.Dispose();
                                                           editorService.CloseDropDown();
                                                       };
            formControl.Closed += handler;
            editorService.DropDownControl(formControl);
            // The handler is removed after DropDownControl returns, so later closes of this form
            // no longer change result.
            formControl.Closed -= handler;
            // result is the variable captured by the handler. It holds the new camera only after
            // an OK close; otherwise it holds the original value.
            return result;
        }

        /// <summary>
        /// The drop-down style is offered only when there is an instance to edit; otherwise the
        /// base style applies.
        /// </summary>
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            if (context != null && context.Instance != null)
            {
                return UITypeEditorEditStyle.DropDown;
            }
            return base.GetEditStyle(context);
        }
    }
}
