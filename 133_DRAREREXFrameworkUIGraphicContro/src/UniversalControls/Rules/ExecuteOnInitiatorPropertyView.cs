/*
 * A checkbox, captioned from resources, for whether the rule is executed on its initiator.
 */
using DRAREREX.Framework.UI.LocalizableResources;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules
{
    [Caption("Rules_ExecuteOnInitiator")]
    public class ExecuteOnInitiatorPropertyView : BoolPropertyView
    {
        public ExecuteOnInitiatorPropertyView()
        {
            Caption = StringResources.Rules_ExecuteOnInitiator;
        }
    }
}
