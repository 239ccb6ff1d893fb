using DRAREREX.System.MomentQuest.Model.Rule.ParameterView;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules.ArchiveSearch.Properties.PropertyViews;
using DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules.MacroRulesView;
using DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules.MacroRulesView.PropertyViews;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules
{
	[Caption("MacroRulesView_BreakExecutionRuleView")]
	public class BreakExecutionRuleView : MacroObjectRuleView<BreakExecutionRule>
	{
		protected override string HeaderImage
		{
			get
			{
				// This view adds no properties of its own; it only sets the header image.
				return "Rules.TwoZones";
			}
		}
	}
}
