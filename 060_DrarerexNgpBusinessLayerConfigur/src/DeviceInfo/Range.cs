/*
 * Immutable numeric bounds for a property, checked at construction: both ends must be non-null,
 * the minimum must be an int or double, both must be the same type, and the minimum must not
 * exceed the maximum. For example, (1, 10) passes, (1, 10.0) fails the type check, and (5, 1)
 * fails the order check.
 */
using garvito.ngp.Common;

namespace Drarerex.Ngp.BusinessLayer.Configuration.Parser.DeviceInfo
{
    public class Range
    {
        private object _minimum;
        private object _maximum;
        public Range(object minimum, object maximum)
        {
            GuardBl.ArgumentNotNull(minimum, "minimum");
            GuardBl.ArgumentNotNull(maximum, "maximum");
            GuardBl.Verify(minimum is int || minimum is double, "minimum is int || minimum is double");
            GuardBl.Verify(minimum.GetType() == maximum.GetType(), "minimum.GetType() ==  maximum.GetType()");
            GuardBl.Verify(System.Convert.ToDouble(minimum) <= System.Convert.ToDouble(maximum), "minimum < maximum");
            _minimum = minimum;
            _maximum = maximum;
        }
        public object Minimum
        {
            get
            {
                return _minimum;
            }
        }
        public object Maximum
        {
            get
            {
                return _maximum;
            }
        }
    }
}
