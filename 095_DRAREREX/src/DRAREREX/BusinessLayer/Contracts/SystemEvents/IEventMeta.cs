using System;

namespace DRAREREX.BusinessLayer.Contracts.SystemEvents
{
    /// <summary>
    /// Identity and time of a system event. Events are equal when their Id is equal.
    /// </summary>
    public interface IEventMeta : IEquatable<IEventMeta>
    {
        Guid Id { get; }

        Norvivio.Bl.Events.EEventType EventType { get; }

        DateTime EventTime { get; }
    }
}
