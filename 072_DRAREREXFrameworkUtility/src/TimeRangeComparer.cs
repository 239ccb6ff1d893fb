namespace DRAREREX.Framework.Utility
{
    using System.Collections.Generic;

    /// <summary>
    /// The comparer of the <see cref="TimeRange"/> instances.
    /// </summary>
    public class TimeRangeComparer : IComparer<TimeRange>
    {
        /// <summary>
        /// Compares the specified time ranges.
        /// </summary>
        /// <param name="x">The time range instance.</param>
        /// <param name="y">Other instance of time range.</param>
        /// <returns>
        /// Value that equals:
        ///  &gt; 0 - if <paramref name="x"/> is greater than <paramref name="y" />;
        ///  0 - if <paramref name="x"/> is equal to <paramref name="y" />;
        ///  &lt; 0  - if <paramref name="x"/> is less than <paramref name="y" />.
        /// </returns>
        public int Compare(TimeRange x, TimeRange y)
        {
            // Ranges are ordered by Begin, then by End. Equal pairs compare as 0, which matches
            // TimeRange equality.
            var result = x.Begin.CompareTo(y.Begin);

            if (result == 0)
            {
                result = x.End.CompareTo(y.End);
            }

            return result;
        }
    }
}
