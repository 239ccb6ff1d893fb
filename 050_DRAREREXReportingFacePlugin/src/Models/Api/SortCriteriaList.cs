/*
 * Wraps the localized sort criteria offered to a caller.
 */
namespace DRAREREX.Reporting.FacePlugin.Models.Api
{
    public class SortCriteriaList
    {
        public LocalizedConstParam[] SortCriteria { get; set; }
    }
}
