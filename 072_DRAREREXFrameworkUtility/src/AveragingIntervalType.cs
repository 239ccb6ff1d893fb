namespace DRAREREX.Framework.Utility
{
    /// <summary>
    /// Unit of the averaging interval of a counter board and of a relative search period. The first
    /// five keep the numbers of the layout message's EAveragingIntervalType; the plural names (and
    /// DayTime) are the same units under the names other views use.
    /// </summary>
    [Serializable]
    public enum AveragingIntervalType
    {
        Minute = 0,
        Hour = 1,
        Day = 2,
        Week = 3,
        Month = 4,
        FiveMinutes = 5,

        Minutes = Minute,
        Hours = Hour,
        Days = Day,
        DayTime = Day,
        Weeks = Week,
        Monthes = Month
    }
}
