/*
 * Selects which days samples are taken from: every day, workdays only or weekend only. Each option
 * has a display name taken from the resources.
 */
using System.ComponentModel.DataAnnotations;

namespace Drarerex.Analytics.DataAccess.Contract
{
    public enum WeekDaysFilter
    {
        [Display(Name = "WeekDaysFilter_AnyDay", ResourceType = typeof(Resource))]
        AnyDay,
        [Display(Name = "WeekDaysFilter_Workdays", ResourceType = typeof(Resource))]
        Workdays,
        [Display(Name = "WeekDaysFilter_Weekend", ResourceType = typeof(Resource))]
        Weekend
    }
}
