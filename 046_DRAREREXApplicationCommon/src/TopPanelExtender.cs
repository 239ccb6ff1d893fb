/*
 * Builds and wires the panel strip at the top of a main TemplateForm. The strip is a top panel
 * holding a tabbed toolbar with a layouts tab and a system tab, plus critical-error, notification,
 * import, export, auto-layout and save-info panels stacked beneath it. Extend must run once: it
 * creates the controls and their controllers, registers several of them with the ServiceLocator,
 * and subscribes to host integrity changes. The form's Load event then starts the layout and
 * camera selectors. Panel visibility changes restack the panels and re-anchor registered widgets,
 * and tab visibility is recomputed from permissions and device presence. Dispose releases the
 * subscriptions, handlers and registrations.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Windows.Forms;
using DynamicData;
using DynamicData.Binding;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.BusinessLayer.Contracts.Configurator;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.Contracts.Security;
using DRAREREX.BusinessLayer.Model;
using DRAREREX.BusinessLayer.Utility;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.BaseUtils.WindowsRegistry;
using DRAREREX.Framework.UI.Component;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.Controllers;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.AutoLayoutPanel;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Export;
using DRAREREX.Framework.UI.Contracts.GraphicControls.NotificationPanel;
using DRAREREX.Framework.UI.Contracts.GraphicControls.SaveInfoPanel;
using DRAREREX.Framework.UI.Contracts.GraphicControls.SideToolbar;
using DRAREREX.Framework.UI.Contracts.GraphicControls.SystemToolbar;
using DRAREREX.Framework.UI.Contracts.GraphicControls.TabbedToolbar;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.Contracts.TopPanel;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.JournalSystemDialog;
using DRAREREX.Framework.UI.Contracts.Zoom;
using DRAREREX.Framework.UI.Controllers;
using DRAREREX.Framework.UI.GraphicControls;
using DRAREREX.Framework.UI.GraphicControls.CustomUIA;
using DRAREREX.Framework.UI.GraphicControls.TabbedToolbar;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.Framework.UI.Layouts.Springs;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.Contracts;
using DRAREREX.Framework.Utility.CustomUIA;
using DRAREREX.Framework.Utility.DependencyInjector;
using DRAREREX.System.Configuration.Controllers;
using DRAREREX.System.ControlPanel.Contracts.Controls.LayoutingPanel;
using DRAREREX.System.ControlPanel.Contracts.Controls.SystemToolbar;
using DRAREREX.System.Video.Contracts.Controllers;
using DRAREREX.System.Video.Contracts.Controllers.Monitor;
using DRAREREX.System.Video.Contracts.Controls.Monitor;
using DRAREREX.System.Video.Contracts.Model;
using DRAREREX.System.Video.Controllers;
using DRAREREX.System.Video.Controllers.CameraSelector;
using DRAREREX.System.Video.Controls.Monitor;
using DRAREREX.System.Video.Factories.Contracts;
using garvito.ngp.BusinessLayer;
using SDK = Norvivio.Bl.Security;
using SDKDomain = Norvivio.Bl.Domain;

namespace DRAREREX.Application.Common
{
	public partial class TopPanelExtender : IFormExtender, IDisposable, IUIAHelpTextSupport
	{
		/// <summary>
		/// Id returned by TopTabbedToolbar.AddTab in createTopTabbedToolbar; tab selection events
		/// and OpenLayoutTab compare against or pass this value.
		/// </summary>
		public int LayoutsTabId { get; private set; }

		public int SystemTabId { get; private set; }

		/// <summary>
		/// createTopTabbedToolbar sets this to -1, and showTabsAccordingToPermissions treats -1 as
		/// "no search tab" and skips it.
		/// </summary>
		public int SearchTabId { get; private set; }

		/// <summary>
		/// Skin identifiers handed to the control factory and the tabbed toolbar; the notification
		/// panel and the critical error panel are both created with NOTIFICATION_PANEL_SKIN_ID.
		/// </summary>
		public const string NOTIFICATION_PANEL_SKIN_ID = "{6E39FE8F-7133-496e-BD95-3D24AB999999}";
		public const string SYSTEM_TOOLBAR_SKIN_ID = "{CCFFD766-670C-4a22-A6BB-8D278FAF11F6}";
		public const string SEARCH_TOOLBAR_SKIN_ID = "{B46165F8-A7A2-47A7-BDA3-2B78628B1FA8}";
		public const string TAB_SYSTEM_SKIN_ID = "{D5F60FB8-8A8A-46e1-A8B1-AE7F9C77C3F1}";
		public const string TAB_SEARCH_SKIN_ID = "{2988A6F3-926A-4A43-8782-390AB40E0838}";
		public const string TAB_USER_LAYOUTS_SKIN_ID = "{493A1599-79C5-4c2c-89FA-350FC6EB8344}";
		public const string SYSTEM_PANEL_SKIN_ID = "{BB236BFD-CF0B-4dfc-A7DF-4D6733043D67}";
		public const string SEARCH_PANEL_SKIN_ID = "{42BEBD9F-ECC0-4833-BBD0-A2FA657B00A1}";
		public const string USER_LAYOUTS_PANEL_SKIN_ID = "{E29B965F-3BC3-41bc-B29E-8C57E95AD54E}";
		/// <summary>
		/// Holds the NewIndex of the last tab selection event and starts at 0;
		/// updateTopPanelMonitoringState and changeTabs read it.
		/// </summary>
		private int _selectedTabId;

		/// <summary>
		/// Services not passed as arguments are resolved from the ServiceLocator. The main
		/// configuration and security managers are cached here so rootCollection_MainRootChanged
		/// can later move handlers from them. No controls are created here; that happens in Extend.
		/// </summary>
		public TopPanelExtender(IFrameTimer animationTimer, IVideoMonitorModelProxy model,
			IUIControlsFactory controlsFactory, IVideoControlsFactory videoControlsFactory)
		{
			_model = model.ArgumentNotNull(nameof(model));
			_animationTimer = animationTimer.ArgumentNotNull("timer");
			ControlsFactory = controlsFactory.ArgumentNotNull(nameof(controlsFactory));
			_videoControlsFactory = videoControlsFactory.ArgumentNotNull(nameof(videoControlsFactory));
			_businessProvider = ServiceLocator.GetInstance<IBusinessLayerProvider>()
				.ArgumentNotNull("BusinessProvider");
			_applicationEnvironment = ServiceLocator.GetInstance<IApplicationEnvironment>()
				.ArgumentNotNull("applicationEnvironment");
			_configurationStorage = ServiceLocator.GetInstance<ConfigurationStorage>()
				.ArgumentNotNull("configurationStorage");

			_configurationManager = _businessProvider.MainConfigurationManager;
			_securityManager = _businessProvider.MainSecurityManager;
			// Read once; it decides whether the pinned state is restored in initializeFormControls
			// and whether it is saved in Dispose.
			_isVideoWallModeEnabled = _businessProvider.MainConfigurationManager.UIOptions.UseVideoWallModeOnMainMonitor;

			// Only configuration changes are hooked here. SecurityConfigurationChanged is hooked
			// in form_Load, and rootCollection_MainRootChanged moves both handlers to the new main
			// managers.
			_configurationManager.ConfigurationChanged += configurationManager_ConfigurationChanged;
			_businessProvider.RootCollection.MainRootChanged += rootCollection_MainRootChanged;

			// The tracker is disposed together with the subscriptions when _cleanup is disposed.
			_cleanup.Add(_progressTracker);
			// For every root, this watches units of the device, node and ACFA types. Only
			// additions and removals count, and a burst of them is throttled until one second
			// passes with no change before the handler runs on the main thread. SubscribeMany
			// drops a root's inner subscription when that root leaves the collection.
			_cleanup.Add(_businessProvider.RootCollection.Roots.Connect()
				.SubscribeMany((root) => root.ConfigurationService.All
					.Connect(unit => unit.Type == UnitType.DeviceIpint || unit.Type == UnitType.Node ||
									 unit.Type == UnitType.ACFA)
					.WhereReasonsAre(ChangeReason.Add, ChangeReason.Remove)
					.Throttle(TimeSpan.FromMilliseconds(1000))
					.ObserveOnMain()
					.Subscribe(_ =>
					{
						// The first notification sets _isDevicesLoaded and runs applyPermissions,
						// which returns early until this flag is set. Later notifications only
						// refresh tab visibility, which depends on anyDevice.
						var oldIsDeviceLoaded = _isDevicesLoaded;
						_isDevicesLoaded = true;
						if (!oldIsDeviceLoaded)
						{
							applyPermissions();
						}
						else
						{
							showTabsAccordingToPermissions();
						}
					}))
				.Subscribe()
			);

			// Maps each widget registered through SetWidgetConstraints to the layout that
			// updateTopPanelConstraints re-anchors it in.
			_widgetConstraints = new Dictionary<IWidget, SpringLayout>();
		}

		/// <summary>
		/// Scans every root, collecting the names of nodes whose host state is not trusted and
		/// keeping the largest access level value seen. For admins, Block is lowered to Warning
		/// first. A non-admin facing Block is logged off with the message. Otherwise the critical
		/// error panel shows the message when the rule allows it. When there is no error, or the
		/// panel was not used, a visible panel is hidden and its text cleared.
		/// </summary>
		private void checkSystemIntegrity()
		{
			var isAdmin = _businessProvider.MainSecurityManager.CurrentUser.Roles.Any(r => r.IsUnrestricted);
			// Starts at the enum default. With no roots it stays there and untrusted stays empty,
			// so the method only clears the panel.
			SystemIntegrityAccessLevel accessLevel = default;
			var untrusted = new List<string>();
			var roots = _businessProvider.RootCollection.Roots;
			foreach (var root in roots)
			{
				var rootAccessLevel = root.SecurityManager.SecurityPolicy.Value.SystemIntegrityAccessLevel;
				// Example: an admin with two roots at Block and Warning sees both treated as
				// Warning, so accessLevel ends as Warning and the panel is shown instead of
				// logging off.
				if (isAdmin && rootAccessLevel == SystemIntegrityAccessLevel.Block)
				{
					rootAccessLevel = SystemIntegrityAccessLevel.Warning;
				}

				if (rootAccessLevel > accessLevel)
				{
					accessLevel = rootAccessLevel;
				}

				// Nodes with no PlatformInfo are skipped rather than counted as untrusted.
				untrusted.AddRange(root.DomainComponentCollections.Nodes.Items
					.Where(node => node.PlatformInfo != null && node.PlatformInfo.HostState.State != SDKDomain.ESystemIntegrityState.EG_HOST_TRUSTED)
					.Select(node => node.Name));
			}

			var hasError = untrusted.Any();
			var err = true;
			if (hasError)
			{
				// Example: untrusted nodes A and B give "A,B", which is put into the localized
				// host-status text and followed by the localized name of the untrusted state.
				var text = string.Join(",", untrusted);
				var msg = string.Format(StringResources.ConnectionForm_SystemIntegrityHostStatus, text) + " " + IntegrityInfo.LocalizedName(SDKDomain.ESystemIntegrityState.EG_HOST_UNTRUSTED);
				if (!isAdmin && accessLevel == SystemIntegrityAccessLevel.Block)
				{
					Log.Error("Host status check failed: {0}. Logout!", text);
					CallHelper.Call(LogoffRequested, this, msg);
				}
				else
				{
					// The panel shows for Warning with any user, and for Allow only with an admin;
					// a non-admin at Allow gets no panel.
					_criticalErrorPanel.IsVisible = (accessLevel == SystemIntegrityAccessLevel.Allow && isAdmin) || accessLevel == SystemIntegrityAccessLevel.Warning;
					if (_criticalErrorPanel.IsVisible)
					{
						err = false;
						_criticalErrorPanel.Message = msg;
						Log.Warn("Host status check: {0}", msg);
					}
				}
			}

			// err stays true unless the panel just received a message. This covers no untrusted
			// hosts, the logoff branch, and a hidden panel, so a panel left visible from an
			// earlier check is cleared.
			if (_criticalErrorPanel.IsVisible && err)
			{
				_criticalErrorPanel.IsVisible = false;
				_criticalErrorPanel.Message = string.Empty;
			}
		}

		/// <summary>
		/// Raised at the end of every updateTopPanelConstraints call, including when no widgets are
		/// registered.
		/// </summary>
		public event EventHandler ConstraintsChanged;

		/// <summary>
		/// Forwarded from the SkinApplied event of every panel created in initializeFormControls.
		/// </summary>
		public event EventHandler SkinApplied;

		public ISaveInfoPanel SaveInfoPanel { get; private set; }

		public IAutoLayoutPanel AutoLayoutPanel { get; private set; }

		public IExportPanel ExportPanel { get; private set; }

		public IImportPanel ImportPanel { get; private set; }

		/// <summary>
		/// Must be assigned before the form's Load event: form_Load subscribes to its
		/// EditingModeChanged and Dispose unsubscribes.
		/// </summary>
		public IMonitorController MonitorController { get; set; }

		public IUIControlsFactory ControlsFactory { get; private set; }

		public ITabbedToolbar TopTabbedToolbar { get; private set; }

		public ILayoutingPanel LayoutingPanel { get; private set; }

		public IExportPanelController ExportPanelController { get; private set; }

		public IImportPanelController ImportPanelController { get; private set; }

		/// <summary>
		/// Raised with the integrity message from checkSystemIntegrity, or with an empty string
		/// when the system toolbar's exit command fires.
		/// </summary>
		public event DataEventHandler<string> LogoffRequested;

		public event EventHandler ChangePasswordRequested;

		public ISystemToolbar SystemToolbar { get; private set; }

		public BoardSelectorController BoardSelectorController { get; private set; }

		/// <summary>
		/// The setter hands the search fragments controller to the camera selector, which exists
		/// only after Extend, so assign this after Extend. form_Load reads the monitor and desktop
		/// layout controllers from it.
		/// </summary>
		public MainFormControllerManager MainControllerManager
		{
			get { return _mainControllerManager; }
			set
			{
				_mainControllerManager = value;
				_cameraSelectorController.SearchFragmentsController = value.SearchFragmentsController;
			}
		}

		public ILayoutSelectorController LayoutSelectorController
		{
			get { return _layoutSelectorController; }
		}

		public ISystemToolbarController SystemToolbarController { get; private set; }

		public Controllers.TopPanelController TopPanelController { get; private set; }
		public ITopPanel TopPanel { get; private set; }

		/// <summary>
		/// Forwards to TopPanel; applyPermissions writes it from the same check it uses for the
		/// form's minimize and maximize boxes.
		/// </summary>
		public bool CanMinimizeButtonBeVisible
		{
			get { return TopPanel.CanMinimize; }
			set { TopPanel.CanMinimize = value; }
		}

		/// <summary>
		/// Both events forward to the camera selector controller, so subscribers must attach after
		/// Extend has created it.
		/// </summary>
		public event DataEventHandler<ICameraAdapter> CameraSelected
		{
			add { _cameraSelectorController.CameraSelected += value; }
			remove { _cameraSelectorController.CameraSelected -= value; }
		}

		public event EventHandler ExpandSelectedChannelRequest
		{
			add { _cameraSelectorController.ExpandSelectedChannelRequest += value; }
			remove { _cameraSelectorController.ExpandSelectedChannelRequest -= value; }
		}

		/// <summary>
		/// A second call logs a failure and returns the form untouched. The order matters: the
		/// controls are created before they are added and constrained, and the controllers are
		/// created after the controls they wrap.
		/// </summary>
		public TemplateForm Extend(TemplateForm form)
		{
			if (_form != null)
			{
				Guard.LogAndFail("Attempt to call the Extend method for the second time.");
				return form;
			}

			_form = form.ArgumentNotNull(nameof(form));

			// Uses the first IVideoMonitorView among the root pane's children, or null if there is
			// none. The top panel controller and both selector controllers receive it.
			var videoMonitorView = form
				.RootPane
				.Controls
				.OfType<IVideoMonitorView>()
				.FirstOrDefault();
			initializeFormControls(videoMonitorView);

			_form.AddControls(AutoLayoutPanel, SaveInfoPanel, ExportPanel, ImportPanel, _notificationPanel, _criticalErrorPanel,
				TopPanel);

			// The animation settings are read once here; later UI configuration changes update
			// only the smooth-motion flag, through onConfigurationChanged.
			var enableAnimation = _businessProvider.MainConfigurationManager.UIOptions.IsSmoothMotionAllowed;
			var topPanelAnimationTime = _configurationStorage.TopToolbarAnimationTime;
			var topPanelHideDelay = _configurationStorage.TopToolbarHideDelay;
			TopPanelController = new Controllers.TopPanelController(videoMonitorView, ControlsFactory.LayerFactory, TopPanel,
				enableAnimation, topPanelAnimationTime, topPanelHideDelay);
			// The three selector drop-downs are registered as dependents of the top panel
			// controller; Dispose removes the same three.
			TopPanelController.AddDependedDropDownPanel(_layoutSelectorController);
			TopPanelController.AddDependedDropDownPanel(_folderSelectorController);
			TopPanelController.AddDependedDropDownPanel(_cameraSelectorController);

			_autoLayoutPanelController = new AutoLayoutPanelController(AutoLayoutPanel);

			ExportPanelController = new ExportPanelController(ExportPanel);
			// Registered so other code can resolve the export and import controllers; Dispose
			// unregisters both.
			ServiceLocator.RegisterInstance(ExportPanelController);

			ImportPanelController = new ImportPanelController(ImportPanel);
			ServiceLocator.RegisterInstance(ImportPanelController);

			// Applies the initial stacking before any visibility event has fired.
			setFormControlsConstraint();

			initializeNotificationPanelManager();

			// Makes the critical error panel's height equal to its PanelHeight while keeping its
			// width.
			_criticalErrorPanel.Size = new Size(_criticalErrorPanel.Width, _criticalErrorPanel.PanelHeight);

			// For each root, any node change recomputes the names of untrusted nodes. An unchanged
			// set is skipped regardless of order, so ["A","B"] followed by ["B","A"] does not
			// fire. Otherwise checkSystemIntegrity runs on the main thread and re-scans all roots,
			// not just the one that changed.
			_cleanup.Add(_businessProvider.RootCollection.Roots.Connect()
				.SubscribeMany((root) => root.DomainComponentCollections.Nodes
					.Connect()
					.QueryWhenChanged(query => query.Items
						.Where(node => node.PlatformInfo != null && node.PlatformInfo.HostState.State != SDKDomain.ESystemIntegrityState.EG_HOST_TRUSTED)
						.Select(node => node.Name).ToArray())
					.DistinctUntilChanged(new ExpressionEqualityComparer<string[]>(
						(x, y) => x.CollectionEqualsWithoutOrder(y)))
					.ObserveOnMain()
					.Subscribe(_ =>
					{
						checkSystemIntegrity();
					})
				)
				.Subscribe()
			);

			// The minimize-to-tray handler is attached only where the environment supports a tray
			// icon.
			if (_applicationEnvironment.IsTrayIconSupported)
			{
				TopPanel.MinimizeToTrayRequested += topPanel_MinimizeToTrayRequested;
			}


			_form.Load += form_Load;
			_autoLayoutPanelController.OpenLayoutRequested += autoLayoutPanelController_OpenLayoutRequested;

			return form;
		}

		/// <summary>
		/// Restores the zoom toggles from the stored previous layout of the given monitor; if no
		/// data is stored for it, nothing changes. Exactly one of the first three buttons is turned
		/// on to match ZoomStep, and the fourth is always turned off.
		/// </summary>
		private void autoLayoutPanelController_OpenLayoutRequested(object sender, RestoreLayoutEventArgs e)
		{
				PreviousLayoutData data;
			if (!AutoLayoutPanel.PreviousLayoutsData.TryGetValue(e.MonitorNumber,
				out data))
			{
				return;
			}
			LayoutingPanel.Zoom1Button.IsToggleOn = data.ZoomStep == ZoomStep.None;
			LayoutingPanel.Zoom2Button.IsToggleOn = data.ZoomStep == ZoomStep.ZoomFirst;
			LayoutingPanel.Zoom3Button.IsToggleOn = data.ZoomStep == ZoomStep.ZoomSecond;
			LayoutingPanel.Zoom4Button.IsToggleOn = false;
		}

		/// <summary>
		/// Video monitor views are ignored. A widget is registered once; a repeated call keeps the
		/// first layout but still re-anchors every registered widget.
		/// </summary>
		public void SetWidgetConstraints(SpringLayout layout, IWidget widget)
		{
			if (widget is IVideoMonitorView)
				return;

			if (!_widgetConstraints.ContainsKey(widget))
			{
				_widgetConstraints.Add(widget, layout);
			}

			updateTopPanelConstraints();
		}

		private bool isRightSidePanel(IWidget widget)
		{
			var panel = widget as ISideToolbar;
			return panel != null && panel.IsPanelAdded(SidePanelsType.ArchivePanel);
		}

		private bool isLeftSidePanel(IWidget widget)
		{
			var panel = widget as ISideToolbar;
			return panel != null && panel.IsPanelAdded(SidePanelsType.ObjectTreePanel);
		}

		/// <summary>
		/// Does nothing until a device notification has set _isDevicesLoaded. The layouts
		/// permission is checked across all domains. The form's minimize and maximize boxes follow
		/// the same result as the top panel's minimize button.
		/// </summary>
		private void applyPermissions()
		{
			if (!_isDevicesLoaded)
			{
				return;
			}

			_allowLayoutsTab = SecurityPermissionChecker.CheckFeatureAccessForAnyDomain(SDK.EFeatureAccess.EFA_EditLayouts);

			showTabsAccordingToPermissions();
			_cameraSelectorController.CanDragDropCamera = checkCanDragDropCamera();

			var canMinimizeButtonBeVisible = getMinimizeButtonBeVisible();
			CanMinimizeButtonBeVisible = canMinimizeButtonBeVisible;
			_form.MinimizeBox = canMinimizeButtonBeVisible;
			_form.MaximizeBox = canMinimizeButtonBeVisible;
		}

		/// <summary>
		/// Requires Extend to have run. The controller applies the pinned state, and then
		/// monitoring mode is recomputed.
		/// </summary>
		public void InitTopPanelPinnedState(bool topPanelPinnedState)
		{
			TopPanel.Pinned = topPanelPinnedState;
			TopPanelController.InitPinnedState();

			updateTopPanelMonitoringState();
		}

		public void AddDependedDropDownPanel(IDropDownPanelController dropDownPanelController)
		{
			TopPanelController.AddDependedDropDownPanel(dropDownPanelController);
		}

		/// <summary>
		/// The folder selector is passed along so the camera selector can work with it together
		/// with the object tree.
		/// </summary>
		public void AddDependedObjectTreePanel(IObjectTreePanel objectTreePanel)
		{
			_cameraSelectorController.AddDependedObjectTreePanel(objectTreePanel, _folderSelectorController);
			LayoutingPanel.AddDependedObjectTreePanel(objectTreePanel);
		}

		public void OpenLayoutTab()
		{
			TopTabbedToolbar.OpenTab(LayoutsTabId);
		}

		/// <summary>
		/// The IsDisposed check makes a second call a no-op. Subscriptions go first, so no
		/// throttled or integrity callback runs during teardown. The rest assumes Extend has run
		/// and MonitorController is set.
		/// </summary>
		public void Dispose()
		{
			if (_cleanup.IsDisposed)
			{
				return;
			}

			_cleanup.Dispose();

			ServiceLocator.UnregisterAndDispose(ExportPanelController);
			ExportPanelController.Dispose();

			ServiceLocator.UnregisterAndDispose(ImportPanelController);

			TopPanelController.RemoveDependedDropDownPanel(_layoutSelectorController);
			TopPanelController.RemoveDependedDropDownPanel(_folderSelectorController);
			TopPanelController.RemoveDependedDropDownPanel(_cameraSelectorController);
			// Saves the pinned state for the next initializeFormControls, except in video wall
			// mode, where it was never restored.
			if (!_isVideoWallModeEnabled)
			{
				_configurationStorage.IsTopToolbarPinned = TopPanel.Pinned;
			}

			TopPanelController.Dispose();
			TopPanelController = null;
			_saveInfoPanelController.Dispose();
			_autoLayoutPanelController.Dispose();

			_form.Load -= form_Load;
			SystemToolbarController.Dispose();

			MonitorController.EditingModeChanged -= monitorController_EditingModeChanged;

			_layoutSelectorController.Stop();
			_layoutSelectorController.Dispose();

			_cameraSelectorController.Stop();

			_businessProvider.RootCollection.MainRootChanged -= rootCollection_MainRootChanged;
			_configurationManager.ConfigurationChanged -= configurationManager_ConfigurationChanged;
			_securityManager.SecurityConfigurationChanged -= securityManager_ConfigurationChanged;

			ServiceLocator.UnregisterAndDispose(_notificationPanelManager);
			ServiceLocator.UnregisterInstance(SystemToolbar);
		}

		/// <summary>
		/// TopPanel is created first because most of the other panels take its Layer. Each panel
		/// hooks SkinApplied and VisibleChanged, so showing or hiding any of them restacks the
		/// strip.
		/// </summary>
		private void initializeFormControls(IVideoMonitorView videoMonitorView)
		{
			// A pinned state is restored only outside video wall mode.
			TopPanel = ControlsFactory.CreateTopPanel(!_isVideoWallModeEnabled && _configurationStorage.IsTopToolbarPinned);
			TopPanel.CanMinimize = getMinimizeButtonBeVisible();
			TopPanel.SkinApplied += panels_SkinApplied;
			TopPanel.PinnedStateChanged += topPanel_PinnedStateChanged;
			TopPanel.VisibleChanged += extendedPanelsVisibilityChanged;
			TopPanel.Layer = ControlsFactory.LayerFactory.GetBackgroundLayer();
			// When custom UI Automation is enabled in the registry, the top panel's provider
			// receives a reference to this extender.
			if (RegistryHelper.IsEnableCustomUIA())
			{
				if (TopPanel.UIAProvider is TopPanel_UIAProvider topPanelUiaProvider)
				{
					topPanelUiaProvider.ExtenderClass = this;
				}
			}

			// The toolbar must exist before initLayoutingPanel and initSystemPanel, which place
			// their content into its tabs by id.
			createTopTabbedToolbar(ControlsFactory);
			TopPanel.TabbedToolbar = TopTabbedToolbar;

			_notificationPanel = ControlsFactory.CreateNotificationPanel(NOTIFICATION_PANEL_SKIN_ID);
			_notificationPanel.SkinApplied += panels_SkinApplied;
			_notificationPanel.VisibleChanged += extendedPanelsVisibilityChanged;
			_notificationPanel.Layer = TopPanel.Layer;
			_notificationPanel.GoJournalRequested += notificationPanel_GoJournalRequested;

			// Uses the same factory call and skin as the notification panel, but it gets no
			// journal handler and is not given to NotificationPanelManager; only
			// checkSystemIntegrity sets its text and visibility.
			_criticalErrorPanel = ControlsFactory.CreateNotificationPanel(NOTIFICATION_PANEL_SKIN_ID);
			_criticalErrorPanel.SkinApplied += panels_SkinApplied;
			_criticalErrorPanel.VisibleChanged += extendedPanelsVisibilityChanged;
			_criticalErrorPanel.Layer = TopPanel.Layer;

			ImportPanel = ControlsFactory.CreateArchiveImportPanel();
			ImportPanel.SkinApplied += panels_SkinApplied;
			ImportPanel.VisibleChanged += extendedPanelsVisibilityChanged;
			ImportPanel.Layer = TopPanel.Layer;

			ExportPanel = ControlsFactory.CreateArchiveExportPanel();
			ExportPanel.SkinApplied += panels_SkinApplied;
			ExportPanel.VisibleChanged += extendedPanelsVisibilityChanged;
			ExportPanel.Layer = TopPanel.Layer;

			SaveInfoPanel = ControlsFactory.CreateSaveInfoPanel();
			SaveInfoPanel.SkinApplied += panels_SkinApplied;
			SaveInfoPanel.VisibleChanged += extendedPanelsVisibilityChanged;
			// Higher preview (first monitor fullscreen) than BlinkingFrameWidget (mask change on alarm), lower than PopupWindow.
			SaveInfoPanel.Layer = ControlsFactory.LayerFactory.GetTopLayer();
			SaveInfoPanel.ZOrder = 10;

			AutoLayoutPanel = ControlsFactory.CreateAutoLayoutPanel();
			AutoLayoutPanel.SkinApplied += panels_SkinApplied;
			AutoLayoutPanel.VisibleChanged += extendedPanelsVisibilityChanged;
			AutoLayoutPanel.Layer = ControlsFactory.LayerFactory.GetTopLayer();

			initLayoutingPanel(videoMonitorView);
			initSystemPanel();
		}

		/// <summary>
		/// Both conditions must hold: the minimize feature right in the main domain, and a native
		/// shell.
		/// </summary>
		private bool getMinimizeButtonBeVisible()
		{
			return SecurityPermissionChecker.CheckFeatureAccessForMainDomain(SDK.EFeatureAccess.EFA_MainMinimizeClientRight)
				   && ShellManager.IsUsingNativeShell;
		}

		private void panels_SkinApplied(object sender, EventArgs e)
		{
			onSkinApplied();
		}

		private void onSkinApplied()
		{
			CallHelper.Call(SkinApplied, this);
		}

		/// <summary>
		/// Any panel showing or hiding restacks the form's panels, then re-anchors the registered
		/// widgets to the new lowest panel.
		/// </summary>
		private void extendedPanelsVisibilityChanged(object sender, EventArgs e)
		{
			setFormControlsConstraint();
			updateTopPanelConstraints();
		}

		/// <summary>
		/// Panels are placed in a fixed order: top, critical error, notification, import, export,
		/// auto layout, save info. Each visible panel's first constraint refers, with offset -1, to
		/// the previously placed visible panel's TOP, or to the root pane's LEFT if none is visible
		/// yet. Hidden panels are skipped: with only TopPanel and ExportPanel visible, ExportPanel
		/// chains straight to TopPanel. Right and bottom always follow the root pane.
		/// </summary>
		private void setFormControlsConstraint()
		{
			Edge edge = Edge.LEFT;
			IWidget targetControl = _form.RootPane;
			// Panels have to be added from top to bottom starting from rootPane
			if (TopPanel.IsVisible)
			{
				// TopPanel is a special case. When visible it's bounds are equal to rootPane's bounds, just top height is
				// chacked and updated to the PanelHeight
				_form.RootLayout.SetConstraint(Edge.LEFT, TopPanel, 0, Edge.LEFT, _form.RootPane);
				_form.RootLayout.SetConstraint(Edge.RIGHT, TopPanel, 0, Edge.RIGHT, _form.RootPane);
				_form.RootLayout.SetConstraint(Edge.BOTTOM, TopPanel, 0, Edge.BOTTOM, _form.RootPane);
				targetControl = TopPanel;
				edge = Edge.TOP;
			}

			if (_criticalErrorPanel.IsVisible)
			{
				_form.RootLayout.SetConstraint(Edge.LEFT, _criticalErrorPanel, -1, edge, targetControl);
				_form.RootLayout.SetConstraint(Edge.RIGHT, _criticalErrorPanel, 0, Edge.RIGHT, _form.RootPane);
				_form.RootLayout.SetConstraint(Edge.BOTTOM, _criticalErrorPanel, 0, Edge.BOTTOM, _form.RootPane);
				targetControl = _criticalErrorPanel;
				edge = Edge.TOP;
			}

			if (_notificationPanel.IsVisible)
			{
				_form.RootLayout.SetConstraint(Edge.LEFT, _notificationPanel, -1, edge, targetControl);
				_form.RootLayout.SetConstraint(Edge.RIGHT, _notificationPanel, 0, Edge.RIGHT, _form.RootPane);
				_form.RootLayout.SetConstraint(Edge.BOTTOM, _notificationPanel, 0, Edge.BOTTOM, _form.RootPane);
				targetControl = _notificationPanel;
				edge = Edge.TOP;
			}

			if (ImportPanel.IsVisible)
			{
				_form.RootLayout.SetConstraint(Edge.LEFT, ImportPanel, -1, edge, targetControl);
				_form.RootLayout.SetConstraint(Edge.RIGHT, ImportPanel, 0, Edge.RIGHT, _form.RootPane);
				_form.RootLayout.SetConstraint(Edge.BOTTOM, ImportPanel, 0, Edge.BOTTOM, _form.RootPane);
				targetControl = ImportPanel;
				edge = Edge.TOP;
			}

			if (ExportPanel.IsVisible)
			{
				_form.RootLayout.SetConstraint(Edge.LEFT, ExportPanel, -1, edge, targetControl);
				_form.RootLayout.SetConstraint(Edge.RIGHT, ExportPanel, 0, Edge.RIGHT, _form.RootPane);
				_form.RootLayout.SetConstraint(Edge.BOTTOM, ExportPanel, 0, Edge.BOTTOM, _form.RootPane);
				targetControl = ExportPanel;
				edge = Edge.TOP;
			}

			if (AutoLayoutPanel.IsVisible)
			{
				_form.RootLayout.SetConstraint(Edge.LEFT, AutoLayoutPanel, -1, edge, targetControl);
				_form.RootLayout.SetConstraint(Edge.RIGHT, AutoLayoutPanel, 0, Edge.RIGHT, _form.RootPane);
				_form.RootLayout.SetConstraint(Edge.BOTTOM, AutoLayoutPanel, 0, Edge.BOTTOM, _form.RootPane);
				targetControl = AutoLayoutPanel;
				edge = Edge.TOP;
			}

			// SaveInfoPanel is last and never becomes a target, so GetConstraintControl leaves it
			// out as well.
			if (SaveInfoPanel.IsVisible)
			{
				_form.RootLayout.SetConstraint(Edge.LEFT, SaveInfoPanel, -1, edge, targetControl);
				_form.RootLayout.SetConstraint(Edge.RIGHT, SaveInfoPanel, 0, Edge.RIGHT, _form.RootPane);
				_form.RootLayout.SetConstraint(Edge.BOTTOM, SaveInfoPanel, 0, Edge.BOTTOM, _form.RootPane);
			}
		}

		/// <summary>
		/// Registered as INotificationPanelManager so other code can resolve it; Dispose
		/// unregisters and disposes it.
		/// </summary>
		private void initializeNotificationPanelManager()
		{
			_notificationPanelManager = new NotificationPanelManager(_animationTimer, _notificationPanel,
				_businessProvider.RootCollection);
			ServiceLocator.RegisterInstance<INotificationPanelManager>(_notificationPanelManager);
		}

		/// <summary>
		/// Before Extend has built the panels, the size comes back unchanged. Afterwards, the
		/// PanelHeight of six panels is subtracted whether or not they are visible. Example: a
		/// height of 600, a top panel of 100 and five panels of 20 gives 400; if the total exceeds
		/// the height, the result is clamped to 0.
		/// </summary>
		public Size UpdateVideoMonitorMinSize(Size size)
		{
			if (TopPanel != null &&
				_criticalErrorPanel != null &&
				_notificationPanel != null &&
				ImportPanel != null &&
				ExportPanel != null &&
				AutoLayoutPanel != null)
			{
				var height = size.Height - TopPanel.PanelHeight - _criticalErrorPanel.PanelHeight - _notificationPanel.PanelHeight - ImportPanel.PanelHeight -
							 ExportPanel.PanelHeight - AutoLayoutPanel.PanelHeight;
				size.Height = Math.Max(0, height);
			}

			return size;
		}

		/// <summary>
		/// The layouting panel becomes the layouts tab's content, and each selector controller is
		/// built around one of its views. The folder selector is created first because the layout
		/// selector takes it in its constructor.
		/// </summary>
		private void initLayoutingPanel(IVideoMonitorView videoMonitorView)
		{
			LayoutingPanel = new DRAREREX.System.ControlPanel.Controls.LayoutingPanel.LayoutingPanel(
				ControlsFactory,
				_videoControlsFactory,
				ControlsFactory.CreateGraphicControlRenderer(),
				TopPanel);

			TopTabbedToolbar.GetTabPanel(LayoutsTabId).ContentPanel = LayoutingPanel;

			BoardSelectorController = new BoardSelectorController(LayoutingPanel.BoardSelectorView);

			_folderSelectorController = new FolderSelectorController(LayoutingPanel.FolderSelectorView, _businessProvider);

			_cameraSelectorController = new CameraSelectorController(_businessProvider,
				videoMonitorView,
				LayoutingPanel.CameraSelectorView,
				_model);

			_layoutSelectorController = new LayoutSelectorController(
				_businessProvider,
				ControlsFactory,
				LayoutingPanel.LayoutSelectorPresenter,
				LayoutingPanel.LayoutSelectorView,
				_folderSelectorController,
				videoMonitorView);
		}

		/// <summary>
		/// One ProgressTracker is shared by the configuration controller factory and the toolbar
		/// controller, and every value it emits sets the toolbar's loading state on the main
		/// thread. Opening a dialog suspends the camera selector, and closing it resumes the
		/// selector.
		/// </summary>
		private void initSystemPanel()
		{
			_saveInfoPanelController = new SaveInfoPanelController(SaveInfoPanel);

			SystemToolbar = ControlsFactory.CreateSystemToolbar(SYSTEM_TOOLBAR_SKIN_ID);
			ServiceLocator.RegisterInstance(SystemToolbar);
			_cleanup.Add(_progressTracker.ObserveOnMain().Subscribe(start =>
			{
				SystemToolbar.SetLoadingState(start);
			}));

			SystemToolbarController = new DRAREREX.System.ControlPanel.Controllers.SystemToolbar.SystemToolbarController(
				SystemToolbar,
				ControlsFactory,
				_videoControlsFactory,
				_businessProvider,
				new ConfigurationControllerFactory(_businessProvider, _model, _progressTracker),
				_animationTimer,
				_saveInfoPanelController,
				_progressTracker);
			SystemToolbarController.DialogOpened += systemPanelController_DialogOpened;
			SystemToolbarController.DialogClosed += systemPanelController_DialogClosed;
			SystemToolbarController.ExitSelected += systemPanelController_ExitSelected;
			SystemToolbarController.ChangePasswordRequested += systemToolbarController_ChangePasswordRequested;

			TopTabbedToolbar.GetTabPanel(SystemTabId).ContentPanel = SystemToolbar;
		}

		/// <summary>
		/// Monitoring mode is on only when the system tab is not selected and no layout is being
		/// edited; for example, selecting the system tab turns it off.
		/// </summary>
		private void updateTopPanelMonitoringState()
		{
			var isLayoutEditing = MonitorController != null && MonitorController.IsLayoutEditing;
			var isSystemTabSelected = _selectedTabId == SystemTabId;

			TopPanelController.IsMonitoringMode = !isSystemTabSelected && !isLayoutEditing;
		}

		/// <summary>
		/// Follows the same order as setFormControlsConstraint, without the save info panel, and
		/// returns the lowest visible panel with TOP. If no panel is visible, it returns the root
		/// pane with LEFT.
		/// </summary>
		public IWidget GetConstraintControl(out Edge edge)
		{
			var targetControl = _form.RootPane;
			edge = Edge.LEFT;
			if (TopPanel.IsVisible)
			{
				targetControl = TopPanel;
			}

			if (_criticalErrorPanel.IsVisible)
			{
				targetControl = _criticalErrorPanel;
			}

			if (_notificationPanel.IsVisible)
			{
				targetControl = _notificationPanel;
			}

			if (ImportPanel.IsVisible)
			{
				targetControl = ImportPanel;
			}

			if (ExportPanel.IsVisible)
			{
				targetControl = ExportPanel;
			}

			if (AutoLayoutPanel.IsVisible)
			{
				targetControl = AutoLayoutPanel;
			}

			if (targetControl != _form.RootPane)
			{
				edge = Edge.TOP;
			}

			return targetControl;
		}

		/// <summary>
		/// Every registered widget is anchored with offset -1 to the lowest visible panel.
		/// ConstraintsChanged is then raised once.
		/// </summary>
		private void updateTopPanelConstraints()
		{
			foreach (var widgetConstraint in _widgetConstraints)
			{
				var layout = widgetConstraint.Value;
				var widget = widgetConstraint.Key;

				Edge edge;
				var targetControl = GetConstraintControl(out edge);
				layout.SetConstraint(Edge.LEFT, widget, -1, edge, targetControl);
			}

			CallHelper.Call(ConstraintsChanged, this);
		}

		private void systemToolbarController_ChangePasswordRequested(object sender, EventArgs e)
		{
			CallHelper.Call(ChangePasswordRequested, this);
		}

		private void systemPanelController_ExitSelected(object sender, EventArgs e)
		{
			CallHelper.Call(LogoffRequested, this, string.Empty);
		}

		private void systemPanelController_DialogOpened(object sender, EventArgs e)
		{
			_cameraSelectorController.Suspend();
		}

		private void systemPanelController_DialogClosed(object sender, EventArgs e)
		{
			_cameraSelectorController.Resume();
		}

		/// <summary>
		/// Dragging cameras is allowed while a layout is being edited, or in monitoring when the
		/// main domain grants the add-camera right.
		/// </summary>
		private bool checkCanDragDropCamera()
		{
			return (MonitorController?.IsLayoutEditing ?? false) || SecurityPermissionChecker.CheckFeatureAccessForMainDomain(SDK.EFeatureAccess.FeatureAccessAddCameraToLayoutInMonitoring);
		}

		/// <summary>
		/// A dynamic current layout keeps the layouting panel out of editing mode even while
		/// MonitorController is editing.
		/// </summary>
		private void monitorController_EditingModeChanged(object sender, EventArgs e)
		{
			var currentLayoutIsDynamic = _businessProvider.LayoutManager.CurrentLayout.IsDynamic;

			updateTopPanelMonitoringState();
			LayoutingPanel.SetEditingMode(MonitorController.IsLayoutEditing && !currentLayoutIsDynamic);
			_cameraSelectorController.CanDragDropCamera = checkCanDragDropCamera();
		}

		/// <summary>
		/// MainControllerManager and MonitorController must be set by this point. Security change
		/// handling starts only here, so permission changes before load are not handled.
		/// </summary>
		private void form_Load(object sender, EventArgs e)
		{
			_layoutSelectorController.Start(MainControllerManager.MonitorController,
				MainControllerManager.DesktopLayoutController);

			MonitorController.EditingModeChanged += monitorController_EditingModeChanged;
			_cameraSelectorController.Start();

			LayoutingPanel.SetLoadingEnable(false);

			_securityManager.SecurityConfigurationChanged += securityManager_ConfigurationChanged;
		}

		private void topPanel_MinimizeToTrayRequested(object sender, EventArgs e)
		{
			_form.WindowState = FormWindowState.Minimized;
		}

		/// <summary>
		/// The dialog container's right edge follows the opened tab's left constraint, and its LEFT
		/// is tied to TopPanel's TOP. Registering it through SetWidgetConstraints keeps it below
		/// the panel stack. Selecting the system tab again does not add a second dictionary entry,
		/// because the first registration is kept. Its start location uses the same constraint's
		/// preferred value and the top panel height.
		/// </summary>
		private void addSystemDialogContainerToControls()
		{
			_form.RootLayout.SetConstraint(Edge.RIGHT, SystemToolbarController.DialogContainer,
				(TopTabbedToolbar as TabbedToolbar).OpenedTabLeftConstraint,
				Edge.RIGHT, _form.RootPane);
			_form.RootLayout.SetConstraint(Edge.BOTTOM, SystemToolbarController.DialogContainer, 0,
				Edge.BOTTOM, _form.RootPane);
			_form.RootLayout.SetConstraint(Edge.LEFT, SystemToolbarController.DialogContainer, -1,
				Edge.TOP, TopPanel);
			_form.RootLayout.SetConstraint(Edge.TOP, SystemToolbarController.DialogContainer, 0,
				Edge.TOP, _form.RootPane);
			SetWidgetConstraints(_form.RootLayout, SystemToolbarController.DialogContainer);
			SystemToolbarController.DialogContainer.Location = new Point(
				(TopTabbedToolbar as TabbedToolbar).OpenedTabLeftConstraint.GetPreferredValue(), TopPanel.Height);
			_form.AddControls(SystemToolbarController.DialogContainer);
		}

		/// <summary>
		/// Only the layouts and system tabs are added; SearchTabId is marked -1. TabSelected is
		/// hooked before initSystemPanel runs, which is why its handler checks
		/// SystemToolbarController for null.
		/// </summary>
		private void createTopTabbedToolbar(IUIControlsFactory factory)
		{
			TopTabbedToolbar = factory.CreateTabbedToolbar(_businessProvider.MainConfigurationManager.UIOptions.IsSmoothMotionAllowed);
			LayoutsTabId = TopTabbedToolbar.AddTab(TAB_USER_LAYOUTS_SKIN_ID, USER_LAYOUTS_PANEL_SKIN_ID, StringResources.UIOptionsEditor_LayoutsGroupBox);
			SearchTabId = -1;
			SystemTabId = TopTabbedToolbar.AddTab(TAB_SYSTEM_SKIN_ID, SYSTEM_PANEL_SKIN_ID, StringResources.HostTypeDescriptor_RunBackup);
			TopTabbedToolbar.TabSelected += topTabbedToolbar_TabSelected;
		}

		/// <summary>
		/// Returns at once after Dispose. Tab visibility is set on every call. Refilling the system
		/// toolbar and reselecting tabs happens only when the layouts availability or the system
		/// tab set differs from the last applied pair. Both start as false and 0, so a first call
		/// with no layouts and no system tabs changes nothing.
		/// </summary>
		private void showTabsAccordingToPermissions()
		{
			if (_cleanup.IsDisposed)
			{
				return;
			}

			var isLayoutAvailable = _allowLayoutsTab && anyDevice();
			var availableTabs = SystemToolbarController.GetAvailableTabs();
			TopTabbedToolbar.SetTabVisibility(LayoutsTabId, isLayoutAvailable);

			if (SearchTabId != -1)
			{
				TopTabbedToolbar.SetTabVisibility(SearchTabId, isLayoutAvailable);
			}

			if (isLayoutAvailable == _previousShowLayoutTab && availableTabs == _previousAvailableTabs)
			{
				return;
			}

			SystemToolbarController.FillToolbar();

			changeTabs(isLayoutAvailable, availableTabs);
			_previousAvailableTabs = availableTabs;
			_previousShowLayoutTab = isLayoutAvailable;
		}

		/// <summary>
		/// True when any root has a node unit with at least one child unit of the IP device or ACFA
		/// type.
		/// </summary>
		private bool anyDevice()
		{
			return _businessProvider.RootCollection.Roots.Any((root) => root.ConfigurationService.All.Items
				.Any((unit) => unit.Type == UnitType.Node && unit.HasUnitsOfType(UnitType.DeviceIpint, UnitType.ACFA)));
		}

		/// <summary>
		/// There are three cases. Without layouts but with system tabs, a forbidden or missing
		/// system tab selection is reset. With both, a selected system tab that is now forbidden is
		/// reset, and the layouts tab is reopened if it was the selected tab. With no system tabs
		/// while one is selected, the layouts tab opens if allowed and the system tab is
		/// unselected.
		/// </summary>
		private void changeTabs(bool isLayoutAvailable, ConfigurationTabs availableTabs)
		{
			if (!isLayoutAvailable && availableTabs != 0)
			{
				if (selectedTabForbidden(availableTabs) || !SystemToolbar.IsTabSelected)
				{
					SystemToolbarController.SetInitialSelectedTab();
				}
			}
			else if (isLayoutAvailable && availableTabs != 0 && SystemToolbar.IsTabSelected)
			{
				if (selectedTabForbidden(availableTabs))
				{
					SystemToolbarController.SetInitialSelectedTab();
				}

				if (_selectedTabId == LayoutsTabId)
				{
					OpenLayoutTab();
				}
			}
			else if (availableTabs == 0 && SystemToolbar.IsTabSelected)
			{
				if (isLayoutAvailable)
				{
					OpenLayoutTab();
				}

				SystemToolbarController.UnselectTab();
			}
		}

		/// <summary>
		/// The current tab counts as forbidden when any of its flags is missing from availableTabs,
		/// or when it is 0. Example: a current SystemJournal that is absent from availableTabs
		/// masks to 0, which differs from the current tab, so it is forbidden.
		/// </summary>
		private bool selectedTabForbidden(ConfigurationTabs availableTabs)
		{
			return (SystemToolbarController.CurrentTab & availableTabs) !=
				   SystemToolbarController.CurrentTab ||
				   SystemToolbarController.CurrentTab == 0;
		}

		/// <summary>
		/// Leaving the layouts tab closes any open dialogs in the toolbar's root pane. Entering the
		/// system tab adds the dialog container to the form; leaving it removes the container and
		/// notifies the controller.
		/// </summary>
		private void topTabbedToolbar_TabSelected(object sender, TabSelectedEventArgs tabSelectedEventArgs)
		{
			if (SystemToolbarController == null)
			{
				return;
			}
			if (tabSelectedEventArgs.OldIndex == LayoutsTabId)
			{
				TopTabbedToolbar.GetRootPane().CloseDialogs();
			}

			_selectedTabId = tabSelectedEventArgs.NewIndex;

			updateTopPanelMonitoringState();

			if (tabSelectedEventArgs.NewIndex == SystemTabId)
			{
				addSystemDialogContainerToControls();
			}
			else if (tabSelectedEventArgs.OldIndex == SystemTabId)
			{
				_form.RemoveControls(SystemToolbarController.DialogContainer);

				SystemToolbarController.SystemTabClosed();
			}
		}

		private void ipDevices_CollectionChanged(object sender, EventArgs e)
		{
		}

		/// <summary>
		/// Only changes in the UI settings group are handled.
		/// </summary>
		private void configurationManager_ConfigurationChanged(object sender, DataEventArgs<ConfigurationSettingsGroup> e)
		{
			if (e.Data == ConfigurationSettingsGroup.UI)
			{
				onConfigurationChanged();
			}
		}

		private void securityManager_ConfigurationChanged(object sender, EventArgs e)
		{
			applyPermissions();
		}

		private void topPanel_PinnedStateChanged(object sender, EventArgs e)
		{
			updateTopPanelConstraints();
		}

		/// <summary>
		/// Does nothing when the manager has no time range. Opening the system tab fires
		/// TabSelected, which adds the dialog container, and then the journal tab is selected. The
		/// search starts one second before the range begins: a range starting at second 30 is
		/// searched from second 29.
		/// </summary>
		private void notificationPanel_GoJournalRequested(object sender, EventArgs e)
		{
			if (!_notificationPanelManager.GetTimeRange(out var beg, out var end))
				return;
			TopTabbedToolbar.OpenTab(SystemTabId);
			SystemToolbar.SelectTab(ConfigurationTabs.SystemJournal);
			((SystemToolbarController.DialogContainer.Controls.FirstOrDefault() as IWinFormsControlAdapter<IConfigurationDialog>)
				.Adaptee.Control as ISystemJournalView)
				.DoSearch(beg - new TimeSpan(0, 0, 1), end);
		}

		/// <summary>
		/// The handlers are detached from the old managers before the fields are replaced, so the
		/// old managers stop calling in. The UI options and permissions are then reapplied against
		/// the new main root.
		/// </summary>
		private void rootCollection_MainRootChanged(object sender, EventArgs e)
		{
			_configurationManager.ConfigurationChanged -= configurationManager_ConfigurationChanged;
			_securityManager.SecurityConfigurationChanged -= securityManager_ConfigurationChanged;

			_configurationManager = _businessProvider.MainConfigurationManager;
			_securityManager = _businessProvider.MainSecurityManager;

			_configurationManager.ConfigurationChanged += configurationManager_ConfigurationChanged;
			_securityManager.SecurityConfigurationChanged += securityManager_ConfigurationChanged;

			onConfigurationChanged();
			applyPermissions();
		}

		/// <summary>
		/// Of the UI options, only the smooth-motion flag is passed on, to both the top panel
		/// controller and the tabbed toolbar.
		/// </summary>
		private void onConfigurationChanged()
		{
			var options = _businessProvider.MainConfigurationManager.UIOptions;
			TopPanelController.IsSmoothMotionAllowed = options.IsSmoothMotionAllowed;
			TopTabbedToolbar.IsSmoothMotionAllowed = options.IsSmoothMotionAllowed;
		}

		/// <summary>
		/// A new snapshot of the tab ids and the selected tab is built on every read.
		/// </summary>
		public HelpText HelpText
		{
			get
			{
				var helpText = new HelpText();
				helpText.AddValue(nameof(LayoutsTabId), LayoutsTabId, false);
				helpText.AddValue(nameof(SystemTabId), SystemTabId, false);
				helpText.AddValue(nameof(SearchTabId), SearchTabId, false);
				helpText.AddValue(nameof(_selectedTabId), _selectedTabId, false);
				return helpText;
			}
		}

		/// <summary>
		/// Holds the device and integrity subscriptions, the progress subscription and the tracker.
		/// IsDisposed also serves as the disposed flag in Dispose and
		/// showTabsAccordingToPermissions.
		/// </summary>
		private readonly CompositeDisposable _cleanup = new CompositeDisposable();
		private readonly IApplicationEnvironment _applicationEnvironment;
		private IVideoMonitorModelProxy _model;
		private readonly IVideoControlsFactory _videoControlsFactory;
        private readonly ConfigurationStorage _configurationStorage;
        private readonly IBusinessLayerProvider _businessProvider;
		private readonly IDictionary<IWidget, SpringLayout> _widgetConstraints;
		private readonly IFrameTimer _animationTimer;
		private LayoutSelectorController _layoutSelectorController;
		private CameraSelectorController _cameraSelectorController;
		private TemplateForm _form;
		private FolderSelectorController _folderSelectorController;
		private ISaveInfoPanelController _saveInfoPanelController;
		private AutoLayoutPanelController _autoLayoutPanelController;
		private INotificationPanelManager _notificationPanelManager;
		private IConfigurationManager _configurationManager;
		private ISecurityManager _securityManager;
		private INotificationPanel _notificationPanel;
		private INotificationPanel _criticalErrorPanel;
		/// <summary>
		/// The layouts availability and system tab set last applied by
		/// showTabsAccordingToPermissions; they let repeated calls skip refilling the toolbar.
		/// </summary>
		private bool _previousShowLayoutTab;
		private bool _isVideoWallModeEnabled;
		private ConfigurationTabs _previousAvailableTabs;
		private bool _allowLayoutsTab;
		/// <summary>
		/// Stays false until the first throttled device notification, and applyPermissions does
		/// nothing before then.
		/// </summary>
		private bool _isDevicesLoaded;
		private readonly ProgressTracker _progressTracker = new ProgressTracker();
		private MainFormControllerManager _mainControllerManager;
	}
}
