using System;
using System.Collections.Generic;
using DRAREREX.Framework.UI.Utility;

namespace DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.ScheduledRecording
{
	/// <summary>
	/// A recording interval of a schedule zone: its start time and length, repeated on the chosen
	/// days of the week.
	/// </summary>
	public interface IScheduledRecordingInterval : ISupportEditingStatus
	{
		string Id { get; }

		DateTime Start { get; set; }

		TimeSpan Length { get; set; }

		bool IsNew { get; }

		bool IsDeleted { get; set; }

		/// <summary>
		/// The days not marked deleted, by id.
		/// </summary>
		IDictionary<string, DayOfWeek> Days { get; }

		IDictionary<string, DayOfWeek> GetDays(Predicate<IScheduledRecordingDayOfWeek> predicate);

		void AddDay(DayOfWeek dayToAdd);

		/// <summary>
		/// Adds the weekday of a server schedule entry, keeping the entry's id (ScheduledRecordingZone.AddIntervals).
		/// </summary>
		void AddDay(string id, global::Norvivio.Bl.Tz.TZStartPoint start);

		void RemoveDay(DayOfWeek dayToRemove);
	}
}
