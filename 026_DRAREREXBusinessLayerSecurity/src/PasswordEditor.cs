/*
 * Property grid editor that opens a password entry control in a drop-down. When the user confirms
 * with OK, it returns a new PasswordInput built from the typed password. If any other button
 * closes the dialog, or the context instance, provider or editor service is missing, the incoming
 * value is returned unchanged.
 */
using System;
using System.Drawing.Design;
using System.Windows.Forms.Design;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.DependencyInjector;

namespace DRAREREX.BusinessLayer.Security
{
    public class PasswordEditor : UITypeEditor
    {
        public override object EditValue(System.ComponentModel.ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            var oldValue = value;

            if (context?.Instance != null && provider != null
                && provider.GetService(typeof(IWindowsFormsEditorService)) is IWindowsFormsEditorService edSvc)
            {
                // The cast requires the registered controls factory to be the WinForms
                // implementation; any other implementation throws InvalidCastException.
                var factory = (IWinFormsControlsFactory)ServiceLocator.GetInstance<IUIControlsFactory>();

                var passwordEditor = factory.CreatePasswordEditorControl();

                var previewDialog = factory.CreateDropDownDialogControl(passwordEditor.As<System.Windows.Forms.Control>());
                previewDialog.AllowDialogResultOk = true;

                // This handler runs before the blocking DropDownControl call returns, and it
                // replaces the captured oldValue. That is how the new password reaches the return
                // statement.
                previewDialog.Closed += (sender, args) =>
                {
                    if (args.DialogResult == System.Windows.Forms.DialogResult.OK)
                    {
                        oldValue = new PasswordInput(passwordEditor.Password);
                    }

                    edSvc.CloseDropDown();
                };

                // blocking вызов!
                edSvc.DropDownControl(previewDialog.Control);
            }

            return oldValue;
        }

        public override UITypeEditorEditStyle GetEditStyle(System.ComponentModel.ITypeDescriptorContext context)
        {
            // Drop-down style is used only when there is an instance to edit, which matches the
            // check in EditValue.
            if (context?.Instance != null)
            {
                return UITypeEditorEditStyle.DropDown;
            }

            return base.GetEditStyle(context);
        }
    }
}
