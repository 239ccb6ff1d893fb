/*
 * Manages the configuration dialog opened from the system toolbar. It keeps one widget container
 * on the top layer and creates a configuration controller per tab (System or Journal) the first
 * time that tab is needed. It then places that tab's WinForms panel in the container so it fills
 * it. TabSelected suspends the previous tab's controller: the first selection defers a one-time
 * configuration load, and later ones start or resume the controller directly. Opened and
 * SystemTabClosed track whether the system tab is open, either starting the current controller or
 * stopping and suspending every created controller. Controllers stay in _controllers until
 * Dispose, which also unregisters the journal service registered when the Journal controller was
 * created.
 */
namespace DRAREREX.Application.Common.Controllers
{
    using global::System;
    using global::System.Collections.Generic;
    using global::System.Globalization;
    using global::System.Linq;
    using global::System.Windows.Forms;
    using global::System.Reactive.Linq;
    using Norvivio.Bl.Security;
    using DRAREREX.BusinessLayer.Contracts;
    using DRAREREX.BusinessLayer.Utility;
    using DRAREREX.Framework.BaseUtils;
    using DRAREREX.Framework.Contracts;
    using DRAREREX.Framework.UI.Contracts.GraphicControls;
    using DRAREREX.Framework.UI.Contracts.GraphicControls.SystemToolbar;
    using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;
    using DRAREREX.Framework.UI.Contracts.LayoutManager;
    using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;
    using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.GeneralConfigurationDialog;
    using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.JournalSystemDialog;
    using DRAREREX.Framework.UI.Contracts.Factories;
    using DRAREREX.Framework.UI.Layouts;
    using DRAREREX.Framework.UI.Utility;
    using DRAREREX.Framework.Utility;
    using DRAREREX.Framework.Utility.DependencyInjector;
    using DRAREREX.System.Configuration.Contracts;
    using DRAREREX.System.Configuration.Contracts.SystemJournal;
    using DRAREREX.System.Video.Factories.Contracts;
    using ILogger = Framework.BaseUtils.Logging.ILogger;
    using Log =  Framework.BaseUtils.Logging.Log;
    using Framework.UI.Contracts.GraphicControls;
    using global::System.Drawing;
    using Framework.UI.Contracts.Factories;
    using Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.JournalSystemDialog;
    using Framework.BaseUtils;

    public class SystemToolbarController
    {
        #region Constants

        /// <summary>
        /// Skin names passed to the controls factory when the General configuration and Journal
        /// dialogs are created.
        /// </summary>
        public const string GENERAL_CONFIGURATION_DIALOG_SKIN = "GeneralConfigurationDialogSkin";
        public const string JOURNAL_SYSTEM_CONFIGURATION_DIALOG_SKIN = "JournalSystemConfigurationDialogSkin";
        /// <summary>
        /// Skin id for the widget that hosts the configuration panels.
        /// </summary>
        public const string CONFIGURATION_DIALOG_CONTAINER_SKIN_ID = "{7A373034-C5DA-4A9C-9EFF-1B9EACD338D4}";

        private static readonly ILogger Log = Framework.BaseUtils.Logging.Log.WithContext<SystemToolbarController>();

        #endregion Constants

        #region Fields

        private readonly IWidget _dialogContainer;
        private readonly IUIControlsFactory _controlsFactory;
        private readonly IVideoControlsFactory _videoControlsFactory;
        private readonly SpringLayout _containerLayout;
        private readonly IBusinessLayerProvider _businessProvider;
        private readonly IConfigurationControllerFactory _controllerFactory;
        /// <summary>
        /// Factory per tab, filled in the constructor for System and Journal only. Any other tab
        /// gets no controller.
        /// </summary>
        private readonly Dictionary<ConfigurationTabs, Func<IConfigurationController>> _controllerConstructors;
        private readonly ISystemToolbar _toolbar;
        /// <summary>
        /// Controllers created so far, keyed by tab. An entry is added on first use and removed
        /// only in Dispose.
        /// </summary>
        private readonly Dictionary<ConfigurationTabs, IConfigurationController> _controllers = new Dictionary<ConfigurationTabs, IConfigurationController>();
        private ConfigurationTabs _currentTab;
        /// <summary>
        /// Set once by finishConfigurationLoad and never cleared. While it is false, TabSelected
        /// takes the deferred loading path.
        /// </summary>
        private bool _configurationLoaded;
        /// <summary>
        /// True between toolbar Opened and SystemTabClosed. It decides whether finishing the load
        /// should start the current controller right away.
        /// </summary>
        private bool _isSystemTabOpened;
        private readonly IProgressTracker _progressTracker;

