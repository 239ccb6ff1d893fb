/*
 * Speaker marker state; HelpText adds IsBroadcasting after the base IsInactive entry, built anew
 * on each read.
 */
namespace DRAREREX.System.Map.Contracts
{
	using Framework.Utility.CustomUIA;

	public class SpeakerState : MarkerStateBase
	{
		public bool IsBroadcasting { get; set; }

		public override HelpText HelpText
		{
			get
			{
				var helpText = base.HelpText;
				helpText.AddValue(nameof(IsBroadcasting), IsBroadcasting, false);
				return helpText;
			}
		}
	}
}
