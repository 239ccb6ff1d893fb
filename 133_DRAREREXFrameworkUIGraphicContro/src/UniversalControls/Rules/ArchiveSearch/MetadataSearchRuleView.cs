/*
 * Base rule view for metadata archive searches. Once the base properties are filled, it adds the
 * MQ-dependent properties that the derived views build on.
 */
using DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules.ArchiveSearch.Properties;
using DRAREREX.System.MomentQuest.Model.Criterion.Criterion;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules.ArchiveSearch
{
	[MetadataSearch]
	public class MetadataSearchRuleView<TCriterion> : ArchiveSearchRuleView<TCriterion>
		where TCriterion : SerializableCriterion
	{
		/// <summary>
		/// False when Source is null or its IsMqEnabled is not true.
		/// </summary>
		protected bool MqEnabled => Source?.IsMqEnabled == true;

		protected override void FillProperties()
		{
			base.FillProperties();

			if (MqEnabled)
			{
                // The source property is added without the 0 argument only when the camera has
                // more than one analytics source; otherwise it is added with 0.
                if (Source != null && Source.Channel.Camera.GetVmdaSourcesForAnalytics().Count > 1)
                {
                    AddProperty<MqVmdaSourcePropertyView>();
                }
				else
					AddProperty<MqVmdaSourcePropertyView>(0);
				AddProperty<HeatmapPropertyView>();
				AddProperty<MaxSizePropertyView>(0);
				AddProperty<MinSizePropertyView>(0);
				AddProperty<ArchiveColorPropertyView>(0);
				AddProperty<ObjectTypePropertyView>(0);
			}

			// Added whether or not MQ is enabled.
			AddProperty<MqDisabledPropertyView>(0);
		}
	}
}
