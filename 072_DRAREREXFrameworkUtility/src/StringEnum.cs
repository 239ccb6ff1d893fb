/*
 * Wraps a string so that plain strings convert to it implicitly and comparisons ignore letter
 * case, letting it act as a case-insensitive key.
 */
using System;

namespace DRAREREX.Framework.Utility
{
	public struct StringEnum : IEquatable<StringEnum>
	{
		private readonly string _value;

		private StringEnum(string value)
		{
			_value = value;
		}

		public static implicit operator StringEnum(string value)
		{
			return new StringEnum(value);
		}

		/// <summary>
		/// Conversion back is explicit and returns the wrapped text unchanged, keeping its original
		/// casing.
		/// </summary>
		public static explicit operator string(StringEnum value)
		{
			return value._value;
		}

		public static bool operator ==(StringEnum left, StringEnum right)
		{
			return left.Equals(right);
		}

		public static bool operator !=(StringEnum left, StringEnum right)
		{
			return !left.Equals(right);
		}

		/// <summary>
		/// Equality ignores case (ordinal), and GetHashCode below ignores case likewise, so equal
		/// values hash the same.
		/// </summary>
		public bool Equals(StringEnum other)
		{
			return string.Equals(_value, other._value, StringComparison.OrdinalIgnoreCase);
		}

		public override bool Equals(object obj)
		{
			if (obj == null) return false;
			if (obj is StringEnum)
			{
				StringEnum val = (StringEnum) obj;
				return Equals(val);
			}
			return false;
		}

		public override int GetHashCode()
		{
			// A default instance wraps null and hashes to 0; Equals treats two nulls as equal, so
			// this stays consistent.
			return _value == null ? 0 : StringComparer.OrdinalIgnoreCase.GetHashCode(_value);
		}

		public override string ToString()
		{
			return _value;
		}
	}
}
