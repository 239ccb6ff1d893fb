/*
 * A readonly struct pairs a display string with a value. ToString returns the name, so the struct
 * can be shown directly in lists, while Equals and GetHashCode use only the Value, so two
 * instances with different names but equal values count as equal.
 */
using System;

namespace DRAREREX.Framework.Utility
{
    public readonly struct DisplayNameValue<T> : IComparable<T>
    {
        /// <summary>
        /// Get value for displaying
        /// </summary>
        public string DisplayName { get; }

        /// <summary>
        /// Get an associated value
        /// </summary>
        public T Value { get; }

        public DisplayNameValue(string displayName, T value)
        {
            // A null name is stored as an empty string.
            DisplayName = displayName ?? string.Empty;
            Value = value;
        }

        public bool IsEmpty
        {
            // Because Equals ignores the name, any instance whose Value equals default(T) reports
            // empty, whatever its name.
            get { return Equals(Empty); }
        }

        public static DisplayNameValue<T> Empty => new DisplayNameValue<T>("", default(T));

        public override string ToString()
        {
            return DisplayName;
        }

        public override int GetHashCode()
        {
            // The hash is built from Value alone, which keeps it consistent with Equals.
            return HashCodeUtility.GetHashForObjects(Value);
        }

        public override bool Equals(object obj)
        {
            if (obj is DisplayNameValue<T>)
            {
                var other = (DisplayNameValue<T>)obj;
                return Equals(other.Value, Value);
            }

            return false;
        }

        /// <summary>
        /// Returns 0 when the values are equal, and 1 only when this Value is non-null and other is
        /// null. Every other case returns -1.
        /// </summary>
        public int CompareTo(T other)
        {
            if (Equals(Value, other))
                return 0;

            if (Value != null && other == null)
                return 1;

            return -1;
        }
    }
}
