/*
 * Coordinates a system configuration toolbar with one configuration controller per tab, such as
 * devices, archives, detectors, schedules, permissions, general settings and the system journal.
 * Toolbar events drive the flow: selecting a tab suspends the previous controller and, on first
 * use, loads the configuration, which creates controllers for the tabs the current user's
 * permissions allow. The current controller's view is wrapped and placed in a single top-layer
 * container widget, then started or resumed. Closing the system tab suspends the controllers (the
 * journal one is stopped). Selecting a host object streams its CPU and network statistics to the
 * toolbar about once a second.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Norvivio.Bl.Security;
using Norvivio.Bl.Statistics;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.BusinessLayer.Contracts.Security;
using DRAREREX.BusinessLayer.Utility;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.Contracts;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.SaveInfoPanel;
using DRAREREX.Framework.UI.Contracts.GraphicControls.SystemToolbar;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.Contracts.WinFormsControls;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.ArchiveConfigurationDialog;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DetectorsConfigurationDialog;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DeviceConfigurationDialog;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.GeneralConfigurationDialog;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.JournalSystemDialog;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.PermissionsConfigurationDialog;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility;
using DRAREREX.System.ControlPanel.Contracts.Controls.SystemToolbar;
using DRAREREX.System.Configuration.Contracts;
using DRAREREX.System.Configuration.Contracts.SystemJournal;
using DRAREREX.System.Configuration.Controllers;
using DRAREREX.System.Configuration.Controllers.Programming;
using DRAREREX.System.Configuration.Controllers.SystemJournal;
using DRAREREX.System.Video.Factories.Contracts;
using DependencyInjector = DRAREREX.Framework.Utility.DependencyInjector;

namespace DRAREREX.System.ControlPanel.Controllers.SystemToolbar
{
    /// <summary>
    /// Controllers are created lazily and kept in _controllers keyed by tab, so switching back to a
    /// tab resumes its existing controller instead of rebuilding it.
    /// </summary>
    public class SystemToolbarController : ISystemToolbarController
    {
        /// <summary>
        /// Skin identifiers passed to the controls factory when each configuration dialog is
        /// created.
        /// </summary>
        public const string DEVICE_CONFIGURATION_DIALOG_SKIN = "DeviceConfigurationDialogSkin";
        public const string ARCHIVE_CONFIGURATION_DIALOG_SKIN = "ArchiveConfigurationDialogSkin";
        public const string DETECTORS_CONFIGURATION_DIALOG_SKIN = "DetectorsConfigurationDialogSkin";
        public const string RULES_CONFIGURATION_DIALOG_SKIN = "RulesConfigurationDialogSkin";
        public const string PERMISSIONS_CONFIGURATION_DIALOG_SKIN = "PermissionsConfigurationDialogSkin";
        public const string GENERAL_CONFIGURATION_DIALOG_SKIN = "GeneralConfigurationDialogSkin";
        public const string MACROS_CONFIGURATION_DIALOG_SKIN = "MacrosConfigurationDialogSkin";
        public const string JOURNAL_AUDITORS_CONFIGURATION_DIALOG_SKIN = "JournalAuditorsConfigurationDialogSkin";
        public const string JOURNAL_SYSTEM_CONFIGURATION_DIALOG_SKIN = "JournalSystemConfigurationDialogSkin";

        /// <summary>
        /// Skin identifier for the shared container widget that hosts whichever configuration
        /// dialog is current.
        /// </summary>
        public const string CONFIGURATION_DIALOG_CONTAINER_SKIN_ID = "{7A373034-C5DA-4A9C-9EFF-1B9EACD338D4}";

        #region Fields
        /// <summary>
        /// Controllers created so far, keyed by the tab they were requested for. A tab whose
        /// permission is later withdrawn keeps its entry but the controller is stopped.
        /// </summary>
        private readonly Dictionary<ConfigurationTabs, IConfigurationController> _controllers = new Dictionary<ConfigurationTabs, IConfigurationController>();
        /// <summary>
        /// Tab ids whose non-journal controllers have reported work in progress and not yet
        /// reported its end; cleared at the start of each configuration load.
        /// </summary>
        private readonly HashSet<ConfigurationTabs> _loadingTabs = new HashSet<ConfigurationTabs>();
        private readonly IBusinessLayerProvider _businessProvider;
        private readonly IConfigurationControllerFactory _controllerFactory;
        /// <summary>
        /// Factory delegate per tab; a tab without an entry here never gets a controller.
        /// </summary>
        private readonly Dictionary<ConfigurationTabs, Func<IConfigurationController>> _controllerConstructors;
        private readonly IFrameTimer _animationTimer;
        private readonly ISystemToolbar _toolbar;
        /// <summary>
        /// Tab whose controller is shown; set by tab selection and reset to None by UnselectTab.
        /// </summary>
        private ConfigurationTabs _currentTab; 
        private IWidget _dialogContainer;
        /// <summary>
        /// Set once the first permitted controllers have been created; until then tab selection
        /// triggers a load rather than showing a dialog.
        /// </summary>
        private bool _configurationLoaded;
        private bool _isSystemTabOpened;
        private IUIControlsFactory _controlsFactory;
        private IVideoControlsFactory _videoControlsFactory;
        private SpringLayout _containerLayout;
        private ISaveInfoPanelController _saveInfoPanelController;
        private IProgressTracker _progressTracker;
        /// <summary>
        /// Holds the current statistics subscription; assigning a new Disposable disposes the
        /// previous one, so only one host is watched at a time.
        /// </summary>
        private SerialDisposable _cpuNetStatWatching = new SerialDisposable();
        private IUnitTypeDescriptor _currentNode;
        /// <summary>
        /// Latest CPU and network points received for the watched host, cached so the one-second
        /// sample can show both at once.
        /// </summary>
        private StatPoint _cpuStatPoint;
        private StatPoint _netStatPoint;

        /// <summary>
        /// True when any link in the chain down to the license is null, so an unknown license is
        /// treated like a viewer and the Archives tab is not offered.
        /// </summary>
        private bool isNoArchiveMode => _businessProvider?.RootCollection?.MainRoot?.License?.IsViewer ?? true;
        #endregion

        #region Events
        public event EventHandler DialogClosed;
        public event EventHandler DialogOpening;
        /// <summary>
        /// Carries the current controller and tab; the controller part may be null when no
        /// controller exists for that tab.
        /// </summary>
        public event DataEventHandler<Pair<IConfigurationController, ConfigurationTabs>> DialogOpened;
        public event EventHandler ExitSelected;

        public event EventHandler ChangePasswordRequested;
        public event DataEventHandler<string> ConnectionToHostLost;

        #endregion

        /// <summary>
        /// All dependencies except the save-info panel controller are guarded against null. The
        /// container is created hidden on the top layer with a spring layout, toolbar events are
        /// hooked, and the tab buttons are built from permissions before any controller exists.
        /// </summary>
        public SystemToolbarController(ISystemToolbar toolbar,
                                       IUIControlsFactory controlsFactory,
                                       IVideoControlsFactory videoControlsFactory,
                                       IBusinessLayerProvider businessProvider,
                                       IConfigurationControllerFactory controllerFactory,
                                       IFrameTimer animationTimer,
                                       ISaveInfoPanelController saveInfoPanelController,
                                       IProgressTracker progressTracker)
        {
            _toolbar = Guard.ArgumentNotNull(toolbar, nameof(toolbar));
            _animationTimer = Guard.ArgumentNotNull(animationTimer, nameof(animationTimer));
            _controlsFactory = Guard.ArgumentNotNull(controlsFactory, nameof(controlsFactory));
            _videoControlsFactory = Guard.ArgumentNotNull(videoControlsFactory, nameof(videoControlsFactory));
            _businessProvider = Guard.ArgumentNotNull(businessProvider, nameof(businessProvider));
            _progressTracker = Guard.ArgumentNotNull(progressTracker, nameof(progressTracker));
            _controllerFactory = Guard.ArgumentNotNull(controllerFactory, nameof(controllerFactory));
            _saveInfoPanelController = saveInfoPanelController;
            _dialogContainer = _controlsFactory.CreateWidget(CONFIGURATION_DIALOG_CONTAINER_SKIN_ID);
            _containerLayout = new SpringLayout();
            _dialogContainer.Layer = _controlsFactory.LayerFactory.GetTopLayer();
            _dialogContainer.Layout = _containerLayout;
            _dialogContainer.IsVisible = false;

            _toolbar.TabSelected += toolbar_TabSelected;
            _toolbar.Opened += toolbar_Opened;
            _toolbar.Exit += toolbar_Exit;
            _toolbar.ChangePasswordClicked += _toolbar_ChangePasswordClicked;

            FillToolbar();

            // Schedules is the only tab whose controller is built here without a dialog from the
            // controls factory.
            _controllerConstructors = new Dictionary<ConfigurationTabs, Func<IConfigurationController>>
            {
                { ConfigurationTabs.Devices, createDevicesControllerWithDialog },
                { ConfigurationTabs.Archives, createArchiveControllerWithDialog },
                { ConfigurationTabs.Detectors, createDetectorsControllerWithDialog },
                { ConfigurationTabs.Schedules, () => new ProgrammingController(_businessProvider) },
                { ConfigurationTabs.Permissions, createPermissionsControllerWithDialog },
                { ConfigurationTabs.General, createGeneralConfigurationControllerWithDialog },
                { ConfigurationTabs.SystemJournal, createSystemJournalControllerWithDialog },
            };

            _toolbar.SetTabAvailability(true);
        }

        private void _toolbar_ChangePasswordClicked(object sender, EventArgs e)
        {
            ChangePasswordRequested.Call(this);
        }

        /// <summary>
        /// Prefers Devices when it is permitted; otherwise falls back to General without checking
        /// its permission.
        /// </summary>
        public void SetInitialSelectedTab()
        {
            var availableTabs = GetAvailableTabs();
            _toolbar.SelectTab(availableTabs.IsSet(ConfigurationTabs.Devices)
                ? ConfigurationTabs.Devices
                : ConfigurationTabs.General);
        }

        /// <summary>
        /// Shows a dialog on opening only if one is already in the container, or a tab is selected
        /// and the configuration has loaded; otherwise the first tab selection will load and show
        /// it.
        /// </summary>
        private void toolbar_Opened(object sender, EventArgs e)
        {
            _isSystemTabOpened = true;
            if (_dialogContainer.Controls.Any() ||
                (_toolbar.IsTabSelected && _configurationLoaded))
            {
                CallHelper.Call(this, DialogOpening);
                startOrResumeCurrentController();
            }
        }

        /// <summary>
        /// Called when the system tab is hidden. The journal controller is stopped while the others
        /// are only suspended, so their state survives until the tab is shown again.
        /// </summary>
        public void SystemTabClosed()
        {
            _isSystemTabOpened = false;
            foreach (var pair in CollectionHelper.CreateBufferedIterator(_controllers))
            {
                if (pair.Key == ConfigurationTabs.SystemJournal)
                    pair.Value.Stop();
                else
                    suspendConfigurationController(pair.Key);
            }
            onDialogClosed();
            // Clears the journal waiting indicator because the stopped journal controller may not
            // report its end of work.
            _toolbar.SetJournalWaiting(false);
        }

        public bool IsSystemTabOpened { get { return _isSystemTabOpened; } }

        public IWidget DialogContainer { get { return _dialogContainer; } }

        public ConfigurationTabs CurrentTab { get { return _currentTab; } }

        /// <summary>
        /// Iterates over a ToList copy because entries are removed from _controllers inside the
        /// loop, which would break direct enumeration. Each controller's view control is disposed
        /// before the controller itself.
        /// </summary>
        public void Dispose()
        {
            _cpuNetStatWatching.Dispose();
            var mgmt = _businessProvider.MainSecurityManager;
            if (mgmt != null)
                mgmt.SecurityConfigurationChanged -= securityManager_SecurityConfigurationChanged;
            foreach (var pair in _controllers.ToList())
            {
                var controller = pair.Value;
                controller.EditingStatusChanged -= configurationController_EditingStatusChanged;
                controller.ConnectionToHostLost -= configurationController_ConnectionToHostLost;
                
                controller.View.Control.Dispose();
                controller.Dispose();
                _controllers.Remove(pair.Key);
            }
            // Pairs with the registration done when the system journal controller is created.
            DependencyInjector.ServiceLocator.UnregisterInstance<IJournalsService>();
        }

        /// <summary>
        /// Returns true only when no created controller reports modifications; with no controllers
        /// it returns true.
        /// </summary>
        public bool CheckForUnsavedChangesAndErrors()
        {
            return _controllers.Values.All(controller => !controller.IsModified());
        }

        /// <summary>
        /// Hides, disables and empties the container; the controllers themselves are not suspended
        /// here.
        /// </summary>
        public void UnselectTab()
        {
            _currentTab = ConfigurationTabs.None;

            _dialogContainer.IsVisible = false;
            _dialogContainer.IsEnabled = false;
            if (_dialogContainer.Controls.Count > 0)
                _dialogContainer.Controls.Clear();
        }

        public void FillToolbar()
        {
            var availableTabs = GetAvailableTabs();
            _toolbar.InitAvailableTabButtons(availableTabs);
        }

        /// <summary>
        /// Reads the tab id stored in the Tag of the first hosted control, so callers must ensure
        /// the container is not empty. Example: available Devices|General with a hosted Archives
        /// dialog gives false.
        /// </summary>
        private bool checkCurrentDialogAvailability()
        {
            var availableTabs = GetAvailableTabs();

            var currentDialog = (ConfigurationTabs) _dialogContainer.Controls[0].Tag;
            return (availableTabs & currentDialog) == currentDialog;
        }

        /// <summary>
        /// Removes the dialog without suspending its controller or changing the current tab.
        /// </summary>
        private void forcedClose()
        {
            _dialogContainer.Controls.Clear();
            _dialogContainer.IsVisible = false;
            onDialogClosed();
        }

        /// <summary>
        /// Rebuilds the toolbar buttons first, then, if a load had already finished, resets the
        /// flag and reloads so newly permitted tabs get controllers and revoked ones are stopped.
        /// </summary>
        private void securityManager_SecurityConfigurationChanged(object sender, EventArgs e)
        {
            FillToolbar();
            if (_configurationLoaded)
            {
                _configurationLoaded = false;
                tryLoadConfiguration();
            }
            if (_dialogContainer.Controls.Count > 0 && !checkCurrentDialogAvailability()) // кнопка единственной доступной панели была скрыта
                forcedClose();
        }

        /// <summary>
        /// Expects cameras to be loaded already. Visits every tab in a fixed order, creating
        /// missing controllers for permitted tabs and stopping those for forbidden ones, then marks
        /// the load finished.
        /// </summary>
        private void tryLoadConfiguration()
        {
            Guard.LogAndAssert(_businessProvider.IsCamerasLoaded, "Cameras are not loaded yet!");
            _loadingTabs.Clear();
            var availableTabs = GetAvailableTabs();

            tryStartConfigLoadForController(availableTabs, ConfigurationTabs.Devices);
            tryStartConfigLoadForController(availableTabs, ConfigurationTabs.Archives);
            tryStartConfigLoadForController(availableTabs, ConfigurationTabs.Detectors);
            tryStartConfigLoadForController(availableTabs, ConfigurationTabs.Schedules);
            tryStartConfigLoadForController(availableTabs, ConfigurationTabs.Permissions);
            tryStartConfigLoadForController(availableTabs, ConfigurationTabs.SystemJournal);
            tryStartConfigLoadForController(availableTabs, ConfigurationTabs.General);

            finishConfigurationLoad();
        }

        /// <summary>
        /// For a forbidden tab with no controller yet, stopController receives null and does
        /// nothing.
        /// </summary>
        private void tryStartConfigLoadForController(ConfigurationTabs availableTabs, ConfigurationTabs requestedTab)
        {
            var controller = getController(requestedTab);

            if ((availableTabs & requestedTab) == requestedTab)
            {
                tryCreateControllerIfNull(requestedTab, ref controller);
            }
            else
                stopController(controller);
        }

        /// <summary>
        /// Does nothing when a controller already exists or the tab has no factory delegate. A null
        /// result from the factory is not stored, so the next load tries again.
        /// </summary>
        private void tryCreateControllerIfNull(ConfigurationTabs requestedTab, ref IConfigurationController controller)
        {
            Func<IConfigurationController> create;
            if (controller != null || !_controllerConstructors.TryGetValue(requestedTab, out create))
                return;

            controller = create();
            if (controller != null)
            {
                controller.EditingStatusChanged += configurationController_EditingStatusChanged;
                controller.ConnectionToHostLost += configurationController_ConnectionToHostLost;
                controller.HostObjectSelected += controller_HostObjectSelected;
                // Journal progress only drives the toolbar waiting indicator; other controllers
                // feed the shared progress tracker and the loading set.
                if (controller is IJournalsController)
                {
                    controller.InProgress.Subscribe(start => { _toolbar.SetJournalWaiting(start); });
                }
                else
                {
                    // Captured once so the progress callback records the controller's own tab id
                    // rather than reading it on each notification.
                    var tabId = controller.TabId;
                    controller.InProgress.Subscribe(start =>
                    {
                        if (start)
                        {
                            _loadingTabs.Add(tabId);
                            _progressTracker.Start();
                        }
                        else
                        {
                            _loadingTabs.Remove(tabId);
                            _progressTracker.Stop();
                        }
                    });
                }
                // Stored under the requested tab, which is the key later lookups by _currentTab
                // use.
                _controllers[requestedTab] = controller;
            }
        }

        /// <summary>
        /// Runs its body only on the first completion after the flag was cleared, and shows the
        /// current controller right away if the system tab is already open.
        /// </summary>
        private void finishConfigurationLoad()
        {
            if (!_configurationLoaded)
            {
                _configurationLoaded = true;
                Log.Info($"Configuration load finished.");
                if (_isSystemTabOpened)
                    startOrResumeCurrentController();
            }
        }

        /// <summary>
        /// Builds a flag set one tab at a time from feature permissions. Example: access to devices
        /// and the system journal only gives Devices|SystemJournal. Archives is checked only
        /// outside no-archive mode, and Permissions needs full user-rights setup access instead of
        /// a feature flag.
        /// </summary>
        public ConfigurationTabs GetAvailableTabs()
        {
            var availableTabs = ConfigurationTabs.None;

            checkPermission(EFeatureAccess.DevicesObjects, ConfigurationTabs.Devices, ref availableTabs);
            if (!isNoArchiveMode)
                checkPermission(EFeatureAccess.ArchiveManagement, ConfigurationTabs.Archives, ref availableTabs);
            checkPermission(EFeatureAccess.VideoAnalytics, ConfigurationTabs.Detectors, ref availableTabs);
            checkPermission(EFeatureAccess.BatchManagement, ConfigurationTabs.Schedules, ref availableTabs);
            checkUserRightsSetupPermission(ref availableTabs);
            checkPermission(EFeatureAccess.LoadBalancingSettings, ConfigurationTabs.General, ref availableTabs);
            checkPermission(EFeatureAccess.ViewingSystemJournal, ConfigurationTabs.SystemJournal, ref availableTabs);

            return availableTabs;
        }

        /// <summary>
        /// Skips the permission query when the bit is already present in the set.
        /// </summary>
        private static void checkPermission(EFeatureAccess featureAccess, ConfigurationTabs tabId, ref ConfigurationTabs availableTabs)
        {
            if ((availableTabs & tabId) == tabId) return;
            if (SecurityPermissionChecker.CheckFeatureAccessForAnyDomain(featureAccess))
                availableTabs |= tabId;
        }

        private static void checkUserRightsSetupPermission(ref ConfigurationTabs availableTabs)
        {
            if (availableTabs.IsSet(ConfigurationTabs.Permissions))
                return;

            if (SecurityPermissionChecker.CheckUserRightsSetupAccess(EUserRightsSetupAccess.FullAccess))
                availableTabs |= ConfigurationTabs.Permissions;
        }

        private void toolbar_Exit(object sender, EventArgs e)
        {
            onExitSelected();
        }

        /// <summary>
        /// Suspends the outgoing tab's controller before switching. Without a loaded configuration,
        /// DialogOpening is raised now and the load runs asynchronously; DialogOpened is raised
        /// after it, in addition to any raised while the load shows the dialog.
        /// </summary>
        private void toolbar_TabSelected(object sender, DataEventArgs<ConfigurationTabs> e)
        {
            var selectedTab = e.Data;
            suspendConfigurationController(_currentTab);
            _currentTab = selectedTab;

            if (!_configurationLoaded)
            {
                CallHelper.Call(this, DialogOpening);
                CallHelper.AsyncInvoke(() =>
                {
                    tryLoadConfiguration();
                    onDialogOpened();
                });
            }
            else
                startOrResumeCurrentController();
        }

        /// <summary>
        /// A new journals service is registered in the service locator before the controller that
        /// uses it is created; Dispose unregisters it.
        /// </summary>
        private IConfigurationController createSystemJournalControllerWithDialog()
        {
            var journalController = new JournalsService();
            DependencyInjector.ServiceLocator.RegisterInstance<IJournalsService>(journalController);
            return _controllerFactory.CreateSystemJournalController(createSystemJournalDialog(),journalController);
        }

        /// <summary>
        /// Returns user names sorted alphabetically, or an empty array if reading them throws for
        /// any reason.
        /// </summary>
        private string[] getUserList()
        {
            string[] result;
            try
            {
                result = _businessProvider.MainSecurityManager.Users.Select(o => o.Name)
                    .OrderBy(o => o).ToArray();
            }
            catch (Exception)
            {
                result = new string[0];
            }
            return result;
        }

        private ISystemJournalView createSystemJournalDialog()
        {
            // getUserList is passed as a delegate, so the user list is read whenever the dialog
            // asks for it rather than once at creation.
            return _controlsFactory.CreateJournalsDialog(JOURNAL_SYSTEM_CONFIGURATION_DIALOG_SKIN, getUserList);
        }

        private IConfigurationController createGeneralConfigurationControllerWithDialog()
        {
            return _controllerFactory.CreateGeneralConfigurationController(createGeneralConfigurationDialog(), _videoControlsFactory, _controlsFactory);
        }

        private IGeneralConfigurationDialog createGeneralConfigurationDialog()
        {
            return _controlsFactory.CreateGeneralConfigurationDialog(GENERAL_CONFIGURATION_DIALOG_SKIN);
        }

        private IConfigurationController createPermissionsControllerWithDialog()
        {
            return _controllerFactory.CreatePermissionsConfigurationController(createPermissionsDialog());
        }

        private IPermissionsConfigurationDialog createPermissionsDialog()
        {
            return _controlsFactory.CreatePermissionsConfigurationDialog(PERMISSIONS_CONFIGURATION_DIALOG_SKIN);
        }

        private IConfigurationController createDetectorsControllerWithDialog()
        {
            return _controllerFactory.CreateDetectorsConfigurationController(createDetectorsDialog(), _videoControlsFactory, _controlsFactory);
        }

        private IDetectorsConfigurationDialog createDetectorsDialog()
        {
            return _controlsFactory.CreateDetectorsConfigurationDialog(DETECTORS_CONFIGURATION_DIALOG_SKIN, _animationTimer);
        }

        private IConfigurationController createArchiveControllerWithDialog()
        {
            return _controllerFactory.CreateArchiveConfigurationController(createArchiveDialog());
        }

        private IArchiveConfigurationDialog createArchiveDialog()
        {
            return _controlsFactory.CreateArchiveConfigurationDialog(ARCHIVE_CONFIGURATION_DIALOG_SKIN, _animationTimer);
        }

        /// <summary>
        /// Hooks the request to open archives so the devices dialog can switch the toolbar to the
        /// Archives tab.
        /// </summary>
        private IConfigurationController createDevicesControllerWithDialog()
        {
            IDeviceConfigurationController controller = _controllerFactory.CreateTabDeviceConfigurationController(createDeviceConfigurationDialog(), _videoControlsFactory);
            controller.OpenArchiveDialogRequest += deviceConfigurationController_OpenArchiveDialogRequest;
            return controller;
        }

        /// <summary>
        /// Ignores a repeat of the same host. A null host clears the toolbar statistics and ends
        /// the subscription; a host whose domain has no root ends the subscription but leaves the
        /// toolbar text as it was.
        /// </summary>
        void controller_HostObjectSelected(object sender, DataEventArgs<IUnitTypeDescriptor> e)
        {
            if(_currentNode == e.Data)
                return;
            _currentNode = e.Data;
            if (_currentNode == null)
            {
                _toolbar.SetNodeStatistics(null,null);
                _cpuNetStatWatching.Disposable = null;
                return;
            }
            var rc = _businessProvider.RootCollection.GetRoot(_currentNode.Domain);
            if (rc == null)
            {
                _cpuNetStatWatching.Disposable = null;
                return;
            }
            var keyCpu = new StatPointKey
            {
                Type = StatPointType.CPU,
                Name = _currentNode.DisplayId
            };
            var keyNet = new StatPointKey
            {
                Type = StatPointType.Net,
                Name = _currentNode.DisplayId
            };
            // Each incoming point updates the cached CPU or network value; Sample then lets
            // through at most one notification per second, moved to the main thread, where both
            // cached values are shown together.
            _cpuNetStatWatching.Disposable = rc.StatisticsService
                                               .Watch(keyCpu, keyNet)
                                               .Do(
                                                   statPoint =>
                                                   {
                                                       switch (statPoint.Key.Type)
                                                       {
                                                           case StatPointType.CPU:
                                                               _cpuStatPoint = statPoint;
                                                               break;
                                                           case StatPointType.Net:
                                                               _netStatPoint = statPoint;
                                                               break;
                                                       }
                                                   })
                                               .Sample(TimeSpan.FromSeconds(1))
                                               .ObserveOnMain()
                                               .Subscribe(_ => { setNodeStatistics(); });
        }

        /// <summary>
        /// Missing points show as 0, and values are truncated by the int cast. Example: CPU 37.9
        /// and network 4.2 give "37%/4%" after the two localized labels.
        /// </summary>
        private void setNodeStatistics()
        {
            var cpuStatistics = _cpuStatPoint?.ValueDouble ?? 0;
            var netStatistics = _netStatPoint?.ValueDouble ?? 0;

            var statisticsString =
                $"{StringResources.HostStatusPanel_CPU}/{StringResources.HostStatusPanel_Net}: {(int) cpuStatistics}%/{(int) netStatistics}%";
            _toolbar.SetNodeStatistics(_currentNode.DisplayId, statisticsString);
        }

        /// <summary>
        /// Does nothing in no-archive mode, where the Archives tab is not offered.
        /// </summary>
        void deviceConfigurationController_OpenArchiveDialogRequest(object sender, EventArgs e)
        {
            if (!isNoArchiveMode)
                _toolbar.SelectTab(ConfigurationTabs.Archives);
        }

        private IDeviceConfigurationDialog createDeviceConfigurationDialog()
        {
            return _controlsFactory.CreateDeviceConfigurationDialog(DEVICE_CONFIGURATION_DIALOG_SKIN, _animationTimer);
        }

        /// <summary>
        /// Returns quietly when the current tab has no controller. The dialog is placed in the
        /// container before the controller starts, and a controller already started is resumed
        /// rather than started again.
        /// </summary>
        private void startOrResumeCurrentController()
        {
            var selectedController = getCurrentController();
            if (selectedController == null)
                return;
            
            insertNewDialog();

            if (!selectedController.IsStarted)
                selectedController.Start();
            else
                selectedController.Resume();
            selectedController.View.Control.Visible = true;
        }

        /// <summary>
        /// Wraps the current controller's view in a hidden adapter tagged with the controller's tab
        /// id, which insertNewDialog and checkCurrentDialogAvailability read back to identify the
        /// hosted dialog.
        /// </summary>
        private IWinFormsControlAdapter<IConfigurationDialog> getWinFormsPanel()
        {
            var selectedController = getCurrentController();

            var winFormsPanel = _controlsFactory.CreateWinFormsControlAdapter<IConfigurationDialog>(selectedController.View);
            winFormsPanel.IsVisible = false;
            winFormsPanel.Tag = selectedController.TabId;
            return winFormsPanel;
        }

        private void configurationController_EditingStatusChanged(object sender, EventArgs e)
        {
            // Events from senders that are not configuration controllers are logged as failures
            // and ignored.
            var controller = sender as IConfigurationController;
            if (controller == null)
            {
                Guard.LogAndFail("[SystemToolbarController]: Invalid type of IConfigurationController.EditingStatusChanged event sender. It's expected {0}",
                                 typeof(IConfigurationController));
                return;
            }

            _toolbar.SetStatusForTab(controller.TabId, controller.EditingStatus);
        }

        private void configurationController_ConnectionToHostLost(object sender, DataEventArgs<string> e)
        {
            ConnectionToHostLost.Call(this, e.Data);
        }

        /// <summary>
        /// Keeps the hosted dialog when its tag matches the current tab; otherwise replaces it with
        /// a new adapter pinned at zero offset on all four edges so it fills the container. Layout
        /// is suspended during the swap and resumed after the container layout is validated.
        /// DialogOpened is raised in both cases.
        /// </summary>
        private void insertNewDialog()
        {
            var currentDialog = _dialogContainer.Controls.FirstOrDefault() as IWinFormsControlAdapter<IConfigurationDialog>;
            if (currentDialog == null || (ConfigurationTabs) currentDialog.Tag != _currentTab)
            {
                var newDialog = getWinFormsPanel();
                newDialog.Adaptee.Control.SuspendLayout();
                _dialogContainer.Controls.Clear();
                _dialogContainer.Controls.Add(newDialog);
                _containerLayout.SetConstraint(Edge.Top, newDialog, 0, Edge.Top, _dialogContainer);
                _containerLayout.SetConstraint(Edge.Right, newDialog, 0, Edge.Right, _dialogContainer);
                _containerLayout.SetConstraint(Edge.Left, newDialog, 0, Edge.Left, _dialogContainer);
                _containerLayout.SetConstraint(Edge.Bottom, newDialog, 0, Edge.Bottom, _dialogContainer);

                _dialogContainer.InvalidateLayout();
                _dialogContainer.ValidateLayout();
                newDialog.Adaptee.Control.ResumeLayout();
                newDialog.Adaptee.Control.Refresh();
            }
            onDialogOpened();
        }

        private void onDialogClosed()
        {
            DialogClosed.Call(this);
        }

        private void onDialogOpened()
        {
            DialogOpened.Call(this, new Pair<IConfigurationController, ConfigurationTabs>(getCurrentController(), _currentTab));
        }

        private void onExitSelected()
        {
            ExitSelected.Call(this);
        }

        /// <summary>
        /// Missing controllers, including the None tab, are skipped.
        /// </summary>
        private void suspendConfigurationController(ConfigurationTabs tab)
        {
            var controller = getController(tab);
            controller?.Suspend();
        }

        /// <summary>
        /// Returns null when no controller has been created for the tab.
        /// </summary>
        private IConfigurationController getController(ConfigurationTabs tab)
        {
            IConfigurationController result;
            _controllers.TryGetValue(tab, out result);
            return result;
        }

        private IConfigurationController getCurrentController()
        {
            return getController(_currentTab);
        }

        private static void stopController(IController controller)
        {
            controller?.Stop();
        }
    }
}
