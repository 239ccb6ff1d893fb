/*
 * Editor for an arm rule: it reuses the camera rule editor and, once the base has created its
 * parameters, turns on check boxes in the first camera property view.
 */
using System.Linq;
using DRAREREX.Framework.UI.LocalizableResources;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules
{
    [Caption(nameof(StringResources.MacroRulesView_ArmRuleView))]
    public class ArmRuleView :
        CameraRuleView<GuiArmRule>
    {
        protected override void CreateRequiredParameters()
        {
            base.CreateRequiredParameters();
            PropertyControls<CameraPropertyView>().First().ShowCheckBoxes = true;
        }
    }
}
