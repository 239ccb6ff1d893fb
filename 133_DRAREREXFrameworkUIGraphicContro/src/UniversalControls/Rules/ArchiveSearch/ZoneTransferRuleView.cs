/*
 * Metadata search rule view for criteria that move between two zones. When MqEnabled is true it
 * adds maximum and minimum velocity properties and uses the two-zones header image.
 */
using DRAREREX.System.MomentQuest.Model.Criterion.Criterion;
using DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules.ArchiveSearch.Properties;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules.ArchiveSearch
{
	[Caption("CriterionView_MoveBetweenTwoZonesCriterion")]
	public class ZoneTransferRuleView : MetadataSearchRuleView<MoveBetweenTwoZonesCriterion>
	{
		protected override string HeaderImage => "Rules.TwoZones";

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
