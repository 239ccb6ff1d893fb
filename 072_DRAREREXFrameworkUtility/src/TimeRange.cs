namespace DRAREREX.Framework.Utility
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using DRAREREX.Framework.BaseUtils;
    using DRAREREX.Framework.Utility.CustomUIA;

    /// <summary>
    /// Defines an interval of <see cref="DateTime"/> values.
    /// Use <see cref="DateTimeExtensions"/> for some special cases.
    /// </summary>
    public struct TimeRange : IUIAHelpTextSupport
    {
        ////--------------------------- constants ----------------------------

        private const double ONE_THIRD = (double)1 / 3;

        ////-------------------------- static fields -------------------------

        private static readonly TimeSpan _veryCloseRange = new TimeSpan(1, 0, 0);
        /// <summary>
        /// Span thresholds behind the close-range checks: under one hour is very close, under 24
        /// hours is close, over 30 days is very far.
        /// </summary>
        private static readonly TimeSpan _closeRange = new TimeSpan(24, 0, 0);
        private static readonly TimeSpan _veryFarRange = new TimeSpan(30, 0, 0, 0);

        //-------------------------- class fields ---------------------------

        private DateTime _begin;
        private DateTime _end;

        ////---------------------------- public -------------------------

        /// <summary>
        /// Gets or sets the end <see cref="DateTime"/>.
        /// In case set value is <see cref="DateTime.MinValue"/> - it's set to <see cref="FixedMinDateTime"/>.
        /// </summary>
        public DateTime End
        {
            get { return _end; }
            // Values earlier than FixedMinDateTime are raised to it, so End can never be below
            // that floor. While FixedMinDateTime is unset (DateTime.MinValue), any value passes
            // unchanged.
            set { _end = MathHelper.Max(FixedMinDateTime, value); }
        }
        
        /// <summary>
        /// Gets or sets the begin of the interval.
        /// In case set value is <see cref="DateTime.MinValue"/> - it's set to <see cref="FixedMinDateTime"/>.
        /// </summary>
        public DateTime Begin
        {
            get { return _begin; }
            // Same clamp as End. Begin and End are clamped separately, so nothing here keeps Begin
            // <= End.
            set { _begin = MathHelper.Max(FixedMinDateTime, value); }
        }

        /// <summary>
        /// Gets the closed interval's span (the first and the last values are taken in consideration).
        /// </summary>
        public TimeSpan Span
        {
            // Negative when End is before Begin, for example with VoidRange.
            get { return End - Begin; }
        }

        /// <summary>
        /// Value used as a fix in case <see cref="DateTime.MinValue"/> is set.
        /// </summary>
        public static DateTime FixedMinDateTime { get; set; }
        
        /// <summary>
        /// Initializes a new instance of the <see cref="TimeRange"/> struct.
        /// </summary>
        /// <param name="begin">The begin value of the interval.</param>
        /// <param name="end">The end value of the interval.</param>
        public TimeRange(DateTime begin, DateTime end)
        {
            // The constructor clamps both bounds the same way the setters do. Ranges built from
            // MinValue therefore depend on FixedMinDateTime.
            _end = MathHelper.Max(FixedMinDateTime, end);
            _begin = MathHelper.Max(FixedMinDateTime, begin);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TimeRange"/> struct.
        /// </summary>
        /// <param name="time">The value to build a time range on.</param>
        public TimeRange(DateTime time)
            : this(time, time)
        {
        }

        /// <summary>
        /// Creates a new empty time range whose end value is less than the begin value.
        /// </summary>
        public static TimeRange VoidRange
        {
            // Begin is MaxValue and End is MinValue, so Span is negative and IsInRange returns
            // false for every instant.
            get { return new TimeRange(DateTime.MaxValue, DateTime.MinValue); }
        }

        /// <summary>
        /// The range between two instants given in either order: the earlier one is its begin.
        /// </summary>
        public static TimeRange Normalized(DateTime first, DateTime second)
        {
            return first <= second ? new TimeRange(first, second) : new TimeRange(second, first);
        }

        /// <summary>
        /// Gets an empty time range whose begin and end values are <see cref="DateTime.MinValue"/>.
        /// </summary>
        public static TimeRange Empty
        {
            get { return new TimeRange(DateTime.MinValue, DateTime.MinValue); }
        }

        /// <summary>
        /// Gets a range containing infinite number of possible values.
        /// </summary>
        public static TimeRange Eternity
        {
            get { return new TimeRange(DateTime.MinValue, DateTime.MaxValue); }
        }

        /// <summary>
        /// Determines whether the time range contains the instant time specified in <paramref name="dateTime"/> parameter.
        /// </summary>
        /// <param name="dateTime">Point of time being checked for inclusion into the time range.</param>
        /// <returns>Returns true if the specified time instance points to a time that lies within the time range and false otherwise.</returns>
        public bool IsInRange(DateTime dateTime)
        {
            return IsInRange(dateTime, 0);
        }

        /// <summary>
        /// Determines whether the time range contains the point of time specified in <paramref name="dateTime"/> parameter taking into account the specified difference in milliseconds.
        /// </summary>
        /// <param name="dateTime">Point of time being checked for inclusion into the time range.</param>
        /// <param name="maxAllowedDifferenceInMilliseconds">The maximum allowed point of time to place the <paramref name="dateTime"/> value outside the time range but not treat it explicitly as outside the range.</param>
        /// <returns>Returns true if the specified time instance points to a time that lies within the time range and false otherwise.</returns>
        public bool IsInRange(DateTime dateTime, uint maxAllowedDifferenceInMilliseconds)
        {
            // An unbounded side is never widened. Calling AddMilliseconds on MinValue or MaxValue
            // would throw ArgumentOutOfRangeException.
            var transitionalBegin = (Begin == DateTime.MinValue) ? Begin : Begin.AddMilliseconds(-maxAllowedDifferenceInMilliseconds);
            var transitionalEnd = (End == DateTime.MaxValue) ? End : End.AddMilliseconds(maxAllowedDifferenceInMilliseconds);

            return (dateTime >= transitionalBegin) && (dateTime <= transitionalEnd);
        }

        /// <summary>
        /// Gets the equivalent UTC time for the current time range.
        /// If the range is not valid (see <see cref="isValidToConvert"/> method),
        /// then the current instance is returned.
        /// </summary>
        /// <returns>A UTC time or current instance.</returns>
        public TimeRange ToUniversalTime()
        {
            // Empty, Eternity and VoidRange hold MinValue or MaxValue. Converting them could
            // overflow or shift the sentinel, so they are returned unchanged.
            if (!isValidToConvert())
            {
                return this;
            }

            return new TimeRange(Begin.ToUniversalTime(), End.ToUniversalTime());
        }

        /// <summary>
        /// Gets the equivalent local time for the current time range. 
        /// If the range is not valid (see <see cref="isValidToConvert"/> method),
        /// then the current instance is returned.
        /// </summary>
        /// <returns>A local time or current instance.</returns>
        public TimeRange ToLocalTime()
        {
            if (!isValidToConvert())
            {
                return this;
            }

            return new TimeRange(Begin.ToLocalTime(), End.ToLocalTime());
        }

        private bool isValidToConvert()
        {
            // These sentinels are built from the current FixedMinDateTime, so this comparison
            // follows that static value.
            return !IsEmpty() && !Equals(Eternity) && !Equals(VoidRange);
        }

        #region One third to end

        /// <summary>
        /// Calculates time range according to the formula: &quot;offset end part of the timerange by 1/3 and add a twice greater range after that&quot;.
        /// </summary>
        /// <param name="position">Current position time mark.</param>
        /// <returns>New time range with calculated value.</returns>
        public TimeRange OneThirdToEnd(DateTime position)
        {
            return OneThirdToEnd(Span, position);
        }

        /// <summary>
        /// Calculates time range according to the formula: &quot;offset end part of the timerange by 1/3 and add a twice greater range after that&quot;.
        /// </summary>
        /// <param name="duration">Archive duration.</param>
        /// <param name="position">Current position time mark.</param>
        /// <returns>New time range with calculated value.</returns>
        public static TimeRange OneThirdToEnd(TimeSpan duration, DateTime position)
        {
            // The sign is dropped so that a reversed Span still yields a forward range.
            if (duration.Ticks < 0)
            {
                duration = -duration;
            }

            // Example: a 3 h duration at position 12:00 gives end 13:00 and begin 10:00. Position
            // then sits two thirds of the way through the range.
            var oneThirdSpan = new TimeSpan((long)(duration.Ticks * ONE_THIRD));
            var newTimeRangeEnd = position + oneThirdSpan;
            return new TimeRange(newTimeRangeEnd.Add(-duration), newTimeRangeEnd);
        }

        #endregion

        /// <summary>
        /// Gets a short string containing time range data.
        /// </summary>
        /// <returns>A string value that represents time range.</returns>
        public readonly string ToShortString()
        {
            return "[" + Begin.ToShortString() + " - " + End.ToShortString() + "]";
        }

        /// <summary>
        /// Gets a string containing time range values.
        /// </summary>
        /// <returns>A string value that represents time range.</returns>
        public override string ToString()
        {
            return "[TimeRange]: Begin - " + Begin.ToShortString() + ", End - " + End.ToShortString();
        }

        /// <summary>
        /// Determines whether the specified object is equal to the current time range.
        /// </summary>
        /// <param name="obj">The object to compare with the current object. </param>
        /// <returns>true if the specified object is equal to the current object; otherwise, false.</returns>
        public override bool Equals(object obj)
        {
            if (obj is TimeRange)
            {
                TimeRange rhs = (TimeRange)obj;
                if (rhs.Begin == Begin)
                {
                    return rhs.End == End;
                }
            }
            return false;
        }

        /// <summary>
        /// Serves as a hash function for a particular type.
        /// </summary>
        /// <returns>A hash code for the current object.</returns>
        public override int GetHashCode()
        {
            return HashCodeUtility.GetHashForObjects(Begin, End);
        }

        /// <summary>
        /// Determines whether the given time range overlaps the current time range
        /// by more than a shared boundary.
        /// </summary>
        /// <param name="other">The interval to check for intersection.</param>
        /// <returns>Returns true if the time ranges overlap,
        /// otherwise returns false.</returns>
        public bool IsIntersectWithoutOverlap(TimeRange other)
        {
            // Both ends are exclusive, so ranges that only touch at a boundary return false.
            return End > other.Begin && Begin < other.End;
        }
        
        /// <summary>
        /// Determines whether the given time range has a non-empty intersection
        /// with the current time range.
        /// </summary>
        /// <param name="other">The interval to check for intersection.</param>
        /// <param name="precision">The precision of intersection detection in milliseconds. Default value equals zero milliseconds.</param>
        /// <returns>Returns true if the given time range has a non-empty intersection
        /// with the current time range, otherwise returns false.</returns>
        public bool IsIntersectWith(TimeRange other, int precision = 0)
        {
            // Both ends are inclusive, so ranges that only touch count as intersecting. A positive
            // precision also admits a gap of up to that many milliseconds.
            return End.AddMilliseconds(precision) >= other.Begin
                && Begin <= other.End.AddMilliseconds(precision);
        }
        
        /// <summary>
        /// Determines whether the current time range is wider or equal to the given one.
        /// </summary>
        /// <param name="other">The other range to check.</param>
        /// <returns>
        /// Returns true if the current time range is wider or equal to the given time range,
        /// otherwise returns false.
        /// </returns>
        public bool IsWiderOrEqual(TimeRange other)
        {
            return (Begin <= other.Begin)
                && (End >= other.End);
        }
        
        /// <summary>
        /// Determines whether the current time range is wider or equal to the given one.
        /// </summary>
        /// <param name="other">The other range to check.</param>
        /// <param name="precision">The precision of intersection detection in milliseconds. Default value equals zero milliseconds.</param>
        /// <returns>
        /// Returns true if the current time range is wider or equal to the given time range,
        /// otherwise returns false.
        /// </returns>
        public bool IsWiderOrEqual(TimeRange other, int precision)
        {
            var difference1 = Math.Abs((Begin - other.Begin).TotalMilliseconds);
            var difference2 = Math.Abs((End - other.End).TotalMilliseconds);

            // When both bounds are within precision, the result is true even if this range is
            // slightly narrower on one side.
            if (difference1 <= precision && difference2 <= precision)
            {
                return true;
            }

            return (Begin <= other.Begin)
                && (End >= other.End);
        }

        /// <summary>
        /// Determines whether the current time range is wider than the given one.
        /// </summary>
        /// <param name="other">The other range to check.</param>
        /// <returns>
        /// Returns true if the current time range is wider than the given time range,
        /// otherwise returns false.
        /// </returns>
        public bool IsWider(TimeRange other)
        {
            return Begin < other.Begin
                && End > other.End;
        }

        /// <summary>
        /// Determines whether the current time range's span is very close (less than specified constant).
        /// </summary>
        /// <returns>
        /// Returns <c>true</c> if so; otherwise <c>false</c>.
        /// </returns>
        private bool isVeryCloseRange()
        {
            return Span < _veryCloseRange;
        }

        /// <summary>
        /// Determines whether the current time range's span is close (less than specified constant).
        /// </summary>
        /// <returns>
        /// Returns <c>true</c> if so; otherwise <c>false</c>.
        /// </returns>
        public bool IsCloseRange()
        {
            return Span < _closeRange;
        }

        /// <summary>
        /// Determines whether the current time range's span is very far (greater than specified constant).
        /// </summary>
        /// <returns>
        /// Returns <c>true</c> if so; otherwise <c>false</c>.
        /// </returns>
        public bool IsVeryFarRange()
        {
            return Span > _veryFarRange;
        }
        
        /// <summary>
        /// Builds a new time range which represents the interval of intersection of the current instance and the <paramref name="otherRange"/> parameter.
        /// </summary>
        /// <param name="otherRange">The range to find intersection with.</param>
        /// <returns>The result of intersection.</returns>
        public TimeRange GetIntersectWithoutOverlap(TimeRange otherRange)
        {
            if (!IsIntersectWithoutOverlap(otherRange))
            {
                // This passes only when the ranges overlap, not when they only touch.
                Guard.ThrowValueNotSupported(otherRange, "GetIntersectWithoutOverlap", "Cannot find intersection between disjoint ranges");
            }

            var intersectionBegin = Begin > otherRange.Begin ? Begin : otherRange.Begin;
            var intersectionEnd = End < otherRange.End ? End : otherRange.End;

            return new TimeRange(intersectionBegin, intersectionEnd);
        }

        /// <summary>
        /// Builds a new time range which represents the interval of intersection of the current instance and the <paramref name="otherRange"/> parameter.
        /// </summary>
        /// <param name="otherRange">The range to find intersection with.</param>
        /// <returns>The result of intersection.</returns>
        public TimeRange GetIntersectWith(TimeRange otherRange)
        {
            if (!IsIntersectWith(otherRange))
            {
                Guard.ThrowValueNotSupported(otherRange, "GetIntersectWith", "Cannot find intersection between disjoint ranges");
            }

            // With precision 0 the guard has already passed, so these branches only matter for
            // reversed ranges.
            var beginTicks = (End > otherRange.End) && (Begin > otherRange.End) ? otherRange.End : Begin;
            var endTicks = (Begin < otherRange.Begin) && (End < otherRange.Begin) ? otherRange.Begin : End;

            // The Kind is taken from this range's chosen bound, not from otherRange.
            var intersect = new TimeRange(
                new DateTime(Math.Max(beginTicks.Ticks, otherRange.Begin.Ticks), beginTicks.Kind),
                new DateTime(Math.Min(endTicks.Ticks, otherRange.End.Ticks), endTicks.Kind));

            return intersect;
        }

        /// <summary>
        /// Gets not intersected intervals between the current interval and the <paramref name="otherRange"/>.
        /// </summary>
        /// <param name="otherRange">The range to find intersection with.</param>
        /// <returns>Not intersected intervals between the current interval and the <paramref name="otherRange"/>.</returns>
        private IEnumerable<TimeRange> getNotIntersectedIntervalsWith(TimeRange otherRange)
        {
            if (!IsIntersectWith(otherRange))
            {
                // Disjoint ranges leave this range whole. An intersecting range yields zero, one
                // or two leftover pieces.
                yield return this;
            }
            else
            {
                if (Begin < otherRange.Begin)
                {
                    // The pieces share their boundary instants with otherRange, because the bounds
                    // are inclusive.
                    yield return new TimeRange(Begin, otherRange.Begin);
                }
                if (End > otherRange.End)
                {
                    yield return new TimeRange(otherRange.End, End);
                }
            }
        }

        /// <summary>
        /// Gets not intersected time ranges with collection of other time ranges.
        /// </summary>
        /// <param name="otherRanges">The collection of other time ranges.</param>
        /// <returns>Not intersected time ranges with collection of other time ranges.</returns>
        public IList<TimeRange> GetNotIntersectedIntervalsWith(IEnumerable<TimeRange> otherRanges)
        {
            // The sequence is enumerated twice, once by Any and once by GetEnumerator, so a
            // single-pass source loses its first element.
            if (!otherRanges.Any())
            {
                return new List<TimeRange> { this };
            }
            var otherEnum = otherRanges.GetEnumerator();
            otherEnum.MoveNext();
            var result = new List<TimeRange>(getNotIntersectedIntervalsWith(otherEnum.Current));
            // Each further range is subtracted from every piece left so far. The result order
            // follows the pieces, not time.
            while (otherEnum.MoveNext())
            {
                var temp = new List<TimeRange>();
                foreach (var interval in result)
                {
                    temp.AddRange(interval.getNotIntersectedIntervalsWith(otherEnum.Current));
                }
                result = temp;
            }
            return result;
        }

        /// <summary>
        /// Concatenates to another range, if they disjoint then exception <see cref="NotSupportedException"/> is thrown.
        /// </summary>
        /// <param name="other">The other range.</param>
        /// <param name="maxAllowedDifferenceInMilliseconds">The maximum allowed difference in milliseconds for concatenating.</param>
        /// <returns>A concatenated with <paramref name="other"/> range.<see cref="TimeRange"/>.</returns>
        public TimeRange GetConcatWith(
            TimeRange other, int maxAllowedDifferenceInMilliseconds = 0)
        {
            // A gap of up to maxAllowedDifferenceInMilliseconds is bridged, and the result spans
            // both ranges including that gap.
            if (!IsIntersectWith(other, maxAllowedDifferenceInMilliseconds))
            {
                Guard.ThrowValueNotSupported(other, "GetConcatWith", "Cannot find intersection between disjoint ranges");
            }

            // The Kinds come from this range only, even when the bound values come from other.
            var concat = new TimeRange(
                new DateTime(Math.Min(Begin.Ticks, other.Begin.Ticks), Begin.Kind),
                new DateTime(Math.Max(End.Ticks, other.End.Ticks), End.Kind));
            return concat;
        }

        /// <summary>
        /// Gets a collection of intervals, a size of each one is less or equal to specified separator.
        /// </summary>
        /// <param name="separator">Length of a block.</param>
        /// <remarks>
        /// Drarerex.Framework.Utility.TimeRange.Split(TimeSpan) is different from drarerex.Utils.Periods.TimeRange.Split(TimeSpan)
        /// because of result of the splitting intervals.
        /// </remarks>
        /// <returns>A collection of subintervals.</returns>
        public IEnumerable<TimeRange> Split(TimeSpan separator)
        {
            var result = new List<TimeRange>();

            // Zero, empty or already short ranges come back as one piece. A zero separator would
            // otherwise never advance the loop.
            if (Begin == End || Begin.IsEmpty() || End.IsEmpty() || Span <= separator || separator == TimeSpan.Zero)
            {
                result.Add(this);
                return result;
            }

            var currentBegin = Begin;
            while (currentBegin < End)
            {
                // Example: 10:00 to 10:25 split by 10 min gives 10:00-10:10, 10:10-10:20 and
                // 10:20-10:25.
                var otherEnd = MathHelper.Min(currentBegin.Add(separator), End);
                result.Add(new TimeRange(currentBegin, otherEnd));
                // Don't need adding computational values 1 ms to otherEnd and currentBegin. It's too small to account,
                // but it's better to have small intersections during splitting than to have holes.

                // Update cycle for descend.
                currentBegin = otherEnd;
            }

            return result;
        }

        /// <summary>
        /// Gets the remainder of intersection with the specified time range.
        /// </summary>
        /// <returns>If the ranges do not overlap then <see cref="TimeRange.Empty"/>,
        /// otherwise a time range that identifies the real part of the current instance outside the given time range.</returns>
        public TimeRange GetRemainderOfIntersectionWith(TimeRange otherRange)
        {
            // Ranges that only touch at a boundary, or not at all, return Empty.
            if (!IsIntersectWithoutOverlap(otherRange))
            {
                return Empty;
            }

            DateTime begin;
            DateTime end;
            if (Begin < otherRange.Begin)
            {
                begin = Begin;
                end = otherRange.Begin;
            }
            else
            {
                begin = otherRange.End;
                end = End;
            }

            return new TimeRange(begin, end);
        }

        /// <summary>
        /// Moves the time range forwards (shifts) by the specified value.
        /// </summary>
        /// <param name="timeSpan">Value of shift of the time range values.</param>
        /// <returns>New time range which is shifted on specified value.</returns>
        public TimeRange Shift(TimeSpan timeSpan)
        {
            // Throws ArgumentOutOfRangeException when a bound would pass MinValue or MaxValue.
            // Eternity or VoidRange shifted by a non-zero span always do.
            return new TimeRange(Begin + timeSpan, End + timeSpan);
        }

        /// <summary>
        /// Determines whether two time range objects are different.
        /// </summary>
        /// <param name="first">One time range to compare.</param>
        /// <param name="second">The other time range to compare.</param>
        /// <returns>true if the two time range values are not the same; otherwise, false.</returns>
        public static bool operator !=(TimeRange first, TimeRange second)
        {
            // This resolves to object.Equals and boxes both values, so it ends in the Equals
            // override above.
            return !Equals(first, second);
        }

        /// <summary>
        /// Determines whether two time range objects are identical.
        /// </summary>
        /// <param name="first">A time range to compare.</param>
        /// <param name="second">The other time range to compare.</param>
        /// <returns>true if the two time range values are identical; otherwise, false.</returns>
        public static bool operator ==(TimeRange first, TimeRange second)
        {
            return Equals(first, second);
        }

        /// <summary>
        /// Determines whether the current time range is empty.
        /// </summary>
        /// <returns>true if the time range equals <see cref="Empty"/>; otherwise, false.</returns>
        public bool IsEmpty()
        {
            // Depends on FixedMinDateTime, because Empty is built through the clamping
            // constructor.
            return Equals(Empty);
        }

        #region Merge logic

        /// <summary>
        /// Merges a with b.
        /// </summary>
        /// <param name="a">The a time range.</param>
        /// <param name="b">The b time range.</param>
        /// <returns>The merged time range; if the two time ranges neither intersect nor are adjacent then the result will be VoidRange.</returns>
        public static TimeRange Merge(TimeRange a, TimeRange b)
        {
            // In merge logic, End == MinValue marks an open end (see contains and isInfinite). An
            // infinite input keeps the result open-ended.
            if (isInfinite(a) || isInfinite(b))
            {
                if (areIntersected(a, b) || areAdjacent(a, b))
                {
                    return new TimeRange(Min(a.Begin, b.Begin), DateTime.MinValue);
                }
            }

            // Here contains treats End as exclusive, so ranges that only touch are handled by the
            // explicit End == Begin test.
            if (a.contains(b.Begin) || (a.End == b.Begin))
            {
                return new TimeRange(a.Begin, Max(a.End, b.End));
            }

            if (b.contains(a.Begin) || (b.End == a.Begin))
            {
                return new TimeRange(b.Begin, Max(a.End, b.End));
            }

            return VoidRange;
        }
        #endregion

        /// <summary>
        /// Determines whether the current time range contains specified <paramref name="d"/> parameter.
        /// </summary>
        /// <param name="d">Date-time for checking.</param>
        /// <returns>Returns true if the current time range contains specified <paramref name="d"/> parameter, false in other case.</returns>
        private bool contains(DateTime d)
        {
            // End is exclusive here, unlike IsInRange. MinValue as End means the range has no
            // upper bound.
            return Begin <= d
                && (d < End || DateTime.MinValue == End);
        }

        /// <summary>
        /// Determines whether the current instance intersects with specified time range.
        /// </summary>
        /// <param name="rhs">Time range.</param>
        /// <returns>Returns <c>true</c> if time ranges intersect; otherwise, <c>false</c>.</returns>
        public bool Intersects(TimeRange rhs)
        {
            return contains(rhs.Begin) || rhs.contains(Begin);
        }

        /// <summary>
        /// Determines whether specified time ranges intersect are not.
        /// </summary>
        /// <param name="a">Time range.</param>
        /// <param name="b">Time range.</param>
        /// <returns>Returns <c>true</c> if time ranges intersect are not.; otherwise, <c>false</c>.</returns>
        private static bool areIntersected(TimeRange a, TimeRange b)
        {
            return a.Intersects(b);
        }

        /// <summary>
        /// Determines whether specified time ranges are adjacent to each other.
        /// </summary>
        /// <param name="a">Time range.</param>
        /// <param name="b">Time range.</param>
        /// <returns>Returns <c>true</c> if the end of one finite time range equals the begin of the other; otherwise, <c>false</c>.</returns>
        private static bool areAdjacent(TimeRange a, TimeRange b)
        {
            // An open-ended range counts as adjacent only through its Begin, since its End is the
            // MinValue marker.
            return (IsFinite(a) && ((a.End == b.Begin) && (b != VoidRange)))
                || (IsFinite(b) && ((b.End == a.Begin) && (a != VoidRange)));
        }

        /// <summary>
        /// Gets max value between a and b.
        /// </summary>
        /// <param name="a">The a value.</param>
        /// <param name="b">The b value.</param>
        /// <returns>The maximum between a and b.</returns>
        private static DateTime Max(DateTime a, DateTime b)
        {
            if (a > b)
            {
                return a;
            }

            return b;
        }

        /// <summary>
        /// Gets min value between a and b.
        /// </summary>
        /// <param name="a">The a value.</param>
        /// <param name="b">The b value.</param>
        /// <returns>The minimum between a and b.</returns>
        private static DateTime Min(DateTime a, DateTime b)
        {
            if (a < b)
            {
                return a;
            }

            return b;
        }

        /// <summary>
        /// Determines whether time range has finite period.
        /// </summary>
        /// <param name="range">The time range.</param>
        /// <returns>Returns <c>true</c> if the time range has finite duration; otherwise, <c>false</c>.</returns>
        public static bool IsFinite(TimeRange range)
        {
            // VoidRange is neither finite nor infinite.
            return VoidRange != range && DateTime.MinValue != range.End;
        }

        /// <summary>
        /// Determines whether time range has infinite duration.
        /// </summary>
        /// <param name="range">The time range.</param>
        /// <returns>Returns <c>true</c> if the time range has infinite duration; otherwise, <c>false</c>.</returns>
        private static bool isInfinite(TimeRange range)
        {
            return VoidRange != range && DateTime.MinValue == range.End;
        }

        /// <summary>
        /// Gets the UIA-structure which describes the state of object which is visible by UIA.
        /// </summary>
        /// <value>
        /// The UIA-structure which describes the state of object.
        /// </value>
        public HelpText HelpText
        {
            get
            {
                // The close-range flags are computed from Span, so reversed ranges report as very
                // close.
                HelpText ht = BaseHelpText.Fabric(this);

                ht.AddValue("Begin", Begin, false);
                ht.AddValue("End", End, false);
                ht.AddValue("Span", Span, false);
                ht.AddValue("IsVeryCloseRange", isVeryCloseRange(), false);
                ht.AddValue("IsCloseRange", IsCloseRange(), false);
                ht.AddValue("IsVeryFarRange", IsVeryFarRange(), false);

                return ht;
            }
        }
    }
}