        #endregion Fields

        #region Constructors

        /// <summary>
        /// Creates an instance of SystemToolbarController
        /// </summary>
        /// <param name="toolbar">Toolbar control</param>
        /// <param name="controlsFactory">UI controls factory</param>
        /// <param name="businessProvider">Business Layer provider</param>
        /// <param name="progressTracker">Progress Tracker</param>
        public SystemToolbarController(ISystemToolbar toolbar, IUIControlsFactory controlsFactory,
                                        IBusinessLayerProvider businessProvider, IConfigurationControllerFactory controllerFactory, IProgressTracker progressTracker,
                                        IVideoControlsFactory videoControlsFactory)
        {
            _videoControlsFactory = videoControlsFactory;
            _toolbar = Guard.ArgumentNotNull(toolbar, "toolbar");
            _controlsFactory = Guard.ArgumentNotNull(controlsFactory, "controlsFactory");
            _businessProvider = Guard.ArgumentNotNull(businessProvider, "businessProvider");
            _progressTracker = Guard.ArgumentNotNull(progressTracker, "progressTracker");
            this._controllerFactory = Guard.ArgumentNotNull(controllerFactory, "controllerFactory");
            // The container starts hidden on the top layer with a SpringLayout, so inserted panels
            // can be pinned to its edges.
            _dialogContainer = _controlsFactory.CreateWidget(CONFIGURATION_DIALOG_CONTAINER_SKIN_ID);
            _containerLayout = new SpringLayout();
            _dialogContainer.Layer = controlsFactory.LayerFactory.GetTopLayer();
            _dialogContainer.Layout = _containerLayout;
            _dialogContainer.IsVisible = false;

            // Handlers are attached before FillToolbar, and the constructor ends with tab
            // availability switched on.
            _toolbar.TabSelected += toolbar_TabSelected;
            _toolbar.Opened += toolbar_Opened;
            FillToolbar();

            // Each entry creates both the dialog and its controller, and runs only when a tab
            // first needs a controller.
            _controllerConstructors = new Dictionary<ConfigurationTabs, Func<IConfigurationController>>
            {
                { ConfigurationTabs.System, createGeneralConfigurationControllerWithDialog },
                { ConfigurationTabs.Journal, createSystemJournalControllerWithDialog }
            };

            this._toolbar.SetTabAvailability(true);
        }

        #endregion Constructors

        #region Events

        /// <summary>
        /// Dialog visibility status was changed event
        /// </summary>
        public event EventHandler DialogClosed;

        /// <summary>
        /// Dialog become "visible" event
        /// </summary>
        public event EventHandler DialogOpening;
        /// <summary>
        /// Carries the current tab and that tab's controller, which is null when none has been
        /// created.
        /// </summary>
        public event DataEventHandler<Pair<IConfigurationController, ConfigurationTabs>> DialogOpened;

        #endregion Events

        #region Properties

        public bool IsSystemTabOpened => _isSystemTabOpened;

        /// <summary>
        /// GetLayer dialog container control - contains child configuration controls.
        /// </summary>
        public IWidget DialogContainer => _dialogContainer;

        /// <summary>
        /// Currently opened configuration tab
        /// </summary>
        public ConfigurationTabs CurrentTab => _currentTab;

        #endregion Properties

        #region Methods

        public void SetInitialSelectedTab()
        {
            GetAvailableTabs();
            // System is always included by GetAvailableTabs, so it can serve as the default
            // selection.
            _toolbar.SelectTab(ConfigurationTabs.System);
        }
        /// <summary>
        /// Handles openning system settings dialog
        /// </summary>
        private void toolbar_Opened(object sender, EventArgs e)
        {
            // The flag is set before the check so that a load finishing later still starts the
            // controller. A controller starts here only if a panel is already in the container, or
            // a tab is selected and the configuration is loaded.
            _isSystemTabOpened = true;
            if (_dialogContainer.Controls.Any() || _toolbar.IsTabSelected && _configurationLoaded)
            {
                CallHelper.Call(this, DialogOpening);
                startOrResumeCurrentController();
            }
        }

