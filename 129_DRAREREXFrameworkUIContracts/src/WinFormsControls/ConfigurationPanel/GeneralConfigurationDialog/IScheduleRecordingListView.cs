using System;
using DynamicData;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.ScheduledRecording;

namespace DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.GeneralConfigurationDialog
{
	/// <summary>
	/// List of schedule zones with a selected zone and a request for a new one.
	/// </summary>
	public interface IScheduleRecordingListView
	{
		event EventHandler<NewTimeZoneEventArgs> NewTimeZoneRequested;

		event EventHandler SelectedItemChanged;

		IScheduledRecordingZone SelectedItem { get; }

		void Bind(IObservable<ISortedChangeSet<IScheduledRecordingZone, string>> source);
	}
}
