/*
 * Numbers weekdays from Monday as 1 to Sunday as 7, not DayOfWeek's Sunday-zero order.
 */
namespace DRAREREX.Intellect.DataTypes
{
    /// <summary>
    /// Дни недели
    /// </summary>
    public enum DaysWeek
    {
        Monday = 1,
        Tuesday = 2,
        Wednesday = 3,
        Thursday = 4,
        Friday = 5,
        Saturday = 6,
        Sunday = 7
    }
}