        /// <summary>
        /// Handles closing of System tab dialog
        /// </summary>
        public void SystemTabClosed()
        {
            _isSystemTabOpened = false;

            // Journal is stopped and every other tab only suspended, for the reason given below.
            foreach (var pair in _controllers.CreateBufferedIterator())
            {
                if (pair.Key == ConfigurationTabs.Journal)
                {
                    //HACK: Sigle event instance.
                    //Despite the fact that events dispatching denied when no user event subscribers present,
                    //journal treats such notification specifically and set visible its column when hidden.
                    pair.Value.Stop();
                }
                else
                    suspendConfigurationController(pair.Key);
            }

            // DialogClosed is raised after all controllers are stopped or suspended, and the
            // toolbar's journal waiting indicator is then cleared.
            onDialogClosed();
            this._toolbar.SetJournalWaiting(false);
        }

        /// <summary>
        /// Performs cleanup
        /// </summary>
        public void Dispose()
        {
            // Iterates over a copy, because entries are removed from _controllers inside the loop.
            // Each controller is unsubscribed, then its view control and the controller itself are
            // disposed.
            foreach (var pair in _controllers.ToList())
            {
                var controller = pair.Value;
                controller.EditingStatusChanged -= configurationController_EditingStatusChanged;
                controller.View.Control.Dispose();
                controller.Dispose();
                _controllers.Remove(pair.Key);
            }

            // Matches the registration made in createSystemJournalControllerWithDialog.
            ServiceLocator.UnregisterInstance<IJournalsService>();
        }

        /// <summary>
        /// Is there any configuration data that has either been changed or has validation errors?
        /// </summary>
        public bool CheckForUnsavedChangesAndErrors()
        {
            // Returns true only when no controller reports IsModified. With no controllers created
            // it returns true.
            return _controllers.Values.All(controller => !controller.IsModified());
        }

        /// <summary>
        /// Unselects all the tabs and hides configuration panel
        /// </summary>
        public void UnselectTab()
        {
            // Because the container is emptied, the next startOrResumeCurrentController finds no
            // panel and builds a new one.
            _currentTab = ConfigurationTabs.None;
            _dialogContainer.IsVisible = false;
            _dialogContainer.IsEnabled = false;

            if (_dialogContainer.Controls.Count > 0)
                _dialogContainer.Controls.Clear();
        }

        /// <summary>
        /// Fills toobar with root organization and buttons
        /// </summary>
        public void FillToolbar()
        {
            // Toolbar buttons are created from the available-tab flags, so Journal appears only if
            // the user has feature access.
            _toolbar.SetUserName(_businessProvider.MainSecurityManager.CurrentUser.Name);
            _toolbar.UpdateChangePassword();
            var availableTabs = GetAvailableTabs();
            _toolbar.InitAvailableTabButtons(availableTabs);
        }

        /// <summary>
        /// Obtain configuration data and instantiate controller for currently seletected tab
        /// </summary>
        private void tryLoadConfiguration()
        {
            // Cameras are expected to be loaded by the time this deferred load runs.
            Guard.LogAndAssert(_businessProvider.IsCamerasLoaded, "Cameras are not loaded yet!");
            ensureControllerForTab(_currentTab);
            finishConfigurationLoad();
        }

        private void ensureControllerForTab(ConfigurationTabs requestedTab)
        {
            // None never gets a controller, so nothing is created or stopped for it.
            if (requestedTab == ConfigurationTabs.None)
                return;
            var availableTabs = GetAvailableTabs();
            tryStartConfigLoadForController(availableTabs, requestedTab);
        }

        private void tryStartConfigLoadForController(ConfigurationTabs availableTabs, ConfigurationTabs requestedTab)
        {
            var controller = getController(requestedTab);
            // Flags test. If the requested tab is available, its controller is created when
            // missing. Otherwise any existing controller is stopped, and stopController ignores
            // null.
            if ((availableTabs & requestedTab) == requestedTab)
                tryCreateControllerIfNull(requestedTab, ref controller);
            else
                stopController(controller);
        }

