namespace DRAREREX.BusinessLayer.Contracts.Configuration
{
    using System;

    /// <summary>
    /// Work shifts of the operators, shaded on the archive timeline: shifts of ShiftLength follow
    /// each other from BeginningTime on; only its time of day matters.
    /// </summary>
    [Serializable]
    public class ShiftRotation
    {
        public ShiftRotation(DateTime beginningTime, TimeSpan shiftLength, ShiftType shiftType)
        {
            BeginningTime = beginningTime;
            ShiftLength = shiftLength;
            ShiftType = shiftType;
        }

        public DateTime BeginningTime { get; }

        public TimeSpan ShiftLength { get; }

        public ShiftType ShiftType { get; }

        /// <summary>
        /// The shifts that start within one day, at least one: 2 for 12-hour shifts.
        /// </summary>
        public int ShiftCountPerDay => ShiftLength.Ticks <= 0
            ? 1
            : Math.Max(1, (int)Math.Ceiling(TimeSpan.TicksPerDay / (double)ShiftLength.Ticks));
    }
}
