/*
 * Archive constants: a fragment search result cap of 9999 and a 1.5 s alert delay.
 */
using System;

namespace DRAREREX.System.Video.Contracts.Controllers.Archive
{
	public class Constants
	{
		public const int MAX_COUNT_SEARCH_FRAGMENTS_RESULT = 9999;
		public static readonly TimeSpan ALERT_ARCHIVE_DELAY = TimeSpan.FromMilliseconds(1500);
	}
}
