/*
 * Relay marker state; HelpText appends IsTurnedOn to the base IsInactive entry, rebuilt on each
 * read.
 */
namespace DRAREREX.System.Map.Contracts
{
	using Framework.Utility.CustomUIA;

	public class RelayState : MarkerStateBase
	{
		public bool IsTurnedOn { get; set; }

		public override HelpText HelpText
		{
			get
			{
				var helpText = base.HelpText;
				helpText.AddValue(nameof(IsTurnedOn), IsTurnedOn, false);
				return helpText;
			}
		}
	}
}
