/*
 * Defines a boolean property view for push rules, captioned with the all-in-one push event string
 * by both attribute and constructor.
 */
using DRAREREX.Framework.UI.LocalizableResources;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules
{
    [Caption(nameof(StringResources.AutomaticRule_PushEvent_AllInOne))]
    public class AllInOnePushEventPropertyView : BoolPropertyView
    {
        public AllInOnePushEventPropertyView()
        {
            Caption = StringResources.AutomaticRule_PushEvent_AllInOne;
        }
    }
}
