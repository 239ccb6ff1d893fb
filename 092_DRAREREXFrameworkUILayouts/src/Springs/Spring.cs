/*
 * Abstract base of the spring model. Each spring reports minimum, preferred, maximum and current
 * values and accepts a new value. The static factories build leaf springs for control geometry and
 * composite springs (sum, max, min, difference, scale) on top of them. Strain expresses the
 * current value as a fraction of the room on one side of the preferred value, so many springs can
 * be set to the same relative stretch.
 */
using System;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts.LayoutManager;

namespace DRAREREX.Framework.UI.Layouts.Springs
{
    public abstract class Spring
    {
        /// <summary>
        /// Shared counter; each constructor takes the current value and advances it, starting at
        /// Int64.MinValue.
        /// </summary>
        private static long _nextUniqueId = Int64.MinValue;
        /// <summary>
        /// Sentinel for "no value", set to int.MinValue; passing it to SetValue clears instead of
        /// storing.
        /// </summary>
        public static readonly int UNSET = int.MinValue;

        protected Spring()
        {
            UniqueId = _nextUniqueId++;
        }

        public long UniqueId
        {
            get;
        }

        public abstract int GetMinimumValue();

        public abstract int GetPreferredValue();

        public abstract int GetMaximumValue();

        public abstract int GetValue();

        public abstract void SetValue(int value);

        /// <summary>
        /// Default used by springs that reference no other springs.
        /// </summary>
        public virtual bool IsCyclic(SpringLayout layout)
        {
            return false;
        }

        /// <summary>
        /// Strain is the offset from the preferred value divided by the range on that side. With
        /// min 10, pref 20, max 40 and value 30 it is (30-20)/(40-20) = 0.5. A zero range yields 0
        /// instead of dividing by zero.
        /// </summary>
        internal double GetStrain()
        {
            double value = GetValue() - GetPreferredValue();
            int range = Range(GetValue() < GetPreferredValue());
            return range != 0 ? value / (double)range : 0;
        }

        /// <summary>
        /// Inverse of GetStrain, truncating toward zero: pref 20, min 10 and strain -0.5 give 20 +
        /// (int)(-5.0) = 15.
        /// </summary>
        internal void SetStrain(double strain)
        {
            SetValue(GetPreferredValue() + (int)(strain * Range(strain < 0)));
        }

        /// <summary>
        /// The compressional range is pref minus min; otherwise the range is max minus pref.
        /// </summary>
        private int Range(bool compressional)
        {
            return compressional ? GetPreferredValue() - GetMinimumValue() : GetMaximumValue() - GetPreferredValue();
        }

        public static Spring Constant(int pref)
        {
            return Constant(pref, pref, pref);
        }

        public static Spring Constant(int min, int pref, int max)
        {
            return new ConstantSpring(min, pref, max);
        }

        private static Spring Minus(Spring s)
        {
            return new NegativeSpring(s);
        }

        public static Spring Sum(Spring s1, Spring s2)
        {
            return new SumSpring(s1, s2);
        }

        public static Spring Max(Spring s1, Spring s2)
        {
            return new MaxSpring(s1, s2);
        }

        public static Spring Min(Spring s1, Spring s2)
        {
            return new MinSpring(s1, s2);
        }

        /// <summary>
        /// Built as the sum of s1 and the negation of s2.
        /// </summary>
        public static Spring Difference(Spring s1, Spring s2)
        {
            return Sum(s1, Minus(s2));
        }

        public static Spring Scale(Spring spring, float factor)
        {
            Guard.ArgumentNotNull(spring, "spring");
            return new ScaleSpring(spring, factor);
        }

        public static Spring Width(ILayoutableControl control)
        {
            Guard.ArgumentNotNull(control, "control");
            return new WidthSpring(control);
        }

        public static Spring Height(ILayoutableControl control)
        {
            Guard.ArgumentNotNull(control, "control");
            return new HeightSpring(control);
        }

        public static Spring XLocation(ILayoutableControl control)
        {
            Guard.ArgumentNotNull(control, "control");
            return new XLocationSpring(control);
        }

        public static Spring YLocation(ILayoutableControl control)
        {
            Guard.ArgumentNotNull(control, "control");
            return new YLocationSpring(control);
        }
    }
}
