/*
 * Message-board rule panel with a single checkbox. The checked state itself is the stored value,
 * with no separate field.
 */
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.Framework.UI.LocalizableResources;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules
{
    public class MessageBoardBookmarkPropertyView : BaseRulePropertyView
    {
        #region Fields

        readonly CheckBox box = new CheckBox("Button.CheckBox");

        #endregion

        public MessageBoardBookmarkPropertyView()
        {
            BoxLayout layout = new BoxLayout();

            box.Text = StringResources.MessageBoardBookmarkPropertyView_Checkbox;

            layout.Items.Add(box);

            Layout = layout;
        }

        #region Public properties

        /// <summary>
        /// Reads and writes the checkbox directly, so setting it updates the visible state at once.
        /// </summary>
        public bool IsCommentRequired
        {
            get { return this.box.IsChecked; }
            set { this.box.IsChecked = value; }
        }

        #endregion
    }
}
