using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using DRAREREX.Framework.UI.OEM;

namespace DRAREREX.Framework.UI.Utility.PropertyGridCustomization {
    /// <summary>
    /// Представляет собой редактор для пароля.
    /// </summary>
    public class PasswordEditor : UITypeEditor {
        /// <summary>
        /// Разворачивает выпадающий список для редактирования значения
        /// </summary>
        /// <param name="context">Контекст объекта</param>
        /// <param name="provider"></param>
        /// <param name="value">Значение</param>
        /// <returns>Введенное в выпадающем списке значение</returns>
        public override object EditValue(ITypeDescriptorContext context, System.IServiceProvider provider, object value) {
            // If no editor service is available or the user cancels, the original value is
            // returned unchanged.
            var newValue = value;

            if (context != null && context.Instance != null && provider != null) {
                var edSvc = (IWindowsFormsEditorService) provider.GetService(typeof (IWindowsFormsEditorService));

                if (edSvc != null) {
                    var control = new PasswordEditorControl();

                    var formControl = new FormControl(control) {
                        AllowDialogResultOk = true,
                        BackColor = Color.FromKnownColor(KnownColor.Control)
                    };

                    // Only OK produces a new PasswordInput; the drop-down is closed for any
                    // result.
                    formControl.Closed += delegate(object sender, CloseEventArgs args) {
                        if (args.DialogResult == DialogResult.OK) {
                            newValue = new PasswordInput(control.Password);
                        }
                        edSvc.CloseDropDown();
                    };

                    // DropDownControl blocks until CloseDropDown is called, so newValue is set by
                    // the handler before the return below.
                    edSvc.DropDownControl(formControl);
                }
            }

            return newValue;
        }

        /// <summary>
        /// Метод, возвращающий всегда DropDown, так как выпадающая форма используется на постоянной основе.
        /// </summary>
        /// <param name="context">Контекст объекта</param>
        /// <returns>Тип классификации</returns>
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context) {
            // Without a context instance the base style is used, so no drop-down is offered.
            if (context != null && context.Instance != null) {
                return (UITypeEditorEditStyle.DropDown);
            }
            return base.GetEditStyle(context);
        }
    }
}
