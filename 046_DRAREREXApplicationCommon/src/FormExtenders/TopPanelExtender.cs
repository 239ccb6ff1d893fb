/*
 * Builds the client's top area: the monitoring top panel with a tabbed toolbar (layouts tab and
 * system tab), and a stack of full-width panels beneath it for critical errors, notifications,
 * export, replication, auto layout and save info. ExtendForm creates every control and controller,
 * adds them to the form, chains their top edges in the root spring layout and watches node
 * integrity. The form's Load event then starts the layout selector and object tree controllers.
 * Any panel's visibility change re-chains the stack and re-anchors registered widgets under the
 * lowest visible panel. Opening a system page hides the menu button, separator and time box until
 * the system tab is left, and Dispose unhooks and releases all of it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using DynamicData;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.BusinessLayer.Contracts.Configuration.Settings;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Application.Common.ControlPanel;
using DRAREREX.Application.Common.Controllers;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.BaseUtils.WindowsRegistry;
using DRAREREX.Framework.UI.Component;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.Controllers;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.AutoLayoutPanel;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button.CompositeBackgroundButton;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Export;
using DRAREREX.Framework.UI.Contracts.GraphicControls.NotificationPanel;
using DRAREREX.Framework.UI.Contracts.GraphicControls.SaveInfoPanel;
using DRAREREX.Framework.UI.Contracts.GraphicControls.SystemToolbar;
using DRAREREX.Framework.UI.Contracts.GraphicControls.TabbedToolbar;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.Contracts.TopPanel;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;
using DRAREREX.Framework.UI.Controllers;
using DRAREREX.Framework.UI.GraphicControls;
using DRAREREX.Framework.UI.GraphicControls.CustomUIA;
using DRAREREX.Framework.UI.GraphicControls.TabbedToolbar;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.Contracts;
using DRAREREX.Framework.Utility.CustomUIA;
using DRAREREX.Framework.Utility.DependencyInjector;
using DRAREREX.System.Configuration.Controllers;
using DRAREREX.System.Video.Contracts.Controllers;
using DRAREREX.System.Video.Contracts.Controllers.Monitor;
using DRAREREX.System.Video.Contracts.Controls.Monitor;
using DRAREREX.System.Video.Contracts.Model;
using DRAREREX.System.Video.Controllers;
using DRAREREX.System.Video.Factories.Contracts;
using Norvivio.Bl.Domain;
using Norvivio.Bl.Security;
using DRAREREX.BusinessLayer.Utility;
using ObservableExtensions = DRAREREX.Framework.Utility.ObservableExtensions;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using DRAREREX.BusinessLayer.Model;

namespace DRAREREX.Application.Common.FormExtenders
{
    /// <summary>
    /// Most fields are filled in ExtendForm and its helpers, so members that read them (Dispose,
    /// InitTopPanelPinnedState, AddDependedObjectTreePanel, the MainControllerManager setter and
    /// the CameraSelected event) expect the form to have been extended first.
    /// </summary>
    public sealed class TopPanelExtender : BaseFormExtender, IUIAHelpTextSupport, IAlertPanelTopPanel
    {
        #region Not serialized fields

        /// <summary>
        /// Уникальный идентификатор скина панели уведомлений.
        /// </summary>
        public const string NOTIFICATION_PANEL_SKIN_ID = "{6E39FE8F-7133-496e-BD95-3D24AB999999}";

        /// <summary>
        /// Уникальный идентификатор скина вкладки с настройками системы.
        /// </summary>
        public const string TAB_SYSTEM_SKIN_ID = "{D5F60FB8-8A8A-46e1-A8B1-AE7F9C77C3F1}";

        /// <summary>
        /// Уникальный идентификатор скина вкладки с раскладками пользователя.
        /// </summary>
        public const string TAB_USER_LAYOUTS_SKIN_ID = "{493A1599-79C5-4c2c-89FA-350FC6EB8344}";

        /// <summary>
        /// Уникальный идентификатор скина панели настроек системы.
        /// </summary>
        public const string SYSTEM_PANEL_SKIN_ID = "{BB236BFD-CF0B-4dfc-A7DF-4D6733043D67}";

        /// <summary>
        /// Уникальный идентификатор скина панели с раскладками пользователя.
        /// </summary>
        public const string USER_LAYOUTS_PANEL_SKIN_ID = "{E29B965F-3BC3-41bc-B29E-8C57E95AD54E}";

        /// <summary>
        /// Уникальный идентификатор скина панели архивного экспорта.
        /// </summary>
        public const string EXPORT_PANEL_SKIN_ID = "{c076722a-5872-49f5-8734-5cdc7acaddb0}";

        /// <summary>
        /// Уникальный идентификатор скина панели архивной репликации.
        /// </summary>
        public const string REPLICATION_PANEL_SKIN_ID = "{CA9E88B4-AF57-458E-8FA4-6DF83AE54AEC}";

        /// <summary>
        /// Уникальный идентификатор скина подложки верхней панели мониторинга, расположенной до вкладки
        /// с раскладками пользователя от панели кнопок системы.
        /// </summary>
        public const string TOP_PANEL_BACKGROUND_SKIN_ID = "{A58C26F5-0E3A-4BC3-95C8-5C9DC34EB785}";

        #endregion

        /// <summary>
        /// Идентификатор текущей вкладки в панели работы с системой.
        /// </summary>
        private int _selectedTabId;

        private readonly IApplicationEnvironment _applicationEnvironment;
        /// <summary>
        /// Widgets registered through SetWidgetConstraints, each with the layout that places it;
        /// every call to updateTopPanelConstraints re-anchors all of them. Entries are added once
        /// and never removed here.
        /// </summary>
        private readonly IDictionary<IWidget, SpringLayout> _widgetConstraints;
        private readonly IVideoMonitorModelProxy _model;
        private readonly IVideoControlsFactory _videoControlsFactory;
        private readonly IConfigurationStorage _configurationStorage;
        private readonly IBusinessLayerProvider _businessProvider;
        /// <summary>
        /// Shared by the configuration controller factory and the system toolbar controller; its
        /// observable drives the system toolbar's loading state, and it is disposed together with
        /// _cleanup.
        /// </summary>
        private readonly IProgressTracker _progressTracker = new ProgressTracker();
        private readonly IFrameTimer _animationTimer;

        private LayoutSelectorController _layoutSelectorController;
        private ObjectTreePanelController _objectTreeController;
        private FolderSelectorController _folderSelectorController;
        private SaveInfoPanelController _saveInfoPanelController;
        private AutoLayoutPanelController _autoLayoutPanelController;
        private INotificationPanelManager _notificationPanelManager;

        private IConfigurationManager _configurationManager;
        private IReplicationPanelController _replicationPanelController;

        private INotificationPanel _notificationPanel;
        private INotificationPanel _criticalErrorPanel;

        /// <summary>
        /// With _previousAvailableTabs, the last pair applied by showTabsAccordingToPermissions;
        /// when both match the new values, the system toolbar is not refilled.
        /// </summary>
        private bool _previousShowLayoutTab;
        /// <summary>
        /// Read once in the constructor; when true the top panel is created unpinned and its pinned
        /// state is not saved on Dispose.
        /// </summary>
        private readonly bool _isVideoWallModeEnabled;
        private ConfigurationTabs _previousAvailableTabs;

        /// <summary>
        /// Permission to edit layouts in any domain, read in the constructor and again in
        /// applyPermissions; it decides whether the layouts tab stays hidden around system-page
        /// navigation.
        /// </summary>
        private bool _allowLayoutsTab;
        /// <summary>
        /// Set by openSystemPage and cleared only by restoreTopPanelAfterSystemPage when the system
        /// tab is left; while set, OpenLayoutTab closes the system page instead, and permission
        /// refreshes leave tab visibility alone.
        /// </summary>
        private bool _isSystemPageOpen;

        private SystemMenuController _systemMenuController;
        private IGraphicControl _systemMenuSeparator;
        /// <summary>
        /// Created only by closeLayoutsTab, so code that shows, hides or anchors to it checks for
        /// null first.
        /// </summary>
        private ICompositeBackgroundButton _systemTimeBox;
        /// <summary>
        /// Non-null only when closeLayoutsTab found the tab; Dispose uses that to decide whether
        /// SizeChanged must be unhooked.
        /// </summary>
        private ITab _layoutsTab;

        private MainFormControllerManager _mainControllerManager;
        /// <summary>
        /// Holds the Rx subscriptions and the progress tracker; its IsDisposed flag is also the
        /// disposed marker checked by Dispose, showTabsAccordingToPermissions and the deferred
        /// tab-hiding callback.
        /// </summary>
        private CompositeDisposable _cleanup = new CompositeDisposable();

        public TopPanelExtender(IFrameTimer animationTimer, IVideoMonitorModelProxy model, IUIControlsFactory controlsFactory,
            IVideoControlsFactory videoControlsFactory)
        {
            // Every argument must be non-null, and so must the business provider, application
            // environment and configuration storage fetched from the service locator. The two
            // handlers attached below are detached in Dispose.
            _model = Guard.ArgumentNotNull(model, nameof(model));
            _animationTimer = Guard.ArgumentNotNull(animationTimer, nameof(animationTimer));
            ControlsFactory = Guard.ArgumentNotNull(controlsFactory, nameof(controlsFactory));
            _videoControlsFactory = Guard.ArgumentNotNull(videoControlsFactory, nameof(videoControlsFactory));
            _businessProvider = Guard.ArgumentNotNull(ServiceLocator.GetInstance<IBusinessLayerProvider>(), "BusinessProvider");
            _applicationEnvironment = Guard.ArgumentNotNull(ServiceLocator.GetInstance<IApplicationEnvironment>(), "applicationEnvironment");
            _configurationStorage = Guard.ArgumentNotNull(ServiceLocator.GetInstance<IConfigurationStorage>(), "configurationStorage");

            // Kept in a field so rootCollection_MainRootChanged can unsubscribe from this exact
            // manager before switching to the new main one.
            _configurationManager = _businessProvider.MainConfigurationManager;
            _isVideoWallModeEnabled = _businessProvider.MainConfigurationManager.UIOptions.UseVideoWallModeOnMainMonitor;
            _allowLayoutsTab = SecurityPermissionChecker.CheckFeatureAccessForAnyDomain(EFeatureAccess.EFA_EditLayouts);
            _configurationManager.ConfigurationChanged += configurationManager_ConfigurationChanged;
            _businessProvider.RootCollection.MainRootChanged += rootCollection_MainRootChanged;
            _cleanup.Add(_progressTracker);
            _widgetConstraints = new Dictionary<IWidget, SpringLayout>();
        }

        public event EventHandler ConstraintsChanged;
        public event DataEventHandler<string> LogoffRequested;
        public event EventHandler ChangePasswordRequested;

        /// <summary>
        /// Контроллер с помощью которого можно получить доступ к текущему дочернему контроллеру 
        /// в соответствии с текущим состоянием приложения.
        /// </summary>
        public IMonitorController MonitorController { get; set; }

        /// <summary>
        /// Forwards to the object tree controller, which exists only after ExtendForm has run
        /// initLayoutPanel, so subscribers must attach after that.
        /// </summary>
        public event DataEventHandler<ICameraAdapter> CameraSelected
        {
            add => _objectTreeController.CameraSelected += value;
            remove => _objectTreeController.CameraSelected -= value;
        }

        public IExportPanelController ExportPanelController { get; private set; }
        public BoardSelectorController BoardSelectorController { get; private set; }
        public ISystemToolbar SystemToolbar { get; private set; }

        public MainFormControllerManager MainControllerManager
        {
            get => _mainControllerManager;
            // Also hands the manager's search fragments controller to the object tree controller,
            // so the value must be non-null and ExtendForm must already have run.
            set
            {
                _mainControllerManager = value;
                _objectTreeController.SearchFragmentsController = value.SearchFragmentsController;
            }
        }

        public ISaveInfoPanel SaveInfoPanel { get; private set; }
        public IAutoLayoutPanel AutoLayoutPanel { get; private set; }
        public IExportPanel ExportPanel { get; private set; }
        public IReplicationPanel ReplicationPanel { get; private set; }
        public IUIControlsFactory ControlsFactory { get; }

        /// <summary>
        /// Панель с вкладками, предназначенная для работы с раскладками пользователей и настройками системы.
        /// </summary>
        public ITabbedToolbar TopTabbedToolbar { get; private set; }

        /// <summary>
        /// Панель работы с раскладками пользователя.
        /// </summary>
        internal LayoutPanel LayoutPanel { get; private set; }

        /// <summary>
        /// Идентификатор вкладки с раскладками пользователя в панели работы с системой.
        /// </summary>
        public int LayoutsTabId { get; private set; }

        /// <summary>
        /// Идентификатор вкладки с настройками системы в панели работы с системой.
        /// </summary>
        public int SystemTabId { get; private set; }

        public int SearchTabId { get; private set; }

        public ILayoutSelectorController LayoutSelectorController => _layoutSelectorController;

        internal SystemToolbarController SystemToolbarController { get; private set; }

        public TopPanelController TopPanelController { get; private set; }

        public ITopPanel TopPanel { get; private set; }

        /// <summary>
        /// Passes straight through to the top panel; applyPermissions sets it together with the
        /// form's minimize and maximize boxes.
        /// </summary>
        public bool CanMinimizeButtonBeVisible
        {
            get { return TopPanel.CanMinimize; }
            set { TopPanel.CanMinimize = value; }
        }

        #region Event Handlers

        /// <summary>
        /// Добавляет контролы панели настроек системы в форму.
        /// </summary>
        protected override void ExtendForm(TemplateForm form)
        {
            // Takes the first video monitor view in the root pane, or null if there is none; it
            // hosts the top panel controller and is passed to the layout panel controllers.
            var hostControl = form.RootPane.Controls.OfType<IVideoMonitorView>().FirstOrDefault();

            // Creates all panels, the tabbed toolbar, the layout panel and the system toolbar
            // controllers; every later step in this method relies on those fields.
            initializeFormControls(hostControl);
            // Made before the panels join the form, whose root pane applies their skins: the manager
            // gives the notification panel its height when its skin is applied.
            initializeNotificationPanelManager();

            // All seven panels join the form here; their vertical placement comes from
            // setFormControlsConstraint below, not from this argument order.
            form.AddControls(AutoLayoutPanel, SaveInfoPanel, ExportPanel, ReplicationPanel,
                _notificationPanel, _criticalErrorPanel, TopPanel);

            // Needs the menu controller and tabbed toolbar made by initializeFormControls; it also
            // hides the system tab from the tab strip.
            addSystemMenuButton();

            if (!_allowLayoutsTab)
            {
                // Must follow addSystemMenuButton, because the time box it creates is anchored to
                // the separator that method added.
                closeLayoutsTab();
            }

            var isSmoothMotionAllowed = _businessProvider.MainConfigurationManager.UIOptions.IsSmoothMotionAllowed;

            // The controller handles pinning and motion of the top panel over the host view; the
            // layout and folder selector drop-downs are registered as dependents and removed again
            // in Dispose.
            TopPanelController = new TopPanelController(hostControl, TopPanel, isSmoothMotionAllowed);
            TopPanelController.AddDependedDropDownPanel(_layoutSelectorController);
            TopPanelController.AddDependedDropDownPanel(_folderSelectorController);

            _autoLayoutPanelController = new AutoLayoutPanelController(AutoLayoutPanel);

            ExportPanelController = new ExportPanelController(ExportPanel);
            // Registered in the service locator so other code can reach the export and replication
            // controllers; Dispose unregisters both.
            ServiceLocator.RegisterInstance(ExportPanelController);

            _replicationPanelController = new ReplicationPanelController(ReplicationPanel);
            ServiceLocator.RegisterInstance(_replicationPanelController);

            // Applies the chain once with the initial visibility; later changes come through
            // extendedPanelsVisibilityChanged.
            setFormControlsConstraint(form);
            
            // Sizes the critical error panel to its own panel height while keeping its current
            // width.
            _criticalErrorPanel.Size = new Size(_criticalErrorPanel.Width, _criticalErrorPanel.PanelHeight);
            
            // For each root, watches its node list and recomputes the names of nodes whose host
            // state is not trusted. The order-insensitive comparer drops lists that only reorder:
            // [a,b] then [b,a] triggers nothing, while [a] then [a,b] triggers a check. The check
            // runs on the main thread and scans all roots, not only the one that changed.
            // SubscribeMany disposes a root's inner subscription when that root leaves the
            // collection.
            _cleanup.Add(_businessProvider.RootCollection.Roots.Connect().SubscribeMany((root) =>
                {
                    return root.DomainComponentCollections.Nodes.Connect()
                        .QueryWhenChanged(query =>
                            query.Items
                                .Where(node => node.PlatformInfo != null && node.PlatformInfo.HostState.State != ESystemIntegrityState.EG_HOST_TRUSTED)
                                .Select(node => node.Name)
                                .ToArray())
                        .DistinctUntilChanged(new ExpressionEqualityComparer<string[]>((x, y) => x.CollectionEqualsWithoutOrder(y)))
                        .ObserveOnMain()
                        .Subscribe(_ => checkSystemIntegrity());
                })
                .Subscribe());

            // Minimize-to-tray is wired only when the environment supports a tray icon; the
            // handler just minimizes the window.
            if (_applicationEnvironment.IsTrayIconSupported)
            {
                TopPanel.MinimizeToTrayRequested += topPanel_MinimizeToTrayRequested;
            }

            // Rereads the layouts permission and applies tab visibility and minimize availability;
            // the Load handler added next starts the controllers that need the main controller
            // manager.
            applyPermissions();
            ((global::System.Windows.Forms.Form)form).Load += form_Load;
        }

        public override void SetWidgetConstraints(SpringLayout layout, IWidget widget)
        {
            // Video monitor views are skipped. Other widgets keep the layout given on their first
            // registration; a repeat call leaves the entry as it is, and every remembered widget
            // is then re-anchored.
            if (widget is IVideoMonitorView) return;

            if (!_widgetConstraints.ContainsKey(widget))
            {
                _widgetConstraints.Add(widget, layout);
            }

            updateTopPanelConstraints();
        }

        #endregion

        #region Public Members

        public void InitTopPanelPinnedState(bool topPanelPinnedState)
        {
            // Sets the pinned flag before the controller reads it in InitPinnedState, then
            // recomputes the monitoring mode.
            TopPanel.Pinned = topPanelPinnedState;
            TopPanelController.InitPinnedState();
            updateTopPanelMonitoringState();
        }

        public void AddDependedDropDownPanel(IDropDownPanelController dropDownPanelController)
        {
            TopPanelController.AddDependedDropDownPanel(dropDownPanelController);
        }

        public void AddDependedObjectTreePanel(IObjectTreeSidePanel objectTreeSidePanel)
        {
            // The side panel is registered with the object tree controller, together with the
            // folder selector, and with the layout panel.
            _objectTreeController.AddDependedObjectTreePanel(objectTreeSidePanel, _folderSelectorController);
            LayoutPanel.AddDependedObjectTreePanel(objectTreeSidePanel);
        }

        /// <summary>
        /// Открывает вкладку с раскладками пользователя.
        /// </summary>
        public void OpenLayoutTab()
        {
            // While the system page is open, closing it is what returns to the layouts tab,
            // because closeSystemPage reopens that tab and hides the system tab.
            if (_isSystemPageOpen)
            {
                closeSystemPage();
            }
            else
            {
                TopTabbedToolbar.OpenTab(LayoutsTabId);
            }
        }

        public override void Dispose()
        {
            // A second call returns here because _cleanup is disposed first. The rest expects
            // every controller built in ExtendForm to exist.
            if (_cleanup.IsDisposed) return;
            //Отписка от всех подписок на соыбтия RX.NET
            _cleanup.Dispose();
            //Чистка контроллеров, от подписок на системные события.
            if (_layoutsTab != null)
            {
                _layoutsTab.SizeChanged -= layoutsTab_SizeChanged;
            }

            ServiceLocator.UnregisterAndDispose(ExportPanelController);
            ExportPanelController.Dispose();
            ServiceLocator.UnregisterAndDispose(_replicationPanelController);
            _replicationPanelController.Dispose();

            TopPanelController.RemoveDependedDropDownPanel(_layoutSelectorController);
            TopPanelController.RemoveDependedDropDownPanel(_folderSelectorController);

            if (!_isVideoWallModeEnabled)
            {
                // Pinned state is saved only outside video wall mode, matching creation, where
                // video wall mode forces an unpinned panel; it is read before the controller is
                // disposed.
                _configurationStorage.IsTopToolbarPinned = TopPanel.Pinned;
            }

            TopPanelController.Dispose();
            TopPanelController = null;

            _saveInfoPanelController.Dispose();
            _autoLayoutPanelController.Dispose();
            Form.Load -= form_Load;
            SystemToolbarController.Dispose();
            _systemMenuController.ExitSelected -= systemMenu_ExitSelected;
            _systemMenuController.ChangePasswordSelected -= systemMenu_ChangePasswordSelected;
            _systemMenuController.ClientSettingsSelected -= systemMenu_ClientSettingsSelected;
            _systemMenuController.SystemJournalSelected -= systemMenu_SystemJournalSelected;
            _systemMenuController.Dispose();
            // MonitorController must still be set, since the editing-mode handler attached in
            // form_Load is removed from it here.
            MonitorController.EditingModeChanged -= monitorController_EditingModeChanged;
            _layoutSelectorController.Stop();
            _layoutSelectorController.Dispose();
            _objectTreeController.Stop();
            _businessProvider.RootCollection.MainRootChanged -= rootCollection_MainRootChanged;
            _configurationManager.ConfigurationChanged -= configurationManager_ConfigurationChanged;
            ServiceLocator.UnregisterAndDispose(_notificationPanelManager);
            ServiceLocator.UnregisterInstance(SystemToolbar);

            base.Dispose();
        }

        #endregion

        #region Fields Initialization

        private void applyPermissions()
        {
            // Runs at the end of ExtendForm and, deferred through CallHelper.AsyncInvoke, after
            // each main root change, so the permission is read again each time.
            _allowLayoutsTab = SecurityPermissionChecker.CheckFeatureAccessForAnyDomain(EFeatureAccess.EFA_EditLayouts);

            showTabsAccordingToPermissions();

            // Minimize and maximize boxes share one flag: the main-domain minimize right combined
            // with use of the native shell.
            var minimizeButtonVisible = getMinimizeButtonBeVisible();
            CanMinimizeButtonBeVisible = minimizeButtonVisible;
            Form.MinimizeBox = minimizeButtonVisible;
            Form.MaximizeBox = minimizeButtonVisible;
        }

        private void checkSystemIntegrity()
        {
            // Admin means any of the current user's roles is unrestricted. accessLevel keeps the
            // largest enum value seen across roots, starting at Allow.
            var isAdmin = _businessProvider.MainSecurityManager.CurrentUser.Roles.Any(r => r.IsUnrestricted);
            var accessLevel = SystemIntegrityAccessLevel.Allow;
            var untrusted = new List<string>();

            // Every root is visited. So accessLevel reflects the strictest level of all roots, and
            // untrusted holds the names gathered from all roots. If no root has untrusted nodes,
            // critical is false.
            foreach (var root in _businessProvider.RootCollection.Roots)
            {
                var currentRootAccessLevel = root.SecurityManager.SecurityPolicy.Value.SystemIntegrityAccessLevel;

                // For admins Block is lowered to Warning per root, so an admin is never logged off
                // by this check and sees the error panel instead.
                if (isAdmin && currentRootAccessLevel == SystemIntegrityAccessLevel.Block)
                    currentRootAccessLevel = SystemIntegrityAccessLevel.Warning;

                if (currentRootAccessLevel > accessLevel)
                    accessLevel = currentRootAccessLevel;

                untrusted.AddRange(root.DomainComponentCollections.Nodes.Items
                    .Where(node => node.PlatformInfo != null && node.PlatformInfo.HostState.State != ESystemIntegrityState.EG_HOST_TRUSTED)
                    .Select(node => node.Name));
            }

            var critical = untrusted.Any();

            // Stays true unless the panel is shown with a new message below; a true value at the
            // end hides and clears any panel left visible by an earlier check.
            bool messageShowed = true;
            if (critical)
            {
                var untrustedStr = string.Join(",", untrusted);
                var message = string.Format(StringResources.ConnectionForm_SystemIntegrityHostStatus, untrustedStr) + " "
                              + IntegrityInfo.LocalizedName(ESystemIntegrityState.EG_HOST_UNTRUSTED);

                // Example: a non-admin at Block with one untrusted node gets a logoff request
                // carrying the message, and any panel from an earlier check is then hidden by the
                // final block. Otherwise the panel shows at Warning, or at Allow only for an
                // admin.
                if (!isAdmin && accessLevel == SystemIntegrityAccessLevel.Block)
                {
                    Log.Error("Host status check failed: " + untrustedStr + ". Logout!");
                    LogoffRequested.Call(this, message);
                }
                else
                {
                    // Parsed as (Allow and admin) or Warning, since && binds tighter than ||; a
                    // non-admin at Allow therefore sees no panel.
                    _criticalErrorPanel.IsVisible = accessLevel == SystemIntegrityAccessLevel.Allow && isAdmin
                                             || accessLevel == SystemIntegrityAccessLevel.Warning;

                    if (_criticalErrorPanel.IsVisible)
                    {
                        messageShowed = false;
                        _criticalErrorPanel.Message = message;
                        Log.Warn("Host status check: " + message);
                    }
                }
            }

            //критических проблем не обнаружено
            if (_criticalErrorPanel.IsVisible && messageShowed)
            {
                _criticalErrorPanel.IsVisible = false;
                _criticalErrorPanel.Message = string.Empty;
            }
        }

        private void initializeFormControls(IVideoMonitorView videoMonitorView)
        {
            // Starts pinned only when video wall mode is off and the stored setting says pinned.
            TopPanel = ControlsFactory.CreateTopPanel(!_isVideoWallModeEnabled && _configurationStorage.IsTopToolbarPinned);
            TopPanel.CanMinimize = getMinimizeButtonBeVisible();
            TopPanel.SkinApplied += panels_SkinApplied;
            TopPanel.PinnedStateChanged += topPanel_PinnedStateChanged;
            TopPanel.VisibleChanged += extendedPanelsVisibilityChanged;
            TopPanel.Layer = ControlsFactory.LayerFactory.GetBackgroundLayer();

            if (RegistryHelper.IsEnableCustomUIA())
            {
                // With custom UI Automation enabled in the registry, the top panel's provider gets
                // this extender as its help-text source, exposing the HelpText values below.
                var uiaProvider = ((IUIAProviderSupport)this.TopPanel).UIAProvider as TopPanel_UIAProvider;
                if (uiaProvider != null)
                {
                    uiaProvider.ExtenderClass = this as IUIAHelpTextSupport;
                }
            }

            // The toolbar assigns LayoutsTabId and SystemTabId, which initLayoutPanel and
            // initSystemPanel use to find tab panels, so it must be created before them.
            createTopTabbedToolbar(ControlsFactory);
            TopPanel.TabbedToolbar = TopTabbedToolbar;

            // Every panel shares the SkinApplied and VisibleChanged handlers, so a skin change on
            // any raises OnSkinApplied and any show or hide re-chains the layout. This panel and
            // the next three copy the top panel's background layer; save info and auto layout use
            // the top layer.
            _notificationPanel = ControlsFactory.CreateNotificationPanel(NOTIFICATION_PANEL_SKIN_ID);
            _notificationPanel.SkinApplied += panels_SkinApplied;
            _notificationPanel.VisibleChanged += extendedPanelsVisibilityChanged;
            _notificationPanel.Layer = TopPanel.Layer;
            _notificationPanel.GoJournalRequested += notificationPanel_GoJournalRequested;

            // Uses the same skin as the notification panel; the two are told apart only by the
            // field that holds them.
            _criticalErrorPanel = ControlsFactory.CreateNotificationPanel(NOTIFICATION_PANEL_SKIN_ID);
            _criticalErrorPanel.SkinApplied += panels_SkinApplied;
            _criticalErrorPanel.VisibleChanged += extendedPanelsVisibilityChanged;
            _criticalErrorPanel.Layer = TopPanel.Layer;

            ExportPanel = ControlsFactory.CreateArchiveExportPanel(EXPORT_PANEL_SKIN_ID);
            ExportPanel.SkinApplied += panels_SkinApplied;
            ExportPanel.VisibleChanged += extendedPanelsVisibilityChanged;
            ExportPanel.Layer = TopPanel.Layer;

            ReplicationPanel = ControlsFactory.CreateArchiveReplicationPanel(REPLICATION_PANEL_SKIN_ID);
            ReplicationPanel.SkinApplied += panels_SkinApplied;
            ReplicationPanel.VisibleChanged += extendedPanelsVisibilityChanged;
            ReplicationPanel.Layer = TopPanel.Layer;

            SaveInfoPanel = ControlsFactory.CreateSaveInfoPanel();
            SaveInfoPanel.SkinApplied += panels_SkinApplied;
            SaveInfoPanel.VisibleChanged += extendedPanelsVisibilityChanged;
            SaveInfoPanel.Layer = ControlsFactory.LayerFactory.GetTopLayer();
            SaveInfoPanel.ZOrder = 10;

            AutoLayoutPanel = ControlsFactory.CreateAutoLayoutPanel();
            AutoLayoutPanel.SkinApplied += panels_SkinApplied;
            AutoLayoutPanel.VisibleChanged += extendedPanelsVisibilityChanged;
            AutoLayoutPanel.Layer = ControlsFactory.LayerFactory.GetTopLayer();
            initLayoutPanel(videoMonitorView);
            initSystemPanel();
        }

        private bool getMinimizeButtonBeVisible()
        {
            return SecurityPermissionChecker.CheckFeatureAccessForMainDomain(EFeatureAccess.EFA_MainMinimizeClientRight) &&
                   ShellManager.IsUsingNativeShell;
        }

        /// <summary>
        /// Forwards a skin change of any panel as one OnSkinApplied of the extender.
        /// </summary>
        private void panels_SkinApplied(object sender, EventArgs e)
        {
            OnSkinApplied();
        }

        private void extendedPanelsVisibilityChanged(object sender, EventArgs e)
        {
            // Re-chains the panel stack, then re-anchors registered widgets and raises
            // ConstraintsChanged.
            setFormControlsConstraint(Form);
            updateTopPanelConstraints();
        }

        /// <summary>
        /// Вычисляет и переопределяет констрэйнты для основных панелей морнитора в основной форме клиента.
        /// </summary>
        /// <param name="form">Основная форма клиента.</param>
        private void setFormControlsConstraint(TemplateForm form)
        {
            // Walks the panels in fixed order: top, critical error, notification, export,
            // replication, auto layout, save info. Each visible one spans the form's width and has
            // its top tied, with offset -1, to the bottom of the previous visible panel, or to the
            // root pane's top when none is visible yet. Example: with only the top and export
            // panels visible, export's top follows the top panel's bottom. Hidden panels keep
            // whatever constraints they had.
            var edge = Edge.Top;
            IWidget previousControl = form.RootPane;

            if (TopPanel.IsVisible)
            {
                form.RootLayout.SetConstraint(Edge.Top, TopPanel, 0, Edge.Top, form.RootPane);
                form.RootLayout.SetConstraint(Edge.Left, TopPanel, 0, Edge.Left, form.RootPane);
                form.RootLayout.SetConstraint(Edge.Right, TopPanel, 0, Edge.Right, form.RootPane);
                previousControl = TopPanel;
                edge = Edge.Bottom;
            }

            if (_criticalErrorPanel.IsVisible)
            {
                form.RootLayout.SetConstraint(Edge.Top, _criticalErrorPanel, -1, edge, previousControl);
                form.RootLayout.SetConstraint(Edge.Right, _criticalErrorPanel, 0, Edge.Right, form.RootPane);
                form.RootLayout.SetConstraint(Edge.Left, _criticalErrorPanel, 0, Edge.Left, form.RootPane);
                previousControl = _criticalErrorPanel;
                edge = Edge.Bottom;
            }

            if (_notificationPanel.IsVisible)
            {
                form.RootLayout.SetConstraint(Edge.Top, _notificationPanel, -1, edge, previousControl);
                form.RootLayout.SetConstraint(Edge.Right, _notificationPanel, 0, Edge.Right, form.RootPane);
                form.RootLayout.SetConstraint(Edge.Left, _notificationPanel, 0, Edge.Left, form.RootPane);
                previousControl = _notificationPanel;
                edge = Edge.Bottom;
            }

            if (ExportPanel.IsVisible)
            {
                form.RootLayout.SetConstraint(Edge.Top, ExportPanel, -1, edge, previousControl);
                form.RootLayout.SetConstraint(Edge.Right, ExportPanel, 0, Edge.Right, form.RootPane);
                form.RootLayout.SetConstraint(Edge.Left, ExportPanel, 0, Edge.Left, form.RootPane);

                previousControl = ExportPanel;
                edge = Edge.Bottom;
            }

            if (ReplicationPanel.IsVisible)
            {
                form.RootLayout.SetConstraint(Edge.Top, ReplicationPanel, -1, edge, previousControl);
                form.RootLayout.SetConstraint(Edge.Right, ReplicationPanel, 0, Edge.Right, form.RootPane);
                form.RootLayout.SetConstraint(Edge.Left, ReplicationPanel, 0, Edge.Left, form.RootPane);
                previousControl = ReplicationPanel;
                edge = Edge.Bottom;
            }

            if (AutoLayoutPanel.IsVisible)
            {
                form.RootLayout.SetConstraint(Edge.Top, AutoLayoutPanel, -1, edge, previousControl);
                form.RootLayout.SetConstraint(Edge.Right, AutoLayoutPanel, 0, Edge.Right, form.RootPane);
                form.RootLayout.SetConstraint(Edge.Left, AutoLayoutPanel, 0, Edge.Left, form.RootPane);
                previousControl = AutoLayoutPanel;
                edge = Edge.Bottom;
            }

            if (SaveInfoPanel.IsVisible)
            {
                // Save info comes last, so nothing is chained below it; GetConstraintControl also
                // leaves it out.
                form.RootLayout.SetConstraint(Edge.Top, SaveInfoPanel, -1, edge, previousControl);
                form.RootLayout.SetConstraint(Edge.Right, SaveInfoPanel, 0, Edge.Right, form.RootPane);
                form.RootLayout.SetConstraint(Edge.Left, SaveInfoPanel, 0, Edge.Left, form.RootPane);
            }
        }

        private void initializeNotificationPanelManager()
        {
            // Registered in the service locator; Dispose unregisters and disposes it.
            _notificationPanelManager = new NotificationPanelManager(_notificationPanel, _businessProvider.RootCollection);
            ServiceLocator.RegisterInstance(_notificationPanelManager);
        }

        public override void UpdateVideoMonitorMinSize(Size size)
        {
            // Returns until all six panels it measures exist, that is before
            // initializeFormControls has run. It then subtracts their six panel heights from the
            // given height and clamps at zero: 600 minus heights 40, 20 and 30 for three panels
            // and 0 for the rest gives 510.
            if (TopPanel == null || _criticalErrorPanel == null || _notificationPanel == null ||
                ExportPanel == null || ReplicationPanel == null || AutoLayoutPanel == null)
                return;

            var useMinsizeHeight = size.Height -
                                   TopPanel.PanelHeight -
                                   _criticalErrorPanel.PanelHeight -
                                   _notificationPanel.PanelHeight -
                                   ExportPanel.PanelHeight -
                                   ReplicationPanel.PanelHeight -
                                   AutoLayoutPanel.PanelHeight;
            size.Height = Math.Max(0, useMinsizeHeight);
        }

        private void initLayoutPanel(IVideoMonitorView videoMonitorView)
        {
            // Builds the layouts tab content and its controllers. The folder selector and object
            // tree controller are created before the layout selector, which takes both; none of
            // them is started until form_Load.
            LayoutPanel = new LayoutPanel(ControlsFactory, _videoControlsFactory, ControlsFactory.CreateGraphicControlRenderer());
            TopTabbedToolbar.GetTabPanel(LayoutsTabId).ContentPanel = LayoutPanel;
            BoardSelectorController = new BoardSelectorController(LayoutPanel.BoardSelectorView);
            _folderSelectorController = new FolderSelectorController(LayoutPanel.FolderSelectorView, _businessProvider);
            _objectTreeController = new ObjectTreePanelController(_businessProvider, videoMonitorView);
            _layoutSelectorController = new LayoutSelectorController(
                _businessProvider,
                ControlsFactory,
                LayoutPanel.LayoutSelectorPresenter,
                LayoutPanel.LayoutSelectorView,
                _folderSelectorController,
                videoMonitorView,
                _objectTreeController);

            // Delete requests raised in the object tree are carried out by the layout selector.
            _objectTreeController.DeleteLayoutRequested += (s, e) => _layoutSelectorController.DeleteLayout(e.Data);
        }

        private void initSystemPanel()
        {
            // Fills the system tab with the system toolbar, which is also registered in the
            // service locator. While a configuration dialog is open the object tree controller is
            // suspended, and it resumes when the dialog closes.
            _saveInfoPanelController = new SaveInfoPanelController(SaveInfoPanel);

            SystemToolbar = ControlsFactory.CreateSystemPageToolbar();
            SystemToolbar.BackRequested += systemToolbar_BackRequested;
            ServiceLocator.RegisterInstance(SystemToolbar);
            // Each value from the progress tracker is delivered on the main thread and sets the
            // system toolbar's loading state.
            _cleanup.Add(_progressTracker.ObserveOnMain().Subscribe(start => SystemToolbar.SetLoadingState(start)));
            SystemToolbarController = new SystemToolbarController(
                                SystemToolbar,
                                ControlsFactory,
                                _businessProvider,
                                new ConfigurationControllerFactory(_businessProvider, _model, _progressTracker),
                                _progressTracker,
                                _videoControlsFactory);
            SystemToolbarController.DialogOpened += systemPanelController_DialogOpened;
            SystemToolbarController.DialogClosed += systemPanelController_DialogClosed;
            TopTabbedToolbar.GetTabPanel(SystemTabId).ContentPanel = SystemToolbar;

            initSystemMenu();
        }

        private void initSystemMenu()
        {
            // The menu shows the current user's name as read at creation; the four menu handlers
            // attached here are detached in Dispose.
            _systemMenuController = new SystemMenuController(ControlsFactory);
            _systemMenuController.SetUserName(_businessProvider.MainSecurityManager.CurrentUser.Name);
            _systemMenuController.ExitSelected += systemMenu_ExitSelected;
            _systemMenuController.ChangePasswordSelected += systemMenu_ChangePasswordSelected;
            _systemMenuController.ClientSettingsSelected += systemMenu_ClientSettingsSelected;
            _systemMenuController.SystemJournalSelected += systemMenu_SystemJournalSelected;
        }

        private void addSystemMenuButton()
        {
            // Chains right to left across the top panel: the tabbed toolbar ends at the separator,
            // the separator at the menu button, the menu button at the unpin button, and both new
            // controls span the panel's height. The system tab is hidden because the system page
            // is reached through the menu items.
            var systemMenuButton = _systemMenuController.MenuButton;

            TopTabbedToolbar.SetTabVisibility(SystemTabId, false);

            _systemMenuSeparator = ControlsFactory.CreateGraphicControl("{95B89EC0-B140-456D-85B7-852134191CEC}");
            _systemMenuSeparator.AutoSize = true;
            TopPanel.Controls.Add(_systemMenuSeparator);
            TopPanel.Controls.Add(systemMenuButton);

            var layout = (SpringLayout)TopPanel.Layout;

            layout.SetConstraint(Edge.Right, TopTabbedToolbar, 0, Edge.Left, _systemMenuSeparator);
            layout.SetConstraint(Edge.Top, _systemMenuSeparator, 0, Edge.Top, TopPanel);
            layout.SetConstraint(Edge.Bottom, _systemMenuSeparator, 0, Edge.Bottom, TopPanel);
            layout.SetConstraint(Edge.Right, _systemMenuSeparator, 0, Edge.Left, systemMenuButton);
            layout.SetConstraint(Edge.Right, systemMenuButton, 0, Edge.Left, TopPanel.UnPinButton);
            layout.SetConstraint(Edge.Top, systemMenuButton, 0, Edge.Top, TopPanel);
            layout.SetConstraint(Edge.Bottom, systemMenuButton, 0, Edge.Bottom, TopPanel);
        }

        private void closeLayoutsTab()
        {
            // Used when layouts may not be edited: a disabled background fills the whole top panel
            // behind the other controls, a time box sits 10 units left of the separator, and the
            // tabbed toolbar is re-anchored to end at the time box.
            var layout = (SpringLayout)TopPanel.Layout;
            var backGround = ControlsFactory.CreateGraphicControl(TOP_PANEL_BACKGROUND_SKIN_ID);
            backGround.IsEnabled = false;

            TopPanel.Controls.Add(backGround);
            TopPanel.Controls.SendToBack(backGround);

            layout.SetConstraint(Edge.Left, backGround, 0, Edge.Left, TopPanel);
            layout.SetConstraint(Edge.Right, backGround, 0, Edge.Right, TopPanel);
            layout.SetConstraint(Edge.Top, backGround, 0, Edge.Top, TopPanel);
            layout.SetConstraint(Edge.Bottom, backGround, 0, Edge.Bottom, TopPanel);

            _systemTimeBox = ControlsFactory.CreateSystemTimeBox("{086EED52-9482-49ED-9B07-DA473DF7A9CF}");
            TopPanel.Controls.Add(_systemTimeBox);
            layout.SetConstraint(Edge.Right, _systemTimeBox, -10, Edge.Left, _systemMenuSeparator);
            layout.SetConstraint(Edge.VerticalCenter, _systemTimeBox, 0, Edge.VerticalCenter, TopPanel);
            layout.SetConstraint(Edge.Right, TopTabbedToolbar, 0, Edge.Left, _systemTimeBox);

            // The tab panel is hidden now and the tab button made permanently invisible; hiding
            // the tab itself waits for layoutsTab_SizeChanged.
            TopTabbedToolbar.GetTabPanel(LayoutsTabId).IsVisible = false;

            _layoutsTab = TopTabbedToolbar.GetTab(LayoutsTabId);
            // With no such tab no SizeChanged hook is made, and _layoutsTab stays null for
            // Dispose.
            if (_layoutsTab == null) return;

            _layoutsTab.Button.SetNotVisiblePermanently();
            _layoutsTab.SizeChanged += layoutsTab_SizeChanged;
        }

        private void layoutsTab_SizeChanged(object sender, EventArgs e)
        {

            // Ignores size changes while the tab has no width. On the first positive width it
            // unhooks itself and hides the tab later on the UI thread, skipping that if the
            // extender was disposed in between.
            if (_layoutsTab.Width <= 0)
            {
                return;
            }
            _layoutsTab.SizeChanged -= layoutsTab_SizeChanged;

            CallHelper.AsyncMarshalToUiIfRequired(() =>
            {
                if (_cleanup.IsDisposed) return;
                TopTabbedToolbar.SetTabVisibility(LayoutsTabId, false);
            });
        }

        private void systemMenu_ExitSelected(object sender, EventArgs e)
        {
            // Exit becomes a logoff request with an empty message; checkSystemIntegrity raises the
            // same event with an explanation.
            LogoffRequested.Call(this, string.Empty);
        }

        private void systemMenu_ChangePasswordSelected(object sender, EventArgs e)
        {
            ChangePasswordRequested.Call(this);
        }

        private void systemMenu_ClientSettingsSelected(object sender, EventArgs e)
        {
            openSystemPage(ConfigurationTabs.ClientSettings);
        }

        private void systemToolbar_BackRequested(object sender, EventArgs e)
        {
            closeSystemPage();
        }

        private void systemMenu_SystemJournalSelected(object sender, EventArgs e)
        {
            openSystemPage(ConfigurationTabs.SystemJournal);
        }

        private void openSystemPage(ConfigurationTabs tab)
        {
            if (!_allowLayoutsTab)
            {
                TopTabbedToolbar.SetTabVisibility(LayoutsTabId, true);
            }

            TopTabbedToolbar.SetTabVisibility(SystemTabId, true);
            TopTabbedToolbar.OpenTab(SystemTabId);
            SystemToolbar.SelectTab(tab);
            TopTabbedToolbar.SetTabVisibility(LayoutsTabId, false);

            // Hides the menu button, separator and time box and stretches the toolbar to the unpin
            // button; setting _isSystemPageOpen lets restoreTopPanelAfterSystemPage undo this when
            // the system tab is left.
            _systemMenuController.MenuButton.IsVisible = false;
            _systemMenuSeparator.IsVisible = false;

            if (_systemTimeBox != null)
            {
                _systemTimeBox.IsVisible = false;
            }

            _isSystemPageOpen = true;
            ((SpringLayout)TopPanel.Layout).SetConstraint(Edge.Right, TopTabbedToolbar, 0, Edge.Left, TopPanel.UnPinButton);
            TopPanel.InvalidateLayout();
        }

        private void closeSystemPage()
        {
            // Does not restore the top panel's controls; topTabbedToolbar_TabSelected does that
            // when the old index is the system tab. Without layouts permission the tab is shown
            // only long enough to be opened, then hidden again.
            TopTabbedToolbar.SetTabVisibility(LayoutsTabId, true);
            TopTabbedToolbar.OpenTab(LayoutsTabId);
            TopTabbedToolbar.SetTabVisibility(SystemTabId, false);

            if (!_allowLayoutsTab)
            {
                TopTabbedToolbar.SetTabVisibility(LayoutsTabId, false);
            }
        }

        private void restoreTopPanelAfterSystemPage()
        {
            // Reverses openSystemPage; the toolbar is re-anchored to the time box when it exists,
            // otherwise to the separator, matching closeLayoutsTab or addSystemMenuButton.
            _isSystemPageOpen = false;
            _systemMenuController.MenuButton.IsVisible = true;
            _systemMenuSeparator.IsVisible = true;

            if (_systemTimeBox != null)
            {
                _systemTimeBox.IsVisible = true;
            }

            var layout = (SpringLayout)TopPanel.Layout;
            layout.SetConstraint(Edge.Right, TopTabbedToolbar, 0, Edge.Left, _systemTimeBox ?? _systemMenuSeparator);
            TopPanel.InvalidateLayout();
        }

        private void updateTopPanelMonitoringState()
        {
            // Monitoring mode holds only when the system tab is not selected and no layout is
            // being edited; a null MonitorController counts as not editing. With the system tab
            // selected the result is false whatever the editing state.
            var isEditingMode = MonitorController?.IsLayoutEditing ?? false;
            var isSystemTabSelected = _selectedTabId == SystemTabId;

            TopPanelController.IsMonitoringMode = (!isSystemTabSelected && !isEditingMode);         
        }

        #endregion

        #region Private Members

        private IWidget GetConstraintControl(out Edge edge)
        {
            // Returns the last visible panel in the order top, critical error, notification,
            // export, replication, auto layout, with edge Bottom; with none visible, the root pane
            // with edge Top. Example: top and notification visible gives the notification panel
            // and Bottom.
            IWidget constrainAtControl = Form.RootPane;
            edge = Edge.Top;

            if (TopPanel.IsVisible) constrainAtControl = TopPanel;
            if (_criticalErrorPanel.IsVisible) constrainAtControl = _criticalErrorPanel;
            if (_notificationPanel.IsVisible) constrainAtControl = _notificationPanel;
            if (ExportPanel.IsVisible) constrainAtControl = ExportPanel;
            if (ReplicationPanel.IsVisible) constrainAtControl = ReplicationPanel;
            if (AutoLayoutPanel.IsVisible) constrainAtControl = AutoLayoutPanel;

            if (constrainAtControl != Form.RootPane) edge = Edge.Bottom;

            return constrainAtControl;
        }

        /// <summary>
        /// Обновляет констрэйнты для элементов, располагающихся в одной области с верхней панелью.
        /// </summary>
        private void updateTopPanelConstraints()
        {
            // Each registered widget's top is tied with offset -1 to that control in the widget's
            // own layout; ConstraintsChanged fires even when no widget is registered.
            foreach (var widgetConstraint in _widgetConstraints)
            {
                Edge edge;
                var constraintControl = GetConstraintControl(out edge);
                widgetConstraint.Value.SetConstraint(Edge.Top, widgetConstraint.Key, -1, edge, constraintControl);
            }

            ConstraintsChanged.Call(this);
        }

        private void systemPanelController_DialogOpened(object sender, EventArgs e)
        {
            _objectTreeController.Suspend();
        }

        private void systemPanelController_DialogClosed(object sender, EventArgs e)
        {
            _objectTreeController.Resume();
        }

        private void monitorController_EditingModeChanged(object sender, EventArgs e)
        {
            // The layout panel's editing mode is on only for a non-dynamic current layout, while
            // the monitoring state uses the raw editing flag.
            var isDynamicLayout = _businessProvider.LayoutManager.CurrentLayout.IsDynamic;
            updateTopPanelMonitoringState();
            LayoutPanel.SetEditingMode(MonitorController.IsLayoutEditing && !isDynamicLayout);
        }

        private void form_Load(object sender, EventArgs e)
        {
            // Deferred to Load because it needs MainControllerManager and MonitorController, which
            // this class never sets itself; the layout selector starts before the object tree, and
            // loading in the layout panel is switched off last.
            _layoutSelectorController.Start(_mainControllerManager.MonitorController, MainControllerManager.DesktopLayoutController);
            MonitorController.EditingModeChanged += monitorController_EditingModeChanged;
            _objectTreeController.Start();
            LayoutPanel.SetLoadingEnable(false);

        }

        private void topPanel_MinimizeToTrayRequested(object sender, EventArgs e)
        {
            Form.WindowState = global::System.Windows.Forms.FormWindowState.Minimized;
        }

        private void addSystemDialogContainerToControls()
        {
            // Works only with the concrete TabbedToolbar, whose opened-tab left constraint gives
            // the container's left edge; the container fills to the form's right and bottom and
            // starts below the top panel.
            var tabbedToolbar = TopTabbedToolbar as DRAREREX.Framework.UI.GraphicControls.TabbedToolbar.TabbedToolbar;
            if (tabbedToolbar == null) return;

            Form.RootLayout.SetConstraint(Edge.Left, SystemToolbarController.DialogContainer, tabbedToolbar.OpenedTabLeftConstraint, Edge.Left, Form.RootPane);
            Form.RootLayout.SetConstraint(Edge.Right, SystemToolbarController.DialogContainer, 0, Edge.Right, Form.RootPane);
            Form.RootLayout.SetConstraint(Edge.Top, SystemToolbarController.DialogContainer, -1, Edge.Bottom, TopPanel);

            Form.RootLayout.SetConstraint(Edge.Bottom, SystemToolbarController.DialogContainer, 0, Edge.Bottom, Form.RootPane);

            // Registered as a top-panel widget so later visibility changes re-anchor its top below
            // the lowest visible panel; repeat entries into the system tab keep the first
            // registered layout, the same root layout.
            SetWidgetConstraints(Form.RootLayout, SystemToolbarController.DialogContainer);

            // An initial location from the constraint's preferred value and the top panel height
            // is set before the container joins the form.
            SystemToolbarController.DialogContainer.Location = new Point(
                (int)tabbedToolbar.OpenedTabLeftConstraint.GetPreferredValue(),
                TopPanel.Height);

            Form.AddControls(SystemToolbarController.DialogContainer);
        }

        private void createTopTabbedToolbar(IGraphicControlsFactory factory)
        {
            TopTabbedToolbar = factory.CreateTabbedToolbar(_businessProvider.MainConfigurationManager.UIOptions.IsSmoothMotionAllowed);

            // Ids are whatever AddTab returns, layouts added first, then system. SearchTabId is
            // fixed at -1 and never set elsewhere, so the search-tab branch in
            // showTabsAccordingToPermissions never runs.
            LayoutsTabId = TopTabbedToolbar.AddTab(TAB_USER_LAYOUTS_SKIN_ID, USER_LAYOUTS_PANEL_SKIN_ID,
                StringResources.UIOptionsEditor_LayoutsGroupBox);
            SearchTabId = -1;
            SystemTabId = TopTabbedToolbar.AddTab(TAB_SYSTEM_SKIN_ID, SYSTEM_PANEL_SKIN_ID, StringResources.HostTypeDescriptor_RunBackup);

            TopTabbedToolbar.TabSelected += topTabbedToolbar_TabSelected;
        }

        private void showTabsAccordingToPermissions()
        {
            // Returns after disposal, since this can arrive late through the deferred
            // applyPermissions call.
            if (_cleanup.IsDisposed) return;

            var showLayoutTab = _allowLayoutsTab;
            var availableTabs = SystemToolbarController.GetAvailableTabs();

            // Visibility is left alone while the system page is open, because openSystemPage and
            // closeSystemPage manage it then.
            if (!_isSystemPageOpen)
            {
                TopTabbedToolbar.SetTabVisibility(LayoutsTabId, showLayoutTab);
                if (SearchTabId != -1)
                {
                    TopTabbedToolbar.SetTabVisibility(SearchTabId, showLayoutTab);
                }
            }

            // The refill and tab check run only when the permission or the set of available tabs
            // differs from the last applied pair; on the first call the previous values are the
            // field defaults.
            if (showLayoutTab == _previousShowLayoutTab && availableTabs == _previousAvailableTabs) return;

            SystemToolbarController.FillToolbar();
            changeTabs(availableTabs);
            _previousAvailableTabs = availableTabs;
            _previousShowLayoutTab = showLayoutTab;
        }

        private void changeTabs(ConfigurationTabs availableTabs)
        {
            // Resets to the initial tab only when the system page is open, some tab is available
            // and the current one is forbidden.
            if (!_isSystemPageOpen || availableTabs == ConfigurationTabs.None || !selectedTabForbidden(availableTabs))
                return;

            SystemToolbarController.SetInitialSelectedTab();
        }

        private bool selectedTabForbidden(ConfigurationTabs availableTabs)
        {
            // Treats the tabs as flags: the current tab is forbidden when any of its bits is
            // missing from availableTabs, or when it is None. Example: current SystemJournal with
            // only ClientSettings available gives true unless SystemJournal's bits all lie within
            // ClientSettings.
            return (SystemToolbarController.CurrentTab & availableTabs) != SystemToolbarController.CurrentTab
                   || SystemToolbarController.CurrentTab == ConfigurationTabs.None;
        }

        #endregion

        #region Event Handlers

        private void topTabbedToolbar_TabSelected(object sender, TabSelectedEventArgs tabSelectedEventArgs)
        {
            // Ignored until SystemToolbarController exists, which covers selections made while the
            // toolbar and layout panel are still being built.
            if (SystemToolbarController == null) return;

            // Leaving the layouts tab closes dialogs open on the toolbar's root pane.
            if (tabSelectedEventArgs.OldIndex == LayoutsTabId)
            {
                TopTabbedToolbar.GetRootPane().CloseDialogs();
            }

            // Updated before updateTopPanelMonitoringState, which reads it.
            _selectedTabId = tabSelectedEventArgs.NewIndex;
            updateTopPanelMonitoringState();

            // Entering the system tab adds the dialog container; leaving it removes the container,
            // notifies the controller and restores the top panel controls.
            if (tabSelectedEventArgs.NewIndex == SystemTabId)
            {
                addSystemDialogContainerToControls();
            }
            else if (tabSelectedEventArgs.OldIndex == SystemTabId)
            {
                Form.RemoveControls(SystemToolbarController.DialogContainer);
                SystemToolbarController.SystemTabClosed();
                restoreTopPanelAfterSystemPage();
            }
        }

        private void configurationManager_ConfigurationChanged(object sender, DataEventArgs<ConfigurationSettingsGroup> e)
        {
            // Only UI option changes matter, since only the smooth-motion flags are refreshed.
            if (e.Data == ConfigurationSettingsGroup.UIOptions)
            {
                onConfigurationChanged();
            }
        }

        private void topPanel_PinnedStateChanged(object sender, EventArgs e)
        {
            updateTopPanelConstraints();
        }

        private void notificationPanel_GoJournalRequested(object sender, EventArgs e)
        {
            // Does nothing without a time range. Otherwise opens the journal page; if the
            // container already holds a configuration dialog adapter, a journal view in it
            // searches the range at once, else a one-shot DialogOpened handler waits for the
            // dialog.
            if (_notificationPanelManager.GetTimeRange(out var from, out var to))
            {
                openSystemPage(ConfigurationTabs.SystemJournal);
                var adapter = SystemToolbarController.DialogContainer.Controls.FirstOrDefault() as IWinFormsControlAdapter<IConfigurationDialog>;
                if (adapter == null)
                {
                    Log.Debug("Control hasn't been initialized yet.");
                    SystemToolbarController.DialogOpened += systemToolbarController_DialogOpened;
                }
                else
                {
                    (adapter.Adaptee.Control as DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.JournalSystemDialog.ISystemJournalView)?.DoSearch(from, to);
                }
            }
        }

        private void systemToolbarController_DialogOpened(object sender, DataEventArgs<Pair<DRAREREX.System.Configuration.Contracts.IConfigurationController, ConfigurationTabs>> e)
        {
            // Keeps waiting while the container is empty; once an adapter appears it unhooks
            // itself and, for a journal view, defers the search to the first visibility change of
            // that view's control.
            var adapter = SystemToolbarController.DialogContainer.Controls.FirstOrDefault() as IWinFormsControlAdapter<IConfigurationDialog>;
            if (adapter == null) return;
            SystemToolbarController.DialogOpened -= systemToolbarController_DialogOpened;
            if (adapter.Adaptee.Control is DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.JournalSystemDialog.ISystemJournalView view)
            {
                view.Control.VisibleChanged += systemJournalView_VisibleChanged;
            }
        }

        private void systemJournalView_VisibleChanged(object sender, EventArgs e)
        {
            // One-shot: returns unless the sender is a journal view, then unhooks and searches the
            // range read again at this moment.
            if (!(sender is DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.JournalSystemDialog.ISystemJournalView view)) return;
            view.Control.VisibleChanged -= systemJournalView_VisibleChanged;

            if (_notificationPanelManager.GetTimeRange(out var from, out var to))
            {
                view.DoSearch(from, to);
            }
        }

        private void rootCollection_MainRootChanged(object sender, EventArgs e)
        {
            // Moves the ConfigurationChanged subscription from the previous main configuration
            // manager to the new one, reapplies the smooth-motion flags and queues
            // applyPermissions.
            _configurationManager.ConfigurationChanged -= configurationManager_ConfigurationChanged;
            _configurationManager = _businessProvider.MainConfigurationManager;
            _configurationManager.ConfigurationChanged += configurationManager_ConfigurationChanged;
            onConfigurationChanged();
            CallHelper.AsyncInvoke(applyPermissions, true);
        }

        private void onConfigurationChanged()
        {
            // The same flag goes to the top panel controller and the tabbed toolbar, so both
            // switch motion together.
            var uiOptions = _businessProvider.MainConfigurationManager.UIOptions;
            TopPanelController.IsSmoothMotionAllowed = uiOptions.IsSmoothMotionAllowed;
            TopTabbedToolbar.IsSmoothMotionAllowed = uiOptions.IsSmoothMotionAllowed;
        }

        #endregion

        #region Custom UIA

        public DRAREREX.Framework.Utility.CustomUIA.HelpText HelpText
        {
            get
            {
                // A new value set is built on each read, holding the three tab ids and the
                // selected tab id for the top panel's UI Automation provider.
                HelpText vm = new DRAREREX.Framework.Utility.CustomUIA.HelpText();

                vm.AddValue("LayoutsTabId", LayoutsTabId, false);
                vm.AddValue("SystemTabId", SystemTabId, false);
                vm.AddValue("SearchTabId", SearchTabId, false);
                vm.AddValue("_selectedTabId", _selectedTabId, false);

                return (vm);
            }
        }

        #endregion

    }
}
