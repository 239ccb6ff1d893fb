/*
 * Extension helpers for WinForms controls: design-time detection, hiding the property grid toolbar
 * under Unix, enabling double buffering, disposing a table panel's children, finding an ancestor
 * by type, walking the control tree and stopping mouse wheel changes. Both DisableMouseWheel
 * overloads attach the same static handler and return a disposable that detaches it.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DRAREREX.Framework.Utility.Portability;
using System.ComponentModel;

namespace DRAREREX.Framework.UI.Utility
{
    public static class ControlExtensions
    {
        public static bool IsDesignMode(this ContainerControl containerControl)
        {
            return LicenseManager.UsageMode == LicenseUsageMode.Designtime;
        }

        public static void HidePropertyGridToolbar(this PropertyGrid propertyGrid)
        {
            if (!PortabilityUtils.IsRunUnderUnix)
            {
                return;
            }

            // Only the first top-docked child that is a ToolStrip is hidden. If there is none, the
            // grid is left as it is.
            var toolStrip = propertyGrid.Controls
                .OfType<Control>()
                .FirstOrDefault(c => c.Dock == DockStyle.Top && c is ToolStrip);
            if (toolStrip != null)
            {
                toolStrip.Visible = false;
            }
        }


        public static void SetDoubleBuffer(this Control control)
        {
            // DoubleBuffered is not public, so it is set to true through reflection on the
            // control's runtime type.
            control
                .GetType()
                .InvokeMember(
                    "DoubleBuffered",
                    BindingFlags.SetProperty | BindingFlags.Instance | BindingFlags.NonPublic,
                    null, control, new object[] {true});
        }

        public static void ClearAndDisposeControls(this TableLayoutPanel tableLayoutPanel)
        {
            tableLayoutPanel.SuspendLayout();
            // The loop runs backwards because disposing a child removes it from the Controls
            // collection, which would shift the indexes in a forward loop. Clear then removes
            // anything that is left.
            for (int i = tableLayoutPanel.Controls.Count - 1; i >= 0; i--)
                tableLayoutPanel.Controls[i].Dispose();

            tableLayoutPanel.Controls.Clear();
            tableLayoutPanel.ResumeLayout(false);
        }

        public static Control GetParentOfType<T>(this Control childControl)
        {
            Control parent = childControl.Parent;
            // This matches the exact runtime type, not subclasses. Asking for Form from a control
            // placed on a class derived from Form throws.
            while (parent != null && parent.GetType() != typeof(T))
                parent = parent.Parent;

            if (parent != null && parent.GetType() == typeof(T))
            {
                return parent;
            }
            throw new Exception("No control of expected type was found");
        }

        public static System.Collections.Generic.IEnumerable<Control> Traverse(this Control parent)
        {
            return parent.Traverse(item => item.Controls.Cast<Control>());
        }

        public static IDisposable DisableMouseWheel(this ComboBox comboBox)
        {
            comboBox.MouseWheel += control_MouseWheel;
            return System.Reactive.Disposables.Disposable.Create(() => comboBox.MouseWheel -= control_MouseWheel);
        }

        public static IDisposable DisableMouseWheel(this NumericUpDown numericUpDown)
        {
            numericUpDown.MouseWheel += control_MouseWheel;
            return System.Reactive.Disposables.Disposable.Create(() => numericUpDown.MouseWheel -= control_MouseWheel);
        }

        private static void control_MouseWheel(object sender, MouseEventArgs e)
        {
            // Only HandledMouseEventArgs can be marked handled. An open ComboBox dropdown keeps
            // its wheel scrolling; in every other case, setting Handled stops the wheel from
            // changing the control's value.
            var handled = e as HandledMouseEventArgs;
            if (handled == null)
            {
                return;
            }

            ComboBox comboBox = sender as ComboBox;
            if (comboBox?.DroppedDown == true)
            {
                return;
            }
            handled.Handled = true;            
        }
    }
}
