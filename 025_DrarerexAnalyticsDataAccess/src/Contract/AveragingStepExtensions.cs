/*
 * Moves a time forward or backward by exactly one averaging step. AddTo and SubtractFrom differ
 * only in the direction they pass to operateWith. operateWith turns that direction into a sign of
 * +1 or -1 and multiplies it by the step's unit count.
 */
using System;

namespace Drarerex.Analytics.DataAccess.Contract
{
    public static class AveragingStepExtensions
    {
        private enum Operation { Add, Subtract };

        public static DateTime AddTo(this AveragingStep averagingStep, DateTime time)
        {
            return operateWith(averagingStep, time, Operation.Add);
        }

        public static DateTime SubtractFrom(this AveragingStep averagingStep, DateTime time)
        {
            return operateWith(averagingStep, time, Operation.Subtract);
        }

        /// <summary>
        /// For example, SubtractFrom with OneQuarter calls AddMonths(-3). Month and year steps
        /// follow AddMonths clamping: the 31st plus OneMonth lands on the last day of a shorter
        /// month. Because of that, AddTo followed by SubtractFrom need not return the starting
        /// time.
        /// </summary>
        private static DateTime operateWith(this AveragingStep averagingStep, DateTime time, Operation operation)
        {
            int op = operation == Operation.Subtract? -1 : 1;

            switch (averagingStep)
            {
                case AveragingStep.FifteenMinutes:
                    return time.AddMinutes(15 * op);
                case AveragingStep.ThirtyMinutes:
                    return time.AddMinutes(30 * op);
                case AveragingStep.OneHour:
                    return time.AddHours(op);
                case AveragingStep.ThreeHour:
                    return time.AddHours(3 * op);
                case AveragingStep.SixHour:
                    return time.AddHours(6 * op);
                case AveragingStep.OneDay:
                    return time.AddDays(op);
                case AveragingStep.OneWeek:
                    return time.AddDays(7 * op);
                case AveragingStep.OneMonth:
                    return time.AddMonths(op);
                case AveragingStep.OneQuarter:
                    return time.AddMonths(3 * op);
                case AveragingStep.OneYear:
                    return time.AddYears(op);
                // Undefined values throw NotSupportedException here, whereas
                // AveragingStepOptions.Create throws ArgumentException for the same input.
                default:
                    throw new NotSupportedException(
                        string.Format("Unknown averagingStep value = {0}", averagingStep.ToString())
                    );
            }
        }
    }
}
