/*
 * Stacks controls top to bottom in one container by docking each to the top and bringing it to
 * front. Docking lays out front-most controls last, so each new control lands below the ones added
 * before it.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.BaseUtils;


namespace DRAREREX.Framework.UI.WinFormControls.ArchiveCreationWizardView
{
    public class ControlsVerticalBinder
    {
        public ControlsVerticalBinder(Control controlContainer)
        {
            _controlContainer = controlContainer.ArgumentNotNull("controlContainer");
        }

        public void AddControlToContainer(Control control)
        {
            control.ArgumentNotNull("contol");
            control.Dock = DockStyle.Top;
            _controlContainer.Controls.Add(control);
            control.BringToFront();
        }

        /// <summary>
        /// Layout is suspended so that adding a range costs one layout pass at the end instead of
        /// one per control.
        /// </summary>
        public void AddControlRangeToContainer(IEnumerable<Control> control)
        {
            _controlContainer.SuspendLayout();
            foreach (var controlComponent in control)
            {
                AddControlToContainer(controlComponent);
            }
            _controlContainer.ResumeLayout(false);
            _controlContainer.PerformLayout();
        }

        /// <summary>
        /// Controls.Clear only removes the children; disposing them is left to the caller.
        /// </summary>
        public void ClearContainer()
        {
            _controlContainer.SuspendLayout();
            _controlContainer.Controls.Clear();
            _controlContainer.ResumeLayout(false);
            _controlContainer.PerformLayout();
        }

        private readonly Control _controlContainer;
    }
}
