/*
 * Formats a TimeSpan as a short localized duration. The span is placed in the largest fitting unit
 * among minutes, hours, days, months and years, its value is rounded by formatValue, and a unit
 * postfix is appended. The same flag picks both the rounding rule and the shortest or normal
 * postfix resource.
 */
using System;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.LocalizableResources;

namespace DRAREREX.BusinessLayer.Utility
{
    public static partial class ArchiveExtensions
    {
        /// <summary>
        /// Months and years are approximated as fixed day counts, so 45 days gives 1.5 months.
        /// </summary>
        private const float DAYS_PER_MONTH = 30f;
        private const float DAYS_PER_YEAR = 365f;
        private const float HOURS_PER_DAY = 24f;

        public static string FormatAsDaysOrMinutesWithPostfix(this TimeSpan span, Boolean useShortestVariant = false)
        {
            if (span.TotalHours < 1)
            {
                return formatValue(span.TotalMinutes, useShortestVariant) + " " + (useShortestVariant ? StringResources.Picker_MinuteShortPostfix_Shortest : StringResources.Picker_MinuteShortPostfix);
            }
            else if (span.TotalHours < HOURS_PER_DAY)
            {
                return formatValue(span.TotalHours, useShortestVariant) + " " + (useShortestVariant ? StringResources.Picker_HourShortPostfix_Shortest : StringResources.Picker_HourShortPostfix);
            }
            else if (span.TotalDays < DAYS_PER_MONTH)
            {
                return formatValue(span.TotalDays, useShortestVariant) + " " + (useShortestVariant ? StringResources.Picker_DayShortPostfix_Shortest : StringResources.Picker_DayShortPostfix);
            }
            else if (span.TotalDays < DAYS_PER_YEAR)
            {
                // This branch covers 30 to under 365 days; for example, 364 days gives 12.1
                // months.
                return formatValue(span.TotalDays / DAYS_PER_MONTH, useShortestVariant) + " " + (useShortestVariant ? StringResources.Picker_MonthShortPostfix_Shortest : StringResources.Picker_MonthShortPostfix);
            }
            else
            {
                return formatValue(span.TotalDays / DAYS_PER_YEAR, useShortestVariant) + " " + (useShortestVariant ? StringResources.Picker_YearShortPostfix_Shortest : StringResources.Picker_YearShortPostfix);
            }
        }

        private static string formatValue(Double value, Boolean useShortestVariant)
        {
            // With the shortest variant, values above 9.91 after one-decimal rounding drop the
            // decimal, so 12.46 becomes 12.
            if (useShortestVariant && Math.Round(value, 1) > 9.91f)
            {
                return Math.Round(value).ToString("0.#");
            }
            else
            {
                // "0.#" keeps at most one decimal and omits a trailing zero, so 3.0 prints as 3,
                // using the current culture's separator.
                return Math.Round(value, 1).ToString("0.#");
            }
        }
    }
}
