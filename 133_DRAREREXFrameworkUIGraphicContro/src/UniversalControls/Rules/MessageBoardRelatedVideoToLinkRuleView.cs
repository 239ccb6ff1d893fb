/*
 * Defines the message board rule captioned RelatedVideoToLinked. It is a rule view that adds one
 * MessageBoardRelatedVideoToLinkedPropertyView after the base view's properties.
 */
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules
{
    [Caption(nameof(StringResources.MessageBoardEditor_Rules_RelatedVideoToLinked))]
    public class MessageBoardRelatedVideoToLinkRuleView : RuleView
    {
        protected override void FillProperties()
        {
            base.FillProperties();
            AddProperty<MessageBoardRelatedVideoToLinkedPropertyView>();
        }
    }
}
