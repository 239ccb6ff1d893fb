/*
 * Boolean property view captioned with the Rules_Burn_Titles string, both by attribute and at
 * construction.
 */
using DRAREREX.Framework.UI.LocalizableResources;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules
{
    [Caption(nameof(StringResources.Rules_Burn_Titles))]
    public class BurnTitlesPropertyView : BoolPropertyView
    {
        public BurnTitlesPropertyView() => Caption = StringResources.Rules_Burn_Titles;
    }
}
