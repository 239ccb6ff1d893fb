/*
 * Metadata search rule view for line-intersection criteria. When MqEnabled is true it also adds
 * maximum and minimum velocity properties after the base metadata properties.
 */
using DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules.ArchiveSearch.Properties;
using DRAREREX.System.MomentQuest.Model.Criterion.Criterion;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules.ArchiveSearch
{
	[Caption("CriterionView_LineIntersectionCriterion")]
	public class LineIntersectionRuleView : MetadataSearchRuleView<LineIntersectionCriterion>
	{
		protected override string HeaderImage => "Rules.LineIntersection";

		protected override void FillProperties()
		{
			base.FillProperties();

			if (MqEnabled)
			{
				AddProperty<MaxVelocityPropertyView>(0);
				AddProperty<MinVelocityPropertyView>(0);
			}
		}
	}
}
