/*
 * Offers a relay switch directive as a two-item combo, with turn off first and turn on second. Its
 * caption joins both action names with a slash.
 */
using System.Collections.Generic;
using Norvivio.Bl.Domain;
using Norvivio.Bl.Logic;
using DRAREREX.Framework.UI.LocalizableResources;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules.Macro.Properties
{
    internal class SwitchPropertyView : ComboPropertyView<SwitchRelayAction.Types.SwitchDirective>
    {
        public SwitchPropertyView()
        {
            Caption = $"{StringResources.MenuItem_TurnOnRelay}/{StringResources.MenuItem_TurnOffRelay}";
            SetItems(
                new List<Contracts.IItem>
                {
                    new ItemDescription
                    {
                        Text = StringResources.MenuItem_TurnOffRelay,
                        Data = SwitchRelayAction.Types.SwitchDirective.TurnOff
                    },
                    new ItemDescription
                    {
                        Text = StringResources.MenuItem_TurnOnRelay ,
                        Data = SwitchRelayAction.Types.SwitchDirective.TurnOn
                    }
                });

            // Controls are filled right after the items are set, so the combo shows the current
            // value from construction on.
            FillControls();
        }
    }
}
