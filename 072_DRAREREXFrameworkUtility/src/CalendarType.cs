namespace DRAREREX.Framework.Utility
{
    /// <summary>
    /// The calendar in which dates are shown. The values are stored as numbers (registry and user
    /// settings), Gregorian being 1.
    /// </summary>
    public enum CalendarType
    {
        /// <summary>
        /// Gregorian dates with the earliest date the Gregorian calendar supports, in UTC.
        /// </summary>
        DateTimeKindUtcMinCalendarDate = 0,
        Gregorian = 1,
        Persian = 2
    }
}
