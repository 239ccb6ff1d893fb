/*
 * Builds the sensor icon name from armed, triggered, pinned and activity parts joined by
 * underscores. It applies the icon at a fixed NORMAL_SCALE times the map's icon scale, so hovering
 * changes the image but not the size. For example, an armed, untriggered, unpinned sensor that is
 * active and neither hovered nor selected loads "Map.Entities.Sensor.Armed_NotTriggered_Unpinned_"
 * plus the base's normal state and ".svg".
 */
using DRAREREX.Framework.UI.Component;
using DRAREREX.System.Map.AxiomRenderFramework.Entities.IpDeviceEquipment;
namespace DRAREREX.System.Map.AxiomRenderFramework.Entities.MarkerEntityWidgets
{
	internal class SensorMarkerEntityWidget : BaseMarkerEntityWidget<SensorMarkerEntity>
	{
		private const string STATE_PINNED = "Pinned";
		private const string STATE_UNPINNED = "Unpinned";
		private const string STATE_TRIGGERED = "Triggered";
		private const string STATE_NOT_TRIGGERED = "NotTriggered";
		private const string STATE_ARMED = "Armed";
		private const string STATE_DISARMED = "Disarmed";
		public SensorMarkerEntityWidget(SensorMarkerEntity sensor)
			: base(sensor)
		{
		}

		protected override string GetImageName(string name)
		{
			return "Map.Entities.Sensor." + name + ".svg";
		}

		private string getMarkerState()
		{
			// The part order must match the image names; two, two, two and three values give
			// twenty-four images.
			return armedState() + "_" + triggeredState() + "_" + pinnedState() + "_" + activeState();
		}

		private string pinnedState()
		{
			if (!Entity.TypedMarker.PinnedState.IsPinned)
			{
				return "Unpinned";
			}
			return "Pinned";
		}

		private string triggeredState()
		{
			if (!Entity.State.IsTriggered)
			{
				return "NotTriggered";
			}
			return "Triggered";
		}

		private string armedState()
		{
			if (!Entity.State.IsArmed)
			{
				return "Disarmed";
			}
			return "Armed";
		}

		private string activeState()
		{
			// Inactivity wins over hover or selection, and a selected sensor uses the hover image.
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

		public override void Update()
		{
			Guard.Exec(delegate
			{
				Scale.SetValue(BaseMarkerEntityWidget<SensorMarkerEntity>.NORMAL_SCALE * Entity.Scene.MapPlane.MapImage.Map.IconScale, LastSelected != Entity.IsSelected, (AnimationCompletedDelegate)null);
				LastSelected = Entity.IsSelected;
				Marker.Image = GetImageName(getMarkerState());
				Invalidate();
			});
		}
	}
}
