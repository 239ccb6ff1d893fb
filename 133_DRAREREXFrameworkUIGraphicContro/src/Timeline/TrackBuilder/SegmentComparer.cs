/*
 * Sorts segment UI items by Top and breaks ties by Bottom.
 */
using System;
using System.Collections.Generic;
using System.IO.Ports;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Timeline.TrackUI;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Timeline;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.GraphicControls.Timeline.TrackBuilder;

namespace DRAREREX.Framework.UI.GraphicControls.Timeline.TrackBuilder
{
	public class SegmentComparer : IComparer<ISegmentUI>
	{
		#region Implementation of IComparer<in ISegmentUI>

		public int Compare(ISegmentUI x, ISegmentUI y)
		{
			// If either argument is null the result is -1, whatever the argument order, including
			// when both are null.
			if (x == null || y == null)
				return -1;

			int result = x.Top.CompareTo(y.Top);
			if (result == 0)
				result = x.Bottom.CompareTo(y.Bottom);

			return result;
		}

		#endregion
	}
}
