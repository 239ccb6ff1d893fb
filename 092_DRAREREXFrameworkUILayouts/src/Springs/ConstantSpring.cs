/*
 * Holds minimum, preferred and maximum values fixed at construction and reports them through the
 * ValueSpring getters. Afterwards only the preferred value can change, through SetPreferredValue.
 */
namespace DRAREREX.Framework.UI.Layouts.Springs
{
    /// <summary>
    /// A spring with fixed, immutable minumum, preferred, and maximum values.
    /// </summary>
    public class ConstantSpring : ValueSpring
    {
        protected int MaximumValue;
        protected int MinimumValue;
        protected int PreferredValue;

        /// <summary>
        /// Single-value form: for pref 10, the spring reports minimum, preferred and maximum as
        /// (10, 10, 10).
        /// </summary>
        public ConstantSpring(int pref) : this(pref, pref, pref) { }

        public ConstantSpring(int min, int pref, int max)
        {
            MinimumValue = min;
            PreferredValue = pref;
            MaximumValue = max;
        }

        public override string ToString()
        {
            return string.Format("[StaticSpring]: ({0}, {1}, {2})",
                                 MinimumValue, PreferredValue, MaximumValue);
        }

        public override int GetMinimumValue()
        {
            return MinimumValue;
        }

        public override int GetPreferredValue()
        {
            return PreferredValue;
        }

        /// <summary>
        /// Changes only the preferred value; minimum and maximum keep their constructor values.
        /// </summary>
        public void SetPreferredValue(int value)
        {
            PreferredValue = value;
        }

        public override int GetMaximumValue()
        {
            return MaximumValue;
        }
    }
}
