/*
 * Message-board rule panel with no editable value. It shows only a localized label describing the
 * alert-playback mode, stacked in a box layout beside the inherited remove button.
 */
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.Framework.UI.LocalizableResources;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules
{
    public class MessageBoardAlertPlaybackPropertyView : BaseRulePropertyView
    {
        #region Fields

        readonly Label box = new Label(null);

        #endregion

        public MessageBoardAlertPlaybackPropertyView()
        {
            BoxLayout layout = new BoxLayout();

            box.Text = StringResources.MessageBoardAlertPlaybackPropertyView_IsActiveMode;

            layout.Items.Add(box);

            Layout = layout;
        }
    }
}
