/*
 * Declares the settings an equipment board keeps on top of the common board parameters: how its
 * table is sorted, the search text and the filter values chosen, whether the filters are hidden,
 * and the width of each column.
 */
namespace DRAREREX.BusinessLayer.Contracts.LogicalObjects.BoardParams
{
    /// <summary>
    /// Represents parameters for equipment board instance.
    /// </summary>
    public interface IEquipmentBoardParams : IBoardParams
    {
        int SortColumn { get; set; }
        bool SortDescending { get; set; }
        bool LastNameSortDescending { get; set; }
        bool HideFilters { get; set; }
        string SearchFilter { get; set; }
        string[] MapFilters {get; set;}
        string[] NodeFilters {get; set;}
        string[] VendorFilters { get; set; }
        string[] ComponentTypeFilters {get; set;}
        string[] TypeFilters {get; set;}
        string[] StateFilters {get; set;}
        double[] ColumnsWidths { get; set; }
    }
}
