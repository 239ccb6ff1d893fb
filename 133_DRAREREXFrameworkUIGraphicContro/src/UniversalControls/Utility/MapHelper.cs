/*
 * Answers whether a component has a marker on maps and builds the show-on-map and add-to-map menu
 * entries. Both entries act through the video monitor view found in the control's root pane. Both
 * builders return false with a null item when their conditions aren't met.
 */
using System.Collections.Generic;
using System.Linq;
using Google.Protobuf;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.Contracts.Map;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.Utility.DependencyInjector;
using DRAREREX.System.Video.Contracts.Controls.Monitor;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls.Utility
{
	public static class MapHelper
	{
		#region public methods
		public static IEnumerable<IMap> GetMaps()
		{
			return ServiceLocator.GetInstance<IBusinessLayerProvider>().MapManager.GetAvailableMaps();
		}

		public static bool IsOnMap<T>(string markerName, IEnumerable<IMap> maps) where T : IMarker
		{
			// A null map list means all available maps; a match is a marker of type T whose
			// ComponentName equals the given name.
			return (maps ?? GetMaps()).Any(map => map.Markers.OfType<T>().Any (marker => marker.ComponentName ==  markerName));
		}

		public static bool IsOnMap(string markerName, IEnumerable<IMap> maps)
		{
			return IsOnMap<IMarker>(markerName, maps);
		}

		public static bool TryCreateShowOnMapMenuItem(string componentName, GraphicControl control, out ItemDescription item)
		{
			// Needs both a monitor to show the marker and a marker on any available map.
			if (tryGetVideoMonitor(control, out IVideoMonitorView monitor) && IsOnMap(componentName, null))
			{
				item = new ItemDescription(StringResources.EquipmentPanel_ShowOnMap, () => monitor.ShowMarkerOnMap(componentName));
				return true;
			}

			item = null;
			return false;
		}

		public static bool TryCreateAddOnMapMenuItem(IEnumerable<string> componentNames, GraphicControl graphicControl, out ItemDescription item)
		{
			var mapManager = ServiceLocator.GetInstance<IBusinessLayerProvider>().MapManager;
			// Offered only while maps are being edited, with a current map and a monitor present.
			if (mapManager.IsEditMode && mapManager.CurrentMap != null && tryGetVideoMonitor(graphicControl, out IVideoMonitorView monitor))
			{
				var maps = new[] { mapManager.CurrentMap };
				// Duplicates and names already on the current map are dropped; the list is fixed
				// when the entry is built, not when it is clicked.
				var names = componentNames.Distinct().Where(x => !IsOnMap(x, maps)).ToList();
				if (names.Any())
				{
					item = new ItemDescription(StringResources.MenuItem_AddToMap, () => names.ForEach(x => monitor.AddMarkerOnMap(x)));
					return true;
				}
			}

			item = null;
			return false;
		}

		#endregion

		#region private methods

		private static bool tryGetVideoMonitor(GraphicControl control, out IVideoMonitorView monitor)
		{
			// A null control or root pane yields no monitor and false.
			monitor = (control?.GetRootPane()?.Controls.FindControl(ctrl => ctrl is IVideoMonitorView)) as IVideoMonitorView;
			return monitor != null;
		}
		#endregion
	}
}
