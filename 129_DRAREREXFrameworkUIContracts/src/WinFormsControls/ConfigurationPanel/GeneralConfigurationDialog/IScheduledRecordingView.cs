using System;
using DynamicData;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.ScheduledRecording;

namespace DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.GeneralConfigurationDialog
{
	/// <summary>
	/// Editor of the automatic recording schedule: the list of zones and the intervals of the
	/// selected zone.
	/// </summary>
	public interface IScheduledRecordingView : IDisposable
	{
		event EventHandler<NewTimeZoneEventArgs> NewTimeZoneRequested;

		/// <summary>
		/// Shows the zones of source, sorted by the source, as they change.
		/// </summary>
		void Bind(IObservable<ISortedChangeSet<IScheduledRecordingZone, string>> source);
	}
}
