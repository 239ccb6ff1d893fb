/*
 * Lists the averaging intervals, from fifteen minutes to one year. Each member's display name is
 * looked up by key in the Resource type. Declaration order fixes the underlying integers:
 * FifteenMinutes is 0 and OneYear is 9. Reordering the members therefore changes their numeric
 * values. AveragingStepOptions.Create and AveragingStepExtensions both switch over every member,
 * so a new member needs a case in each of them, or it throws.
 */
using System.ComponentModel.DataAnnotations;

namespace Drarerex.Analytics.DataAccess.Contract
{
    public enum AveragingStep
    {
        [Display(Name = "AveragingStep_FifteenMinutes", ResourceType = typeof(Resource))]
        FifteenMinutes,
        [Display(Name = "AveragingStep_ThirtyMinutes", ResourceType = typeof(Resource))]
        ThirtyMinutes,
        [Display(Name = "AveragingStep_OneHour", ResourceType = typeof(Resource))]
        OneHour,
        [Display(Name = "AveragingStep_ThreeHour", ResourceType = typeof(Resource))]
        ThreeHour,
        [Display(Name = "AveragingStep_SixHour", ResourceType = typeof(Resource))]
        SixHour,
        [Display(Name = "AveragingStep_OneDay", ResourceType = typeof(Resource))]
        OneDay,
        [Display(Name = "AveragingStep_OneWeek", ResourceType = typeof(Resource))]
        OneWeek,
        [Display(Name = "AveragingStep_OneMonth", ResourceType = typeof(Resource))]
        OneMonth,
        [Display(Name = "AveragingStep_OneQuarter", ResourceType = typeof(Resource))]
        OneQuarter,
        [Display(Name = "AveragingStep_OneYear", ResourceType = typeof(Resource))]
        OneYear
    }
}
