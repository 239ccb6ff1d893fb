using Norvivio.Bl.Metadata;
using DRAREREX.BusinessLayer.Contracts.Map;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.Geometry;
using DRAREREX.Framework.UI.GraphicControls.UniversalControls;

namespace DRAREREX.System.Map.AxiomRenderFramework.Entities.MarkerEntityWidgets
{
	internal class TrackingObjectWidget : BaseMarkerEntityWidget<TrackingObjectMarkerEntity>
	{
		public TrackingObjectWidget(TrackingObjectMarkerEntity marker) : base(marker)
		{
			// The icon is chosen once, at construction, so a later change of object type does not
			// change the icon.
			Marker.Image = GetImageName(getObjectTypeName() ?? "");
		}
		public override void Update()
		{
			// Tracking icons are not enlarged on select or hover; they scale only with the map
			// icon scale.
			Guard.Exec(() =>
			{
				Scale.SetValue(NORMAL_SCALE * Entity.Scene.MapPlane.MapImage.Map.IconScale, false);
				Invalidate();
			});
		}

		protected override string GetImageName(string name)
        {
            return "Map.Entities.Tracking." + name + ".svg";
        }

		private string getObjectTypeName()
		{
			switch (Entity.Marker.As<ITrackingObjectMarker>().ObjectType)
			{
				// Vehicles use the Car icon, animals the Animal icon, the robot dog the Dog icon, a
				// human the "Man" icon and a group of humans the Crowd icon. Types not listed use
				// "Unknown".
				case ObjectType.Vehicle:
					return "Car";

				case ObjectType.Animal:
					return nameof(ObjectType.Animal);

				case ObjectType.RobotDog:
					return "Dog";

				case ObjectType.Human:
					return "Man";

				case ObjectType.Face:
					return "Face";

				case ObjectType.GroupOfHumans:
					return "Crowd";

				default:
					return "Unknown";
			}
		}
	}
}
