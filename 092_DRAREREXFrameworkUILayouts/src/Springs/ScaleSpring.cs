/*
 * Wraps a spring and multiplies each of its values by a float factor, rounding the result to an
 * int. Setting a value divides by the factor to drive the wrapped spring.
 */
using System;
using DRAREREX.Framework.BaseUtils;

namespace DRAREREX.Framework.UI.Layouts.Springs
{
    public class ScaleSpring : Spring
    {
        private readonly float _factor;
        private readonly Spring _spring;

        public ScaleSpring(Spring spring, float factor)
        {
            _spring = spring;
            _factor = factor;
        }

        public override int GetMinimumValue()
        {
            // A negative factor flips order, so the minimum is taken from the child's maximum:
            // factor -2 with a child range of 10 to 50 gives a minimum of -100 and a maximum of
            // -20.
            float value = _factor < 0 ? _spring.GetMaximumValue() : _spring.GetMinimumValue();
            // Math.Round rounds midpoints to even, so 2.5 becomes 2 and 3.5 becomes 4.
            return (int)Math.Round(value * _factor);
        }

        public override int GetPreferredValue()
        {
            return (int)Math.Round(_spring.GetPreferredValue() * _factor);
        }

        public override int GetMaximumValue()
        {
            float value = _factor < 0 ? _spring.GetMinimumValue() : _spring.GetMaximumValue();
            return (int)Math.Round(value * _factor);
        }

        public override int GetValue()
        {
            return (int)Math.Round(_spring.GetValue() * _factor);
        }

        public override void SetValue(int value)
        {
            // UNSET is passed on untouched, because dividing the sentinel would turn it into an
            // ordinary value.
            if (value == UNSET)
            {
                _spring.SetValue(UNSET);
            }
            else
            {
                // Inverse of GetValue: with factor 2, a value of 15 sets the child to
                // Math.Round(7.5), which is 8.
                _spring.SetValue((int)Math.Round(value / _factor));
            }
        }

        public override bool IsCyclic(SpringLayout layout)
        {
            return _spring.IsCyclic(layout);
        }
    }
}
