/*
 * Internal set of time units: minutes, hours, days, months, years.
 */
namespace DRAREREX.Intellect.CustomerBehavior.Models
{
    internal enum DiffFunction
    {
        UseDiffMinutes,
        UseDiffHours,
        UseDiffDays,
        UseDiffMonth,
        UseDiffYears
    }
}
