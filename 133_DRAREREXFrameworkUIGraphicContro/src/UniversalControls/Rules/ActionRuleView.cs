/*
 * Generic rule view for any GuiMacroRule type; it differs from its base only by using the
 * "Rules.TimeSearch" header image.
 */
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.Framework.Joystick;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules
{
    public class ActionRuleView<T> : MacroObjectRuleView<T> where T : GuiMacroRule
    {
        protected override string HeaderImage => "Rules.TimeSearch";
    }
}
