/*
 * Stands in for the constraint on one edge of a control, looking that constraint up in the
 * SpringLayout on every call instead of holding it. The getters, SetValue and IsCyclic all forward
 * to whatever spring the layout stores for that edge at call time. Constraints replaced after the
 * proxy was created are therefore still seen.
 */
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.Framework.UI.Contracts.LayoutManager;

namespace DRAREREX.Framework.UI.Layouts.Springs
{
    /// <summary>
    /// Allows the caller to work with Springs prior to the layout time.
    /// At layout time, this proxy effectively disappears leaving a reference
    /// to the edge constraint of interest.
    /// </summary>
    internal class SpringProxy : Spring
    {
        private readonly ILayoutableControl _control;
        private readonly Edge _edge;
        private readonly SpringLayout _layout;

        public SpringProxy(Edge edge, ILayoutableControl control, SpringLayout layout)
        {
            _edge = edge;
            _control = control;
            _layout = layout;
        }

        private Spring getConstraint()
        {
            return _layout.GetConstraints(_control).GetConstraint(_edge);
        }

        public override int GetMinimumValue()
        {
            return getConstraint().GetMinimumValue();
        }

        public override int GetPreferredValue()
        {
            return getConstraint().GetPreferredValue();
        }

        public override int GetMaximumValue()
        {
            return getConstraint().GetMaximumValue();
        }

        public override int GetValue()
        {
            return getConstraint().GetValue();
        }

        /// <summary>
        /// Writes go straight to the resolved spring, so the proxy keeps no value of its own.
        /// </summary>
        public override void SetValue(int size)
        {
            getConstraint().SetValue(size);
        }

        /// <summary>
        /// Uses the layout passed in, not the stored _layout, and tests the resolved constraint
        /// rather than the proxy itself.
        /// </summary>
        public override bool IsCyclic(SpringLayout layout)
        {
            return layout.IsCyclic(getConstraint());
        }

        public override string  ToString()
        {
            return string.Format("[SpringProxy]: {0} edge of {1}.", 
                _edge, 
                _control.Name);
        }
    }
}
