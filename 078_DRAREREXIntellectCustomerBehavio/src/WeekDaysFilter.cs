/*
 * Chooses which sample days GetAverageDetectorSample keeps: all days, Monday through Friday, or
 * Saturday and Sunday only.
 */
using System.ComponentModel.DataAnnotations;

namespace DRAREREX.Intellect.CustomerBehavior.Models
{
    public enum WeekDaysFilter
    {
        [Display(GroupName = "Shared", Name = "WeekDaysFilter_AnyDay")]
        AnyDay = 0,

        [Display(GroupName = "Shared", Name = "WeekDaysFilter_Workdays")]
        Workdays ,

        [Display(GroupName = "Shared", Name = "WeekDaysFilter_Weekend")]
        Weekend
    }
}
