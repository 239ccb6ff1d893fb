using System;

namespace DRAREREX.Framework.Utility
{
    /// <summary>
    /// The number a user sees for an object, made of parts joined by SEPARATOR (e.g. "2.1" is the
    /// first child of object 2). Ids order part by part, numeric parts by value, so "2.10" follows
    /// "2.9"; a string converts to and from it implicitly.
    /// </summary>
    [Serializable]
    public class DisplayId : IComparable<DisplayId>, IComparable, IEquatable<DisplayId>
    {
        public const string SEPARATOR = ".";

        public DisplayId(string value)
        {
            Value = value ?? string.Empty;
        }

        public string Value { get; }

        public bool IsEmpty => Value.Length == 0;

        public static implicit operator DisplayId(string value) => value == null ? null : new DisplayId(value);

        public static implicit operator string(DisplayId displayId) => displayId?.Value;

        public int CompareTo(DisplayId other)
        {
            if (other is null)
                return 1;

            var parts = Value.Split(new[] { SEPARATOR }, StringSplitOptions.None);
            var otherParts = other.Value.Split(new[] { SEPARATOR }, StringSplitOptions.None);
            for (var i = 0; i < Math.Min(parts.Length, otherParts.Length); i++)
            {
                var result = long.TryParse(parts[i], out var number) && long.TryParse(otherParts[i], out var otherNumber)
                    ? number.CompareTo(otherNumber)
                    : string.Compare(parts[i], otherParts[i], StringComparison.OrdinalIgnoreCase);
                if (result != 0)
                    return result;
            }

            return parts.Length.CompareTo(otherParts.Length);
        }

        public int CompareTo(object obj) => CompareTo(obj as DisplayId ?? (obj as string));

        public bool Equals(DisplayId other) => !(other is null) && string.Equals(Value, other.Value, StringComparison.Ordinal);

        public override bool Equals(object obj) => Equals(obj as DisplayId);

        public override int GetHashCode() => Value.GetHashCode();

        public static bool operator ==(DisplayId left, DisplayId right) => left is null ? right is null : left.Equals(right);

        public static bool operator !=(DisplayId left, DisplayId right) => !(left == right);

        public override string ToString() => Value;
    }
}
