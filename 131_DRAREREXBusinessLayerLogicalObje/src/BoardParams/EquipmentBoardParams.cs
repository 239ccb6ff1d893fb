/*
 * Holds an equipment board's settings: the sort column and directions, a filter-panel toggle, a
 * search string, per-category filter string arrays and column widths. It keeps the base Equals, so
 * two equipment boards are equal whenever their names match. The arrays and SearchFilter stay null
 * until assigned.
 */
using DRAREREX.BusinessLayer.Contracts.LogicalObjects.BoardParams;

namespace DRAREREX.BusinessLayer.LogicalObjects.BoardParams
{
    [global::System.Serializable]
    public class EquipmentBoardParams : BoardParams, IEquipmentBoardParams
    {
        public int SortColumn { get; set; }
        public bool SortDescending { get; set; }
        public bool LastNameSortDescending { get; set; }
        public bool HideFilters { get; set; }
        public string SearchFilter { get; set; }
        public string[] MapFilters { get; set; }
        public string[] NodeFilters { get; set; }
        public string[] VendorFilters { get; set; }
        public string[] TypeFilters { get; set; }
        public string[] ComponentTypeFilters { get; set; }
        public string[] StateFilters { get; set; }
        public double[] ColumnsWidths { get; set; }

        public override BoardType BoardType => BoardType.Equipment;
        public EquipmentBoardParams() { }
    }
}
