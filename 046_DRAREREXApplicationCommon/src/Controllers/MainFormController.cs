/*
 * Acts as the controller of the application's main window: the constructor registers shared
 * services in LoadSequence, builds the form, creates the desktop layout and map controllers, and
 * subscribes to toolbar, view, security, hot-key and idle events. OnFormLoad then creates the
 * MainFormControllerManager, starts layout and map loading and the FrameTimer, and applies the
 * saved layout. Every way of closing goes through formClose, which may ask for confirmation, hides
 * all forms, saves the layout, stops the FrameTimer and queues Form.Close. OnFormClosing tears
 * everything down and raises Logoff. The fields _suppressMessagesWhenClosing and
 * _isConnectionToSponsorHostBroken, together with FrameTimer.IsBusy, decide which of these steps
 * run. The class also locks the application behind a password form on idle or on a hot key, and
 * reports failed bookmark changes to the notification panel.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using DRAREREX.Application.Common.FormExtenders;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Bookmarks;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects.BoardParams;
using DRAREREX.BusinessLayer.Contracts.Map;
using DRAREREX.BusinessLayer.Contracts.Save;
using DRAREREX.BusinessLayer.LogicalObjects;
using DRAREREX.BusinessLayer.NblServices.Bookmarks;
using DRAREREX.BusinessLayer.Utility;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.Joystick;
using HotKeyComands = DRAREREX.Framework.Joystick.HotKeyComands;
using DRAREREX.Framework.UI.Component;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.Controllers;
using DRAREREX.Framework.UI.Contracts.ExportStatus;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Timeline.Archive;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel;
using DRAREREX.Framework.UI.Contracts.Joystick;
using DRAREREX.Framework.UI.Contracts.Zoom;
using DRAREREX.Framework.UI.Controllers;
using DRAREREX.Framework.UI.GraphicControls.Timeline.Archive;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.UI.WinFormControls;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.DependencyInjector;
using DRAREREX.Framework.Utility.Portability;
using DRAREREX.Framework.Utility.SystemMonitor;
using DRAREREX.System.Configuration.Contracts.SystemJournal;
using DRAREREX.System.Map;
using DRAREREX.System.Map.AxiomRenderFramework;
using DRAREREX.System.Map.Contracts;
using DRAREREX.System.MomentQuest.Contract.Factory;
using DRAREREX.System.MomentQuest.Factory;
using DRAREREX.System.MomentQuest.Model.Criterion.Builder;
using DRAREREX.System.Video.Contracts.Controllers;
using DRAREREX.System.Video.Contracts.Controllers.Monitor;
using DRAREREX.System.Video.Contracts.Controls.Monitor;
using DRAREREX.System.Video.Contracts.Controls.Monitor.Board;
using DRAREREX.System.Video.Contracts.Model;
using DRAREREX.System.Video.Controllers;
using DRAREREX.System.Video.Controllers.Monitor.BoardController;
using DRAREREX.System.Video.Factories;
using DRAREREX.System.Video.Factories.Contracts;
using Norvivio.Bl.Auth;
using Norvivio.Bl.Bookmarks;
using Norvivio.Bl.Security;

namespace DRAREREX.Application.Common.Controllers
{

    /// <summary>
    /// Implements both IMainFormController and the video monitor IBaseFormController, so the
    /// constructor can pass this same instance as `this` to DesktopLayoutController and
    /// EditableMapViewController.
    /// </summary>
    public class MainFormController : BaseFormController, IMainFormController, System.Video.Contracts.Controllers.Monitor.IBaseFormController
    {
        /// <summary>
        /// Resolved through the service locator in the constructor and passed through
        /// Guard.ArgumentNotNull before use; read for the current map and the map arrangement.
        /// </summary>
        private readonly DRAREREX.BusinessLayer.Contracts.Map.IMapManager _mapManager;
        /// <summary>
        /// Supplies DefaultLayoutId and the selected archives that GetFormArrangement stores.
        /// </summary>
        private readonly DRAREREX.BusinessLayer.Contracts.ILayoutManager _layoutManager;
        /// <summary>
        /// Kept as a field because showCloseMessageBox reads IsBusy, and unsubscribeAll must detach
        /// the CrudError handler attached in the constructor.
        /// </summary>
        private readonly DRAREREX.BusinessLayer.Contracts.Bookmarks.IBookmarkObserver _bookmarkObserver;
        /// <summary>
        /// Set to true by every forced close (ForceFormClose, a broken connection, idle logout,
        /// closeViewWithMessage) so that formClose skips showCloseMessageBox. Nothing in this class
        /// sets it back to false.
        /// </summary>
        private bool _suppressMessagesWhenClosing;
        /// <summary>
        /// Set to true only by the connection-broken handler and cleared in OnFormLoad. While it is
        /// true, formClose does not save the current layout, and OnFormClosing passes its value as
        /// the Logoff event data.
        /// </summary>
        private bool _isConnectionToSponsorHostBroken;

        /// <summary>
        /// Created in the constructor and registered in LoadSequence. In OnFormClosing it is
        /// switched back to the main monitor, unsubscribed and stopped, in that order.
        /// </summary>
        private readonly IDesktopLayoutController _desktopLayoutController;
        /// <summary>
        /// Created in OnFormLoad and handed to LoadSequence.Add; no other member of this class
        /// reads it.
        /// </summary>
        private DRAREREX.Framework.UI.Controllers.StoryBoardController _storyBoardController;
        /// <summary>
        /// Null except while the lock screen exists. showAppLockForm creates it, a successful
        /// password check disposes it and clears the field, and OnFormClosing disposes whatever
        /// remains.
        /// </summary>
        private AppLockForm _appLockForm;
        /// <summary>
        /// Collects the Rx subscriptions (live alert count, denied time zone) so that OnFormClosing
        /// can dispose them all with one call.
        /// </summary>
        private readonly global::System.Reactive.Disposables.CompositeDisposable _cleanUp;

        public MainFormController(TemplateForm form, IVideoMonitorModelProxy model, FrameTimer frameTimer, ScreenEx screenOwner) 
            : base(form, model, frameTimer, screenOwner)
        {
            // These three form handlers are detached again at the start of unsubscribeAll.
            form.Resize += form_Resize;
            form.LostFocus += form_LostFocus;
            form.FormMaximizeRequested += form_FormMaximizeRequested;

            _mapManager = Guard.ArgumentNotNull(ServiceLocator.GetInstanceOrDefault<IMapManager>(), "MapManager");
            _layoutManager = Guard.ArgumentNotNull(ServiceLocator.GetInstanceOrDefault<ILayoutManager>(), "LayoutManager");

            // Marks the main form as the active one. getActiveMonitorController looks for a form
            // controller with IsActive set before it falls back to this form's MonitorController.
            IsActive = true;

            LoadSequence.Register(FormBuilder.ControlsFactory);

            // The services below are registered before BuildForm, so that anything built there or
            // later can resolve them from LoadSequence.
            LoadSequence.Register<ICriteriaBuilder>(new CriteriaBuilder());
            LoadSequence.Register<IClipboardManager>(new ClipboardManager());
            LoadSequence.Register<IDragDropManager>(new DragDropManager());
            LoadSequence.Register<IMQFactory>(new MQFactory());
            LoadSequence.Register<IMapSystemFactory>(new MapSystemFactory());
            LoadSequence.Register<IGlobalHostStatusObserver>(new GlobalHostStatusObserver(BusinessProvider));
            LoadSequence.Register<IBoardTemplateController>(new BoardTemplateController());
            LoadSequence.Register<ITimelineRangeCorrector>(new TimelineRangeCorrector(BusinessProvider.RootCollection));

            // Created here instead of inline so the instance can be kept for the IsBusy check when
            // closing and for removing the CrudError handler.
            _bookmarkObserver = new BookmarkObserver(BusinessProvider.RootCollection);
            _bookmarkObserver.CrudError += bookmarkObserver_CrudError;
            LoadSequence.Register(_bookmarkObserver);
            LoadSequence.Register<IVideoControllersFactory>(new VideoControllersFactory(BusinessProvider));
            LoadSequence.Register(FormBuilder.ControlsFactory);

            // The top panel extender must be created and added to LoadSequence before BuildForm;
            // the rest of the constructor reads its LayoutPanel, controllers and toolbars.
            TopPanelExtender = new FormExtenders.TopPanelExtender(FrameTimer, VideoMonitorModel, FormBuilder.ControlsFactory, FormBuilder.VideoControlsFactory);
            LoadSequence.Add(TopPanelExtender);
            BuildForm();

            // Connects the map button and map toolbar of the slide buttons and map toolbar
            // extenders to the video monitor view; these extenders are read only after BuildForm.
            FormBuilder.VideoMonitorView.MapButton = SlideButtonsExtender.MapButton;
            FormBuilder.VideoMonitorView.MapToolbar = MapToolbarExtender.MapToolbar;

            CreateAndInitializeManagers();

            var desktopLayoutPanel = Form.ControlsFactory.CreateDesktopLayoutPanel();            
            // Built from the top panel's desktop layout toolbar and layout selector, so it has to
            // follow the creation of TopPanelExtender.
            _desktopLayoutController = new DesktopLayoutController(SystemMonitor, TopPanelExtender.LayoutPanel.DesktopLayoutToolbar
                , desktopLayoutPanel, TopPanelExtender.LayoutSelectorController, this, FormBuilder.ControlsFactory);
            LoadSequence.Register(_desktopLayoutController);
            _desktopLayoutController.DesktopLayoutAvailabilityChanged += desktopLayoutController_DesktopLayoutAvailabilityChanged;

            // A single map controller instance is shared by the slide buttons extender and the map
            // toolbar extender through the two assignments below.
            MapController = new EditableMapViewController(this, MapToolbarExtender.MapToolbarManager, TopPanelExtender.LayoutPanel.LayoutSelectorPresenter);
                        
            SlideButtonsExtender.MapController = MapController;
            MapToolbarExtender.MapController = MapController;

            _cleanUp = new global::System.Reactive.Disposables.CompositeDisposable
            {
                // Each change of the live alert count is observed on the main thread and turns
                // window flashing on when the count is above zero. For example, a count that goes
                // from 0 to 2 calls flashWhileNotForeground(true), and a count that falls back to
                // 0 turns flashing off.
                BusinessProvider.AlertManager.Live.CountChanged.ObserveOnMain()
                            .Subscribe(c => flashWhileNotForeground(c > 0))
            };

            // Registers the desktop layout drop-down and the object tree side panel as panels that
            // depend on the top panel.
            TopPanelExtender.AddDependedDropDownPanel((IDropDownPanelController)_desktopLayoutController);
            TopPanelExtender.AddDependedObjectTreePanel(SideToolbarExtender.ObjectTreeSidePanel);

            // The layout switcher needs the desktop layout controller, the monitor controller, the
            // layout-for-camera strategy and the top panel, so it is registered only after all of
            // these exist.
            LoadSequence.Register<ILayoutSwitcher>(new LayoutSwitcher.LayoutSwitcher(SystemMonitor, _desktopLayoutController, MonitorController,
                                                                                    LayoutForCameraStrategy, TopPanelExtender, BusinessProvider));

            // Every subscription from here to the end of the constructor has a matching removal in
            // unsubscribeAll or unsubscribeFromGlobalEvents. A handler added here without a
            // removal there stays attached after the form closes.
            TopPanelExtender.SystemToolbarController.DialogClosed += systemToolbarController_DialogClosed;
            TopPanelExtender.SystemToolbarController.DialogOpening += systemToolbarController_DialogOpening;
            TopPanelExtender.CameraSelected += cameraSelectionToolbar_CameraSelected;
            TopPanelExtender.LayoutPanel.LayoutSelectorPresenter.CreateMapItemClicked += layoutSelectorButton_CreateMapItemClicked;
            TopPanelExtender.LayoutPanel.LayoutSelectorPresenter.DeleteMapItemClicked += layoutSelectorButton_DeleteMapItemClicked;
            TopPanelExtender.LayoutPanel.LayoutSelectorPresenter.AutoZoomItemClicked += layoutSelectorButton_AutoZoomItemClicked;
            TopPanelExtender.LayoutPanel.LayoutSelectorPresenter.FitScreenItemClicked += layoutSelectorButton_FitScreenItemClicked;
            TopPanelExtender.LayoutPanel.LayoutSelectorPresenter.ResolutionChanged += layoutSelectorButton_ResolutionChanged;
            TopPanelExtender.LayoutPanel.LayoutSelectorPresenter.DropDownMenuButton.MenuShowing += layoutSelectorButton_MenuShowing;
            TopPanelExtender.LayoutPanel.LayoutSelectorPresenter.FreeAllCellsClicked += layoutSelectorButton_FreeAllCellsClicked;
            TopPanelExtender.LogoffRequested += topPanelExtender_LogoffRequested;
            TopPanelExtender.ChangePasswordRequested += topPanelExtender_ChangePasswordRequested;

            FormBuilder.VideoMonitorView.MonitorZoomController.ZoomProcessStarted += monitorZoomController_ZoomProcessStarted;
            FormBuilder.VideoMonitorView.MonitorZoomController.ZoomProcessFinished += monitorZoomController_ZoomProcessFinished;
            FormBuilder.VideoMonitorView.MonitoringModeChanged += videoMonitorView_MonitoringModeChanged;
            // Camera selection from the top panel, from the monitor view and from a search
            // fragment all go to the same handler.
            FormBuilder.VideoMonitorView.SelectCamera += cameraSelectionToolbar_CameraSelected;
            FormBuilder.VideoMonitorView.SearchFragmentSelected += cameraSelectionToolbar_CameraSelected;
            FormBuilder.VideoMonitorView.ChannelCameraStreamPropertiesChanged += videoMonitorView_ChannelCameraStreamPropertiesChanged;
            FormBuilder.VideoMonitorView.ChannelsCountChanged += videoMonitorView_ChannelsCountChanged;

            // A map creation request from the map selector goes to the same handler as the Create
            // Map item of the layout selector.
            MapToolbarExtender.MapSelectorController.MapCreationRequested += layoutSelectorButton_CreateMapItemClicked;

            TopPanelExtender.MonitorController = MonitorController;

            // Subscribes to every security manager, not only the main one, so the removal of the
            // current user in any of them closes the form with a message.
            foreach (var securityManager in BusinessProvider.SecurityManagers)
            {
                securityManager.CurrentUserRemoved += securityManager_CurrentUserRemoved;
            }

            BusinessProvider.ConnectionToSponsorHostBroken += businessProvider_ConnectionToSponsorHostBroken;
            TopPanelExtender.BoardSelectorController.BoardSelected += boardSelectorController_BoardSelected;

            // Hot-key and idle subscriptions come last and depend on IHotKeysInputManager and
            // IGlobalEvents already being registered in the service locator.
            subscribeToGlobalEvents();
        }

        /// <summary>
        /// Raised in OnFormClosing after this controller's own teardown and before
        /// base.OnFormClosing.
        /// </summary>
        public event EventHandler BeforeFormClosed;

        /// <summary>
        /// The event data is true when the close followed a broken connection to the sponsor host.
        /// </summary>
        public event DataEventHandler<bool> Logoff;

        /// <summary>
        /// Raised for every top-panel logoff request with the request's reason string, which is
        /// empty for a user logoff. It is raised before formClose, so it fires even when the user
        /// then declines the confirmation.
        /// </summary>
        public event DataEventHandler<string> LogoffBySystem;

        public event EventHandler ChangePasswordRequested;

        /// <summary>
        /// The getter reads the layout manager's default layout; the setter ignores any assigned
        /// value.
        /// </summary>
        public override Guid DefaultLayoutId
        {
            get
            {
                return _layoutManager.DefaultLayoutGuid;
            }
            set
            {
            }
        }

        protected override ApplicationFormKind FormKind => ApplicationFormKind.Main;

        /// <summary>
        /// Suppresses every confirmation and unsaved-work dialog and then runs the normal close
        /// sequence.
        /// </summary>
        public void ForceFormClose()
        {
            _suppressMessagesWhenClosing = true;

            formClose(showLogoutConfirmation: false);
        }

        /// <summary>
        /// Adds map arrangements, the top panel pin state and the selected archives to the base
        /// arrangement. InitForm restores the map arrangements and archives, and SetFormArrangement
        /// restores the pin state.
        /// </summary>
        public override IFormArrangement GetFormArrangement()
        {
            var arrangement = base.GetFormArrangement();
            arrangement.MapArrangementCollection = _mapManager.MapArrangementCollection;
            arrangement.TopPanelPinnedState = TopPanelExtender.TopPanel.Pinned;
            arrangement.SelectedArchives = _layoutManager.SelectedArchives;
            return arrangement;
        }

        /// <summary>
        /// A null arrangement fills the working area of the start screen and maximizes the window,
        /// returning before the pin state is set. With full screen on the main monitor enabled, the
        /// window is placed on the monitor given at startup or on the primary screen; otherwise the
        /// base class places it.
        /// </summary>
        public override void SetFormArrangement(IFormArrangement formArrangement)
        {
            if (formArrangement == null)
            {
                Form.Bounds = Environment.StartApplicationScreen.WorkingArea;

                Form.WindowState = FormWindowState.Maximized;
                return;
            }
            else
            {
                if (BusinessProvider.MainConfigurationManager.UIOptions.UseFullScreenOnMainMonitor)
                {
                    if (Environment.IsStartedWithMonitorParameter)
                    {
                        // On start with monitor parameter, we must always use this monitor and should not search for best monitor in the system.
                        Form.Bounds = SystemMonitor.GetScreenById(formArrangement.ScreenId).WorkingArea;
                    }
                    else if (SystemMonitor.GetScreens().Any())
                    {
                        // If screens exist but none is marked primary, the error is logged and the
                        // bounds stay as they are. The window is still maximized below.
                        var primaryScreen = SystemMonitor.GetScreens().FirstOrDefault(item => item.Primary);
                        if (primaryScreen != null)
                        {
                            Form.Bounds = primaryScreen.WorkingArea;
                        }
                        else
                        {
                            Log.Error("SetFormArrangement, primary screen absent");
                        }
                    }

                    // Maximizes even when no screen was found, because this step sits outside the
                    // screen checks.
                    Form.WindowState = FormWindowState.Maximized;
                }
                else
                {
                    base.SetFormArrangement(formArrangement);
                }
            }

            // Reached in both non-null branches, so the saved pin state is applied whether or not
            // full screen is used.
            TopPanelExtender.InitTopPanelPinnedState(formArrangement.TopPanelPinnedState);
        }

        /// <summary>
        /// Runs the base load first, then builds the controller manager and the parts that depend
        /// on it. It starts layout and map loading without waiting for them and starts the frame
        /// timer. The saved layout is applied last.
        /// </summary>
        protected override void OnFormLoad()
        {
            Log.Info("SyncInvoke loaded. Check cameras and alerts collection");

            base.OnFormLoad();

            // The export notes dialog controller is passed to the controller manager below and is
            // also registered as a top-panel drop-down.
            var exportParamControllers = new ExportNotesDialogController(BusinessProvider, FormBuilder.VideoMonitorView, FormBuilder.ControlsFactory, ArchiveController);
            TopPanelExtender.AddDependedDropDownPanel(exportParamControllers);

            var controllerManager = new MainFormControllerManager(BusinessProvider, VideoMonitorModel, MonitorController,
                                                                  _desktopLayoutController, ArchiveModel, ArchiveController, TelemetryController,
                                                                  MapController, SideToolbarExtender.SideToolbarManager, new EventsObserver(),
                                                                  FormBuilder.SearchFragmentsView, FormBuilder.SearchResultView,
                                                                  FormBuilder.VideoMonitorView, TopPanelExtender.ExportPanelController,
                                                                  exportParamControllers, FormBuilder.ControlsFactory, MomentQuestAsyncProcessor);

            // The same search fragments controller is given to the monitor controller and to the
            // side toolbar.
            MonitorController.SearchFragmentsController = controllerManager.SearchFragmentsController;

            controllerManager.StopLayoutEdit += controllerManager_StopLayoutEdit;
            // The second argument removes the StopLayoutEdit handler, so LoadSequence can detach
            // it when it unloads the controller manager.
            LoadSequence.Add(controllerManager, () => controllerManager.StopLayoutEdit -= controllerManager_StopLayoutEdit);

            TopPanelExtender.MainControllerManager = controllerManager;

            SideToolbarExtender.SetSearchFragmentsController(controllerManager.SearchFragmentsController);

            AlertPanelExtender.ProcessFormLoaded(VideoMonitorModel, controllerManager, MonitorController,
                                                 FormBuilder.VideoMonitorView, TopPanelExtender.TopPanel);
            if(Environment.IsExternalSetup)
            {
                // For an external setup, each layout configuration change reports the application
                // as ready to the management API.
                BusinessProvider.LayoutManager.LayoutConfigurationChanged += (a, e) =>
                {
                    ServiceLocator.GetInstance<IManagementApi>().SetReady(true, "");
                };
            }
            // Both calls only start asynchronous loading; nothing here waits for them to finish.
            BusinessProvider.LayoutManager.InitLayoutsAsync();
            BusinessProvider.MapManager.InitMapsAsync();

            // formClose stops the timer again, and both closing paths branch on its IsBusy state.
            FrameTimer.Start();
            // Clears any broken-connection state left from before, so a later close saves the
            // layout again.
            _isConnectionToSponsorHostBroken = false;

            _storyBoardController = new Framework.UI.Controllers.StoryBoardController(
                controllerManager, ArchiveController, BusinessProvider, SideToolbarExtender.StoryBoard, SideToolbarExtender.StoryMoreActionButton, SideToolbarExtender.StoryBoardExportButton, SideToolbarExtender.StoryBoardCreateBookmarkButton);
            LoadSequence.Add(_storyBoardController);            

            ApplySavedLayout();

            Log.Debug("OnFormLoad, form_Load exit");
        }

        /// <summary>
        /// Registers the form as the ISynchronizeInvoke instance only once it is shown, so other
        /// code can resolve it to marshal calls onto this form's UI thread.
        /// </summary>
        protected override void OnFormShown()
        {
            base.OnFormShown();

            ServiceLocator.RegisterInstance<ISynchronizeInvoke>(Form);

            if (BusinessProvider.MainConfigurationManager.UIOptions.UseFullScreenOnMainMonitor)
            {
                // Needs the native window handle, which the shown form has.
                PortabilityUtils.OSMsgWrapper.EnableFullscreen(Form.Handle);
            }

            // When the current user's time zone is denied, shows the error and closes without
            // further prompts. The subscription is added to _cleanUp so closing disposes it.
            _cleanUp.Add(BusinessProvider.MainSecurityManager.TimezoneDenied.Subscribe(_ => closeViewWithMessage(StringResources.MainFormController_UserTimezoneNotAllowed)));
        }

        /// <summary>
        /// Raised by formClose on the busy path, after the lock form is hidden and before all forms
        /// are hidden and the layout is saved.
        /// </summary>
        public event EventHandler LogoffRequesting;

        protected override void OnFormClosing(CancelEventArgs cancelEventArgs)
        {
            // Closing while the frame timer is busy is cancelled and rerouted through formClose,
            // which runs the confirmation and save steps and queues Form.Close again; this pass
            // then runs the teardown below, and the queued one closes the form.
            if (FrameTimer.IsBusy)
            {
                cancelEventArgs.Cancel = true;
                Log.Info("Logout on form closing");

                // A false result means the user declined, so the method returns with Cancel still
                // set and the window stays open.
                if (!formClose(showLogoutConfirmation: true))
                {
                    return;
                }
            }

            Log.Info("Form Closing begin...");
            // Teardown errors are logged and not rethrown, so Logoff below is raised even if a
            // step here fails.
            try
            {
                ((IDisposable)MonitorController).Dispose();
                _cleanUp.Dispose();

                unsubscribeAll();

                // Switches back to the main monitor before the availability handler is removed and
                // the controller is stopped.
                _desktopLayoutController.SetActiveMainMonitor();
                _desktopLayoutController.DesktopLayoutAvailabilityChanged -= desktopLayoutController_DesktopLayoutAvailabilityChanged;
                _desktopLayoutController.Stop();

                _appLockForm?.Dispose();

                BeforeFormClosed.Call(this);

                base.OnFormClosing(cancelEventArgs);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Exception during form closing");
            }

            // Outside the try block, so it runs after both successful and failed teardown.
            Logoff.Call(this, _isConnectionToSponsorHostBroken);
            Log.Info("Form Closing end.");
        }        

        #region Public Overrides

        /// <summary>
        /// A non-null arrangement pushes its map arrangements and selected archives into the
        /// managers before the base initialization. A null arrangement leaves the managers
        /// unchanged.
        /// </summary>
        public override void InitForm(IFormArrangement arrangement, bool showForm)
        {
            if (arrangement != null)
            {
                BusinessProvider.MapManager.MapArrangementCollection = arrangement.MapArrangementCollection;
                BusinessProvider.LayoutManager.SelectedArchives = arrangement.SelectedArchives;
            }

            base.InitForm(arrangement, showForm);
        }

        #endregion

        /// <summary>
        /// True only while the top tabbed toolbar shows the Layouts tab.
        /// </summary>
        public bool IsLayoutsTabOpened
        {
            get
            {
                return TopPanelExtender.TopTabbedToolbar.SelectedTabIndex == TopPanelExtender.LayoutsTabId;
            }
        }

        #region Private Methods

        /// <summary>
        /// Mirrors the constructor's subscriptions. MapSelectorController is checked for null
        /// first, and the global events are removed through their own null-checked helper.
        /// </summary>
        private void unsubscribeAll()
        {
            _bookmarkObserver.CrudError -= bookmarkObserver_CrudError;
            Form.Resize -= form_Resize;
            Form.LostFocus -= form_LostFocus;
            Form.FormMaximizeRequested -= form_FormMaximizeRequested;
            TopPanelExtender.SystemToolbarController.DialogClosed -= systemToolbarController_DialogClosed;
            TopPanelExtender.SystemToolbarController.DialogOpening -= systemToolbarController_DialogOpening;
            TopPanelExtender.CameraSelected -= cameraSelectionToolbar_CameraSelected;
            TopPanelExtender.LayoutPanel.LayoutSelectorPresenter.CreateMapItemClicked -= layoutSelectorButton_CreateMapItemClicked;
            TopPanelExtender.LayoutPanel.LayoutSelectorPresenter.DeleteMapItemClicked -= layoutSelectorButton_DeleteMapItemClicked;
            TopPanelExtender.LayoutPanel.LayoutSelectorPresenter.AutoZoomItemClicked -= layoutSelectorButton_AutoZoomItemClicked;
            TopPanelExtender.LayoutPanel.LayoutSelectorPresenter.FitScreenItemClicked -= layoutSelectorButton_FitScreenItemClicked;
            TopPanelExtender.LayoutPanel.LayoutSelectorPresenter.ResolutionChanged -= layoutSelectorButton_ResolutionChanged;
            TopPanelExtender.LayoutPanel.LayoutSelectorPresenter.DropDownMenuButton.MenuShowing -= layoutSelectorButton_MenuShowing;
            TopPanelExtender.LayoutPanel.LayoutSelectorPresenter.FreeAllCellsClicked -= layoutSelectorButton_FreeAllCellsClicked;
            TopPanelExtender.LogoffRequested -= topPanelExtender_LogoffRequested;
            TopPanelExtender.ChangePasswordRequested -= topPanelExtender_ChangePasswordRequested;

            FormBuilder.VideoMonitorView.MonitorZoomController.ZoomProcessStarted -= monitorZoomController_ZoomProcessStarted;
            FormBuilder.VideoMonitorView.MonitorZoomController.ZoomProcessFinished -= monitorZoomController_ZoomProcessFinished;
            FormBuilder.VideoMonitorView.MonitoringModeChanged -= videoMonitorView_MonitoringModeChanged;
            FormBuilder.VideoMonitorView.SelectCamera -= cameraSelectionToolbar_CameraSelected;
            FormBuilder.VideoMonitorView.SearchFragmentSelected -= cameraSelectionToolbar_CameraSelected;
            FormBuilder.VideoMonitorView.ChannelCameraStreamPropertiesChanged -= videoMonitorView_ChannelCameraStreamPropertiesChanged;
            FormBuilder.VideoMonitorView.ChannelsCountChanged -= videoMonitorView_ChannelsCountChanged;

            if (MapToolbarExtender.MapSelectorController != null)
            {
                MapToolbarExtender.MapSelectorController.MapCreationRequested -= layoutSelectorButton_CreateMapItemClicked;
            }

            foreach (var securityManager in BusinessProvider.SecurityManagers)
            {
                securityManager.CurrentUserRemoved -= securityManager_CurrentUserRemoved;
            }

            BusinessProvider.ConnectionToSponsorHostBroken -= businessProvider_ConnectionToSponsorHostBroken;
            TopPanelExtender.BoardSelectorController.BoardSelected -= boardSelectorController_BoardSelected;

            unsubscribeFromGlobalEvents();
        }

        #endregion        

        private void boardSelectorController_BoardSelected(object sender, DataEventArgs<BoardType> e)
        {
            // Assigns the chosen board type to the monitor's currently selected cell.
            MonitorController.AssignBoardToSelectedCell(e.Data);
        }

        /// <summary>
        /// Closes without any dialog. Setting the broken flag makes formClose skip the layout save
        /// and makes Logoff carry true.
        /// </summary>
        private void businessProvider_ConnectionToSponsorHostBroken(object sender, EventArgs eventArgs)
        {
            Log.Info("Logout On Connection To SponsorHost Broken");

            _suppressMessagesWhenClosing = true;
            _isConnectionToSponsorHostBroken = true;
            formClose(showLogoutConfirmation: false);
        }

        private void topPanelExtender_ChangePasswordRequested(object sender, EventArgs e)
        {
            ChangePasswordRequested.Call(this);
        }

        private void topPanelExtender_LogoffRequested(object o, DataEventArgs<string> e)
        {
            // An empty or null reason means the user asked to log off, and only then is a
            // confirmation shown. For example, "" shows the confirmation, while any non-empty
            // reason closes without one.
            var logoutByUser = e.Data.IsNullOrEmpty();
            Log.Info("Logoff requested by " + (logoutByUser ? "user" : "system"));
            LogoffBySystem.Call(this, e.Data);
            formClose(showLogoutConfirmation: logoutByUser);
        }

        /// <summary>
        /// Closes without a logout confirmation. _suppressMessagesWhenClosing is not set, so while
        /// the frame timer is busy showCloseMessageBox(false) can still prompt about pending
        /// exports or unsaved changes.
        /// </summary>
        private void logoffByUserRequest()
        {
            Log.Info("Logoff requested by user");
            formClose(showLogoutConfirmation: false);
        }

        /// <summary>
        /// Returns false only when the user declines in showCloseMessageBox. While the frame timer
        /// is busy, it hides the lock form, raises LogoffRequesting, hides every form, saves the
        /// last applied layout unless the connection broke, and stops the timer. Otherwise it asks
        /// only when confirmation was requested. In both cases it then queues Form.Close.
        /// </summary>
        private bool formClose(bool showLogoutConfirmation = false)
        {
            if (FrameTimer.IsBusy)
            {
                // For example, a busy timer with showLogoutConfirmation false and nothing pending
                // builds an empty message, so no box appears and the method returns false; the
                // close then proceeds.
                if (!_suppressMessagesWhenClosing && showCloseMessageBox(showLogoutConfirmation))
                {
                    return false;
                }

                _appLockForm?.Hide();

                LogoffRequesting.Call(this);
                hideAllForms();

                if (!_isConnectionToSponsorHostBroken)
                {
                    // Saving happens before the frame timer stops, so the last applied layout is
                    // still available.
                    BusinessProvider.LayoutManager.SaveCurrentLayout(MonitorController.GetLastAppliedLayout());
                }

                FrameTimer.Stop();
            }
            else if (showLogoutConfirmation && !_suppressMessagesWhenClosing && showCloseMessageBox(showLogoutConfirmation))
            {
                return false;
            }

            // Queued, so a close asked from the form's closing handler comes after it and raises FormClosed, which unloads
            // the form's own parts: Mono disposes a form closed again from inside its closing without FormClosed.
            CallHelper.AsyncInvoke(() => Form.Close());
            return true;
        }

        private void securityManager_CurrentUserRemoved(object sender, EventArgs e)
        {
            // Fires when the current user is deleted in any security manager.
            closeViewWithMessage(StringResources.MainFormController_UserWasDeleted_Message);
        }

        /// <summary>
        /// Shows the error box before setting the suppress flag. After the user dismisses it,
        /// formClose runs without any confirmation or unsaved-work prompt.
        /// </summary>
        private void closeViewWithMessage(string message)
        {
            Log.Info($"Close With Message '{message}'");

            ExtendedMessageBox.ShowError(Form, message);
            _suppressMessagesWhenClosing = true;

            formClose(showLogoutConfirmation: false);
        }        

        private void desktopLayoutController_DesktopLayoutAvailabilityChanged(object sender, DataEventArgs<bool> e)
        {
            // Reads the controller's current availability instead of the event data.
            TopPanelExtender.LayoutPanel.IsDesktopLayoutToolbarAvailable = _desktopLayoutController.IsDesktopLayoutAvailable;
        }

        private void systemToolbarController_DialogOpening(object sender, EventArgs e)
        {
            // Hides the video containers while a system toolbar dialog is open; DialogClosed shows
            // them again.
            setVisibilityForVideoContainers(false);
        }

        private void systemToolbarController_DialogClosed(object sender, EventArgs e)
        {
            setVisibilityForVideoContainers(true);
        }

        /// <summary>
        /// Re-evaluates window flashing from the current live alert count whenever the form loses
        /// focus.
        /// </summary>
        private void form_LostFocus(object sender, EventArgs e)
        {
           flashWhileNotForeground(BusinessProvider.AlertManager.Live.Count > 0);
        }

        /// <summary>
        /// Minimizing hides the video containers. On any other resize with the monitor view hidden,
        /// they are shown again unless the System tab is both the selected index and reported as
        /// selected by the system toolbar.
        /// </summary>
        private void form_Resize(object sender, EventArgs e)
        {
            if (Form.WindowState == FormWindowState.Minimized)
            {
                setVisibilityForVideoContainers(false);
            }
            else if (!FormBuilder.VideoMonitorView.IsVisible)
            {
                if (TopPanelExtender.TopTabbedToolbar.SelectedTabIndex != TopPanelExtender.SystemTabId || !TopPanelExtender.SystemToolbar.IsTabSelected)
                {
                    setVisibilityForVideoContainers(true);
                }
            }
        }

        private void form_FormMaximizeRequested(object sender, EventArgs e)
        {
            Form.ActivateFormOnTheTop();
        }

        /// <summary>
        /// Flashing requires both an active alert and the Flash alert permission. Warning 618 is
        /// disabled around this line because it uses a member marked obsolete.
        /// </summary>
        private void flashWhileNotForeground(bool hasActiveAlert)
        {
#pragma warning disable 618
            Form.FlashWhileNotForeground = hasActiveAlert && SecurityPermissionChecker.CheckAlertAccess(EAlertAccess.Flash);
#pragma warning restore 618
        }

        /// <summary>
        /// Hiding also stops editing of the current immersion link point and suspends archive
        /// playback. Showing resumes archive playback.
        /// </summary>
        private void setVisibilityForVideoContainers(bool isVisible)
        {
            SetVideoMonitorViewVisibility(isVisible);

            if (TopPanelExtender.LayoutPanel != null)
            {
                TopPanelExtender.LayoutPanel.IsVisible = isVisible;
            }

            if (!isVisible && MapController != null)
            {
                MapController.StopEditingCurrentImmersionLinkPoint();
            }

            if (!isVisible)
            {
                suspendArchivePlayback();
            }
            else
            {
                resumeArchivePlayback();
            }
        }

        private void resumeArchivePlayback()
        {
            // Only channels in the Archive state have their rollback resumed. The archive
            // controller then resumes playback for the whole monitor.
            foreach (var channel in FormBuilder.VideoMonitorView.ChannelCollection.Channels.Where(ch => ch.State == VideoChannelStateType.Archive))
            {
                channel.ResumeRollback();
            }

            ArchiveController.ResumePlayback();
        }

        private void suspendArchivePlayback()
        {
            // Mirrors resumeArchivePlayback: archive-state channels suspend rollback first, then
            // the archive controller suspends playback.
            foreach (var channel in FormBuilder.VideoMonitorView.ChannelCollection.Channels.Where(ch => ch.State == VideoChannelStateType.Archive))
            {
                channel.SuspendRollback();
            }

            ArchiveController.SuspendPlayback();
        }

        private void layoutSelectorButton_CreateMapItemClicked(object sender, EventArgs e)
        {
            // Creates a map with an empty id and an empty position.
            MapController.CreateNewMap(Guid.Empty, PointF.Empty);
        }

        private void cameraSelectionToolbar_CameraSelected(object sender, DataEventArgs<ICameraAdapter> e)
        {
            OnCameraSelected(e.Data, false);
        }

        private void layoutSelectorButton_DeleteMapItemClicked(object sender, EventArgs e)
        {
            // Does nothing when no map is current.
            if (_mapManager.CurrentMap != null)
            {
                MapToolbarExtender.MapSelectorController.ProcessMapDeletionRequest(_mapManager.CurrentMap.Id);
            }
        }

        private void layoutSelectorButton_ResolutionChanged(object sender, DataEventArgs<CameraStreamResolution> e)
        {
            // Sets the chosen resolution as the manual stream resolution of every channel.
            MonitorController.VideoMonitorView.ChannelCollection.Channels.ForEach(o => o.ManualStreamResolution = e.Data);
        }

        private void layoutSelectorButton_FreeAllCellsClicked(object sender, EventArgs e)
        {
            // Runs over a copy of the channel list. Cells holding a NullCameraAdapter are skipped,
            // and a cell is freed only when its view's parent is an IChannelContainer.
            MonitorController.VideoMonitorView.ChannelCollection.Channels.ToList().ForEach(delegate (IVideoChannel channel)
                        {
                            if (!(channel.Camera is NullCameraAdapter))
                            {
                                if (channel.View.Parent is IChannelContainer container)
                                {
                                    container.FreeControlPlace(channel.View);
                                }
                            }
                        });
        }

        private void layoutSelectorButton_FitScreenItemClicked(object sender, EventArgs e)
        {
            // When auto-fit states are mixed, only the enabled channels are switched; when all
            // channels share one state, every channel is switched. For example, on/off/on forms
            // two groups, so SwitchAutoFit runs on the first and third channels. All-off forms one
            // group, so it runs on all three. No channels gives zero groups, and the else loop
            // does nothing.
            if (MonitorController.VideoMonitorView.ChannelCollection.Channels.GroupBy(x => x.View.ZoomController.AutoFitEnabled).Count() > 1)
            {
                MonitorController.VideoMonitorView.ChannelCollection.Channels.Where(x => x.View.ZoomController.AutoFitEnabled)
                    .ForEach(o => o.View.ZoomController.SwitchAutoFit());
            }
            else
            {
                MonitorController.VideoMonitorView.ChannelCollection.Channels.ForEach(o => o.View.ZoomController.SwitchAutoFit());
            }
        }

        private void layoutSelectorButton_AutoZoomItemClicked(object sender, EventArgs e)
        {
            // Toggles auto-zoom on the monitor of the active additional form, or on the main
            // monitor when none is active.
            var monitorController = getActiveMonitorController();
            monitorController.IsAutoZoomWorking = !monitorController.IsAutoZoomWorking;
        }

        private void layoutSelectorButton_MenuShowing(object sender, EventArgs e)
        {
            var monitorController = getActiveMonitorController();
            // Before the layout menu opens, syncs its auto-zoom item with the active monitor's
            // current state.
            TopPanelExtender.LayoutPanel.LayoutSelectorPresenter.SetAutoZoomWorking(monitorController.IsAutoZoomWorking);
        }

        /// <summary>
        /// Returns the monitor controller of the first form controller with IsActive set, or this
        /// form's MonitorController when none is active.
        /// </summary>
        private IMonitorController getActiveMonitorController()
        {
            var controller = ServiceLocator.GetInstanceOrDefault<IAdditionalFormCreator>()
                                           .FormControllers.FirstOrDefault(c => c.IsActive);

            if (controller == null)
            {
                return MonitorController;
            }

            return controller.MonitorController;
        }

        private void monitorZoomController_ZoomProcessStarted(object sender, EventArgs e)
        {
            // A pinned top panel is hidden when a zoom to the Fullscreen step starts.
            // ZoomProcessFinished shows it again if the final step is not Fullscreen.
            if (TopPanelExtender.TopPanel.Pinned && FormBuilder.VideoMonitorView.MonitorZoomController.Step == ZoomStep.Fullscreen)
            {
                TopPanelExtender.TopPanel.IsVisible = false;
            }

            OnZoomProcessStarted();
        }

        private void monitorZoomController_ZoomProcessFinished(object sender, EventArgs e)
        {
            if (TopPanelExtender.TopPanel.Pinned && FormBuilder.VideoMonitorView.MonitorZoomController.Step != ZoomStep.Fullscreen)
            {
                TopPanelExtender.TopPanel.IsVisible = true;
            }

            FormBuilder.VideoMonitorView.UpdateSideButtonsVisibility(false);

            OnZoomProcessFinished();
        }

        private void videoMonitorView_ChannelCameraStreamPropertiesChanged(object o, DataEventArgs<int> e)
        {
            updateResolutionButtonsState();
        }

        private void videoMonitorView_ChannelsCountChanged(object o, EventArgs e)
        {
            updateResolutionButtonsState();
        }

        private void videoMonitorView_MonitoringModeChanged(object sender, EventArgs e)
        {
            updateResolutionButtonsState();
        }

        /// <summary>
        /// Channels whose camera supports a separate stream contribute their current stream
        /// resolution. Non-empty cameras without that support each contribute P720, and empty
        /// cameras contribute nothing. For example, one separate-stream channel plus one plain
        /// camera yields that channel's resolution followed by P720. The panel is enabled only if
        /// at least one channel supports a separate stream.
        /// </summary>
        private void updateResolutionButtonsState()
        {
            var canSwithResolution = FormBuilder.VideoMonitorView.ChannelCollection
                                                .Channels.Where(o => o.Camera.IsSeparateStreamSupported);

            var availableResolutions = canSwithResolution.Select(v => v.StreamResolution)
                .Concat(FormBuilder.VideoMonitorView.ChannelCollection.Channels.Where(o => !o.Camera.IsEmpty && !o.Camera.IsSeparateStreamSupported)
                                                   .Select(o => CameraStreamResolution.P720));

            TopPanelExtender.LayoutPanel.ResolutionSelectionPanel.IsEnabled = canSwithResolution.Any();
            TopPanelExtender.LayoutPanel.ResolutionSelectionPanel.Update(availableResolutions.ToList());
        }

        /// <summary>
        /// Returns true when the close should be cancelled. It collects notes on pending work, adds
        /// the logout or exit-without-waiting question, and shows a Yes/No box only if there is any
        /// text. No text returns false. For example, a logout with nothing pending still shows the
        /// logout question, and answering No returns true.
        /// </summary>
        private bool showCloseMessageBox( bool showLogoutConfirmation = false)
        {
            var result = false;
            var message = new StringBuilder();

            var containsExport = false;

            // The AVI export and journal export checks run only when a video monitor model exists.
            if (VideoMonitorModel != null)
            {
                var exportStatusSubscriber = ServiceLocator.GetInstance<IExportStatusSubscriber>();
                if (exportStatusSubscriber != null && exportStatusSubscriber.IsAviExportActive)
                {
                    message.AppendLine(StringResources.MainForm_HaveActiveExportMessage);
                    containsExport = true;
                }

                // A missing journal service gives null here and counts as no export in progress.
                bool? exportInProgress = ServiceLocator.GetInstanceOrDefault<IJournalsService>()?.IsExportInProgress;

                if (exportInProgress.HasValue &&  exportInProgress.Value)
                {
                    message.AppendLine(StringResources.MainForm_HaveActiveExportSystemJournal);
                }
            }

            // Unsaved configuration also covers incomplete deferred storage saves.
            if (!TopPanelExtender.SystemToolbarController.CheckForUnsavedChangesAndErrors() || BusinessProvider.AnyIncompleteStorageDeferredSaveChanges())
            {
                message.AppendLine(StringResources.MainForm_HaveUnsavedConfigurationMessage);
            }

            var saveChangesProcessor = ServiceLocator.GetInstance<ISaveChangesProcessor>();

            // Unsaved map changes, a changed current layout, or a layout save still in progress
            // all add the same note.
            if ((MapToolbarExtender.MapToolbarManager != null && !MapToolbarExtender.MapToolbarManager.CheckForUnsavedChangesAndErrors()) 
                || TopPanelExtender.LayoutSelectorController.IsCurrentLayoutChanged() || saveChangesProcessor.IsLayoutSaveInProgress)
            {
                message.AppendLine(StringResources.MainForm_HaveUnsavedMapAndLayoutMessage);
            }

            if (_bookmarkObserver.IsBusy)
            {
                message.AppendLine(StringResources.MainForm_IsBookmarkObserverBusyMessage);
            }

            if (showLogoutConfirmation)
            {
                // Separates the collected notes from the logout question with a blank line.
                if (message.Length > 0)
                {
                    message.AppendLine();
                }

                message.Append(StringResources.MainForm_ConfirmLogoutMessage);
            }
            else if (message.Length > 0)
            {
                message.Append(StringResources.MainForm_ConfirmExitWithoutWaitingMessage);
            }

            if (message.Length > 0)
            {
                var dr = ExtendedMessageBox.Show(Form, Form.Text, message.ToString(), MessageBoxIcon.None, MessageBoxButtons.YesNo);
                result = dr != DialogResult.Yes;

                // Confirming with Yes while an AVI export is active cancels all exports before
                // closing.
                if (dr == DialogResult.Yes && containsExport)
                {
                    TopPanelExtender.ExportPanelController.CancelAllExports();
                }
            }

            return result;
        }

        private void controllerManager_StopLayoutEdit(object sender, EventArgs e)
        {
            // Ends layout editing in the layout selector when the controller manager requests it.
            TopPanelExtender.LayoutSelectorController.StopEditing();
        }

        /// <summary>
        /// Uses GetInstance here, whereas unsubscribeFromGlobalEvents uses GetInstanceOrDefault
        /// with null checks.
        /// </summary>
        private void subscribeToGlobalEvents()
        {
            ServiceLocator.GetInstance<IHotKeysInputManager>().CommandExecuteRequest += hotKeys_CommandExecuteRequest;

            var globalEvents = ServiceLocator.GetInstance<IGlobalEvents>();
            globalEvents.LogoutOnIdle += globalEvens_LogoutOnIdle;
            globalEvents.LockAppOnIdle += globalEvens_LockAppOnIdle;
            
        }

        private void unsubscribeFromGlobalEvents()
        {
            var hotKeys = ServiceLocator.GetInstanceOrDefault<IHotKeysInputManager>();
            if (hotKeys != null)
            {
                hotKeys.CommandExecuteRequest -= hotKeys_CommandExecuteRequest;
            }

            var globalEvents = ServiceLocator.GetInstanceOrDefault<IGlobalEvents>();
            if (globalEvents != null)
            {
                globalEvents.LogoutOnIdle -= globalEvens_LogoutOnIdle;
                globalEvents.LockAppOnIdle -= globalEvens_LockAppOnIdle;
            }
        }

        /// <summary>
        /// An idle logout closes without any prompt, including the unsaved-work notes.
        /// </summary>
        private void globalEvens_LogoutOnIdle(object sender, EventArgs e)
        {
            Log.Info("Logout on idle.");

            _suppressMessagesWhenClosing = true;
            formClose(showLogoutConfirmation: false);
        }

        /// <summary>
        /// Locks only when isRequiredLockAppOnIdle allows it, but resets idle tracking in every
        /// case.
        /// </summary>
        private void globalEvens_LockAppOnIdle(object sender, EventArgs e)
        {
            if (isRequiredLockAppOnIdle())
            {
                showAppLockForm(true);
            }

            ServiceLocator.GetInstance<IGlobalEvents>().ResetLockAppIdleTracking();
        }

        /// <summary>
        /// Locking on idle is needed when any form shows a camera in archive view or the System tab
        /// is open.
        /// </summary>
        private bool isRequiredLockAppOnIdle()
        {
            return ServiceLocator.GetInstance<IAdditionalFormCreator>()
                .FormControllers
                .Any(controller => controller.AnyCameraWithArchiveView())
                   || TopPanelExtender.SystemToolbarController.IsSystemTabOpened;
        }

        private void hotKeys_CommandExecuteRequest(object sender, HotKeyCommandEventArgs dataEventArgs)
        {
            // The LockApp hot key works even when this form lacks focus. The configuration panel
            // hot key below needs focus.
            if (dataEventArgs.Command is HotKeyComands.GlobalCommands.Common.LockApp)
            {
                showAppLockForm();
            }

            if (!Form.ContainsFocus)
            {
                return;
            }

            if (dataEventArgs.Command is HotKeyComands.GlobalCommands.Common.ActivateConfigurationPanel)
            {
                processActivateConfigurationPanel();
            }
        }

        /// <summary>
        /// Shows the top panel and switches between tabs: from Layouts to System, and from any
        /// other tab to Layouts.
        /// </summary>
        private void processActivateConfigurationPanel()
        {
            TopPanelExtender.TopPanel.IsVisible = true;

            var tabId = TopPanelExtender.TopTabbedToolbar.SelectedTabIndex == TopPanelExtender.LayoutsTabId
                            ? TopPanelExtender.SystemTabId : TopPanelExtender.LayoutsTabId;

            TopPanelExtender.TopTabbedToolbar.OpenTab(tabId);
        }

        /// <summary>
        /// Does nothing while the main form is hidden. Otherwise it hides every form controller's
        /// form and shows a newly created lock form with the current user's name.
        /// </summary>
        private void showAppLockForm(bool byIdle = false)
        {
            if (!Form.Visible)
            {
                return;
            }

            Log.Info(byIdle ? "App is locked by idle timeout." : "App is locked by user request.");
            hideAllForms();
            _appLockForm = ApplicationFormFactory.CreateAppLockForm();
            _appLockForm.UserName = BusinessProvider.MainSecurityManager.CurrentUser.Name;
            _appLockForm.ConnectClicked += appLockForm_ConnectClicked;
            _appLockForm.CancelClicked += appLockForm_CancelClicked;
            _appLockForm.Show();
        }

        private void appLockForm_CancelClicked(object sender, EventArgs e)
        {
            // The logoff is queued instead of run inside the lock form's click handler.
            CallHelper.AsyncInvoke(logoffByUserRequest);
        }

        /// <summary>
        /// Disables the lock form while the password is verified, and logs off when the user is no
        /// longer authenticated. A correct password shows all forms and disposes the lock form.
        /// Each listed failure code shows its own text and keeps the form.
        /// </summary>
        private void appLockForm_ConnectClicked(object sender, EventArgs e)
        {
            if (_appLockForm == null)
            {
                return;
            }

            _appLockForm.ShowLoadingProgressText(StringResources.ConnectionForm_RegisteringUser);
            _appLockForm.SetFormEnabled(false);

            try
            {
                if (!BusinessProvider.MainSecurityManager.IsAuthenticated)
                {
                    CallHelper.AsyncInvoke(logoffByUserRequest);
                    return;
                }

                switch (BusinessProvider.MainSecurityManager.VerifyCurrentUserPassword(_appLockForm.Password))
                {
                    case AuthenticateResponseEx.Types.EAuthenticateCode.Authenticated:
                        showAllForms();
                        _appLockForm.Hide();
                        _appLockForm.ConnectClicked -= appLockForm_ConnectClicked;
                        _appLockForm.CancelClicked -= appLockForm_CancelClicked;
                        // After disposal the field is cleared, which is why the finally block and
                        // the line after it use null-conditional calls.
                        _appLockForm.Dispose();
                        _appLockForm = null;
                        return;
                    case AuthenticateResponseEx.Types.EAuthenticateCode.TimeNotAllowed:
                        _appLockForm.ShowLoadingProgressText(StringResources.MainFormController_UserTimezoneNotAllowed);
                        return;
                    case AuthenticateResponseEx.Types.EAuthenticateCode.UserLocked:
                        _appLockForm.ShowLoadingProgressText(StringResources.ConnectionForm_UserLocked);
                        return;
                    case AuthenticateResponseEx.Types.EAuthenticateCode.LockedByIp:
                        _appLockForm.ShowLoadingProgressText(StringResources.ConnectionForm_IpBlocked);
                        return;
                    case AuthenticateResponseEx.Types.EAuthenticateCode.AlreadyInSession:
                        _appLockForm.ShowLoadingProgressText(StringResources.ConnectionForm_AlreadyLoggedIn);
                        return;
                    case AuthenticateResponseEx.Types.EAuthenticateCode.BadCredentials:
                        _appLockForm.ShowLoadingProgressText(StringResources.ConnectionForm_InvalidUserNameOrPassword);
                        return;
                }
            }
            catch (Exception exception)
            {
                Log.Error(exception, "User password verifying failed.");
            }
            finally
            {
                // Runs after every return above, including the success case where the field is
                // already null.
                _appLockForm?.SetFormEnabled(true);
            }

            // Reached only after an exception or an authentication code not listed in the switch.
            _appLockForm?.ShowLoadingProgressText(StringResources.ConnectionForm_ConnectionFailed);
        }

        private static void hideAllForms()
        {
            // Hides the form of every controller registered with IAdditionalFormCreator.
            foreach (var controller in ServiceLocator.GetInstance<IAdditionalFormCreator>().FormControllers)
            {
                controller.HideForm();
            }
        }

        private static void showAllForms()
        {
            foreach (var controller in ServiceLocator.GetInstance<IAdditionalFormCreator>().FormControllers)
            {
                controller.ShowForm();
            }
        }

        /// <summary>
        /// Needs a notification panel manager, a business layer provider, and at least one camera
        /// description on the bookmark; otherwise it returns silently. It resolves the first camera
        /// and posts one line built from the action text, the local time range, the camera, and the
        /// bookmark message cut to 512 characters.
        /// </summary>
        private async void bookmarkObserver_CrudError(object sender, DataEventArgs<(Bookmark bookmark, ChangeAction action)> e)
        {
            var notificationManager = ServiceLocator.GetInstanceOrDefault<INotificationPanelManager>();
            var businessLayerProvider = ServiceLocator.GetInstance<IBusinessLayerProvider>();
            if ((notificationManager == null)
                || (businessLayerProvider == null)
                || !e.Data.bookmark.CameraDescriptions.Descriptions.Any())
            {
                return;
            }

            try
            {
                var cameraDescription = e.Data.bookmark.CameraDescriptions.Descriptions.First();
                // Because of ConfigureAwait(false), the code after this await does not resume on
                // the captured synchronization context.
                ICameraAdapter camera = await businessLayerProvider
                    .GetCameraAdapterAsync(cameraDescription.CameraAccessPoint, e.Data.bookmark.Domain)
                    .ConfigureAwait(false);

                if (camera == null)
                {
                    Log.Error("CrudError. Can't find the bookmark camera, bookmark.id=" + e.Data.bookmark.Id + ", camera=" +
                              cameraDescription.CameraAccessPoint);
                    return;
                }

                string tagString;

                // Added and Removed have their own texts; any other action uses the Changed text.
                switch (e.Data.action)
                {
                    case ChangeAction.Added:
                        tagString = StringResources.BookmarkObserver_Error_Add;
                        break;
                    case ChangeAction.Removed:
                        tagString = StringResources.BookmarkObserver_Error_Remove;
                        break;
                    default:
                        tagString = StringResources.BookmarkObserver_Error_Changed;
                        break;
                }

                var startTimeText = e.Data.bookmark.LocalTimeRange.Begin.GetShortDateLongTimePreview();
                var endTimeText = e.Data.bookmark.LocalTimeRange.End.GetShortDateLongTimePreview();

                // With more than one camera, the first camera's name is followed by an "and more"
                // note for the rest. For example, three descriptions format the note with 2.
                var cameraText = e.Data.bookmark.CameraDescriptions.Descriptions.Count > 1
                                     ? $"{camera.DisplayIdWithName}({StringResources.Global_AndMoreFormat(e.Data.bookmark.CameraDescriptions.Descriptions.Count - 1)})"
                                     : camera.DisplayIdWithName;

                tagString += $". {startTimeText} - {endTimeText}, {cameraText}, {e.Data.bookmark.Message.GetLimitedString(512, true)}";

                notificationManager.AddMessage(tagString, false, false, false);
            }
            catch (Exception)
            {
                // Any failure while building or posting the message is logged with the bookmark id
                // only.
                Log.Error("CrudError. Unable to add a message to the notification panel, bookmark.id=" + e.Data.bookmark.Id);
            }
        }
    }
}
