using System.Collections.Generic;

namespace DRAREREX.BusinessLayer.Contracts.LogicalObjects.BoardParams
{
    /// <summary>
    /// Represents parameters for alarm board instance.
    /// </summary>
    public interface IAlarmBoardParams : IBoardParams
    {
        /// <summary>
        /// Alarm filters in addition to the event queries of the base params.
        /// </summary>
        IEnumerable<AlarmFilterQuery> Filters { get; }
    }
}
