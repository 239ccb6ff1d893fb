/*
 * Draws a cluster of markers as a count widget: CreateSvgWidget returns a ClusterTotalCountWidget
 * holding the cluster's total count, and Update rescales it like other markers and copies the
 * entity's alert flag onto it.
 */
using DRAREREX.BusinessLayer.Contracts.Map;
using DRAREREX.Framework.UI.GraphicControls.UniversalControls;
using DRAREREX.Framework.Utility;

namespace DRAREREX.System.Map.AxiomRenderFramework.Entities.MarkerEntityWidgets
{
	internal class ClusterMarkerWidget : BaseMarkerEntityWidget<ClusterMarkerEntity>
	{
		private const string MARKER_GROUP = "MarkerGroup";

		public ClusterMarkerWidget(ClusterMarkerEntity marker) : base(marker)
		{
			Marker.Image = GetImageName(MARKER_GROUP);
		}

		protected override SvgWidget CreateSvgWidget()
		{
			return new ClusterTotalCountWidget(Entity.Marker.As<IClusterMarker>().TotalCount);
		}

		public override void Update()
		{
			Guard.Exec(() =>
			{
				var scale = Entity.IsSelected || Entity.IsHovered ? 1 : NORMAL_SCALE;
				Scale.SetValue(scale * Entity.Scene.MapPlane.MapImage.Map.IconScale, LastSelected != Entity.IsSelected);
				LastSelected = Entity.IsSelected;

				// The alert flag is set only when Marker really is a count widget; otherwise only
				// scale and redraw happen.
				if (Marker as ClusterTotalCountWidget != null)
					((ClusterTotalCountWidget)Marker).IsAlert = Entity.IsAlert;

				Invalidate();
			});
		}

		protected override string GetImageName(string name)
        {
            return "Map.Entities." + name + ".svg";
        }
	}
}
