using System;
using System.Collections.Generic;
using DRAREREX.Framework.UI.Utility;

namespace DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.ScheduledRecording
{
	/// <summary>
	/// A named schedule zone (time zone of automatic recording) and its intervals.
	/// </summary>
	public interface IScheduledRecordingZone : ISupportEditingStatus, System.ComponentModel.INotifyPropertyChanged
	{
		string Id { get; }

		string DisplayName { get; set; }

		bool IsNew { get; }

		bool IsDeleted { get; set; }

		/// <summary>
		/// The intervals not marked deleted.
		/// </summary>
		IEnumerable<IScheduledRecordingInterval> Intervals { get; }

		IEnumerable<IScheduledRecordingInterval> GetIntervals(Predicate<IScheduledRecordingInterval> predicate);

		IScheduledRecordingInterval AddNewInterval();

		void RemoveIntervalBy(string id);

		/// <summary>
		/// The interval with the given start and length, or null.
		/// </summary>
		IScheduledRecordingInterval TryGetInterval(DateTime start, TimeSpan length);
	}
}
