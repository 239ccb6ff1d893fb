/*
 * Defines the rule view for searching archive fragments by comment. It binds to CommentCriterion
 * and adds a comment property editor.
 */
using DRAREREX.System.MomentQuest.Model.Criterion.Criterion;
using DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules.ArchiveSearch.Properties;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules.ArchiveSearch
{
    [Caption("ArchiveFragmentsSearch_CommentsMode")]
    public class CommentRuleView : ArchiveSearchRuleView<CommentCriterion>
    {
        protected override void FillProperties()
        {
            // The base properties are added first, so the comment editor comes after them.
            base.FillProperties();
            
            AddProperty<CommentPropertyView>();
        }

        protected override string HeaderImage => "Rules.Comment";
    }
}
