using Norvivio.Bl.Logic;
using DRAREREX.Framework.UI.LocalizableResources;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules
{
	/// <summary>
	/// Combo offering the relay switch directives Off and On, captioned with both labels joined by
	/// "/"; FillControls runs in the constructor without being awaited, so the items show at once.
	/// </summary>
	class SwitchPropertyView : ComboPropertyView<SwitchRelayAction.Types.SwitchDirective>
	{
		public SwitchPropertyView()
		{
			Caption = StringResources.MenuItem_TurnOnRelay + "/" + StringResources.MenuItem_TurnOffRelay;
			SetItems(new[] {
				new ItemDescription {Text = StringResources.MenuItem_TurnOffRelay, Data = SwitchRelayAction.Types.SwitchDirective.SdOff},
				new ItemDescription {Text = StringResources.MenuItem_TurnOnRelay, Data = SwitchRelayAction.Types.SwitchDirective.SdOn} });
			FillControls();
		}
	}
}
