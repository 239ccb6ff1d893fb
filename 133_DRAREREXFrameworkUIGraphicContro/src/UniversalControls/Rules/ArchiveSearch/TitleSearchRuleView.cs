/*
 * Archive search rule view for title criteria; after the base properties it adds a title property
 * and uses the comment header image.
 */
using DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules.ArchiveSearch.Properties;
using DRAREREX.System.MomentQuest.Model.Criterion.Criterion;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules.ArchiveSearch
{
	[Caption("ArchiveFragmentsSearch_TitlesMode")]
	public class TitleSearchRuleView : ArchiveSearchRuleView<TitleCriterion>
	{
		protected override void FillProperties()
		{
			base.FillProperties();

			AddProperty<TitlePropertyView>();
		}

		protected override string HeaderImage => "Rules.Comment";
	}
}
