/*
 * Defines the alert playback rule for the message board editor. It is a rule view that adds one
 * MessageBoardAlertPlaybackPropertyView after whatever properties the base rule view supplies.
 */
using DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules
{
    [Caption(nameof(StringResources.MessageBoardEditor_Rules_AlertPlayback))]
    public class MessageBoardAlertPlaybackRuleView : RuleView
    {
        protected override void FillProperties()
        {
            base.FillProperties();
            AddProperty<MessageBoardAlertPlaybackPropertyView>();
        }
    }
}
