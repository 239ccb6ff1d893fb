/*
 * Builds the edit-mode context menu of the map scene and turns each chosen item into a request
 * event for subscribers, carrying the map-relative position of the click or the Id of the clicked
 * plane's map. Show records the plane and the click position, fills the menu and displays it.
 * SetAvailableEquipment supplies the sensor and relay lists and computes the transition targets.
 * CreateMenuItems calls Any() on all three of them whenever edit mode is on and a current map
 * exists, so SetAvailableEquipment has to run before such a menu is built.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Collections.Generic;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts.GraphicControls.ContextMenu;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.DependencyInjector;
using DRAREREX.System.Map.AxiomRenderFramework.Entities;
using DRAREREX.System.Map.Contracts;
using DRAREREX.System.Video.Contracts.Controls.Monitor;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Map;
using DRAREREX.BusinessLayer.Contracts.Domain.Component;
using DRAREREX.Framework.UI.LocalizableResources;
using Axiom.Math;

namespace DRAREREX.System.Map.AxiomRenderFramework
{
	internal partial class MapSceneContextMenuProcessor : BaseContextMenuProcessor, IMapSceneContextMenuProcessor
	{
		#region Private Fields

		/// <summary>
		/// These three collections are replaced together by SetAvailableEquipment and only read
		/// while building menu items.
		/// </summary>
		private IEnumerable<IRay> _sensorCollection;
		private IEnumerable<IRelay> _relayCollection;
		private IEnumerable<IMap> _mapCollection;
		private readonly IObjectNamingService _namingService;
		private readonly IMapManager _mapManager;
		/// <summary>
		/// Captured in Show. Every add request uses it, so it always refers to the click that last
		/// opened the menu.
		/// </summary>
		private Vector3 _mouseClickMapRelativePosition;
		/// <summary>
		/// Remove, add-child and add-parent requests all send this plane's map Id rather than
		/// re-reading the current map.
		/// </summary>
		private MapImagePlane _plane;

		#endregion // Private Fields

		#region Events

		public event KeyValueDataEventHandler<string, Vector3> RequestToAddCamera;

		public event KeyValueDataEventHandler<Guid, Vector3> RequestToAddTransitionToMap;

		public event KeyValueDataEventHandler<String, Vector3> RequestToAddSensor;

		public event KeyValueDataEventHandler<String, Vector3> RequestToAddRelay;

		public event DataEventHandler<Guid> RequestToRemoveMap;

		public event KeyValueDataEventHandler<Guid, Vector3> RequestToAddMap;

		public event KeyValueDataEventHandler<Guid, Vector3> RequestToAddMapParent;

		public event EventHandler RequestToChangeMapImageProperties;

		public event DataEventHandler<Vector3> RequestToAddRegion;

		public event DataEventHandler<Vector3> RequestToAddVirtualObject;

		#endregion // Events

		#region Properties

		protected MapScene MapScene { get; set; }

		#endregion // Properties

		#region Constructors

		public MapSceneContextMenuProcessor(IContextMenu contextMenu, IVideoMonitorView videoMonitorView,
			IUIControlsFactory controlsFactory, MapScene mapScene, IMapManager mapManager, IBusinessLayerProvider businessLayerProvider)
			: base(contextMenu, videoMonitorView, controlsFactory)
		{
			_namingService = Guard.ArgumentNotNull(
				ServiceLocator.GetInstance<IObjectNamingService>(), "ObjectNamingService");
			_mapManager = Guard.ArgumentNotNull(mapManager, "MapManager");
			Guard.ArgumentNotNull(businessLayerProvider, "BusinessLayerProvider");

			MapScene = Guard.ArgumentNotNull(mapScene, "mapScene");
		}

		#endregion // Constructors

		#region Public Methods

		/// <summary>
		/// When there is no root pane, this returns before storing the plane and position, so the
		/// values from the previous call stay in place.
		/// </summary>
		public void Show(Point location, Vector3 mapRelativePosition, MapImagePlane plane)
		{
			IBaseRootPane rootPane = VideoMonitorView.GetRootPane();

			if (rootPane == null) return;

			_plane = plane;
			_mouseClickMapRelativePosition = mapRelativePosition;

			FillContextMenu(null);

			ShowContextMenu(location, rootPane);
		}

		public void SetAvailableEquipment(IEnumerable<IRay> sensorCollection, IEnumerable<IRelay> relayCollection)
		{
			_sensorCollection = sensorCollection;

			_relayCollection = relayCollection;

			// The result is a deferred LINQ query. It reads CurrentMap each time it is enumerated,
			// not once here.
			_mapCollection = getAvailableMapsForTransition();

			RefillContextMenuIfVisible();
		}

		public override void CreateMenuItems(IList<IMenuItem> menuItems)
		{
			// Outside edit mode the menu stays empty.
			if (IsEditMode)
			{
				// Transition, equipment, remove, properties and debug items depend on a current
				// map. The add-map and add-child items further down are added even without one.
				if (isCurrentMapExist())
				{
					if (_mapCollection.Any())
						menuItems.Add(createAndFillMapSelectionMenuItem());

					if (_sensorCollection.Any())
						menuItems.Add(createAndFillSensorSelectionMenuItem());

					if (_relayCollection.Any())
						menuItems.Add(createAndFillRelaySelectionMenuItem());

					menuItems.Add(CreateMenuItem(StringResources.MapSelectorView_Tab_DeleteButton_ToolTipTitle,
						removeMapMenuItem_Click));

					menuItems.Add(CreateMenuItem(StringResources.MenuItem_MapImagePropertiesText,
						mapImagePropertiesMenuItem_Click));

					if (MapScene.DEBUG_MAPS)
					{
						menuItems.Add(CreateMenuItem("Add region", addRegionClick));
						menuItems.Add(CreateMenuItem("Add virtual object", addVirtualObjectClick));
					}
				}

				// The same handler serves both items. The flag picks the parent Id: the plane's
				// map for a child map, Guid.Empty for a top-level map.
				menuItems.Add(CreateMenuItem(StringResources.MapSelectorView_MapAddButton_ToolTipTitle, item => addMapMenuItem_Click(item, false)));
				menuItems.Add(CreateMenuItem(StringResources.AddChildMapButton, item => addMapMenuItem_Click(item, true)));

				// The add-parent item appears only if at least one map in the collection could
				// take the current map as its child.
				if (isCurrentMapExist() && _mapManager.MapCollection.Maps.Any(map => _mapManager.CurrentMap.IsEligibleAsChildFor(map)))
				{
					menuItems.Add(CreateMenuItem(StringResources.AddParentMapButton, addMapParentMenuItem_Click));
				}
			}
		}

		#endregion // Public Methods

		#region Private Methods

		private Boolean isCurrentMapExist()
		{
			return _mapManager.CurrentMap != null;
		}

		private IEnumerable<IMap> getAvailableMapsForTransition()
		{
			// The current map is excluded from the results, so the transition submenu never offers
			// the map being edited. Enumerating this while CurrentMap is null would throw, which
			// is why it is only enumerated under the current-map check.
			return _mapManager.GetAvailableMaps().Where(map => map.Id != _mapManager.CurrentMap.Id);
		}

		private IMenuItem createAndFillSensorSelectionMenuItem()
		{
			IMenuItem menuItem = CreateMenuItem(StringResources.MenuItem_AddSensor);
			fillEquipmentSubMenu(menuItem, sensorMenuItem_Click, _sensorCollection);
			return menuItem;
		}

		private IMenuItem createAndFillRelaySelectionMenuItem()
		{
			IMenuItem menuItem = CreateMenuItem(StringResources.MenuItem_AddRelay);
			fillEquipmentSubMenu(menuItem, relayMenuItem_Click, _relayCollection);
			return menuItem;
		}

		private void sensorMenuItem_Click(IMenuItem item)
		{
			// The item's Tag, set when the equipment submenu was filled, is passed on as a string
			// key together with the click position.
			CallHelper.Call(RequestToAddSensor, this, item.Tag.ToString(), _mouseClickMapRelativePosition);
		}

		private void relayMenuItem_Click(IMenuItem item)
		{
			CallHelper.Call(RequestToAddRelay, this, item.Tag.ToString(), _mouseClickMapRelativePosition);
		}

		private void removeMapMenuItem_Click(IMenuItem item)
		{
			// The check is made on the manager's current map, but the Id sent is the one taken
			// from the plane recorded in Show.
			if (_mapManager.CurrentMap != null)
			{
				CallHelper.Call(RequestToRemoveMap, this, _plane.Map.Id);
			}
		}

		private void addMapMenuItem_Click(IMenuItem item, Boolean childMap)
		{
			CallHelper.Call(RequestToAddMap,
				this, childMap ? _plane.Map.Id : Guid.Empty, _mouseClickMapRelativePosition);
		}

		private void addMapParentMenuItem_Click(IMenuItem item)
		{
			CallHelper.Call(RequestToAddMapParent, this, _plane.Map.Id, _mouseClickMapRelativePosition);
		}

		private void mapImagePropertiesMenuItem_Click(IMenuItem item)
		{
			CallHelper.Call(this, RequestToChangeMapImageProperties);
		}

		private void addRegionClick(IMenuItem item)
		{
			CallHelper.Call(RequestToAddRegion, this, _mouseClickMapRelativePosition);
		}

		private void addVirtualObjectClick(IMenuItem item)
		{
			CallHelper.Call(RequestToAddVirtualObject, this, _mouseClickMapRelativePosition);
		}

		private IMenuItem createAndFillMapSelectionMenuItem()
		{
			IMenuItem menuItem = CreateMenuItem(StringResources.MenuItem_AddTransitionToMap);
			foreach (IMap map in _mapCollection)
			{
				// Each submenu item is attached to the parent item and tagged with its map's Guid,
				// which the click handler converts back.
				CreateMenuItem(map.Name, transitionToMapMenuItem_Click, menuItem, map.Id);
			}
			return menuItem;
		}

		private void transitionToMapMenuItem_Click(IMenuItem item)
		{
			// Tag.ToString() followed by new Guid(...) turns the tag back into the Guid stored for
			// this item.
			CallHelper.Call(RequestToAddTransitionToMap, this, new Guid(item.Tag.ToString()), _mouseClickMapRelativePosition);
		}

		#endregion // Private Methods
	}
}
