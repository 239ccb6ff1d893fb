/*
 * Converts ranges between the two TimeRange types, sending them as UTC and turning incoming ones
 * back to local time unless they are sentinels.
 */
using System.Linq;

namespace DRAREREX.BusinessLayer.NGP
{
	public static class TimeRangeAdapter
	{
		/// <summary>
		/// Ranges are always sent as UTC; ToDrarerexTimeRange converts non-sentinel ranges back to
		/// local.
		/// </summary>
		public static garvito.ngp.BusinessLayer.Impl.TimeRange ToNgpTimeRange(DRAREREX.Framework.Utility.TimeRange drarerexTimeRange)
		{
			var utcRange = drarerexTimeRange.ToUniversalTime();
			return new garvito.ngp.BusinessLayer.Impl.TimeRange(utcRange.Begin, utcRange.End);
		}

		public static DRAREREX.Framework.Utility.TimeRange ToDrarerexTimeRange(garvito.ngp.BusinessLayer.Impl.TimeRange ngpTimeRange)
		{
			// Sentinels are matched by exact bounds; converting them to local time would shift
			// them off those fixed values.
			if (new[] { DRAREREX.Framework.Utility.TimeRange.Empty, DRAREREX.Framework.Utility.TimeRange.Eternity, DRAREREX.Framework.Utility.TimeRange.VoidRange }.Any(
				(emptyRange) => ngpTimeRange.From == emptyRange.Begin
					&& ngpTimeRange.To == emptyRange.End))
			{
				return new DRAREREX.Framework.Utility.TimeRange(ngpTimeRange.From, ngpTimeRange.To);
			}

			// Each bound is converted to local time on its own.
			return new DRAREREX.Framework.Utility.TimeRange(
				ngpTimeRange.From.ToLocalTime(), ngpTimeRange.To.ToLocalTime());
		}
	}
}
