/*
 * Event data carrying a batch of per-viewport archive record statuses. The sequence is stored as
 * given, with no copy or null check, so handlers see exactly what the raiser passed.
 */
using DRAREREX.System.Video.Contracts.Controllers.Archive;
using System;
using System.Collections.Generic;

namespace DRAREREX.System.Video.Contracts.Model
{
	/// <summary>
	/// Передается в событии
	/// <see cref="IArchiveController.ArchiveRecordUpdateStatusRequested"/>
	/// </summary>
	public class ArchiveRecordStatusChangedEventArgs : EventArgs
	{
		public IEnumerable<ArchiveRecordStatus> Statuses { get; }

		public ArchiveRecordStatusChangedEventArgs(IEnumerable<ArchiveRecordStatus> statuses)
		{
			Statuses = statuses;
		}
	}
}