        private void tryCreateControllerIfNull(ConfigurationTabs requestedTab, ref IConfigurationController controller)
        {
            if (controller != null)
                return;
            // Tabs without a factory, and factories that return null, leave the controller null
            // and store nothing.
            if (!_controllerConstructors.TryGetValue(requestedTab, out var constructor))
                return;
            controller = constructor();
            if (controller != null)
            {
                controller.EditingStatusChanged += configurationController_EditingStatusChanged;
                // Journal busy state drives the toolbar's journal waiting indicator. Every other
                // controller's busy state starts and stops the shared progress tracker.
                if (controller is IJournalsController)
                {
                    controller.InProgress.Subscribe(start => _toolbar.SetJournalWaiting(start));
                }
                else
                {
                    controller.InProgress.Subscribe(start =>
                    {
                        if (start)
                            _progressTracker.Start();
                        else
                            _progressTracker.Stop();
                    });
                }
                _controllers[requestedTab] = controller;
            }
        }

        private void finishConfigurationLoad()
        {
            // Only the first call does anything. A later tab selection does not load again.
            if (_configurationLoaded)
                return;
            _configurationLoaded = true;
            Log.Info("Configuration load finished.");
            // If the system tab was opened while loading, the current controller is started now.
            // This reaches insertNewDialog, which raises DialogOpened as well.
            if (_isSystemTabOpened)
                startOrResumeCurrentController();
        }

        /// <summary>
        /// Can the current user modify any of configuration parts?
        /// </summary>
        /// <returns>Editing mode</returns>
        public ConfigurationTabs GetAvailableTabs()
        {
            // System is always available. Example: with access granted, System becomes System |
            // Journal; without it, only System remains.
            var availableTabs = ConfigurationTabs.System;
            checkPermission(EFeatureAccess.Access, ConfigurationTabs.Journal, ref availableTabs);
            return availableTabs;
        }

        private static void checkPermission(EFeatureAccess featureAccess, ConfigurationTabs tabId, ref ConfigurationTabs availableTabs)
        {
            // Skips the security check when the tab is already in the set.
            if ((availableTabs & tabId) == tabId)
                return;
            if (SecurityPermissionChecker.CheckFeatureAccessForAnyDomain(featureAccess))
                availableTabs |= tabId;
        }

        /// <summary>
        /// Handles "switching">"entering" tab: sets new tab, loads controller/dialog builds processing sequence and runs it.
        /// </summary>
        private void toolbar_TabSelected(object sender, DataEventArgs<ConfigurationTabs> e)
        {
            // The outgoing tab is suspended before _currentTab changes. Suspending is null-safe,
            // so this also works when no controller exists yet.
            suspendConfigurationController(_currentTab);
            _currentTab = e.Data;
            if (!_configurationLoaded)
            {
                // On the first selection DialogOpening is raised at once, while loading and
                // DialogOpened run later through AsyncInvoke.
                CallHelper.Call(this, DialogOpening);
                CallHelper.AsyncInvoke(() =>
                {
                    tryLoadConfiguration();
                    onDialogOpened();
                }); // run in "UI" thread
            }
            else
                startOrResumeCurrentController();
        }

        private IConfigurationController createSystemJournalControllerWithDialog()
        {
            // A new journals service is created and registered for each Journal controller.
            // Dispose unregisters it.
            IJournalsService service = new DRAREREX.System.Configuration.Controllers.SystemJournal.JournalsService();
            ServiceLocator.RegisterInstance<IJournalsService>(service);
            var controller = _controllerFactory.CreateSystemJournalController(createSystemJournalDialog(), service);
            return controller;
        }

        private string[] getUserList()
        {
            try
            {
                // Sorted user names. Any exception gives an empty list.
                return _businessProvider.MainSecurityManager.Users.Select(o => o.Name).OrderBy(o => o).ToArray();
            }
            catch (Exception)
            {
                return Array.Empty<string>();
            }
        }
        private ISystemJournalView createSystemJournalDialog()
        {
            // getUserList is passed as a delegate, so the list is built whenever the dialog calls
            // it, not when the dialog is created.
            var dialog = _controlsFactory.CreateJournalsDialog(JOURNAL_SYSTEM_CONFIGURATION_DIALOG_SKIN, this.getUserList);
            return dialog;
        }
        private IConfigurationController createGeneralConfigurationControllerWithDialog()
        {
            var controller = _controllerFactory.CreateGeneralConfigurationController(createGeneralConfigurationDialog(), _videoControlsFactory, _controlsFactory);
            return controller;
        }

