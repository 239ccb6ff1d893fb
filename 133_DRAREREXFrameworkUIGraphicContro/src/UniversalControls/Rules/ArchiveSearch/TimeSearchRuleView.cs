/*
 * Archive search rule view for time criteria; after the base properties it adds a search status
 * property and uses the time search header image.
 */
using DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules.ArchiveSearch.Properties;
using DRAREREX.System.MomentQuest.Model.Criterion.Criterion;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules.ArchiveSearch
{
	[Caption("ArchiveFragmentsSearch_TimeMode")]
	public class TimeSearchRuleView : ArchiveSearchRuleView<TimeCriterion>
	{
		protected override void FillProperties()
		{
			base.FillProperties();

			AddProperty<SearchStatusPropertyView>();
		}

		protected override string HeaderImage => "Rules.TimeSearch";
	}
}
