/*
 * Lets a device password be typed in a property grid drop-down. EditValue wraps a factory-made
 * password control in a drop-down dialog control. It masks input when the property carries a
 * PasswordPropertyTextAttribute with Password set. It returns the typed password only if the
 * dialog closes with OK.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Linq;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.DependencyInjector;
using Form  = System.Windows.Forms.Design;
using Winforms = System.Windows.Forms;

namespace DRAREREX.BusinessLayer.NblServices.Configurator.Descriptors.DevicePassword
{
    public class DevicePasswordEditor : UITypeEditor
    {
        #region UITypeEditor overrides

        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext? context)
        {
            return context != null && context.Instance != null ?
                UITypeEditorEditStyle.DropDown : base.GetEditStyle(context);
        }

        public override object EditValue(ITypeDescriptorContext? context, IServiceProvider? provider, object value)
        {
            object result = value;

            // A missing context, instance, provider or editor service returns the value unchanged,
            // with no drop-down shown.
            if (context != null && context.Instance != null && provider != null)
            {
                var editorService = provider.GetService(typeof(Form.IWindowsFormsEditorService)) as Form.IWindowsFormsEditorService;
                if (editorService != null)
                {
                    var factory = ServiceLocator.GetInstance<Framework.UI.Contracts.Factories.IUIControlsFactory>();
                    var passwordEditorControl = factory.CreateDevicePasswordEditorControl();
                    // Comparing the nullable result with `== true` makes a null PropertyDescriptor
                    // turn masking off.
                    passwordEditorControl.IsPasswordMode = context.PropertyDescriptor?.Attributes
                        .OfType<PasswordPropertyTextAttribute>().Any(attr => attr.Password) == true;
                    var itemResolver = factory.CreateDropDownDialogControl(passwordEditorControl.As<Winforms.Control>()!);
                    // AllowDialogResultOk lets the dialog close with OK, and only an OK close
                    // copies the typed password into `result`.
                    itemResolver.AllowDialogResultOk = true;
                    itemResolver.Closed += (sender, args) =>
                    {
                        if (args.DialogResult == Winforms.DialogResult.OK)
                        { 
                            result = passwordEditorControl.Password;
                        }
                        editorService.CloseDropDown();
                    };
                    // DropDownControl returns after the Closed handler calls CloseDropDown, so
                    // `result` already holds the outcome when it is returned.
                    editorService.DropDownControl(itemResolver.Control);
                }
            }

            return result;
        }

        #endregion
    }
}
