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
				// Lpr cars share the Car icon, both animal sizes share Animal, and both human
				// types share the "Man" icon. Types not listed use "Unknown".
				case ObjectType.CarLpr:
					return nameof(ObjectType.Car);

				case ObjectType.Animal:
				case ObjectType.BigAnimal:
					return nameof(ObjectType.Animal);

				case ObjectType.Dog:
					return nameof(ObjectType.Dog);

				case ObjectType.Human:
				case ObjectType.HumanAssault:
					return "Man";

				case ObjectType.Face:
					return "Face";

				case ObjectType.Crowd:
					return nameof(ObjectType.Crowd);

				default:
					return "Unknown";
			}
		}
	}
}
