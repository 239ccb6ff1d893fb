/*
 * Sensor marker state with armed and triggered flags; HelpText adds both, in that order, after the
 * base IsInactive entry on each read.
 */
namespace DRAREREX.System.Map.Contracts
{
	using Framework.Utility.CustomUIA;

	public class SensorState : MarkerStateBase
	{
		public bool IsArmed { get; set; }

		public bool IsTriggered { get; set; }

		public override HelpText HelpText
		{
			get
			{
				var helpText = base.HelpText;
				helpText.AddValue(nameof(IsArmed), IsArmed, false);
				helpText.AddValue(nameof(IsTriggered), IsTriggered, false);
				return helpText;
			}
		}
	}
}
