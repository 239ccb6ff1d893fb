/*
 * Orders range segments by Top and breaks ties by Bottom; whenever either argument is null it
 * returns -1.
 */
using System;
using System.Collections.Generic;

using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Timeline;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Timeline.Horizontal;

namespace DRAREREX.System.Video.Controllers.Archive.ChannelArchive
{
	/// <summary>
	/// Comparer for WithoutArchiveSegment.
	/// </summary>
	public class WithoutArchiveSegmentComparer : IComparer<ISegmentWithRange>
	{
		public int Compare(ISegmentWithRange x, ISegmentWithRange y)
		{
			if (x == null || y == null)
			{
				return -1;
			}
			// Example: Top 5 against 7 gives a negative result, while equal Tops of 5 fall through
			// to comparing Bottom.
			int result = x.Top.CompareTo(y.Top);
			if (result == 0)
			{
				result = x.Bottom.CompareTo(y.Bottom);
			}
			return result;
		}
	}
}
