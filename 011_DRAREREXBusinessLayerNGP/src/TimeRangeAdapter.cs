using System.Linq;

namespace DRAREREX.BusinessLayer.NGP
{
	public static class TimeRangeAdapter
	{
		/// <summary>
		/// Ranges are always sent as UTC; ToDrarerexTimeRange converts non-sentinel ranges back to
		/// local.
		/// </summary>
		public static garvito.ngp.BusinessLayer.TimeRange ToNgpTimeRange(DRAREREX.Framework.Utility.TimeRange drarerexTimeRange)
		{
			var utcRange = drarerexTimeRange.ToUniversalTime();
			return new garvito.ngp.BusinessLayer.TimeRange(utcRange.Begin, utcRange.End);
		}

		public static DRAREREX.Framework.Utility.TimeRange ToDrarerexTimeRange(garvito.ngp.BusinessLayer.TimeRange ngpTimeRange)
		{
			// Sentinel ranges are matched by exact Begin and End and passed through unchanged,
			// since shifting them to local time would change their values.
			if (new[] { DRAREREX.Framework.Utility.TimeRange.Empty, DRAREREX.Framework.Utility.TimeRange.Eternity, DRAREREX.Framework.Utility.TimeRange.VoidRange }.Any(
				(emptyRange) => ngpTimeRange.Begin == emptyRange.Begin
					&& ngpTimeRange.End == emptyRange.End))
			{
				return new DRAREREX.Framework.Utility.TimeRange(ngpTimeRange.Begin, ngpTimeRange.End);
			}

			return new DRAREREX.Framework.Utility.TimeRange(
				ngpTimeRange.Begin.ToLocalTime(), ngpTimeRange.End.ToLocalTime());
		}
	}
}
