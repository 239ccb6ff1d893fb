namespace DRAREREX.System.Map
{
    using global::System;
    using global::System.Collections.Generic;
    using global::System.Drawing;
    using global::System.Linq;
    using global::System.Windows.Forms;
    using global::System.Windows.Forms.VisualStyles;

    using DRAREREX.BusinessLayer.Contracts;
    using DRAREREX.BusinessLayer.Contracts.Configuration;
    using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
    using DRAREREX.BusinessLayer.Contracts.Map;
    using DRAREREX.BusinessLayer.Contracts.Security;
    using DRAREREX.Framework.BaseUtils;
    using DRAREREX.Framework.UI.Contracts;
    using DRAREREX.Framework.UI.Contracts.Controllers;
    using DRAREREX.Framework.UI.Contracts.Factories;
    using DRAREREX.Framework.UI.Contracts.GraphicControls;
    using DRAREREX.Framework.UI.Contracts.GraphicControls.Button;
    using DRAREREX.Framework.UI.Contracts.GraphicControls.Button.SlideButtonContainer;
    using DRAREREX.Framework.UI.Contracts.GraphicControls.Button.ImageButton;
    using DRAREREX.Framework.UI.Contracts.GraphicControls.ContextMenu;
    using DRAREREX.Framework.UI.Contracts.GraphicControls.PlayControl;
    using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel;
    using DRAREREX.Framework.UI.Contracts.Input;
    using DRAREREX.Framework.UI.Contracts.LayoutManager;
    using DRAREREX.Framework.UI.Contracts.Map;
    using DRAREREX.Framework.UI.Contracts.Zoom;
    using DRAREREX.Framework.UI.LocalizableResources;
    using DRAREREX.Framework.Utility;
    using DRAREREX.Framework.Utility.DependencyInjector;
    using DRAREREX.System.Map.AxiomRenderFramework;
    using DRAREREX.System.Map.AxiomRenderFramework.MapViewModeStates;
    using DRAREREX.System.Map.Contracts;
    using DRAREREX.System.Map.Contracts.Entities;
    using DRAREREX.System.Video.Contracts.Controllers;
    using DRAREREX.System.Video.Contracts.Controllers.Monitor;
    using DRAREREX.System.Video.Contracts.Controls.Monitor;
    using DRAREREX.System.Video.Contracts.Model;
    using garvito.ngp.BusinessLayer;

    /// <summary>
    /// Класс, отвечающий за управление видом карты.
    /// </summary>
    public partial class ControllableMapViewController : IMapViewController
    {
        #region Fields

        /// <summary>
        /// Кол-во фиксированных значений положения вьюпорта карты.
        /// </summary>
        private const int COUNT_OF_FIXED_VALUES_MAP_TOP_VIEWPORT_POSITION = 5;

        /// <summary>
        /// Стандартное значение прозрачности прозрачной части экрана, если поле 
        /// <see cref="MapArrangement.videoTransparency"/> не установлено.
        /// </summary>
        private const float DEFAULT_VIDEO_TRANSPARENCY = 0.7f;

        /// <summary>
        /// Идентификатор константы, содержащей данные кнопки закрытой карты.
        /// </summary>
        public const string MAP_VIEW_MODE_CHANGE_CLOSE_MAP_BUTTON_SKIN_ID = "{0484D26B-EF80-4387-A6A9-4FEFD1A70AAD}";

        /// <summary>
        /// Идентификатор константы, содержащей данные кнопки открытой карты 2D.
        /// </summary>
        public const string MAP_VIEW_MODE_CHANGE_SHOW_2D_BUTTON_SKIN_ID = "{84851C86-284F-4920-BCF2-657062C41795}";

        /// <summary>
        /// Минимальное значение позиции вьюпорта карты.
        /// </summary>
        public const float MIN_MAP_TOP_VIEWPORT_POSITION = 0.5f;

        /// <summary>
        /// Максимальное значение позиции вьюпорта карты.
        /// </summary>
        public const float MAX_MAP_TOP_VIEWPORT_POSITION = 0.8f;

        /// <summary>
        /// Отображаемая карта.
        /// </summary>
        private IMap _specifiedMap;

        /// <summary>
        /// Предоставляет сервис управления картами.
        /// </summary>
        protected readonly IMapManager MapManager;

        /// <summary>
        /// Предоставляет сервис для создания классов карт.
        /// </summary>
        protected readonly IMapSystemFactory MapSystemFactory;

        /// <summary>
        /// Фабрика UI элементов.
        /// </summary>
        protected readonly IUIControlsFactory ControlsFactory;

        /// <summary>
        /// Модель монитора видео.
        /// </summary>
        protected readonly IVideoMonitorModelProxy VideoMonitorModel;

        /// <summary>
        /// Предоставляет доступ к услугам поставщика бизнес-уровня.
        /// </summary>
        protected readonly IBusinessLayerProvider BusinessLayerProvider;

        /// <summary>
        /// Предоставляет сервис управления настройками конфигурации.
        /// </summary>
        protected readonly IConfigurationManager ConfigurationManager;

        /// <summary>
        /// Предоставляет сервис управления состоянием элементов панели инструментов карты.
        /// </summary>
        protected readonly IMapToolbarManager MapToolbarManager;

        /// <summary>
        /// Состояние вида сцены карты в зависимости от необходимого вида карты.
        /// </summary>
        protected IMapViewModeState SceneMapViewModeState;

        /// <summary>
        /// Строитель сцены карты.
        /// </summary>
        protected IMapSceneBuilder MapSceneBuilder;

        /// <summary>
        /// Экземпляр класса более высокого уровня, который управляет сценой карты и обрабатывает её события.
        /// </summary>
        protected IMapRenderEngine Engine;

        /// <summary>
        /// Сцена карты.
        /// </summary>
        protected IMapScene Scene;

        /// <summary>
        /// Настройки анимаций.
        /// </summary>
        protected IMapAnimationSettings AnimationSettings;

        /// <summary>
        /// Кнопка карты.
        /// </summary>
        protected ISlideButtonContainer MapButton;

        /// <summary>
        /// Презентер, отвечающий за отображение панели с информацией о масштабе карты.
        /// </summary>
        protected MapZoomIndicatorPresenter MapZoomIndicatorPresenter;

        /// <summary>
        /// Обрабатывает контекстное меню видеокамеры.
        /// </summary>
        protected IVideoCameraContextMenuProcessor VideoCameraContextMenuProcessor;

        /// <summary>
        /// Обрабатывает контекстное меню датчика.
        /// </summary>
        protected IMarkerEntityContextMenuProcessor SensorContextMenuProcessor;

        /// <summary>
        /// Обрабатывает контекстное меню реле.
        /// </summary>
        protected IRelayContextMenuProcessor RelayContextMenuProcessor;

        /// <summary>
        /// Обрабатывает контекстное меню устройства.
        /// </summary>
        protected IDeviceNodeContextMenuProcessor DeviceNodeContextMenuProcessor;

        /// <summary>
        /// Обрабатывает контекстное меню сцены карты.
        /// </summary>
        protected IMapSceneContextMenuProcessor MapSceneContextMenuProcessor;

        /// <summary>
        /// Карта по умолчанию.
        /// </summary>
        protected IMap NullMap;

        /// <summary>
        /// Отображаемая карта.
        /// </summary>
        protected IMap DisplayedMap;

        /// <summary>
        /// Указывает, был ли инициализирован контроллер.
        /// </summary>
        protected bool IsInitialized;

        /// <summary>
        /// Предыдущий вид карты.
        /// </summary>
        protected MapViewMode? PrevMapViewMode;

        /// <summary>
        /// Переход к другому виду карты в процессе выполнения.
        /// </summary>
        private bool _isMapViewModeTransitionInProgress;

        /// <summary>
        /// Значение, указывающее, нужно ли устанавливать вид и выравнивание карты из одинакового макета.
        /// </summary>
        protected bool SetMapViewModeAndArrangementFromSameLayout;

        /// <summary>
        /// Класс с механиком выполнения автоувеличения при срабатывании зоны камеры.
        /// </summary>
        private AutoZoomOnAlert _autoZoomOnAlert;

        /// <summary>
        /// Признак того, что автоувеличение включено.
        /// </summary>
        private bool _autoZoomOnAlertEnabled;

        #endregion

        #region Properties

        /// <summary>
        /// Выравнивание элементов карты.
        /// </summary>
        private MapArrangement _mapArrangement = new MapArrangement();

        /// <summary>
        /// Возвращает идентификатор открытого текущего макета.
        /// </summary>
        protected Guid CurrentLayoutId
        {
            // With no layout applied, StandardLayoutId.XKRATOR_EMPTY_GUID is returned.
            get { return Layout == null ? StandardLayoutId.XKRATOR_EMPTY_GUID : Layout.LayoutGuid; }
        }

        /// <summary>
        /// Возвращает идентификатор открытой текущей карты.
        /// </summary>
        protected Guid SpecifiedMapId
        {
            get { return SpecifiedMap == null ? Guid.Empty : SpecifiedMap.Id; }
        }

        #endregion

        #region Events

        /// <summary>
        /// Событие, возникающее при изменении текущей карты.
        /// </summary>
        public event DataEventHandler<IMap> MapChanging;

        /// <summary>
        /// Событие, возникающее при изменении текущей карты.
        /// </summary>
        public event EventHandler MapChanged;

        /// <summary>
        /// Событие, возникающее до применения текущего макета.
        /// </summary>
        public event DataEventHandler<ILayout> LayoutChanging;

        /// <summary>
        /// Событие, возникающее при изменении статуса зоны камеры.
        /// </summary>
        public event DataEventHandler<ISecuredZoneProxy> CameraAdapterZoneArmedStateChanged;

        /// <summary>
        /// Событие возникает, когда первый раз создается сцена карты.
        /// </summary>
        public event EventHandler MapSceneFirstTimeBuild;

        #endregion

        #region Implementation of IFrameController

        /// <summary>
        /// Возвращает значение, указывающее, закончено ли построений сцены карты.
        /// </summary>
        public bool IsMapSceneBuilt { get; protected set; }

        /// <summary>
        /// Возвращает текущий вид карты.
        /// </summary>
        public MapViewMode MapViewMode
        {
            // With no mode state yet, the controller reports layout-only mode.
            get { return SceneMapViewModeState == null ? MapViewMode.Layout : SceneMapViewModeState.MapViewMode; }
        }

        /// <summary>
        /// Возвращает или задаёт значение, указывающее, выполняется ли переход к другому виду карты.
        /// </summary>
        public bool IsMapViewModeTransitionInProgress
        {
            get { return _isMapViewModeTransitionInProgress; }
            set
            {
                // Only a real change is handled, so repeated writes of the same value do not
                // reapply the mode.
                if (_isMapViewModeTransitionInProgress != value)
                {
                    _isMapViewModeTransitionInProgress = value;

                    // When a transition ends, the current mode is applied immediately to fix the
                    // final layout after the animation. OnStateTransitionCompleted is what clears
                    // the flag.
                    if (!IsMapViewModeTransitionInProgress)
                    {
                        ApplyMapViewMode(MapViewMode);
                    }
                }
            }
        }

        /// <summary>
        /// Возвращает значение, указывающее, был ли освобожден контроллер.
        /// </summary>
        public bool IsDisposed { get; private set; }

        /// <summary>
        /// Возвращает или задает отображаемую карту.
        /// </summary>
        public IMap SpecifiedMap
        {
            get { return _specifiedMap; }
            private set
            {
                // MapChanging is raised before the field changes, so handlers see the old map
                // through SpecifiedMap and the new one in the argument.
                OnMapChanging(value);
                _specifiedMap = value;
                // Drag capability and arrangement are both derived from the new map, so they must
                // follow the assignment above.
                setMapZoomDragCapability();
                // This selects the stored arrangement for the (layout, map) pair. Scene zoom,
                // position and transparency are only pushed later, by applyMapArrangment in
                // SetMap.
                setMapArrangement();
                // MapChanged is raised last, so handlers see the new map together with its
                // arrangement.
                OnMapChanged();
            }
        }

        /// <summary>
        /// Возвращает или задает текущий макет.
        /// </summary>
        public ILayout Layout { get; protected set; }

        /// <summary>
        /// Событие возникает при смене положения черной полосы, которая возникает при смене карты.
        /// </summary>
        public event EventHandler ChangeBarYPositionChanged;

        /// <summary>
        /// Позиция полосы, возникающей при смене карты.
        /// </summary>
        public int ChangeBarYPosition
        {
            get { return Scene.ChangeBarYPosition; }
        }

        /// <summary>
        /// Возвращает вид монитора.
        /// </summary>
        public IVideoMonitorView VideoMonitorView { get; private set; }

        /// <summary>
        /// Возвращает видео-монитор.
        /// </summary>
        public IMonitorController MonitorController { get; private set; }

        /// <summary>
        /// Предоставляет сервис управления состоянием элементов компоновки пользовательского интерфейса программы.
        /// </summary>
        protected IDesktopLayoutController DesktopLayoutController { get; private set; }

        /// <summary>
        /// Возвращает контроллер перехода в режим панорамы.
        /// </summary>
        public IImmersionModeController ImmersionModeController { get; private set; }

        /// <summary>
        /// Возвращает коллекцию контроллеров маркеров.
        /// </summary>
        public IDictionary<string, IMarkerController> MarkerControllers { get; private set; }

        /// <summary>
        /// Возвращает и задает выравнивание элементов карты.
        /// </summary>
        public MapArrangement MapArrangement
        {
            get { return _mapArrangement ?? (_mapArrangement = new MapArrangement()); }
            // The property never returns null, because a null assignment is replaced by a new
            // arrangement.
            set { _mapArrangement = value ?? new MapArrangement(); }
        }

        /// <summary>
        /// Возвращает зум карты по умолчанию.
        /// </summary>
        public int DefaultMapZoom
        {
            get { return SpecifiedMap == null ? default(int) : SpecifiedMap.Zoom; }
        }

        /// <summary>
        /// Возвращает позицию карты по умолчанию.
        /// </summary>
        public PointF DefaultMapPosition
        {
            get { return SpecifiedMap == null ? PointF.Empty : SpecifiedMap.Position; }
        }

        #endregion

        #region Constructor/Destructor

        /// <summary>
        /// Инициализируется новый экземпляр класса <see cref="ControllableMapViewController"/>.
        /// </summary>
        /// <param name="videoMonitorView">Вид монитора видео.</param>
        /// <param name="videoMonitorModel">Модель монитора видео.</param>
        /// <param name="mapButton">Кнопка карты.</param>
        /// <param name="mapToolbarManager">Менеджер тулбара карты.</param>
        /// <param name="renderingContext">Контекст рендеринга.</param>
        /// <param name="mapSystemFactory">Фабрика подсистемы Карта.</param>
        /// <param name="controlsFactory">Фабрика UI элементов.</param>
        /// <param name="monitorController">Контроллер монитора наблюдения.</param>
        /// <param name="mapManager">Менеджер карт.</param>
        /// <param name="desktopLayoutController">Контроллер предоставляющий сервис управления состоянием элементов компоновки пользовательского интерфейса программы.</param>
        public ControllableMapViewController(
            IVideoMonitorView videoMonitorView,
            IVideoMonitorModelProxy videoMonitorModel,
            ISlideButtonContainer mapButton,
            IMapToolbarManager mapToolbarManager,
            IRenderingContext renderingContext,
            IMapSystemFactory mapSystemFactory,
            IUIControlsFactory controlsFactory, 
            IMonitorController monitorController,
            IMapManager mapManager,
            IDesktopLayoutController desktopLayoutController)
        {
            VideoMonitorView = Guard.ArgumentNotNull(videoMonitorView, "videoMonitorView");
            VideoMonitorModel = Guard.ArgumentNotNull(videoMonitorModel, "videoMonitorModel");

            MapSystemFactory = Guard.ArgumentNotNull(mapSystemFactory, "mapSystemFactory");
            ControlsFactory = Guard.ArgumentNotNull(controlsFactory, "controlFactory");
            
            MonitorController = Guard.ArgumentNotNull(monitorController, "monitorController");
            DesktopLayoutController = desktopLayoutController;
            
            MarkerControllers = new Dictionary<string, IMarkerController>();
            
            // The business layer is resolved from the service locator, not injected, so it must be
            // registered before construction.
            BusinessLayerProvider = DependencyInjector.ServiceLocator.GetInstance<IBusinessLayerProvider>();
            ConfigurationManager = BusinessLayerProvider.MainConfigurationManager;

            // The animation setting is read once here and updated again in OnUIOptionsChanged.
            AnimationSettings = new MapAnimationSettings { IsAnimationEnabled = ConfigurationManager.UIOptions.IsSmoothMotionAllowed };

            Engine = mapSystemFactory.CreateMapRenderEngine(renderingContext, AnimationSettings);
            
            MapManager = Guard.ArgumentNotNull(mapManager, "mapManager");
            MapToolbarManager = Guard.ArgumentNotNull(mapToolbarManager, "mapToolbarManager");
            // Toolbar and button animation times follow the shared settings, so they are
            // reassigned whenever UI options change.
            MapToolbarManager.MapToolbarAppearanceAnimationTime = AnimationSettings.MapSlideAnimationTime;
            MapToolbarManager.VideoTransparencyChanged += mapToolbarManager_VideoTransparencyChanged;
            MapToolbarManager.SearchAddressOnGeoMap += mapToolbarManager_SearchAddressOnGeoMap;
            MapToolbarManager.Thumbnail3dOnOffClicked += mapToolbarManager_Thumbnail3dOnOffClicked;
            MapToolbarManager.LabelOnOffClicked += mapToolbarManager_LabelOnOffClicked;
            MapToolbarManager.BlinkOnOffClicked += mapToolbarManager_BlinkOnOffClicked;
            MapToolbarManager.SwitchLayoutsClicked += mapToolbarManager_SwitchLayoutsClicked;

            // Re-applying the same layout resets mode and arrangement by default (see
            // isLayoutChanged).
            SetMapViewModeAndArrangementFromSameLayout = true;

            MapButton = mapButton;
            MapButton.TotalAnimationTime = AnimationSettings.SlideButtonAnimationTime;

            MapButton.Click += toggleMapRequest;
            MapButton.MaxClick += mapButton_MaxClick;
            MapButton.MinClick += mapButton_MinClick;
            MapButton.ButtonMouseDown += mapButton_MouseDown;
            MapButton.ButtonMouseMove += mapButton_MouseMove;
            MapButton.ButtonMouseUp += mapButton_MouseUp;

            VideoMonitorView.ToggleMapRequest += toggleMapRequest;
            VideoMonitorView.ToggleMapTo2DRequest += videoMonitorView_ToggleMapTo2DRequest;
            VideoMonitorView.MonitorZoomController.ZoomProcessStarted += monitorZoomController_ZoomProcessStarted;
        }

        /// <summary>
        /// Обрабатывает событие смены положения полосы изменени я карты.
        /// </summary>
        /// <param name="o">Источник сообщения.</param>
        /// <param name="e">Пустой аргумент.</param>
        private void scene_ChangeBarYPositionChanged(object o, EventArgs e)
        {
            CallHelper.Call(ChangeBarYPositionChanged, this);
        }

        /// <summary>
        /// Обрабатывает событие неудачной загрузки карты.
        /// </summary>
        /// <param name="sender">Источник сообщения.</param>
        /// <param name="dataEventArgs">Аргументы сообщения.</param>
        private void mapSurface_MapLoadFailed(object sender, DataEventArgs<Exception> dataEventArgs)
        {
            INotificationPanelManager notification = DependencyInjector.ServiceLocator.GetInstance<INotificationPanelManager>();
            notification?.AddMessage(StringResources.MapLoadFailed, RemoteNotificationIconType.AttentionWarning);
            
            Guard.RegisterException(dataEventArgs.Data, "[ControllableMapViewController] Map load failed.");
        }

        /// <summary>
        /// Обрабатывает событие фиксации панели.
        /// </summary>
        /// <param name="o">Источник события.</param>
        /// <param name="e">Аргумент.</param>
        private void desktopLayoutController_DesktopLayoutPanelPinnedStateChanged(object o, DataEventArgs<bool> e)
        {
            Scene.CanAddMarkersToLayout(e.Data);
        }

        /// <summary>
        /// Инициализирует контроллер с заданными параметрами.
        /// </summary>
        public void Initialize()
        {
            // Repeated calls are ignored, so subscriptions are never doubled.
            if (IsInitialized)
            {
                return;
            }
            
            PreInitialize();

            Engine.Initialize();
            // The render target is attached before Scene is read from the engine and used below.
            Engine.RenderTarget.Attach(VideoMonitorView.MapView);

            Scene = Engine.Scene;
            Scene.ToolTipManager = MapSystemFactory.CreateMapSceneToolTipManager(VideoMonitorView);
            // The scene starts with the view's current visibility. mapView_VisibleChanged keeps it
            // in step later.
            Scene.IsMapViewVisible = VideoMonitorView.MapView.IsVisible;

            if (DesktopLayoutController != null)
            {
                DesktopLayoutController.DesktopLayoutPanelPinnedStateChanged += desktopLayoutController_DesktopLayoutPanelPinnedStateChanged;
            }

            SubscribeToMapScene();
            InitializeContextMenu();

            // The builder receives the context menu processors, so InitializeContextMenu must run
            // before it.
            CreateMapSceneBuilder();

            SubscribeToBusinessLayerProvider();
            SubscribeToView();

            MonitorController.LayoutApplied += monitorController_LayoutApplied;

            ConfigurationManager.ConfigurationChanged += configurationManager_ConfigurationChanged;

            ImmersionModeController = MapSystemFactory.CreateImmersionModeController(
                Scene, MonitorController, VideoMonitorView, ControlsFactory, AnimationSettings);

            ImmersionModeController.ActivatedChanged += immersionModeController_ActivatedChanged;

            // The button visibility is set before any layout is applied, so it starts hidden
            // because Layout is null.
            updateMapButtonVisibility();

            PostInitialize();

            // The flag is set last, so camera collection events arriving during initialization
            // skip BuildMapScene.
            IsInitialized = true;
        }

        /// <summary>
        /// Выбрать карту.
        /// </summary>
        /// <param name="map">Отображаемая карта.</param>
        public virtual void SetMap(IMap map)
        {
            // Equals also covers two nulls, so re-selecting the current map, or null twice, does
            // nothing and does not rebuild the scene.
            if (IsDisposed || Equals(SpecifiedMap, map))
            {
                return;
            }

            // The panorama is tied to a camera of the old map, so it is closed before the map is
            // replaced.
            ImmersionModeController.SwitchOffImmersionMode();

            SpecifiedMap = map;

            setCopyright();
            // This rebuilds the scene for the new map. applyMapArrangment runs after it because it
            // does nothing until IsMapSceneBuilt is true.
            SetDisplayedMap();
            applyMapArrangment();
        }

        /// <summary>
        /// Выполняет создание новой карты.
        /// </summary>
        public virtual void CreateNewMap()
        {
        }

        /// <summary>
        /// Останавливает редактирование текущей точки линки.
        /// </summary>
        public void StopEditingCurrentImmersionLinkPoint()
        {
            var editable = ImmersionModeController as IImmersionModeContext;
            editable?.StopEditingCurrentLinkPoint();
        }

        /// <summary>
        /// Освобождает ресурсы, занимаемые контроллером.
        /// </summary>
        public virtual void Dispose()
        {
            // Dispose is a no-op before Initialize and on repeated calls.
            if (IsDisposed || !IsInitialized)
            {
                return;
            }

            PreDispose();

            MonitorController.LayoutApplied -= monitorController_LayoutApplied;
            ConfigurationManager.ConfigurationChanged -= configurationManager_ConfigurationChanged;

            UnsubscribeFromBusinessLayerProvider();
            UnsubscribeFromView();
            // Scene unsubscription still needs Scene, so Scene is set to null only after it.
            UnsubsribeFromMapScene();

            // The panorama is closed and the mode state disposed before the engine that owns the
            // scene is released.
            ImmersionModeController.SwitchOffImmersionMode();
            safeDeactivateMapViewModeState();
            SceneMapViewModeState = null;

            if (DesktopLayoutController != null)
            {
                DesktopLayoutController.DesktopLayoutPanelPinnedStateChanged -= desktopLayoutController_DesktopLayoutPanelPinnedStateChanged;
            }

            Engine.Dispose();
            Engine = null;
            Scene = null;

            PostDispose();

            IsInitialized = false;
            IsDisposed = true;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Выполняет установку вертикального выравнивания кнопки карты.
        /// </summary>
        public void SetAlignmentOfMapButton()
        {
            // A running transition or an active search always centres the button, whatever the
            // mode.
            if (IsMapViewModeTransitionInProgress || VideoMonitorView.IsSearchingOn)
            {
                MapButton.Alignment = VerticalAlignment.Center;
            }
            else if (MapViewMode == MapViewMode.MapOnly)
            {
                MapButton.Alignment = VerticalAlignment.Top;
            }
            else if (MapViewMode == MapViewMode.Map)
            {
                MapButton.Alignment = VerticalAlignment.Center;
            }
            else
            {
                MapButton.Alignment = VerticalAlignment.Bottom;
            }
        }

        /// <summary>
        /// Проверяет, готова ли сцена карты к отображению.
        /// </summary>
        /// <returns> <value>True</value>, если сцена карты полностью построена. <value>False</value> - в противном случае.</returns>
        public bool IsSceneReady()
        {
            // The scene counts as ready only after a successful build and with neither scene state
            // animations nor a mode transition running.
            return IsMapSceneBuilt && !Scene.IsStateTransitionInProgress && !IsMapViewModeTransitionInProgress;
        }

        #endregion

        #region Protected Methods

        /// <summary>
        /// Отображает загрузочный индикатор изображения карты.
        /// </summary>
        protected void ShowMapImageLoadingIndicator()
        {
        }

        /// <summary>
        /// Скрывает загрузочный индикатор изображения карты.
        /// </summary>
        protected void HideMapImageLoadingIndicator()
        {
        }

        /// <summary>
        /// Запрещает манипулирование картой, выполняемое пользовательским интерфейсом; например, перетаскивание и т.д.
        /// </summary>
        protected void DisableMapManipulations()
        {
            Scene.IsEnabled = false;
            MapZoomIndicatorPresenter.IsEnabled = false;
        }

        /// <summary>
        /// Разрешает манипулирование картой, выполняемое пользовательским интерфейсом; например, перетаскивание и т.д. 
        /// </summary>
        protected void EnableMapManipulations()
        {
            Scene.IsEnabled = true;
            MapZoomIndicatorPresenter.IsEnabled = true;
        }

        /// <summary>
        /// Удаляет маркер с сцены карты и освобождает контроллер маркера.
        /// </summary>
        /// <param name="name">Имя маркера.</param>       
        protected void RemoveMarkerFromMapScene(string name)
        {
            IMarkerController controller;
            // An unknown name is a no-op, so removing the same marker twice is allowed.
            if (!MarkerControllers.TryGetValue(name, out controller))
            {
                return;
            }

            // The marker leaves the scene before its controller is disposed, and the dictionary
            // entry is removed last.
            controller.RemoveMarkerFromScene();
            controller.Dispose();
            MarkerControllers.Remove(name);
        }

        /// <summary>
        /// Выполняет установку положения вьюпорта карты.
        /// </summary>
        protected void ApplyMapTopViewportPosition()
        {
            if (IsMapSceneBuilt)
            {
                // A null stored position falls back to the preferred value of the current range,
                // which updateSceneDimensions computes.
                Scene.MapTopViewportPosition = MapArrangement.MapTopViewportPosition ?? Scene.MapTopViewportPositionRange.PreferredValue;
            }
        }

        /// <summary>
        /// Выполняет установку зума карты.
        /// </summary>
        protected void ApplyMapZoomAndPositon()
        {
            // While the panorama is active the scene view belongs to the immersion controller, so
            // the stored zoom and position are not pushed.
            if (IsMapSceneBuilt && !ImmersionModeController.IsActivated)
            {
                int zoom = GetMapZoom();
                PointF position = GetMapPosition();

                Scene.SetMapZoomAndPosition(zoom, position);
            }
        }

        /// <summary>
        /// Выполняет задание видеопрозрачности сцены карты.
        /// </summary>
        protected void ApplyVideoTransparency()
        {
            // In layout-only mode the scene transparency is left as is. The Layout branch of
            // getDefaultVideoTransparency is still reached through getVideoTransparency.
            if (MapViewMode != MapViewMode.Layout)
            {
                Scene.VideoTransparency = getVideoTransparency();
            }
        }

        /// <summary>
        /// Обновляет коллекцию камер, которые отображаются на карте.
        /// </summary>
        protected void UpdateAllocatedOnMapAdapters()
        {
            // The list is materialized so the channel collection receives a snapshot that does not
            // track later marker changes.
            IEnumerable<string> names = 
                (from controller in MarkerControllers
                 where controller.Value is IVideoCameraController
                 select controller.Key).ToList();

            VideoMonitorView.ChannelCollection.SetAllocatedOnMapCameraAdapterList(names);
        }

        /// <summary>
        /// Возвращает значение прозрачности видео.
        /// </summary>
        /// <returns>Значение прозрачности видео.</returns>
        private float getVideoTransparency()
        {
            float transparency;
            if (!MapArrangement.TryGetVideoTransparency(MapViewMode, out transparency))
            {
                return getDefaultVideoTransparency();
            }

            return transparency;
        }

        /// <summary>
        /// Выполняет переход к определённому виду карты.
        /// </summary>
        /// <param name="mapViewMode">Вид карты к переходу.</param>
        protected virtual void TransitToMapViewMode(MapViewMode mapViewMode)
        {
            var oldMapViewMode = MapViewMode;

            // Clipping is on whenever MapOnly is entered or left, covering the animation in both
            // directions. The old mode is read before the switch, because MapViewMode changes
            // during it.
            VideoMonitorView.ClippingState = (mapViewMode == MapViewMode.MapOnly) || (oldMapViewMode == MapViewMode.MapOnly);

            switch (mapViewMode)
            {
                case MapViewMode.Map:
                    TransitToMapAndLayoutMode(oldMapViewMode);
                    break;
                case MapViewMode.Layout:
                    TransitToLayoutOnlyMode();
                    break;
                case MapViewMode.MapOnly:
                    TransitToMapOnlyMode();
                    break;
                // The panorama is never entered through an animated transit. Its callers use
                // applyMapViewModeInScene(Immersion) directly.
                case MapViewMode.Immersion:
                    break;
                default:
                    Guard.ThrowValueNotSupported(mapViewMode, "MapViewMode");
                    break;
            }
        }

        /// <summary>
        /// Выполняет переход к режиму отображения карты и выбранного макета.
        /// </summary>
        /// <param name="oldMapViewMode">Предыдущий вид карты.</param>
        protected virtual void TransitToMapAndLayoutMode(MapViewMode? oldMapViewMode)
        {
            // Transit starts an animation, and the final layout is applied by ApplyMapViewMode
            // once IsMapViewModeTransitionInProgress returns to false.
            transitSceneToMapViewMode(MapViewMode.Map);

            // The toolbar is animated in only when coming from layout-only mode, the one mode in
            // which it is hidden.
            if (oldMapViewMode == MapViewMode.Layout)
            {
                MapToolbarManager.ShowAnimated();
            }
        }

        /// <summary>
        /// Выполняет переход к режиму отображения только выбранного макета.
        /// </summary>
        protected virtual void TransitToLayoutOnlyMode()
        {
            VideoMonitorView.AllowDrop = false;

            transitSceneToMapViewMode(MapViewMode.Layout);
            MapToolbarManager.HideAnimated();
        }

        /// <summary>
        /// Выполняет переход к режиму отображения только карты.
        /// </summary>
        protected virtual void TransitToMapOnlyMode()
        {
            VideoMonitorView.AllowDrop = true;
            VideoMonitorView.ChannelContainer.DeselectControl();

            transitSceneToMapViewMode(MapViewMode.MapOnly);
        }

        /// <summary>
        /// Выполняет действия, необходимые перед инициализацией контроллера.
        /// </summary>
        protected virtual void PreInitialize()
        {
        }

        /// <summary>
        /// Выполняет действия, необходимые после инициализации контроллера.
        /// </summary>
        protected virtual void PostInitialize()
        {
            MapZoomIndicatorPresenter = new MapZoomIndicatorPresenter(Scene, VideoMonitorView, ControlsFactory, this);

            // The handler is called once by hand to set the zoom indicator's initial state from
            // current permissions.
            MapManager.MapAccessChanged += mapManager_MapAccessChanged;
            mapManager_MapAccessChanged(MapManager, new EventArgs());

            // Auto zoom exists only while the option is on. OnUIOptionsChanged creates or disposes
            // it when the option flips.
            _autoZoomOnAlertEnabled = BusinessLayerProvider.MainConfigurationManager.UIOptions.MapAutoZoomOnAlert;
            if (_autoZoomOnAlertEnabled)
            {
                _autoZoomOnAlert = new AutoZoomOnAlert(Scene, this);
            }
        }

        /// <summary>
        /// Обрабатывает событие изменения прав доступа к карте.
        /// </summary>
        /// <param name="sender">Источник сообщения.</param>
        /// <param name="e">Аргументы сообщения.</param>
        private void mapManager_MapAccessChanged(object sender, EventArgs e)
        {
            MapZoomIndicatorPresenter.IsActive = MapManager.IsMapMoveScalePermitted;
        }

        /// <summary>
        /// Выполняет подписку к событиям сцены карты.
        /// </summary>
        protected virtual void SubscribeToMapScene()
        {
            Scene.XkratorProjectionChanged += scene_XkratorProjectionChanged;
            Scene.MapTopViewportPositionChanged += scene_MapTopViewportPositionChanged;
            Scene.ZoomValueChanged += scene_ZoomValueChanged;
            Scene.ZoomPositionChanged += scene_ZoomPositionChanged;
            Scene.TransitionToLinkedMapRequested += scene_TransitionToLinkedMapRequested;
            Scene.MapSurface.MapSet += mapSurface_MapSet;
            Scene.MapSurface.MapSetFailed += mapSurface_MapSetFailed;
            Scene.MapSurface.MapLoadFailed += mapSurface_MapLoadFailed;
            Scene.MouseCapture += scene_MouseCapture;
            Scene.MouseRelease += scene_MouseRelease;
            Scene.CursorUpdate += scene_CursorUpdate;
            Scene.StateTransitionCompleted += scene_StateTransitionCompleted;
            Scene.RequestToShowContextMenuForMarker += scene_RequestToShowContextMenuForMarker;
            Scene.RequestToShowContextMenuForMapScene += scene_RequestToShowContextMenuForMapScene;
            Scene.VideoCameraMarkerMouseClick += scene_VideoCameraMarkerMouseClick;
            Scene.CameraSelected += scene_SelectVideoCamera;
            Scene.VisibilityChanged += scene_VisibilityChanged;
            Scene.VideoTransparencyChanged += scene_VideoTransparencyChanged;
            Scene.TrackedObjectAppearanceExpectedInCamera += scene_TrackedObjectAppearanceExpectedInCamera;
            Scene.ChangeBarYPositionChanged += scene_ChangeBarYPositionChanged;
        }

        /// <summary>
        /// Выполняет отписку от событий сцены карты.
        /// </summary>
        protected virtual void UnsubsribeFromMapScene()
        {
            Scene.XkratorProjectionChanged -= scene_XkratorProjectionChanged;
            Scene.MapTopViewportPositionChanged -= scene_MapTopViewportPositionChanged;
            Scene.ZoomValueChanged -= scene_ZoomValueChanged;
            Scene.ZoomPositionChanged -= scene_ZoomPositionChanged;
            Scene.TransitionToLinkedMapRequested -= scene_TransitionToLinkedMapRequested;
            Scene.MapSurface.MapSet -= mapSurface_MapSet;
            Scene.MapSurface.MapSetFailed -= mapSurface_MapSetFailed;
            Scene.MapSurface.MapLoadFailed -= mapSurface_MapLoadFailed;
            Scene.MouseCapture -= scene_MouseCapture;
            Scene.MouseRelease -= scene_MouseRelease;
            Scene.CursorUpdate -= scene_CursorUpdate;
            Scene.StateTransitionCompleted -= scene_StateTransitionCompleted;
            Scene.RequestToShowContextMenuForMarker -= scene_RequestToShowContextMenuForMarker;
            Scene.RequestToShowContextMenuForMapScene -= scene_RequestToShowContextMenuForMapScene;
            Scene.VideoCameraMarkerMouseClick -= scene_VideoCameraMarkerMouseClick;
            Scene.CameraSelected -= scene_SelectVideoCamera;
            Scene.VisibilityChanged -= scene_VisibilityChanged;
            Scene.VideoTransparencyChanged -= scene_VideoTransparencyChanged;
            Scene.TrackedObjectAppearanceExpectedInCamera -= scene_TrackedObjectAppearanceExpectedInCamera;
            Scene.ChangeBarYPositionChanged -= scene_ChangeBarYPositionChanged;
        }

        /// <summary>
        /// Выполняет подписку к событиям сервиса бизнес-уровня.
        /// </summary>
        protected virtual void SubscribeToBusinessLayerProvider()
        {
            BusinessLayerProvider.AvailableCameraAdapterCollectionChanged += businessLayerProvider_AvailableCameraAdapterCollectionChanged;
            BusinessLayerProvider.ComponentPropertiesChangedObserver.IsActivatedChanged += businessLayerProvider_IsActivatedChanged;
            BusinessLayerProvider.ComponentCollectionChangedObserver.SensorCollectionChanged += businessLayerProvider_SensorCollectionChanged;
            BusinessLayerProvider.ComponentCollectionChangedObserver.RelayCollectionChanged += businessLayerProvider_RelayCollectionChanged;
            BusinessLayerProvider.ComponentCollectionChangedObserver.DeviceNodeCollectionChanged += businessLayerProvider_DeviceNodeCollectionChanged;
        }

        /// <summary>
        /// Выполняет отписку от событий сервиса бизнес-уровня.
        /// </summary>
        protected virtual void UnsubscribeFromBusinessLayerProvider()
        {
            BusinessLayerProvider.AvailableCameraAdapterCollectionChanged -= businessLayerProvider_AvailableCameraAdapterCollectionChanged;
            BusinessLayerProvider.ComponentPropertiesChangedObserver.IsActivatedChanged -= businessLayerProvider_IsActivatedChanged;
            BusinessLayerProvider.ComponentCollectionChangedObserver.SensorCollectionChanged -= businessLayerProvider_SensorCollectionChanged;
            BusinessLayerProvider.ComponentCollectionChangedObserver.RelayCollectionChanged -= businessLayerProvider_RelayCollectionChanged;
            BusinessLayerProvider.ComponentCollectionChangedObserver.DeviceNodeCollectionChanged -= businessLayerProvider_DeviceNodeCollectionChanged;
        }

        /// <summary>
        /// Выполняет инициализацию всплывающих меню для сцены карты и её сущностей.
        /// </summary>
        protected virtual void InitializeContextMenu()
        {
            IContextMenu contextMenu = ControlsFactory.CreateContextMenu("{C1C151D1-604E-4732-8743-F8DEA97F0CF9}");
            VideoMonitorView.GetRootPane().Controls.Add(contextMenu);

            VideoCameraContextMenuProcessor = new VideoCameraContextMenuProcessor(contextMenu, VideoMonitorView, ControlsFactory, Scene);
            VideoCameraContextMenuProcessor.RequestToSwitchArmedState += videoCameraContextMenuProcessor_RequestToSwitchArmedState;
            VideoCameraContextMenuProcessor.RequestToSwitchPrivateArmedState += videoCameraContextMenuProcessor_RequestToSwitchPrivateArmedState;
            VideoCameraContextMenuProcessor.RequestToShowLayout += videoCameraContextMenuProcessor_RequestToShowLayout;
            VideoCameraContextMenuProcessor.RequestToCopyChannel += videoCameraContextMenuProcessor_RequestToCopyChannel;

            SensorContextMenuProcessor = new SensorContextMenuProcessor(contextMenu, VideoMonitorView, ControlsFactory, Scene);
            RelayContextMenuProcessor = new RelayContextMenuProcessor(contextMenu, VideoMonitorView, ControlsFactory, Scene);
            DeviceNodeContextMenuProcessor = new DeviceNodeContextMenuProcessor(contextMenu, VideoMonitorView, ControlsFactory, Scene);
            MapSceneContextMenuProcessor = new MapSceneContextMenuProcessor(contextMenu, VideoMonitorView, ControlsFactory, Scene, MapManager, BusinessLayerProvider);
        }

        /// <summary>
        /// Создает класс для построения сцены карты.
        /// </summary>
        protected virtual void CreateMapSceneBuilder()
        {
            MapSceneBuilder = MapSystemFactory.CreateMapSceneBuilder(
                Engine.Scene,
                VideoMonitorView,
                VideoMonitorModel,
                BusinessLayerProvider,
                MarkerControllers,
                VideoCameraContextMenuProcessor,
                SensorContextMenuProcessor,
                RelayContextMenuProcessor,
                DeviceNodeContextMenuProcessor,
                false);
        }

        /// <summary>
        /// Выполняет действия, необходимые перед освобождением контроллера.
        /// </summary>
        protected virtual void PreDispose()
        {
            // Auto zoom and the zoom indicator are released before the engine and scene they use.
            if (_autoZoomOnAlert != null)
            {
                _autoZoomOnAlert.Dispose();
                _autoZoomOnAlert = null;
            }

            MapManager.MapAccessChanged -= mapManager_MapAccessChanged;
            if (MapZoomIndicatorPresenter != null)
            {
                MapZoomIndicatorPresenter.Dispose();
                MapZoomIndicatorPresenter = null;
            }

            MapToolbarManager.VideoTransparencyChanged -= mapToolbarManager_VideoTransparencyChanged;
            MapToolbarManager.SearchAddressOnGeoMap -= mapToolbarManager_SearchAddressOnGeoMap;
            MapToolbarManager.Thumbnail3dOnOffClicked -= mapToolbarManager_Thumbnail3dOnOffClicked;
            MapToolbarManager.LabelOnOffClicked -= mapToolbarManager_LabelOnOffClicked;
            MapToolbarManager.BlinkOnOffClicked -= mapToolbarManager_BlinkOnOffClicked;
            MapToolbarManager.SwitchLayoutsClicked -= mapToolbarManager_SwitchLayoutsClicked;
        }

        /// <summary>
        /// Выполняет действия, необходимые после освобождения контроллера.
        /// </summary>
        protected virtual void PostDispose()
        {
        }

        /// <summary>
        /// Выполняет подписку к событиям вида карты.
        /// </summary>
        protected virtual void SubscribeToView()
        {
            VideoMonitorView.MapView.Drawn += mapView_Drawn;
            VideoMonitorView.MapView.SizeChanged += mapView_SizeChanged;
            VideoMonitorView.MapView.VisibleChanged += mapView_VisibleChanged;

            VideoMonitorView.BeforeMouseClick += videoMonitorView_BeforeMouseClick;
            VideoMonitorView.MouseDown += videoMonitorView_MouseDown;
            VideoMonitorView.MouseMove += videoMonitorView_MouseMove;
            VideoMonitorView.MouseUp += videoMonitorView_MouseUp;
            VideoMonitorView.MouseLeave += videoMonitorView_MouseLeave;
            VideoMonitorView.LostCapture += videoMonitorView_LostCapture;
            VideoMonitorView.MouseWheel += videoMonitorView_MouseWheel;
            VideoMonitorView.MonitoringModeChanged += videoMonitorView_MonitoringModeChanged;
            VideoMonitorView.BeforeSetIdleMode += videoMonitorView_BeforeSetIdleMode;

            VideoMonitorView.ChannelCollection.ChannelArmedChanged += channel_ChannelArmedChanged;
            VideoMonitorView.Substrate.ImmersionModeRequested += channel_ImmersionModeRequested;

            var rootPane = VideoMonitorView.GetRootPane() as IRootPane;
            if (rootPane != null)
            {
                rootPane.FrameStarted += rootPane_FrameStarted;
                rootPane.FrameEnded += rootPane_FrameEnded;
            }
        }

        #endregion

        #region IMapViewController Members

        /// <summary>
        /// Выполняет переход от вида монитора к виду карты для видеоканала с архивом.
        /// </summary>
        /// <param name="cameraAdapter">Адаптер камеры.</param>
        /// <param name="archives">Коллекция архивов.</param>
        /// <param name="time">Время для установки положения воспроизведения в архиве.</param>
        /// <param name="rect">Прямоугольник, задающий координаты видимой части изображения консоли.</param>
        public void ConnectArchive(ICameraAdapter cameraAdapter, IEnumerable<garvito.ngp.BusinessLayer.Archive.IArchiveDataSource> archives, DateTime time, RectangleF rect)
        {
            IMarkerController controller;
            // Cameras with no marker controller on the current map are ignored. For archives, the
            // playback start value of 3 seconds is passed as given.
            if (MarkerControllers.TryGetValue(cameraAdapter.Name, out controller))
            {
                VideoMonitorView.OnCameraSelectedOnMap(cameraAdapter.Name);

                var videoCameraController = controller as IVideoCameraController;
                if (videoCameraController != null)
                {
                    videoCameraController.ConnectArchive(time, TimeSpan.FromSeconds(3), PlaySpeed.DefaultPositivePlaySpeed, archives, rect);
                }
            }
        }

        /// <summary>
        /// Выполняет переход от вида монитора к виду карты для видеоканала в режиме Live.
        /// </summary>
        /// <param name="cameraAdapter">Адаптер камеры.</param>
        public void ConnectLive(ICameraAdapter cameraAdapter)
        {
            IMarkerController controller;
            if (MarkerControllers.TryGetValue(cameraAdapter.Name, out controller))
            {
                var videoCameraController = controller as IVideoCameraController;
                if (videoCameraController != null)
                {
                    videoCameraController.ConnectLive();
                }
            }
        }

        #endregion

        /// <summary>
        /// Выполняет отписку от событий вида карты.
        /// </summary>
        protected virtual void UnsubscribeFromView()
        {
            VideoMonitorView.MapView.Drawn -= mapView_Drawn;
            VideoMonitorView.MapView.SizeChanged -= mapView_SizeChanged;
            VideoMonitorView.MapView.VisibleChanged -= mapView_VisibleChanged;

            VideoMonitorView.BeforeMouseClick -= videoMonitorView_BeforeMouseClick;
            VideoMonitorView.MouseDown -= videoMonitorView_MouseDown;
            VideoMonitorView.MouseMove -= videoMonitorView_MouseMove;
            VideoMonitorView.MouseUp -= videoMonitorView_MouseUp;
            VideoMonitorView.MouseLeave -= videoMonitorView_MouseLeave;
            VideoMonitorView.LostCapture -= videoMonitorView_LostCapture;
            VideoMonitorView.MouseWheel -= videoMonitorView_MouseWheel;
            VideoMonitorView.MonitoringModeChanged -= videoMonitorView_MonitoringModeChanged;
            VideoMonitorView.BeforeSetIdleMode -= videoMonitorView_BeforeSetIdleMode;

            VideoMonitorView.ChannelCollection.ChannelArmedChanged -= channel_ChannelArmedChanged;
            VideoMonitorView.Substrate.ImmersionModeRequested -= channel_ImmersionModeRequested;

            var rootPane = VideoMonitorView.GetRootPane() as IRootPane;
            if (rootPane != null)
            {
                rootPane.FrameStarted -= rootPane_FrameStarted;
                rootPane.FrameEnded -= rootPane_FrameEnded;
            }
        }

        #region Private Methods

        /// <summary>
        /// Проверяет, является ли применяемый макет - новым.
        /// </summary>
        /// <param name="newLayout">Применяемый макет.</param>
        /// <returns><see langword="True"/>, если макет является новым, иначе - <see langword="false"/>.</returns>
        private bool isLayoutWithDifferentIdApplied(ILayout newLayout)
        {
            // A missing layout on either side counts as a different layout, so the panorama is
            // closed.
            return Layout == null || newLayout == null || newLayout.LayoutGuid != Layout.LayoutGuid;
        }

        /// <summary>
        /// Выполняет действия, необходимые до применения текущего макета.
        /// </summary>
        protected virtual void OnLayoutChanging(ILayout newLayout)
        {
            // The panorama survives re-applying the same layout and is closed only when the layout
            // identity changes.
            if (isLayoutWithDifferentIdApplied(newLayout) && ImmersionModeController.IsActivated)
            {
                ImmersionModeController.SwitchOffImmersionMode();
            }

            CallHelper.Call(this, LayoutChanging, newLayout);
        }

        /// <summary>
        /// Выполняет применение вида карты.
        /// </summary>
        /// <param name="mapViewMode">Применяемый вид карты.</param>
        public virtual void ApplyMapViewMode(MapViewMode mapViewMode)
        {
            switch (mapViewMode)
            {
                case MapViewMode.Map:
                    ApplyMapAndLayoutMode();
                    break;
                case MapViewMode.Layout:
                    ApplyLayoutOnlyMode();
                    break;
                case MapViewMode.MapOnly:
                    ApplyMapOnlyMode();
                    break;
                case MapViewMode.Immersion:
                    break;
                default:
                    Guard.ThrowValueNotSupported(MapViewMode, "MapViewMode");
                    break;
            }
        }

        /// <summary>
        /// Возвращает имя ближнего соседа в заданном направлении у заданной камеры.
        /// </summary>
        /// <param name="side">Сторона, с которой ищется сосед</param>
        /// <param name="cameraName">Имя камеры, у которой ищется сосед</param>
        /// <returns>Имя камеры соседа</returns>
        public string GetCameraNeighborAt(Side side, string cameraName)
        {
            return Scene.GetCameraNearestNeighborAt(side, cameraName);
        }

        private void updateMerkersState()
        {
            foreach (var markerController in MarkerControllers.Values)
            {
                markerController.UpdateMarkerState();
            }
        }

        /// <summary>
        /// Выполняет переход к режиму отображения карты и выбранного макета.
        /// </summary>
        protected virtual void ApplyMapAndLayoutMode()
        {
            VideoMonitorView.AllowDrop = true;

            applyMapViewModeInScene(MapViewMode.Map);
            MapToolbarManager.ShowImmediately();

            ApplyMapTopViewportPosition();
        }

        /// <summary>
        /// Выполняет переход к режиму отображения только выбранного макета.
        /// </summary>
        protected virtual void ApplyLayoutOnlyMode()
        {
            VideoMonitorView.AllowDrop = false;

            applyMapViewModeInScene(MapViewMode.Layout);
            MapToolbarManager.HideImmediately();
        }

        /// <summary>
        /// Выполняет переход к режиму отображения только карты.
        /// </summary>
        protected virtual void ApplyMapOnlyMode()
        {
            VideoMonitorView.AllowDrop = true;
            VideoMonitorView.ChannelContainer.DeselectControl();

            applyMapViewModeInScene(MapViewMode.MapOnly);
            MapToolbarManager.ShowImmediately();
        }

        /// <summary>
        /// Выполняет переход на карту.
        /// </summary>
        /// <param name="map">Карта, на которую нужно перейти.</param>
        protected virtual void TransitToLinkedMap(IMap map)
        {
            SetMap(map);
        }

        /// <summary>
        /// Выполняет процедуру, необходимую когда состояние вьюпорта сцены карты было изменено.
        /// </summary>
        /// <param name="mode">Вид карты.</param>
        protected virtual void OnMapTopViewportPositionChangedInScene(MapViewMode mode)
        {
            // The scene reports a mode different from the current one when the user drags the
            // viewport across a mode boundary. That drag is turned into a full mode transition
            // after its incline animation is stopped.
            if (MapViewMode != mode)
            {
                Scene.StopMapInclineChangeAnimation();
                TransitToMapViewMode(mode);
            }
            else if (mode == MapViewMode.Map && !Scene.IsMapTopViewportPositionCorrected)
            {
                MapArrangement.MapTopViewportPosition = Scene.MapTopViewportPosition;
            }
        }

        /// <summary>
        /// Выполняет процедуру, необходимую когда состояние зума карты было изменено.
        /// </summary>
        protected virtual void OnZoomValueChangedInScene()
        {
            if (isMapImageZoomStateCanBeSaved())
            {
                MapArrangement.Zoom = Scene.MapZoom;
            }
        }

        /// <summary>
        /// Выполняет процедуру, необходимую когда состояние позиции положения зума карты было изменено.
        /// </summary>
        protected virtual void OnZoomPositionChangedInScene()
        {
            if (isMapImageZoomStateCanBeSaved())
            {
                MapArrangement.Position = Scene.MapPosition;
            }
        }

        /// <summary>
        /// Выполняет процедуру, необходимую когда состояние прозрачности видео было изменено.
        /// </summary>
        protected virtual void OnVideoTransparencyChangedInScene()
        {
            // Transparency is stored per view mode, so map-only and map-with-layout keep
            // independent values. The toolbar is synced from the scene value.
            MapArrangement.SetVideoTransparency(MapViewMode, Scene.VideoTransparency);
            MapToolbarManager.VideoTransparency = Scene.VideoTransparency;
        }

        /// <summary>
        /// Определить зум карты.
        /// </summary>
        /// <returns>Зум карты.</returns>
        public int GetMapZoom()
        {
            return MapArrangement.Zoom ?? DefaultMapZoom;
        }

        /// <summary>
        /// Определить позицию карты.
        /// </summary>
        /// <returns>Позиция карты.</returns>
        public PointF GetMapPosition()
        {
            return MapArrangement.Position ?? DefaultMapPosition;
        }

        /// <summary>
        /// Выполняет установку текущей карты.
        /// </summary>
        protected virtual void SetDisplayedMap()
        {
            // With no selected map, a placeholder map is built, so the surface and scene builder
            // never receive null.
            DisplayedMap = SpecifiedMap ?? getNullMap();

            // Manipulation stays disabled while the image loads. mapSurface_MapSet and
            // mapSurface_MapSetFailed both re-enable it, so every load path ends enabled.
            DisableMapManipulations();
            ShowMapImageLoadingIndicator();
            SetMapToMapSurface();
            BuildMapScene();
        }

        /// <summary>
        /// Выполняет установку карты на поверхность карты.
        /// </summary>
        protected virtual void SetMapToMapSurface()
        {
            // A copy receives the arrangement's zoom and position, so the map object held by the
            // map manager keeps its own defaults.
            IMap mapCopy = DisplayedMap.Copy();
            mapCopy.Zoom = GetMapZoom();
            mapCopy.Position = GetMapPosition();

            Scene.MapSurface.SetMap(mapCopy);
        }

        /// <summary>
        /// Выполняет построение сцены карты.
        /// </summary>
        protected virtual void BuildMapScene()
        {
            // A zero-size view cannot be laid out, so the build is skipped. mapView_SizeChanged
            // calls BuildMapScene again while the scene interior has not been created.
            if (VideoMonitorView.MapView.Size == Size.Empty || IsDisposed)
            {
                return;
            }

            PreBuildMapScene();

            updateSceneDimensions();

            // Only a successful build marks the scene built and applies the layout's view mode.
            // The shown code never resets IsMapSceneBuilt to false, and MapSceneFirstTimeBuild is
            // raised after every successful build.
            if (MapSceneBuilder.Build(DisplayedMap ?? getNullMap()))
            {
                IsMapSceneBuilt = true;
                OnMapSceneFirstBuild();
                setMapViewModeFromLayout(Layout);
            }

            // This runs even when the build failed, so zoom indicator initialization and camera
            // selection restoration are still attempted.
            PostBuildMapScene();
        }

        /// <summary>
        /// Событие вызывается, когда сцена карты строится первый раз.
        /// </summary>
        protected virtual void OnMapSceneFirstBuild()
        {
            CallHelper.Call(this, MapSceneFirstTimeBuild);
        }

        /// <summary>
        /// Выполняет опрерации до построения сцены карты.
        /// </summary>
        protected virtual void PreBuildMapScene()
        {
        }

        /// <summary>
        /// Выполняет операции после построения сцены карты.
        /// </summary>
        protected virtual void PostBuildMapScene()
        {
            if (MapZoomIndicatorPresenter != null)
            {
                MapZoomIndicatorPresenter.Initialize();
            }

            restoreVideoCameraSelection();
            UpdateAllocatedOnMapAdapters();
        }

        /// <summary>
        /// Выполняет действия, необходимые после установки вида карты.
        /// </summary>
        protected virtual void PostMapViewModeSet()
        {            
        }

        /// <summary>
        /// Выполняет определённые действия после изменения системных настроек.
        /// </summary>
        protected virtual void OnUIOptionsChanged()
        {
            AnimationSettings.IsAnimationEnabled = ConfigurationManager.UIOptions.IsSmoothMotionAllowed;

            SetAlignmentOfMapButton();
            MapButton.TotalAnimationTime = AnimationSettings.SlideButtonAnimationTime;

            MapToolbarManager.MapToolbarAppearanceAnimationTime = AnimationSettings.MapSlideAnimationTime;
            
            updateMerkersState();

            bool autoZoomOnAlert = BusinessLayerProvider.MainConfigurationManager.UIOptions.MapAutoZoomOnAlert;
            // The object is only rebuilt when the option actually changes, so unrelated UI option
            // edits keep the current instance.
            if (_autoZoomOnAlertEnabled != autoZoomOnAlert)
            {
                _autoZoomOnAlertEnabled = autoZoomOnAlert;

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
        /// Выполняет действия, необходимые при изменении отображаемой карты.
        /// </summary>
        /// <param name="map">Новая отображаемая карта.</param>
        protected virtual void OnMapChanging(IMap map)
        {
            CallHelper.Call(this, MapChanging, map);
        }

        /// <summary>
        /// Выполняет действия, необходимые после смены карты.
        /// </summary>
        protected virtual void OnMapChanged()
        {
            CallHelper.Call(this, MapChanged);
        }

        /// <summary>
        /// Проверяет текущую карту на наличие выбранной камеры. В случае ее отсутствия происходит выбор карты, на
        /// которой эта камера присутствует. Эта проверка выполняется только в режиме отображения "карта+раскладка".
        /// </summary>
        /// <param name="cameraName">Имя камеры, по которой будет найдена карта.</param>
        public virtual void TrySetSuitableMapIfCameraAbsentInCurrentMap(string cameraName)
        {
            // The automatic map switch happens only in map-with-layout mode.
            if (Scene.MapViewMode != MapViewMode.Map)
            {
                return;
            }

            // A camera absent from the current map, or no map at all, triggers a lookup. Without a
            // suitable map the current one stays.
            if (SpecifiedMap == null ||
                !SpecifiedMap.Markers.Any(marker => marker.ComponentName == cameraName))
            {
                var suitableMap = MapManager.FindSuitableMapIfSelectedCameraAbsentInCurrentMap(cameraName);
                if (suitableMap != null)
                {
                    SetMap(suitableMap);
                }
            }
        }

        /// <summary>
        /// Выполняет действия, необходимые при завершении перехода состояний сцены.
        /// </summary>
        protected virtual void OnStateTransitionCompleted()
        {
            // Clearing the flag through the property, not the field, triggers ApplyMapViewMode for
            // the mode now reported by the state.
            IsMapViewModeTransitionInProgress = false;
        }

        /// <summary>
        /// Устанавливает доступное оборудование для обработчика контекстного меню.
        /// </summary>
        private void setAvailableEquipmentForContextMenuProcessor()
        {
            // Lists are rebuilt on every menu request, so recently placed or activated equipment
            // is reflected.
            IEnumerable<IRay> sensors = getAvailableSensorsFromIpDevicesWithoutCamera();
            IEnumerable<IRelay> relays = getAvailableRelaysFromIpDevicesWithoutCamera();

            MapSceneContextMenuProcessor.SetAvailableEquipment(sensors, relays);
        }

        /// <summary>
        /// Возвращает коллекцию доступных датчиков устройств без камер для подписки.
        /// </summary>
        /// <returns>Коллекция датчиков.</returns>
        private IEnumerable<IRay> getAvailableSensorsFromIpDevicesWithoutCamera()
        {
            // Sensors come both from the device itself and from its IO channels. Only activated
            // ones not yet on the scene are offered in the menu.
            var result =
                from pair in BusinessLayerProvider.RootCollection.AvailableIpDeviceWithoutCameraCollection.Select(device => new { device, equipment = device.Equipment })
                from ray in
                    (from entry in pair.equipment.Rays
                     select entry).Concat(
                         from channel in pair.device.Equipment.IoDeviceChannels
                         from ray in channel.Rays
                         select ray)
                where ray.IsActivated && !Scene.ContainsMarker(ray.Name)
                select ray;

            return result.ToList();
        }

        /// <summary>
        /// Возвращает коллекцию доступных реле устройств без камер для подписки.
        /// </summary>
        /// <returns>Коллекция реле.</returns>
        private IEnumerable<IRelay> getAvailableRelaysFromIpDevicesWithoutCamera()
        {
            // The same rule applies to relays: device relays plus channel relays, activated and
            // not yet placed on the scene.
            var result =
                from pair in BusinessLayerProvider.RootCollection.AvailableIpDeviceWithoutCameraCollection.Select(device => new { device, equipment = device.Equipment })
                from relay in
                    (from entry in pair.equipment.Relays
                     select entry).Concat(
                         from channel in pair.equipment.IoDeviceChannels
                         from relay in channel.Relays
                         select relay)
                where relay.IsActivated && !Scene.ContainsMarker(relay.Name)
                select relay;

            return result.ToList();
        }

        /// <summary>
        /// Выполняет выбор камеры на сцене карты в том случае, если выбранный на видеоканале.
        /// </summary>
        private void restoreVideoCameraSelection()
        {
            IVideoChannel selectedChannel = VideoMonitorView.ChannelCollection.SelectedChannel;
            // Channels without a bound camera do not change the map selection.
            if (selectedChannel != null && selectedChannel.CameraAdapter.Camera != null)
            {
                string name = selectedChannel.CameraAdapter.Name;
                Scene.SetSelectedVideoCamera(name);
            }
        }

        /// <summary>
        /// Выполняет поиск маркера на отображаемой карте по имени компонента.
        /// </summary>
        /// <param name="componentName">Имя компонента.</param>
        /// <param name="marker">Набор, соответствующий контроллер.</param>
        /// <returns><value>True</value> если маркер был найден. <value>False</value> - в противном случае.</returns>
        private bool tryFindMarkerOnCurrentMap(string componentName, out IMarker marker)
        {
            marker = SpecifiedMap == null ? null : SpecifiedMap.Markers.FirstOrDefault(mrk => mrk.ComponentName == componentName);
            return marker != null;
        }

        /// <summary>
        /// Обрабатывает нажатие на кнопку карты, переводящее в режим отображения только макета.
        /// </summary>
        /// <param name="sender">Источник события.</param>
        /// <param name="e">Аргумент.</param>
        private void mapButton_MinClick(object sender, EventArgs e)
        {
            Scene.StopMapInclineChangeAnimation();
            TransitToMapViewMode(MapViewMode.Layout);
        }

        /// <summary>
        /// Обрабатывает нажатие на кнопку карты, переводящее в режим отображения только карты.
        /// </summary>
        /// <param name="sender">Источник события.</param>
        /// <param name="e">Аргумент.</param>
        private void mapButton_MaxClick(object sender, EventArgs e)
        {
            Scene.StopMapInclineChangeAnimation();
            TransitToMapViewMode(MapViewMode.MapOnly);
        }

        /// <summary>
        /// Обрабатывает событие применения скина к кнопке смены вида карты.
        /// </summary>
        /// <param name="sender">Источник события.</param>
        /// <param name="e">Аргумент.</param>
        private void mapViewModeChangeButton_SkinApplied(object sender, EventArgs e)
        {
            var button = sender as IImageButton;
            if (button != null)
            {
                button.Size = button.ImageButtonStyle.NormalImage.Size;
            }
        }

        /// <summary>
        /// Обрабатывает событие аппаратного опроса устройства - сенсор.
        /// </summary>
        /// <typeparam name="T">Тип оборудования.</typeparam>
        /// <typeparam name="U">Тип маркера.</typeparam>
        /// <param name="component">Компонент оборудования.</param>
        /// <param name="createEquipmentMarkerAction">Создание маркера.</param>
        private void processCameraEquipmentComponentActivatedChange<T, U>(T component, Action<U, ICameraAdapter> createEquipmentMarkerAction)
            where T : IActivatedComponent, INamedComponent
            where U : class, IIpDeviceEquipmentMarker
        {
            IMarker marker;
            bool result = tryFindMarkerOnCurrentMap(component.Name, out marker);

            var equipmentMarker = marker as U;
            // Components whose marker is not on the current map, or whose marker has another type,
            // are ignored.
            if (!result || equipmentMarker == null)
            {
                return;
            }

            // An activated component always gets a freshly created marker, and any existing one is
            // removed first so no duplicate controller remains. A deactivated component only loses
            // its marker.
            bool markerIsAlreadyCreated = MarkerControllers.ContainsKey(component.Name);

            if (component.IsActivated)
            {
                if (markerIsAlreadyCreated)
                {
                    RemoveMarkerFromMapScene(component.Name);
                }
                ICameraAdapter cameraAdapter = getCameraAdapterByCameraName(equipmentMarker.CameraName);
                createEquipmentMarkerAction(equipmentMarker, cameraAdapter);
            }
            else
            {
                if (markerIsAlreadyCreated)
                {
                    RemoveMarkerFromMapScene(component.Name);
                }
            }
        }

        /// <summary>
        /// Обновляет коллекцию маркеров оборудования указанной камеры.
        /// </summary>
        /// <typeparam name="T">Тип маркера.</typeparam>
        /// <param name="cameraName">Имя камеры.</param>
        /// <param name="createEquipmentCollectionAction">Создание коллекции маркеров.</param>
        private void refreshDisplayedEquipmentCollectionOfCamera<T>(string cameraName, Action<IMap, ICameraAdapter> createEquipmentCollectionAction) where T : class, IIpDeviceEquipmentMarker
        {
            if (SpecifiedMap == null)
            {
                return;
            }

            // Without a live adapter for the camera, the existing markers are left untouched.
            ICameraAdapter cameraAdapter = getCameraAdapterByCameraName(cameraName);
            if (cameraAdapter == null)
            {
                return;
            }

            // The matching markers are copied to a list before removal starts. All of this
            // camera's markers of type T are then recreated from the map by the action.
            foreach (var marker in SpecifiedMap.Markers.Where(mrk => mrk is T && ((T)mrk).CameraName == cameraName).Cast<T>().ToList())
            {
                RemoveMarkerFromMapScene(marker.ComponentName);
            }

            createEquipmentCollectionAction(SpecifiedMap, cameraAdapter);
        }

        /// <summary>
        /// Возвращает адаптер камеры по имени камеры.
        /// </summary>
        /// <param name="cameraName">Имя камеры.</param>
        /// <returns>Адаптер камеры.</returns>
        private ICameraAdapter getCameraAdapterByCameraName(string cameraName)
        {
            return BusinessLayerProvider.AvailableCameraAdapterCollection.FirstOrDefault(
                adapter => adapter != null && adapter.Camera != null && adapter.Name == cameraName);
        }

        /// <summary>
        /// Выполняет обновление размеров основных элементов сцены карты.
        /// </summary>
        private void updateSceneDimensions()
        {
            // Получаем размеры карты.
            float panelWidth = VideoMonitorView.MapView.Width;
            float panelHeight = VideoMonitorView.MapView.Height;

            // Получаем предпочитаемые размеры изображения карты при минимальном зуме. Это нужно для того, чтобы
            // можно было скорректировать размеры и позицию вьюпорта карты. Размеры вьюпорта устанавливаются так
            // чтобы изображение карты не растягивалось. Если размеры панельки больше по высоте, чем ширина
            // изображения карты, то размеры вьюпорта устанавливаются на основе предпочитаемой высоты, в противном
            // случае размер вьюпорта устанавливается равным размерам панели.
            var mapImageSize = Scene.MapSurface.GetMapImagePreferredSizeAtMinZoom(VideoMonitorView.MapView.Width);
            // This defaults to the full panel height, so with no known image size minViewPosition
            // is 1 - 1 = 0 and the range is just MIN..MAX.
            var mapBuildingHeight = panelHeight;

            if (!mapImageSize.IsEmpty)
            {
                mapBuildingHeight = mapImageSize.Height;
            }

            // Расчет положения вью главной сцены карты.
            var minViewPosition = 1f - (mapBuildingHeight / panelHeight);
            // Both ends are raised to minViewPosition, so the range never starts below what the
            // image height allows. When minViewPosition exceeds 0.8, both ends become equal.
            var mapTopViewportPositionMax = Math.Max(MAX_MAP_TOP_VIEWPORT_POSITION, minViewPosition);
            var mapTopViewportPositionMin = Math.Max(MIN_MAP_TOP_VIEWPORT_POSITION, minViewPosition);

            Scene.MapTopViewportPositionRange = new MapTopViewportPositionRange(
                mapTopViewportPositionMin,
                mapTopViewportPositionMax,
                COUNT_OF_FIXED_VALUES_MAP_TOP_VIEWPORT_POSITION);

            Scene.SetDimensions(panelWidth, panelHeight, mapBuildingHeight);

            // A size change alters the geometry the active mode state animates over, so its
            // animations are rebuilt here. Before the first mode is set the state is null and this
            // is skipped.
            SceneMapViewModeState?.UpdateAnimations();
        }

        /// <summary>
        /// Возвращает карту по умолчанию.
        /// </summary>
        /// <returns>Карта по умолчанию.</returns>
        private IMap getNullMap()
        {
            // The placeholder map is created once and reused for every later fallback.
            NullMap = NullMap ?? MapSystemFactory.CreateMap(string.Empty, MapImageResource.Default);
            return NullMap;
        }

        /// <summary>
        /// Возвращает значение, указывающее, можно ли сохранять состояние зума карты.
        /// </summary>
        /// <returns><value>True</value> если состояние зума карты можно сохранять. <value>False</value> - в противном случае.</returns>
        private bool isMapImageZoomStateCanBeSaved()
        {
            // Zoom changes made by auto zoom or in the panorama are temporary, and keeping them
            // out of the arrangement preserves the user's saved view.
            return !Scene.MapSurface.IsAutoZoomRunning && !(Scene.MapViewMode == MapViewMode.Immersion);
        }

        /// <summary>
        /// Выполняет переход сцены к заданному виду карты.
        /// </summary>
        /// <param name="mapViewMode">Вид карты, к которому необходимо выполнить переход.</param>
        private void transitSceneToMapViewMode(MapViewMode mapViewMode)
        {
            setMapViewModeState(mapViewMode);

            if (SceneMapViewModeState != null)
            {
                SceneMapViewModeState.Transit();
            }
        }

        /// <summary>
        /// Выполняет применение вида карты в сцене карты.
        /// </summary>
        /// <param name="mapViewMode">Вид карты.</param>
        private void applyMapViewModeInScene(MapViewMode mapViewMode)
        {
            setMapViewModeState(mapViewMode);

            if (SceneMapViewModeState != null)
            {
                SceneMapViewModeState.Apply();
            }

            ApplyVideoTransparency();
            updateMerkersState();
        }

        /// <summary>
        /// Устанавливает состояние вида карты.
        /// </summary>
        /// <param name="mapViewMode">Вид карты.</param>
        private void setMapViewModeState(MapViewMode mapViewMode)
        {
            if (SceneMapViewModeState != null && SceneMapViewModeState.MapViewMode == mapViewMode)
            {
                return;
            }

            // The old state is disposed, but it is still passed below as the previous state of the
            // new one. GetMapViewModeExceptImmersion reads the previous state's MapViewMode after
            // disposal.
            safeDeactivateMapViewModeState();

            switch (mapViewMode)
            {
                case MapViewMode.Layout:
                    SceneMapViewModeState = new LayoutOnlyState(Scene, this, AnimationSettings, SceneMapViewModeState);
                    break;
                case MapViewMode.MapOnly:
                    SceneMapViewModeState = new MapOnlyState(Scene, this, AnimationSettings, SceneMapViewModeState);
                    break;
                case MapViewMode.Map:
                    SceneMapViewModeState = new MapAndLayoutState(Scene, this, AnimationSettings, SceneMapViewModeState);
                    break;
                case MapViewMode.Immersion:
                    SceneMapViewModeState = new ImmersionModeState(Scene, this, AnimationSettings, SceneMapViewModeState);
                    break;
                default:
                    Guard.LogAndFail("[{0}] - setMapViewModeState: Try to get unsupported state '{1}'", GetType().Name, mapViewMode);
                    break;
            }

            setCopyright();
            PostMapViewModeSet();
            updateMapButtonVisibility();
        }

        /// <summary>
        /// Выполняет безопасную деактиваицию состояния вида карты.
        /// </summary>
        private void safeDeactivateMapViewModeState()
        {
            if (SceneMapViewModeState != null)
            {
                SceneMapViewModeState.Dispose();
            }
        }

        /// <summary>
        /// Выполняет установку копирайта панели, в которой отображается сцена карты.
        /// </summary>
        private void setCopyright()
        {
            string copyright = string.Empty;
            if (SpecifiedMap != null && MapViewMode != MapViewMode.Layout)
            {
                MapProviderDescriptor mapProviderDescriptor = MapManager.MapProviderDescriptors.FirstOrDefault(provider => provider.Id == SpecifiedMap.ProviderId);
                if (mapProviderDescriptor != null)
                {
                    copyright = mapProviderDescriptor.Copyright;
                }
            }

            VideoMonitorView.MapView.Copyright = copyright;
        }

        /// <summary>
        /// Переключает текущую камеру на режим Live.
        /// </summary>
        private void setSelectedChannelToLiveView()
        {
            IVideoChannel selectedChannel = VideoMonitorView.ChannelCollection.SelectedChannel;
            if (selectedChannel != null)
            {
                selectedChannel.SetState(VideoChannelState.Live, true);
            }
        }

        /// <summary>
        /// Обрабатывает событие изменения адаптера камеры.
        /// </summary>
        /// <param name="sender">Источник события.</param>
        /// <param name="e">Аргумент.</param>
        private void businessLayerProvider_AvailableCameraAdapterCollectionChanging(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Обрабатывает событие изменения коллекции устройств.
        /// </summary>
        /// <param name="sender">Источник события.</param>
        /// <param name="e">Аргумент.</param>
        private void businessLayerProvider_DeviceNodeCollectionChanged(object sender, ComponentCollectionChangedEventArgs<IDeviceNode> e)
        {
            string cameraName = e.Owner.Name;
            // The owner of the changed collection is the camera, so all device node markers of
            // that camera are rebuilt.
            refreshDisplayedEquipmentCollectionOfCamera<IDeviceNodeMarker>(cameraName, (m, c) => MapSceneBuilder.CreateDeviceNodeCollection(m));
        }

        /// <summary>
        /// Обрабатывает событие изменения коллекции адаптеров камеры.
        /// </summary>
        /// <param name="sender">Источник события.</param>
        /// <param name="e">Аргумент.</param>
        private void businessLayerProvider_AvailableCameraAdapterCollectionChanged(object sender, EventArgs e)
        {
            if (!IsInitialized)
            {
                return;
            }

            BuildMapScene();
        }

        /// <summary>
        /// Обрабатывает событие освобождения кнопки мыши на кнопке карты.
        /// </summary>
        /// <param name="sender">Источник события.</param>
        /// <param name="e">Аргумент.</param>
        private void mapButton_MouseUp(object sender, ChainedMouseEventArgs e)
        {
            // true marks input that came through the map button. View events below pass false.
            Scene.ProcessMouseUp(e, true);
        }

        /// <summary>
        /// Обрабатывает перемещение указателя мыши над поверхностью кнопки карты.
        /// </summary>
        /// <param name="sender">Источник события.</param>
        /// <param name="e">Аргумент.</param>
        private void mapButton_MouseMove(object sender, ChainedMouseEventArgs e)
        {
            var control = sender as IGraphicControl;
            if (control != null)
            {
                var rootPane = control.GetRootPane().As<IRootPane>();
                Point cursorPosInWindow = rootPane.ScreenPointToRoot(Cursor.Position);
                // Button coordinates are local to the button. The event is rebuilt from the cursor
                // position in root-pane coordinates so the scene sees the same space as view
                // events.
                e = new ChainedMouseEventArgs(new MouseEventArgs(e.Button, e.Clicks, cursorPosInWindow.X, cursorPosInWindow.Y, e.Delta));
            }

            Scene.ProcessMouseMove(e, true);
        }

        /// <summary>
        /// Обрабатывает нажатие кнопки мыши при нахождении указателя на кнопке карты.
        /// </summary>
        /// <param name="sender">Источник события.</param>
        /// <param name="e">Аргумент.</param>
        private void mapButton_MouseDown(object sender, ChainedMouseEventArgs e)
        {
            Scene.ProcessMouseDown(e, true);
        }

        /// <summary>
        /// Обрабатывает событие освобождения кнопки мыши при нахождении указателя мыши в пределах панели видео монитора.
        /// </summary>
        /// <param name="sender">Источник события.</param>
        /// <param name="e">Аргумент.</param>
        private void videoMonitorView_MouseUp(object sender, ChainedMouseEventArgs e)
        {
            // Press, move, release, click and wheel reach the scene only when moving and scaling
            // are permitted.
            if (MapManager.IsMapMoveScalePermitted)
            {
                Scene.ProcessMouseUp(e, false);
            }
        }

        /// <summary>
        /// Обрабатывает перемещение указателя мыши над поверхностью  панели видео монитора.
        /// </summary>
        /// <param name="sender">Источник события.</param>
        /// <param name="e">Аргумент.</param>
        private void videoMonitorView_MouseMove(object sender, ChainedMouseEventArgs e)
        {
            if (MapManager.IsMapMoveScalePermitted)
            {
                Scene.ProcessMouseMove(e, false);
            }
        }

        /// <summary>
        /// Обрабатывает нажатие кнопки мыши при нахождении указателя в пределах панели видео монитора.
        /// </summary>
        /// <param name="sender">Источник события.</param>
        /// <param name="e">Аргумент.</param>
        private void videoMonitorView_MouseDown(object sender, ChainedMouseEventArgs e)
        {
            if (MapManager.IsMapMoveScalePermitted)
            {
                Scene.ProcessMouseDown(e, false);
            }
        }

        /// <summary>
        /// Обрабатывает нажатие кнопки мыши при нахождении указателя в пределах панели видео монитора.
        /// </summary>
        /// <param name="sender">Источник события.</param>
        /// <param name="e">Аргумент.</param>
        private void videoMonitorView_BeforeMouseClick(object sender, ChainedMouseEventArgs e)
        {
            if (MapManager.IsMapMoveScalePermitted)
            {
                Scene.ProcessMouseClick(e);
            }
        }

        /// <summary>
        /// Обрабатывает покидание указателя мыши поверхности панели видео монитора.
        /// </summary>
        /// <param name="sender">Источник события.</param>
        /// <param name="e">Аргумент.</param>
        private void videoMonitorView_MouseLeave(object sender, EventArgs e)
        {
            // Leave and lost capture are always forwarded, so a drag started earlier still ends
            // when permissions change.
            Scene.ProcessMouseLeave();
        }

        /// <summary>
        /// Обрабатывает потерю события мыши панели видео монитора.
        /// </summary>
        /// <param name="sender">Источник события.</param>
        /// <param name="e">Аргумент.</param>
        private void videoMonitorView_LostCapture(object sender, EventArgs e)
        {
            Scene.ProcessLostMouseCapture();
        }

        /// <summary>
        /// Обрабатывает проворачивание колёсика мыши панели видео монитора.
        /// </summary>
        /// <param name="sender">Источник события.</param>
        /// <param name="e">Аргумент.</param>
        private void videoMonitorView_MouseWheel(object sender, ChainedMouseEventArgs e)
        {
            if (MapManager.IsMapMoveScalePermitted)
            {
                Scene.ProcessMouseWheel(e);
            }
        }

        /// <summary>
        /// Обрабатывает смену режима панели видео монитора.
        /// </summary>
        /// <param name="sender">Источник события.</param>
        /// <param name="e">Аргумент.</param>
        private void videoMonitorView_MonitoringModeChanged(object sender, EventArgs e)
        {
            setMapZoomDragCapability();

            // A monitoring mode change reconnects every placed camera to live and refreshes all
            // marker states.
            MarkerControllers.ForEach(controller =>
                {
                    if (controller.Value is VideoCameraController)
                    {
                        (controller.Value as VideoCameraController).ConnectLive();
                    }

                    controller.Value.UpdateMarkerState();
                });
        }

        /// <summary>
        /// Обрабатывает событие перед переходом к режиму покоя.
        /// </summary>
        /// <param name="sender">Источник события.</param>
        /// <param name="e">Аргумент.</param>
        private void videoMonitorView_BeforeSetIdleMode(object sender, ChainedMouseEventArgs e)
        {
            Scene.ProcessBeforeSetIdleMode(e, VideoMonitorView.IsMouseIdle);
        }

        /// <summary>
        /// Обрабатывает событие переключения канала в состояние Armed.
        /// </summary>
        /// <param name="sender">Источник события.</param>
        /// <param name="e">Аргумент.</param>
        private void channel_ChannelArmedChanged(object sender, DataEventArgs<IVideoChannel> e)
        {
            onCameraAdapterZoneArmedStateChanged(e.Data.CameraAdapter.Zone);
        }

        /// <summary>
        /// Обрабатывает событие начала изменения зума.
        /// </summary>
        /// <param name="sender">Источник события.</param>
        /// <param name="e">Аргументы.</param>
        private void monitorZoomController_ZoomProcessStarted(object sender, EventArgs e)
        {
            updateMapButtonVisibility();
        }

        /// <summary>
        /// Выполняет обновление видимости кнопки карты.
        /// </summary>
        protected void updateMapButtonVisibility()
        {
            // The button is shown only when a layout is applied, maps exist or edit mode is on,
            // the panorama is not open, and the monitor is not zoomed into a camera.
            MapButton.IsVisible = Layout != null
                && (MapManager.IsEditMode || MapManager.GetAvailableMaps().Any())
                && !(SceneMapViewModeState != null && SceneMapViewModeState.MapViewMode == MapViewMode.Immersion)
                && VideoMonitorView.MonitorZoomController.Step != ZoomStep.CameraZoom;
        }

        /// <summary>
        /// Обрабатывает запрос на переключение в режим Immersion.
        /// </summary>
        /// <param name="sender">Источник события.</param>
        /// <param name="e">Аргументы.</param>
        private void channel_ImmersionModeRequested(object sender, EventArgs e)
        {
            IVideoChannel selectedChannel = VideoMonitorView.ChannelCollection.SelectedChannel;
            // The panorama is opened only for a selected channel whose camera is placed on the
            // map.
            if (selectedChannel != null && selectedChannel.IsCameraOnMap)
            {
                applyMapViewModeInScene(MapViewMode.Immersion);
                var zoomPoint = getPanomorphZoomPoint(selectedChannel);
                ImmersionModeController.SetImmersionStateForSelectedCamera(selectedChannel.CameraAdapter.Name, zoomPoint);
            }
        }

        /// <summary>
        /// Возвращает точку фокусирования на сцене карты, на основе состояния зума выбранного канала.
        /// </summary>
        /// <param name="selectedChannel">Выбранный канал.</param>
        /// <returns>Точка фокусирования на сцене карты.</returns>
        private static PointF? getPanomorphZoomPoint(IVideoChannel selectedChannel)
        {
            // Without channel zoom, null is passed and the panorama uses its own starting point.
            // With zoom, the channel's zoom point is carried over.
            if (!selectedChannel.View.ZoomController.ZoomStrategy.IsZoomed())
            {
                return null;
            }

            return selectedChannel.View.ZoomController.ZoomStrategy.CurrentZoomParameters.ZoomPoint;
        }

        /// <summary>
        /// Обрабатывает событие запроса о выборе камеры.
        /// </summary>
        /// <param name="sender">Источник события.</param>
        /// <param name="e">Аргументы.</param>
        private void scene_SelectVideoCamera(object sender, DataEventArgs<string> e)
        {
            // A camera already selected in the channel collection is ignored, so selection echoing
            // between the map and the channels stops after one round.
            if (VideoMonitorView.ChannelCollection.SelectedChannel != null && VideoMonitorView.ChannelCollection.SelectedChannel.CameraAdapter.Name == e.Data)
            {
                return;
            }

            VideoMonitorView.OnCameraSelectedOnMap(e.Data);
            // In immersion, selecting another camera re-enters the panorama for that camera
            // instead of leaving it.
            if (MapViewMode == MapViewMode.Immersion)
            {
                applyMapViewModeInScene(MapViewMode.Immersion);
                ImmersionModeController.SetImmersionStateForSelectedCamera(e.Data);
            }
        }

        /// <summary>
        /// Обрабатывает событие нажатия на видеокамеру на сцене карты.
        /// </summary>
        /// <param name="sender">Сцена карты.</param>
        /// <param name="e">Аргументы.</param>
        private void scene_VideoCameraMarkerMouseClick(object sender, VideoCameraMarkerClickEventArgs e)
        {
            // The mode state handles the click first, so selection changes made there are in place
            // before the checks below.
            SceneMapViewModeState.ProcessVideoCameraMarkerMouseClick(e);

            // A reconnect is needed only without Ctrl and outside the resize control, and when
            // exactly one of "in immersion" and "camera was already selected" holds. Clicking an
            // already selected camera outside immersion opens the panorama. Clicking a newly
            // selected camera inside immersion switches the panorama to it.
            bool needToReconnect =
                (Control.ModifierKeys & Keys.Control) != Keys.Control && // CTRL не нажат
                !e.Trapped && // нажатие не выполнено на контроле изменения размера панорамной камеры
                (MapViewMode == MapViewMode.Immersion) ^ e.WasSelectedBeforeClick; // вид изменится на противоположный

            // With layout switching on, a camera click changes the current layout and never opens
            // the panorama.
            if (MapArrangement.IsSwitchLayoutsOn)
            {
                var camera = Scene.GetEntities<IVideoCamera>().FirstOrDefault(cam => cam.Name == e.CameraName);
                if (camera != null)
                {
                    // A panoramic camera may have no frame data, so its panomorph data supplies
                    // the adapter.
                    var videoData = camera.VideoFrameData ?? camera.PanomorphVideoData;
                    ICameraAdapter cameraAdapter = videoData.CameraAdapter;

                    ILayout layout = BusinessLayerProvider.LayoutManager.GetLayoutFor(cameraAdapter);
                    BusinessLayerProvider.LayoutManager.CurrentLayout = layout;
                }
            }
            else if (needToReconnect)
            {
                applyMapViewModeInScene(MapViewMode.Immersion);
                ImmersionModeController.SetImmersionStateForSelectedCamera(e.CameraName, e.CameraSectorHitPoint);
            }
        }

        /// <summary>
        /// Обрабатывает событие начала обработки кадра окна программы.
        /// </summary>
        /// <param name="sender">Источник события.</param>
        /// <param name="e">Аргументы.</param>
        private void rootPane_FrameStarted(object sender, FrameTimeEventArgs e)
        {
            // Frame processing is skipped while the scene is hidden. FrameEnded also invalidates
            // the view only when visible.
            if (Scene.IsVisible)
            {
                Scene.ProcessFrameStarted(e);
            }
        }

        /// <summary>
        /// Обрабатывает событие завершения обработки кадра окна программы.
        /// </summary>
        /// <param name="sender">Источник события.</param>
        /// <param name="e">Аргументы.</param>
        private void rootPane_FrameEnded(object sender, FrameTimeEventArgs e)
        {
            if (Scene.IsVisible)
            {
                Scene.ProcessFrameEnded(e);

                VideoMonitorView.MapView.Invalidate();
            }
        }

        /// <summary>
        /// Обрабатывает событие смены курсора на сцене карты.
        /// </summary>
        /// <param name="sender">Источник события.</param>
        /// <param name="e">Аргументы.</param>
        private void scene_CursorUpdate(object sender, DataEventArgs<Cursor> e)
        {
            VideoMonitorView.SetCursor(e.Data);
        }

        /// <summary>
        /// Обрабатывает событие захвата указателя мыши на сцене карты.
        /// </summary>
        /// <param name="sender">Источник события.</param>
        /// <param name="e">Аргументы.</param>
        private void scene_MouseCapture(object sender, EventArgs e)
        {
            VideoMonitorView.Capture = true;
        }

        /// <summary>
        /// Обрабатывает событие освобождения указателя мыши на сцене карты.
        /// </summary>
        /// <param name="sender">Источник события.</param>
        /// <param name="e">Аргументы.</param>
        private void scene_MouseRelease(object sender, EventArgs e)
        {
            VideoMonitorView.Capture = false;
        }

        /// <summary>
        /// Обрабатывает событие завершения перехода состояний сцены карты.
        /// </summary>
        /// <param name="sender">Источник события.</param>
        /// <param name="e">Аргументы.</param>
        private void scene_StateTransitionCompleted(object sender, EventArgs e)
        {
            OnStateTransitionCompleted();
        }

        /// <summary>
        /// Обрабатывает событие запроса на вызов контекстного меню для выбраной сущности сцены карты.
        /// </summary>
        /// <param name="sender">Источник события.</param>
        /// <param name="e">Аргументы.</param>
        private void scene_RequestToShowContextMenuForMapScene(object sender, DataEventArgs<Point> e)
        {
            setAvailableEquipmentForContextMenuProcessor();

            Point screenPosition = e.Data;
            PointF clickMapPosition;

            // The menu is shown only when the click maps to a position on the map. Clicks outside
            // the map image open nothing.
            if (Scene.TryGetMapRelativePositionForMouseLocation(screenPosition, out clickMapPosition))
            {
                MapSceneContextMenuProcessor.Show(screenPosition, clickMapPosition);
            }
        }

        /// <summary>
        /// Обрабатывает событие запроса на вызов контекстного меню для выбраной сущности сцены карты.
        /// </summary>
        /// <param name="sender">Источник события.</param>
        /// <param name="e">Аргументы.</param>
        private void scene_RequestToShowContextMenuForMarker(object sender, KeyValueDataEventArgs<string, Point> e)
        {
            // A null key still opens the camera menu without a camera. Keys without a controller
            // are ignored.
            if (e.Key == null)
            {
                VideoCameraContextMenuProcessor.Show(null, e.Value);
                return;
            }

            IMarkerController controller;

            if (MarkerControllers.TryGetValue(e.Key, out controller))
            {
                controller.ShowContextMenu(e.Value);
            }
        }

        /// <summary>
        /// Обрабатывает событие запроса о выборе камеры.
        /// </summary>
        /// <param name="sender">Источник события.</param>
        /// <param name="e">Аргументы.</param>
        private void scene_TrackedObjectAppearanceExpectedInCamera(object sender, KeyValueDataEventArgs<string, DateTime?> e)
        {
            Scene.SetSelectedVideoCamera(e.Key);

            // With a time, the selected channel is moved to the archive at that moment.
            if (e.Value.HasValue)
            {
                MonitorController.SetSelectedChannelArchiveStateWithPosition(e.Value.Value);
            }
            else
            {
                // With no archive time, archive channels showing this camera are sent back to
                // live.
                VideoMonitorView.ChannelCollection.Channels
                                        .Where(channel => channel.CameraAdapter != null &&
                                                          channel.CameraAdapter.Name == e.Key &&
                                                          channel.State == VideoChannelState.Archive)
                                        .ForEach(channel => channel.StateController.GotoLiveStateWhenCameraAdapterResetting());
            }
        }

        /// <summary>
        /// Обрабатывает событие запроса о переходе на другую карту.
        /// </summary>
        /// <param name="sender">Источник события.</param>
        /// <param name="e">Аргументы.</param>
        private void scene_TransitionToLinkedMapRequested(object sender, DataEventArgs<Guid> e)
        {
            // An empty id means no linked map. A target not in the available maps is ignored.
            if (e.Data != Guid.Empty)
            {
                IMap map = BusinessLayerProvider.MapManager.GetAvailableMaps().FirstOrDefault(m => m.Id == e.Data);
                if (map != null)
                {
                    TransitToLinkedMap(map);
                }
            }
        }

        /// <summary>
        /// Обрабатывает событие изменённого состояния вьюпорта сцены карты.
        /// </summary>
        /// <param name="sender">Источник события.</param>
        /// <param name="e">Аргументы.</param>
        private void scene_MapTopViewportPositionChanged(object sender, DataEventArgs<MapViewMode> e)
        {
            OnMapTopViewportPositionChangedInScene(e.Data);
        }

        /// <summary>
        /// Обрабатывает событие изменённого состояния зума сцены карты.
        /// </summary>
        /// <param name="sender">Источник события.</param>
        /// <param name="e">Аргументы.</param>
        private void scene_ZoomValueChanged(object sender, EventArgs e)
        {
            if (MapManager.IsMapMoveScalePermitted)
            {
                OnZoomValueChangedInScene();
            }
        }

        /// <summary>
        /// Обрабатывает событие изменённого состояния положения зума сцены карты.
        /// </summary>
        /// <param name="sender">Источник события.</param>
        /// <param name="e">Аргументы.</param>
        private void scene_ZoomPositionChanged(object sender, EventArgs e)
        {
            if (MapManager.IsMapMoveScalePermitted)
            {
                OnZoomPositionChangedInScene();
            }
        }

        /// <summary>
        /// Обрабатывает событие изменения видимости сцены.
        /// </summary>
        /// <param name="sender">Источник события.</param>
        /// <param name="e">Аргументы.</param>
        private void scene_VisibilityChanged(object sender, EventArgs e)
        {
            if (Scene.IsVisible)
            {
                VideoMonitorView.MapView.Invalidate();
            }
            
            VideoMonitorView.MapView.IsCopyrightVisible = Scene.IsVisible;
        }

        /// <summary>
        /// Обрабатывает событие изменения прозрачности видео.
        /// </summary>
        /// <param name="sender">Источник события.</param>
        /// <param name="eventArgs">Аргументы.</param>
        private void scene_VideoTransparencyChanged(object sender, EventArgs eventArgs)
        {
            OnVideoTransparencyChangedInScene();
        }

        /// <summary>
        /// Обрабатывает событие изменения проекции Икратор.
        /// </summary>
        /// <param name="sender">Объект-источник.</param>
        /// <param name="e">Аргументы.</param>
        private void scene_XkratorProjectionChanged(object sender, EventArgs e)
        {
            VideoMonitorView.XkratorProjection = Scene.XkratorProjection;
        }

        /// <summary>
        /// Обрабатывает запрос о переключении отображения карты.
        /// </summary>
        /// <param name="sender">Источник события.</param>
        /// <param name="e">Аргумент.</param>
        private void toggleMapRequest(object sender, EventArgs e)
        {
            // Without available maps and outside edit mode, the toggle request is ignored.
            if (IsDisposed || (!MapManager.IsEditMode && !MapManager.GetAvailableMaps().Any()))
            {
                return;
            }

            // The toggle goes between layout-only and map-with-layout. From map-only or immersion
            // it goes to map-with-layout.
            if (MapViewMode == MapViewMode.Map)
            {
                Scene.StopMapInclineChangeAnimation();

                TransitToMapViewMode(MapViewMode.Layout);
            }
            else
            {
                TransitToMapViewMode(MapViewMode.Map);
            }
        }

        /// <summary>
        /// Обрабатывает запрос о переключении отображения карты в режим MapOnly.
        /// </summary>
        /// <param name="sender">Источник события.</param>
        /// <param name="e">Аргумент.</param>
        private void videoMonitorView_ToggleMapTo2DRequest(object sender, EventArgs e)
        {
            if (IsDisposed)
            {
                return;
            }

            Scene.StopMapInclineChangeAnimation();

            // The request goes from map-only back to layout-only, and from any other mode to
            // map-only.
            TransitToMapViewMode(MapViewMode == MapViewMode.MapOnly ? MapViewMode.Layout : MapViewMode.MapOnly);
        }

        /// <summary>
        /// Обрабатывает событие, возникающие при изменении настроек конфигурации.
        /// </summary>
        /// <param name="sender">Источник события.</param>
        /// <param name="eventArgs">Аргумент.</param>
        private void configurationManager_ConfigurationChanged(object sender, DataEventArgs<ConfigurationSettingsGroup> eventArgs)
        {
            if (eventArgs.Data == ConfigurationSettingsGroup.UIOptions)
            {
                OnUIOptionsChanged();
            }
        }

        /// <summary>
        /// Обрабатывает событие изменения текущего макета.
        /// </summary>
        /// <param name="sender">Источник события.</param>
        /// <param name="e">Аргумент.</param>
        private void monitorController_LayoutApplied(object sender, EventArgs e)
        {
            if (IsDisposed)
            {
                return;
            }

            ILayout appliedLayout = MonitorController.GetLastAppliedLayout();
            // Subscribers of LayoutChanging run before Layout is replaced, so they still read the
            // old layout through the property.
            OnLayoutChanging(appliedLayout);

            // This must be evaluated before Layout is overwritten below, because it compares the
            // applied layout against the previous one.
            bool isLayoutChanged = this.isLayoutChanged(appliedLayout);

            // Layout is assigned even when the applied layout is null, which makes CurrentLayoutId
            // fall back and hides the map button on the next visibility update.
            Layout = appliedLayout;

            if (isLayoutChanged)
            {
                SetMapViewModeAndArrangementFromLayout(appliedLayout);
            }
        }

        /// <summary>
        /// Проверяет, является ли текущий макет - новым.
        /// </summary>
        /// <param name="appliedLayout">Текущий - макет.</param>
        /// <returns><see langword="True"/>, если макет является новым, иначе - <see langword="false"/>.</returns>
        private bool isLayoutChanged(ILayout appliedLayout)
        {
            // A null applied layout never counts as a change. Re-applying the same layout still
            // counts as a change when SetMapViewModeAndArrangementFromSameLayout is true (the
            // constructor sets it) and the view is not in immersion. Re-applying a layout
            // therefore resets mode and arrangement, except while a panorama is open.
            return appliedLayout != null && (Layout == null || Layout.LayoutGuid != appliedLayout.LayoutGuid
                                      || (MapViewMode != MapViewMode.Immersion && (SetMapViewModeAndArrangementFromSameLayout)));
        }

        /// <summary>
        /// Обрабатывает событие вызова команды ПКМ для перехода на макет с камерой.
        /// </summary>
        /// <param name="sender">Источник события.</param>
        /// <param name="e">Аргументы события.</param>
        private void videoCameraContextMenuProcessor_RequestToShowLayout(object sender, DataEventArgs<string> e)
        {
            BusinessLayerProvider.LayoutManager.CurrentLayout = BusinessLayerProvider.LayoutManager.CreateLayout(
                Scene.GetEntities<IVideoCamera>().Where(o => o.IsSelected).Select(oo => (oo.VideoFrameData ?? oo.PanomorphVideoData).CameraAdapter));

            // After creating a layout from the selected cameras, the view is switched to
            // map-with-layout immediately, without animation.
            ApplyMapAndLayoutMode();
        }

        /// <summary>
        /// Обрабатывает событие вызова команды ПКМ для копирования названия канала в буфер обмена.
        /// </summary>
        /// <param name="sender">Источник события.</param>
        /// <param name="e">Аргументы события.</param>
        private void videoCameraContextMenuProcessor_RequestToCopyChannel(object sender, DataEventArgs<string> e)
        {
            string cameraName = e.Data;
            // An empty name leaves the clipboard unchanged.
            if (string.IsNullOrEmpty(cameraName))
            {
                return;
            }

            IClipboardManager clipboardManager = DependencyInjector.ServiceLocator.GetInstance<IClipboardManager>();
            clipboardManager.SetText(cameraName);
        }

        /// <summary>
        /// Обрабатывает событие вызова команды ПКМ для переключения состояния Armed/Disarmed.
        /// </summary>
        /// <param name="sender">Источник события.</param>
        /// <param name="e">Аргументы события.</param>
        private void videoCameraContextMenuProcessor_RequestToSwitchArmedState(object sender, DataEventArgs<string> e)
        {
            string cameraName = e.Data;
            if (string.IsNullOrEmpty(cameraName))
            {
                return;
            }

            // The camera is selected on the map before its zone changes, so the selection follows
            // the menu action.
            Scene.SetSelectedVideoCamera(cameraName);
            ICameraAdapter cameraAdapter = getCameraAdapterByCameraName(cameraName);
            if (cameraAdapter != null && cameraAdapter.Zone != null)
            {
                // Armed becomes Disarmed, and any other state becomes Armed. The event below is
                // raised right away, without waiting for the asynchronous call to finish.
                cameraAdapter.Zone.SetArmedStateAsync(cameraAdapter.Zone.Armed ? EZoneState.Disarmed : EZoneState.Armed);
                onCameraAdapterZoneArmedStateChanged(cameraAdapter.Zone);
            }
        }

        /// <summary>
        /// Обрабатывает событие вызова команды ПКМ для переключения состояния.
        /// </summary>
        /// <param name="sender">Источник события.</param>
        /// <param name="e">Аргументы события.</param>
        private void videoCameraContextMenuProcessor_RequestToSwitchPrivateArmedState(object sender, DataEventArgs<string> e)
        {
            string cameraName = e.Data;
            if (string.IsNullOrEmpty(cameraName))
            {
                return;
            }
            
            Scene.SetSelectedVideoCamera(cameraName);
            ICameraAdapter cameraAdapter = getCameraAdapterByCameraName(cameraName);
            if (cameraAdapter != null && cameraAdapter.Zone != null)
            {
                // Private arming sets a fixed state and does not toggle.
                cameraAdapter.Zone.SetArmedStateAsync(EZoneState.PrivateArmed);
                onCameraAdapterZoneArmedStateChanged(cameraAdapter.Zone);
            }
        }

        /// <summary>
        /// Обрабатывает событие закончена отрисовка поверхности вида карты.
        /// </summary>
        /// <param name="sender">Источник события.</param>
        /// <param name="e">Пустые аргументы события.</param>
        private void mapView_Drawn(object sender, EventArgs e)
        {
            // No rendering happens after disposal or while the scene is hidden.
            if (IsDisposed || !Scene.IsVisible)
            {
                return;
            }

            // Render failures are logged and swallowed, so a single bad frame does not break the
            // draw handler.
            try
            {
                Engine.RenderTarget.Update();
            }
            catch (Exception ex)
            {
                Guard.RegisterException(ex, "[MapRenderTarget]: Error occurred while update render target");
            }
        }

        /// <summary>
        /// Обрабатывает событие изменения размера поверхности вида карты.
        /// </summary>
        /// <param name="sender">Источник события.</param>
        /// <param name="e">Пустые аргументы события.</param>
        private void mapView_SizeChanged(object sender, EventArgs e)
        {
            if (IsDisposed)
            {
                return;
            }

            // Until the scene interior exists, a resize triggers a full build instead of a
            // dimension update. This covers a view that first had zero size.
            if (!Scene.IsInteriorCreated)
            {
                BuildMapScene();
            }
            else
            {
                updateSceneDimensions();
                // The viewport position is only reapplied in map-with-layout mode, the only mode
                // where it is user-adjustable.
                if (MapViewMode == MapViewMode.Map)
                {
                    ApplyMapTopViewportPosition();
                }
            }
        }

        /// <summary>
        /// Обрабатывает событие изменения видимости поверхности вида карты.
        /// </summary>
        /// <param name="sender">Источник события.</param>
        /// <param name="e">Пустые аргументы события.</param>
        private void mapView_VisibleChanged(object sender, EventArgs e)
        {
            Scene.IsMapViewVisible = VideoMonitorView.MapView.IsVisible;
        }

        /// <summary>
        /// Обрабатывает событие конца работы  MapSurface.
        /// </summary>
        /// <param name="sender">Источник события.</param>
        /// <param name="e">Пустые аргументы события.</param>
        private void mapSurface_MapSet(object sender, EventArgs e)
        {
            updateSceneDimensions();
            HideMapImageLoadingIndicator();
            EnableMapManipulations();
        }

        /// <summary>
        /// Обрабатывает событие при неудачном выполнении операции MapSurface.
        /// </summary>
        /// <param name="sender">Источник события.</param>
        /// <param name="e">Аргументы события с исключением событие произошло.</param>
        private void mapSurface_MapSetFailed(object sender, DataEventArgs<Exception> e)
        {
            HideMapImageLoadingIndicator();
            EnableMapManipulations();
        }

        /// <summary>
        /// Обрабатывает событие изменения состояния активации режима панорамы.
        /// </summary>
        /// <param name="sender">Контроллер режима панорамы.</param>
        /// <param name="e">Аргументы события.</param>
        private void immersionModeController_ActivatedChanged(object sender, EventArgs e)
        {
            // Only deactivation is handled here. Activation already switched the scene through
            // applyMapViewModeInScene(Immersion).
            if (!ImmersionModeController.IsActivated)
            {
                applyMapViewModeInScene(GetMapViewModeExceptImmersion());
            }
        }

        /// <summary>
        /// Выполняет получение вида карты, исключая режим панорамы.
        /// </summary>
        /// <returns>Вид карты.</returns>
        protected MapViewMode GetMapViewModeExceptImmersion()
        {
            if (MapViewMode == MapViewMode.Immersion)
            {
                // In immersion, the mode that was active before the panorama opened is returned.
                // This is the mode restored when the panorama closes.
                return SceneMapViewModeState.PrevMapViewModeState.MapViewMode;
            }

            return MapViewMode;
        }

        /// <summary>
        /// Возвращает прозрачность видео по умолчанию.
        /// </summary>
        /// <returns>Прозрачность видео.</returns>
        private float getDefaultVideoTransparency()
        {
            // When no per-mode value is stored, layout-only mode gets 1 and other modes get
            // DEFAULT_VIDEO_TRANSPARENCY (0.7).
            return MapViewMode == MapViewMode.Layout ? 1 : DEFAULT_VIDEO_TRANSPARENCY;
        }

        /// <summary>
        /// Выполняет установку способности перетаскивания зума карты.
        /// </summary>
        private void setMapZoomDragCapability()
        {
            // Zoom and drag are allowed only for geographic maps or image maps with a non-default
            // image. They are never allowed on the placeholder map or during search.
            Scene.CanZoomDragMap = !VideoMonitorView.IsSearchingOn
                                    && SpecifiedMap != null
                                    && (SpecifiedMap is IGeoMap || (SpecifiedMap.ImageResource != null && !SpecifiedMap.ImageResource.IsDefault));
        }

        /// <summary>
        /// Выполняет применение значения <see cref="MapArrangement.IsThumbnail3dOn"/> в сцене карты.
        /// </summary>
        protected virtual void OnThumbnail3dValueChangedInScene()
        {
            MapArrangement.IsThumbnail3dOn = MapToolbarManager.IsThumbnail3dOn;
            Scene.SetMarkerThumbnail3d(MapArrangement.IsThumbnail3dOn);
        }

        /// <summary>
        /// Выполняет применение значения <see cref="MapArrangement.IsLabelOn"/> в сцене карты.
        /// </summary>
        protected virtual void OnLabelOnOffValueChangedInScene()
        {
            MapArrangement.IsLabelOn = MapToolbarManager.IsLabelOn;
            Scene.SetMarkerTitleVisibility(MapArrangement.IsLabelOn);
        }

        /// <summary>
        /// Метод вызывается при нажатии кнопки '3д'.
        /// </summary>
        /// <param name="sender">Объект, вызвавший событие.</param>
        /// <param name="e">Аргументы события.</param>
        private void mapToolbarManager_Thumbnail3dOnOffClicked(object sender, EventArgs e)
        {
            OnThumbnail3dValueChangedInScene();
        }

        /// <summary>
        /// Метод вызывается при нажатии кнопки 'Надпись'.
        /// </summary>
        /// <param name="sender">Объект, вызвавший событие.</param>
        /// <param name="eventArgs">Аргументы события.</param>
        private void mapToolbarManager_LabelOnOffClicked(object sender, EventArgs eventArgs)
        {
            OnLabelOnOffValueChangedInScene();
        }

        /// <summary>
        /// Выполняет применение значения <see cref="MapArrangement.IsBlinkOn"/> в сцене карты.
        /// </summary>
        protected virtual void OnBlinkOnOffValueChangedInScene()
        {
            MapArrangement.IsBlinkOn = MapToolbarManager.IsBlinkOn;
            Scene.ToggleBouncingStop(!MapArrangement.IsBlinkOn);
        }

        /// <summary>
        /// Метод вызывается при нажатии кнопки 'Мигать'.
        /// </summary>
        /// <param name="sender">Объект, вызвавший событие.</param>
        /// <param name="eventArgs">Аргументы события.</param>
        private void mapToolbarManager_BlinkOnOffClicked(object sender, EventArgs eventArgs)
        {
            OnBlinkOnOffValueChangedInScene();
        }

        /// <summary>
        /// Метод вызывается при нажатии кнопки 'Переключать макеты'.
        /// </summary>
        /// <param name="sender">Объект, вызвавший событие.</param>
        /// <param name="eventArgs">Аргументы события.</param>
        private void mapToolbarManager_SwitchLayoutsClicked(object sender, EventArgs eventArgs)
        {
            MapArrangement.IsSwitchLayoutsOn = MapToolbarManager.IsSwitchLayoutsOn;
        }

        /// <summary>
        /// Обработчик события, возникающего при нажатии кнопки прозрачности видео.
        /// </summary>
        /// <param name="sender">Объект, вызвавший событие.</param>
        /// <param name="eventArgs">Аргументы события.</param>
        private void mapToolbarManager_VideoTransparencyChanged(object sender, EventArgs eventArgs)
        {
            // Without a selected map, toolbar changes are not applied to the scene.
            if (SpecifiedMap == null)
            {
                return;
            }

            // Setting the scene value raises VideoTransparencyChanged, which stores it in the
            // arrangement through OnVideoTransparencyChangedInScene.
            Scene.VideoTransparency = MapToolbarManager.VideoTransparency;
        }

        /// <summary>
        /// Обработчик события, возникающего при нажатии кнопки поиска адреса в геокарте.
        /// </summary>
        /// <param name="sender">Объект, вызвавший событие.</param>
        /// <param name="eventArgs">Аргументы события.</param>
        private void mapToolbarManager_SearchAddressOnGeoMap(object sender, EventArgs eventArgs)
        {
            if (SpecifiedMap == null)
            {
                return;
            }

            // The previous search marker is removed even when the new address is empty.
            Scene.RemoveAllMapPlace();

            string address = MapToolbarManager.AddressForSearch;
            if (!string.IsNullOrEmpty(address))
            {
                var geoMap = SpecifiedMap as IGeoMap;
                if (geoMap != null && geoMap.Keywords != null)
                {
                    // The map keywords are appended to narrow the search to this map's area.
                    address += " " + geoMap.Keywords;
                }

                int zoom;
                PointF position;
                IMapSurface mapSurface = Scene.MapSurface;
                // When nothing is found, zoom and position are unchanged and no place marker is
                // added.
                if (mapSurface.FindPositionByKeywords(address, out zoom, out position))
                {
                    mapSurface.Zoom = zoom;
                    mapSurface.Position = position;

                    Scene.CreateMapPlace(MapSystemFactory.CreateMapPlaceMarker(address, position));
                }
            }
        }

        /// <summary>
        /// Выполняет все подписки на событие <see cref="CameraAdapterZoneArmedStateChanged"/>.
        /// </summary>
        /// <param name="securedZoneProxy">Данные события.</param>
        private void onCameraAdapterZoneArmedStateChanged(ISecuredZoneProxy securedZoneProxy)
        {
            var handler = CameraAdapterZoneArmedStateChanged;
            if (handler != null)
            {
                handler(this, new DataEventArgs<ISecuredZoneProxy>(securedZoneProxy));
            }
        }

        /// <summary>
        /// Выполняет установку выравнивания карты для текущего макета.
        /// </summary>
        private void setMapArrangement()
        {
            // Only a known layout and map pair can be looked up. Otherwise a fresh arrangement
            // with no zoom or position is used.
            if (CurrentLayoutId != Guid.Empty && SpecifiedMapId != Guid.Empty)
            {
                MapArrangement mapArrangement;
                if (MapManager.MapArrangementCollection.TryGetValue(CurrentLayoutId, SpecifiedMapId, out mapArrangement))
                {
                    MapArrangement = mapArrangement;
                }
                else
                {
                    // When no stored arrangement exists, a copy of the current instance is used and
                    // only reset to the map's default zoom and position. Transparency and toolbar
                    // flags carry over.
                    MapArrangement = MapArrangement.Clone();
                    MapArrangement.Zoom = SpecifiedMap.Zoom;
                    MapArrangement.Position = SpecifiedMap.Position;
                }
            }
            else
            {
                MapArrangement = new MapArrangement();
            }
        }

        /// <summary>
        /// Выполняет применения выравнивания карты.
        /// </summary>
        private void applyMapArrangment()
        {
            // Nothing is pushed before the first build or in layout-only mode. The viewport
            // position applies only to map-with-layout mode.
            if (!IsMapSceneBuilt || MapViewMode == MapViewMode.Layout)
            {
                return;
            }

            ApplyVideoTransparency();

            if (MapViewMode == MapViewMode.Map)
            {
                ApplyMapTopViewportPosition();
            }

            ApplyMapZoomAndPositon();
        }

        /// <summary>
        /// Выполняет установку вида карты и выравнивания карты из макета.
        /// </summary>
        /// <param name="layout">Макет.</param>
        public void SetMapViewModeAndArrangementFromLayout(ILayout layout)
        {
            // The layout's arrangement must be stored first, because setMapArrangement looks it up
            // in the collection.
            setMapArrangementFromLayout(layout);
            setMapArrangement();

            // Before the first build, mode and arrangement are applied by BuildMapScene itself
            // through setMapViewModeFromLayout.
            if (IsMapSceneBuilt)
            {
                setMapViewModeFromLayout(layout);
                applyMapArrangment();
            }
        }

        /// <summary>
        /// Выполняет установку вида карты из макета.
        /// </summary>
        /// <param name="layout">Макет.</param>
        private void setMapViewModeFromLayout(ILayout layout)
        {
            // A null layout means layout-only mode.
            MapViewMode mapViewMode = layout == null ? MapViewMode.Layout : layout.MapViewMode;

            // Outside edit mode, having no available map forces layout-only mode whatever the
            // layout asks for.
            if (!MapManager.IsEditMode && !MapManager.GetAvailableMaps().Any())
            {
                mapViewMode = MapViewMode.Layout;
            }

            ApplyMapViewMode(mapViewMode);
        }

        /// <summary>
        /// Выполняет установку выравнивания карты из макета.
        /// </summary>
        /// <param name="layout">Макет.</param>
        private void setMapArrangementFromLayout(ILayout layout)
        {
            Guid savedMapId = Guid.Empty;

            MapArrangement mapArrangement;

            // The layout is dereferenced here, so it must not be null.
            // monitorController_LayoutApplied only reaches this for a non-null layout.
            if (layout.MapId != Guid.Empty)
            {
                // A clone is stored, so later zoom and drag changes do not alter the layout's own
                // saved arrangement.
                mapArrangement = layout.MapArrangement.Clone();

                IMap savedMap = MapManager.GetAvailableMaps().FirstOrDefault(map => map.Id == layout.MapId);
                if (savedMap != null)
                {
                    savedMapId = savedMap.Id;
                }
                else
                {
                    // The saved map is no longer available, so zoom and position are cleared and
                    // the current map's defaults are used instead.
                    mapArrangement.Zoom = null;
                    mapArrangement.Position = null;
                }
            }
            else
            {
                // Layouts without a map keep sharing the current arrangement instance, not a copy.
                mapArrangement = MapArrangement;
            }

            // When the layout names no usable map, the arrangement is filed under the currently
            // shown map.
            if (savedMapId == Guid.Empty && SpecifiedMap != null)
            {
                savedMapId = SpecifiedMap.Id;
            }

            if (savedMapId != Guid.Empty)
            {
                // The collection is written before setMapArrangement reads it back, which is why
                // SetMapViewModeAndArrangementFromLayout calls these two in this order.
                MapManager.MapArrangementCollection[layout.LayoutGuid, savedMapId] = mapArrangement;
            }

            if (mapArrangement != null)
            {
                MapToolbarManager.IsThumbnail3dOn = mapArrangement.IsThumbnail3dOn;
                MapToolbarManager.IsLabelOn = mapArrangement.IsLabelOn;
                MapToolbarManager.IsBlinkOn = mapArrangement.IsBlinkOn;
                MapToolbarManager.IsSwitchLayoutsOn = mapArrangement.IsSwitchLayoutsOn;
            }

            // The scene is synced from the toolbar values, so it matches the toolbar even when no
            // arrangement was found.
            Scene.SetMarkerThumbnail3d(MapToolbarManager.IsThumbnail3dOn);
            Scene.SetMarkerTitleVisibility(MapToolbarManager.IsLabelOn);
            Scene.ToggleBouncingStop(!MapToolbarManager.IsBlinkOn);
        }

        #endregion
    }
}
