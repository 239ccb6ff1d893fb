/*
 * Combines two child springs through a binary operation that subclasses supply. Each combined
 * minimum, preferred, maximum and current value is cached in a field that holds UNSET until its
 * first read. Each getter fills its cache from the matching getters of both children, so a
 * composite tree is evaluated once per clear. Clear resets all four caches and sends UNSET down to
 * both children, so the next read recomputes from fresh child values.
 */
namespace DRAREREX.Framework.UI.Layouts.Springs
{
    public abstract class CompoundSpring : ConstantSpring
    {
        /// <summary>
        /// Applied to the two children's matching values, for example Math.Max in MaxSpring or
        /// Math.Min in MinSpring.
        /// </summary>
        protected abstract int Op(int a, int b);

        protected Spring Spring1
        {
            get;
        }

        protected Spring Spring2
        {
            get;
        }

        /// <summary>
        /// Passes UNSET to the base so that every cache starts empty and is filled lazily.
        /// </summary>
        protected CompoundSpring(Spring spring1, Spring spring2) : base(UNSET)
        {
            Spring1 = spring1;
            Spring2 = spring2;
        }

        public override string ToString()
        {
            return string.Format("[CompoundSpring]: <{0}> , <{1}>", Spring1, Spring2);
        }

        protected override void Clear()
        {
            base.Clear();
            MinimumValue = PreferredValue = MaximumValue = UNSET;
            // Clearing the children as well keeps a stale child value from reappearing in the next
            // combined GetValue.
            Spring1.SetValue(UNSET);
            Spring2.SetValue(UNSET);
        }

        public override int GetMinimumValue()
        {
            // Example with Op = Math.Max: child minimums 10 and 25 cache 25, and later reads
            // return 25 until Clear.
            if (MinimumValue == UNSET)
            {
                MinimumValue = Op(Spring1.GetMinimumValue(), Spring2.GetMinimumValue());
            }
            return MinimumValue;
        }

        public override int GetPreferredValue()
        {
            if (PreferredValue == UNSET)
            {
                PreferredValue = Op(Spring1.GetPreferredValue(), Spring2.GetPreferredValue());
            }
            return PreferredValue;
        }

        public override int GetMaximumValue()
        {
            if (MaximumValue == UNSET)
            {
                MaximumValue = Op(Spring1.GetMaximumValue(), Spring2.GetMaximumValue());
            }
            return MaximumValue;
        }

        public override int GetValue()
        {
            if (Value == UNSET)
            {
                Value = Op(Spring1.GetValue(), Spring2.GetValue());
            }
            return Value;
        }

        public override bool IsCyclic(SpringLayout layout)
        {
            // A compound is cyclic when the layout reports either child as cyclic.
            return layout.IsCyclic(Spring1) || layout.IsCyclic(Spring2);
        }
    }
}
