namespace DRAREREX.Framework.Utility
{
    using System;

    using DRAREREX.Framework.BaseUtils;

    /// <summary>
    /// Represents a general range of values.
    /// </summary>
    /// <typeparam name="T">The type of the range boudary values.</typeparam>
    [Serializable]
    public class ValueRange<T> : IEquatable<ValueRange<T>>
        where T : struct, IComparable
    {
        ////--------------------------- constructors -----------------------------

        /// <summary>
        /// Initializes a new instance of the <see cref="ValueRange&lt;T&gt;"/> class.
        /// </summary>
        /// <param name="begin">The value which represents the beginning of the range.</param>
        /// <param name="end">The value which represents the end of the range.</param>
        /// <param name="minAllowedValue">The min allowed value.(for <paramref name="begin" /> and <paramref name="end" />)</param>
        /// <param name="maxAllowedValue">The max allowed value.(for <paramref name="begin" /> and <paramref name="end" />)</param>
        public ValueRange(T begin, T end, T minAllowedValue, T maxAllowedValue)
        {
            // The properties are set before validate runs, so validate reads the new
            // MinAllowedValue and MaxAllowedValue. A failed check leaves no object behind.
            Begin = begin;
            End = end;
            MinAllowedValue = minAllowedValue;
            MaxAllowedValue = maxAllowedValue;
            validate(Begin, End);
        }

        ////--------------------------- properties -------------------------------

        /// <summary>
        /// Gets the value which represents the beginning of the range.
        /// </summary>
        public T Begin { get; private set; }

        /// <summary>
        /// Gets the value which represents the end of the range.
        /// </summary>
        public T End { get; private set; }

        /// <summary>
        /// Gets the min allowed value.(for <see cref="Begin" /> and <see cref="End" />).
        /// </summary>
        public T MinAllowedValue { get; private set; }

        /// <summary>
        /// Gets the max allowed value.(for <see cref="Begin" /> and <see cref="End" />).
        /// </summary>
        public T MaxAllowedValue { get; private set; }

        ////--------------------------- methods ----------------------------------

        /// <summary>
        /// Sets the bounds for a beginning and end of the range simultaneously.
        /// Guarantees that beginning&lt;=end.
        /// </summary>
        /// <param name="begin">The new beginning of the range.</param>
        /// <param name="end">The new end of the range.</param>
        public void SetBounds(T begin, T end)
        {
            // Validation runs before any assignment, so invalid bounds throw and leave the range
            // unchanged.
            validate(begin, end);
            // The event is raised only when a bound actually changes. Example: SetBounds(2, 5) on
            // 2..5 is silent.
            var shouldRaiseEvent = !Equals(Begin, begin) ||
                                   !Equals(End, end);
            Begin = begin;
            End = end;

            if (shouldRaiseEvent)
            {
                onValueChanged();
            }
        }

        /// <summary>
        /// Occurs when <see cref="Begin"/> or <see cref="End"/> of the range has been changed.
        /// </summary>
        [field: NonSerialized]
        public event EventHandler ValueChanged;

        /// <summary>
        /// Determines whether an <paramref name="val"/> is in the range.
        /// </summary>
        /// <param name="val">The value to be checked.</param>
        /// <returns>True or False depending on the checking result.</returns>
        public bool IsInRange(T val)
        {
            // Both bounds are inclusive. Example: 2..5 contains both 2 and 5.
            return Begin.CompareTo(val) <= 0
                && End.CompareTo(val) >= 0;
        }

        /// <summary>
        /// Determines whether the specified container intersects with this container.
        /// </summary>
        /// <param name="other">The container to check.</param>
        /// <returns>True or False depending on the checking result.</returns>
        public bool Intersects(ValueRange<T> other)
        {
            // Inclusive on both sides, so 1..3 and 3..6 intersect.
            return Begin.CompareTo(other.End) <= 0
                   && End.CompareTo(other.Begin) >= 0;
        }

        /// <summary>
        /// Determines whether all values of this range present within the specified <paramref name="other"/> range.
        /// </summary>
        /// <param name="other">The container to check.</param>
        /// <returns>True or False depending on the checking result.</returns>
        public bool IsCoveredBy(ValueRange<T> other)
        {
            return other.Begin.CompareTo(Begin) <= 0
                && other.End.CompareTo(End) >= 0;
        }

        /// <summary>
        /// Determines whether to range is empty or not.
        /// </summary>
        /// <value>Returns true if the range is empty; otherwise, false.</value>
        public bool IsEmpty
        {
            get
            {
                // Empty means both bounds sit at MinAllowedValue. A range with equal bounds at any
                // other value is not empty.
                return Equals(End, MinAllowedValue) && Equals(Begin, MinAllowedValue);
            }
        }

        /// <summary>
        /// Overrides the virtual method to return the type of the intstance and the value that the beginning and end of the range has.
        /// </summary>
        /// <returns>The string representation of the value.</returns>
        public override string ToString()
        {
            return String.Format("[ValueRange]: {0}..{1}", Begin, End);
        }

        /// <summary>
        /// Determines whether the specified instance is equal to the current object.
        /// </summary>
        /// <param name="obj">The object to compare with the current object.</param>
        /// <returns>Returns true if the specified object value is equal to the current object value; otherwise, false.</returns>
        public override bool Equals(object obj)
        {
            if (!(obj is ValueRange<T>))
            {
                return false;
            }

            return Equals((ValueRange<T>)obj);
        }

        /// <summary>
        /// Determines whether the specified instance is equal to the current object.
        /// </summary>
        /// <param name="other">The object to compare with the current object.</param>
        /// <returns>Returns true if the specified object value is equal to the current object value; otherwise, false.</returns>
        public bool Equals(ValueRange<T> other)
        {
            // Only Begin and End are compared. Ranges with different allowed limits can still be
            // equal.
            return Equals(other.Begin, Begin)
                    && Equals(other.End, End);
        }

        /// <summary>
        /// Overrides the operator !=.
        /// </summary>
        /// <param name="first">The first operand.</param>
        /// <param name="second">The second operand.</param>
        /// <returns>Returns the result of 'not Equals'.</returns>
        public static bool operator !=(ValueRange<T> first, ValueRange<T> second)
        {
            return !Equals(first, second);
        }

        /// <summary>
        /// Overrides the operator ==.
        /// </summary>
        /// <param name="first">The first operand.</param>
        /// <param name="second">The second operand.</param>
        /// <returns>Returns the result of 'Equals'.</returns>
        public static bool operator ==(ValueRange<T> first, ValueRange<T> second)
        {
            return Equals(first, second);
        }

        /// <summary>
        /// Overrides the virtual method to return value based on the hash of the beginning and end of the range.
        /// </summary>
        /// <returns>Computed value based on the hash of the beginning and end of the range.</returns>
        public override int GetHashCode()
        {
            return HashCodeUtility.GetHashForObjects(Begin, End);
        }

        private void onValueChanged()
        {
            CallHelper.Call(ValueChanged, this);
        }

        /// <summary>
        /// MinAllowedValue must not exceed MaxAllowedValue, both values must lie within the allowed
        /// limits inclusive, and begin must not exceed end.
        /// </summary>
        private void validate(T begin, T end)
        {
            Guard.Verify(MinAllowedValue.CompareTo(MaxAllowedValue) <= 0
                , "The MinAllowedValue value should not be greater than the MaxAllowedValue value.");
            Guard.ArgumentInRangeInclusive(begin, "begin", MinAllowedValue, MaxAllowedValue);
            Guard.ArgumentInRangeInclusive(end, "end", MinAllowedValue, MaxAllowedValue);
            Guard.Verify(begin.CompareTo(end) <= 0, "The Begin value should not be greater than the End value.");
        }
    }
}
