/*
 * Embeds a rendered map scene in the video monitor view and switches it between four display
 * modes: layout only, map with layout, map only and camera immersion. The constructor hooks the
 * toolbar, the map button and the monitor view. It also subscribes to every root's camera and ACFA
 * collections, so markers appear and vanish as components come and go. Initialize must run before
 * any map is set, because it creates the scene, the context menus, the scene builder and the
 * immersion controller. SetMap picks the per-layout arrangement and loads the map into the
 * surface; the surface's MapSet event then starts a cancellable asynchronous scene build, after
 * which pending layout settings are applied. Only one mode-state object is live at a time; it
 * either animates to its mode (Transit) or jumps to it (Apply).
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using Norvivio.Bl.Events;
using Norvivio.Bl.Security;
using DynamicData;
using DynamicData.Kernel;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.BusinessLayer.Contracts.Domain;
using DRAREREX.BusinessLayer.Contracts.Domain.Component;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.Contracts.Map;
using DRAREREX.BusinessLayer.Model.Map;
using DRAREREX.BusinessLayer.Utility;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.UI.Component.Map;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.Controllers;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.ArchivePanel;
using DRAREREX.Framework.UI.Contracts.GraphicControls.ArchivePanel.SearchFragments;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button.SlideButtonContainer;
using DRAREREX.Framework.UI.Contracts.GraphicControls.ContextMenu;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Zoom;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;
using DRAREREX.Framework.UI.Contracts.Map;
using DRAREREX.Framework.UI.Contracts.Zoom;
using DRAREREX.Framework.UI.GraphicControls;
using DRAREREX.Framework.UI.GraphicControls.MapToolbar;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.DependencyInjector;
using DependencyInjector = DRAREREX.Framework.Utility.DependencyInjector;
using DRAREREX.System.Map.AxiomRenderFramework.Entities;
using DRAREREX.System.Map.AxiomRenderFramework.MapViewModeStates;
using DRAREREX.System.Map.Contracts;
using DRAREREX.System.Map.Contracts.Entities;
using DRAREREX.System.Video.Contracts.Controllers;
using DRAREREX.System.Video.Contracts.Controllers.Monitor;
using DRAREREX.System.Video.Controls.Monitor;
using Axiom.Math;
using ILayout=DRAREREX.BusinessLayer.Contracts.LogicalObjects.ILayout;

namespace DRAREREX.System.Map.AxiomRenderFramework
{
	/// <summary>
	/// Implements IMapViewController over an Axiom render engine. Its virtual members
	/// (PostInitialize, CreateNewMap, AddMarkerAsync, RemoveMarker, CreateMapWithMarker,
	/// FillMarkerContextMenu, SetArrangementValue, PostDispose) are empty or minimal here, so
	/// derived controllers can add editing and persistence behaviour.
	/// </summary>
	public class ControllableMapViewController : IMapViewController, IDisposable
	{
		/// <summary>
		/// Video transparency for a map mode when the arrangement stores none for that mode;
		/// layout-only mode uses 1.0 instead, see getDefaultVideoTransparency.
		/// </summary>
		private const float DEFAULT_VIDEO_TRANSPARENCY = 0.7f;
		/// <summary>
		/// The icon-size slider has positions 0..ICON_SCALE_STEPS, mapped linearly onto icon scales
		/// MIN_ICON_SCALE..DEFAULT_ICON_SCALE, so each step is (1.0 - 0.4) / 4 = 0.15; slider
		/// position 2 gives 0.4 + 2 * 0.15 = 0.7.
		/// </summary>
		private const int ICON_SCALE_STEPS = 4;
		private const double MIN_ICON_SCALE = 0.4;
		private const double DEFAULT_ICON_SCALE = 1.0;

		/// <summary>
		/// Map chosen by callers through SetMap; may be null, in which case the lazily created null
		/// map is what the surface shows (_displayedMap).
		/// </summary>
		private IMap _specifiedMap;
		/// <summary>
		/// Per layout-and-map view settings (zoom, position, toggles, transparency per mode,
		/// change-bar position); the MapArrangement property never hands out null.
		/// </summary>
		private MapArrangement _mapArrangement = new MapArrangement();

		public readonly MapManager MapManager;
		public readonly IBusinessLayerProvider BusinessLayerProvider; // For inherited classes
		private IConfigurationManager _configurationManager;
		private readonly MapToolbarManager MapToolbarManager;
		/// <summary>
		/// Current mode-state object; null until the first mode is set, and MapViewMode then
		/// reports LayoutOnly. Replaced and disposed by setMapViewModeState.
		/// </summary>
		private AbstractMapViewModeState _sceneMapViewModeState;

		protected MapSceneBuilder MapSceneBuilder;

		/// <summary>
		/// Created in the constructor but only initialized in Initialize; disposed and set to null
		/// in Dispose.
		/// </summary>
		private IMapRenderEngine _engine;
		internal MapScene Scene;

		private readonly IMapAnimationSettings _animationSettings;

		internal VideoCameraContextMenuProcessor VideoCameraContextMenuProcessor;
		protected IMarkerEntityContextMenuProcessor SensorContextMenuProcessor;
		protected IRelayContextMenuProcessor RelayContextMenuProcessor;
		private IClusterContextMenuProcessor _clusterContextMenuProcessor;
		internal MapSceneContextMenuProcessor MapSceneContextMenuProcessor;
		internal MarkerEntityContextMenuProcessor MarkerContextMenuProcessor;

		protected IMap NullMap;
		/// <summary>
		/// Map actually loaded into the surface: SpecifiedMap, or the null map when SpecifiedMap is
		/// null.
		/// </summary>
		private IMap _displayedMap;
		private bool _isInitialized;
		/// <summary>
		/// One source per scene build; cancelled and replaced by each new build, by setDisplayedMap
		/// and by disposal through _cleanUp.
		/// </summary>
		private CancellationTokenSource _buildMapSceneCts;
		/// <summary>
		/// When true, re-applying the layout that is already shown still re-applies its mode and
		/// arrangement (see isLayoutChanged).
		/// </summary>
		protected bool SetMapViewModeAndArrangementFromSameLayout = true;
		private AutoZoomOnAlert _autoZoomOnAlert;
		private bool _autoZoomOnAlertEnabled;
		/// <summary>
		/// One-shot callback run after the next MapSet once the scene build has finished; cleared
		/// on success and on MapSetFailed.
		/// </summary>
		private Action _actionOnMapSet;
		private MarkerEntityDragDropManager _markerEntityDragDropManager;
		/// <summary>
		/// Pending request flags. The arrangement flag survives until postBuildMapScene consumes
		/// it; the scene and button flags make setMapViewModeFromLayout keep the scene's mode
		/// instead of the layout's.
		/// </summary>
		private bool _applyArrangementFromLayoutRequested;
		private bool _applyMapViewModeFromSceneRequested;
		private bool _applyMapViewModeFromMapButtonRequested;
		private IMapGeocodingController _mapGeocodingController;
		/// <summary>
		/// Holds the Rx collection subscriptions, the bookmark-list subscription and the build
		/// cancellation; disposed first in Dispose so no marker callback runs during teardown.
		/// </summary>
		private readonly CompositeDisposable _cleanUp = new CompositeDisposable();
		private MapZoomIndicatorPresenter _mapZoomIndicatorPresenter;

		/// <summary>
		/// Needs the concrete MapManager and MapToolbarManager types: the as-casts give null for
		/// other implementations and that null is passed to ArgumentNotNull. The engine is
		/// constructed here but the scene does not exist until Initialize.
		/// </summary>
		public ControllableMapViewController(IBaseFormController formController, IMapToolbarManager mapToolbarManager)
		{
			FormController = formController.ArgumentNotNull(nameof(formController));
			MarkerControllers = new Dictionary<string, IMarkerController>();

			BusinessLayerProvider = DependencyInjector.ServiceLocator.GetInstance<IBusinessLayerProvider>();
			_configurationManager = BusinessLayerProvider.MainConfigurationManager;
			// Smooth-motion option seeds the animation settings; onUIOptionsChanged updates the
			// same object later, so the engine, states and immersion controller that share it see
			// the change.
			_animationSettings = new MapAnimationSettings {IsAnimationEnabled = _configurationManager.UIOptions.IsSmoothMotionAllowed};
			_engine = new AxiomMapRenderEngine(MapSystemFactory, FormController.RenderingContext, _animationSettings);

			MapManager = (DependencyInjector.ServiceLocator.GetInstance<IMapManager>() as MapManager)
				.ArgumentNotNull("mapManager");

			MapToolbarManager = (mapToolbarManager as MapToolbarManager)
				.ArgumentNotNull(nameof(mapToolbarManager));

			MapToolbarManager.MapToolbarAppearanceAnimationTime = _animationSettings.MapSlideAnimationTime;

			// The icon-size slider is deliberately not hooked here: OnMapChanged hooks it only
			// after it has written the slider value for a non-null map, and onMapChanging unhooks
			// it, so programmatic slider updates never rescale icons.
			MapToolbar.VideoTransparencySlider.ValueChanged += mapToolbar_VideoTransparencyChanged;

			MapToolbar.ButtonThumbnail3d.Click += mapToolbar_Thumbnail3dOnOffClicked;
			MapToolbar.ButtonLabel.Click += mapToolbar_LabelOnOffClicked;
			MapToolbar.ButtonBlink.Click += mapToolbar_BlinkOnOffClicked;
			MapToolbar.ButtonSwitchLayouts.Click += mapToolbar_SwitchLayoutsClicked;
			MapToolbar.ButtonShowOnlyOnlineCameras.Click += mapToolbar_SwitchDisplayOfflineCamerasClicked;
			MapToolbar.ButtonTopView.CheckedChanged += mapToolbar_TopViewOnCheckedChanged;

			SetMapViewModeAndArrangementFromSameLayout = true;

			// Click toggles map-and-layout, MaxClick goes to map-only and MinClick to layout-only;
			// the monitor view can raise the same toggle request.
			MapButton.Click += toggleMapRequest;
			MapButton.MaxClick += mapButton_MaxClick;
			MapButton.MinClick += mapButton_MinClick;
			VideoMonitorView.ToggleMapRequest += toggleMapRequest;
			VideoMonitorView.ToggleMapTo2DRequest += videoMonitorView_ToggleMapTo2DRequest;
			VideoMonitorView.ShowMarkerOnMapRequested += onShowMarkerOnMapRequested;
			VideoMonitorView.EnterImmersionForCameraRequested += onEnterImmersionForCameraRequested;
			VideoMonitorView.MonitorZoomController.ZoomProcessStarted += monitorZoomController_ZoomProcessStarted;

			// For each root, watches its camera collection for Add and Remove only, marshalled
			// onto the main thread. A removed camera loses its marker and the equipment markers
			// that name it as parent; an added camera gets them created, which only happens once
			// the scene is built.
			_cleanUp.Add(new CompositeDisposable(
				BusinessLayerProvider.RootCollection.Roots
					.Connect()
					.SubscribeMany(r => r.DomainComponentCollections.Cameras
						.Connect()
						.WhereReasonsAre(ChangeReason.Remove, ChangeReason.Add)
						.ObserveOnMain()
						.Subscribe(changes =>
						{
							foreach (var change in changes)
							{
								string cameraName = change.Current.Name;
								if (change.Reason == ChangeReason.Remove)
								{
									RemoveMarkerFromMapScene(cameraName);
									RemoveEquipmentMarkersForParent(cameraName);
								}
								else if (change.Reason == ChangeReason.Add)
								{
									CreateCameraMarkerOnMap(cameraName, change.Current);
									CreateEquipmentMarkersForParent(cameraName, change.Current);
								}
							}
						}, ex => Log.Error(ex))
					).Subscribe(_ => { }, ex => Log.Error(ex))));

			// Same pattern for ACFA components. Removals are handled first, then all additions
			// without an existing marker controller are passed as one batch, so visualizations are
			// preloaded once per domain.
			_cleanUp.Add(new CompositeDisposable(
				BusinessLayerProvider.RootCollection.Roots
					.Connect()
					.SubscribeMany(r => r.DomainComponentCollections.AcfaComponents
						.Connect()
						.WhereReasonsAre(ChangeReason.Remove, ChangeReason.Add)
						.ObserveOnMain()
						.Subscribe(changes =>
						{
							changes
								.Where(x => x.Reason == ChangeReason.Remove)
								.ForEach(x => RemoveMarkerFromMapScene(x.Current.Name));

							var acfaAdapters = changes
								.Where(x => x.Reason == ChangeReason.Add && !MarkerControllers.ContainsKey(x.Current.Name))
								.Select(x => x.Current)
								.ToArray();

							CreateAcfaMarkerOnMapAsync(acfaAdapters);
						}, ex => Log.Error(ex))
					).Subscribe(_ => { }, ex => Log.Error(ex))));

			// Disposing _cleanUp also cancels an in-flight scene build.
			_cleanUp.Add(Disposable.Create(cancelBuildMapScene));
		}

		public event DataEventHandler<IMap> MapChanging;

		public event EventHandler MapChanged;

		public event DataEventHandler<ILayout> LayoutChanging;

		public event DataEventHandler<ISecuredZoneProxy> CameraAdapterZoneArmedStateChanged;

		/// <summary>
		/// Set false in setMapToMapSurface before each map load and true only after a build
		/// completes without cancellation.
		/// </summary>
		public bool IsMapSceneBuilt { get; private set; }

		private ILogger Log => DRAREREX.Framework.BaseUtils.Logging.Log.WithContext(this);

		/// <summary>
		/// Falls back to the empty-layout constant when no layout has been applied yet.
		/// </summary>
		protected Guid CurrentLayoutId => Layout?.LayoutGuid ?? StandardLayoutId.XKRATOR_EMPTY_GUID;

		/// <summary>
		/// Guid.Empty when no map is specified; setMapArrangement then uses a fresh arrangement.
		/// </summary>
		protected Guid SpecifiedMapId => SpecifiedMap?.Id ?? Guid.Empty;
		protected IMapSystemFactory MapSystemFactory => DependencyInjector.ServiceLocator.GetInstance<IMapSystemFactory>();
		protected IUIControlsFactory ControlsFactory => FormController.ControlsFactory;
		private ISlideButtonContainer MapButton => FormController.MapButton;
		protected bool IsEditMode => MapManager.IsEditMode;

		public MapViewMode MapViewMode => _sceneMapViewModeState?.MapViewMode ?? MapViewMode.LayoutOnly;

		/// <summary>
		/// Order matters: MapChanging is raised and the icon slider unhooked, then the map is
		/// stored, because setMapZoomDragCapability and setMapArrangement read SpecifiedMap and
		/// SpecifiedMapId; OnMapChanged then syncs the slider to the new map and raises MapChanged.
		/// </summary>
		public IMap SpecifiedMap
		{
			get => _specifiedMap;
			private set
			{
				onMapChanging(value);
				_specifiedMap = value;
				setMapZoomDragCapability();
				setMapArrangement();
				OnMapChanged();
			}
		}

		public ILayout Layout { get; private set; }

		/// <summary>
		/// Возвращает текущее положение полосы, в пикселях
		/// </summary>
		public int ChangeBarYPosition => MathHelper.Round(((Scene != null && Scene.Height != 0 ? Scene.SizeInPixels.Height : VideoMonitorView.Height) * Scene?.ChangeBarYPosition) ?? 0);

		public VideoMonitorView VideoMonitorView => FormController.VideoMonitorView as VideoMonitorView;
		public IMonitorController MonitorController => FormController.MonitorController;

		public event EventHandler ChangeBarYPositionChanged;

		public ImmersionModeController ImmersionModeController { get; private set; }
		IImmersionModeController IMapViewController.ImmersionModeController => ImmersionModeController;

		public IDictionary<string, IMarkerController> MarkerControllers { get; }

		public IBaseFormController FormController { get; }

		protected MapToolbar MapToolbar => MapToolbarManager.MapToolbar as MapToolbar;

		/// <summary>
		/// The getter recreates a default if the field is null and the setter replaces null with a
		/// new arrangement, so callers can always dereference it.
		/// </summary>
		public MapArrangement MapArrangement
		{
			get => _mapArrangement ?? (_mapArrangement = new MapArrangement());
			set => _mapArrangement = value ?? new MapArrangement();
		}

		public int DefaultMapZoom => SpecifiedMap?.Zoom ?? 0;

		public PointF DefaultMapPosition => SpecifiedMap?.Position ?? PointF.Empty;

		/// <summary>
		/// Runs once; later calls return at once. The engine must be initialized before its render
		/// target is attached and its scene read. Context menus are created before the builder,
		/// which takes their processors, and PostInitialize creates the zoom indicator that
		/// SetMap's disable and enable steps use, so SetMap must not be called before this method.
		/// </summary>
		public void Initialize()
		{
			if (_isInitialized) return;

			_engine.Initialize();

			_engine.RenderTarget.Attach(VideoMonitorView.MapView);

			Scene = _engine.Scene as MapScene;
			Scene.IsMapViewVisible = VideoMonitorView.MapView.IsVisible;
			(VideoMonitorView.MapView as IMapSceneView).SetMapScene(Scene, MapManager);
			Scene.ParentObject = VideoMonitorView.MapView;

			SubscribeToMapScene();
			InitializeContextMenu();

			createMapSceneBuilder();

			SubscribeToView();

			MonitorController.LayoutApplied += monitorController_LayoutApplied;
			_configurationManager.ConfigurationChanged += configurationManager_ConfigurationChanged;

			// Shares the scene, monitor controller and animation settings; its ActivatedChanged
			// restores the mode that preceded immersion.
			ImmersionModeController = new ImmersionModeController(Scene, MonitorController,
				VideoMonitorView, MapSystemFactory, ControlsFactory, _animationSettings);
			ImmersionModeController.ActivatedChanged += immersionModeController_ActivatedChanged;

			BusinessLayerProvider.RootCollection.MainRootChanged += rootCollection_MainRootChanged;

			UpdateMapButtonVisibility();

			// Binds address search to the toolbar's filter box; results move the surface via
			// moveMapToMapPlace.
			_mapGeocodingController = MapSystemFactory.CreateMapGeocodingController(
				MapToolbar.AddressTextBox.FilterBox, Scene.MapSurface, global::System.Drawing.ContentAlignment.TopLeft);
			_mapGeocodingController.MoveToMapPlace += mapGeocodingController_MoveToMapPlace;
			_mapGeocodingController.RemoveMapPlace += mapGeocodingController_RemoveMapPlace;

			PostInitialize();

			_isInitialized = true;
		}

		/// <summary>
		/// Does nothing after disposal. The layout-arrangement request is OR-ed in, so it stays
		/// pending until a finished build consumes it even when this call does not reload. A reload
		/// happens when the map differs by Equals, or when ForceMapReload is set with a non-null
		/// map; SetMap(null, force) with no current map does nothing.
		/// </summary>
		public void SetMap(IMap map, SetMapOptions options = default)
		{
			if (_isDisposed) return;

			_applyArrangementFromLayoutRequested |= options.ApplyArrangementFromLayout;

			if (options.ForceMapReload && map != null || !Equals(SpecifiedMap, map))
			{
				// Immersion belongs to one camera on one map, so it is left before the map
				// changes.
				ImmersionModeController?.SwitchOffImmersionMode(false);

				SpecifiedMap = map;
				MapManager.AddChildren(SpecifiedMap);

				setCopyright();

				// Cancels any build, disables manipulation and starts loading; the rest continues
				// in mapSurface_MapSet.
				setDisplayedMap();

				// Overwritten rather than OR-ed; setMapViewModeFromLayout reads it once and clears
				// it.
				_applyMapViewModeFromSceneRequested = options.ApplyMapViewModeFromScene;

				applyMapArrangement();
			}
		}

		/// <summary>
		/// Only for a layout that asks for a map mode while the surface's providers are not
		/// started; shows the loading state until a build completes.
		/// </summary>
		public void OpenMapIfRequired()
		{
			if (Layout != null && Layout.MapViewMode != MapViewMode.LayoutOnly && !Scene.MapSurface.IsStarted)
			{
				startLoadingAnimation();
				Scene.SwitchToMapMode(Layout.MapViewMode);
			}
		}

		public virtual void CreateNewMap(Guid parentMap, PointF relativePosition)
		{
		}

		public void StopEditingCurrentImmersionLinkPoint()
		{
			ImmersionModeController?.StopEditingCurrentLinkPoint();
		}

		private bool _isDisposed;
		
		/// <summary>
		/// Acts only on an initialized, not yet disposed instance. Subscriptions go first, then the
		/// virtual PreDispose, then event unhooking; the mode state is disposed before the engine,
		/// and Scene is nulled so enableMapManipulations returns early afterwards.
		/// </summary>
		public virtual void Dispose()
		{
			if (_isDisposed || !_isInitialized) return;

			_cleanUp.Dispose();

			PreDispose();

			BusinessLayerProvider.RootCollection.MainRootChanged -= rootCollection_MainRootChanged;
			MonitorController.LayoutApplied -= monitorController_LayoutApplied;
			_configurationManager.ConfigurationChanged -= configurationManager_ConfigurationChanged;

			UnsubscribeFromView();
			UnsubscribeFromContextMenu();
			UnsubscribeFromMapScene();

			ImmersionModeController.SwitchOffImmersionMode(false);

			safeDeactivateMapViewModeState();
			_sceneMapViewModeState = null;

			_engine.Dispose();
			_engine = null;
			Scene = null;

			PostDispose();

			_isInitialized = false;
			_isDisposed = true;
		}

		/// <summary>
		/// Centres the button while a scene transition runs or search is on; otherwise centre for
		/// map-and-layout, top for map-only, bottom for layout-only and immersion.
		/// </summary>
		public void SetAlignmentOfMapButton()
		{
			if (Scene.IsStateTransitionInProgress || VideoMonitorView.IsSearchingOn)
			{
				MapButton.Alignment = VerticalAlignment.Center;
				return;
			}

			switch (MapViewMode)
			{
				case MapViewMode.MapAndLayout:
					MapButton.Alignment = VerticalAlignment.Center;
					break;
				case MapViewMode.MapOnly:
					MapButton.Alignment = VerticalAlignment.Top;
					break;
				default:
					MapButton.Alignment = VerticalAlignment.Bottom;
					break;
			}
		}

		/// <summary>
		/// False while no scene exists, before a build finishes, or during a state transition.
		/// </summary>
		public bool IsSceneReady()
		{
			return IsMapSceneBuilt && !(Scene?.IsStateTransitionInProgress ?? true);
		}

		/// <summary>
		/// Animated mode change. Clipping is on when entering or leaving map-only, e.g. MapOnly to
		/// LayoutOnly keeps it on for the transition; Immersion is ignored here and only entered
		/// through applyMapViewModeInScene.
		/// </summary>
		private void transitToMapViewMode(MapViewMode mapViewMode)
		{
			var oldMapViewMode = MapViewMode;
			VideoMonitorView.ClippingState = mapViewMode == MapViewMode.MapOnly || oldMapViewMode == MapViewMode.MapOnly;

			switch (mapViewMode)
			{
				case MapViewMode.MapAndLayout:
					transitToMapAndLayoutMode(oldMapViewMode);
					break;
				case MapViewMode.LayoutOnly:
					TransitToLayoutOnlyMode();
					break;
				case MapViewMode.MapOnly:
					transitToMapOnlyMode();
					break;
				case MapViewMode.Immersion:
					break;
				default:
					Guard.ThrowValueNotSupported(mapViewMode, nameof(MapViewMode));
					break;
			}
		}

		/// <summary>
		/// The toolbar slides in only when coming from layout-only, where it was hidden.
		/// </summary>
		private void transitToMapAndLayoutMode(MapViewMode? oldMapViewMode)
		{
			transitSceneToMapViewMode(MapViewMode.MapAndLayout);

			if (oldMapViewMode == MapViewMode.LayoutOnly)
				MapToolbarManager.ShowAnimated();
		}

		/// <summary>
		/// Dropping onto the view is disabled, the toolbar slides out and every marker selection is
		/// cleared.
		/// </summary>
		private void TransitToLayoutOnlyMode()
		{
			VideoMonitorView.AllowDrop = false;

			transitSceneToMapViewMode(MapViewMode.LayoutOnly);

			MapToolbarManager.HideAnimated();

			Scene.RemoveSelectionExcept(null);
		}

		/// <summary>
		/// Deselects the channel control because the video layout is hidden in map-only mode.
		/// </summary>
		private void transitToMapOnlyMode()
		{
			VideoMonitorView.AllowDrop = true;
			VideoMonitorView.ChannelContainer.DeselectControl();

			transitSceneToMapViewMode(MapViewMode.MapOnly);
		}

		/// <summary>
		/// Auto-zoom on alert exists only while its UI option is on; onUIOptionsChanged creates or
		/// disposes it when the option flips.
		/// </summary>
		protected virtual void PostInitialize()
		{
			_mapZoomIndicatorPresenter = new MapZoomIndicatorPresenter(Scene, VideoMonitorView, ControlsFactory, this)
			{
				// Включаем нижний правый индикатор масштаба в зависимости от настроек карты
				IsActive = MapManager.IsMapMoveScalePermitted
			};
			MapManager.MapCollectionRefreshed += OnMapsRefreshed;

			_autoZoomOnAlertEnabled = BusinessLayerProvider.MainConfigurationManager.UIOptions.MapAutoZoomOnAlert;
			if (_autoZoomOnAlertEnabled)
				_autoZoomOnAlert = new AutoZoomOnAlert(Scene, this);

			_markerEntityDragDropManager = new MarkerEntityDragDropManager(this);
		}

		/// <summary>
		/// Every handler added here has a matching removal in UnsubscribeFromMapScene; keep the two
		/// lists identical when editing either.
		/// </summary>
		protected virtual void SubscribeToMapScene()
		{
			Scene.XkratorProjectionChanged += scene_XkratorProjectionChanged;
			Scene.MapViewModeRequired += scene_ModeRequired;
			Scene.ChangeBarPositionChanged += scene_MapTopViewportPositionChanged;
			Scene.ZoomValueChanged += scene_ZoomValueChanged;
			Scene.ZoomPositionChanged += scene_ZoomPositionChanged;
			Scene.TransitionToLinkedMapRequested += scene_TransitionToLinkedMapRequested;
			Scene.MapSurface.MapSet += mapSurface_MapSet;
			Scene.MapSurface.MapSetFailed += mapSurface_MapSetFailed;
			Scene.MapSurface.MapLoadFailed += mapSurface_MapLoadFailed;
			Scene.StateTransitionCompleted += scene_StateTransitionCompleted;
			Scene.RequestToShowContextMenuForMarker += scene_RequestToShowContextMenuForMarker;
			Scene.RequestToShowContextMenuForMapScene += scene_RequestToShowContextMenuForMapScene;
			Scene.VideoCameraMarkerMouseClick += scene_VideoCameraMarkerMouseClick;
			Scene.CameraSelected += scene_SelectVideoCamera;
			Scene.VisibilityChanged += scene_VisibilityChanged;
			Scene.VideoTransparencyChanged += scene_VideoTransparencyChanged;
			Scene.TrackedObjectAppearanceExpectedInCamera += scene_TrackedObjectAppearanceExpectedInCamera;
			Scene.TopViewChanged += scene_TopViewChanged;
		}

		protected virtual void UnsubscribeFromMapScene()
		{
			Scene.XkratorProjectionChanged -= scene_XkratorProjectionChanged;
			Scene.MapViewModeRequired -= scene_ModeRequired;
			Scene.ChangeBarPositionChanged -= scene_MapTopViewportPositionChanged;
			Scene.ZoomValueChanged -= scene_ZoomValueChanged;
			Scene.ZoomPositionChanged -= scene_ZoomPositionChanged;
			Scene.TransitionToLinkedMapRequested -= scene_TransitionToLinkedMapRequested;
			Scene.MapSurface.MapSet -= mapSurface_MapSet;
			Scene.MapSurface.MapSetFailed -= mapSurface_MapSetFailed;
			Scene.MapSurface.MapLoadFailed -= mapSurface_MapLoadFailed;
			Scene.StateTransitionCompleted -= scene_StateTransitionCompleted;
			Scene.RequestToShowContextMenuForMarker -= scene_RequestToShowContextMenuForMarker;
			Scene.RequestToShowContextMenuForMapScene -= scene_RequestToShowContextMenuForMapScene;
			Scene.VideoCameraMarkerMouseClick -= scene_VideoCameraMarkerMouseClick;
			Scene.CameraSelected -= scene_SelectVideoCamera;
			Scene.VisibilityChanged -= scene_VisibilityChanged;
			Scene.VideoTransparencyChanged -= scene_VideoTransparencyChanged;
			Scene.TrackedObjectAppearanceExpectedInCamera -= scene_TrackedObjectAppearanceExpectedInCamera;
			Scene.TopViewChanged -= scene_TopViewChanged;
		}

		/// <summary>
		/// One context-menu control is added to the root pane and shared by all processors. Only
		/// the video camera processor's requests are handled here, and UnsubscribeFromContextMenu
		/// removes exactly those five handlers.
		/// </summary>
		protected virtual void InitializeContextMenu()
		{
			var contextMenu = ControlsFactory.CreateContextMenu("{C1C151D1-604E-4732-8743-F8DEA97F0CF9}");
			VideoMonitorView.GetRootPane().Controls.Add(contextMenu);

			VideoCameraContextMenuProcessor = new VideoCameraContextMenuProcessor(contextMenu, VideoMonitorView, ControlsFactory);
			VideoCameraContextMenuProcessor.RequestToSwitchArmedState += videoCameraContextMenuProcessor_RequestToSwitchArmedState;
			VideoCameraContextMenuProcessor.RequestToSwitchPrivateArmedState += videoCameraContextMenuProcessor_RequestToSwitchPrivateArmedState;
			VideoCameraContextMenuProcessor.RequestToShowLayout += videoCameraContextMenuProcessor_RequestToShowLayout;
			VideoCameraContextMenuProcessor.RequestToCopyChannel += videoCameraContextMenuProcessor_RequestToCopyChannel;
			VideoCameraContextMenuProcessor.RequestToSwitchVideoOn += videoCameraContextMenuProcessor_RequestToSwitchVideoOn;

			SensorContextMenuProcessor = new SensorContextMenuProcessor(contextMenu, VideoMonitorView, ControlsFactory);

			RelayContextMenuProcessor = new RelayContextMenuProcessor(contextMenu, VideoMonitorView, ControlsFactory);

			MapSceneContextMenuProcessor = new MapSceneContextMenuProcessor(contextMenu, VideoMonitorView, ControlsFactory, Scene, MapManager, BusinessLayerProvider);

			MarkerContextMenuProcessor = new MarkerEntityContextMenuProcessor(contextMenu, VideoMonitorView, ControlsFactory);

			_clusterContextMenuProcessor = new ClusterContextMenuProcessor(contextMenu, VideoMonitorView, ControlsFactory);
		}

		protected virtual void UnsubscribeFromContextMenu()
		{
			VideoCameraContextMenuProcessor.RequestToSwitchArmedState -= videoCameraContextMenuProcessor_RequestToSwitchArmedState;
			VideoCameraContextMenuProcessor.RequestToSwitchPrivateArmedState -= videoCameraContextMenuProcessor_RequestToSwitchPrivateArmedState;
			VideoCameraContextMenuProcessor.RequestToShowLayout -= videoCameraContextMenuProcessor_RequestToShowLayout;
			VideoCameraContextMenuProcessor.RequestToCopyChannel -= videoCameraContextMenuProcessor_RequestToCopyChannel;
			VideoCameraContextMenuProcessor.RequestToSwitchVideoOn -= videoCameraContextMenuProcessor_RequestToSwitchVideoOn;
		}

		/// <summary>
		/// Disposes helpers created in Initialize and PostInitialize and unhooks the constructor's
		/// toolbar and view handlers. Removing the icon-size handler is harmless if OnMapChanged
		/// never added it, since removing an absent delegate is a no-op.
		/// </summary>
		protected virtual void PreDispose()
		{
			MapSceneBuilder?.Dispose();

			if (!(_mapGeocodingController is null))
			{
				_mapGeocodingController.MoveToMapPlace -= mapGeocodingController_MoveToMapPlace;
				_mapGeocodingController.RemoveMapPlace -= mapGeocodingController_RemoveMapPlace;
				_mapGeocodingController.Dispose();
				_mapGeocodingController = null;
			}

			if(!(_autoZoomOnAlert is null))
			{
				_autoZoomOnAlert.Dispose();
				_autoZoomOnAlert = null;
			}

			if (!(_mapZoomIndicatorPresenter is null))
			{
				_mapZoomIndicatorPresenter.Dispose();
				_mapZoomIndicatorPresenter = null;
			}

			MapManager.MapCollectionRefreshed -= OnMapsRefreshed;

			MapToolbar.IconSizeSlider.ValueChanged -= mapToolbar_IconSizeChanged;
			MapToolbar.VideoTransparencySlider.ValueChanged -= mapToolbar_VideoTransparencyChanged;

			MapToolbar.ButtonThumbnail3d.Click -= mapToolbar_Thumbnail3dOnOffClicked;
			MapToolbar.ButtonLabel.Click -= mapToolbar_LabelOnOffClicked;
			MapToolbar.ButtonBlink.Click -= mapToolbar_BlinkOnOffClicked;
			MapToolbar.ButtonSwitchLayouts.Click -= mapToolbar_SwitchLayoutsClicked;
			MapToolbar.ButtonShowOnlyOnlineCameras.Click -= mapToolbar_SwitchDisplayOfflineCamerasClicked;
			MapToolbar.ButtonTopView.CheckedChanged -= mapToolbar_TopViewOnCheckedChanged;

			MapButton.Click -= toggleMapRequest;
			MapButton.MaxClick -= mapButton_MaxClick;
			MapButton.MinClick -= mapButton_MinClick;
			VideoMonitorView.ToggleMapRequest -= toggleMapRequest;
			VideoMonitorView.ToggleMapTo2DRequest -= videoMonitorView_ToggleMapTo2DRequest;
			VideoMonitorView.ShowMarkerOnMapRequested -= onShowMarkerOnMapRequested;
			VideoMonitorView.EnterImmersionForCameraRequested -= onEnterImmersionForCameraRequested;
			VideoMonitorView.MonitorZoomController.ZoomProcessStarted -= monitorZoomController_ZoomProcessStarted;

			_markerEntityDragDropManager.Dispose();
		}

		protected virtual void PostDispose()
		{
		}

		/// <summary>
		/// While the bookmark list is visible the toolbar is hidden at once; when it closes, the
		/// toolbar comes back only in a map mode. That subscription lives in _cleanUp, and frame
		/// events are hooked only if the root pane is an IRootPane.
		/// </summary>
		protected virtual void SubscribeToView()
		{
			VideoMonitorView.MapView.Drawn += mapView_Drawn;
			VideoMonitorView.MapView.SizeChanged += mapView_SizeChanged;
			VideoMonitorView.LocationChanged += mapView_LocationChanged;
			VideoMonitorView.MapView.VisibleChanged += mapView_VisibleChanged;

			VideoMonitorView.BeforeMouseClick += videoMonitorView_BeforeMouseClick;
			VideoMonitorView.MonitoringModeChanged += videoMonitorView_MonitoringModeChanged;

			VideoMonitorView.ChannelCollection.ChannelArmedChanged += channel_ChannelArmedChanged;
			VideoMonitorView.Substrate.ImmersionModeRequested += channel_ImmersionModeRequested;

			VideoMonitorView.KeyDown += onKeyDown;

			_cleanUp.Add(
				VideoMonitorView.BookmarkListVisible.Subscribe(value =>
					{
						if (value)
							MapToolbarManager.HideImmediately();
						else
						{
							if (_sceneMapViewModeState != null && _sceneMapViewModeState.MapViewMode != MapViewMode.LayoutOnly)
								MapToolbarManager.ShowImmediately();
						}

						UpdateMapButtonVisibility();
					},
					ex => Log.Error(ex))
			);

			var rootPane = VideoMonitorView.GetRootPane() as IRootPane;
			if (!(rootPane is null))
			{
				rootPane.FrameStarted += rootPane_FrameStarted;
				rootPane.FrameEnded += rootPane_FrameEnded;
			}
		}

		/// <summary>
		/// IsEditMode is read once, here, when the builder is created.
		/// </summary>
		private void createMapSceneBuilder()
		{
			MapSceneBuilder = new MapSceneBuilder(_engine.Scene, VideoMonitorView, FormController.VideoMonitorModel,
				BusinessLayerProvider, MarkerControllers, VideoCameraContextMenuProcessor, SensorContextMenuProcessor, RelayContextMenuProcessor, _clusterContextMenuProcessor, !IsEditMode);
		}

		/// <summary>
		/// Only camera controllers are asked to connect live; a missing name or another controller
		/// type is ignored.
		/// </summary>
		private void connectLive(string cameraName)
		{
			IMarkerController marker;
			if (MarkerControllers.TryGetValue(cameraName, out marker))
			{
				(marker as IVideoCameraController)?.ConnectLive();
			}
		}
	
		/// <summary>
		/// Returns null when no scene exists.
		/// </summary>
		public IEnumerable<ISearchFragmentThumbnail> ShowSearchResults(IEnumerable<ISearchFragmentThumbnail> results)
		{
			return Scene?.ShowSearchResults(results);
		}

		/// <summary>
		/// Clears earlier search places, moves and zooms the surface, then creates the place marker
		/// at the origin and moves it to the found position.
		/// </summary>
		private void moveMapToMapPlace(string address, PointF position, int zoom)
		{
			Scene.RemoveAllMapPlace();

			var surface = Scene.MapSurface;
			surface.Zoom = zoom;
			surface.Position = position;

			var mp = new MapPlaceMarker(address, Vector3.Zero);
			Scene.CreateMapPlace(SpecifiedMap, mp);
			mp.ChangePosition(position, true);
		}

		protected virtual void UnsubscribeFromView()
		{
			VideoMonitorView.MapView.Drawn -= mapView_Drawn;
			VideoMonitorView.MapView.SizeChanged -= mapView_SizeChanged;
			VideoMonitorView.LocationChanged -= mapView_LocationChanged;
			VideoMonitorView.MapView.VisibleChanged -= mapView_VisibleChanged;

			VideoMonitorView.BeforeMouseClick -= videoMonitorView_BeforeMouseClick;
			VideoMonitorView.MonitoringModeChanged -= videoMonitorView_MonitoringModeChanged;

			VideoMonitorView.ChannelCollection.ChannelArmedChanged -= channel_ChannelArmedChanged;
			VideoMonitorView.Substrate.ImmersionModeRequested -= channel_ImmersionModeRequested;

			VideoMonitorView.KeyDown -= onKeyDown;

			var rootPane = (VideoMonitorView.GetRootPane() as IRootPane);
			if (!(rootPane is null))
			{
				rootPane.FrameStarted -= rootPane_FrameStarted;
				rootPane.FrameEnded -= rootPane_FrameEnded;
			}
		}

		/// <summary>
		/// True when either layout is null or their GUIDs differ; reapplying the same layout
		/// returns false.
		/// </summary>
		private bool isLayoutWithDifferentIdApplied(ILayout newLayout)
		{
			return Layout == null || newLayout == null || newLayout.LayoutGuid != Layout.LayoutGuid;
		}

		/// <summary>
		/// Immersion is left only for a different layout; LayoutChanging is raised either way.
		/// Called before Layout is overwritten so the comparison uses the old layout.
		/// </summary>
		private void onLayoutChanging(ILayout newLayout)
		{
			if (isLayoutWithDifferentIdApplied(newLayout) && ImmersionModeController.IsActivated)
			{
				ImmersionModeController.SwitchOffImmersionMode(false);
			}

			LayoutChanging.Call(this, newLayout);
		}

		/// <summary>
		/// Immediate, unanimated mode change, used after transitions complete and when layouts are
		/// applied. Immersion is a no-op here. The map-button request is cleared after any
		/// application.
		/// </summary>
		public void ApplyMapViewMode(MapViewMode mapViewMode)
		{
			switch (mapViewMode)
			{
				case MapViewMode.MapAndLayout:
					ApplyMapAndLayoutMode();
					break;
				case MapViewMode.LayoutOnly:
					applyLayoutOnlyMode();
					break;
				case MapViewMode.MapOnly:
					applyMapOnlyMode();
					break;
				case MapViewMode.Immersion:
					break;
				default:
					Guard.ThrowValueNotSupported(MapViewMode, nameof(MapViewMode));
					break;
			}

			_applyMapViewModeFromMapButtonRequested = false;
		}

		public string GetCameraNeighborAt(Side side, string cameraName)
		{
			return Scene.GetCameraNearestNeighborAt(side, cameraName);
		}

		public void ObjectSelected(object sender, object obj)
		{
			_sceneMapViewModeState?.ObjectSelected(sender, obj);
		}

		private void updateMarkersState()
		{
			foreach (IMarkerController markerController in MarkerControllers.Values)
			{
				markerController.UpdateMarkerState();
			}
		}

		/// <summary>
		/// The change-bar position is applied only when the scene is built; otherwise the next size
		/// change or build applies it.
		/// </summary>
		protected void ApplyMapAndLayoutMode()
		{
			VideoMonitorView.AllowDrop = true;

			applyMapViewModeInScene(MapViewMode.MapAndLayout);

			MapToolbarManager.ShowImmediately();

			applyMapTopViewportPosition();
		}

		/// <summary>
		/// Besides applying the state, asks the scene itself to switch, since layout-only hides the
		/// map surface.
		/// </summary>
		private void applyLayoutOnlyMode()
		{
			VideoMonitorView.AllowDrop = false;

			applyMapViewModeInScene(MapViewMode.LayoutOnly);

			MapToolbarManager.HideImmediately();

			Scene.SwitchToMapMode(MapViewMode.LayoutOnly);
		}

		private void applyMapOnlyMode()
		{
			VideoMonitorView.AllowDrop = true;
			VideoMonitorView.ChannelContainer.DeselectControl();

			applyMapViewModeInScene(MapViewMode.MapOnly);

			MapToolbarManager.ShowImmediately();

			Scene.SwitchToMapMode(MapViewMode.MapOnly);
		}

		protected virtual void TransitToLinkedMap(IMap map)
		{
			SetMap(map);
		}

		/// <summary>
		/// Ignores a request for the current mode. A map mode requested before any state exists and
		/// while the map manager has no current map first loads the null map and defers the
		/// transition to MapSet via _actionOnMapSet, starting providers so the surface can load;
		/// otherwise it transitions at once.
		/// </summary>
		private void scene_ModeRequired(object sender, DataEventArgs<MapViewMode> e)
		{
			if (MapViewMode == e.Data) return;

			if ((e.Data == MapViewMode.MapAndLayout || e.Data == MapViewMode.MapOnly)
				&& _sceneMapViewModeState == null 
				&& MapManager.CurrentMap == null)
			{
				_actionOnMapSet = () => transitToMapViewMode(e.Data);

				SetMap(getNullMap());
				Scene.MapSurface.StartMapProviders();
			}
			else
				transitToMapViewMode(e.Data);
		}

		/// <summary>
		/// Virtual so derived controllers can intercept every arrangement change; all toolbar and
		/// scene updates go through here.
		/// </summary>
		protected virtual void SetArrangementValue(Action<MapArrangement> setter)
		{
			setter(MapArrangement);
		}

		/// <summary>
		/// The view always follows the bar; the arrangement stores its relative position only in
		/// map-and-layout mode, the one mode where the bar splits map and layout.
		/// </summary>
		private void scene_MapTopViewportPositionChanged(object sender, EventArgs e)
		{
			VideoMonitorView.MapView.SetViewportPosition(ChangeBarYPosition);
			if (MapViewMode == MapViewMode.MapAndLayout)
			{
				SetArrangementValue(arrangement =>
				{
					arrangement.MapTopViewportPosition = (float)Scene.MapTopViewportPosition;
				});
			}

			CallHelper.Call(this, ChangeBarYPositionChanged);
		}

		public int GetMapZoom()
		{
			return DefaultMapZoom;
		}

		public PointF GetMapPosition()
		{
			return DefaultMapPosition;
		}

		/// <summary>
		/// Safe to call repeatedly; the token of a cancelled build stays cancelled, which that
		/// build checks before marking the scene built.
		/// </summary>
		private void cancelBuildMapScene()
		{
			_buildMapSceneCts?.Cancel();
			_buildMapSceneCts?.Dispose();
			_buildMapSceneCts = null;
		}

		/// <summary>
		/// Cancelling first stops an older build from marking the new map as built. Manipulation
		/// stays disabled until MapSet or MapSetFailed re-enables it.
		/// </summary>
		private void setDisplayedMap()
		{
			cancelBuildMapScene();

			_displayedMap = SpecifiedMap ?? getNullMap();

			disableMapManipulations();
			
			setMapToMapSurface();
		}

		/// <summary>
		/// Writes the specified map's default zoom and position onto the displayed map object
		/// itself, so the null map gets zoom 0 and an empty position. IsMapSceneBuilt is cleared
		/// before the surface load so handlers treat the scene as unbuilt.
		/// </summary>
		private void setMapToMapSurface()
		{
			var displayedMap = _displayedMap;
			displayedMap.Zoom = GetMapZoom();
			displayedMap.Position = GetMapPosition();

			IsMapSceneBuilt = false;
			Scene.MapSurface.SetMap(displayedMap, VideoMonitorView.MapView.Size);

			// Если есть провайдеры, то нужно запустить их, иначе подложка не загрузится.
			if (Scene.MapSurface.MapProviders.Any() && !Scene.MapSurface.IsStarted)
			{
				startLoadingAnimation();
                Scene.MapSurface.StartMapProviders();
			}
		}

		/// <summary>
		/// Both the map view's size change and the surface's MapSet call this; it returns until the
		/// view has a size and the surface is started, so whichever event arrives last with both
		/// true does the build. A cancelled build leaves IsMapSceneBuilt and the loading state to
		/// the newer build.
		/// </summary>
		private async Task buildMapSceneAsync()
		{
			if (_isDisposed || VideoMonitorView.MapView.Size.IsEmpty || !Scene.MapSurface.IsStarted)
			{
				return;
			}

			cancelBuildMapScene();
			_buildMapSceneCts = new CancellationTokenSource();
			
			var cancellationToken = _buildMapSceneCts.Token;
			var displayedMap = _displayedMap ?? getNullMap();

			try
			{
				// The second argument is true when the previous scene is not yet marked built; a
				// false result skips postBuildMapScene but the finally block still ends loading.
				var builded = await MapSceneBuilder.BuildAsync(displayedMap, !IsMapSceneBuilt, cancellationToken);
				if (!builded)
				{
					return;
				}

				if (!cancellationToken.IsCancellationRequested)
				{
					IsMapSceneBuilt = true;
					postBuildMapScene();
				}
			}
			catch (OperationCanceledException)
			{
				// Cancelled from Task.
			}
			catch (Exception e)
			{
				Log.Error(e, "Error occurred while build map scene");
			}
			finally
			{
				if (!cancellationToken.IsCancellationRequested)
				{
					VideoMonitorView.MapView.SetLoadingState(false);
				}
			}
		}

		/// <summary>
		/// The pending layout arrangement is applied once and only when a layout exists, then
		/// camera selection and allocated adapters are refreshed to match the new scene.
		/// </summary>
		private void postBuildMapScene()
		{
			_mapZoomIndicatorPresenter?.Initialize();

			if (_applyArrangementFromLayoutRequested)
			{
				_applyArrangementFromLayoutRequested = false;

				if (Layout != null) 
					SetMapViewModeAndArrangementFromLayout(Layout);
			}

			restoreVideoCameraSelection();

			UpdateAllocatedOnMapAdapters();

			if (MapManager.IsMapViewOnlyPermitted)
				UpdateMapButtonVisibility();
		}

		protected virtual void PostMapViewModeSet(){}

		/// <summary>
		/// Reapplies smooth-motion, button alignment, toolbar animation time and marker states;
		/// auto-zoom is created or disposed only when its option actually changed.
		/// </summary>
		private void onUIOptionsChanged()
		{
			_animationSettings.IsAnimationEnabled = _configurationManager.UIOptions.IsSmoothMotionAllowed;
			SetAlignmentOfMapButton();
			MapToolbarManager.MapToolbarAppearanceAnimationTime = _animationSettings.MapSlideAnimationTime;
			updateMarkersState();

			bool autoZoomOnAlertFlag = BusinessLayerProvider.MainConfigurationManager.UIOptions.MapAutoZoomOnAlert;
			if (_autoZoomOnAlertEnabled != autoZoomOnAlertFlag)
			{
				_autoZoomOnAlertEnabled = autoZoomOnAlertFlag;

				if (_autoZoomOnAlertEnabled)
				{
					_autoZoomOnAlert = new AutoZoomOnAlert(Scene, this);
				}
				else
				{
					if (_autoZoomOnAlert != null)
					{
						_autoZoomOnAlert.Dispose();
						_autoZoomOnAlert = null;
					}
				}
			}
		}

		/// <summary>
		/// Unhooks the icon slider before anyone reacts to the new map; OnMapChanged rehooks it.
		/// </summary>
		private void onMapChanging(IMap map)
		{
			MapToolbar.IconSizeSlider.ValueChanged -= mapToolbar_IconSizeChanged;
			MapChanging.Call(this, map);
		}

		/// <summary>
		/// Converts the map's icon scale to a slider position before rehooking, so the write does
		/// not feed back: scale 0.7 gives (0.7 - 0.4) / 0.6 * 4 = 2. For a null map the slider
		/// stays unhooked.
		/// </summary>
		protected virtual void OnMapChanged()
		{
			if (SpecifiedMap != null)
			{
				MapToolbar.IconSizeSlider.Value = (float)Math.Round((SpecifiedMap.IconScale - MIN_ICON_SCALE) / (DEFAULT_ICON_SCALE - MIN_ICON_SCALE) * ICON_SCALE_STEPS);
				MapToolbar.IconSizeSlider.ValueChanged += mapToolbar_IconSizeChanged;
			}

			CallHelper.Call(this, MapChanged);
		}

		/// <summary>
		/// If the component has no marker on the current map, finds another map holding it, selects
		/// it and defers onComplete until that map's MapSet; in every other case onComplete runs at
		/// once.
		/// </summary>
		public void SetMapWithMarker(string componentName, Action onComplete)
		{
			var marker = MapManager.FindMarker(SpecifiedMap, componentName);
			if (marker == null)
			{
				var map = MapManager.FindSuitableMapIfSelectedCameraAbsentInCurrentMap(componentName, MonitorController.GetLastAppliedLayout());
				if(map != null)
				{
					_actionOnMapSet = onComplete;
					SelectMap(map.Id);
					return;
				}
			}
			onComplete?.Invoke();
		}
		
		/// <summary>
		/// Unknown ids are ignored. An active form goes through MapManager.CurrentMap; otherwise
		/// SetMap runs directly with both layout arrangement and scene mode requested.
		/// </summary>
		public void SelectMap(Guid mapId)
		{
			var map = MapManager.MapCollection.Maps.FirstOrDefault(m => m.Id == mapId);

			if (map != null)
			{
				if (FormController.IsActive) MapManager.CurrentMap = map;
				else
				{
					SetMap(map, new SetMapOptions
					{
						ApplyArrangementFromLayout = true,
						ApplyMapViewModeFromScene = true,
					});
				}
			}
		}

		/// <summary>
		/// After an animated transition, re-applies the same mode immediately so final state,
		/// transparency and markers are set.
		/// </summary>
		protected virtual void OnStateTransitionCompleted()
		{
			ApplyMapViewMode(MapViewMode);
		}

		/// <summary>
		/// Only inactive forms reload here, forcing a reload of the specified map or its
		/// replacement if it was deleted.
		/// </summary>
		protected virtual void OnMapsRefreshed(object sender, DataEventArgs<IEnumerable<IMap>> e)
		{
			if(!FormController.IsActive)
				SetMap(MapManager.FindNewMapIfDeleted(SpecifiedMap, e.Data), new SetMapOptions { ForceMapReload = true });

			UpdateMapButtonVisibility();
		}
		
		private void mapSurface_MapLoadFailed(object sender, DataEventArgs<Exception> dataEventArgs)
		{
			DependencyInjector.ServiceLocator.GetInstance<INotificationPanelManager>()?.AddMessage(StringResources.MapLoadFailed, true);
            Log.Error(dataEventArgs.Data, "Map load failed.");
		}

		private void setAvailableEquipmentForContextMenuProcessor()
		{
			IEnumerable<IRay> rays = Enumerable.Empty<IRay>();
			IEnumerable<BusinessLayer.Contracts.Domain.Component.IRelay> relays = Enumerable.Empty<BusinessLayer.Contracts.Domain.Component.IRelay>();
			MapSceneContextMenuProcessor.SetAvailableEquipment(rays, relays);
		}

		/// <summary>
		/// Puts the scene's camera selection back on the monitor's selected channel after a
		/// rebuild.
		/// </summary>
		private void restoreVideoCameraSelection()
		{
			var selectedChannel = VideoMonitorView.ChannelCollection.SelectedChannel;
			if (selectedChannel?.Camera.Camera != null)
			{
				var cameraName = selectedChannel.Camera.Name;

				Scene.SetSelectedVideoCamera(cameraName);
			}
		}

		private void mapButton_MinClick(object sender, EventArgs e)
		{
			Scene.SwitchToMapMode(MapViewMode.LayoutOnly);
		}

		private void mapButton_MaxClick(object sender, EventArgs e)
		{
			applyMapViewModeFromButtonIfNeeded();
			startLoadingAnimation();
			Scene.SwitchToMapMode(MapViewMode.MapOnly);
		}

		/// <summary>
		/// Marks the mode as button-requested only when leaving layout-only, so the next layout
		/// application keeps the scene's mode.
		/// </summary>
		private void applyMapViewModeFromButtonIfNeeded()
		{
			if (Scene.MapViewMode == MapViewMode.LayoutOnly)
				_applyMapViewModeFromMapButtonRequested = true;
		}

		/// <summary>
		/// Ignores empty or zero sizes. For geographic maps the map size is recomputed from the
		/// view size before the scene is resized, then the state's animations are adjusted.
		/// </summary>
		private void updateSceneDimensions()
		{
			var mapSize = VideoMonitorView.MapView.Size;

			if (!mapSize.IsEmpty && mapSize.Width != 0 && mapSize.Height != 0)
			{
				if (Scene.CurrentMap is IGeoMap)
				{
					Scene.CurrentMap.Size = MapSceneBuilder.GetMapSizeByMapViewSize();
				}

				Scene.SetDimensions(mapSize, false);
				_sceneMapViewModeState?.UpdateAnimations();
			}
		}

		/// <summary>
		/// Created once on first use and reused.
		/// </summary>
		private IMap getNullMap() => NullMap ?? (NullMap = MapSystemFactory.CreateNullMap());

		/// <summary>
		/// Zoom and position are not stored while auto-zoom runs or in immersion, so temporary
		/// camera framing does not overwrite the saved view.
		/// </summary>
		private bool isMapImageZoomStateCanBeSaved() =>
			!Scene.MapSurface.IsAutoZoomRunning && Scene.MapViewMode != MapViewMode.Immersion;

		/// <summary>
		/// Animated path; applyMapViewModeInScene is the immediate path and also reapplies
		/// transparency and marker states.
		/// </summary>
		private void transitSceneToMapViewMode(MapViewMode mapViewMode)
		{
			setMapViewModeState(mapViewMode);

			_sceneMapViewModeState?.Transit();
		}

		private void applyMapViewModeInScene(MapViewMode mapViewMode)
		{
			setMapViewModeState(mapViewMode);

			_sceneMapViewModeState?.Apply();
			applyVideoTransparency();
			updateMarkersState();
		}

		private void setMapViewModeState(MapViewMode mapViewMode)
		{
			if (_sceneMapViewModeState != null && _sceneMapViewModeState.MapViewMode == mapViewMode)
				return;

			safeDeactivateMapViewModeState();

			switch (mapViewMode)
			{
				case MapViewMode.LayoutOnly:
					_sceneMapViewModeState =
						new LayoutOnlyState(Scene, this, _animationSettings, _sceneMapViewModeState);
					break;
				case MapViewMode.MapOnly:
					_sceneMapViewModeState = new MapOnlyState(Scene, this, _animationSettings, _sceneMapViewModeState);
					break;
				case MapViewMode.MapAndLayout:
					_sceneMapViewModeState =
						new MapAndLayoutState(Scene, this, _animationSettings, _sceneMapViewModeState);
					break;
				case MapViewMode.Immersion:
					_sceneMapViewModeState =
						new ImmersionModeState(Scene, this, _animationSettings, _sceneMapViewModeState);
					break;
				default:
					Log.Error($"SetMapViewModeState: Try to get unsupported state '{mapViewMode}'");
					break;
			}

			setCopyright();
			PostMapViewModeSet();
			UpdateMapButtonVisibility();
		}

		private void safeDeactivateMapViewModeState()
		{
			_sceneMapViewModeState?.Dispose();
		}

		/// <summary>
		/// Empty in layout-only mode, without a map, or when no provider descriptor matches the
		/// map's provider id.
		/// </summary>
		private void setCopyright()
		{
			string copyright = String.Empty;
			if (SpecifiedMap != null && MapViewMode != MapViewMode.LayoutOnly)
			{
				MapManager.AvailableMapProviders.Lookup(SpecifiedMap.ProviderId)
					.IfHasValue(descriptor => copyright = descriptor.Copyright);
			}

			VideoMonitorView.MapView.Copyright = copyright;
		}

		private void onKeyDown(object sender, KeyEventArgs e)
		{
			Scene.OnKeyDown(e);
		}

		/// <summary>
		/// Map clicks reach the scene only when moving and scaling the map is permitted.
		/// </summary>
		private void videoMonitorView_BeforeMouseClick(object sender, ChainedMouseEventArgs e)
		{
			if (MapManager.IsMapMoveScalePermitted)
				Scene.ProcessMouseClick(e);
		}

		private void videoMonitorView_MonitoringModeChanged(object sender, EventArgs e)
		{
			setMapZoomDragCapability();
			MarkerControllers.ForEach(controller => controller.Value.UpdateMarkerState());
		}

		private void channel_ChannelArmedChanged(object sender, DataEventArgs<IVideoChannel> e)
		{
			onCameraAdapterZoneArmedStateChanged(e.Data.Camera.Zone);
		}

		private void monitorZoomController_ZoomProcessStarted(object sender, EventArgs e)
		{
			UpdateMapButtonVisibility();
		}

		/// <summary>
		/// Visible only with an applied layout, layouts-tab access, maps or edit mode, outside
		/// immersion, when the monitor is not fully zoomed, and while the bookmark list is hidden.
		/// </summary>
		protected void UpdateMapButtonVisibility()
		{
			MapButton.IsVisible = Layout != null
								  && SecurityPermissionChecker.CheckFeatureAccessForAnyDomain(EFeatureAccess.FeatureAccessLayoutsTab)
			                      && (IsEditMode || MapManager.HasMaps)
			                      && (_sceneMapViewModeState == null || _sceneMapViewModeState.MapViewMode != MapViewMode.Immersion)
			                      && VideoMonitorView.MonitorZoomController.Step != ZoomStep.ZoomFull
			                      && !(VideoMonitorView.BookmarkListVisible.Value);
		}

		/// <summary>
		/// Only for a selected channel whose camera is on the map; a zoomed panomorph view passes
		/// its zoom point so immersion starts at the same spot.
		/// </summary>
		private void channel_ImmersionModeRequested(object sender, EventArgs e)
		{
			IVideoChannel selectedChannel = VideoMonitorView.ChannelCollection.SelectedChannel;
			if (selectedChannel != null && selectedChannel.IsCameraOnMap)
			{
				applyMapViewModeInScene(MapViewMode.Immersion);

				PointF? panomorphZoomPoint = getPanomorphZoomPoint(selectedChannel);

				ImmersionModeController.SetImmersionStateForSelectedCamera(selectedChannel.Camera.Name, panomorphZoomPoint);
			}
		}

		private static PointF? getPanomorphZoomPoint(IVideoChannel selectedChannel)
		{
			if (!selectedChannel.View.ZoomController.ZoomStrategy.IsZoomed())
				return null;

			return selectedChannel.View.ZoomController.ZoomStrategy.CurrentZoomParameters.ZoomPoint;
		}

		/// <summary>
		/// Ignores the camera already selected on the monitor. In immersion, selecting another
		/// camera moves immersion to it.
		/// </summary>
		private void scene_SelectVideoCamera(object sender, DataEventArgs<string> e)
		{
			var selectedChannel = VideoMonitorView.ChannelCollection.SelectedChannel;
			if (selectedChannel != null && selectedChannel.Camera.Name == e.Data)
				return;
			
			VideoMonitorView.OnCameraSelectedOnMap(e.Data);

			if (MapViewMode == MapViewMode.Immersion)
			{
				applyMapViewModeInScene(MapViewMode.Immersion);

				ImmersionModeController.SetImmersionStateForSelectedCamera(e.Data, null);
			}
		}

		/// <summary>
		/// async void, so everything stays inside the try. A click on an already selected marker
		/// with switch-layouts on opens a layout for that camera, taking the adapter from video
		/// data, panomorph data or the business layer, in that order.
		/// </summary>
		private async void scene_VideoCameraMarkerMouseClick(object sender, VideoCameraMarkerClickEventArgs e)
		{
			try
			{
				_sceneMapViewModeState.ProcessVideoCameraMarkerMouseClick(e);

				if (e.WasSelectedBeforeClick && MapArrangement.IsSwitchLayoutsOn)
				{
					var marker = Scene
						.GetEntities<IVideoCameraMarkerEntity>()
						.FirstOrDefault(cam => cam.Name == e.CameraName);

					if (marker != null)
					{
						var adapter = marker.VideoFrameData?.CameraAdapter ??
									  marker.PanomorphVideoData?.CameraAdapter ??
									  await BusinessLayerProvider.GetCameraAdapterAsync(marker.Name);
						if (adapter == null)
						{
							Log.Error("Camera not found to open layout");
							return;
						}

						DependencyInjector.ServiceLocator.GetInstanceOrDefault<ILayoutSwitcher>()
							.OpenCameraFromMap(adapter, MapArrangement, Scene.ChangeBarYPosition == 0);
					}
					return;
				}
				// XOR of immersion and prior selection: outside immersion a second click on a
				// selected marker enters immersion, and inside immersion a click on an unselected
				// marker moves to that camera. Ctrl held or a trapped click suppresses this.
				bool mapInImmersion = MapViewMode == MapViewMode.Immersion;
				bool immersionStateShouldChange = mapInImmersion ^ e.WasSelectedBeforeClick;
				if ((Control.ModifierKeys & Keys.Control) != Keys.Control &&
					!e.Trapped && immersionStateShouldChange)
				{
					connectLive(e.CameraName);
					applyMapViewModeInScene(MapViewMode.Immersion);

					ImmersionModeController.SetImmersionStateForSelectedCamera(e.CameraName, e.CameraSectorHitPoint);
				}
			}
			catch (Exception ex)
			{
				Log.Error(ex, $"Can`t process video camera marker mouse click");
			}
		}

		/// <summary>
		/// Frames are processed only while the scene is visible; FrameEnded also invalidates the
		/// view so the rendered frame is painted.
		/// </summary>
		private void rootPane_FrameStarted(object sender, FrameTimeEventArgs e)
		{
			if (Scene.IsVisible)
				Scene.ProcessFrameStarted(e);
		}

		private void rootPane_FrameEnded(object sender, FrameTimeEventArgs e)
		{
			if (Scene.IsVisible)
			{
				Scene.ProcessFrameEnded(e);
				VideoMonitorView.MapView.Invalidate();
			}
		}

		private void scene_StateTransitionCompleted(object sender, EventArgs e)
		{
			OnStateTransitionCompleted();
		}

		/// <summary>
		/// Converts the click point to a map plane and surface position, taking the change bar into
		/// account; no plane under the point means no menu.
		/// </summary>
		private void scene_RequestToShowContextMenuForMapScene(object sender, DataEventArgs<Point> e)
		{
			setAvailableEquipmentForContextMenuProcessor();

			var location = e.Data;

			var plane = Scene.TryGetMapRelativePositionForMouseLocation(location, out Vector3 surfaceClickedPosition, considerChangeBar: true);

			if (plane is null)
				return;

			MapSceneContextMenuProcessor.Show(location, surfaceClickedPosition, plane);
		}

		/// <summary>
		/// A marker with a controller shows its own menu. Other markers get items from
		/// FillMarkerContextMenu, empty here, and show only if some were added; a non-marker sender
		/// opens the camera menu with no camera name.
		/// </summary>
		private void scene_RequestToShowContextMenuForMarker(object sender, DataEventArgs<Point> e)
		{
			var target = sender as MarkerEntity;
			if (target != null)
			{
				string markerName = target.Marker.ComponentName;
				if(MarkerControllers.TryGetValue(markerName, out IMarkerController markerController))
				{
					markerController.ShowContextMenu(e.Data);
				}
				else
				{
					var menuItems = new List<IMenuItem>();
					FillMarkerContextMenu(target, menuItems);
					if (menuItems.Any())
						MarkerContextMenuProcessor.Show(markerName, e.Data, menuItems);
				}
			}
			else
				VideoCameraContextMenuProcessor.Show(null, e.Data);
		}

		internal virtual void FillMarkerContextMenu(MarkerEntity marker, List<IMenuItem> items) { }

		/// <summary>
		/// With a time, the selected channel is moved to that archive position; without one,
		/// archive channels of that camera are sent back to live.
		/// </summary>
		private void scene_TrackedObjectAppearanceExpectedInCamera(object sender, KeyValueDataEventArgs<string, DateTime?> e)
		{
			Scene.SetSelectedVideoCamera(e.Key);

			if(e.Value != null)
			{
				MonitorController.SetSelectedChannelArchiveStateWithPosition(e.Value.Value);
			}
			else
			{
				VideoMonitorView.ChannelCollection.Channels
					.Where(channel => channel.Camera != null && channel.Camera.Name == e.Key && channel.State == VideoChannelStateType.Archive)
					.ForEach(channel => channel.StateController.GotoLiveStateWhenCameraAdapterResetting());
			}
		}

		/// <summary>
		/// An empty id or an unknown map is ignored; derived controllers can change how the linked
		/// map is shown.
		/// </summary>
		private void scene_TransitionToLinkedMapRequested(object sender, DataEventArgs<Guid> e)
		{
			if (e.Data == Guid.Empty) return;

			var linkedMap = BusinessLayerProvider.MapManager.GetMapById(e.Data);
			if (linkedMap != null)
				TransitToLinkedMap(linkedMap);
		}

		private void scene_ZoomValueChanged(object sender, EventArgs e)
		{
			if (MapManager.IsMapMoveScalePermitted && isMapImageZoomStateCanBeSaved())
				SetArrangementValue(a => a.Zoom = Scene.MapZoom);
		}

		private void scene_ZoomPositionChanged(object sender, EventArgs e)
		{
			if (MapManager.IsMapMoveScalePermitted && isMapImageZoomStateCanBeSaved())
				SetArrangementValue(a => a.Position = Scene.MapPosition);
		}

		private void scene_VisibilityChanged(object sender, EventArgs e)
		{
			if (Scene.IsVisible)
				VideoMonitorView.MapView.Invalidate();

			VideoMonitorView.MapView.IsMapAttributionVisible = Scene.IsVisible;
		}

		/// <summary>
		/// Stored per mode, so map-only and map-and-layout keep separate transparencies, and the
		/// slider is synced.
		/// </summary>
		private void scene_VideoTransparencyChanged(object sender, EventArgs eventArgs)
		{
			SetArrangementValue(a => a.SetVideoTransparency(MapViewMode, (float)Scene.VideoTransparency));
			MapToolbar.VideoTransparencySlider.Value = (float)Scene.VideoTransparency;
		}

		private void scene_XkratorProjectionChanged(object sender, EventArgs e)
		{
			VideoMonitorView.XkratorProjection = Scene.XkratorProjection;
		}

		private void scene_TopViewChanged(object sender, EventArgs e)
		{
			SetArrangementValue(a => a.IsTopViewOn = Scene.IsTopViewOn);
			MapToolbar.ButtonTopView.IsChecked = Scene.IsTopViewOn;
		}

		/// <summary>
		/// Ignored after disposal and when not editing and no maps exist. Map-and-layout toggles to
		/// layout-only; every other mode, immersion included, goes to map-and-layout.
		/// </summary>
		private void toggleMapRequest(object sender, EventArgs e)
		{
			if (_isDisposed)
				return;

			if (IsEditMode || MapManager.HasMaps)
			{
				applyMapViewModeFromButtonIfNeeded();
				startLoadingAnimation();

				Scene.SwitchToMapMode(MapViewMode == MapViewMode.MapAndLayout ? MapViewMode.LayoutOnly : MapViewMode.MapAndLayout);
			}
		}

		/// <summary>
		/// Map-only goes to layout-only; every other mode goes to map-only.
		/// </summary>
		private void videoMonitorView_ToggleMapTo2DRequest(object sender, EventArgs e)
		{
			if (_isDisposed)
				return;

			Scene.SwitchToMapMode(MapViewMode == MapViewMode.MapOnly ? MapViewMode.LayoutOnly : MapViewMode.MapOnly);
		}

		private void configurationManager_ConfigurationChanged(object sender, DataEventArgs<ConfigurationSettingsGroup> eventArgs)
		{
			if (eventArgs.Data == ConfigurationSettingsGroup.UIOptions)
				onUIOptionsChanged();
		}

		/// <summary>
		/// Order matters: LayoutChanging and isLayoutChanged both compare against the previous
		/// Layout, so Layout is replaced only afterwards. Temporary map-and-layout layouts keep the
		/// current arrangement.
		/// </summary>
		private void monitorController_LayoutApplied(object sender, EventArgs e)
		{
			if (_isDisposed)
				return;

			var appliedLayout = MonitorController.GetLastAppliedLayout();

			onLayoutChanging(appliedLayout);

			var layoutChanged = isLayoutChanged(appliedLayout);

			Layout = appliedLayout;
			UpdateMapButtonVisibility();

			if (Layout != null && Layout.IsTemporary && Layout.MapViewMode == MapViewMode.MapAndLayout)
				return;

			//Применяем настойки макета, без загрузки карты
			if (layoutChanged)
				SetMapViewModeAndArrangementFromLayout(appliedLayout);
		}

		/// <summary>
		/// A null layout never counts as changed; a different or first layout always does. For the
		/// same GUID in immersion, with the same mode, or dynamic, it counts only when not in
		/// immersion and the same-layout flag is set; same GUID with another mode counts.
		/// </summary>
		private bool isLayoutChanged(ILayout appliedLayout)
		{
			if (appliedLayout != null)
			{
				if (Layout != null && Layout.LayoutGuid == appliedLayout.LayoutGuid)
				{
					if (MapViewMode == MapViewMode.Immersion || MapViewMode == appliedLayout.MapViewMode || appliedLayout.IsDynamic)
					{
						return MapViewMode != MapViewMode.Immersion && SetMapViewModeAndArrangementFromSameLayout;
					}
				}
				return true;
			}
			return false;
		}

		/// <summary>
		/// Selected cameras take precedence over the clicked camera name. The selection is cleared
		/// once the layout switcher has opened them.
		/// </summary>
		private async void videoCameraContextMenuProcessor_RequestToShowLayout(object sender, DataEventArgs<string> e)
		{
			try
			{
				var names = Scene.SelectedCameras.Select(marker => marker.Name).ToArray();

				if (!names.Any() && !e.Data.IsNullOrEmpty())
					names = new[] { e.Data };

				if (!names.Any())
				{
					Log.Error("Can`t find any cameras");
					return;
				}

				var layoutSwitcher = DependencyInjector.ServiceLocator.GetInstanceOrDefault<ILayoutSwitcher>();

				var adapters = await  BusinessLayerProvider.GetCameraAdaptersAsync(names);
				layoutSwitcher.OpenCameraFromMap(adapters, MapArrangement, Scene.ChangeBarYPosition == 0);
				Scene.RemoveSelectionExcept(null);
			}
			catch (Exception ex)
			{
				Log.Error(ex, "RequestToShowLayout");
			}
		}

		private void videoCameraContextMenuProcessor_RequestToCopyChannel(object sender, DataEventArgs<string> e)
		{
			if (!string.IsNullOrEmpty(e.Data))
			{
				var clipboardManager = DependencyInjector.ServiceLocator.GetInstance<IClipboardManager>();
				clipboardManager.SetText(e.Data);
			}
		}

		/// <summary>
		/// Toggles the camera marker's video on or off; unknown names are ignored.
		/// </summary>
		private void videoCameraContextMenuProcessor_RequestToSwitchVideoOn(object sender, DataEventArgs<string> e)
		{
			var marker = Scene.GetCamera(e.Data);
			if (marker != null)
			{
				marker.TypedMarker.SetVideoOn(!marker.TypedMarker.VideoOn, IsEditMode);
			}
		}

		/// <summary>
		/// async void, so errors are logged here. The camera is selected first; only cameras with a
		/// zone change state, and the zone event is raised after the new state is set.
		/// </summary>
		private async void switchArmedStateAsync(string cameraName, bool isPrivate)
		{
			if (string.IsNullOrEmpty(cameraName))
				return;

			try
			{
				Scene.SetSelectedVideoCamera(cameraName);
				ICameraAdapter adapter = BusinessLayerProvider.GetCameraAdapter(cameraName);
				if (adapter != null && adapter.Zone != null)
				{
					// A private request always arms from the map. Otherwise the armed state is
					// toggled between Disarm and Arm.
					await adapter.SetArmedStateAsync(
						isPrivate ? CameraArmStateEvent.Types.ECameraArmState.ArmPrivate :
						adapter.IsArmed ? CameraArmStateEvent.Types.ECameraArmState.Disarm : CameraArmStateEvent.Types.ECameraArmState.Arm);

					onCameraAdapterZoneArmedStateChanged(adapter.Zone);
				}
			}
			catch (Exception ex)
			{
				Log.Error(ex, "Can`t change camera armed state");
			}
		}

		private void videoCameraContextMenuProcessor_RequestToSwitchArmedState(object sender, DataEventArgs<string> e)
		{
			switchArmedStateAsync(e.Data, false);
		}

		private void videoCameraContextMenuProcessor_RequestToSwitchPrivateArmedState(object sender, DataEventArgs<string> e)
		{
			switchArmedStateAsync(e.Data, true);
		}

		/// <summary>
		/// Updates the render target only while the scene is visible; errors are logged so painting
		/// continues.
		/// </summary>
		private void mapView_Drawn(object sender, EventArgs e)
		{
			if (_isDisposed || !Scene.IsVisible)
				return;

			try
			{
				_engine.RenderTarget.Update();
			}
			catch (Exception ex)
			{
				Log.Error(ex, "Error occurred while update render target");
			}
		}

		/// <summary>
		/// Before the scene interior exists, a size change may be the moment a build first becomes
		/// possible; afterwards it only resizes the scene and reapplies the bar in map-and-layout
		/// mode.
		/// </summary>
		private async void mapView_SizeChanged(object sender, EventArgs e)
		{
			if (_isDisposed)
				return;

			try
			{
				if (!Scene.IsInteriorCreated)
				{
					await buildMapSceneAsync();
				}
				else
				{
					updateSceneDimensions();

					if (MapViewMode == MapViewMode.MapAndLayout)
					{
						applyMapTopViewportPosition();
					}
				}

				Scene.UpdateChangeBarPositionOnSizeChange();
			}
			catch (Exception ex)
			{
				Log.Error(ex, "Error occurred while mapView SizeChanged");
			}
		}

		/// <summary>
		/// нужен для обработки недостижимого, но мелькающего, ChangeBarYPosition
		/// </summary>
		private void mapView_LocationChanged(object sender, EventArgs e)
		{
			if (_isDisposed)
				return;
			// Uses the same update as a size change.
			Scene.UpdateChangeBarPositionOnSizeChange();
		}

		private void mapView_VisibleChanged(object sender, EventArgs e)
		{
			Scene.IsMapViewVisible = VideoMonitorView.MapView.IsVisible;
		}

		/// <summary>
		/// Build first, then enable manipulation, then run the deferred action so it sees the built
		/// scene; the action is cleared so it runs once.
		/// </summary>
		private async void mapSurface_MapSet(object sender, EventArgs e)
		{
			try
			{
				await buildMapSceneAsync();
				enableMapManipulations();
				_actionOnMapSet?.Invoke();
				_actionOnMapSet = null;
			}
			catch (Exception ex)
			{
				Log.Error(ex, "Error occurred while mapSurface MapSet");
			}
		}

		/// <summary>
		/// Re-enables manipulation and drops the deferred action so it cannot run after a later,
		/// unrelated map load.
		/// </summary>
		private void mapSurface_MapSetFailed(object sender, DataEventArgs<Exception> e)
		{
			enableMapManipulations();
			_actionOnMapSet = null;
		}

		private void disableMapManipulations()
		{
			Scene.IsEnabled = false;
			_mapZoomIndicatorPresenter.IsEnabled = false;
		}

		/// <summary>
		/// Both may be null after Dispose or before PostInitialize.
		/// </summary>
		private void enableMapManipulations()
		{
			if (Scene == null || _mapZoomIndicatorPresenter == null)
			{
				return;
			}

			Scene.IsEnabled = true;
			_mapZoomIndicatorPresenter.IsEnabled = true;
		}

		/// <summary>
		/// When immersion ends, applies the mode that was active before it.
		/// </summary>
		private void immersionModeController_ActivatedChanged(object sender, EventArgs e)
		{
			if (!ImmersionModeController.IsActivated)
				applyMapViewModeInScene(GetMapViewModeExceptImmersion());
		}

		/// <summary>
		/// Uses the state that preceded immersion; any other mode is returned as is.
		/// </summary>
		protected MapViewMode GetMapViewModeExceptImmersion()
		{
			if (MapViewMode == MapViewMode.Immersion)
				return _sceneMapViewModeState.PrevMapViewModeState.MapViewMode;

			return MapViewMode;
		}

		/// <summary>
		/// Uses 0.8 when the arrangement has no stored position, and does nothing before the scene
		/// is built.
		/// </summary>
		private void applyMapTopViewportPosition()
		{
			if (IsMapSceneBuilt)
				Scene.SetMapTopViewportPosition(MapArrangement.MapTopViewportPosition ?? 0.8f);
		}

		private void applyVideoTransparency()
		{
			if (MapViewMode != MapViewMode.LayoutOnly)
				Scene.VideoTransparency = getVideoTransparency();
		}

		protected void UpdateAllocatedOnMapAdapters()
		{
			MapSceneBuilder.UpdateAllocatedOnMapAdapters();
		}

		/// <summary>
		/// Example: map-only with no stored value gives 0.7; layout-only would give 1.0 but
		/// applyVideoTransparency never sets it there.
		/// </summary>
		private float getDefaultVideoTransparency()
		{
			return MapViewMode != MapViewMode.LayoutOnly
				? DEFAULT_VIDEO_TRANSPARENCY
				: 1.0f;
		}

		private float getVideoTransparency()
		{
			return MapArrangement.TryGetVideoTransparency(MapViewMode, out var transparency)
				? transparency
				: getDefaultVideoTransparency();
		}

		/// <summary>
		/// Geographic maps can always be zoomed and dragged; image maps only when their image is
		/// not the default one. Search mode and a null map disable it.
		/// </summary>
		private void setMapZoomDragCapability()
		{
			Scene.CanZoomDragMap = !VideoMonitorView.IsSearchingOn && SpecifiedMap != null &&
			                       (SpecifiedMap is IGeoMap || SpecifiedMap.ImageResource?.IsDefault == false);
		}

		private void mapToolbar_Thumbnail3dOnOffClicked(object sender, EventArgs e)
		{
			setArrangementIsThumbnail3dOn();
		}

		private void mapToolbar_LabelOnOffClicked(object sender, EventArgs eventArgs)
		{
			setArrangementIsLabelOn();
		}

		private void mapToolbar_BlinkOnOffClicked(object sender, EventArgs eventArgs)
		{
			setArrangementIsBlinkOn();
		}

		private void mapToolbar_SwitchDisplayOfflineCamerasClicked(object sender, EventArgs eventArgs)
		{
			setArrangementShowOfflineCameras();
		}

		private void mapToolbar_SwitchLayoutsClicked(object sender, EventArgs eventArgs)
		{
			setArrangementIsSwitchLayoutsOn();
		}

		private void mapToolbar_TopViewOnCheckedChanged(object sender, EventArgs e)
		{
			setArrangementIsTopViewOn();
		}

		/// <summary>
		/// Each toolbar setter copies the toggle into the arrangement and pushes it to the scene;
		/// blink and offline cameras are passed inverted because the scene methods take the
		/// opposite flag.
		/// </summary>
		private void setArrangementIsThumbnail3dOn()
		{
			SetArrangementValue(a => a.IsThumbnail3dOn = MapToolbar.ButtonThumbnail3d.IsToggleOn);
			Scene.SetMarkerThumbnail3d(MapArrangement.IsThumbnail3dOn);
		}

		private void setArrangementIsLabelOn()
		{
			SetArrangementValue(a => a.IsLabelOn = MapToolbar.ButtonLabel.IsToggleOn);
			Scene.SetMarkerTitleVisibility(MapArrangement.IsLabelOn);
		}

		private void setArrangementIsBlinkOn()
		{
			SetArrangementValue(a => a.IsBlinkOn = MapToolbar.ButtonBlink.IsToggleOn);
			Scene.ToggleBouncingStop(!MapArrangement.IsBlinkOn);
		}

		private void setArrangementShowOfflineCameras()
		{
			SetArrangementValue(a => a.ShowOfflineCameras = MapToolbar.ButtonShowOnlyOnlineCameras.IsToggleOn);
			Scene.ToggleSwitchDisplayOfflineCameras(!MapArrangement.ShowOfflineCameras);
		}

		private void setArrangementIsSwitchLayoutsOn()
		{
			SetArrangementValue(a => a.IsSwitchLayoutsOn = MapToolbar.ButtonSwitchLayouts.IsToggleOn);
		}

		private void setArrangementIsTopViewOn()
		{
			SetArrangementValue(a => a.IsTopViewOn = MapToolbar.ButtonTopView.IsChecked);
			Scene.IsTopViewOn = MapArrangement.IsTopViewOn;
		}

		/// <summary>
		/// Ignored without a map; the scene raises VideoTransparencyChanged, which stores the value
		/// per mode.
		/// </summary>
		private void mapToolbar_VideoTransparencyChanged(object sender, DataEventArgs<float> e)
		{
			if (SpecifiedMap != null)
			{
				Scene.VideoTransparency = e.Data;
			}
		}

		/// <summary>
		/// Clamps the slider to 0..4 before mapping: position 3 gives 0.4 + 3 * 0.15 = 0.85. The
		/// new scale is written to the map, then marker states, entities and markers are rebuilt.
		/// </summary>
		private void mapToolbar_IconSizeChanged(object sender, DataEventArgs<float> e)
		{
			if (SpecifiedMap != null)
			{
				SpecifiedMap.IconScale = MIN_ICON_SCALE + e.Data.FitToInterval(0, ICON_SCALE_STEPS) * (DEFAULT_ICON_SCALE - MIN_ICON_SCALE) / ICON_SCALE_STEPS;
				updateMarkersState();
				Scene.MarkerEntities.ForEach(m => m.Update());
				MapSceneBuilder.RebuildMarkers();
			}
		}

		private void onCameraAdapterZoneArmedStateChanged(ISecuredZoneProxy securedZoneProxy)
		{
			CameraAdapterZoneArmedStateChanged.Call(this, securedZoneProxy);
		}

		private void setMapArrangement()
		{
			// An empty layout or map id gives a fresh arrangement. Otherwise a stored arrangement
			// for the pair wins. Failing that, a copy of the current arrangement (which may be the
			// stored one of the previous map) takes the map's default zoom and position.
			if (CurrentLayoutId != Guid.Empty && SpecifiedMapId != Guid.Empty)
			{
				if (MapManager.MapArrangementCollection.TryGetValue(CurrentLayoutId, SpecifiedMapId, out var arrangement))
				{
					MapArrangement = arrangement;
					return;
				}

				MapArrangement = MapArrangement.Clone();
				MapArrangement.Zoom = SpecifiedMap.Zoom;
				MapArrangement.Position = SpecifiedMap.Position;
			}
			else
			{
				MapArrangement = new MapArrangement();
			}
		}

		private void refreshCurrentMap()
		{
			SetMap(SpecifiedMap, new SetMapOptions { ForceMapReload = true });
		}

		/// <summary>
		/// Only for a built scene in a map mode; the change-bar position only matters in
		/// map-and-layout mode.
		/// </summary>
		private void applyMapArrangement()
		{
			if (!IsMapSceneBuilt || MapViewMode == MapViewMode.LayoutOnly)
			{
				return;
			}

			applyVideoTransparency();

			if (MapViewMode == MapViewMode.MapAndLayout)
			{
				applyMapTopViewportPosition();
			}
		}

		/// <summary>
		/// The layout's arrangement is stored under its layout-and-map key first, so
		/// setMapArrangement picks it up. A built scene gets mode and arrangement now; otherwise,
		/// with maps present, the map is opened if the layout wants one.
		/// </summary>
		protected void SetMapViewModeAndArrangementFromLayout(ILayout layout)
		{
			setMapArrangementFromLayout(layout);
			setMapArrangement();
			
			if (IsMapSceneBuilt)
			{
				setMapViewModeFromLayout(layout);
				applyMapArrangement();
			}
			else if(MapManager.HasMaps)
			{
				OpenMapIfRequired();
			}
		}

		internal virtual async Task AddMarkerAsync(MapImagePlane plane, Marker m) { }
		
		public virtual void RemoveMarker(string name) { }

		public virtual void CreateMapWithMarker(IMarker marker) { }

		/// <summary>
		/// The layout's mode wins unless the scene or the map button requested otherwise, or a
		/// layout is being edited rather than newly created; then the scene's current mode is kept.
		/// Without maps outside edit mode it falls back to layout-only.
		/// </summary>
		private void setMapViewModeFromLayout(ILayout layout)
		{
			//Проверяем нужно ли сохранять параметры карты из слоя
			var mapViewMode = !_applyMapViewModeFromSceneRequested && !_applyMapViewModeFromMapButtonRequested && (!MonitorController.IsLayoutEditing || MonitorController.IsNewLayoutCreating)
				? layout?.MapViewMode ?? MapViewMode.LayoutOnly
				: Scene.MapViewMode;

			_applyMapViewModeFromSceneRequested = false;

			if (!IsEditMode && !MapManager.HasMaps)
				mapViewMode = MapViewMode.LayoutOnly;

			ApplyMapViewMode(mapViewMode);
		}

		/// <summary>
		/// Clones the layout's arrangement when it names a map; if that map no longer exists, its
		/// zoom and position are dropped. It is stored under the layout's map or, failing that, the
		/// specified map, and the toolbar toggles are set from it and pushed to the scene.
		/// </summary>
		private void setMapArrangementFromLayout(ILayout layout)
		{
			MapArrangement arrangement;
			Guid mapId = Guid.Empty;
			if (layout.MapId != Guid.Empty)
			{
				arrangement = layout.MapArrangement.Clone();

				var map = MapManager.GetMapById(layout.MapId);
				if (map != null)
				{
					mapId = map.Id;
				}
				else
				{
					arrangement.Zoom = null;
					arrangement.Position = null;
				}
			}
			else
			{
				arrangement = new MapArrangement();
			}

			if (mapId == Guid.Empty && SpecifiedMap != null)
			{
				mapId = SpecifiedMap.Id;
			}

			if (mapId != Guid.Empty)
			{
				MapManager.MapArrangementCollection[layout.LayoutGuid, mapId] = arrangement;
			}

			if (arrangement != null)
			{
				MapToolbar.ButtonThumbnail3d.IsToggleOn = arrangement.IsThumbnail3dOn;
				MapToolbar.ButtonLabel.IsToggleOn = arrangement.IsLabelOn;
				MapToolbar.ButtonBlink.IsToggleOn = arrangement.IsBlinkOn;
				MapToolbar.ButtonSwitchLayouts.IsToggleOn = arrangement.IsSwitchLayoutsOn;
				MapToolbar.ButtonTopView.IsChecked = arrangement.IsTopViewOn;
				MapToolbar.ButtonShowOnlyOnlineCameras.IsToggleOn = arrangement.ShowOfflineCameras;
				SetArrangementValue(a => a.MapTopViewportPosition = arrangement.MapTopViewportPosition);
			}

			setArrangementIsThumbnail3dOn();
			setArrangementIsLabelOn();
			setArrangementIsBlinkOn();
			setArrangementIsSwitchLayoutsOn();
			setArrangementIsTopViewOn();
			setArrangementShowOfflineCameras();
		}

		/// <summary>
		/// Shown only while no built scene is on screen; buildMapSceneAsync clears it.
		/// </summary>
		private void startLoadingAnimation()
		{
			if (!IsMapSceneBuilt)
			{
				VideoMonitorView.MapView.SetLoadingState(true);
			}
		}

		/// <summary>
		/// Switches maps if needed, then fits the view on that marker.
		/// </summary>
		private void onShowMarkerOnMapRequested(object sender, DataEventArgs<string> e)
		{
			SetMapWithMarker(e.Data, () => Scene.AdjustZoomAndPositionForMarkers(new[] { e.Data }));
		}
		
		/// <summary>
		/// Needs the camera's marker on the specified map, creating its controller if missing.
		/// Outside immersion the view fits the marker; inside, a geographic map jumps to maximum
		/// zoom at the marker before immersion moves to that camera.
		/// </summary>
		private void onEnterImmersionForCameraRequested(object sender, DataEventArgs<string> e)
		{
			var cameraName = e.Data;

			var marker = MapManager.FindMarker(SpecifiedMap, cameraName);

			if (marker == null)
				return;

			if (!MarkerControllers.ContainsKey(cameraName))
			{
				var adapter = BusinessLayerProvider.GetCameraAdapter(cameraName);
				if (adapter != null)
					CreateCameraMarkerOnMap(cameraName, adapter);
			}

			if (MapViewMode != MapViewMode.Immersion)
				Scene.AdjustZoomAndPositionForMarkers(new[] { cameraName });
			else
			{
				if (Scene.MapSurface.CurrentMap is IGeoMap)
				{
					Scene.MapSurface.Zoom = Scene.MapSurface.MaxZoom;
					Scene.MapSurface.Position = marker.Position;
				}
			}

			connectLive(cameraName);
			applyMapViewModeInScene(MapViewMode.Immersion);

			ImmersionModeController.SetImmersionStateForSelectedCamera(cameraName, null);
		}

		/// <summary>
		/// Moves the configuration handler to the new main root's manager and reapplies its UI
		/// options at once.
		/// </summary>
		private void rootCollection_MainRootChanged(object sender, EventArgs e)
		{
			_configurationManager.ConfigurationChanged -= configurationManager_ConfigurationChanged;
			_configurationManager = BusinessLayerProvider.MainConfigurationManager;
			_configurationManager.ConfigurationChanged += configurationManager_ConfigurationChanged;

			onUIOptionsChanged();
		}

		private void mapGeocodingController_RemoveMapPlace(object sender, EventArgs e)
		{
			Scene.RemoveAllMapPlace();
		}

		private void mapGeocodingController_MoveToMapPlace(object sender, MoveToMapPlaceEventArgs e)
		{
			moveMapToMapPlace(e.Address, e.Position, e.Zoom);
		}
		
		/// <summary>
		/// A marker with a controller is removed from the scene, disposed and forgotten; a marker
		/// without one is removed from the scene by name.
		/// </summary>
		protected void RemoveMarkerFromMapScene(string name)
		{
			if (MarkerControllers.TryGetValue(name, out IMarkerController markerController))
			{
				markerController.RemoveMarkerFromScene();
				markerController.Dispose();
				MarkerControllers.Remove(name);
			}
			else
				Scene?.RemoveMarker(name);
		}

		protected void RemoveEquipmentMarkersForParent(string parentComponentName)
		{
			if (Scene?.CurrentMap?.Markers is null)
				return;

			// Names are collected into a list first, so removal does not run while Markers is
			// being enumerated.
			var currentMarkers = Scene.CurrentMap.Markers.OfType<IIpDeviceEquipmentMarker>()
						.Where(m => m.ParentComponentName == parentComponentName)
						.Select(m => m.ComponentName)
						.ToList();

			currentMarkers.ForEach(x => RemoveMarkerFromMapScene(x));
		}

		/// <summary>
		/// Needs a built scene, no existing controller and a camera marker on the current map; the
		/// monitor's access restrictions decide whether the camera is view-only while armed.
		/// </summary>
		protected void CreateCameraMarkerOnMap(string cameraName, ICameraAdapter cameraAdapter)
		{
			if (Scene?.CurrentMap?.Markers is null || cameraAdapter is null)
				return;

			if (!IsMapSceneBuilt || MarkerControllers.ContainsKey(cameraName))
				return;

			var videoCameraMarker = Scene.CurrentMap.Markers.OfType<IVideoCameraMarker>()
				.FirstOrDefault(m => m.ComponentName == cameraName);
			if (videoCameraMarker == null)
				return;

			var controlAccess = VideoMonitorView.VideoChannelAppearanceTuner.CreateAccessRestrictionsFor(cameraAdapter);

			MapSceneBuilder.CreateVideoCamera(Scene.CurrentMap, videoCameraMarker, cameraAdapter,
				controlAccess.HasFlag(VideoChannelControlAccess.OnlyViewOnArm));

			UpdateAllocatedOnMapAdapters();
		}

		/// <summary>
		/// Creates equipment for each marker under the parent that has no controller yet; does
		/// nothing before the scene is built.
		/// </summary>
		protected void CreateEquipmentMarkersForParent(string parentComponentName, IComponentAdapter componentAdapter)
		{
			if (Scene?.CurrentMap?.Markers is null || componentAdapter is null)
				return;

			if (!IsMapSceneBuilt)
				return;

			var markers = Scene.CurrentMap.Markers.OfType<IIpDeviceEquipmentMarker>()
				.Where(m => m.ParentComponentName == parentComponentName)
				.ToList();

			foreach (var marker in markers)
			{
				if (!MarkerControllers.ContainsKey(marker.ComponentName))
					MapSceneBuilder.CreateComponentEquipment(Scene.CurrentMap, marker, null);
			}
		}

		/// <summary>
		/// Works only on a built scene and markers whose component is in the batch. Per distinct
		/// domain it preloads visualizations and device states for adapters not yet loaded; a
		/// failing domain is logged and device nodes are still created.
		/// </summary>
		protected async Task CreateAcfaMarkerOnMapAsync(IEnumerable<IAcfaComponentAdapter> acfaAdapters)
		{
			if (Scene?.CurrentMap?.Markers is null || acfaAdapters is null)
				return;

			if (!IsMapSceneBuilt)
				return;

			var markers = Scene.CurrentMap.Markers.OfType<DeviceNodeMarker>()
								.Where(m => acfaAdapters.Any(x => x.Name == m.ComponentName));

			if (!markers.Any())
				return;

			foreach (var domain in markers.Select(x => x.Domain).Distinct())
			{
				IRootContainer root = BusinessLayerProvider.RootCollection.GetRoot(domain);

				if (root != null)
				{
					try
					{
						// pre-load visualization before creating markers
						var toListVis = acfaAdapters
							.Where(x => x.Domain == domain && x.Component != null && !x.Device.VisualizationLoaded)
							.Select(x => x.Component)
							.ToArray();
						await root.AcfaService.ListVisualizationsAsync(toListVis, CancellationToken.None);

						// pre-load device states to update visibility and type on first paraneter
						var toSetupVis = acfaAdapters
							.Where(x => x.Domain == domain && x.Component != null && !x.Device.StatesLoaded)
							.Select(x => x.Component)
							.ToArray();
						await root.AcfaService.SetupVisualizationAsync(toSetupVis, CancellationToken.None);
					}
					catch (Exception e)
					{ 
						Log.Error(e, $"Error loading ACFA visualizations for {domain}");
					}
				}
			}

			await MapSceneBuilder.CreateDeviceNodesAsync(Scene.CurrentMap, markers);
		}
	}
}
