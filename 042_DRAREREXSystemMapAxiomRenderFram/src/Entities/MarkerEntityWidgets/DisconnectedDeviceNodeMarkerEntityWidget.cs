/*
 * Marker widget for a disconnected device node: the image is fixed to the disconnected state at
 * construction, and Update only rescales it, full size when selected or hovered, otherwise
 * NORMAL_SCALE, times the map icon scale.
 */
using DRAREREX.Framework.Utility;

namespace DRAREREX.System.Map.AxiomRenderFramework.Entities.MarkerEntityWidgets
{
	internal class DisconnectedDeviceNodeMarkerEntityWidget : BaseMarkerEntityWidget<DeviceNodeMarkerEntity>
	{
		public DisconnectedDeviceNodeMarkerEntityWidget(DeviceNodeMarkerEntity device) : base(device)
		{
			Marker.Image = GetImageName(STATE_DISCONNECTED);
		}

		public override void Update()
		{
			Guard.Exec(() =>
			{
				var scale = Entity.IsSelected || Entity.IsHovered ? 1 : NORMAL_SCALE;
				Scale.SetValue(scale * Entity.Scene.MapPlane.MapImage.Map.IconScale, LastSelected != Entity.IsSelected);
				LastSelected = Entity.IsSelected;
			});
		}

		protected override string GetImageName(string name)
        {
            return "Map.Entities.AcfaDevice." + name + ".svg";
        }
	}
}
