/*
 * Presents a BaseLayoutableControl to UI Automation as a fragment root with no screen rectangle of
 * its own; it counts as presentable whenever it really wraps a BaseLayoutableControl.
 */
using System.Drawing;
using DRAREREX.Framework.Utility.CustomUIA;

namespace DRAREREX.Framework.UI.GraphicControls.CustomUIA
{
    public class BaseLayoutableControl_UIAProvider : FragmentRootProvider
    {
        public BaseLayoutableControl_UIAProvider(BaseLayoutableControl control)
            : base(control)
        {
        }

        /// <summary>
        /// Null when the wrapped object is not a BaseLayoutableControl, and then
        /// IsControlSutableToBePresented throws.
        /// </summary>
        public BaseLayoutableControl Control
        {
            get { return _control as BaseLayoutableControl; }
        }

        public override Rectangle BoundAbs
        {
            get { return Rectangle.Empty; } // BaseLayoutableControl is a "virtual" control
        }

        public override bool IsControlSutableToBePresented
        {
            get
            {
                if (Control == null) { // BaseLayoutableControl in a control which containts children only
                    throw new global::System.NullReferenceException(string.Format("[UIA] {0}.Control == null", this));
                }
                return true;
            }
        }
    }
}
