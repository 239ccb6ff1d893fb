/*
 * Group-component property view captioned Rules_Camera whose EmptyItem is the empty
 * DisplayNameValue<string>.
 */
using DRAREREX.Framework.UI.LocalizableResources;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules
{
    [Caption(nameof(StringResources.Rules_Camera))]
    public class CheckArmRuleView : GroupComponentPropertyView
    {
        public CheckArmRuleView()
        {
            Caption = StringResources.Rules_Camera;
            EmptyItem = DRAREREX.Framework.Utility.DisplayNameValue<string>.Empty;
        }
    }
}
