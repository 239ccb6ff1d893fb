/*
 * Drop-down property-grid editor for choosing an LDAP login for a user descriptor. It returns an
 * LdapLoginInput with the chosen login and DN only when the dialog closes with OK, and returns the
 * unchanged value otherwise.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using DRAREREX.BusinessLayer.Contracts.Security;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.Utility;
using DependencyInjector = DRAREREX.Framework.Utility.DependencyInjector;

namespace DRAREREX.BusinessLayer.Security
{
    public class LdapLoginEditor : UITypeEditor
    {
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            var result = value;
            // Without an instance, a provider or an editor service, the original value is returned
            // unchanged.
            if (context != null && context.Instance != null && provider != null)
            {
                var editorService = (IWindowsFormsEditorService)provider
                                                                .GetService(typeof(IWindowsFormsEditorService));
                if (editorService != null)
                {
                    var userData = context.Instance as IUserTypeDescriptor;
                    var highlightLogin = context.PropertyDescriptor.GetValue(userData) as string;
                    var control = new LdapLoginEditorControl(userData, highlightLogin);
                    var factory = DependencyInjector.ServiceLocator.GetInstance<IUIControlsFactory>();
                    var dialog = factory.CreateDropDownDialogControl(control);
                    // OK is allowed only while the control holds a non-empty login.
                    control.LoginChanged += (o, i) =>
                    {
                        dialog.AllowDialogResultOk = !string.IsNullOrEmpty(control.Login);
                    };
                    dialog.Closed += (o, i) =>
                    {
                        if (i.DialogResult == DialogResult.OK)
                        {
                            result = new LdapLoginInput(control.Login, control.Dn);
                        }
                        editorService.CloseDropDown();
                    };
                    // DropDownControl returns once the Closed handler calls CloseDropDown, so
                    // result is already set when the method returns.
                    editorService.DropDownControl(dialog.Control);
                }
            }
            return result;
        }

        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            // Drop-down style only when there is an instance to edit, matching the check in
            // EditValue.
            return context != null && context.Instance != null
                ? UITypeEditorEditStyle.DropDown
                : base.GetEditStyle(context);
        }
    }
}
