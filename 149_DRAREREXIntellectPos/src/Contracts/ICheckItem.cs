/*
 * Read-only line of a check: optional check id, event Guid, timestamp with a separate int
 * fraction, function number and name, message and comment.
 */
using System;

namespace DRAREREX.Intellect.Pos.Contracts
{
    public interface ICheckItem
    {
        int? CheckId { get; }
        Guid EventID { get; }
        DateTime TimeStamp { get; }
        int Fraction { get; }
        int FunctionNumber { get; }
        string FunctionName { get; }
        string Message { get; }
        string Comment { get; }

    }
}