        private IGeneralConfigurationDialog createGeneralConfigurationDialog()
        {
            var dialog = _controlsFactory.CreateGeneralConfigurationDialog(GENERAL_CONFIGURATION_DIALOG_SKIN);
            return dialog;
        }

        /// <summary>
        /// Starts processing sequence of the currently selected tab
        /// </summary>
        private void startOrResumeCurrentController()
        {
            // The controller may be created here on first use. The method returns quietly if the
            // tab is None, unavailable or has no factory.
            ensureControllerForTab(_currentTab);
            var controller = getCurrentController();
            if (controller == null)
                return;
            insertNewDialog();
            //The unverasal steart point for all of configuration controllers
            if (!controller.IsStarted)
                controller.Start();
            else
                controller.Resume();

            // The panel is created hidden in getWinFormsPanel and only shown after start or
            // resume.
            controller.View.Control.Visible = true;
        }

        /// <summary>
        /// Gets WinForms panel for currently selected tab
        /// </summary>
        /// <returns>Current tab WinForms panel</returns>
        private IWinFormsControlAdapter<IConfigurationDialog> getWinFormsPanel()
        {
            var controller = getCurrentController();
            // Callers reach this only after a non-null current controller has been checked. The
            // Tag records the tab so insertNewDialog can tell whether the existing panel matches.
            var widget = _controlsFactory.CreateWinFormsControlAdapter(controller.View);
            widget.IsVisible = false;
            widget.Tag = controller.TabId;
            return widget;
        }

        private void configurationController_EditingStatusChanged(object sender, EventArgs e)
        {
            var controller = sender as IConfigurationController;

            // A sender that is not a configuration controller is logged and the status change is
            // ignored.
            if (controller == null)
            {
                Log.Error(string.Format("Invalid type of IConfigurationController.EditingStatusChanged event sender. It's expected {0}", typeof(IConfigurationController)));
                return;
            }

            var status = controller.EditingStatus;

            _toolbar.SetStatusForTab(controller.TabId, status);
        }

        private void insertNewDialog()
        {
            var currentPanel = _dialogContainer.Controls.FirstOrDefault() as IWinFormsControlAdapter<IConfigurationDialog>;

            // The panel is replaced only when the container is empty or holds another tab's panel.
            // Returning to the same tab reuses it.
            if (currentPanel == null || (ConfigurationTabs)currentPanel.Tag != _currentTab)
            {
                var newPanel = getWinFormsPanel();
                // Layout is suspended while the old panel is cleared and the new one is added and
                // pinned.
                newPanel.Adaptee.Control.SuspendLayout();
                _dialogContainer.Controls.Clear();
                _dialogContainer.Controls.Add(newPanel);

                // All four edges are pinned at offset 0, so the panel fills the container.
                _containerLayout.SetConstraint(Edge.Left, newPanel, 0, Edge.Left, _dialogContainer);
                _containerLayout.SetConstraint(Edge.Top, newPanel, 0, Edge.Top, _dialogContainer);
                _containerLayout.SetConstraint(Edge.Right, newPanel, 0, Edge.Right, _dialogContainer);
                _containerLayout.SetConstraint(Edge.Bottom, newPanel, 0, Edge.Bottom, _dialogContainer);

                // The container's layout is recomputed before the panel's own layout resumes and
                // it is repainted.
                _dialogContainer.InvalidateLayout();
                _dialogContainer.ValidateLayout();
                newPanel.Adaptee.Control.ResumeLayout();
                newPanel.Adaptee.Control.Refresh();
            }

            // Raised even when the panel was reused.
            onDialogOpened();
        }

        private void onDialogClosed()
        {
            CallHelper.Call(DialogClosed, this);
        }

        private void onDialogOpened()
        {
            CallHelper.Call(DialogOpened, this, new Pair<IConfigurationController, ConfigurationTabs>(getCurrentController(), this._currentTab));
        }

        private void suspendConfigurationController(ConfigurationTabs tab)
        {
            // Tabs with no controller are ignored.
            getController(tab)?.Suspend();
        }
        private IConfigurationController getController(ConfigurationTabs tab)
        {
            _controllers.TryGetValue(tab, out var controller);
            return controller;
        }
        private IConfigurationController getCurrentController() { return getController(_currentTab); }
        private static void stopController(IController controller) { controller?.Stop(); }
        #endregion Methods
    }
}
