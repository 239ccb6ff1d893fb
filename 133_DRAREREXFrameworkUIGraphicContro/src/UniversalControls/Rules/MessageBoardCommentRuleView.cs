/*
 * A rule view whose data is one bool. FillProperties adds a MessageBoardCommentPropertyView, and
 * DataSource reads and writes that view's checkbox through IsCommentRequired.
 */
using System.Linq;
using System.Windows.Forms;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.Framework.UI.LocalizableResources;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules
{
    [Caption("MessageBoardEditor_Rules_Comment")]
    public class MessageBoardCommentRuleView : RuleView
    {
        protected override void FillProperties()
        {
            base.FillProperties();
            AddProperty<MessageBoardCommentPropertyView>(1, 1, false);
        }

        public override object DataSource
        {
            get
            {
                // The getter returns the live checkbox state, not the value last given to base.
                // First throws if no such property view has been added.
                return PropertyControls<MessageBoardCommentPropertyView>().First().IsCommentRequired;
            }
            set
            {
                base.DataSource = value;
                // A value that is not a bool is passed only to the base, and the checkbox keeps
                // its state.
                if (value is bool)
                    PropertyControls<MessageBoardCommentPropertyView>().First().IsCommentRequired = (bool)value;
            }
        }
    }
}
