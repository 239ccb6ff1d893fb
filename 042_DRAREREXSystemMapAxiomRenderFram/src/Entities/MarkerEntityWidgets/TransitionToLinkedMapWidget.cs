/*
 * Shows the linked-map transition icon as a normal or hover image. The hover image and full scale
 * apply whenever the entity is selected or hovered; otherwise the icon uses NORMAL_SCALE times the
 * map's icon scale.
 */
using DRAREREX.Framework.UI.Component;
namespace DRAREREX.System.Map.AxiomRenderFramework.Entities.MarkerEntityWidgets
{
	internal class TransitionToLinkedMapWidget : BaseMarkerEntityWidget<TransitionToLinkedMapMarkerEntity>
	{
		public TransitionToLinkedMapWidget(TransitionToLinkedMapMarkerEntity transitionToLinkedMap)
			: base(transitionToLinkedMap)
		{
		}

		public override void Update()
		{
			Guard.Exec(delegate
			{
				double iconScale = (Entity.IsSelected || Entity.IsHovered) ? 1.0 : NORMAL_SCALE;
				Scale.SetValue(iconScale * Entity.Scene.MapPlane.MapImage.Map.IconScale, LastSelected != Entity.IsSelected, (AnimationCompletedDelegate)null);
				LastSelected = Entity.IsSelected;
				Marker.Image = GetImageName(checkHover());
				Invalidate();
			});
		}

		private string checkHover()
		{
			// Unlike the microphone and speaker widgets, selection alone also picks the hover
			// image.
			if (!Entity.IsSelected && !Entity.IsHovered)
			{
				return STATE_NORMAL;
			}
			return STATE_HOVER;
		}

		protected override string GetImageName(string name)
		{
			return "Map.Entities.TransitionToLinkedMap.TransitionToLinkedMap_" + name + ".svg";
		}
	}
}
