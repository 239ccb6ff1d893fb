/*
 * Archive search rule view for comment criteria; after the base properties it adds a bookmark
 * property, and it uses the bookmark header image.
 */
using DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules.ArchiveSearch.Properties;
using DRAREREX.System.MomentQuest.Model.Criterion.Criterion;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules.ArchiveSearch
{
	[Caption("ArchiveFragmentsSearch_BookmarksMode")]
	public class BookmarkRuleView : ArchiveSearchRuleView<CommentCriterion>
	{
		protected override void FillProperties()
		{
			base.FillProperties();

			AddProperty<BookmarkPropertyView>();
		}

		protected override string HeaderImage => "Rules.Bookmark";
	}
}
