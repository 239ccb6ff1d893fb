/*
 * Filters and buckets ZoneSample queries and lists for time-based averaging. The two Where
 * overloads narrow an IQueryable by detector and an inclusive time window, or by workday/weekend
 * position relative to AveragingStepOptions.FirstMonday. The two GroupBy overloads turn each
 * sample's distance from options.AlignmentDate into an integer step key and group on it. The
 * IQueryable version has the database compute the distance with EntityFunctions, and the List
 * version computes it in memory from TimeSpan. Both read DiffFunction and AveregeDivisor from the
 * same options object.
 */
using System.Collections.Generic;
using System.Linq;
using System.Data.Entity.Core.Objects;
using System;

namespace DRAREREX.Intellect.CustomerBehavior.Models
{
    internal static class Extention
    {

        /// <summary>
        /// Keeps samples from one detector whose DateTime lies in [start, end], both ends included.
        /// It stays a deferred query, so it can be chained with the week-day filter and GroupBy.
        /// </summary>
        public static IQueryable<T> Where<T>(this IQueryable<T> samples, Guid sourceId, DateTime start, DateTime end)
            where T : ZoneSample
        {

            return samples.Where(sample => sample.DetectorGuid == sourceId
                           && sample.DateTime >= start
                           && sample.DateTime <= end);
        }

        public static IQueryable<T> Where<T>(this IQueryable<T> samples, WeekDaysFilter filter)
            where T : ZoneSample
        {

            switch (filter)
            {
                case WeekDaysFilter.Weekend:
                    // DiffDays from FirstMonday modulo 7 gives the day's position in a seven-day
                    // cycle that starts at FirstMonday, and positions 5 and 6 count as weekend.
                    // For example, a sample 12 days later gives 12 % 7 = 5.
                    return samples.Where(_ => EntityFunctions.DiffDays(AveragingStepOptions.FirstMonday, _.DateTime) % 7 > 4);

                case WeekDaysFilter.Workdays:
                    // Positions 0 to 4 are kept as workdays, the complement of the weekend case.
                    return samples.Where(_ => EntityFunctions.DiffDays(AveragingStepOptions.FirstMonday, _.DateTime) % 7 <= 4);

                // Any other filter value returns the query unchanged.
                default:
                    return samples;
            }
        }


        /// <summary>
        /// The step key is computed in the database by EntityFunctions, and ToList executes the
        /// query, so the groups come back materialized.
        /// </summary>
        public static List<IGrouping<int, ZoneSample>> GroupBy(this IQueryable<ZoneSample> samples, AveragingStepOptions options)
        {
            switch (options.DiffFunction)
            {
                case DiffFunction.UseDiffMinutes:
                    // DiffMinutes counts minute boundaries between AlignmentDate and the sample,
                    // and integer division by AveregeDivisor folds them into steps. For example,
                    // divisor 15 and 37 minutes gives key 2. The divisor must be nonzero.
                    return samples
                        .Select(sample => new { sample, stepKey = (int)EntityFunctions.DiffMinutes(options.AlignmentDate, sample.DateTime) / options.AveregeDivisor })
                        .GroupBy(d => d.stepKey, d => d.sample)
                        .Select(gsample => gsample)
                        .ToList();

                // Same scheme in hours: with divisor 6, hours 0 to 5 share key 0.
                case DiffFunction.UseDiffHours:
                    return samples
                        .Select(sample => new { sample, stepKey = (int)EntityFunctions.DiffHours(options.AlignmentDate, sample.DateTime) / options.AveregeDivisor })
                        .GroupBy(d => d.stepKey, d => d.sample)
                        .Select(gsample => gsample)
                        .ToList();

                case DiffFunction.UseDiffDays:
                    return samples
                        .Select(sample => new { sample, stepKey = (int)EntityFunctions.DiffDays(options.AlignmentDate, sample.DateTime) / options.AveregeDivisor })
                        .GroupBy(d => d.stepKey, d => d.sample)
                        .Select(gsample => gsample)
                        .ToList();

                case DiffFunction.UseDiffMonth:
                    return samples
                        .Select(sample => new { sample, stepKey = (int)EntityFunctions.DiffMonths(options.AlignmentDate, sample.DateTime) / options.AveregeDivisor })
                        .GroupBy(d => d.stepKey, d => d.sample)
                        .Select(gsample => gsample)
                        .ToList();

                case DiffFunction.UseDiffYears:
                    return samples
                        .Select(sample => new { sample, stepKey = (int)EntityFunctions.DiffYears(options.AlignmentDate, sample.DateTime) / options.AveregeDivisor })
                        .GroupBy(d => d.stepKey, d => d.sample)
                        .Select(gsample => gsample)
                        .ToList();

                default:
                    // Any DiffFunction not listed fails with an ArgumentException that names the
                    // value.
                    throw new ArgumentException(string.Format("{0} not supported.", options.DiffFunction.ToString()));
            }
        }

        /// <summary>
        /// In-memory counterpart for samples that are already loaded. It uses TimeSpan differences,
        /// so a unit is an elapsed span rather than a counted boundary.
        /// </summary>
        public static List<IGrouping<int, ZoneSample>> GroupBy(this List<ZoneSample> samples, AveragingStepOptions options)
        {
            switch (options.DiffFunction)
            {
                case DiffFunction.UseDiffMinutes:
                    // These keys are the sample time minus AlignmentDate, so they grow as samples
                    // get later. That is the same sign as the keys the query overload
                    // builds.
                    return samples
                        .Select(sample => new { sample, stepKey = (int)(sample.DateTime - options.AlignmentDate).TotalMinutes / options.AveregeDivisor })
                        .GroupBy(d => d.stepKey, d => d.sample)
                        .Select(gsample => gsample)
                        .ToList();

                case DiffFunction.UseDiffHours:
                    // The cast truncates toward zero before the integer division: 90 minutes gives
                    // TotalHours 1.5, cast to 1, so with divisor 1 the key is 1. A zero divisor
                    // throws DivideByZeroException.
                    return samples
                        .Select(sample => new { sample, stepKey = (int)(sample.DateTime - options.AlignmentDate).TotalHours / options.AveregeDivisor })
                        .GroupBy(d => d.stepKey, d => d.sample)
                        .Select(gsample => gsample)
                        .ToList();

                case DiffFunction.UseDiffDays:
                    return samples
                        .Select(sample => new { sample, stepKey = (int)(sample.DateTime - options.AlignmentDate).TotalDays / options.AveregeDivisor })
                        .GroupBy(d => d.stepKey, d => d.sample)
                        .Select(gsample => gsample)
                        .ToList();

                case DiffFunction.UseDiffMonth:
                    // A month is taken as 30 days: 75 days gives 2.5, truncated to 2.
                    return samples
                        .Select(sample => new { sample, stepKey = (int)((sample.DateTime - options.AlignmentDate).TotalDays / 30d) / options.AveregeDivisor })
                        .GroupBy(d => d.stepKey, d => d.sample)
                        .Select(gsample => gsample)
                        .ToList();

                case DiffFunction.UseDiffYears:
                    // A year is taken as 365 days, truncated the same way.
                    return samples
                        .Select(sample => new { sample, stepKey = (int)((sample.DateTime - options.AlignmentDate).TotalDays / 365d) / options.AveregeDivisor })
                        .GroupBy(d => d.stepKey, d => d.sample)
                        .Select(gsample => gsample)
                        .ToList();

                // Unknown DiffFunction values throw the same ArgumentException as the query
                // overload.
                default:
                    throw new ArgumentException(string.Format("{0} not supported.", options.DiffFunction.ToString()));
            }
        }
    }
}
