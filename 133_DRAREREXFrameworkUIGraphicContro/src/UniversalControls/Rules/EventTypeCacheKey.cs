/*
 * A value-equality key made of a macro condition count and an ending-condition flag, with matching
 * Equals and GetHashCode for use as a dictionary or cache key.
 */
using System;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules
{
    public class EventTypeCacheKey: IEquatable<EventTypeCacheKey>
    {
        public EventTypeCacheKey(int macroConditionsCount, bool addEndingCondition)
        {
            MacroConditionsCount = macroConditionsCount;
            AddEndingCondition = addEndingCondition;
        }

        private int MacroConditionsCount { get; }
        private bool AddEndingCondition { get; }

        public bool Equals(EventTypeCacheKey other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            return MacroConditionsCount == other.MacroConditionsCount && AddEndingCondition == other.AddEndingCondition;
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

            // The exact runtime type is required, so a derived-class instance is never equal.
            return obj.GetType() == GetType() && Equals((EventTypeCacheKey) obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Example: a count of 2 with the flag true gives 2 * 397 ^ 1 = 795, since true
                // hashes to 1; unchecked allows wraparound for large counts.
                return (MacroConditionsCount.GetHashCode() * 397) ^ AddEndingCondition.GetHashCode();
            }
        }
    }
}
