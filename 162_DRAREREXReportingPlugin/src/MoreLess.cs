using System.ComponentModel.DataAnnotations;

namespace DRAREREX.Reporting.Plugin
{
    /// <summary>
    /// Condition of a more-or-less time: no condition, at least or at most the time. Names and
    /// descriptions are the resource keys of their texts.
    /// </summary>
    public enum MoreLess
    {
        [Display(Description = "None")]
        None,
        [Display(Description = "MoreOrEqually")]
        MoreOrEqually,
        [Display(Description = "LessOrEqually")]
        LessOrEqually
    }
}
