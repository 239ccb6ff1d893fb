/*
 * A value-equality key made of an event type object and two flags, with matching Equals and
 * GetHashCode, so it can key a dictionary or cache.
 */
using System;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules
{
    public class EventSourceCacheKey: IEquatable<EventSourceCacheKey>
    {
        public EventSourceCacheKey(object selectedEventType, bool addEndingCondition, bool addDeviceFromCondition)
        {
            SelectedEventType = selectedEventType;
            AddEndingCondition = addEndingCondition;
            AddDeviceFromCondition = addDeviceFromCondition;
        }

        private object SelectedEventType { get; }
        private bool AddEndingCondition { get; }
        private bool AddDeviceFromCondition { get; }

        public bool Equals(EventSourceCacheKey other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Event types of different runtime types make the keys unequal even if their Equals
            // would agree; two null types pass this check.
            if (SelectedEventType?.GetType() != other.SelectedEventType?.GetType())
            {
                return false;
            }

            return Equals(SelectedEventType, other.SelectedEventType) && AddEndingCondition == other.AddEndingCondition && AddDeviceFromCondition == other.AddDeviceFromCondition;
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            // The exact same runtime type is required, so an instance of a derived class never
            // equals a base instance.
            return obj.GetType() == GetType() && Equals((EventSourceCacheKey) obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Combines the three parts with the multiplier 397; unchecked lets the
                // multiplication wrap on overflow instead of throwing.
                return (((SelectedEventType?.GetHashCode() ?? 0) * 397) ^ AddEndingCondition.GetHashCode()) * 397 ^ AddDeviceFromCondition.GetHashCode();
            }
        }
    }
}
