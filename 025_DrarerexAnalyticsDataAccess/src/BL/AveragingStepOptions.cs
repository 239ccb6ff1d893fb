/*
 * Maps each averaging step to a unit count, a calendar unit and an origin time, so that a step
 * index can be turned back into a point in time. Create is the only way to get an instance,
 * because the constructor is private and all fields are read-only. IsSeriesSupported is true for
 * the steps from fifteen minutes to six hours and false for one day and longer. MakeTime then uses
 * only DiffFunction, AveregeDivisor and AlignmentDate. It counts units from AlignmentDate.
 */
using System;

namespace Drarerex.Analytics.DataAccess.BL
{
    /// <summary>
    /// Selects which DateTime Add method MakeTime applies to the product of step index and divisor.
    /// </summary>
    enum DiffFunction
    {
        UseDiffMinutes,
        UseDiffHours,
        UseDiffDays,
        UseDiffMonth,
        UseDiffYears
    }

    class AveragingStepOptions
    {
        public readonly static DateTime FirstMonday = new DateTime(2007, 1, 1, 0, 0, 0, DateTimeKind.Local);
        /// <summary>
        /// FirstYear is assigned FirstMonday, so the week step and all other steps count from the
        /// same origin.
        /// </summary>
        private readonly static DateTime FirstYear = FirstMonday;
        public const int Friday = 4;

        /// <summary>
        /// Number of DiffFunction units in one step: 15 for FifteenMinutes, 7 for OneWeek, 3 for
        /// OneQuarter.
        /// </summary>
        public readonly int AveregeDivisor;
        public readonly bool IsSeriesSupported;
        public readonly DiffFunction DiffFunction;
        public readonly DateTime AlignmentDate;

        public static AveragingStepOptions Create(Contract.AveragingStep step)
        {
            // Held as one local so the sub-day cases pass it as is and the longer steps pass its
            // negation.
            bool isSeriesSupported = true;

            switch (step)
            {
                case Contract.AveragingStep.FifteenMinutes:
                    return new AveragingStepOptions(15, isSeriesSupported, DiffFunction.UseDiffMinutes, FirstYear);
                case Contract.AveragingStep.ThirtyMinutes:
                    return new AveragingStepOptions(30, isSeriesSupported, DiffFunction.UseDiffMinutes, FirstYear);
                case Contract.AveragingStep.OneHour:
                    return new AveragingStepOptions(1, isSeriesSupported, DiffFunction.UseDiffHours, FirstYear);
                case Contract.AveragingStep.ThreeHour:
                    return new AveragingStepOptions(3, isSeriesSupported, DiffFunction.UseDiffHours, FirstYear);
                case Contract.AveragingStep.SixHour:
                    return new AveragingStepOptions(6, isSeriesSupported, DiffFunction.UseDiffHours, FirstYear);
                case Contract.AveragingStep.OneDay:
                    // From one day upward the flag is false.
                    return new AveragingStepOptions(1, !isSeriesSupported, DiffFunction.UseDiffDays, FirstYear);
                case Contract.AveragingStep.OneWeek:
                    // A week is expressed as 7 days, not as a separate unit.
                    return new AveragingStepOptions(7, !isSeriesSupported, DiffFunction.UseDiffDays, FirstMonday);
                case Contract.AveragingStep.OneMonth:
                    return new AveragingStepOptions(1, !isSeriesSupported, DiffFunction.UseDiffMonth, FirstYear);
                case Contract.AveragingStep.OneQuarter:
                    return new AveragingStepOptions(3, !isSeriesSupported, DiffFunction.UseDiffMonth, FirstYear);
                case Contract.AveragingStep.OneYear:
                    return new AveragingStepOptions(1, !isSeriesSupported, DiffFunction.UseDiffYears, FirstYear);
                default:
                    // Any value outside the ten members, such as a cast integer, is rejected with
                    // the parameter named "step".
                    throw new ArgumentException(String.Format("{0} not supported.", step.ToString()), "step");
            }
        }

        private AveragingStepOptions(int averegeDivisor, bool isSeriesSupported, DiffFunction diffFunction, DateTime alignmentDate)
        {
            this.AveregeDivisor = averegeDivisor;
            this.IsSeriesSupported = isSeriesSupported;
            this.DiffFunction = diffFunction;
            this.AlignmentDate = alignmentDate;
        }

        /// <summary>
        /// Returns AlignmentDate plus stepIndex × AveregeDivisor units. For ThirtyMinutes, index 5
        /// adds 150 minutes. For OneQuarter, index 2 adds 6 months. A negative index gives a time
        /// before the origin. A result outside the DateTime range makes the Add method throw
        /// ArgumentOutOfRangeException.
        /// </summary>
        public DateTime MakeTime(int stepIndex)
        {
            switch (this.DiffFunction)
            {
                case DiffFunction.UseDiffMinutes:
                    return this.AlignmentDate.AddMinutes(stepIndex * this.AveregeDivisor);
                case DiffFunction.UseDiffHours:
                    return this.AlignmentDate.AddHours(stepIndex * this.AveregeDivisor);
                case DiffFunction.UseDiffDays:
                    return this.AlignmentDate.AddDays(stepIndex * this.AveregeDivisor);
                case DiffFunction.UseDiffMonth:
                    return this.AlignmentDate.AddMonths(stepIndex * this.AveregeDivisor);
                case DiffFunction.UseDiffYears:
                    return this.AlignmentDate.AddYears(stepIndex * this.AveregeDivisor);
                default:
                    throw new ArgumentException(String.Format("{0} not supported.", this.DiffFunction.ToString()));
            }
        }
    }
}
