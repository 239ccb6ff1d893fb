/*
 * Editor for a rule that restores a layout, using the action rule editor with monitor-number, role
 * and execute-on-initiator controls. CreateRequiredParameters captions the controls and seeds them
 * from Rule only when a Source is set. OnModifiedChanged copies the control values back into Rule.
 * Only the role picker gets its own data source.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DRAREREX.Framework.UI.LocalizableResources;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules
{
    [Caption(nameof(StringResources.MacroRulesView_RestoreLayoutRuleView))]
	public class RestoreLayoutRuleView :
		ActionRuleView<GuiRestoreLayoutRule>
	{
		protected override void FillProperties()
		{
			base.FillProperties();
			AddProperty<ComboPropertyView<int>>(1, 1);
			AddProperty<RolePropertyView>(1, 1);
			AddProperty<ExecuteOnInitiatorPropertyView>(1, 1);
		}

		protected override void CreateRequiredParameters()
		{
			base.CreateRequiredParameters();
			if (Source != null)
			{
				// Each lookup below uses First(), so it throws unless FillProperties added that
				// control type.
				var rolePropertyView = PropertyControls<RolePropertyView>().First();
				rolePropertyView.Caption = StringResources.UserRolePropertyDescriptor_DisplayName;
				SetPropertyViewValue(rolePropertyView, ref Rule.Role);

				var executeOnInitiatorPropertyView = PropertyControls<ExecuteOnInitiatorPropertyView>().First();
				executeOnInitiatorPropertyView.SetValue(ref Rule.ExecuteOnInitiator);
				var monitorNumberPropertyView = PropertyControls<ComboPropertyView<int>>().First();
				monitorNumberPropertyView.Caption = StringResources.SelectMonitorByNumberForm_MonitorNumberLabel;
				// The monitor list is "-" carrying 0, then "1" to "16" carrying 1 to 16, giving 17
				// entries.
				monitorNumberPropertyView.SetItems(
					new List<ItemDescription>()
					{
						new ItemDescription()
						{Text = "-", Data = 0},
					}.Concat(Enumerable.Range(1, 16).Select(o => new ItemDescription()
					{
						Text = o.ToString(), Data = o
					})));
				monitorNumberPropertyView.SetValue(ref Rule.MonitorNumber);
			}
		}

		protected override async Task OnModifiedChanged()
		{
			await base.OnModifiedChanged();
			Rule.MonitorNumber = PropertyControls<ComboPropertyView<int>>().First().Value;
			Rule.Role = PropertyControls<RolePropertyView>().First().Value;
			Rule.ExecuteOnInitiator = PropertyControls<ExecuteOnInitiatorPropertyView>().First().Value;
		}

		protected override object GetChildDataSource(ViewWithProperties view)
		{
			if (Source != null && view is RolePropertyView)
			{
				return new ComponentPropertyView.ComponentDataSource { SelectAsync = GetRolesAsync };
			}
			return base.GetChildDataSource(view);
		}

		/// <summary>
		/// The status is the fixed localized caption of this rule type and carries no details from
		/// the rule.
		/// </summary>
		public override string GetStatus()
		{
			return StringResources.MacroRulesView_RestoreLayoutRuleView;
		}
	}
}
