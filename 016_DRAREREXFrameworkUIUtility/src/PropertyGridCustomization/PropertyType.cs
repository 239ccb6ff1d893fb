/*
 * Property kind tags for the grid, usable wherever a string is expected through the two implicit
 * conversions. ==, != and both Equals overloads share one case-insensitive ordinal test, and the
 * hash is computed once in the constructor.
 */
using System;

namespace DRAREREX.Framework.UI.Utility.PropertyGridCustomization
{
    /// <summary>
    /// String-backed property kind that compares without regard to case. The hash ignores case by
    /// the same ordinal rule as Equals, so that it stays consistent with Equals.
    /// </summary>
    public readonly struct PropertyType : IEquatable<PropertyType>
    {
        /// <summary>
        /// Because comparison ignores case, a tag read as "font" or "FONT" equals Font.
        /// </summary>
        public static readonly PropertyType DirectoryPathType = "DirectoryPathType";
        public static readonly PropertyType FilePathType = "FilePathType";
        public static readonly PropertyType HsvColorRange = "HsvColorRange";
        public static readonly PropertyType Font = "Font";
        public static readonly PropertyType Color = "Color";

        private readonly string _value;
        private readonly int _hashCode;

        private PropertyType(string value)
        {
            // Null becomes empty, so (PropertyType)null equals (PropertyType)"". A
            // default(PropertyType) skips this constructor, keeping a null value and a hash of 0,
            // so it does not equal an empty tag.
            _value = value ?? "";
            _hashCode = StringComparer.OrdinalIgnoreCase.GetHashCode(_value);
        }

        public static implicit operator PropertyType(string value)
        {
            return new PropertyType(value);
        }

        public static implicit operator string(PropertyType value)
        {
            return value._value;
        }

        public static bool operator ==(PropertyType left, PropertyType right)
        {
            return left.Equals(right);
        }

        public static bool operator !=(PropertyType left, PropertyType right)
        {
            return !left.Equals(right);
        }

        public bool Equals(PropertyType other)
        {
            return string.Equals(_value, other._value, StringComparison.OrdinalIgnoreCase);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj))
            {
                return false;
            }
            // A raw string is accepted too, so FilePathType.Equals("filepathtype") is true;
            // string.Equals called the other way round is not.
            if (obj is string objString)
            {
                return Equals((PropertyType)objString);
            }
            return obj is PropertyType type && Equals(type);
        }

        public override int GetHashCode()
        {
            return _hashCode;
        }

        public override string ToString()
        {
            return _value;
        }
    }
}
