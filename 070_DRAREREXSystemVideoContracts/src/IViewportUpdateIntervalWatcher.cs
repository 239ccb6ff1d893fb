/*
 * Exposes the last viewport update time and a maximum allowed delay; ViewportNotUpdatedTooLong
 * reports an overdue update.
 */
using System;

namespace DRAREREX.System.Video.Contracts
{
	public interface IViewportUpdateIntervalWatcher
	{
		DateTime LastUpdateViewportTime { get; }
		double MaxDelayForNextViewportUpdate { get; }
		void ViewportNotUpdatedTooLong();
	}
}
