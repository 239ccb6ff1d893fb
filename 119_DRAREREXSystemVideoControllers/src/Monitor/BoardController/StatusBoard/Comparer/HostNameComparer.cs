/*
 * Orders host status objects through DefaultCompare scaled by IsAscendingOrder, and handles null
 * objects itself.
 */
using DRAREREX.Framework.UI.Contracts.GraphicControls.DeviceInfo;

namespace DRAREREX.System.Video.Controllers.Monitor.BoardController.StatusBoard.Comparer
{
	internal class HostNameComparer : BaseHostStatusComparer
	{
		public HostNameComparer(bool isAscendingOrder)
			: base(isAscendingOrder)
		{
		}

		public override int Compare(IHostStatusInfoObject first, IHostStatusInfoObject second)
		{
			if (first == null && second == null)
			{
				return 0;
			}

			// These null results are not scaled, so null objects sort before non-null ones in
			// either direction.
			if (first == null)
			{
				return -1;
			}

			if (second == null)
			{
				return 1;
			}

			return IsAscendingOrder * base.DefaultCompare(first, second);
		}

	}
}
