/*
 * Editor for a rule that opens a layout, built on the action rule editor. FillProperties adds a
 * layout picker, a monitor-number combo, a role picker and an execute-on-initiator control. When a
 * Source is set, CreateRequiredParameters captions these controls, fills the monitor list and
 * seeds the controls from Rule, and OnModifiedChanged writes the chosen values back.
 * GetChildDataSource feeds the layout picker from GetLayoutsAsync and the role picker from
 * GetRolesAsync.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DRAREREX.Framework.UI.LocalizableResources;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules
{
	[Caption(nameof(StringResources.MacroRulesView_OpenLayoutRuleView))]
	public class OpenLayoutRuleView :
		ActionRuleView<GuiOpenLayoutRule>
	{
		protected override void FillProperties()
		{
			base.FillProperties();
			AddProperty<ComponentPropertyView>(1, 1);
			AddProperty<ComboPropertyView<int>>(1, 1);
			AddProperty<RolePropertyView>(1, 1);
			AddProperty<ExecuteOnInitiatorPropertyView>(1, 1);
		}

		protected override void CreateRequiredParameters()
		{
			base.CreateRequiredParameters();
			if (Source != null)
			{
				var layoutPropertyView = PropertyControls<ComponentPropertyView>().First();
				layoutPropertyView.Caption = StringResources.Rules_Layout;
				SetPropertyViewValue(layoutPropertyView, ref Rule.Layout);

				var rolePropertyView = PropertyControls<RolePropertyView>().First();
				rolePropertyView.Caption = StringResources.UserRolePropertyDescriptor_DisplayName;
				SetPropertyViewValue(rolePropertyView, ref Rule.Role);

				var executeOnInitiatorPropertyView = PropertyControls<ExecuteOnInitiatorPropertyView>().First();
				executeOnInitiatorPropertyView.SetValue(ref Rule.ExecuteOnInitiator);
				var monitorNumberPropertyView = PropertyControls<ComboPropertyView<int>>().First();
				monitorNumberPropertyView.Caption = StringResources.SelectMonitorByNumberForm_MonitorNumberLabel;
				// The items are "-" with data 0, then "1" to "16" with data 1 to 16, so a stored
				// MonitorNumber of 0 matches the "-" entry.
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

				Rule.DomainName = Source.Root.DomainName;
			}
		}

		protected override async Task OnModifiedChanged()
		{
			await base.OnModifiedChanged();
			// Each control is read back with First(), which matches the single instance of each
			// control type added in FillProperties.
			Rule.Layout = PropertyControls<ComponentPropertyView>().First().Value;
			Rule.Role = PropertyControls<RolePropertyView>().First().Value;
            Rule.ExecuteOnInitiator = PropertyControls<ExecuteOnInitiatorPropertyView>().First().Value;
			Rule.MonitorNumber = PropertyControls<ComboPropertyView<int>>().First().Value;
		}

		protected override object GetChildDataSource(ViewWithProperties view)
		{
			// With no Source, no picker gets a custom data source, including the layout and role
			// pickers.
			if (Source == null)
			{
				return base.GetChildDataSource(view);
			}

			switch (view)
			{
				case RolePropertyView _:
					return new ComponentPropertyView.ComponentDataSource { SelectAsync = GetRolesAsync};

				case ComponentPropertyView _:
					return new ComponentPropertyView.ComponentDataSource { SelectAsync = GetLayoutsAsync };

				default:
					return base.GetChildDataSource(view);
			}
		}
	}
}
