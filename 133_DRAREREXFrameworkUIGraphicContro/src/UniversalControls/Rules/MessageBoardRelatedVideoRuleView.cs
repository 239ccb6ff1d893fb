/*
 * Defines the related video rule for the message board editor. It is a rule view that adds one
 * MessageBoardRelatedVideoPropertyView after the base view's own properties.
 */
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules
{
    [Caption(nameof(StringResources.MessageBoardEditor_Rules_RelatedVideo))]
    public class MessageBoardRelatedVideoRuleView : RuleView
    {
        protected override void FillProperties()
        {
            base.FillProperties();
            AddProperty<MessageBoardRelatedVideoPropertyView>();
        }
    }
}
