namespace DRAREREX.Framework.UI.Utility
{
    /// <summary>
    /// The parts of a date/time format string that DateTimeFormatParser recognises.
    /// </summary>
    public enum DateTimeFormatEntity
    {
        Day,
        DayName,
        Hour24,
        Hour12,
        Minute,
        Month,
        MonthName,
        Second,
        SecondFraction,
        Year,
        AmPM
    }
}
