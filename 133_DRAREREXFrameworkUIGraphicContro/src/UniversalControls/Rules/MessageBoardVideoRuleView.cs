/*
 * Defines the video rule for the message board editor. It is a rule view that adds one
 * MessageBoardVideoPropertyView after the base view's properties.
 */
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules
{
    [Caption(nameof(StringResources.MessageBoardEditor_Rules_Video))]
    public class MessageBoardVideoRuleView : RuleView
    {
        protected override void FillProperties()
        {
            base.FillProperties();
            AddProperty<MessageBoardVideoPropertyView>();
        }
    }
}
