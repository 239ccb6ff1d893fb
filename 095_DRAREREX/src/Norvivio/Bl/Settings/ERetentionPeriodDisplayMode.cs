/*
 * Picks the unit a retention period is shown in, from minutes to years, or marks it as indefinite.
 */
using pbr = global::Google.Protobuf.Reflection;

namespace Norvivio.Bl.Settings {

  public enum ERetentionPeriodDisplayMode {
    [pbr::OriginalName("INDEFINITELY")] Indefinitely = 0,
    [pbr::OriginalName("MINUTES_SCALE")] MinutesScale = 1,
    [pbr::OriginalName("HOURS_SCALE")] HoursScale = 2,
    [pbr::OriginalName("DAYS_SCALE")] DaysScale = 3,
    [pbr::OriginalName("WEEKS_SCALE")] WeeksScale = 4,
    [pbr::OriginalName("MONTHS_SCALE")] MonthsScale = 5,
    [pbr::OriginalName("YEARS_SCALE")] YearsScale = 6,
    /// <summary>
    /// Unlimited is a second name for zero, so a default value reads as an unlimited retention
    /// period.
    /// </summary>
    [pbr::OriginalName("INDEFINITELY", PreferredAlias = false)] Unlimited = 0,
  }

}
