/*
 * Holds an event's id, type and time; sorts by time, newest first, and bases equality and hash on
 * the id alone.
 */
using System;
using DRAREREX.BusinessLayer.Contracts.SystemEvents;
using DRAREREX.Framework.Utility;

namespace DRAREREX.BusinessLayer.Model.SystemEvents;

public class EventMeta : IEventMeta, IComparable<IEventMeta>, IEquatable<IEventMeta>
{
    public EventMeta(Guid id, Norvivio.Bl.Events.EEventType eventType, DateTime evenTime)
    {
        Id = id;
        EventType = eventType;
        EventTime = evenTime;
    }

    public Guid Id { get; }

    public Norvivio.Bl.Events.EEventType EventType { get; }

    public DateTime EventTime { get; }

    public int CompareTo(IEventMeta other)
    {
        // The comparison is reversed, so sorting is descending: if this is at 10:00 and other at
        // 09:00, the result is negative and this comes first.
        return other.EventTime.CompareTo(EventTime);
    }

    public bool Equals(IEventMeta obj)
    {
        if (obj == null)
            return false;

        return obj.Id == Id;
    }

    public override int GetHashCode()
    {
        // Hashes only Id, so events that Equals treats as equal get the same hash.
        return HashCodeUtility.GetHashForObjects(Id);
    }
}
