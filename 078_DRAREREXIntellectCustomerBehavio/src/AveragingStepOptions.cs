/*
 * Turns an AveragingStep into a fixed step size and time unit, then maps step indexes back to
 * start times. Create picks the size, unit, series flag and alignment base for each supported
 * step. The private constructor stores these in readonly fields, so an instance never changes
 * after Create returns it. MakeTime multiplies an index by the size and adds that many units to
 * the alignment base.
 */
using System;
using DRAREREX.Intellect.DataTypes;


namespace DRAREREX.Intellect.CustomerBehavior.Models
{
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
    public const int Friday = 4;
    /// <summary>
    /// FirstYear is this same instant, so weekly and all other steps count from one origin.
    /// </summary>
    public static readonly DateTime FirstMonday = new DateTime(2007, 1, 1, 0, 0, 0, DateTimeKind.Local);
    static readonly DateTime FirstYear = FirstMonday;

    /// <summary>
    /// Number of DiffFunction units in one step, e.g. 15 minutes for FifteenMinutes or 7 days for
    /// OneWeek.
    /// </summary>
    public readonly int AveregeDivisor;
    /// <summary>
    /// True only for the minute and hour steps; day, week and month steps set it false.
    /// </summary>
    public readonly bool IsSeriesSupported;
    public readonly DiffFunction DiffFunction;
    public readonly DateTime AlignmentDate;

    public static  AveragingStepOptions Create(AveragingStep step)
    {
      switch (step)
      {
        case AveragingStep.FifteenMinutes:
          return new AveragingStepOptions(15, true, DiffFunction.UseDiffMinutes, FirstYear);

        case AveragingStep.ThirtyMinutes:
          return new AveragingStepOptions(30, true, DiffFunction.UseDiffMinutes, FirstYear);
        
        case AveragingStep.OneHour:
          return new AveragingStepOptions(1, true, DiffFunction.UseDiffHours, FirstYear);

        case AveragingStep.ThreeHour:
          return new AveragingStepOptions(3, true, DiffFunction.UseDiffHours, FirstYear);

        case AveragingStep.SixHour:
          return new AveragingStepOptions(6, true, DiffFunction.UseDiffHours, FirstYear);

        case AveragingStep.OneDay:
          return new AveragingStepOptions(1, false, DiffFunction.UseDiffDays, FirstYear);

        case AveragingStep.OneWeek:
          return new AveragingStepOptions(7, false, DiffFunction.UseDiffDays, FirstMonday);

        case AveragingStep.OneMonth:
          return new AveragingStepOptions(1, false, DiffFunction.UseDiffMonth, FirstYear);

        // Steps with no case here throw, naming "step" as the parameter.
        default:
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
    /// Example: ThirtyMinutes with stepIndex 3 adds 90 minutes to AlignmentDate, and OneWeek with
    /// stepIndex 2 adds 14 days; a negative index moves before the base.
    /// </summary>
    public DateTime MakeTime(int stepIndex)
    {
      switch (DiffFunction)
      {
        case DiffFunction.UseDiffMinutes:
          return AlignmentDate.AddMinutes(stepIndex * AveregeDivisor);

        case DiffFunction.UseDiffHours:
          return AlignmentDate.AddHours(stepIndex * AveregeDivisor);

        case DiffFunction.UseDiffDays:
          return AlignmentDate.AddDays(stepIndex * AveregeDivisor);

        case DiffFunction.UseDiffMonth:
          return AlignmentDate.AddMonths(stepIndex * AveregeDivisor);

        case DiffFunction.UseDiffYears:
          return AlignmentDate.AddYears(stepIndex * AveregeDivisor);

        // Reached only for DiffFunction values outside the declared members.
        default:
          throw new ArgumentException(String.Format("{0} not supported.", DiffFunction.ToString()));
      }
    }
  }
}
