/*
 * Wires one monitor window to its video view, archive, map, telemetry, alert and side-panel
 * components, and keeps the window's screen placement in sync with a saved arrangement. The
 * constructor resolves shared services through ServiceLocator, creates FormBuilder and
 * AreaZoomExtender, registers both in LoadSequence and hooks the form's Load, Shown and Closing
 * events. BuildForm creates the remaining extenders and builds the form.
 * CreateAndInitializeManagers then creates the archive model and controller, the board factory,
 * the monitor controller, the async processors and telemetry, all registered in LoadSequence. On
 * Load the archive model is initialized with track-updater part builders made from those
 * processors, on Shown the pending arrangement is applied and cleared, and on Closing the handlers
 * are detached and LoadSequence unloads everything. The rest routes camera and object selection
 * into layout, search or map actions, and hides and restores side panels while a video tile is
 * zoomed.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using DRAREREX.Application.Common.Alert;
using DRAREREX.Application.Common.FormExtenders;
using DRAREREX.BusinessLayer.Configuration.SerializableObjects;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.ArchiveSearchQueryManager;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.Contracts.Map;
using DRAREREX.BusinessLayer.Utility;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.UI.Component;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.Controllers;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button.SlideButtonContainer;
using DRAREREX.Framework.UI.Contracts.GraphicControls.SideToolbar;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.Contracts.WinFormsControls;
using DRAREREX.Framework.UI.Contracts.Zoom;
using DRAREREX.Framework.UI.WinFormControls;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.Contracts;
using DRAREREX.Framework.Utility.DependencyInjector;
using DRAREREX.Framework.Utility.SystemMonitor;
using DRAREREX.Framework.Contracts;
using DRAREREX.System.Map.Contracts;
using DRAREREX.System.Video.Contracts;
using DRAREREX.System.Video.Contracts.Model;
using DRAREREX.System.Video.Contracts.Model.AsyncProcessor;
using DRAREREX.System.Video.Contracts.Controllers.Monitor;
using DRAREREX.System.Video.Factories.Contracts;
using DRAREREX.System.Video.Contracts.Controllers.Archive;
using DRAREREX.System.Video.Contracts.Controllers.Telemetry;
using DRAREREX.System.Video.Contracts.Model.TrackData;
using DRAREREX.System.Video.Controllers.Monitor;
using garvito.ngp.BusinessLayer;
using DRAREREX.System.Video.Factories.BoardFactory;
using DRAREREX.System.Video.Controllers.Archive;
using DRAREREX.System.Video.Controllers.Telemetry;
using DRAREREX.System.Video.OpenGL.Archive;
using DRAREREX.System.Video.OpenGL.Archive.UncompletedCommand.TrackDataUpdater.Builder;
using DRAREREX.System.Video.OpenGL.AsyncProcessor;
using Norvivio.Bl.Security;
using DRAREREX.System.Video.Contracts.Controls.Monitor;
using System.Windows.Forms;
using DRAREREX.System.Video.Contracts.Controls.Monitor.Board;

namespace DRAREREX.Application.Common
{
    public abstract partial class BaseFormController : System.Video.Contracts.Controllers.Monitor.IBaseFormController
    {
        /// <summary>
        /// Arrangement handed to ShowForm. While it is non-null, GetFormArrangement returns it
        /// unchanged and Screen resolves from its ScreenId. OnFormShown sets it back to null.
        /// </summary>
        protected IFormArrangement InitialFormArrangement;
        /// <summary>
        /// Each processor is created in CreateAndInitializeManagers and added to LoadSequence.
        /// OnFormLoad passes all of them to GetTrackUpdaterPartBuilders, so they must exist before
        /// the form's Load event fires.
        /// </summary>
        private IQueryArchiveAsyncProcessor _queryArchiveProcessor;
        private ISliceArchiveAsyncProcessor _sliceArchiveAsyncProcessor;
        private IQueryReactedAlertsAsyncProcessor _queryReactedAlertsAsyncProcessor;
        private IQueryDetectorTriggeringAsyncProcessor _detectorTriggeringAsyncProcessor;
        protected IMomentQuestAsyncProcessor _momentQuestAsyncProcessor;
        private IExternalEventsAsyncProcessor _externalEventsAsyncProcessor;
        private IVehicleAsyncProcessor _vehicleAsyncProcessor;
        private IFaceAsyncProcessor _faceAsyncProcessor;
        private IFaceContactAsyncProcessor _faceContactAsyncProcessor;
        private ITemperatureAsyncProcessor _temperatureAsyncProcessor;
        private IBarcodeAsyncProcessor _barcodeAsyncProcessor;


        /// <summary>
        /// Owns the VideoMonitorView and the control factories; VideoMonitorView, ControlsFactory
        /// and several methods here read them through it.
        /// </summary>
        protected readonly FormBuilder FormBuilder;
        protected readonly AreaZoomExtender AreaZoomExtender;
        protected readonly FrameTimer FrameTimer;

        /// <summary>
        /// These extenders stay null until BuildForm runs. TopPanelExtender may stay null, and
        /// BuildForm and OpenLayoutFor both handle that case.
        /// </summary>
        protected MapToolbarExtender MapToolbarExtender;
        protected SideToolbarExtender SideToolbarExtender;
        protected TopPanelExtender TopPanelExtender;
        protected MapButtonExtender SlideButtonsExtender;
        protected AlertPanelExtender AlertPanelExtender;

        /// <summary>
        /// Created in CreateArchiveManagers and registered in LoadSequence with its own Dispose
        /// action; OnFormClosing also disposes it directly.
        /// </summary>
        protected IArchiveModel ArchiveModel;
        public IArchiveController ArchiveController;

        protected ConfigurationStorage _configurationStorage;
        protected IApplicationFormFactory _applicationFormFactory;

        /// <summary>
        /// Backing field for demoModeNoticeForm, which recreates it whenever it is null or already
        /// disposed.
        /// </summary>
        private DemoModeNoticeForm _demoModeNoticeForm;
        protected bool _isCurrentHostValidNowAndEarlier;

        /// <summary>
        /// Collects every component passed to Add, the extenders, processors, archive objects and
        /// telemetry; OnFormClosing calls UnloadAll on it.
        /// </summary>
        protected readonly LoadSequence LoadSequence;
        protected LayoutForCameraStrategy LayoutForCameraStrategy;
        protected readonly IApplicationEnvironment Environment;
        protected readonly ISystemMonitorController SystemMonitor;

        public abstract ApplicationFormKind FormKind { get; }

        public IVideoMonitorModelProxy VideoMonitorModel { get; private set; }
        public IVideoMonitorView VideoMonitorView { get { return this.FormBuilder.VideoMonitorView; } }

        /// <summary>
        /// Valid only after BuildForm has created SlideButtonsExtender.
        /// </summary>
        public ISlideButtonContainer MapButton { get { return SlideButtonsExtender.MapButton; } }

        public IRenderingContext RenderingContext { get { return this.Form.RenderingContext; } }

        public IUIControlsFactory ControlsFactory { get { return this.FormBuilder.ControlsFactory; } }

        protected IBusinessLayerProvider BusinessProvider { get; private set; }

        public ITelemetryController TelemetryController { get; protected set; }

        public IMonitorController MonitorController { get; private set; }

        public IMapViewController MapController { get; protected set; }

        protected IVideoWallController VideoWallController { get; private set; }

        protected IBoardFactory BoardFactory { get; private set; }

        /// <summary>
        /// Explicit interface member, so callers holding the interface see the form as IMonitorForm
        /// while this class keeps the TemplateForm-typed Form property.
        /// </summary>
        IMonitorForm System.Video.Contracts.Controllers.Monitor.IBaseFormController.Form { get { return Form; } }

        protected TemplateForm Form { get; private set; }

        /// <summary>
        /// Checked by ApplySavedLayout: only an active form pushes its saved layout into the shared
        /// LayoutManager.CurrentLayout.
        /// </summary>
        public bool IsActive { get; set; }

        public bool IsCopy { get; set; }

        public virtual Guid DefaultLayoutId { get; set; }

        public event EventHandler FormShown;

        /// <summary>
        /// Returns an empty 0x0 size when the side toolbar or its object tree panel has not been
        /// created yet.
        /// </summary>
        public Size ObjectTreePanelSize { get { return SideToolbarExtender?.ObjectTreePanel?.Size ?? new Size(0, 0); } }

        /// <summary>
        /// Unit square used by SetFormArrangement: saved arrangement bounds come from
        /// SystemMonitor.GetRelativeBounds, and a rectangle that does not intersect this square,
        /// for example one starting at X = 1.5, is not restored.
        /// </summary>
        private readonly RectangleF _allScreenBounds = new RectangleF(0, 0, 1, 1);
        /// <summary>
        /// Copied from Environment.IsExternalSetup once. When true, SetFormArrangement only records
        /// the target screen and leaves window size, position and state alone.
        /// </summary>
        private bool _isExternalSetup = false;

        /// <summary>
        /// Fallback screen for the Screen property when no screen is found for the form bounds;
        /// SetFormArrangement and ShowForm replace it when an arrangement names a known screen.
        /// </summary>
        private ScreenEx _screenOwner;

        protected BaseFormController(TemplateForm form, IVideoMonitorModelProxy model, FrameTimer frameTimer, ScreenEx screenOwner)
        {
            // Services are resolved from the ServiceLocator before anything else, since the
            // argument checks below and FormBuilder depend on them.
            SystemMonitor = ServiceLocator.GetInstance<ISystemMonitorController>();
            Environment = ServiceLocator.GetInstance<IApplicationEnvironment>();
            _isExternalSetup = Environment.IsExternalSetup;
            Form = form.ArgumentNotNull("form");
            VideoMonitorModel = model.ArgumentNotNull("model");
            FrameTimer = frameTimer.ArgumentNotNull("frameTimer");
            _screenOwner = screenOwner.ArgumentNotNull("screenOwner");
            // ArgumentNotNull makes construction fail early if the business layer or the video
            // wall controller cannot be resolved.
            BusinessProvider = ServiceLocator.GetInstance<IBusinessLayerProvider>().ArgumentNotNull("BusinessProvider");
            
            VideoWallController = ServiceLocator.GetInstance<IVideoWallController>().ArgumentNotNull("VideoWallController");

            
            // FormBuilder is added to LoadSequence first, ahead of every extender and manager
            // added later.
            this.FormBuilder = new FormBuilder(frameTimer, BusinessProvider);

            LoadSequence = new LoadSequence(this);
            LoadSequence.Add(FormBuilder);

            _configurationStorage = ServiceLocator.GetInstance<ConfigurationStorage>().ArgumentNotNull("configurationStorage");
            _applicationFormFactory = ServiceLocator.GetInstance<IApplicationFormFactory>();
            _isCurrentHostValidNowAndEarlier = true;

            this.AreaZoomExtender = new AreaZoomExtender();
            LoadSequence.Add(AreaZoomExtender);

            // Used by OpenLayoutFor to pick a suitable non-temporary layout for a camera.
            LayoutForCameraStrategy = new LayoutForCameraStrategy(BusinessProvider);

            // These three handlers drive OnFormLoad, OnFormShown and OnFormClosing; OnFormClosing
            // removes them again.
            Form.Load += form_Load;
            Form.Closing += form_Closing;
            Form.Shown += form_Shown;
        }
        
        

        /// <summary>
        /// Needs MonitorController, so call it only after CreateAndInitializeManagers.
        /// </summary>
        protected void SetVideoMonitorViewVisibility(bool isVisible)
        {
            // When hiding the view during a search, the monitor controller is told to ignore the
            // channel visibility changes that hiding causes. The flag is cleared only when the
            // view is shown again, so it stays set while the view is hidden.
            if (FormBuilder.VideoMonitorView.IsSearchingOn && !isVisible)
            {
                MonitorController.IgnoreChannelVisibilityChanged = true;
            }
            FormBuilder.VideoMonitorView.IsVisible = isVisible;
            if (isVisible)
            {
                MonitorController.IgnoreChannelVisibilityChanged = false;
            }
        }

        /// <summary>
        /// Must run before CreateAndInitializeManagers, which reads SideToolbarExtender's archive,
        /// telemetry and object tree panels.
        /// </summary>
        protected void BuildForm()
        {
            // The top panel is passed as a dependency only if it exists; otherwise null is passed
            // instead of an array.
            this.SideToolbarExtender = new SideToolbarExtender(this.FormBuilder.ControlsFactory, this.FormBuilder.VideoControlsFactory, BusinessProvider,
                TopPanelExtender == null ? null : new IFormExtender[] {TopPanelExtender});
            LoadSequence.Add(SideToolbarExtender);
            
            // The map toolbar gets the side toolbar as its dependency, so the side toolbar is
            // created first.
            this.MapToolbarExtender = new MapToolbarExtender(this.FormBuilder.ControlsFactory,
                ServiceLocator.GetInstance<IMapSystemFactory>(), new IFormExtender[] {this.SideToolbarExtender});
            LoadSequence.Add(MapToolbarExtender);

            SlideButtonsExtender = new MapButtonExtender(this.FormBuilder.ControlsFactory);
            LoadSequence.Add(SlideButtonsExtender);

            // Depends on both the top panel, which may be null, and the side toolbar.
            AlertPanelExtender = new AlertPanelExtender(this.FormBuilder.VideoControlsFactory, this.TopPanelExtender, this.SideToolbarExtender);
            LoadSequence.Add(AlertPanelExtender);

            // TopPanelExtender may be a null entry in this array; FormBuilder.Build receives it as
            // is.
            IFormExtender[] extenders = new IFormExtender[] { TopPanelExtender, SideToolbarExtender, MapToolbarExtender, AreaZoomExtender, SlideButtonsExtender, AlertPanelExtender };
            this.FormBuilder.Build(Form, ServiceLocator.GetInstance<IDragDropManager>(), extenders);
        }

        

        /// <summary>
        /// Order matters: the archive controller and board factory must exist before
        /// MonitorController is constructed with them, and the side toolbar from BuildForm must
        /// already exist.
        /// </summary>
        protected void CreateAndInitializeManagers()
        {
            CreateArchiveManagers();
            CreateBoardControllerFactory();

            MonitorController = new MonitorController(VideoMonitorModel, ArchiveController,
                this.FormBuilder.VideoMonitorView, ControlsFactory, BoardFactory);
            // Each processor is added to LoadSequence right after creation. Their fields are used
            // later in OnFormLoad, not here.
            _queryArchiveProcessor = new QueryArchiveAsyncProcessor();
            LoadSequence.Add(_queryArchiveProcessor);
            _sliceArchiveAsyncProcessor = new SliceArchiveAsyncProcessor();
            LoadSequence.Add(_sliceArchiveAsyncProcessor);
            _queryReactedAlertsAsyncProcessor = new QueryReactedAlertsAsyncProcessor();
            LoadSequence.Add(_queryReactedAlertsAsyncProcessor);
            _momentQuestAsyncProcessor = new MomentQuestAsyncProcessor();
            LoadSequence.Add(_momentQuestAsyncProcessor);
            _detectorTriggeringAsyncProcessor = new QueryDetectorTriggeringAsyncProcessor();
            LoadSequence.Add(_detectorTriggeringAsyncProcessor);
            _externalEventsAsyncProcessor = new ExternalEventsAsyncProcessor();
            LoadSequence.Add(_externalEventsAsyncProcessor);
            _vehicleAsyncProcessor = new VehicleAsyncProcessor();
            LoadSequence.Add(_vehicleAsyncProcessor);
            _faceAsyncProcessor = new FaceAsyncProcessor();
            LoadSequence.Add(_faceAsyncProcessor);
            _faceContactAsyncProcessor = new FaceContactAsyncProcessor();
            LoadSequence.Add(_faceContactAsyncProcessor);
            _temperatureAsyncProcessor = new TemperatureAsyncProcessor();
            LoadSequence.Add(_temperatureAsyncProcessor);
            _barcodeAsyncProcessor = new BarcodeAsyncProcessor();
            LoadSequence.Add(_barcodeAsyncProcessor);
            

            // Telemetry is bound to the side toolbar's telemetry panel; the zoom handlers skip
            // telemetry calls while this is null.
            TelemetryController = new TelemetryController(BusinessProvider, SideToolbarExtender.TelemetryPanel);
            LoadSequence.Add(TelemetryController);

            // Starts the area zoom controller on the video view; UnsubscribeFromAreaZoomEvents
            // undoes this on closing.
            SubscribeOnAreaZoomEvents();

            this.SideToolbarExtender.SideToolbarManager.ArchiveController = ArchiveController;
            
            // Object tree selections go to objectSelected, which either opens a camera or forwards
            // the object to the map.
            this.SideToolbarExtender.ObjectTreePanel.ObjectSelected += objectSelected;
        }

        /// <summary>
        /// Lazily created on first read and recreated after disposal. The background image comes
        /// from AppContext.TryToSearchConnectionFormOverrideBackground and is passed to the factory
        /// as is.
        /// </summary>
        protected DemoModeNoticeForm demoModeNoticeForm
        {
            get
            {
                if (_demoModeNoticeForm == null || _demoModeNoticeForm.IsDisposed)
                {
                    var img = AppContext.TryToSearchConnectionFormOverrideBackground(_configurationStorage);
                    _demoModeNoticeForm = (DemoModeNoticeForm)_applicationFormFactory.CreateDemoModeNoticeForm(img);
                }

                return _demoModeNoticeForm;
            }
        }

        /// <summary>
        /// Needs the video view from FormBuilder, so it can only run after BuildForm.
        /// </summary>
        protected void CreateBoardControllerFactory()
        {
            BoardFactory = new BoardFactory(this.FormBuilder.VideoMonitorView, this.FormBuilder.VideoControlsFactory, VideoMonitorModel);
        }

        /// <summary>
        /// The archive controller binds the side toolbar's archive panel, the root collection and
        /// the view's channel collection. The selection strategy is registered in LoadSequence so
        /// it loads and unloads with the form.
        /// </summary>
        protected void CreateArchiveManagers()
        {
            ArchiveModel = new ArchiveModel();
            LoadSequence.Add(ArchiveModel, () => ArchiveModel.Dispose());

            ArchiveController = new ArchiveController(this.SideToolbarExtender.ArchivePanel, BusinessProvider.RootCollection, this.FormBuilder.VideoMonitorView.ChannelCollection);
            LoadSequence.Add(new SelectionChangeStrategyByVideoChannels(this.FormBuilder.VideoMonitorView.ChannelCollection, ArchiveController));
            this.SideToolbarExtender.SetArchiveController(ArchiveController);
        }

        /// <summary>
        /// Does nothing for null or for the screen the form is already on. A maximized window is
        /// set to Normal first so the saved arrangement holds normal-state bounds and can be
        /// repositioned, then it is maximized again on the new screen.
        /// </summary>
        public void MoveToScreen(ScreenEx screen)
        {
            if (screen == null || screen == Screen)
            {
                return;
            }

            bool windowMaximized = Form.WindowState == FormWindowState.Maximized;
            if (windowMaximized)
                Form.WindowState = FormWindowState.Normal;

            // If InitialFormArrangement is still set, this returns that same object and its
            // ScreenId is changed in place.
            IFormArrangement arrangement = GetFormArrangement();
            arrangement.ScreenId = screen.DeviceName;

            SetFormArrangement(arrangement);

            if (windowMaximized)
                Form.WindowState = FormWindowState.Maximized;
        }

        /// <summary>
        /// A minimized window's Bounds do not describe its normal placement, so RestoreBounds is
        /// used in that case.
        /// </summary>
        private Rectangle formBounds
        {
            get
            {
                return Form.WindowState == FormWindowState.Minimized ? Form.RestoreBounds : Form.Bounds;
            }
        }

        /// <summary>
        /// Before the form is shown, this returns the pending InitialFormArrangement. Afterwards it
        /// snapshots the live state: a minimized window is stored as Normal, and bounds are stored
        /// relative to the current screen so they can be mapped back with GetAbsoluteBounds.
        /// </summary>
        public virtual IFormArrangement GetFormArrangement()
        {
            var arrangement = InitialFormArrangement ?? new FormArrangement()
            {
                FormKind = FormKind,
                ScreenId = Screen.DeviceName,
                Layout = MonitorController.GetLastAppliedLayout(),
                WindowState = Form.WindowState == FormWindowState.Minimized ? FormWindowState.Normal : Form.WindowState,
                Bounds = SystemMonitor.GetRelativeBounds(Screen.Bounds, formBounds),
                LayoutPagingActive = MonitorController.LayoutPagingActive
            };
            return arrangement;
        }

        /// <summary>
        /// Null arrangements and screen IDs that no longer match a connected screen are ignored.
        /// Otherwise the screen becomes the owner. Then, unless in external setup, the form either
        /// fills the working area maximized, when full screen on additional monitors is enabled, or
        /// is restored to the saved relative bounds and state.
        /// </summary>
        public virtual void SetFormArrangement(IFormArrangement formArrangement)
        {
            if (formArrangement != null)
            {
                //if corresponding monitor exists
                ScreenEx screen = SystemMonitor.GetScreenById(formArrangement.ScreenId);
                if (screen != null)
                {
                    //явно заменяем монитор
                    _screenOwner = screen;

                    if (_isExternalSetup) return;

                    if (BusinessProvider.MainConfigurationManager.UIOptions.UseFullScreenOnAdditionMonitor)
                    {
                        Form.Bounds = screen.WorkingArea;
                        Form.WindowState = FormWindowState.Maximized;
                    } else  if (formArrangement.Bounds.IntersectsWith(_allScreenBounds))
                    {
                        // Converts the saved relative rectangle back to pixels on the target
                        // screen before setting size and location.
                        Rectangle bounds = SystemMonitor.GetAbsoluteBounds(screen.Bounds, formArrangement.Bounds);
                        Form.Size = bounds.Size;
                        Form.Location = bounds.Location;
                        Form.WindowState = formArrangement.WindowState;
                    }
                }
            }
        }

        /// <summary>
        /// Needs ArchiveController, which exists only after CreateArchiveManagers.
        /// </summary>
        public bool AnyCameraWithArchiveView()
        {
            return ArchiveController.TrackCount > 0;
        }

        public ScreenEx Screen
        {
            get
            {
                // While an arrangement is pending, the answer is the screen it names, which is
                // null if that screen is gone. Otherwise it is the screen found for the current
                // bounds, falling back to _screenOwner.
                var screen = InitialFormArrangement == null ? (SystemMonitor.FindScreenForBounds(formBounds) ?? _screenOwner) : SystemMonitor.GetScreenById(InitialFormArrangement.ScreenId);
                return screen;
            }
        }

        /// <summary>
        /// Wraps each processor in its matching part builder. The returned array puts archive
        /// second, after alert, which differs from the parameter order.
        /// </summary>
        protected ITrackDataUpdaterPartBuilder[] GetTrackUpdaterPartBuilders(
            IQueryArchiveAsyncProcessor queryArchiveProcessor,
            ISliceArchiveAsyncProcessor sliceArchiveAsyncProcessor,
            IQueryReactedAlertsAsyncProcessor queryReactedAlertsAsyncProcessor,
            IMomentQuestAsyncProcessor momentQuestAsyncProcessor,
            IQueryDetectorTriggeringAsyncProcessor detectorAsyncProcessor,
            IExternalEventsAsyncProcessor externalEventsAsyncProcessor,
            IVehicleAsyncProcessor vehicleAsyncProcessor, 
            IFaceAsyncProcessor faceAsyncProcessor, 
            IFaceContactAsyncProcessor faceContactAsyncProcessor, 
            ITemperatureAsyncProcessor temperatureAsyncProcessor,
            IBarcodeAsyncProcessor barcodeAsyncProcessor)
        {
            ITrackDataUpdaterPartBuilder alertTB =
                new TrackDataUpdaterPartBuilderForAlert(
                    queryReactedAlertsAsyncProcessor);
            ITrackDataUpdaterPartBuilder momentQuestTB =
                new TrackDataUpdaterPartBuilderForMomentQuest(
                    momentQuestAsyncProcessor);
            ITrackDataUpdaterPartBuilder archiveTB =
                new TrackDataUpdaterPartBuilderForArchive(
                    queryArchiveProcessor);
            ITrackDataUpdaterPartBuilder detectorTB = new TrackDataUpdaterPartBuilderForDetectorTriggering(detectorAsyncProcessor);
            ITrackDataUpdaterPartBuilder sliceFragmentsPart = new TrackDataUpdaterPartBuilderForFragmentsSlice(sliceArchiveAsyncProcessor);
            ITrackDataUpdaterPartBuilder externalEventsTB = new TrackDataUpdaterPartBuilderForExternalEvents(externalEventsAsyncProcessor);
            ITrackDataUpdaterPartBuilder vehicleTB =
                new TrackDataUpdaterPartBuilderForVehicle(vehicleAsyncProcessor);
            ITrackDataUpdaterPartBuilder faceTB =
                new TrackDataUpdaterPartBuilderForFace(faceAsyncProcessor);
            ITrackDataUpdaterPartBuilder faceContactTB =
                new TrackDataUpdaterPartBuilderForFaceContact(faceContactAsyncProcessor);
            
            ITrackDataUpdaterPartBuilder temperatureTB =
                new TrackDataUpdaterPartBuilderForTemperature(temperatureAsyncProcessor);
            ITrackDataUpdaterPartBuilder barcodeTB =
                new TrackDataUpdaterPartBuilderForBarcode(barcodeAsyncProcessor);

            return new ITrackDataUpdaterPartBuilder[]
            {
                alertTB, archiveTB, momentQuestTB, detectorTB, sliceFragmentsPart, externalEventsTB, vehicleTB, faceTB,
                faceContactTB, temperatureTB, barcodeTB
            };
        }

        /// <summary>
        /// Paired with UnsubscribeFromAreaZoomEvents; subscribing twice without unsubscribing would
        /// run each handler twice per event.
        /// </summary>
        protected void SubscribeOnAreaZoomEvents()
        {
            AreaZoomExtender.AreaZoomController.ZoomToAreaRequested += areaZoomController_ZoomToAreaRequested;
            AreaZoomExtender.AreaZoomController.PointMoveCommandRequested += areaZoomController_PointMoveCommandRequested;
            AreaZoomExtender.AreaZoomController.Start(this.FormBuilder.VideoMonitorView);
        }

        protected void UnsubscribeFromAreaZoomEvents()
        {
            AreaZoomExtender.AreaZoomController.ZoomToAreaRequested -= areaZoomController_ZoomToAreaRequested;
            AreaZoomExtender.AreaZoomController.PointMoveCommandRequested -= areaZoomController_PointMoveCommandRequested;
            AreaZoomExtender.AreaZoomController.Stop();
        }

        /// <summary>
        /// The cancel arguments are not read in this base version. Handlers and the area zoom are
        /// detached first, then the archive model is disposed, and finally every LoadSequence
        /// component is unloaded.
        /// </summary>
        protected virtual void OnFormClosing(CancelEventArgs cancelEventArgs)
        {
            SideToolbarExtender.ObjectTreePanel.ObjectSelected -= objectSelected;

            Form.Load -= form_Load;
            Form.Closing -= form_Closing;
            Form.Shown -= form_Shown;
            UnsubscribeFromAreaZoomEvents();

            ArchiveModel.Dispose();

            LoadSequence.UnloadAll();
        }

        /// <summary>
        /// Runs on the form's Load event and uses all eleven processor fields, so
        /// CreateAndInitializeManagers must already have run.
        /// </summary>
        protected virtual void OnFormLoad()
        {
            ArchiveModel.Initialize(
                GetTrackUpdaterPartBuilders(
                    _queryArchiveProcessor,
                    _sliceArchiveAsyncProcessor,
                    _queryReactedAlertsAsyncProcessor,
                    _momentQuestAsyncProcessor,
                    _detectorTriggeringAsyncProcessor,
                    _externalEventsAsyncProcessor,
                    _vehicleAsyncProcessor,
                    _faceAsyncProcessor,
                    _faceContactAsyncProcessor,
                    _temperatureAsyncProcessor,
                    _barcodeAsyncProcessor
                    ), VideoMonitorModel);
        }

        /// <summary>
        /// The pending arrangement positions the form moved off screen by ShowForm. Paging falls
        /// back to -1 when there is no arrangement.
        /// </summary>
        protected virtual void OnFormShown()
        {
            SetFormArrangement(InitialFormArrangement);
            //Апплицируем paging к мониторингу
            MonitorController.LayoutPagingActive = InitialFormArrangement?.LayoutPagingActive ?? -1;

            //Обнуляем для того, чтобы уже новые изменения не применились к этой раскладке
            InitialFormArrangement = null;

            // Raised last, after placement and paging are applied and the arrangement is cleared.
            CallHelper.Call(FormShown, this);
        }

        /// <summary>
        /// Метод должен стартовать в UI потоке.
        /// Текущий Layout, ArrangemetMap применяются к мониторингу
        /// </summary>
        public void ApplyCurrentLayoutAndMap()
        {
            // The layout is applied before the map, and the map is set with
            // ApplyArrangementFromLayout so it follows the layout just applied.
            MonitorController.ApplyLayout(BusinessProvider.LayoutManager.CurrentLayout);
            MapController.SetMap(BusinessProvider.MapManager.CurrentMap, new SetMapOptions() {ApplyArrangementFromLayout = true});
        }

        /// <summary>
        /// Uses the map linked to the last applied layout unless useMainCurrentMap is set or no
        /// such map exists, in which case the shared current map is used.
        /// </summary>
        public void UpdateMap(bool useMainCurrentMap, SetMapOptions options)
        {
            IMap newMap;
            if (useMainCurrentMap || !tryGetMapLinkedToAppliedLayout(out newMap))
            {
                newMap = BusinessProvider.MapManager.CurrentMap;
            }
            MapController.SetMap(newMap, options);
        }

        /// <summary>
        /// Pushes the map shown here into the shared MapManager, but only when the map controller
        /// has a specified map.
        /// </summary>
        public void UpdateCurrentMap()
        {
            if (MapController.SpecifiedMap != null)
            {
                BusinessProvider.MapManager.CurrentMap = MapController.SpecifiedMap;
            }
        }

        public void SelectMap(Guid mapId)
        {
            MapController.SelectMap(mapId);
        }

        /// <summary>
        /// Returns false when no layout has been applied or when the layout's MapId matches no map.
        /// </summary>
        private bool tryGetMapLinkedToAppliedLayout(out IMap newMap)
        {
            var appliedLayout = MonitorController.GetLastAppliedLayout();
            if (appliedLayout == null)
            {
                newMap = null;
                return false;
            }
            newMap = BusinessProvider.MapManager.GetMapById(appliedLayout.MapId);
            return newMap != null;
        }

        /// <summary>
        /// Returns null for no adapter or an adapter without a zone. If the alert currently being
        /// processed belongs to this camera's zone it is returned; otherwise the zone's next recent
        /// alert for review is returned.
        /// </summary>
        private IAlert getAlert(ICameraAdapter adapter)
        {
            if (adapter == null || adapter.Zone == null)
            {
                return null;
            }
            else if (BusinessProvider.AlertWorkflowProcessor.ProcessedAlert.Zone == adapter.Zone)
            {
                return BusinessProvider.AlertWorkflowProcessor.ProcessedAlert;
            }


            return adapter.Zone.NextRecentAlertForReview;
        }

        /// <summary>
        /// Because this is an async void event handler, any exception is caught and logged here
        /// instead of escaping. If the zoom request is linked to a board container holding a
        /// message board, the zoom is drawn on that board; otherwise it is sent to telemetry if
        /// telemetry exists.
        /// </summary>
        private async void areaZoomController_ZoomToAreaRequested(object sender, ZoomToAreaRequestedEventArgs e)
        {
            try
            {
                var container = MonitorController.View.ChannelContainer.GetControlBy(e.LinkedMessageBoard) as IBoardContainer;
                if (container != null && container.Board is IMessageBoard)
                {

                    container.Board.As<IMessageBoard>()
                        .SetZoomRect(
                            e.Camera, e.ZoomedArea, e.VideoStitching, getAlert(e.Camera));
                }
                else if (TelemetryController != null)
                {
                    await TelemetryController.ZoomToAreaAsync(e.ZoomedArea);
                }
            }
            catch (Exception exception)
            {
                Log.Error(exception);
            }
        }

        /// <summary>
        /// Ignored when there is no telemetry controller; failures are logged rather than rethrown
        /// from this async void handler.
        /// </summary>
        private async void areaZoomController_PointMoveCommandRequested(object sender, DataEventArgs<PointF> e)
        {
            if (TelemetryController == null)
            {
                return;
            }

            try
            {
                await TelemetryController.PointMoveAsync(e.Data);
            }
            catch (Exception exception)
            {
                Log.Error(exception);
            }
        }

        private void form_Closing(object sender, CancelEventArgs e)
        {
            OnFormClosing(e);
        }

        /// <summary>
        /// Stores the arrangement for OnFormShown. The form is sized to the largest of its current
        /// size, the screen working area and the saved bounds. For example, 800x600, 1920x1040 and
        /// 960x540 give 1920x1040. It is then placed just above the target screen, at Y = screen
        /// top - 1040, so it opens out of view until the arrangement is applied.
        /// </summary>
        public virtual void ShowForm(IFormArrangement arrangement)
        {
            InitialFormArrangement = arrangement;

            Size formSize = Form.Size;
            if (InitialFormArrangement != null)
            {
                ScreenEx screen = SystemMonitor.GetScreenById(InitialFormArrangement.ScreenId);
                if (screen != null)
                {
                    _screenOwner = screen;
                    Rectangle workingArea = screen.WorkingArea;
                    Rectangle screenOffsetByArrangement = SystemMonitor.GetAbsoluteBounds(screen.Bounds, InitialFormArrangement.Bounds);

                    formSize = new Size(Math.Max(formSize.Width, Math.Max(workingArea.Width, screenOffsetByArrangement.Width)),
                        Math.Max(formSize.Height, Math.Max(workingArea.Height, screenOffsetByArrangement.Height)));

                    Form.Size = formSize;
                    Form.Location = new Point(screen.Bounds.X, screen.Bounds.Y - formSize.Height); //hide it on the top of the monitor
                }
            }
            else
            {
                // Without an arrangement the form is placed at X 0, just above the top edge of all
                // screens combined.
                Form.Location = new Point(0, SystemMonitor.GetTotalScreensBounds().Top - formSize.Height);
            }

            // Manual start position makes Windows keep the location set above instead of choosing
            // its own.
            Form.WindowState = FormWindowState.Normal;
            Form.StartPosition = FormStartPosition.Manual;

            ShowForm();
        }

        public virtual void ShowForm()
        {
            // Show and Hide are marshalled synchronously to the UI thread when called from another
            // thread.
            CallHelper.SyncMarshalToUiIfRequired(() => Form.Show());
        }

        public virtual void HideForm()
        {
            CallHelper.SyncMarshalToUiIfRequired(() => Form.Hide());
        }

        private void form_Load(object sender, EventArgs e)
        {
            OnFormLoad();
        }

        private void form_Shown(object sender, EventArgs e)
        {
            OnFormShown();
        }

        /// <summary>
        /// Does nothing unless the camera has an activated archive and a search fragments
        /// controller exists. If the camera has no track yet, a new search is opened for it with
        /// the current query and an empty time range on this form's screen. Otherwise the selected
        /// channel is switched to it, keeping the query criterion, its track and its Vmda tracking.
        /// </summary>
        protected virtual void CameraSelectedDuringSearch(ICameraAdapter adapter)
        {
            if (!adapter.HasActivatedArchive || MonitorController?.SearchFragmentsController == null)
            {
                return;
            }
            IVideoChannelCollection channelCollection = FormBuilder.VideoMonitorView.ChannelCollection;
            if (channelCollection.SelectedChannel.Camera != adapter)
            {
                IVideoChannel channel = channelCollection.SelectedChannel;
                IQuery query = channel.Camera.QueryManager?.SelectedQuery.Value;
                ITrack track = ArchiveController.ArchiveModel.GetTrack(adapter);
                if (track == null)
                {
                    ServiceLocator.GetInstanceOrDefault<ILayoutSwitcher>().OpenSearch(Form, null,
                        new[] {(adapter, (EquipmentInfo) null)}, query, TimeRange.Empty, Screen.DeviceName, false, false);
                    return;
                }

                // The old viewport is read before ReassignCameraToChannel changes it, because the
                // track must be moved from the old ID to the new one.
                int innerViewportId = MonitorController.GetInnerViewportId(channel.ChannelId);
                adapter.QueryManager.SelectedQuery.Value.Criterion = query?.Criterion;
                int newViewportId = MonitorController.ReassignCameraToChannel(channelCollection.SelectedChannel, adapter);
                // Used only in the trace message below.
                int newNgpViewport = VideoMonitorModel.Model.GetNgpViewportId(newViewportId);
                Log.Trace($"[CameraSelectedDuringSearch]: reconnect channelId: {channel.ChannelId}, camera:{adapter.Name} from viewport={innerViewportId} to newViewportId={newViewportId}, newNgpViewport=#{newNgpViewport}");
                ArchiveModel.ReassignTrackToViewport(track.Id, innerViewportId, newViewportId);
                if (channel != null && channel.VmdaSources.Any())
                {
                    VideoMonitorModel.Model.ConnectVmdaTracking(newViewportId, channel.VmdaSources);
                }
            }   
        }

        /// <summary>
        /// Acts only when tempLayout is set or the last applied layout lacks this camera. With no
        /// applied layout and tempLayout false, nothing happens. An equal existing layout is
        /// reused; creating a new one requires Create feature access in some domain.
        /// </summary>
        protected void OpenLayoutFor(ICameraAdapter cameraAdapter, bool tempLayout)
        {
            ILayout lastAppliedLayout = MonitorController.GetLastAppliedLayout();
            if (tempLayout || (lastAppliedLayout != null && !lastAppliedLayout.Cells.Any(cell => cell.CameraAdapter == cameraAdapter)))
            {
                ILayout newLayout =  tempLayout ? BusinessProvider.LayoutManager.CreateOneKratorLayoutForCamera(cameraAdapter) : LayoutForCameraStrategy.GetSuitableLayout(cameraAdapter);
                ILayout existingLayout = BusinessProvider.LayoutManager.SelectLayouts(l => l.Equals(newLayout)).FirstOrDefault();
                if (existingLayout == null)
                {
                    if (!SecurityPermissionChecker.CheckFeatureAccessForAnyDomain(EFeatureAccess.Create))
                    {
                        return;
                    }
                    if (TopPanelExtender != null)
                    {
                        // With a top panel, layout creation goes through its layout selector.
                        TopPanelExtender.LayoutSelectorController.CreateLayoutFrom(newLayout, true);
                    }
                    else
                    {
                        //old FormController
                        ILayout layout = BusinessProvider.LayoutManager.CreateLayout(newLayout);
                        // Without a top panel the layout is created directly, marked temporary and
                        // made current.
                        layout.IsTemporary = true;
                        BusinessProvider.LayoutManager.CurrentLayout = layout;
                    }
                }
                else
                {
                    BusinessProvider.LayoutManager.CurrentLayout = existingLayout;
                }
            }
        }

        protected void CameraSelectionToolbar_CameraSelected(object sender, DataEventArgs<ICameraAdapter> e)
        {
            openCamera(e.Data, false);
        }

        /// <summary>
        /// Null cameras are ignored. During a search, picking the camera already in the selected
        /// channel does nothing and any other camera goes to CameraSelectedDuringSearch. In layout
        /// or immersion editing, or normal immersion, the camera fills the selected cell. Otherwise
        /// a layout with it is opened and its channel selected.
        /// </summary>
        protected void openCamera(ICameraAdapter camera, bool tempLayout)
        {
            if (camera != null)
            {
                if (FormBuilder.VideoMonitorView.IsSearchingOn && FormBuilder.VideoMonitorView.ChannelCollection.SelectedChannel.Camera == camera)
                {
                    return;
                }

                if (FormBuilder.VideoMonitorView.IsSearchingOn)
                {
                    CameraSelectedDuringSearch(camera);
                    return;
                }

                if (FormBuilder.VideoMonitorView.IsLayoutOrImmersionEditingMode || FormBuilder.VideoMonitorView.MonitoringMode.IsImmersionNormal)
                {
                    MonitorController.AssignCameraAdapterToSelectedCell(camera, FormBuilder.VideoMonitorView.MonitoringMode.IsLayoutEditing);
                }
                else
                {
                    OpenLayoutFor(camera, tempLayout);
                    // The layout is validated before selecting the channel, so the camera's
                    // channel exists in the view.
                    FormBuilder.VideoMonitorView.ValidateLayout();
                    FormBuilder.VideoMonitorView.SelectVideoChannel(camera);
                }
            }
        }

        /// <summary>
        /// BeginSizeUpdate here is paired with EndSizeUpdate in OnZoomProcessFinished. In layout
        /// editing, or when hiding side panels for maximized tiles is off, remembered state is
        /// discarded. Otherwise, away from the origin zoom step, panels are hidden and the map is
        /// limited to LayoutOnly. Back at the origin, the remembered panels and map mode are
        /// restored once and cleared.
        /// </summary>
        protected void OnZoomProcessStarted()
        {
            MonitorController.BeginSizeUpdate();

            var currentMonitoringMode = this.FormBuilder.VideoMonitorView.MonitoringMode;

            if (currentMonitoringMode.IsLayoutEditing || !BusinessProvider.MainConfigurationManager.UIOptions.HideSidePanelsWhileVideoDisplayTileMaximized)
            {
                _leftSidePanelType = _rightSidePanelType = null;
                _mapViewMode = null;
                return;
            }
            
            if (FormBuilder.VideoMonitorView.MonitorZoomController.Step != ZoomStep.Origin)
            {
                // Records the panel type reported while HideLeft runs, so the same panel can be
                // passed to Show when zoom returns to the origin.
                DataEventHandler<SidePanelsType> onLeftPanelVisibilityChanged =
                    delegate (object ss, DataEventArgs<SidePanelsType> ee) {
                        _leftSidePanelType = ee.Data;
                    };

                // Subscribed only when nothing is remembered yet, so repeated zoom steps keep the
                // first recorded panel rather than overwriting it.
                if (_leftSidePanelType == null)
                {
                    SideToolbarExtender.SideToolbarManager.SidePanelVisibilityChanged += onLeftPanelVisibilityChanged;
                }

                SideToolbarExtender.SideToolbarManager.HideLeft();
                // Removed right after HideLeft so the handler only catches the event raised by
                // that call.
                SideToolbarExtender.SideToolbarManager.SidePanelVisibilityChanged -= onLeftPanelVisibilityChanged;
                

                DataEventHandler<SidePanelsType> onRightPanelVisibilityChanged = 
                    delegate(object ss, DataEventArgs<SidePanelsType> ee)
                    {
                        _rightSidePanelType = ee.Data;
                    };

                if (_rightSidePanelType == null)
                {
                    SideToolbarExtender.SideToolbarManager.SidePanelVisibilityChanged += onRightPanelVisibilityChanged;
                }

                SideToolbarExtender.SideToolbarManager.HideRight();
                SideToolbarExtender.SideToolbarManager.SidePanelVisibilityChanged -= onRightPanelVisibilityChanged;

                // Only the first map view mode seen since the last restore is kept, so further
                // zoom steps do not record LayoutOnly as the mode to return to.
                if (_mapViewMode == null)
                {
                    _mapViewMode = MapToolbarExtender.MapSelectorController.MapController.MapViewMode;
                }

                MapToolbarExtender.MapSelectorController.MapController.ApplyMapViewMode(MapViewMode.LayoutOnly);

            }
            else if (_leftSidePanelType != null || _rightSidePanelType != null || _mapViewMode != null)
            {
                if (_leftSidePanelType != null)
                {
                    SideToolbarExtender.SideToolbarManager.Show(_leftSidePanelType.Value);
                }

                if (_rightSidePanelType != null)
                {
                    SideToolbarExtender.SideToolbarManager.Show(_rightSidePanelType.Value);
                }
                if (_mapViewMode != null)
                {
                    MapToolbarExtender.MapSelectorController.MapController.ApplyMapViewMode(_mapViewMode.Value);
                }
                _leftSidePanelType = _rightSidePanelType = null;
                _mapViewMode = null;
            }
        }

        protected void OnZoomProcessFinished()
        {
            MonitorController.EndSizeUpdate();
        }

        /// <summary>
        /// Applies the pending arrangement's layout unless it is absent or dynamic. Empty cells
        /// first get a camera adapter without a camera, then AssignCameraAdapterForEachCell runs.
        /// Only an active form makes the layout current, and the map linked to it is set.
        /// </summary>
        protected void ApplySavedLayout()
        {
            if (InitialFormArrangement?.Layout != null && !InitialFormArrangement.Layout.IsDynamic)
            {
                InitialFormArrangement.Layout.Cells.ForEach(cell =>
                                                            {
                                                                ICell c = cell;
                                                                if (c.CameraAdapter == null)
                                                                {
                                                                    c.CameraAdapter = BusinessProvider.CreateCameraAdapterWithoutCamera();
                                                                }
                                                            }
                    );
                InitialFormArrangement.Layout.AssignCameraAdapterForEachCell(BusinessProvider);
                MonitorController.ApplyLayout(InitialFormArrangement.Layout);

                if (IsActive)
                {
                    BusinessProvider.LayoutManager.CurrentLayout = InitialFormArrangement.Layout;
                }

                MapController.SetMap(getMapForLayout(InitialFormArrangement.Layout), new SetMapOptions() {ApplyArrangementFromLayout = true});
            }
        }

        /// <summary>
        /// Falls back to the shared current map when the layout is null, has an empty MapId, or its
        /// MapId matches no map.
        /// </summary>
        private IMap getMapForLayout(ILayout appliedLayout)
        {
            if (appliedLayout == null || appliedLayout.MapId == Guid.Empty)
            {
                //выставляем текущую карту, если раскладка не привязана к карте или у раскладки не выставлен appliedlayout
                return BusinessProvider.MapManager.CurrentMap;
            }
            Guid mapId = appliedLayout.MapId;
            IMap map = BusinessProvider.MapManager.GetMapById(mapId);
            return map ?? BusinessProvider.MapManager.CurrentMap;
        }

        /// <summary>
        /// Cameras are opened, with the event's bool used as the tempLayout flag; any other
        /// selected object is forwarded to the map controller.
        /// </summary>
        private void objectSelected(object sender, KeyValueDataEventArgs<object, bool> e)
        {
            ICameraAdapter camera = e.Key as ICameraAdapter;
            if (camera != null)
            {
                openCamera(camera, e.Value);
                return;
            }


            MapController.ObjectSelected(sender, e.Key);
        }

        /// <summary>
        /// Zoom state kept by OnZoomProcessStarted: the side panels and map view mode to restore
        /// when the zoom returns to the origin step. Null means nothing is remembered.
        /// </summary>
        private SidePanelsType? _leftSidePanelType;
        private SidePanelsType? _rightSidePanelType;
        private MapViewMode? _mapViewMode;
    }
}
