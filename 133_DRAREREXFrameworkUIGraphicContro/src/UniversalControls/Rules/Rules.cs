/*
 * Rule views for macro wait steps, each declaring its property views. The three timeout views keep
 * Rule.Timeout in step with their TimeoutPropertyView. CreateRequiredParameters copies the rule's
 * timeout into the control once the base call has created the required views. OnModifiedChanged
 * copies the control's value back into the rule after the base notification. WaitRuleView also
 * exposes the rule's event and timeout rule lists as positive and negative child rules, and passes
 * its conditions straight through to the rule.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DRAREREX.Framework.Utility;
using Norvivio.Bl.Logic;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules
{
	public class WaitFiltersPropertyView : FiltersPropertyView
	{
		public WaitFiltersPropertyView()
		{
			// AddDeviceFromCondition is the only setting that differs from the base filters view.
			AddDeviceFromCondition = true;
		}
	}

	[Caption("MacroRulesView_WaitTimeoutRuleView")]
	public class WaitTimeoutRuleView : MacroObjectRuleView<GuiMacroWaitTimeoutRule>
	{
		protected override void FillProperties()
		{
			base.FillProperties();
			AddProperty<TimeoutPropertyView>();
		}

		/// <summary>
		/// Joins the status of every property view in reverse control order, separated by "|". For
		/// example, timeout status "5s" then filter status "A" gives "A|5s".
		/// </summary>
		public override string GetStatus() =>
			StringHelper.Join(PropertyControls().Select(c => c.GetStatus()).Reverse(), "|");

		protected override void CreateRequiredParameters()
		{
			base.CreateRequiredParameters();
			// First() throws on an empty sequence, so this step must follow the base call that
			// creates the required views.
			if (Source != null)
			{
				PropertyControls<TimeoutPropertyView>().First().Value = Rule.Timeout;
			}
		}

		protected override async Task OnModifiedChanged()
		{
			await base.OnModifiedChanged();
			// The notification runs first, then the timeout shown in the control is written into
			// the rule.
			Rule.Timeout = PropertyControls<TimeoutPropertyView>().First().Value;
		}

		protected override string HeaderImage => "Rules.TwoZones";
	}

	[Caption("MacroRulesView_WaitFinalizePreviousRuleView")]
	public class WaitAfterPreviousRuleView : MacroObjectRuleView<GuiMacroWaitAfterPreviousRule>
	{
		protected override void FillProperties()
		{
			base.FillProperties();
			AddProperty<TimeoutPropertyView>();
			AddProperty<WaitAfterRulesPropertyView>();
			AddProperty<WaitAfterRulesNegativePropertyView>();
		}

		protected override string HeaderImage => "Rules.TwoZones";

		protected override async Task OnModifiedChanged()
		{
			await base.OnModifiedChanged();
			Rule.Timeout = PropertyControls<TimeoutPropertyView>().First().Value;
		}

		protected override void CreateRequiredParameters()
		{
			base.CreateRequiredParameters();
			if (Source != null)
			{
				PropertyControls<TimeoutPropertyView>().First().Value = Rule.Timeout;
			}
		}
	}

	[Caption("MacroRulesView_WaitRuleView")]
	public class WaitRuleView : MacroObjectRuleView<GuiMacroWaitRule>, IMacroConditions, IPositiveAndNegativeChildRules
	{
		protected override void FillProperties()
		{
			base.FillProperties();
			AddProperty<TimeoutPropertyView>();
			AddProperty<WaitFiltersPropertyView>();
			AddProperty<PositivePropertyView>();
			AddProperty<NegativePropertyView>();
		}

		/// <summary>
		/// Event rules form the positive branch and timeout rules the negative branch.
		/// </summary>
		public List<GuiMacroRule> GetPositiveRules() { return Rule.EventRules; }
		public List<GuiMacroRule> GetNegativeRules() { return Rule.TimeoutRules; }

		protected override string HeaderImage => "Rules.TwoZones";

		public override string GetStatus() => StringHelper.Join(PropertyControls().Select(c => c.GetStatus()).Reverse(), "|");

		protected override async Task OnModifiedChanged()
		{
			await base.OnModifiedChanged();
			Rule.Timeout = PropertyControls<TimeoutPropertyView>().First().Value;
		}

		protected override void CreateRequiredParameters()
		{
			base.CreateRequiredParameters();
			if (Source != null)
			{
				PropertyControls<TimeoutPropertyView>().First().Value = Rule.Timeout;
			}
		}

		public List<MacroCondition> Conditions => Rule.Conditions;
		/// <summary>
		/// Write-only, and assigns directly to the rule.
		/// </summary>
		public string ConditionsString { set => Rule.ConditionsString = value; }
	}
}
