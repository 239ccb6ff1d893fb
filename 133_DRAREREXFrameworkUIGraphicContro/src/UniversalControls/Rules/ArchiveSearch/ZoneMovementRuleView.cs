/*
 * Metadata search rule view for move-in-zone criteria. When MqEnabled is true it adds enter/exit,
 * direction, and maximum and minimum velocity properties after the base ones.
 */
using DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules.ArchiveSearch.Properties;
using DRAREREX.System.MomentQuest.Model.Criterion.Criterion;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules.ArchiveSearch
{
	[Caption("CriterionView_MoveInZoneCriterion")]
	public class ZoneMovementRuleView : MetadataSearchRuleView<MoveInZoneCriterion>
	{
		protected override void FillProperties()
		{
			base.FillProperties();

			if (MqEnabled)
			{
				AddProperty<EnterExitPropertyView>(0);
				AddProperty<DirectionPropertyView>(0);
				AddProperty<MaxVelocityPropertyView>(0);
				AddProperty<MinVelocityPropertyView>(0);
			}
		}
	}
}
