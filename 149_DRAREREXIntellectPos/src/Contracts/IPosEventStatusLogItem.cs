/*
 * Read-only entry of an event's status history: status name, operator name, change time, optional
 * elapsed seconds and comment.
 */
using System;

using DRAREREX.Intellect.DataTypes;

namespace DRAREREX.Intellect.Pos.Contracts
{
    public interface IPosEventStatusLogItem
    {
        string StatusName { get; }
        string PosOperatorName { get; }
        DateTime ChangeDateTime { get; }
        double? ElapsedSeconds { get; }
        string Comment { get; }
    }
}
