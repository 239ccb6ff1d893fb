using DRAREREX.BusinessLayer.Contracts.Map;
using DRAREREX.Framework.UI.GraphicControls.CustomUIA;
using DRAREREX.System.Map.Contracts;
using DRAREREX.System.Map.Contracts.CustomUIA;

namespace DRAREREX.System.Map
{
	/// <summary>
	/// UI automation of the map view; the scene builder connects it to the map it shows and the scene drawing it.
	/// </summary>
	public class MapView_UIAProvider : GraphicControl_UIAProvider, IMapView_UIAProvider
	{
		private IMap _map;

		public MapView_UIAProvider(MapView mapView) : base(mapView)
		{
		}

		public void ConnectTo(IMap map, IMapScene scene)
		{
			_map = map;
		}

		protected override void UseThisPropertiesForHelpText()
		{
			base.UseThisPropertiesForHelpText();
			_helpText.AddValue("Map", _map?.Name, false);
		}
	}
}
