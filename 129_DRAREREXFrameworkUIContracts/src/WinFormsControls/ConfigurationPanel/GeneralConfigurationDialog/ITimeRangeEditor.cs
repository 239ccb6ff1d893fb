using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.ScheduledRecording;

namespace DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.GeneralConfigurationDialog
{
	/// <summary>
	/// Editor of the intervals of one schedule zone; a null zone disables it.
	/// </summary>
	public interface ITimeRangeEditor
	{
		IScheduledRecordingZone Zone { get; set; }
	}
}
