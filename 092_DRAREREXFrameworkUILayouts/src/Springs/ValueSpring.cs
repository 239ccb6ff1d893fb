/*
 * Base for springs that keep one current value, which falls back to the preferred value on first
 * read.
 */
namespace DRAREREX.Framework.UI.Layouts.Springs
{
    public abstract class ValueSpring : Spring
    {
        protected int Value = UNSET;

        public override int GetValue()
        {
            if (Value == UNSET)
            {
                Value = GetPreferredValue();
            }
            return Value;
        }

        /// <summary>
        /// UNSET is routed to Clear and a value equal to the stored one is ignored. Any other value
        /// goes to SetNonClearValue, which MaxSpring and MinSpring extend to push the value to
        /// their children.
        /// </summary>
        public sealed override void SetValue(int value)
        {
            if (value == UNSET)
            {
                Clear();
                return;
            }
            if (Value != value)
            {
                SetNonClearValue(value);
            }
        }

        protected virtual void Clear()
        {
            Value = UNSET;
        }

        protected virtual void SetNonClearValue(int value)
        {
            Value = value;
        }
    }
}
