/*
 * Reports a control's horizontal location as its minimum, preferred and maximum alike, so the
 * spring has no room to stretch. Each call reads Location.X afresh, so moving the control changes
 * all three values.
 */
using DRAREREX.Framework.UI.Contracts.LayoutManager;

namespace DRAREREX.Framework.UI.Layouts.Springs
{
    /// <summary>
    /// A spring that wraps the horizontal location of a component.
    /// </summary>
    public class XLocationSpring : ValueSpring
    {
        private readonly ILayoutableControl _control;

        public XLocationSpring(ILayoutableControl control)
        {
            _control = control;
        }

        public override int GetMinimumValue()
        {
            return _control.Location.X;
        }

        public override int GetPreferredValue()
        {
            return _control.Location.X;
        }

        public override int GetMaximumValue()
        {
            return _control.Location.X;
        }
    }
}
