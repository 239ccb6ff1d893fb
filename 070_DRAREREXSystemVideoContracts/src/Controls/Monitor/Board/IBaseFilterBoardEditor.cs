/*
 * Declares the editor contract for boards whose camera event filters can be edited, adding filter
 * queries and filter options grouped by device on top of the base board editor.
 */
using System.Collections.Generic;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects.BoardParams;
using DRAREREX.Framework.UI.Contracts.GraphicControls.BoardEventFilter;
using DRAREREX.System.Video.Contracts.Controls.Monitor.Board.EventFilters;
using DRAREREX.Framework.Utility;

namespace DRAREREX.System.Video.Contracts.Controls.Monitor.Board
{
  /// <summary>
  /// Interface for board editor, that contains camera events filters
  /// </summary>
  public interface IBaseFilterBoardEditor : IBaseBoardEditor
  {
    IList<EventFilterQuery> Filters { get; }
    event DataEventHandler<EventFilterQuery> FilterChanged;
    void InitFilters(IEnumerable<EventFilterQuery> filters);

    /// <summary>
    /// Options come as pairs of a device filter group and its list of filters, so one group can
    /// offer many filters.
    /// </summary>
    void SetFilterOptions(IEnumerable<KeyValuePair<DeviceFiltersGroup,
                          IList<IEventFilter>>> filterOptions);
  }
}
