/*
 * Immutable snapshot of the timeline playback position, visible range and selection, as returned
 * by IArchiveController.SaveRangeAndSelection and passed back to RestoreRangeAndSelection.
 */
using System;
using DRAREREX.Framework.Utility;

namespace DRAREREX.System.Video.Contracts.Controllers.Archive
{
	public sealed class StoredSettings
	{
		public DateTime StoredPosition { get; private set; }
		public TimeRange StoredRange { get; private set; }
		public TimeRange StoredSelection { get; private set; }

		public StoredSettings(DateTime storedPosition, TimeRange storedRange, TimeRange storedSelectio)
		{
			StoredPosition = storedPosition;
			StoredRange = storedRange;
			StoredSelection = storedSelectio;
		}
	}
}
