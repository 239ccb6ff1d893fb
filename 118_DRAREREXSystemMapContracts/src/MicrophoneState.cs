/*
 * Microphone marker state; HelpText adds IsBusy to the base entry list, which is built anew on
 * each read.
 */
namespace DRAREREX.System.Map.Contracts
{
	using Framework.Utility.CustomUIA;

	public class MicrophoneState : MarkerStateBase
	{
		public bool IsBusy { get; set; }

		public override HelpText HelpText
		{
			get
			{
				var helpText = base.HelpText;
				helpText.AddValue(nameof(IsBusy), IsBusy, false);
				return helpText;
			}
		}
	}
}
