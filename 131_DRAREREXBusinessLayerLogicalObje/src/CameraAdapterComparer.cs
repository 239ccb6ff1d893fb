/*
 * Orders camera adapters by numeric display id, then display name, then name. It also offers
 * static helpers that parse decimal strings that use a dot, by swapping the dot for the current
 * culture's separator.
 */
using System.Collections.Generic;
using System.Threading;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;

namespace DRAREREX.BusinessLayer.LogicalObjects
{
	public class CameraAdapterComparer : IComparer<ICameraAdapter>
	{
		/// <summary>
		/// Captured once, from the culture of whichever thread first touches the type; later
		/// culture changes are not seen.
		/// </summary>
		private static readonly string _decimalSeparator = Thread.CurrentThread.CurrentCulture.NumberFormat.NumberDecimalSeparator;

		public int Compare(ICameraAdapter x, ICameraAdapter y)
		{
			// Null on either side counts as equal to anything, so nulls do not sort to one end.
			if (ReferenceEquals(x, y) || (x == null) || (y == null))
				return 0;

			var displayIdNumX = x.DisplayIdInt;
			var displayIdNumY = y.DisplayIdInt;
			var result = displayIdNumX.CompareTo(displayIdNumY);
			if (result == 0)
				result = x.DisplayName.CompareTo(y.DisplayName);
			if (result == 0)
				result = x.Name.CompareTo(y.Name);

			return result;
		}

		public static decimal ConvertStringToDecimal(string str)
		{
			decimal result;
			if (!TryConvertStringToDecimal(str, out result))
				return 0;

			return result;
		}

		public static bool TryConvertStringToDecimal(string str, out decimal result)
		{
			result = 0;
			if (string.IsNullOrEmpty(str))
				return false;

			// Example: with a comma culture, "2.5" becomes "2,5" and parses to 2.5; empty or
			// unparseable input leaves result at 0.
			return decimal.TryParse(str.Replace(".", _decimalSeparator), out result);
		}
	}
}
