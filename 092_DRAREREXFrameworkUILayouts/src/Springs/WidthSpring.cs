using DRAREREX.Framework.UI.Contracts.LayoutManager;

namespace DRAREREX.Framework.UI.Layouts.Springs
{
    /// <summary>
    /// A spring that wraps the width of a component.
    /// </summary>
    public class WidthSpring : ValueSpring
    {
        private readonly ILayoutableControl _control;

        public WidthSpring(ILayoutableControl control)
        {
            _control = control;
        }

        /// <summary>
        /// Gets the component being wrapped by this spring
        /// </summary>
        public ILayoutableControl Control
        {
            get { return _control; }
        }

        public override int GetMinimumValue()
        {
            return _control.MinimumSize.Width;
        }

        public override int GetPreferredValue()
        {
            return _control.PreferredSize.Width;
        }

        /// <summary>
        /// Caps the maximum at short.MaxValue, so a very large or unbounded control maximum still
        /// yields a finite width to work with.
        /// </summary>
        public override int GetMaximumValue()
        {
            return global::System.Math.Min(short.MaxValue, _control.MaximumSize.Width);
        }
    }
}
