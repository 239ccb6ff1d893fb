/*
 * Editor for a rule that starts a slideshow, using the action rule editor with two integer combos,
 * a role picker and an execute-on-initiator control. The first combo picks a monitor and the last
 * picks a slideshow. When a Source is set, CreateRequiredParameters fills both combos and seeds
 * them from Rule. OnModifiedChanged reads them back in the same First-then-Last order.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DRAREREX.Framework.UI.LocalizableResources;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules
{
	[Caption(nameof(StringResources.MacroRulesView_StartSlideshowRuleView))]
	public class StartSlideshowRuleView :
		ActionRuleView<GuiStartSlideshowRule>
	{
		protected override void FillProperties()
		{
			base.FillProperties();
			// The two integer combos share a type, so the code tells them apart only by position:
			// First() is the monitor and Last() is the slideshow.
			AddProperty<ComboPropertyView<int>>(2, 2);
			AddProperty<RolePropertyView>(1, 1);
			AddProperty<ExecuteOnInitiatorPropertyView>(1, 1);
		}

		protected override void CreateRequiredParameters()
		{
			base.CreateRequiredParameters();
			if (Source != null)
			{
				var rolePropertyView = PropertyControls<RolePropertyView>().First();
				rolePropertyView.Caption = StringResources.UserRolePropertyDescriptor_DisplayName;
				SetPropertyViewValue(rolePropertyView, ref Rule.Role);

				var executeOnInitiatorPropertyView = PropertyControls<ExecuteOnInitiatorPropertyView>().First();
				executeOnInitiatorPropertyView.SetValue(ref Rule.ExecuteOnInitiator);
				var monitorNumberPropertyView = PropertyControls<ComboPropertyView<int>>().First();
				monitorNumberPropertyView.Caption = StringResources.SelectMonitorByNumberForm_MonitorNumberLabel;
				// The monitor items are "-" carrying 0, then "1" to "16" carrying their own
				// numbers.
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

				var slideshowPropertyView = PropertyControls<ComboPropertyView<int>>().Last();
				// The slideshow combo must hold a choice; an empty value is not allowed.
				slideshowPropertyView.IsEmptyValueAllowed = false;
				slideshowPropertyView.Caption = StringResources.MacroRulesView_SlideshowNumber;
				// Slideshows are shown one-based but stored zero-based: with 3 slideshow layouts
				// the items read "1", "2" and "3" and carry 0, 1 and 2, and with none the list is
				// empty.
				slideshowPropertyView.SetItems(Enumerable.Range(0,
					Source.Provider.LayoutManager.SlideshowLayouts.Count).Select(
					o => new ItemDescription {Text = (o + 1).ToString(), Data = o}));
				slideshowPropertyView.SetValue(ref Rule.SlideshowNumber);
			}
		}

		protected override async Task OnModifiedChanged()
		{
			await base.OnModifiedChanged();
			Rule.MonitorNumber = PropertyControls<ComboPropertyView<int>>().First().Value;
			Rule.SlideshowNumber = PropertyControls<ComboPropertyView<int>>().Last().Value;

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

		public override string GetStatus()
		{
			// The status is the fixed localized caption of this rule type and does not depend on
			// Rule.
			return StringResources.MacroRulesView_StartSlideshowRuleView;
		}
	}
}
