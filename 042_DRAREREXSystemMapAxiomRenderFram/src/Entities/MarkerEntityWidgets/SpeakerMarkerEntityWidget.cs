/*
 * Picks the speaker icon: Off when inactive, Record when broadcasting, and On otherwise, with
 * "_Hover" appended while hovered. For example, a broadcasting, unhovered speaker loads
 * "Map.Entities.Speaker.SpeakerRecord.svg". Selection or hover raises the icon from NORMAL_SCALE
 * to 1.0 times the map's icon scale.
 */
using DRAREREX.Framework.UI.Component;
using DRAREREX.System.Map.AxiomRenderFramework.Entities.IpDeviceEquipment;
namespace DRAREREX.System.Map.AxiomRenderFramework.Entities.MarkerEntityWidgets
{
	internal class SpeakerMarkerEntityWidget : BaseMarkerEntityWidget<SpeakerMarkerEntity>
	{
		private const string STATE_RECORD = "Record";
		public SpeakerMarkerEntityWidget(SpeakerMarkerEntity speaker)
			: base(speaker)
		{
		}

		protected override string GetImageName(string name)
		{
			return "Map.Entities.Speaker.Speaker" + name + ".svg";
		}

		private string getMarkerState()
		{
			// Inactivity is tested first, so an inactive speaker shows Off even while
			// broadcasting.
			if (((DRAREREX.System.Map.Contracts.MarkerStateBase)Entity.State).IsInactive)
			{
				return checkHover(STATE_OFF);
			}
			if (Entity.State.IsBroadcasting)
			{
				return checkHover(STATE_RECORD);
			}
			return checkHover(STATE_ON);
		}

		private string checkHover(string state)
		{
			// Only hover adds the suffix; selection alone enlarges the icon but keeps the plain
			// image.
			if (!Entity.IsHovered)
			{
				return state;
			}
			return state + "_Hover";
		}

		public override void Update()
		{
			Guard.Exec(delegate
			{
				double iconScale = (Entity.IsSelected || Entity.IsHovered) ? 1.0 : NORMAL_SCALE;
				Scale.SetValue(iconScale * Entity.Scene.MapPlane.MapImage.Map.IconScale, LastSelected != Entity.IsSelected, (AnimationCompletedDelegate)null);
				LastSelected = Entity.IsSelected;
				Marker.Image = GetImageName(getMarkerState());
				Invalidate();
			});
		}
	}
}
