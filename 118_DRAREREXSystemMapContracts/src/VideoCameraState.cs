/*
 * Video camera marker state with video, armed, alert, recording and disconnected flags, all of
 * which are reported through HelpText.
 */
namespace DRAREREX.System.Map.Contracts
{
	using Framework.Utility.CustomUIA;

	public class VideoCameraState : MarkerStateBase
	{
		public bool IsVideoOn { get; set; }

		public bool IsArmed { get; set; }

		public bool IsAlert { get; set; }

		public bool IsRecordActive { get; set; }

		public bool Disconnected { get; set; }

		public override HelpText HelpText
		{
			get
			{
				// Entries follow the order IsArmed, IsAlert, IsRecordActive, Disconnected,
				// IsVideoOn rather than declaration order, after the base IsInactive entry.
				var helpText = base.HelpText;
				helpText.AddValue(nameof(IsArmed), IsArmed, false);
				helpText.AddValue(nameof(IsAlert), IsAlert, false);
				helpText.AddValue(nameof(IsRecordActive), IsRecordActive, false);
				helpText.AddValue(nameof(Disconnected), Disconnected, false);
				helpText.AddValue(nameof(IsVideoOn), IsVideoOn, false);
				return helpText;
			}
		}
	}
}
