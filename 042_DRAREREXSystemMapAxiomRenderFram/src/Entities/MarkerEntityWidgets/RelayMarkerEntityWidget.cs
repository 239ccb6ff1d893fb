/*
 * Builds the relay icon name from three parts: pinned state, relay on or off, and activity. It
 * applies the icon at a fixed NORMAL_SCALE times the map's icon scale. For example, a pinned,
 * switched-on, hovered relay loads "Map.Entities.Relay.Pinned_Relay_On_" followed by the base's
 * hover state and ".svg".
 */
using DRAREREX.Framework.UI.Component;
using DRAREREX.System.Map.AxiomRenderFramework.Entities.IpDeviceEquipment;
namespace DRAREREX.System.Map.AxiomRenderFramework.Entities.MarkerEntityWidgets
{
	internal class RelayMarkerEntityWidget : BaseMarkerEntityWidget<RelayMarkerEntity>
	{
		private const string RELAY = "Relay";
		private const string STATE_PINNED = "Pinned";
		private const string STATE_UNPINNED = "Unpinned";
		public RelayMarkerEntityWidget(RelayMarkerEntity relay)
			: base(relay)
		{
		}

		protected override string GetImageName(string name)
		{
			return "Map.Entities.Relay." + name + ".svg";
		}

		private string getMarkerState()
		{
			// Three parts with two, two and three values mean twelve distinct images must exist.
			return pinnedState() + "_" + relayState() + "_" + activeState();
		}

		private string activeState()
		{
			// Inactivity overrides hover and selection, and selection counts as hover.
			if (!((DRAREREX.System.Map.Contracts.MarkerStateBase)Entity.State).IsInactive)
			{
				if (!Entity.IsHovered && !Entity.IsSelected)
				{
					return STATE_NORMAL;
				}
				return STATE_HOVER;
			}
			return STATE_INACTIVE;
		}

		private string pinnedState()
		{
			if (!Entity.TypedMarker.PinnedState.IsPinned)
			{
				return "Unpinned";
			}
			return "Pinned";
		}

		private string relayState()
		{
			if (!Entity.State.IsTurnedOn)
			{
				return "Relay_Off";
			}
			return "Relay_On";
		}

		public override void Update()
		{
			Guard.Exec(delegate
			{
				Scale.SetValue(BaseMarkerEntityWidget<RelayMarkerEntity>.NORMAL_SCALE * Entity.Scene.MapPlane.MapImage.Map.IconScale, LastSelected != Entity.IsSelected, (AnimationCompletedDelegate)null);
				LastSelected = Entity.IsSelected;
				Marker.Image = GetImageName(getMarkerState());
				Invalidate();
			});
		}
	}
}
