/*
 * Orders host status objects by HDD severity through StatusSeverityComparer, scaled by
 * IsAscendingOrder, once BaseCompare has returned no decision.
 */
using DRAREREX.Framework.UI.Contracts.GraphicControls.DeviceInfo;

namespace DRAREREX.System.Video.Controllers.Monitor.BoardController.StatusBoard.Comparer
{
	internal class HostHDDComparer : BaseHostStatusComparer
	{
		public HostHDDComparer(bool isAscendingOrder)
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

			if (StatusSeverityComparer.Compare(first.HDDSeverity, second.HDDSeverity) != 0)
			{
				return IsAscendingOrder * StatusSeverityComparer.Compare(first.HDDSeverity, second.HDDSeverity);
			}

			// Ties fall back to DefaultCompare without scaling, so their order does not flip with
			// the sort direction.
			return base.DefaultCompare(first, second);
		}
	
	}
}
