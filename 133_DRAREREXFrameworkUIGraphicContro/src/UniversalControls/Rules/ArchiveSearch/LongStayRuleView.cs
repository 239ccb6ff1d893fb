/*
 * Metadata search rule view for long-stay-in-zone criteria; it adds a stay duration property only
 * when MqEnabled is true.
 */
using DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules.ArchiveSearch.Properties;
using DRAREREX.System.MomentQuest.Model.Criterion.Criterion;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules.ArchiveSearch
{
	[Caption("CriterionView_LongStayInZoneCriterion")]
	public class LongStayRuleView : MetadataSearchRuleView<LongStayInZoneCriterion>
	{
		protected override void FillProperties()
		{
			base.FillProperties();

			if (MqEnabled)
				AddProperty<StayDurationPropertyView>();
		}
	}
}
