/*
 * Picks the microphone icon from the entity's state: Off when inactive, Play when busy, and On
 * otherwise, with "_Hover" appended while hovered. For example, a busy, hovered microphone loads
 * "Map.Entities.Microphone.MicrophonePlay_Hover.svg". Selection or hover raises the icon from
 * NORMAL_SCALE to 1.0 times the map's icon scale.
 */
using DRAREREX.Framework.UI.Component;
using DRAREREX.System.Map.AxiomRenderFramework.Entities.IpDeviceEquipment;
namespace DRAREREX.System.Map.AxiomRenderFramework.Entities.MarkerEntityWidgets
{
	internal class MicrophoneMarkerEntityWidget : BaseMarkerEntityWidget<MicrophoneMarkerEntity>
	{
		private const string STATE_PLAY = "Play";
		public MicrophoneMarkerEntityWidget(MicrophoneMarkerEntity microphone)
			: base(microphone)
		{
		}

		protected override string GetImageName(string state)
		{
			return "Map.Entities.Microphone.Microphone" + state + ".svg";
		}

		private string getMarkerState()
		{
			// Inactivity is tested first, so an inactive microphone shows Off even while busy.
			if (((DRAREREX.System.Map.Contracts.MarkerStateBase)Entity.State).IsInactive)
			{
				return checkHover(STATE_OFF);
			}
			if (Entity.State.IsBusy)
			{
				return checkHover(STATE_PLAY);
			}
			return checkHover(STATE_ON);
		}

		private string checkHover(string state)
		{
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
				// The second argument is true only when selection changed since the previous
				// Update.
				Scale.SetValue(iconScale * Entity.Scene.MapPlane.MapImage.Map.IconScale, LastSelected != Entity.IsSelected, (AnimationCompletedDelegate)null);
				LastSelected = Entity.IsSelected;
				Marker.Image = GetImageName(getMarkerState());
				Invalidate();
			});
		}
	}
}
