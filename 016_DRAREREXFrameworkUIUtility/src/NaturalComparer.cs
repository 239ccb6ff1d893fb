/*
 * Orders strings so runs of digits compare by numeric value, putting "item2" before "item10".
 * Spaces are ignored while comparing pieces.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace DRAREREX.Framework.UI.Utility
{
	/// <summary>
	/// Natural comparer 
	/// </summary>
	public class NaturalComparer : Comparer<string>
	{
		/// <summary>
		/// The capturing group makes Regex.Split keep digit runs as separate elements, so "a12b"
		/// splits into "a", "12", "b".
		/// </summary>
		private readonly Regex _regex = new Regex(@"([0-9]+)");

		public override int Compare(string x, string y)
		{
			if (x == y) return 0;
			// Null or empty strings sort before any non-empty string.
			if (string.IsNullOrEmpty(x)) return -1;
			if (string.IsNullOrEmpty(y)) return 1;

			string[] x1 = split(x);
			string[] y1 = split(y);

			for (int i = 0; i < x1.Length && i < y1.Length; i++)
			{
				if (x1[i] != y1[i])
				{
					int result = compareSubstrings(x1[i], y1[i]);
					if (result != 0) return result;
				}
			}

			// When all shared pieces match, the shorter original string comes first, with spaces
			// still counted. Ordinal comparison then breaks any remaining tie.
			if (x.Length != y.Length) return x.Length < y.Length ? -1 : 1;
			return string.CompareOrdinal(x, y);
		}

		private string[] split(string s)
		{
			// Get rid of spaces and split on numbers.
			return _regex.Split(s.Replace(" ", string.Empty));
		}

		private static int compareSubstrings(string s1, string s2)
		{
			// Compare numbers as numbers.
			int i1, i2;
			// Digit runs too large for int fail TryParse and fall back to culture-sensitive string
			// comparison.
			if (int.TryParse(s1, out i1) && int.TryParse(s2, out i2))
			{
				return i1.CompareTo(i2);
			}
			else
				return s1.CompareTo(s2);
		}
	}
}
