/*
 * Edits a show-map rule with a monitor combo, a role, an execute-on-initiator flag, a map combo
 * and an optional geo position view. The two combos are told apart only by their generic types,
 * int and Guid, so each lookup by type finds the intended view. Rule fields are pushed into the
 * views in CreateRequiredParameters and read back in OnModifiedChanged. Adding or removing the geo
 * view updates Rule.GeoPosition through the parameter handlers.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules
{
	[Caption("Rules_ShowMap")]
	public class ShowMapRuleView : ActionRuleView<GuiShowMapLayoutRule>
	{
		protected override void FillProperties ()
		{
			base.FillProperties ();
			AddProperty<ComboPropertyView<int>>();
            AddProperty<RolePropertyView>();
            AddProperty<ExecuteOnInitiatorPropertyView>();
            AddProperty<ComboPropertyView<Guid>>();
            AddProperty<GeoPositionPropertyView> (0);
		}

		public override string GetStatus ()
		{
			// The status is the map combo's status placed into a localized format string.
			return string.Format(StringResources.Rules_OpenMapLayoutStatus,
				PropertyControls<ComboPropertyView<Guid>>().First().GetStatus ());
		}

		protected override void CreateRequiredParameters ()
		{
			base.CreateRequiredParameters ();
			if (Source == null)
				return;
            var role_view2 = PropertyControls<RolePropertyView>().First();
            role_view2.Caption = StringResources.UserRolePropertyDescriptor_DisplayName;

            // A stored role wins; if the rule has none, whatever role the view already shows is
            // copied into the rule.
            if (Rule.Role != null)
            {
                role_view2.SetValue(ref Rule.Role);
            }
            else if (role_view2.Value != null)
            {
                Rule.Role = role_view2.Value;
            }
            PropertyControls<ExecuteOnInitiatorPropertyView>().First().SetValue(ref Rule.ExecuteOnInitiator);
            var monitors = PropertyControls<ComboPropertyView<int>>().First();
			monitors.Caption = StringResources.SelectMonitorByNumberForm_MonitorNumberLabel;
			// Seventeen items: "-" with data 0, then 1 through 16 with matching data, so
			// MonitorNumber 0 shows as "-".
			monitors.SetItems (new[] {new ItemDescription { Text="-", Data = 0}}.Concat (
				from o in Enumerable.Range (1, 16)
				select new ItemDescription { Text = o.ToString (), Data = o }));
            monitors.SetValue(ref Rule.MonitorNumber);

            // Map.
            ComboPropertyView<Guid> maps = PropertyControls<ComboPropertyView<Guid>>().First();
			maps.Caption = StringResources.MapSelectorView_Tab_ToolTipTitle;
			// Map items are produced by this callback from the provider's available maps; when
			// none exist, one blank item is added so the combo has an entry.
			maps.EnableNotAllowEmptyValue(() =>
            {
				var items = Source.Provider.MapManager.GetAvailableMaps().Select(m => new ItemDescription { Text = m.Name, Data = m.Id }).ToList();
				if (!items.Any()) items.Add(new ItemDescription { Text = string.Empty, Data = string.Empty });
                maps.SetItems(items);
			});
			maps.SetValue (ref Rule.MapId);

            // The geo view is added only when the rule has a position and no such view exists yet,
            // so this does not add a second view.
            if ((Rule.GeoPosition != null) && CollectionExtensions.IsNullOrEmpty(PropertyControls<GeoPositionPropertyView>()))
            {
                AddPropertyView(typeof(GeoPositionPropertyView), true);
                PropertyControls<GeoPositionPropertyView>().First().Value = Rule.GeoPosition;
            }
        }

        protected override void OnAddParameter(object sender, EventArgs e)
        {
            base.OnAddParameter(sender, e);
            GeoPositionPropertyView geo_pos_view = PropertyControls<GeoPositionPropertyView>().FirstOrDefault();
            if (geo_pos_view == null)
                return;
            // A new geo view on a rule without a position gets a fixed default point with second
            // component 12.
            if (Rule.GeoPosition == null)
                Rule.GeoPosition = new Tuple<PointF, uint>(new PointF(55.752506f, 37.625343f), 12);
            geo_pos_view.Value = Rule.GeoPosition;
        }

        protected override void OnRemoveParameter(object sender, EventArgs e)
        {
            base.OnRemoveParameter(sender, e);
            // After removal this is the remaining geo view's value, or null when none is left.
            Rule.GeoPosition = PropertyControls<GeoPositionPropertyView>().FirstOrDefault()?.Value;
        }

        protected async override Task OnModifiedChanged ()
		{
			await base.OnModifiedChanged ();
            Rule.MapId = PropertyControls<ComboPropertyView<Guid>>().First().Value;
			Rule.Role = PropertyControls<RolePropertyView>().First().Value;
			Rule.ExecuteOnInitiator = PropertyControls<ExecuteOnInitiatorPropertyView>().First().Value;
			Rule.MonitorNumber = PropertyControls<ComboPropertyView<int> >().First().Value;
			// Null when the geo view is absent, which clears the stored position.
			Rule.GeoPosition = PropertyControls<GeoPositionPropertyView>().FirstOrDefault()?.Value;
		}

		protected override object GetChildDataSource (ViewWithProperties view)
		{
			if (Source != null)
			{
				if (view is RolePropertyView)
					return new ComponentPropertyView.ComponentDataSource { SelectAsync = token => GetRolesAsync(token) };
			}
			return base.GetChildDataSource (view);
		}
	}
}
