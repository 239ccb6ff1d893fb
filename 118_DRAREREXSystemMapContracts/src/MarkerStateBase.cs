/*
 * Base marker state. HelpText builds a new HelpText holding IsInactive on each read, and
 * subclasses extend it.
 */
namespace DRAREREX.System.Map.Contracts
{
	using Framework.Utility.CustomUIA;

	public class MarkerStateBase : IUIAHelpTextSupport
	{
		public bool IsInactive { get; set; }

		public virtual HelpText HelpText
		{
			get
			{
				var helpText = new HelpText();
				helpText.AddValue(nameof(IsInactive), IsInactive, false);
				return helpText;
			}
		}
	}
}
