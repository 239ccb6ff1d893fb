/*
 * Orders host status objects by NetUsagePercent, scaled by IsAscendingOrder, once BaseCompare has
 * returned no decision.
 */
using DRAREREX.Framework.UI.Contracts.GraphicControls.DeviceInfo;

namespace DRAREREX.System.Video.Controllers.Monitor.BoardController.StatusBoard.Comparer
{
	class HostNetStatusComparer : BaseHostStatusComparer
	{
		public HostNetStatusComparer(bool isAscendingOrder)
			: base(isAscendingOrder)
		{
		}

		public override int Compare(IHostStatusInfoObject first, IHostStatusInfoObject second)
		{
			var result = base.BaseCompare(first, second);

			if (result != null)
			{
				return result.Value;
			}

			if (first.NetUsagePercent.CompareTo(second.NetUsagePercent) != 0)
			{
				return IsAscendingOrder * first.NetUsagePercent.CompareTo(second.NetUsagePercent);
			}

			// Equal usage falls back to DefaultCompare without scaling, so ties keep the same
			// order in both directions.
			return base.DefaultCompare(first, second);
		}

	}
}
