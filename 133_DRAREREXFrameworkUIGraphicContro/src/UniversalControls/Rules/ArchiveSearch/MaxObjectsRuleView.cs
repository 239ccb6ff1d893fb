/*
 * Metadata search rule view for many-objects-in-zone criteria; it adds a maximum objects property
 * only when MqEnabled is true.
 */
using DRAREREX.System.MomentQuest.Model.Criterion.Criterion;
using DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules.ArchiveSearch.Properties;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules.ArchiveSearch
{
	[Caption("CriterionView_ManyObjectsInZoneCriterion")]
	public class MaxObjectsRuleView : MetadataSearchRuleView<ManyObjectsInZoneCriterion>
	{
		protected override void FillProperties()
		{
			base.FillProperties();

			if (MqEnabled)
				AddProperty<MaxObjectsPropertyView>();
		}
	}
}
