/*
 * A single checkbox view. IsCommentRequired reads and writes the checkbox state directly, so the
 * view keeps no separate copy of the value.
 */
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.Layouts;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules
{
    public class MessageBoardCommentPropertyView:BaseRulePropertyView
    {
        private CheckBox _box = new CheckBox();
        public MessageBoardCommentPropertyView()
        {
            BoxLayout layout = new BoxLayout();
            _box.Text = StringResources.MessageBoardCommentPropertyView_Checkbox;
            layout.Items.Add(_box);
            Layout = layout;
        }

        public bool IsCommentRequired 
        {
            get { return _box.IsChecked; }
            set { _box.IsChecked = value; }
        }
    }
}
