/*
 * Editor for a disarm rule that works like the arm rule editor: after the base creates its
 * parameters, the first camera property view shows check boxes.
 */
using System.Linq;
using DRAREREX.Framework.UI.LocalizableResources;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules
{
    [Caption(nameof(StringResources.MacroRulesView_DisarmRuleView))]
    public class DisarmRuleView :
        CameraRuleView<GuiDisarmRule>
    {
        protected override void CreateRequiredParameters()
        {
            base.CreateRequiredParameters();
            PropertyControls<CameraPropertyView>().First().ShowCheckBoxes = true;
        }
    }
}
