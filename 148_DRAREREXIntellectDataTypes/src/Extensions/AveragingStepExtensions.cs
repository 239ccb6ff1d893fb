/*
 * Maps each AveragingStep value to a calendar offset and a length in minutes. AddTo and
 * SubtractFrom both pass through operateWith, which differ only in the sign of the offset.
 * GetCountTotalMinutes measures the step's length. Steps of a day or more use DateTime calendar
 * arithmetic, so a month step varies with the date it is applied to. Both switches throw
 * NotSupportedException for values they do not list, so a new AveragingStep member must be added
 * to each.
 */
using System;

namespace DRAREREX.Intellect.DataTypes.Extensions
{
    public static class AveragingStepExtensions
    {
        /// <summary>
        /// Selects the sign that operateWith applies to the step amount.
        /// </summary>
        private enum Operation
        {
            Add,
            Subtract
        }

        public static DateTime AddTo(this AveragingStep averagingStep, DateTime time)
        {
            return operateWith(averagingStep, time, Operation.Add);
        }

        /// <summary>
        /// Sub-day steps return fixed minute counts. Longer steps measure now.AddX minus now.
        /// DateTime subtraction ignores time zones, so day-based steps always give 1440, 4320 or
        /// 10080 minutes. The month step depends on today's month: from the 15th of January it
        /// spans 31 days, or 44640 minutes.
        /// </summary>
        public static double GetCountTotalMinutes(this AveragingStep averagingStep)
        {
            var now = DateTime.Now;
            switch (averagingStep)
            {
                case AveragingStep.FifteenMinutes:
                    return 15;
                case AveragingStep.ThirtyMinutes:
                    return 30;
                case AveragingStep.OneHour:
                    return 60;
                case AveragingStep.ThreeHour:
                    return 180;
                case AveragingStep.SixHour:
                    return 360;
                case AveragingStep.OneDay:
                    var day = now.AddDays(1) - now;
                    return day.TotalMinutes;
                case AveragingStep.OneWeek:
                    var week = now.AddDays(7) - now;
                    return week.TotalMinutes;
                case AveragingStep.OneMonth:
                    var month = now.AddMonths(1) - now;
                    return month.TotalMinutes;
                case AveragingStep.ThreeDays:
                    var threeDays = now.AddDays(3) - now;
                    return threeDays.TotalMinutes;
                default:
                    throw new NotSupportedException(string.Format("Unknown averagingStep value = {0}", averagingStep));
            }
        }

        public static DateTime SubtractFrom(this AveragingStep averagingStep, DateTime time)
        {
            return operateWith(averagingStep, time, Operation.Subtract);
        }

        private static DateTime operateWith(this AveragingStep averagingStep, DateTime time, Operation operation)
        {
            // vector is +1 or -1 and multiplies the step amount. Subtracting ThreeHour from 02:00
            // gives 23:00 of the day before.
            int vector = operation == Operation.Subtract ? -1 : 1;
            switch (averagingStep)
            {
                case AveragingStep.FifteenMinutes:
                    return time.AddMinutes(15 * vector);
                case AveragingStep.ThirtyMinutes:
                    return time.AddMinutes(30 * vector);
                case AveragingStep.OneHour:
                    return time.AddHours(1 * vector);
                case AveragingStep.ThreeHour:
                    return time.AddHours(3 * vector);
                case AveragingStep.SixHour:
                    return time.AddHours(6 * vector);
                case AveragingStep.OneDay:
                    return time.AddDays(1 * vector);
                case AveragingStep.OneWeek:
                    return time.AddDays(7 * vector);
                // AddMonths clamps the day of the month, so a month step is not reversible. 31
                // March minus a month gives 28 or 29 February, and adding a month back gives 28 or
                // 29 March.
                case AveragingStep.OneMonth:
                    return time.AddMonths(1 * vector);
                case AveragingStep.ThreeDays:
                    return time.AddDays(3 * vector);
                default:
                    throw new NotSupportedException(string.Format("Unknown averagingStep value = {0}", averagingStep));
            }
        }
    }
}
