/*
 * A rule property view with no controls or behavior beyond its base.
 */
namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules
{
    class StatusPropertyView : BaseRulePropertyView
    {
        public StatusPropertyView()
        {
        }

    }
}
