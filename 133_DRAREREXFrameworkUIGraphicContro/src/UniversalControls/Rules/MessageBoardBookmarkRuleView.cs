/*
 * Defines the bookmark rule, whose editable state is a single flag. Its DataSource exchanges a
 * plain bool that says whether a comment is required, not a parameters object. That bool is read
 * from and written to the rule's one MessageBoardBookmarkPropertyView.
 */
using System.Linq;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules
{
    [Caption(nameof(StringResources.MessageBoardEditor_Rules_Bookmark))]
    public class MessageBoardBookmarkRuleView : RuleView
    {
        protected override void FillProperties()
        {
            base.FillProperties();
            AddProperty<MessageBoardBookmarkPropertyView>();
        }

        public override object DataSource
        {
            get => PropertyControls<MessageBoardBookmarkPropertyView>().First().IsCommentRequired;
            set
            {
                base.DataSource = value;
                // Any value is still passed to the base, but a value that is not a bool leaves the
                // comment-required flag as it was.
                if (value is bool commentRequired)
                    PropertyControls<MessageBoardBookmarkPropertyView>().First().IsCommentRequired = commentRequired;
            }
        }
    }
}
