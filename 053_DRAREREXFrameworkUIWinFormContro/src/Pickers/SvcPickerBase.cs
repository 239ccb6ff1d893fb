using System;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace DRAREREX.Framework.UI.WinFormControls.Pickers
{
    /// <summary>
    /// A picker whose drop-down is a UITypeEditor's own UI: the editor edits Value through this
    /// picker's IWindowsFormsEditorService, and the control it drops down is shown in a
    /// SvcPickerBaseUI under the picker. The value the editor returns becomes Value.
    /// </summary>
    public abstract class SvcPickerBase<TValue, TEditor> : PickerBase<TValue, SvcPickerBaseUI>, IServiceProvider, IWindowsFormsEditorService
        where TEditor : UITypeEditor, new()
    {
        private readonly TEditor _editor = new TEditor();
        private DropDownForm _dropDownForm;

        /// <summary>
        /// Runs the editor, which returns once its drop-down has closed; no drop-down of the base is opened.
        /// </summary>
        protected override SvcPickerBaseUI CreateDropDownControl()
        {
            var value = _editor.EditValue(this, Value);
            if (value is TValue)
                Value = (TValue)value;
            return null;
        }

        object IServiceProvider.GetService(Type serviceType)
        {
            return serviceType == typeof(IWindowsFormsEditorService) ? this : null;
        }

        void IWindowsFormsEditorService.DropDownControl(Control control)
        {
            var ui = new SvcPickerBaseUI { Size = control.Size };
            control.Dock = DockStyle.Fill;
            ui.Controls.Add(control);

            _dropDownForm = new DropDownForm();
            _dropDownForm.SetControl(ui);
            _dropDownForm.Size = new Size(Math.Max(Width, control.Width), control.Height);
            _dropDownForm.Location = PointToScreen(new Point(0, Height));
            _dropDownForm.Show(FindForm());
            // The editor waits here until the drop-down is hidden (CloseDropDown, Escape or losing focus).
            while (_dropDownForm.Visible)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(10);
            }

            ui.Controls.Remove(control);
            _dropDownForm.Dispose();
            _dropDownForm = null;
        }

        void IWindowsFormsEditorService.CloseDropDown()
        {
            _dropDownForm?.CloseDropDown();
        }

        DialogResult IWindowsFormsEditorService.ShowDialog(Form dialog)
        {
            return dialog.ShowDialog(this);
        }
    }
}
