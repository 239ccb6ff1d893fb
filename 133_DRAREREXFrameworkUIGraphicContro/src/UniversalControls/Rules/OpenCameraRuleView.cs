/*
 * Editor for a rule that opens a camera layout, built on the camera rule editor. FillProperties
 * adds view-mode, monitor-number, role and execute-on-initiator controls. CreateRequiredParameters
 * looks each control up by type, captions it, fills the monitor list and seeds it from Rule.
 * OnModifiedChanged then copies the controls' values back into Rule.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DRAREREX.Framework.UI.LocalizableResources;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules
{
	[Caption(nameof(StringResources.MacroRulesView_OpenCameraRuleView))]
	public class OpenCameraRuleView :
		CameraRuleView<GuiOpenCameraLayoutRule>
	{
		protected override void FillProperties()
		{
			base.FillProperties();
			// CreateRequiredParameters and OnModifiedChanged fetch each of these controls with
			// First(), which throws if the matching AddProperty call is removed.
			AddProperty<ViewModePropertyView>(1, 1);
			AddProperty<ComboPropertyView<int>>(1, 1);
			AddProperty<RolePropertyView>(1, 1);
			AddProperty<ExecuteOnInitiatorPropertyView>(1, 1);
		}

		public override string GetStatus()
		{
			return string.Format(StringResources.Rules_OpenCameraLayoutStatus, base.GetStatus());
		}

		protected override void CreateRequiredParameters()
		{
			base.CreateRequiredParameters();
			if (Source != null)
			{
				var cameraModePropertyView = PropertyControls<ViewModePropertyView>().First();
				cameraModePropertyView.SetValue(ref Rule.Mode);
				var monitorNumberPropertyView = PropertyControls<ComboPropertyView<int>>().First();
				monitorNumberPropertyView.Caption = StringResources.SelectMonitorByNumberForm_MonitorNumberLabel;
				// The monitor choices are "-" carrying 0, followed by "1" to "16" carrying their
				// own numbers, so there are 17 items; picking "5" stores 5 in Rule.MonitorNumber.
				monitorNumberPropertyView.SetItems(
					new List<ItemDescription>
					{
						new ItemDescription
						{Text = "-", Data = 0},
					}.Concat(Enumerable.Range(1, 16).Select(o => new ItemDescription
					{
						Text = o.ToString(), Data = o
					})));
				monitorNumberPropertyView.SetValue(ref Rule.MonitorNumber);

				var rolePropertyView = PropertyControls<RolePropertyView>().First();
				rolePropertyView.Caption = StringResources.UserRolePropertyDescriptor_DisplayName;
				SetPropertyViewValue(rolePropertyView, ref Rule.Role);

				var executeOnInitiatorPropertyView = PropertyControls<ExecuteOnInitiatorPropertyView>().First();
				executeOnInitiatorPropertyView.SetValue(ref Rule.ExecuteOnInitiator);

				// Stamps the rule with the source root's domain name; this is skipped, like the
				// setup above, while Source is null.
				Rule.DomainName = Source.Root.DomainName;
			}
		}

		protected override async Task OnModifiedChanged()
		{
			await base.OnModifiedChanged();
			Rule.Mode = PropertyControls<ViewModePropertyView>().First().Value;
			Rule.MonitorNumber = PropertyControls<ComboPropertyView<int>>().First().Value;

			Rule.Role = PropertyControls<RolePropertyView>().First().Value;
			Rule.ExecuteOnInitiator = PropertyControls<ExecuteOnInitiatorPropertyView>().First().Value;
		}

		protected override object GetChildDataSource(ViewWithProperties view)
		{
			// Only the role control gets its own data source, which lists roles through
			// GetRolesAsync; without a Source every control falls back to the base.
			if (Source != null && view is RolePropertyView)
			{
				return new ComponentPropertyView.ComponentDataSource { SelectAsync = GetRolesAsync };
			}

			return base.GetChildDataSource(view);
		}
	}
}
