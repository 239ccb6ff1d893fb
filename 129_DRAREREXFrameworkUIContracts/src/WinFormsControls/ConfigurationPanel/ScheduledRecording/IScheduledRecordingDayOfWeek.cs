using System;

namespace DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.ScheduledRecording
{
	/// <summary>
	/// A day of the week on which a recording interval applies.
	/// </summary>
	public interface IScheduledRecordingDayOfWeek
	{
		string Id { get; }

		DayOfWeek DayOfWeek { get; }

		/// <summary>
		/// True for a day added in the editor and not yet saved.
		/// </summary>
		bool IsNew { get; }

		/// <summary>
		/// Set on a saved day that is to be removed when the changes are saved.
		/// </summary>
		bool IsDeleted { get; set; }
	}
}
