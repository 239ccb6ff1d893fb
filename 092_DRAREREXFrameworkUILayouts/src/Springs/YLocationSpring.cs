/*
 * Reports a control's vertical location as its minimum, preferred and maximum alike, so the spring
 * has no room to stretch. Each call reads Location.Y afresh, so moving the control changes all
 * three values.
 */
using DRAREREX.Framework.UI.Contracts.LayoutManager;

namespace DRAREREX.Framework.UI.Layouts.Springs
{
    /// <summary>
    /// A spring that wraps the vertical location of a component.
    /// </summary>
    public class YLocationSpring : ValueSpring
    {
        private readonly ILayoutableControl _control;

        public YLocationSpring(ILayoutableControl control)
        {
            _control = control;
        }

        public override int GetMinimumValue()
        {
            return _control.Location.Y;
        }

        public override int GetPreferredValue()
        {
            return _control.Location.Y;
        }

        public override int GetMaximumValue()
        {
            return _control.Location.Y;
        }
    }
}
