using System;
using System.Windows.Forms;

namespace DRAREREX.Framework.UI.WinFormControls
{
    /// <summary>
    /// Class for implementing control's extension methods
    /// </summary>
    public static class ControlsExtensions
    {
        /// <summary>
        /// Method that activates form on the top window 
        /// regardless of access restrictions 
        /// </summary>
        /// <param name="form">form to activate</param>
        public static void ActivateFormOnTheTop(this Form form)
        {
            FormWindowState previousState = form.WindowState;
            // Minimizing and then restoring brings the form forward where Activate alone may not.
            // A form that was already minimized comes back as Normal rather than staying
            // minimized.
            form.WindowState = FormWindowState.Minimized;
            form.WindowState = previousState == FormWindowState.Minimized ? FormWindowState.Normal : previousState;
            form.Activate();
            form.Invalidate();
        }

        /// <summary>
        /// Sets the control to be permanently invisible)
        /// </summary>
        /// <param name="control">Control object</param>
        public static void SetNotVisiblePermanently(this Control control)
        {
            control.Visible = false;

            // The handler puts Visible back to false on every later change, so setting Visible to
            // true has no lasting effect.
            control.VisibleChanged += SetNotVisiblePermanently_control_VisibleChanged;
        }

        private static void SetNotVisiblePermanently_control_VisibleChanged(object sender, System.EventArgs e)
        {
            Control control = sender as Control;
            if (control != null)
            {
                control.Visible = false;
            }
        }

        /// <summary>
        /// Sets the control to be permanently not enabled)
        /// </summary>
        /// <param name="control">Control object</param>
        public static void SetNotEnabledPermanently(this Control control)
        {
            control.Enabled = false;

            // Enabled is forced back to false when visibility changes and when Enabled
            // itself is changed.
            control.VisibleChanged += SetNotEnabledPermanently_control_VisibleChanged;
            control.EnabledChanged += SetNotEnabledPermanently_control_VisibleChanged;
        }

        private static void SetNotEnabledPermanently_control_VisibleChanged(object sender, System.EventArgs e)
        {
            Control control = sender as Control;
            if (control != null)
            {
                control.Enabled = false;
            }
        }

        /// <summary>
        /// The height a control takes in its parent's layout: its own height and its top and bottom margins.
        /// </summary>
        public static int GetFullHeight(this Control control)
        {
            return control.Height + control.Margin.Vertical;
        }

        /// <summary>
        /// Widens the drop-down list (never narrower than the box) so the longest item shows whole.
        /// </summary>
        public static void AutoExtendDropDownWidth(this ComboBox comboBox)
        {
            var width = comboBox.Width;
            foreach (var item in comboBox.Items)
            {
                width = Math.Max(width, TextRenderer.MeasureText(comboBox.GetItemText(item), comboBox.Font).Width + SystemInformation.VerticalScrollBarWidth);
            }
            comboBox.DropDownWidth = width;
        }
    }
}
