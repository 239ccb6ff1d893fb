/*
 * Drives a video monitor window: it builds the form's panels and toolbars, creates the archive,
 * monitor, telemetry and joystick managers, and saves or restores where the window sits and which
 * layout and map it shows. The constructor resolves services, creates the FormBuilder and a
 * LoadSequence, and hooks the form's Load, Closing and Shown events. A derived class must set
 * TopPanelExtender if it wants one, then call BuildForm, then CreateAndInitializeManagers, all
 * before the form loads, because each step uses objects made by the one before. InitForm stores a
 * pending arrangement that OnFormShown applies and then clears. Closing detaches the handlers and
 * unloads everything in the LoadSequence.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using Norvivio.Bl.Security;
using DRAREREX.Application.Common.FormExtenders;
using DRAREREX.Application.Common.JoysticService;
using DRAREREX.BusinessLayer.Configuration.SerializableObjects;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.ArchiveSearchQueryManager;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.Contracts.Map;
using DRAREREX.BusinessLayer.Contracts.MediaSource;
using DRAREREX.BusinessLayer.Utility;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.UI.Component;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.Controllers;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.SideToolbar;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.Contracts.WinFormsControls;
using DRAREREX.Framework.UI.Contracts.Zoom;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.Contracts;
using DRAREREX.Framework.Utility.DependencyInjector;
using DRAREREX.Framework.Utility.SystemMonitor;
using DRAREREX.System.Map.Contracts;
using DRAREREX.System.Video.Contracts;
using DRAREREX.System.Video.Contracts.Controllers.Archive;
using DRAREREX.System.Video.Contracts.Controllers.Monitor;
using DRAREREX.System.Video.Contracts.Controllers.Telemetry;
using DRAREREX.System.Video.Contracts.Controls.Monitor;
using DRAREREX.System.Video.Contracts.Controls.Monitor.Board;
using DRAREREX.System.Video.Contracts.Model;
using DRAREREX.System.Video.Contracts.Model.AsyncProcessor;
using DRAREREX.System.Video.Contracts.Model.TrackData;
using DRAREREX.System.Video.Controllers.Archive;
using DRAREREX.System.Video.Controllers.Monitor;
using DRAREREX.System.Video.Controllers.Telemetry;
using DRAREREX.System.Video.Factories;
using DRAREREX.System.Video.Factories.BoardFactory;
using DRAREREX.System.Video.Factories.Contracts;
using DRAREREX.System.Video.OpenGL.Archive;
using DRAREREX.System.Video.OpenGL.Archive.UncompletedCommand.TrackDataUpdater.Builder;
using DRAREREX.System.Video.OpenGL.AsyncProcessor;
using Guard = DRAREREX.Framework.BaseUtils.Guard;

namespace DRAREREX.Application.Common.Controllers
{
    /// <summary>
    /// Represents the base controller for video monitor form.
    /// </summary>
    public abstract class BaseFormController : System.Video.Contracts.Controllers.Monitor.IBaseFormController
    {
        #region fields

        /// <summary>
        /// Arrangement passed to InitForm; it stays set until OnFormShown has applied it. While it
        /// is set, GetFormArrangement returns this same object and Screen resolves by its ScreenId
        /// instead of the live window bounds.
        /// </summary>
        private IFormArrangement _initialFormArrangement;

        /// <summary>
        /// This processor and the ones below are created in CreateAndInitializeManagers and
        /// registered in the LoadSequence. OnFormLoad hands them to ArchiveModel.Initialize, so
        /// they must exist before the form's Load event fires.
        /// </summary>
        private IQueryArchiveAsyncProcessor _queryArchiveProcessor;

        private ISliceArchiveAsyncProcessor _sliceArchiveAsyncProcessor;

        private IQueryReactedAlertsAsyncProcessor _queryReactedAlertsAsyncProcessor;

        private IQueryDetectorTriggeringAsyncProcessor _detectorTriggeringAsyncProcessor;

        private IExternalEventsAsyncProcessor _externalEventsAsyncProcessor;

        private IVehicleAsyncProcessor _vehicleAsyncProcessor;

        private IFaceAsyncProcessor _faceAsyncProcessor;

        private IFaceContactAsyncProcessor _faceContactAsyncProcessor;

        private ITemperatureAsyncProcessor _temperatureAsyncProcessor;

        private IBarcodeAsyncProcessor _barcodeAsyncProcessor;

        private IPARAsyncProcessor _parAsyncProcessor;

        private ITamperingAsyncProcessor _tamperingAsyncProcessor;

        private IBlipAsyncProcessor _blipAsyncProcessor;

        /// <summary>
        /// This field and the two below hold the side panels and map view mode that were showing
        /// before a zoom hid them. OnZoomProcessStarted restores them when the zoom returns to its
        /// origin; null means there is nothing to restore.
        /// </summary>
        private SidePanelsType? _leftSidePanelType;

        private SidePanelsType? _rightSidePanelType;

        private MapViewMode? _mapViewMode;

        protected IMomentQuestAsyncProcessor MomentQuestAsyncProcessor;

        /// <summary>
        /// Read once from the environment. When true, SetFormArrangement records the target screen
        /// but never moves or resizes the form.
        /// </summary>
        private readonly bool _isExternalSetup;

        /// <summary>
        /// Fallback screen for Screen and for the screen resolution. It starts as the constructor
        /// argument and is replaced by SetFormArrangement and InitForm when they resolve a known
        /// screen.
        /// </summary>
        private ScreenEx _screenOwner;

        protected readonly FormBuilder FormBuilder;

        protected readonly FrameTimer FrameTimer;

        protected FormExtenders.MapToolbarExtender MapToolbarExtender;

        protected FormExtenders.SideToolbarExtender SideToolbarExtender;

        protected FormExtenders.TopPanelExtender TopPanelExtender;

        protected readonly IApplicationEnvironment Environment;

        protected readonly ISystemMonitorController SystemMonitor;

        /// <summary>
        /// Unit rectangle in the relative coordinates that GetRelativeBounds produces.
        /// SetFormArrangement skips saved bounds that do not overlap it, because they lie wholly
        /// outside the screen.
        /// </summary>
        private readonly RectangleF _allScreenBounds = new RectangleF(0f, 0f, 1f, 1f);

        #endregion

        #region properties

        /// <summary>
        /// Evaluated on every access, so each use asks the logging framework for a logger with this
        /// controller as context.
        /// </summary>
        protected ILogger Log => Framework.BaseUtils.Logging.Log.WithContext(this);

        public IVideoMonitorModelProxy VideoMonitorModel { get; }

        public IVideoMonitorView VideoMonitorView
        {
            get
            {
                return FormBuilder.VideoMonitorView;
            }
        }

        #region extenders

        protected FormExtenders.MapButtonExtender SlideButtonsExtender;

        protected AlertPanelExtender AlertPanelExtender;

        public Framework.UI.Contracts.GraphicControls.Button.SlideButtonContainer.ISlideButtonContainer MapButton
        {
            // SlideButtonsExtender is only assigned in BuildForm, so reading this earlier throws a
            // NullReferenceException.
            get { return SlideButtonsExtender.MapButton; }
        }

        #endregion

        public IRenderingContext RenderingContext
        {
            get { return Form.RenderingContext; }
        }

        public IUIControlsFactory ControlsFactory
        {
            get { return FormBuilder.ControlsFactory; }
        }

        /// <summary>
        /// Gets the business layer provider.
        /// </summary>
        /// <value>The business layer provider.</value>
        protected IBusinessLayerProvider BusinessProvider { get; }

        /// <summary>
        /// The archive model.
        /// </summary>
        protected IArchiveModel ArchiveModel;

        /// <summary>
        /// The archive controller.
        /// </summary>
        public IArchiveController ArchiveController;

        public ITelemetryController TelemetryController { get; private set; }

        public JoysticServiceManager JoysticServiceManager { get; private set; }

        protected IMapViewController MapController { get; set; }

        /// <summary>
        /// Explicit interface member that exposes the concrete TemplateForm as IMonitorForm.
        /// </summary>
        IMonitorForm System.Video.Contracts.Controllers.Monitor.IBaseFormController.Form { get { return Form; } }

        protected TemplateForm Form { get; }

        /// <summary>
        /// ApplySavedLayout checks this before it makes a restored layout the application-wide
        /// current layout.
        /// </summary>
        public bool IsActive { get; set; }

        public bool IsCopy { get; set; }

        public event EventHandler FormShown;

        protected readonly LoadSequence LoadSequence;

        protected readonly LayoutForCameraStrategy LayoutForCameraStrategy;

        private IBoardFactory _boardFactory;

        public IMonitorController MonitorController { get; private set; }

        protected IApplicationFormFactory ApplicationFormFactory { get; }

        /// <summary>
        /// Stored in saved arrangements; ApplySavedLayout compares it with the saved layout's id to
        /// decide whether to restore that layout.
        /// </summary>
        public virtual Guid DefaultLayoutId { get; set; }

        /// <summary>
        /// Written into each arrangement that GetFormArrangement builds, so a saved arrangement
        /// records which kind of form produced it.
        /// </summary>
        protected abstract ApplicationFormKind FormKind { get; }

        #endregion

        #region constructors

        protected BaseFormController(TemplateForm form, IVideoMonitorModelProxy model, FrameTimer frameTimer, ScreenEx screenOwner)
        {
            // Services come from the ServiceLocator before any argument is checked, so a missing
            // registration fails here, ahead of the Guard checks.
            SystemMonitor = ServiceLocator.GetInstance<ISystemMonitorController>();
            Environment = ServiceLocator.GetInstance<IApplicationEnvironment>();
            _isExternalSetup = Environment.IsExternalSetup;

            // Guard.ArgumentNotNull returns its argument, so each check also does the assignment.
            Form = Guard.ArgumentNotNull(form, nameof(form));
            VideoMonitorModel = Guard.ArgumentNotNull(model, nameof(model));
            FrameTimer = Guard.ArgumentNotNull(frameTimer, nameof(frameTimer));
            _screenOwner = Guard.ArgumentNotNull(screenOwner, nameof(screenOwner));

            BusinessProvider = Guard.ArgumentNotNull(ServiceLocator.GetInstance<IBusinessLayerProvider>(), nameof(BusinessProvider));
            ApplicationFormFactory = ServiceLocator.GetInstance<IApplicationFormFactory>();
            // The FormBuilder goes into the LoadSequence first, ahead of every extender and
            // manager added later.
            FormBuilder = new FormBuilder(frameTimer, BusinessProvider);

            LoadSequence = new LoadSequence(this);
            LoadSequence.Add(FormBuilder);

            // Created here rather than in BuildForm, because BuildForm's extender list and
            // subscribeOnAreaZoomEvents both need it to exist already.
            _areaZoomExtender = new FormExtenders.AreaZoomExtender();
            LoadSequence.Add(_areaZoomExtender);

            LayoutForCameraStrategy = new LayoutForCameraStrategy(BusinessProvider);

            // These three handlers are removed again in OnFormClosing.
            Form.Load += form_Load;
            Form.Closing += form_Closing;
            Form.Shown += form_Shown;
        }

        #endregion

        #region methods

        /// <summary>
        /// Sets the video monitor view visibility.
        /// </summary>
        /// <param name="isVisible">if set to <c>true</c> the current layout is visible.</param>
        protected void SetVideoMonitorViewVisibility(bool isVisible)
        {
            // The ignore flag is set only when a search is on and the view is being hidden. It
            // then stays set until a later call makes the view visible again. MonitorController
            // must already exist.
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
        /// Creates the side toolbar, map toolbar, map button and alert panel extenders and adds
        /// each to the LoadSequence before FormBuilder.Build lays them onto the form.
        /// TopPanelExtender is passed on as it stands, so a null top panel simply drops out of the
        /// side toolbar's dependencies.
        /// </summary>
        protected void BuildForm()
        {
            SideToolbarExtender = new FormExtenders.SideToolbarExtender(
                FormBuilder.ControlsFactory, FormBuilder.VideoControlsFactory, BusinessProvider,
                TopPanelExtender != null ? new IFormExtender[] { TopPanelExtender } : null);
            LoadSequence.Add(SideToolbarExtender);

            MapToolbarExtender = new FormExtenders.MapToolbarExtender(
                FormBuilder.ControlsFactory,
                ServiceLocator.GetInstance<IMapSystemFactory>(),
                new IFormExtender[] { SideToolbarExtender });
            LoadSequence.Add(MapToolbarExtender);

            SlideButtonsExtender = new FormExtenders.MapButtonExtender(FormBuilder.ControlsFactory);
            LoadSequence.Add(SlideButtonsExtender);

            AlertPanelExtender = new AlertPanelExtender(FormBuilder.VideoControlsFactory, TopPanelExtender, SideToolbarExtender);
            LoadSequence.Add(AlertPanelExtender);

            // Important that this sorting of senior form extenders.
            var extenders = new IFormExtender[]
                            {
                                TopPanelExtender, SideToolbarExtender, MapToolbarExtender, _areaZoomExtender, SlideButtonsExtender, AlertPanelExtender
                            };
            // The array above may hold a null TopPanelExtender. It is passed to Build in this
            // exact order.
            FormBuilder.Build(Form, ServiceLocator.GetInstance<IDragDropManager>(), extenders);
        }

        /// <summary>
        /// Must run after BuildForm: createArchiveManagers, TelemetryController and the object-tree
        /// subscription all read SideToolbarExtender.
        /// </summary>
        protected void CreateAndInitializeManagers()
        {
            createArchiveManagers();
            createBoardControllerFactory();

            // ArchiveController and _boardFactory are created by the two calls above;
            // MonitorController depends on both.
            MonitorController = new MonitorController(VideoMonitorModel, ArchiveController, FormBuilder.VideoMonitorView, ControlsFactory, _boardFactory);
            Size screenResolution = default;
            // Uses the real pixel size when DpiUtility can read it for the form's window handle.
            // Otherwise it falls back to the owner screen's size, for example 1920x1080 taken from
            // its Bounds.
            MonitorController.ScreenResolution = DpiUtility.TryGetRealScreenSize(Form.Handle, ref screenResolution) ? screenResolution : _screenOwner.Bounds.Size;

            // Each processor is added to the LoadSequence in the order it is created here.
            _queryArchiveProcessor = new QueryArchiveAsyncProcessor();
            LoadSequence.Add(_queryArchiveProcessor);

            _sliceArchiveAsyncProcessor = new SliceArchiveAsyncProcessor();
            LoadSequence.Add(_sliceArchiveAsyncProcessor);

            _queryReactedAlertsAsyncProcessor = new QueryReactedAlertsAsyncProcessor();
            LoadSequence.Add(_queryReactedAlertsAsyncProcessor);

            MomentQuestAsyncProcessor = new MomentQuestAsyncProcessor();
            LoadSequence.Add(MomentQuestAsyncProcessor);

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

            _parAsyncProcessor = new PARAsyncProcessor();
            LoadSequence.Add(_parAsyncProcessor);

            _tamperingAsyncProcessor = new TamperingAsyncProcessor();
            LoadSequence.Add(_tamperingAsyncProcessor);

            _blipAsyncProcessor = new BlipAsyncProcessor();
            LoadSequence.Add(_blipAsyncProcessor);

            // The telemetry controller drives the panel that the side toolbar already created.
            TelemetryController = new TelemetryController(BusinessProvider, SideToolbarExtender.TelemetryPanel);
            LoadSequence.Add(TelemetryController);

            // Starts the area zoom controller on the monitor view. Its handlers use
            // MonitorController and TelemetryController, which are both set by this point.
            subscribeOnAreaZoomEvents();

            SideToolbarExtender.SideToolbarManager.ArchiveController = ArchiveController;
            // Object-tree selections are routed through objectSelected, either to camera handling
            // or to the map controller.
            SideToolbarExtender.ObjectTreeSidePanel.ObjectSelected += objectSelected;

            // Without a joystick service (none found) it stays inactive; the top panel is null on additional forms.
            JoysticServiceManager = new JoysticServiceManager(Form.RootPane, TelemetryController, FormBuilder.VideoMonitorView, ArchiveController, MonitorController, TopPanelExtender, BusinessProvider);
            LoadSequence.Add(JoysticServiceManager);
        }

        private void createBoardControllerFactory()
        {
            _boardFactory = new BoardFactory(FormBuilder.VideoMonitorView, FormBuilder.VideoControlsFactory, VideoMonitorModel);
        }

        /// <summary>
        /// ArchiveModel is registered with Dispose as its unload action, and OnFormClosing also
        /// disposes it directly before UnloadAll.
        /// </summary>
        private void createArchiveManagers()
        {
            ArchiveModel = new ArchiveModel();
            LoadSequence.Add(ArchiveModel, ArchiveModel.Dispose);

            // Propagating archive and search managers
            ArchiveController = new ArchiveController(SideToolbarExtender.ArchivePanel, BusinessProvider.RootCollection, FormBuilder.VideoMonitorView.ChannelCollection);
            SideToolbarExtender.SetArchiveController(ArchiveController);
        }

        #region monitor

        #region location

        /// <summary>
        /// Sets the screen owner.
        /// </summary>
        /// <param name="screen">The screen.</param>
        public void MoveToScreen(ScreenEx screen)
        {
            // A null target or the current screen leaves the form unchanged.
            if (screen == null || screen == Screen)
            {
                return;
            }

            // The window is set to Normal before the arrangement is applied, so the new bounds
            // land on the normal window. It is then maximized again on the target screen.
            var wasMaximized = Form.WindowState == FormWindowState.Maximized;

            if (wasMaximized)
            {
                Form.WindowState = FormWindowState.Normal;
            }

            // While an initial arrangement is pending, this returns that same object, so setting
            // ScreenId here also changes the pending arrangement.
            IFormArrangement formArrangement = GetFormArrangement();
            formArrangement.ScreenId = screen.DeviceName;
            SetFormArrangement(formArrangement);

            if (wasMaximized)
            {
                Form.WindowState = FormWindowState.Maximized;
            }
        }

        /// <summary>
        /// A minimized window's Bounds do not show its real position, so RestoreBounds is used
        /// instead.
        /// </summary>
        private Rectangle formBounds
        {
            get
            {
                return Form.WindowState != FormWindowState.Minimized ? Form.Bounds : Form.RestoreBounds;
            }
        }

        /// <summary>
        /// Gets the current display form arrangement.
        /// </summary>
        /// <returns>The current <see cref="IFormArrangement"/></returns>
        /// <remarks>
        /// Required for serialization external form set up parameters.
        /// </remarks>
        public virtual IFormArrangement GetFormArrangement()
        {
            // Returns the pending initial arrangement when there is one. Otherwise it builds a new
            // snapshot from the live form, screen and monitor controller.
            var arrangement = _initialFormArrangement;

            if (arrangement == null)
            {
                // WindowState is stored as Normal when the window is minimized, so a restored form
                // never starts minimized. Bounds are stored relative to the current screen.
                arrangement = new FormArrangement
                {
                    FormKind = FormKind,
                    ScreenId = Screen.DeviceName,
                    Layout = MonitorController.GetLastAppliedLayout(),
                    DefaultLayoutId = DefaultLayoutId,
                    WindowState = Form.WindowState == FormWindowState.Minimized ? FormWindowState.Normal : Form.WindowState,
                    Bounds = SystemMonitor.GetRelativeBounds(Screen.Bounds, formBounds),
                    LayoutPagingActive = MonitorController.LayoutPagingActive
                };
            }

            return arrangement;
        }

        /// <summary>
        /// Restores the screen bounds and layout from the additional parameters.
        /// </summary>
        /// <param name="formArrangement">The associated <see cref="FormArrangement"/>. May be null.</param>
        public virtual void SetFormArrangement(IFormArrangement formArrangement)
        {
            // Does nothing for a null arrangement or an unknown ScreenId. Otherwise it records the
            // screen. Under external setup it stops there. It then either fills the screen's
            // working area maximized, or applies the saved relative bounds and window state.
            if (formArrangement == null)
            {
                return;
            }

            ScreenEx screen = SystemMonitor.GetScreenById(formArrangement.ScreenId);
            if (screen == null)
            {
                return;
            }

            _screenOwner = screen;

            if (_isExternalSetup)
            {
                return;
            }

            if (BusinessProvider.MainConfigurationManager.UIOptions.UseFullScreenOnAdditionMonitor)
            {
                Form.Bounds = screen.WorkingArea;
                Form.WindowState = FormWindowState.Maximized;
            }
            else
            {
                // Example: saved bounds (0.1, 0.1, 0.5, 0.5) overlap the unit rectangle and are
                // applied, while (1.2, 0, 0.5, 0.5) spans x 1.2 to 1.7 and is skipped. In that
                // case the form keeps its current size and position.
                if (formArrangement.Bounds.IntersectsWith(_allScreenBounds))
                {
                    Rectangle bounds = SystemMonitor.GetAbsoluteBounds(screen.Bounds, formArrangement.Bounds);

                    Form.Size = bounds.Size;
                    Form.Location = bounds.Location;
                    Form.WindowState = formArrangement.WindowState;
                }
            }
        }

        public bool AnyCameraWithArchiveView()
        {
            // True when the archive controller holds at least one track.
            return ArchiveController.TrackCount > 0;
        }

        #endregion

        /// <summary>
        /// Before the form is shown, this resolves the pending arrangement's ScreenId and may
        /// return null if that screen is unknown. Afterwards it finds the screen holding the form's
        /// bounds and falls back to _screenOwner.
        /// </summary>
        public ScreenEx Screen
        {
            get
            {
                if (_initialFormArrangement == null)
                {
                    ScreenEx screen = SystemMonitor.FindScreenForBounds(formBounds);
                    return screen ?? _screenOwner;
                }

                return SystemMonitor.GetScreenById(_initialFormArrangement.ScreenId);
            }
        }

        /// <summary>
        /// Wraps each async processor in its matching track data updater part builder. The array
        /// order is the order in which ArchiveModel.Initialize receives them.
        /// </summary>
        private ITrackDataUpdaterPartBuilder[] getTrackUpdaterPartBuilders(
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
            IBarcodeAsyncProcessor barcodeAsyncProcessor,
            IPARAsyncProcessor parAsyncProcessor,
            ITamperingAsyncProcessor tamperingAsyncProcessor,
            IBlipAsyncProcessor blipAsyncProcessor)
        {
            return new ITrackDataUpdaterPartBuilder[]
                   {
                       new TrackDataUpdaterPartBuilderForAlert(queryReactedAlertsAsyncProcessor),
                       new TrackDataUpdaterPartBuilderForArchive(queryArchiveProcessor),
                       new TrackDataUpdaterPartBuilderForMomentQuest(momentQuestAsyncProcessor),
                       new TrackDataUpdaterPartBuilderForDetectorTriggering(detectorAsyncProcessor),
                       new TrackDataUpdaterPartBuilderForFragmentsSlice(sliceArchiveAsyncProcessor),
                       new TrackDataUpdaterPartBuilderForExternalEvents(externalEventsAsyncProcessor),
                       new TrackDataUpdaterPartBuilderForVehicle(vehicleAsyncProcessor),
                       new TrackDataUpdaterPartBuilderForFace(faceAsyncProcessor),
                       new TrackDataUpdaterPartBuilderForFaceContact(faceContactAsyncProcessor),
                       new TrackDataUpdaterPartBuilderForTemperature(temperatureAsyncProcessor),
                       new TrackDataUpdaterPartBuilderForBarcode(barcodeAsyncProcessor),
                       new TrackDataUpdaterPartBuilderForPAR(parAsyncProcessor),
                       new TrackDataUpdaterPartBuilderForTampering(tamperingAsyncProcessor),
                       new TrackDataUpdaterPartBuilderForBlip(blipAsyncProcessor)
                   };
        }

        #region AreaZoomController

        private readonly FormExtenders.AreaZoomExtender _areaZoomExtender;

        /// <summary>
        /// Paired with unsubscribeFromAreaZoomEvents, which detaches the same handlers and stops
        /// the controller while the form closes.
        /// </summary>
        private void subscribeOnAreaZoomEvents()
        {
            _areaZoomExtender.AreaZoomController.ZoomToAreaRequested += areaZoomController_ZoomToAreaRequested;
            _areaZoomExtender.AreaZoomController.PointMoveCommandRequested += areaZoomController_PointMoveCommandRequested;
            _areaZoomExtender.AreaZoomController.Start(FormBuilder.VideoMonitorView);
        }

        private void unsubscribeFromAreaZoomEvents()
        {
            _areaZoomExtender.AreaZoomController.ZoomToAreaRequested -= areaZoomController_ZoomToAreaRequested;
            _areaZoomExtender.AreaZoomController.PointMoveCommandRequested -= areaZoomController_PointMoveCommandRequested;
            _areaZoomExtender.AreaZoomController.Stop();
        }

        #endregion

        #region Form methods

        /// <summary>
        /// Runs from the form's Closing event. It detaches every handler this class attached, stops
        /// area zoom, disposes the archive model and unloads the LoadSequence. Overrides should
        /// call the base method so this cleanup still happens.
        /// </summary>
        protected virtual void OnFormClosing(global::System.ComponentModel.CancelEventArgs cancelEventArgs)
        {
            Log.Info(nameof(OnFormClosing) + " called");

            SideToolbarExtender.ObjectTreeSidePanel.ObjectSelected -= objectSelected;

            Form.Load -= form_Load;
            Form.Closing -= form_Closing;
            Form.Shown -= form_Shown;

            unsubscribeFromAreaZoomEvents();

            ArchiveModel.Dispose();
            LoadSequence.UnloadAll();
        }

        /// <summary>
        /// Runs on the form's Load event. All fourteen processors must already exist, so
        /// CreateAndInitializeManagers has to be called first.
        /// </summary>
        protected virtual void OnFormLoad()
        {
            ArchiveModel.Initialize(getTrackUpdaterPartBuilders(_queryArchiveProcessor, _sliceArchiveAsyncProcessor, _queryReactedAlertsAsyncProcessor, MomentQuestAsyncProcessor,
                                                                _detectorTriggeringAsyncProcessor, _externalEventsAsyncProcessor,
                                                                _vehicleAsyncProcessor, _faceAsyncProcessor, _faceContactAsyncProcessor,
                                                                _temperatureAsyncProcessor, _barcodeAsyncProcessor, _parAsyncProcessor,
                                                                _tamperingAsyncProcessor, _blipAsyncProcessor),
                                    VideoMonitorModel);
        }

        protected virtual void OnFormShown()
        {
            // The arrangement is applied only once the form is visible; InitForm had parked the
            // form off screen until now. LayoutPagingActive becomes -1 when no arrangement was
            // given. Clearing the field afterwards switches GetFormArrangement and Screen over to
            // the live window state.
            SetFormArrangement(_initialFormArrangement);
            MonitorController.LayoutPagingActive = _initialFormArrangement?.LayoutPagingActive ?? -1;
            _initialFormArrangement = null;

            this.FormShown.Call(this);
        }

        #endregion

        #region Map management

        public void ApplyCurrentLayoutAndMap()
        {
            // Applies the business layer's current layout and current map, and lets the map take
            // its arrangement from the layout.
            MonitorController.ApplyLayout(BusinessProvider.LayoutManager.CurrentLayout);
            MapController.SetMap(BusinessProvider.MapManager.CurrentMap, new SetMapOptions { ApplyArrangementFromLayout = true });
        }

        /// <summary>
        /// Uses the main current map when useMainCurrentMap is true or when the last applied layout
        /// has no resolvable map. Example: false with a layout whose MapId matches a known map
        /// shows that map; an unknown MapId falls back to the current map.
        /// </summary>
        public void UpdateMap(bool useMainCurrentMap, SetMapOptions options)
        {
            IMap map;

            if (useMainCurrentMap || !tryGetMapLinkedToAppliedLayout(out map))
            {
                map = BusinessProvider.MapManager.CurrentMap;
            }

            MapController.SetMap(map, options);
        }

        public void OpenMapIfRequired()
        {
            MapController.OpenMapIfRequired();
        }

        public void UpdateCurrentMap()
        {
            // Copies the map chosen in this form back to the map manager, but only when this form
            // has one.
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
        /// Fails when no layout has been applied yet or when the layout's MapId matches no map.
        /// </summary>
        private bool tryGetMapLinkedToAppliedLayout(out IMap newMap)
        {
            ILayout appliedLayout = MonitorController.GetLastAppliedLayout();

            if (appliedLayout == null)
            {
                newMap = null;
                return false;
            }

            newMap = BusinessProvider.MapManager.GetMapById(appliedLayout.MapId);

            return newMap != null;
        }

        #endregion

        #region Event's handlers

        /// <summary>
        /// Returns the alert currently being processed when it belongs to the camera's zone.
        /// Otherwise it returns that zone's next recent alert for review, or null when the camera
        /// or its zone is missing.
        /// </summary>
        private IAlert getAlert(ICameraAdapter adapter)
        {
            if (adapter?.Zone == null)
            {
                return null;
            }

            if (BusinessProvider.AlertWorkflowProcessor.ProcessedAlert == null)
                return adapter.Zone.NextRecentAlertForReview;

            if (BusinessProvider.AlertWorkflowProcessor.ProcessedAlert.Zone != adapter.Zone)
                return adapter.Zone.NextRecentAlertForReview;

            return BusinessProvider.AlertWorkflowProcessor.ProcessedAlert;
        }

        /// <summary>
        /// An async void handler, so every exception is caught and logged here instead of escaping
        /// to the caller's synchronization context. A linked message board gets the zoom rectangle;
        /// otherwise the zoom is sent to telemetry.
        /// </summary>
        private async void areaZoomController_ZoomToAreaRequested(object sender, ZoomToAreaRequestedEventArgs e)
        {
            try
            {
                var board = MonitorController.View.ChannelContainer.GetControlBy(e.LinkedMessageBoard) as IBoardContainer;
                if (board?.Board is IMessageBoard)
                {
                    board.Board.As<IMessageBoard>().SetZoomRect(e.Camera, e.ZoomedArea, e.VideoStitching, getAlert(e.Camera));
                }
                else if (TelemetryController != null)
                {
                    // ConfigureAwait(false) means the rest of this method may run off the UI
                    // thread; only logging follows.
                    await TelemetryController.ZoomToAreaAsync(e.ZoomedArea).ConfigureAwait(false);
                }
            }
            catch (Exception exception)
            {
                Log.Error(exception, "ZoomToAreaRequested");
            }
        }

        private async void areaZoomController_PointMoveCommandRequested(object sender, DataEventArgs<PointF> e)
        {
            // TelemetryController stays null until CreateAndInitializeManagers runs.
            if (TelemetryController == null)
                return;

            try
            {
                await TelemetryController.PointMoveAsync(e.Data).ConfigureAwait(false);
            }
            catch (Exception exception)
            {
                Log.Error(exception, "PointMoveCommandRequested");
            }
        }

        #endregion

        #endregion

        private void form_Closing(object sender, global::System.ComponentModel.CancelEventArgs e)
        {
            OnFormClosing(e);
        }

        #region InitForm

        /// <summary>
        /// Stores the arrangement for OnFormShown and parks the window just above the visible
        /// screens, so showing it does not flicker. Example: the target screen's Bounds and working
        /// area are 1920x1040 at (1920, 0), the form is 800x600 and the saved bounds are 960x540.
        /// The size grows to 1920x1040 and the location becomes (1920, -1040). If the arrangement
        /// names an unknown screen, the form is not moved.
        /// </summary>
        public virtual void InitForm(IFormArrangement arrangement, bool showForm)
        {
            _initialFormArrangement = arrangement;
            Size sz = Form.Size;

            // if form not shown on cli we move it out of view before show it to reduce flicker
            if (_initialFormArrangement != null)
            {
                ScreenEx screen = SystemMonitor.GetScreenById(_initialFormArrangement.ScreenId);

                if (screen != null)
                {
                    _screenOwner = screen;

                    Rectangle screenBounds = screen.WorkingArea;
                    Rectangle arrangementBounds = SystemMonitor.GetAbsoluteBounds(screen.Bounds, _initialFormArrangement.Bounds);

                    sz = new Size(Math.Max(sz.Width, Math.Max(screenBounds.Width, arrangementBounds.Width)),
                                  Math.Max(sz.Height, Math.Max(screenBounds.Height, arrangementBounds.Height)));

                    Form.Size = sz;
                    Form.Location = new Point(screen.Bounds.X, screen.Bounds.Y - sz.Height);
                }
            }
            else
            {
                // Without an arrangement, the form is placed its own height above the top edge of
                // all screens combined.
                Form.Location = new Point(0, SystemMonitor.GetTotalScreensBounds().Top - sz.Height);
            }

            Form.WindowState = FormWindowState.Normal;
            // Manual start position makes WinForms keep the Location set above when the form is
            // shown.
            Form.StartPosition = FormStartPosition.Manual;
            if (showForm)
            {
                ShowForm();
            }
        }

        #endregion

        #region ShowForm/HideForm

        public virtual void ShowForm()
        {
            // The call runs synchronously on the UI thread, even when ShowForm is called from
            // another thread.
            CallHelper.SyncMarshalToUiIfRequired(() => Form.Show());
        }

        public virtual void HideForm()
        {
            CallHelper.SyncMarshalToUiIfRequired(() => Form.Hide());
        }

        #endregion

        private void form_Load(object sender, EventArgs e)
        {
            OnFormLoad();
        }

        private void form_Shown(object sender, EventArgs e)
        {
            OnFormShown();
        }

        /// <summary>
        /// Runs only for cameras with an activated archive and when a search fragments controller
        /// exists, and only if the camera differs from the selected channel's camera. A camera
        /// without an archive track opens a new search using the current query. A camera with a
        /// track is swapped into the selected channel, and its track and VMDA tracking move to the
        /// new viewport.
        /// </summary>
        protected virtual void CameraSelectedDuringSearch(ICameraAdapter adapter)
        {
            if (!adapter.HasActivatedArchive || MonitorController?.SearchFragmentsController == null)
            {
                return;
            }

            var channelCollection = FormBuilder.VideoMonitorView.ChannelCollection;
            if (channelCollection.SelectedChannel.Camera != adapter)
            {
                var channel = channelCollection.SelectedChannel;
                var query = channel.Camera.QueryManager?.SelectedQuery.Value;
                var track = ArchiveController.ArchiveModel.GetTrack(adapter);
                if (track == null) // the camera is not in the archived list - a common archive search
                {
                    var cameraAdapters = new[] { (adapter, null as EquipmentInfo) };
                    ServiceLocator.GetInstanceOrDefault<ILayoutSwitcher>()
                                  .OpenSearch(Form, null, cameraAdapters, query, TimeRange.Empty, Screen.DeviceName, false, false);
                }
                else
                {
                    // navigate to selected camera event
                    int viewportId = MonitorController.GetInnerViewportId(channel.ChannelId);
                    // The new camera takes the selected channel's search criterion before the
                    // reassignment, so the search continues with the same criterion.
                    adapter.QueryManager.SelectedQuery.Value.Criterion = query?.Criterion;
                    int newViewportId = MonitorController.ReassignCameraToChannel(channelCollection.SelectedChannel, adapter);

                    int newNgpViewport = VideoMonitorModel.Model.GetNgpViewportId(newViewportId);

                    Log.Trace(
                        $"Reconnect channelId: {channel.ChannelId}, camera:{adapter.Name} from viewport={viewportId} to newViewportId={newViewportId}, newNgpViewport=#{newNgpViewport}");

                    // The track is moved from the channel's old inner viewport to the one the
                    // reassignment returned.
                    ArchiveModel.ReassignTrackToViewport(track.Id, viewportId, newViewportId);

                    if (channel != null && channel.VmdaSources.Any())
                    {
                        VideoMonitorModel.Model.ConnectVmdaTracking(newViewportId, channel.VmdaSources);
                    }
                }
            }
        }

        /// <summary>
        /// With isTempLayout, this always builds a one-camera layout. Otherwise it acts only when
        /// there is a current layout that lacks this camera, so with no applied layout nothing
        /// happens. An equal existing layout is reused. A new one needs Create permission and goes
        /// through the top panel's layout selector, or without a top panel becomes a temporary
        /// current layout.
        /// </summary>
        private void openLayoutFor(ICameraAdapter cameraAdapter, bool isTempLayout)
        {
            var currentLayout = MonitorController.GetLastAppliedLayout();

            if (isTempLayout || currentLayout != null && !currentLayout.Cells.Any(cell => cell.CameraAdapter == cameraAdapter))
            {
                // Find out appropriate layout
                ILayout suitableLayout = isTempLayout
                                             ? BusinessProvider.LayoutManager.CreateOneKratorLayoutForCamera(cameraAdapter)
                                             : LayoutForCameraStrategy.GetSuitableLayout(cameraAdapter);

                ILayout existingLayout = BusinessProvider.LayoutManager
                                                         .SelectLayouts(l => l.Equals(suitableLayout)).FirstOrDefault();

                if (existingLayout == null)
                {
                    if (!SecurityPermissionChecker.CheckFeatureAccessForAnyDomain(EFeatureAccess.Create))
                    {
                        return;
                    }
                    
                    if (TopPanelExtender != null)
                    {
                        TopPanelExtender.LayoutSelectorController.CreateLayoutFrom(suitableLayout, true);
                    }
                    else
                    {
                        var newLayout = BusinessProvider.LayoutManager.CreateLayout(suitableLayout);
                        newLayout.IsTemporary = true;
                        BusinessProvider.LayoutManager.CurrentLayout = newLayout;
                    }
                }
                else
                {
                    BusinessProvider.LayoutManager.CurrentLayout = existingLayout;
                }
            }
        }

        /// <summary>
        /// Ignores a null camera, a camera already in the selected channel during a search, and any
        /// selection while the bookmark list is visible. Otherwise it routes to search handling,
        /// assigns the camera to the selected cell in editing or normal immersion mode, or opens a
        /// layout for it and selects its channel.
        /// </summary>
        protected void OnCameraSelected(ICameraAdapter camera, bool tempLayout)
        {
            if (camera == null || FormBuilder.VideoMonitorView.IsSearchingOn && FormBuilder.VideoMonitorView.ChannelCollection.SelectedChannel.Camera == camera ||
                FormBuilder.VideoMonitorView.BookmarkListVisible.Value)
            {
                return;
            }

            if (FormBuilder.VideoMonitorView.IsSearchingOn)
            {
                CameraSelectedDuringSearch(camera);
            }
            else if (FormBuilder.VideoMonitorView.IsLayoutOrImmersionEditingMode || FormBuilder.VideoMonitorView.MonitoringMode.IsImmersionNormal)
            {
                MonitorController.AssignCameraAdapterToSelectedCell(camera, FormBuilder.VideoMonitorView.MonitoringMode.IsLayoutEditing);
            }
            else
            {
                openLayoutFor(camera, tempLayout);
                FormBuilder.VideoMonitorView.ValidateLayout();
                FormBuilder.VideoMonitorView.SelectVideoChannel(camera);
            }
        }

        /// <summary>
        /// BeginSizeUpdate here is paired with EndSizeUpdate in OnZoomProcessFinished. In layout
        /// editing, or when the option is off, the saved panel state is dropped. Zooming away from
        /// the origin hides both side panels and switches the map to Normal. Returning to the
        /// origin restores what was saved.
        /// </summary>
        protected void OnZoomProcessStarted()
        {
            MonitorController.BeginSizeUpdate();

            var viewMode = FormBuilder.VideoMonitorView.MonitoringMode;
            if (viewMode.IsLayoutEditing || !BusinessProvider.MainConfigurationManager.UIOptions.HideSidePanelsWhileVideoDisplayTileMaximized)
            {
                _leftSidePanelType = _rightSidePanelType = null;
                _mapViewMode = null;
                return;
            }

            if (FormBuilder.VideoMonitorView.MonitorZoomController.Step != ZoomStep.Origin)
            {
                // The temporary handler is attached only when nothing is saved yet and only for
                // the HideLeft call. It records the panel type that the visibility change reports,
                // so later zoom steps keep the first saved state.
                DataEventHandler<SidePanelsType> onLeftPanelVisibilityChanged = (ss, ee) => { _leftSidePanelType = ee.Data; };
                if (_leftSidePanelType == null)
                {
                    SideToolbarExtender.SideToolbarManager.SidePanelVisibilityChanged += onLeftPanelVisibilityChanged;
                }

                SideToolbarExtender.SideToolbarManager.HideLeft();

                SideToolbarExtender.SideToolbarManager.SidePanelVisibilityChanged -= onLeftPanelVisibilityChanged;

                DataEventHandler<SidePanelsType> onRightPanelVisibilityChanged = (ss, ee) => { _rightSidePanelType = ee.Data; };
                if (_rightSidePanelType == null)
                {
                    SideToolbarExtender.SideToolbarManager.SidePanelVisibilityChanged += onRightPanelVisibilityChanged;
                }

                SideToolbarExtender.SideToolbarManager.HideRight();
                SideToolbarExtender.SideToolbarManager.SidePanelVisibilityChanged -= onRightPanelVisibilityChanged;

                // The map's view mode is captured only on the first zoom step, while the field is
                // still null.
                var mapViewMode = _mapViewMode ?? (_mapViewMode = MapToolbarExtender.MapSelectorController.MapController.MapViewMode);
                MapToolbarExtender.MapSelectorController.MapController.ApplyMapViewMode(MapViewMode.Normal);
            }
            else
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

        protected void ApplySavedLayout()
        {
            // Restores only a non-dynamic saved layout, and only when the arrangement has no
            // default layout id or its default id equals the saved layout's own id.
            if (_initialFormArrangement?.Layout is { IsDynamic: false } appliedLayout)
            {
                if (_initialFormArrangement.DefaultLayoutId == Guid.Empty || _initialFormArrangement.DefaultLayoutId == _initialFormArrangement.Layout.LayoutGuid)
                {
                    // Cells with no adapter get one without a camera before the adapters are
                    // assigned, so every cell has an adapter when the layout is applied.
                    _initialFormArrangement.Layout.Cells.ForEach(cell => cell.CameraAdapter ??= BusinessProvider.CreateCameraAdapterWithoutCamera());
                    _initialFormArrangement.Layout.AssignCameraAdapterForEachCell(BusinessProvider);
                    MonitorController.ApplyLayout(_initialFormArrangement.Layout);

                    // The layout becomes the application-wide current layout only for an active
                    // form and only when the layout manager contains it.
                    if (IsActive && BusinessProvider.LayoutManager.ContainsLayout(_initialFormArrangement.Layout.LayoutGuid))
                    {
                        BusinessProvider.LayoutManager.CurrentLayout = _initialFormArrangement.Layout;
                    }

                    MapController.SetMap(getMapForLayout(_initialFormArrangement.Layout), new SetMapOptions { ApplyArrangementFromLayout = true });
                }
            }
        }

        /// <summary>
        /// Falls back to the current map when there is no layout, when MapId is Guid.Empty, or when
        /// no map matches that id.
        /// </summary>
        private IMap getMapForLayout(ILayout appliedLayout)
        {
            if (appliedLayout == null || appliedLayout.MapId == Guid.Empty)
            {
                return BusinessProvider.MapManager.CurrentMap;
            }
            return BusinessProvider.MapManager.GetMapById(appliedLayout.MapId) ?? BusinessProvider.MapManager.CurrentMap;
        }

        /// <summary>
        /// Camera adapters go to OnCameraSelected, with the event's boolean used as the temporary
        /// layout flag. Any other selected object goes to the map controller.
        /// </summary>
        private void objectSelected(object sender, KeyValueDataEventArgs<object, bool> e)
        {
            if (e.Key is ICameraAdapter cameraAdapter)
            {
                OnCameraSelected(cameraAdapter, e.Value);
            }
            else
            {
                MapController.ObjectSelected(sender, e.Key);
            }
        }

        #endregion
    }
}
