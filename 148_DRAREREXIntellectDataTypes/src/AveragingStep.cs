namespace DRAREREX.Intellect.DataTypes
{
    /// <summary>
    /// Шаг усреднения.
    /// </summary>
    public enum AveragingStep : int
    {
        /// <summary>
        /// Values 7 and 8 are not used; OneMonth is 9 and ThreeDays is 10, so stored numbers must
        /// not be renumbered.
        /// </summary>
        FifteenMinutes = 0,
        ThirtyMinutes = 1,
        OneHour = 2,
        ThreeHour = 3,
        SixHour = 4,
        OneDay = 5,
        OneWeek = 6,
        OneMonth = 9,
        ThreeDays = 10,
        // older contract's names, for their callers (159 Models/ZoneActivityReport.cs, ZoneHeatMapReport.cs); the
        // storages take none of them.
        Second = 11,
        FiveSeconds = 12,
        Minute = 13,
        NextHour = 14,
        Quarter = 15,
        Customer = 16,
        Datetime = 17,
        // older contract's names, for their callers (158 Models/Reports/GraphicReportEvents.cs, whose By_Seconds,
        // By_Minutes, By_Hours, By_Days, By_Days3, By_Weeks and By_Months are mended at the calls to the names above).
        FiveDays = 18,
        Undefined = 19
    }
}
