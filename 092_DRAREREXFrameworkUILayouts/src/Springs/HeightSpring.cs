/*
 * Leaf spring whose bounds are a control's minimum, preferred and maximum heights. Its current
 * value comes from ValueSpring and defaults to the preferred height.
 */
using System;
using DRAREREX.Framework.UI.Contracts.LayoutManager;

namespace DRAREREX.Framework.UI.Layouts.Springs
{
    public class HeightSpring : ValueSpring
    {
        private readonly ILayoutableControl _control;

        public HeightSpring(ILayoutableControl control)
        {
            _control = control;
        }

        public ILayoutableControl Control
        {
            get
            {
                return _control;
            }
        }

        public override int GetMinimumValue()
        {
            return _control.MinimumSize.Height;
        }

        public override int GetPreferredValue()
        {
            return _control.PreferredSize.Height;
        }

        public override int GetMaximumValue()
        {
            // A control maximum height of int.MaxValue yields 32767 here.
            return Math.Min(Int16.MaxValue, _control.MaximumSize.Height);
        }
    }
}
