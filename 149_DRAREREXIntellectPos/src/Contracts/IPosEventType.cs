/*
 * Pairs a runtime Type with the name shown for that event type.
 */
using System;

namespace DRAREREX.Intellect.Pos.Contracts
{
    public interface IPosEventType
    {
        Type Type { get; }
        string DisplayName { get; }
    }
}
