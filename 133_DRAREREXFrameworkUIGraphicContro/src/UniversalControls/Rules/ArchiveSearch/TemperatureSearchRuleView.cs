/*
 * Archive search rule view for temperature criteria that adds the temperature property view; it
 * uses the same header image name as the title search view.
 */
using DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules.ArchiveSearch.Properties;
using DRAREREX.System.MomentQuest.Model.Criterion.Criterion;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules.ArchiveSearch
{
	[Caption("ArchiveFragmentsSearch_TemperatureMode")]
	public class TemperatureSearchRuleView : ArchiveSearchRuleView<TemperatureCriterion>
	{
		protected override void FillProperties()
		{
			base.FillProperties();

			AddProperty<TemperaturePropertyView>();
		}

		protected override string HeaderImage => "Rules.Comment";
	}
}
