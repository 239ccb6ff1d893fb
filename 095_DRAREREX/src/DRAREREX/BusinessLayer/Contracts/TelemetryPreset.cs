/*
 * Pairs a preset number with a name checked by Guard and gives value equality: two presets match
 * when the numbers are equal and the names are equal ignoring case under the current culture, and
 * the hash is built the same way.
 */
using DRAREREX.Framework.BaseUtils;
using System;

namespace DRAREREX.BusinessLayer.Contracts
{
	public class TelemetryPreset : IEquatable<TelemetryPreset>
	{
		public TelemetryPreset(int number, string name)
		{
			Number = number;
			Name = Guard.ArgumentNotNull(name, nameof(name));
		}

		public int Number { get; }

		public string Name { get; }

		/// <summary>
		/// "Home" and "HOME" with the same number are equal. GetHashCode is consistent with this.
		/// </summary>
		public bool Equals(TelemetryPreset other)
		{
			if (other == null)
			{
				return false;
			}

			return String.Compare(other.Name, this.Name, true) == 0 && other.Number == this.Number;
		}

		public override bool Equals(object obj)
		{
			return Equals(obj as TelemetryPreset);
		}

		public override int GetHashCode()
		{
			unchecked
			{
				// Example: preset 3 named Home and preset 3 named HOME hash alike, since the
				// case-insensitive name hash is multiplied by 397 and XORed with 3; unchecked lets
				// the multiply wrap instead of throwing.
				return (StringComparer.CurrentCultureIgnoreCase.GetHashCode(this.Name) * 397) ^ this.Number;
			}
		}

		public override string ToString()
		{
			return String.Format("[TelemetryPreset]: Number - {0}, Name - {1}", this.Number, this.Name);
		}
	}
}
