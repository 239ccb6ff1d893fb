/*
 * Coordinates which screen shows what across a multi-monitor workstation and a wider video wall.
 * It keeps one desktop layout per host name and tracks which form, main or additional, is active.
 * It sends layout, camera and monitor requests either to a local screen or, through the video wall
 * controller, to a remote host. The constructor wires the drop-down container and its editor, and
 * Start runs once the form creator reports its forms are built; Stop detaches the handlers again.
 * Most local changes end in updateLocalDesktopLayout, which rebuilds the local layout, merges it
 * into the shared virtual video-wall desktop, refreshes the toolbar and saves the forms. Hot-key
 * commands open a number dialog whose OK handler dispatches by command type.
 */
namespace DRAREREX.Framework.UI.Controllers
{
	#region using

	using global::System;
	using global::System.Collections.Generic;
	using global::System.Drawing;
	using global::System.Linq;
	using global::System.Reactive.Disposables;
	using global::System.Reactive.Linq;
	using global::System.Threading;
	using global::System.Threading.Tasks;
	using global::System.Windows.Forms;

	using BusinessLayer.Contracts;
	using BusinessLayer.Contracts.Domain;
	using BusinessLayer.Contracts.Folder;
	using BusinessLayer.Contracts.LogicalObjects;
	using BusinessLayer.Contracts.Map;
	using BusinessLayer.Contracts.Save;
	using BusinessLayer.LogicalObjects;

	using Contracts.Controllers;
	using Contracts.Factories;
	using Contracts.GraphicControls;
	using Contracts.GraphicControls.ArchivePanel;
	using Contracts.GraphicControls.Button;
	using Contracts.GraphicControls.Dialog;
	using Contracts.GraphicControls.DesktopLayout;
	using Contracts.GraphicControls.Widget;
	using Contracts.WinFormsControls;
	using Contracts.Joystick;

	using LocalizableResources;

	using DRAREREX.Framework.Utility;
	using DRAREREX.Framework.Utility.DependencyInjector;
	using DRAREREX.Framework.Utility.SystemMonitor;

	using DRAREREX.Framework.Joystick;
	using DRAREREX.Framework.Joystick.HotKeyComands.GlobalCommands.LayoutCommands;
	using DRAREREX.Framework.Joystick.HotKeyComands.LiveVideoCommands.Telemetry;

	using Log = BaseUtils.Logging.Log;
	using DRAREREX.Framework.BaseUtils;
	using DRAREREX.Framework.BaseUtils.Logging;
	using Contracts.LayoutManager;
	using DRAREREX.System.Video.Contracts.Controllers.Monitor;
	using global::System.Reactive.Concurrency;
	using Framework.Contracts;
	using global::System.Reactive;
	using global::System.Reactive.Threading.Tasks;

	using Monitor = BusinessLayer.Contracts.LogicalObjects.Monitor;
	using DragEventArgs = Contracts.GraphicControls.DragEventArgs;

	#endregion

	public partial class DesktopLayoutController : IDesktopLayoutController, IDropDownPanelController
	{
		#region private fields

		/// <summary>
		/// Shared by every instance; used to record a screen that cannot be found for a monitor's
		/// bounds, a failed remote close request, and a failed save of the video-wall desktop.
		/// </summary>
		private static readonly ILogger Log = Framework.BaseUtils.Logging.Log.WithContext<DesktopLayoutController>();

		private readonly ISystemMonitorController _systemMonitor;
		private readonly IAdditionalFormCreator _formCreator;
		private readonly ILayoutSelectorController _layoutSelectorController;
		private readonly IDesktopLayoutToolbar _toolbar;
		private IGlobalEvents _globalEvents;
		private readonly IDesktopLayoutPanel _panel;
		/// <summary>
		/// Backing field for IsDesktopLayoutAvailable; write it only through the property so the
		/// drop-down closes and the availability event fires.
		/// </summary>
		private bool _isDesktopLayoutAvailable;
		/// <summary>
		/// Guards Start and Stop so that a second Start, or a Stop before Start, does nothing.
		/// </summary>
		private bool _isStarted;
		/// <summary>
		/// Begins as the main form controller and changes only in setActiveFormController; hot
		/// keys, paging and most commands act on its monitor controller.
		/// </summary>
		private IBaseFormController _activeFormController;

		private readonly ILayoutManager _layoutManager;
		private readonly IMainFormController _mainFormController;

		/// <summary>
		/// Created in Start and disposed in Stop, so members that use it, such as
		/// StopLayoutPagingForAllMonitors, need Start to have run first.
		/// </summary>
		private FormToScreensController _formToScreensController;

		private IVideoWallController _videoWallController;

		/// <summary>
		/// Keyed by host name. The local machine's entry is stored under Environment.MachineName,
		/// and remote entries are added or removed as hosts join or leave the video wall.
		/// </summary>
		private readonly IDictionary<string, IDesktopLayout> _desktopLayouts = new Dictionary<string, IDesktopLayout>();

		private IMapManager _mapManager;
		/// <summary>
		/// Stays Monitor.Empty until a show-selected-camera request targets a monitor; from then
		/// on, selection changes on the active form are mirrored as a one-camera layout onto this
		/// monitor's screen.
		/// </summary>
		private Monitor _showSelectedCameraMonitor = Monitor.Empty;

		/// <summary>
		/// Non-null while a hot-key number dialog exists; acts as a gate so only one dialog is open
		/// and digit keys are ignored in the meantime.
		/// </summary>
		private IHotKeyCommandDialog _hotKeyCommandDialog;
		private readonly IUIControlsFactory _controlsFactory;

		private readonly IVideoWallDesktopEditor _editor;
		private readonly IVideoWallDesktopContainer _container;
		/// <summary>
		/// Belongs to the most recent identify-monitors run; cancelling it closes that run's number
		/// views at once.
		/// </summary>
		private CancellationTokenSource _identifyMonitorsToken;

		private CompositeDisposable _cleanup;

		private bool _isVideoWallDesktopAvailable;
		/// <summary>
		/// The shared virtual desktop. It is fetched lazily from the video wall controller, or
		/// built from the local layout when none exists, and it is replaced when the editor's
		/// changes are applied.
		/// </summary>
		private IVideoWallVirtualDesktop _videoWallDesktop;

		#endregion

		#region ctor

		/// <summary>
		/// Builds the drop-down container around the panel and a new editor, and hooks their
		/// events. Most subscriptions are left to Start, which runs when the form creator raises
		/// CreateFormsCompleted.
		/// </summary>
		public DesktopLayoutController(ISystemMonitorController systemMonitor, IDesktopLayoutToolbar toolbar,
			IDesktopLayoutPanel panel, ILayoutSelectorController layoutSelectorController,
			IMainFormController mainFormController, IUIControlsFactory controlsFactory)
		{
			_systemMonitor = systemMonitor;
			_controlsFactory = controlsFactory;
			_toolbar = toolbar;
			_panel = panel;

			// The editor is created first because the container is built around both the panel and
			// this editor.
			_editor = _controlsFactory.CreateVideoWallDesktopEditor();
			_container = _controlsFactory.CreateVideoWallDesktopContainer(string.Empty, _panel, _editor);

			_layoutManager = ServiceLocator.GetInstance<ILayoutManager>();
			_layoutSelectorController = layoutSelectorController;
			_mainFormController = mainFormController.ArgumentNotNull("mainFormController");
			// Until another screen is selected, the main form is the active one.
			_activeFormController = _mainFormController;
			_formCreator = ServiceLocator.GetInstance<IAdditionalFormCreator>();
			_formCreator.CreateFormsCompleted += formCreator_CreateFormsCompleted;

			_container.Edit += (s, e) => editVideoWallDesktop();
			// Unpinning closes the drop-down without forcing it. While the container is pinned,
			// unforced closes leave it open.
			_container.Pin += (s, e) =>
			{
				if (!e.Data)
				{
					closeView(false, true);
				}
			};
			_container.Identify += (s, e) => sendRequestToIdentifyMonitors(e);
			_container.SizeChanged += (s, e) => correctContainerBounds();

			// An async event handler; saveVideoWallDesktopAsync logs its own exceptions, so none
			// escape to the event source.
			_editor.Apply += async (s, e) => await saveVideoWallDesktopAsync().ConfigureAwait(false);
			_editor.Cancel += (s, e) => viewVideoWallDesktop();

			// Subscribed here rather than in Start; Stop removes it together with the other
			// handlers.
			_mainFormController.MonitorController.EditingModeChanged += monitorController_EditingModeChanged;
		}

		#endregion

		#region events

		public event DataEventHandler<bool> DesktopLayoutAvailabilityChanged;
		public event DataEventHandler<bool> DropDownPanelVisibleChanged;
		public event EventHandler ActiveMonitorChanged;

		#endregion

		#region properties

		/// <summary>
		/// Changes only when the value actually differs. Losing availability closes a visible
		/// drop-down first, and every real change raises DesktopLayoutAvailabilityChanged.
		/// </summary>
		public bool IsDesktopLayoutAvailable
		{
			get
			{
				return _isDesktopLayoutAvailable;
			}
			private set
			{
				if (_isDesktopLayoutAvailable != value)
				{
					_isDesktopLayoutAvailable = value;
					if (!_isDesktopLayoutAvailable && isVideoWallDesktopContainerVisible())
					{
						closeView(false, true);
					}
					onDesktopLayoutAvailabilityChanged();
				}
			}
		}

		/// <summary>
		/// Null until a local layout has been stored, because TryGetValue leaves the out value at
		/// its default. Several methods dereference it directly, so they depend on
		/// setLocalDesktopLayout having run.
		/// </summary>
		public IDesktopLayout LocalDesktopLayout
		{
			get
			{
				IDesktopLayout result;
				_desktopLayouts.TryGetValue(Environment.MachineName, out result);
				return result;
			}
		}

		public Guid DefaultLayoutId
		{
			get
			{
				return _mainFormController.DefaultLayoutId;
			}
		}

		/// <summary>
		/// An int rather than a flag. The code writes -1 to stop paging and treats values of zero
		/// or more as an active paging state.
		/// </summary>
		public int LayoutPagingEnabledForActiveMonitor
		{
			get
			{
				return _activeFormController.MonitorController.LayoutPagingActive;
			}
		}

		#endregion

		#region public methods

		/// <summary>
		/// Runs once the forms are created (CreateFormsCompleted); it makes every subscription that
		/// Stop releases.
		/// </summary>
		public void Start()
		{
			// A repeated Start, including one from another CreateFormsCompleted event, returns
			// here without subscribing twice.
			if (_isStarted)
			{
				return;
			}

			// A new container on every start, because Stop disposes the previous one.
			_cleanup = new CompositeDisposable();
			// These services are resolved at start rather than at construction, so the fields stay
			// null until Start has run.
			_globalEvents = ServiceLocator.GetInstance<IGlobalEvents>();
			_mapManager = ServiceLocator.GetInstance<IMapManager>();
			_videoWallController = ServiceLocator.GetInstance<IVideoWallController>();
			_formToScreensController = new FormToScreensController(_systemMonitor, _formCreator);

			// Only the currently active controller gets this handler; setActiveFormController
			// moves it whenever the active form changes.
			_activeFormController.MonitorController.SelectedControlChanged += activeController_SelectedControlChanged;
			// A one-shot subscription: the handler removes itself the first time it runs.
			_mainFormController.FormShown += mainFormController_FormShown;

			_toolbar.SelectedButtonChanged += toolbar_SelectedButtonChanged;
			_toolbar.Expanded += toolbar_Expanded;

			_panel.DragDropMonitor += panel_DragDropMonitor;
			_panel.SelectMonitor += panel_SelectMonitor;
			_panel.CloseMonitor += panel_CloseMonitor;
			_panel.ShowSelectedCamera += panel_ShowSelectedCamera;

			_layoutManager.CurrentLayoutChanged += layoutManager_CurrentLayoutChanged;
			_layoutManager.LayoutReplaced += layoutManager_LayoutReplaced;
			_layoutManager.LayoutConfigurationChanged += layoutManager_LayoutConfigurationChanged;

			_layoutSelectorController.LayoutPagingSwitched += layoutSelectorController_LayoutPagingSwitched;
			_layoutSelectorController.AlarmedLayoutCameraStreamResolutionChanged += layoutSelectorController_AlarmedLayoutCameraStreamResolutionChanged;
			_layoutSelectorController.SetAsDefaultClicked += layoutSelectorController_SetAsDefaultClicked;
			_layoutSelectorController.RemoveDefaultClicked += layoutSelectorController_RemoveDefaultClicked;

			_formToScreensController.DesktopLayoutChanged += formToScreensController_DesktopLayoutChanged;
			_formToScreensController.AdditionalFormClosed += formToScreensController_AdditionalFormClosed;

			// Forms that already exist get the per-monitor handlers here; forms created later are
			// subscribed in activateOrCreateFormOnScreen.
			_formCreator.FormControllers.ForEach(subscribeFormController);

			_globalEvents.GlobalMouseDown += globalEvents_GlobalMouseDown;

			_mapManager.ChangesApplied += mapManager_ChangesApplied;
			_mapManager.CurrentMapChanged += mapManager_CurrentMapChanged;
			_mapManager.MapCollectionUpdated += mapManager_MapCollectionUpdated;
			_mapManager.InitializationCompleted += mapManager_InitializationCompleted;

			_videoWallController.VideoWallCollectionChanged += videoWallController_VideoWallCollectionChanged;
			_videoWallController.RequestToCloseAdditionalMonitor += videoWallController_RequestToCloseAdditionalMonitor;
			_videoWallController.RequestToChangeLayout += videoWallController_RequestToChangeLayout;
			_videoWallController.RequestToIdentifyMonitors += videoWallController_RequestToIdentifyMonitors;

			// The hot-key manager may be missing; in that case hot keys and digit keys simply have
			// no handlers.
			var hotKeysInputManager = ServiceLocator.GetInstance<IHotKeysInputManager>();
			if (hotKeysInputManager != null)
			{
				hotKeysInputManager.CommandExecuteRequest += hotKeys_CommandExecuteRequest;
				hotKeysInputManager.DigitKeyPressed += hotKeysInputManager_DigitKeyPressed;
			}

			_isStarted = true;
			// Builds the first local desktop layout, fills the toolbar and computes availability.
			updateLocalDesktopLayout();
		}

		public void Stop()
		{
			if (!_isStarted)
			{
				return;
			}

			// Removes the handler from whichever controller is active at stop time, which is the
			// one that holds it.
			_activeFormController.MonitorController.SelectedControlChanged -= activeController_SelectedControlChanged;

			_toolbar.SelectedButtonChanged -= toolbar_SelectedButtonChanged;
			_toolbar.Expanded -= toolbar_Expanded;

			_panel.DragDropMonitor -= panel_DragDropMonitor;
			_panel.SelectMonitor -= panel_SelectMonitor;
			_panel.CloseMonitor -= panel_CloseMonitor;
			_panel.ShowSelectedCamera -= panel_ShowSelectedCamera;

			_layoutManager.CurrentLayoutChanged -= layoutManager_CurrentLayoutChanged;
			_layoutManager.LayoutReplaced -= layoutManager_LayoutReplaced;
			_layoutManager.LayoutConfigurationChanged -= layoutManager_LayoutConfigurationChanged;

			_layoutSelectorController.LayoutPagingSwitched -= layoutSelectorController_LayoutPagingSwitched;
			_layoutSelectorController.AlarmedLayoutCameraStreamResolutionChanged -= layoutSelectorController_AlarmedLayoutCameraStreamResolutionChanged;
			_layoutSelectorController.SetAsDefaultClicked -= layoutSelectorController_SetAsDefaultClicked;
			_layoutSelectorController.RemoveDefaultClicked -= layoutSelectorController_RemoveDefaultClicked;

			_formToScreensController.DesktopLayoutChanged -= formToScreensController_DesktopLayoutChanged;
			_formToScreensController.AdditionalFormClosed -= formToScreensController_AdditionalFormClosed;
			// Disposed here; the next Start creates a new instance.
			_formToScreensController.Dispose();

			_formCreator.CreateFormsCompleted -= formCreator_CreateFormsCompleted;
			// Detaches the per-monitor handlers from every form's monitor controller.
			_formCreator.FormControllers.ForEach(c => unsubscribeMonitorController(c.MonitorController));

			_globalEvents.GlobalMouseDown -= globalEvents_GlobalMouseDown;

			_mapManager.ChangesApplied -= mapManager_ChangesApplied;
			_mapManager.CurrentMapChanged -= mapManager_CurrentMapChanged;
			_mapManager.MapCollectionUpdated -= mapManager_MapCollectionUpdated;
			_mapManager.InitializationCompleted -= mapManager_InitializationCompleted;

			_mainFormController.MonitorController.EditingModeChanged -= monitorController_EditingModeChanged;

			#region videowall

			_videoWallController.VideoWallCollectionChanged -= videoWallController_VideoWallCollectionChanged;
			_videoWallController.RequestToCloseAdditionalMonitor -= videoWallController_RequestToCloseAdditionalMonitor;
			_videoWallController.RequestToChangeLayout -= videoWallController_RequestToChangeLayout;
			_videoWallController.RequestToIdentifyMonitors -= videoWallController_RequestToIdentifyMonitors;

			#endregion

			#region hot_keys

			var hotKeysInputManager = ServiceLocator.GetInstance<IHotKeysInputManager>();
			if (hotKeysInputManager != null)
			{
				hotKeysInputManager.CommandExecuteRequest -= hotKeys_CommandExecuteRequest;
				hotKeysInputManager.DigitKeyPressed -= hotKeysInputManager_DigitKeyPressed;
			}

			#endregion

			_cleanup.Dispose();
			_isStarted = false;
		}

		public IMonitorController ActiveMonitorController
		{
			get
			{
				return _activeFormController.MonitorController;
			}
		}

		public void SetActiveMainMonitor()
		{
			if (_activeFormController != _mainFormController)
			{
				// First throws when no monitor is flagged as the main form, and the whole call
				// needs the local layout to be present.
				var mainMonitor = LocalDesktopLayout.Monitors.First(m => m.IsMainForm);
				SelectLocalMonitor(mainMonitor);
			}
		}

		public Monitor GetActiveMainMonitor(out int currentSlideShow)
		{
			// The paging value is read from the active form's controller, while the returned
			// monitor is the one flagged IsActive, or null if none is.
			currentSlideShow = _activeFormController.MonitorController.LayoutPagingActive;
			return LocalDesktopLayout.Monitors.FirstOrDefault(m => m.IsActive);
		}

		public bool SelectMonitor(string screenId)
		{
			Monitor monitor;
			// An unknown screen id returns false without changing anything; a null or empty id
			// resolves to the active monitor.
			if (!TryGetMonitor(screenId, out monitor))
			{
				return false;
			}
			return SelectLocalMonitor(monitor);
		}

		public void SetLayoutPagingState(int state)
		{
			setLayoutPagingState(state, _activeFormController.MonitorController);
		}

		public bool SelectMonitor(ILayout layout, int? monitorNumber, out Monitor monitor)
		{
			// A null, zero or negative number resolves to the active monitor; see
			// TryGetMonitor(int?).
			if (!TryGetMonitor(monitorNumber, out monitor))
			{
				return false;
			}
			// The monitor's form is created or activated and given the layout, but makeActive
			// false returns focus to the form that was active before.
			SelectLocalMonitor(monitor, layout, false);
			return true;
		}

		public bool TryGetMonitor(string displayId, out Monitor monitor)
		{
			monitor = null;

			var localDesktopLayout = LocalDesktopLayout;
			// A null or empty id means the active monitor; First throws if no monitor is flagged
			// IsActive.
			if (string.IsNullOrEmpty(displayId))
			{
				monitor = localDesktopLayout.Monitors.First(m => m.IsActive);
				return true;
			}

			// Takes the first monitor whose ScreenId matches, the same result as FirstOrDefault on
			// the filtered sequence.
			using (var e = localDesktopLayout.Monitors.Where(mon => mon.ScreenId == displayId).GetEnumerator())
			{
				if (e.MoveNext())
				{
					monitor = e.Current;
					return true;
				}
			}

			return false;
		}

		public bool TryGetMonitor(int monitorNumber, out Monitor monitor, out bool hasForm)
		{
			var localDesktopLayout = LocalDesktopLayout;
			monitor = null;
			hasForm = false;

			// Numbers are 1-based: with three monitors, number 2 returns Monitors[1], and number 4
			// returns false. The nullable overload forwards only values above zero.
			if (localDesktopLayout != null && monitorNumber <= localDesktopLayout.Monitors.Count)
			{
				monitor = localDesktopLayout.Monitors[monitorNumber - 1];
				var screen = _systemMonitor.FindScreenForBounds(monitor.Bounds);
				// hasForm is true only when a screen matches the monitor's bounds and the form
				// creator already has a form on that screen.
				hasForm = screen != null && _formCreator.GetFormController(screen) != null;
				return true;
			}

			return false;
		}

		public bool TryGetMonitor(int? monitorNumber, out Monitor monitor)
		{
			// A lifted comparison: null > 0 is false, so both null and non-positive numbers fall
			// through to the active monitor.
			if (monitorNumber > 0)
			{
				bool hasForm;
				return TryGetMonitor(monitorNumber.Value, out monitor, out hasForm);
			}

			var localDesktopLayout = LocalDesktopLayout;
			monitor = localDesktopLayout.Monitors.First(m => m.IsActive);
			return true;
		}

		public bool SelectLocalMonitor(Monitor monitor, ILayout layoutToApply = null, bool makeActive = true, int slideShow = -1)
		{
			// Screens are matched by the monitor's bounds. With no match the request is logged and
			// refused, and nothing else changes.
			var screen = _systemMonitor.FindScreenForBounds(monitor.Bounds);
			if (screen == null)
			{
				Log.Error("Cannot activate selected monitor. Screen for selected monitor " + monitor.Bounds.ToShortString() + " is not found.");
				return false;
			}

			activateOrCreateFormOnScreen(screen, layoutToApply, makeActive, slideShow);
			return true;
		}

		public bool IsAdditionalMonitorActive()
		{
			// Decided by the main form's IsActive flag, not by comparing _activeFormController.
			return !_mainFormController.IsActive;
		}

		public Task SwitchAllCamerasToArchiveAsync()
		{
			return ActiveMonitorController.SwitchAllCamerasToArchiveAsync();
		}

		public void SwitchAllCamerasToLive()
		{
			ActiveMonitorController.SwitchAllCamerasToLive();
		}

		public void SwitchAllCamerasToSearch()
		{
			ActiveMonitorController.SwitchAllCamerasToSearch();
		}

		public void StopLayoutPagingForAllMonitors()
		{
			// Each form's paging is set to -1, and the selector status is refreshed each time from
			// the active controller.
			_formToScreensController.FormControllers.ForEach(c => setLayoutPagingState(-1, c.MonitorController));
		}

		public void ShowBookmarkListView()
		{
			ActiveMonitorController.ShowBookmarkListView(true);
		}

		#endregion

		#region private methods

		/// <summary>
		/// Sets paging on the given controller, but the selector always shows the active
		/// controller's value. Changing a background monitor therefore leaves the indicator as it
		/// was.
		/// </summary>
		private void setLayoutPagingState(int state, IMonitorController monitorController)
		{
			monitorController.LayoutPagingActive = state;
			_layoutSelectorController.SetLayoutPagingStatus(_activeFormController.MonitorController.LayoutPagingActive);
		}

		private void mainFormController_FormShown(object sender, EventArgs e)
		{
			// Runs once: the first shown event removes the handler and then syncs the paging
			// indicator.
			_mainFormController.FormShown -= mainFormController_FormShown;
			_layoutSelectorController.SetLayoutPagingStatus(_activeFormController.MonitorController.LayoutPagingActive);
		}

		private void subscribeMonitorController(IMonitorController monitorController)
		{
			monitorController.SelectedControlChanged += monitorController_SelectedControlChanged;
			monitorController.LayoutSwitchingRequired += monitorController_LayoutSwitchingRequired;
			monitorController.LayoutApplied += monitorController_LayoutApplied;
			monitorController.BookmarkListViewVisibleChanged += monitorController_BookmarkListViewVisibleChanged;
			monitorController.SwitchAllCamerasToArchiveRequested += monitorController_SwitchAllCamerasToArchiveRequested;
		}

		private void unsubscribeMonitorController(IMonitorController monitorController)
		{
			monitorController.SelectedControlChanged -= monitorController_SelectedControlChanged;
			monitorController.LayoutSwitchingRequired -= monitorController_LayoutSwitchingRequired;
			monitorController.LayoutApplied -= monitorController_LayoutApplied;
			monitorController.BookmarkListViewVisibleChanged -= monitorController_BookmarkListViewVisibleChanged;
			monitorController.SwitchAllCamerasToArchiveRequested -= monitorController_SwitchAllCamerasToArchiveRequested;
		}

		private void monitorController_LayoutApplied(object sender, EventArgs e)
		{
			updateAlarmLayoutDisplayedState();
		}

		/// <summary>
		/// The active monitor switches through the layout manager, so the manager's current layout
		/// keeps matching what the active form shows. Background monitors apply the layout
		/// directly.
		/// </summary>
		private void monitorController_LayoutSwitchingRequired(object sender, DataEventArgs<ILayout> e)
		{
			var monitorController = sender.As<IMonitorController>();
			if (_activeFormController.MonitorController == monitorController)
			{
				_layoutManager.CurrentLayout = e.Data;
			}
			else
			{
				monitorController.ApplyLayout(e.Data);
			}
		}

		/// <summary>
		/// Re-applies layouts only on additional forms, skipping external-dynamic and temporary
		/// layouts, and only when the stored layout with the same GUID no longer equals the one
		/// last applied. The desktop layout is rebuilt only if at least one form changed.
		/// </summary>
		private void layoutManager_LayoutConfigurationChanged(object sender, EventArgs e)
		{
			var updateDesktopConfig = false;
			// ToList takes a snapshot of the matching controllers before any layout is applied.
			foreach (var formController in _formCreator.FormControllers.Where(c => !c.Form.IsMain).ToList())
			{
				//Update only additional forms
				var lastLayout = formController.MonitorController.GetLastAppliedLayout();
				if (lastLayout != null && !lastLayout.IsExternalDynamic && !lastLayout.IsTemporary)
				{
					ILayout currentLayout;
					if (_layoutManager.TryGetLayout(lastLayout.LayoutGuid, out currentLayout) && !lastLayout.Equals(currentLayout))
					{
						updateDesktopConfig = true;
						formController.MonitorController.ApplyLayout(currentLayout);
					}
				}
			}


			if (updateDesktopConfig)
			{
				updateLocalDesktopLayout();
			}
		}

		private void formToScreensController_AdditionalFormClosed(object sender, DataEventArgs<IBaseFormController> e)
		{
			var formController = e.Data;
			// The closed form's monitor controller loses its handlers before any other cleanup.
			unsubscribeMonitorController(formController.MonitorController);

			// When the closed form was the active one, the main monitor becomes active again
			// before the layout and alarm state are refreshed.
			if ((_activeFormController != null) && (_activeFormController == formController))
			{
				SetActiveMainMonitor();
			}
			updateLocalDesktopLayout();
			updateAlarmLayoutDisplayedState();
		}

		/// <summary>
		/// Works as a toggle. With paging active at 2, an event carrying 2 turns paging off (-1),
		/// while an event carrying 3 switches to 3. With paging off, the event's value is applied
		/// as is.
		/// </summary>
		private void layoutSelectorController_LayoutPagingSwitched(object sender, DataEventArgs<int> e)
		{
			if (_activeFormController.MonitorController.LayoutPagingActive >= 0 && _activeFormController.MonitorController.LayoutPagingActive == e.Data)
			{
				setLayoutPagingState(-1, _activeFormController.MonitorController);
			}
			else
			{
				setLayoutPagingState(e.Data, _activeFormController.MonitorController);
			}
		}

		void panel_HidePanel(object sender, EventArgs e)
		{
			closeView();
		}

		private void mapManager_MapCollectionUpdated(object sender, EventArgs e)
		{
			// With no maps at all, the additional forms are left alone.
			if (!_mapManager.MapCollection.Maps.Any())
				return;

			// Only additional form controllers refresh their map here, passing false and default
			// options; the main form is not touched.
			_formCreator.FormControllers.OfType<IAdditionalFormController>()
				.ForEach(controller => controller.UpdateMap(false, default(SetMapOptions)));
		}

		private void mapManager_InitializationCompleted(object sender, EventArgs e)
		{
			_activeFormController.OpenMapIfRequired();
		}

		/// <summary>
		/// Shows a number view on each relevant screen and closes all of them when the delay ends
		/// or when a newer request cancels this one.
		/// </summary>
		private void processIdentifyMonitorsRequest(bool originalIdentity)
		{
			// Cancelling the previous run fires its registered callback, so its number views close
			// before new ones appear.
			if (_identifyMonitorsToken != null)
			{
				_identifyMonitorsToken.Cancel();
				_identifyMonitorsToken = null;
			}

			_identifyMonitorsToken = new CancellationTokenSource();

			var forms = new List<IMonitorNumberView>();

			Action closeMonitorNumbers = () =>
				{
					forms.ForEach(form => form.Close());
				};

			// The callback captures the list itself, not its current contents. Views added to the
			// list after registration are closed too, on the captured synchronization context.
			_identifyMonitorsToken.Token.Register(closeMonitorNumbers, true);
			CallHelper.Delay(3000, closeMonitorNumbers, _identifyMonitorsToken.Token);

			// The two creator methods are iterators, so their views are only created and shown
			// when AddRange enumerates them.
			forms.AddRange(originalIdentity ? createLocalDesktopLayoutIdentityViews() : createVideoWallIdentityViews());
		}

		private IEnumerable<IMonitorNumberView> createVideoWallIdentityViews()
		{
			// While the editor is open, its unsaved desktop is used, so the numbers match what is
			// being edited.
			var videoWallDesktop = _container.IsEditMode ? _editor.VideoWallDesktop : _videoWallDesktop;
			// Only virtual monitors hosted on this machine are shown, matching host names without
			// regard to case. Each shows its video-wall assignment number, not its local index.
			foreach (var virtualMonitor in videoWallDesktop.Monitors.Where(m => string.Equals(m.HostName, Environment.MachineName, StringComparison.OrdinalIgnoreCase)))
			{
				// A virtual monitor with no matching local monitor gets no number view.
				var localMonitor = LocalDesktopLayout.Monitors.FirstOrDefault(m => m.Same(virtualMonitor));
				if (localMonitor != null)
				{
					var form = createMonitorNumberView(localMonitor.ScreenBounds, virtualMonitor.VideoWallAssignment.Number);
					form.ShowForm();

					yield return form;
				}
			}
		}

		private IEnumerable<IMonitorNumberView> createLocalDesktopLayoutIdentityViews()
		{
			foreach (var monitor in LocalDesktopLayout.Monitors)
			{
				var form = createMonitorNumberView(monitor.ScreenBounds, monitor.Index);
				form.ShowForm();
				yield return form;
			}
		}

		/// <summary>
		/// Places a fixed 300x300 view near the screen's bottom-left corner. Example: for a screen
		/// with Left 0 and Bottom 1080, the view starts at (0, 780) and the offset moves it to (50,
		/// 730).
		/// </summary>
		private IMonitorNumberView createMonitorNumberView(Rectangle screenBounds, int number)
		{
			var form = _controlsFactory.CreateMonitorNumberView();
			form.MonitorNumber = $"{number}";

			var size = new Size(300, 300);
			var bounds = new Rectangle(new Point(screenBounds.Left, screenBounds.Bottom - size.Height), size);
			bounds.Offset(50, -50);
			form.UpdateBounds(bounds);

			return form;
		}

		private IBaseFormController getFormControllerByActiveForm(Form activeForm)
		{
			// When the active window belongs to none of the created forms, for example when it is
			// null, the current active controller is used.
			return _formCreator.FormControllers.FirstOrDefault(controller => controller.Form == activeForm) ?? _activeFormController;
		}

		private void layoutSelectorController_RemoveDefaultClicked(object sender, EventArgs e)
		{
			// An additional monitor clears its own default layout id and saves the forms; the main
			// monitor saves its last applied layout with the default flag cleared.
			if (IsAdditionalMonitorActive())
			{
				resetCurrentLayoutAsDefaultForAdditionalMonitor(_activeFormController);
			}
			else
			{
				_layoutManager.SaveCurrentLayout(_mainFormController.MonitorController.GetLastAppliedLayout(), useAsDefault: false);
			}
			_layoutSelectorController.SetDefaultLayout(Guid.Empty);
		}

		private void resetCurrentLayoutAsDefaultForAdditionalMonitor(IBaseFormController formController)
		{
			formController.DefaultLayoutId = Guid.Empty;
			_formCreator.SaveForms();
		}

		private void layoutSelectorController_SetAsDefaultClicked(object sender, EventArgs e)
		{
			if (IsAdditionalMonitorActive())
			{
				// An additional monitor stores its last applied layout's GUID as its own default
				// and persists the forms instead of going through the layout manager.
				_activeFormController.DefaultLayoutId = _activeFormController.MonitorController.GetLastAppliedLayout().LayoutGuid;
				_formCreator.SaveForms();
			}
			else
			{
				_layoutManager.SaveCurrentLayout(_mainFormController.MonitorController.GetLastAppliedLayout(), useAsDefault: true);
			}
			// The indicator is taken from the active controller's DefaultLayoutId after either
			// branch has run.
			_layoutSelectorController.SetDefaultLayout(_activeFormController.DefaultLayoutId);
		}

		private void layoutSelectorController_AlarmedLayoutCameraStreamResolutionChanged(object sender, EventArgs e)
		{
			// Two steps: the stored alarm layout's cells get the new resolution for future use,
			// and monitors showing the alarm layout right now get it on their live channels.
			var layout = _layoutManager.AlarmLayout;
			if (layout != null)
			{
				layout.Cells.ForEach(
					cell => cell.VideoParameters.StreamResolution = _layoutSelectorController.AlarmedLayoutCameraStreamResolution);
			}

			foreach (var controller in _formCreator.FormControllers)
			{
				var monitorController = controller.MonitorController;
				if (monitorController?.CurrentLayout != null && monitorController.CurrentLayout.LayoutGuid == StandardLayoutId.ALARM_GUID)
				{
					setAlarmedLayoutCameraStreamResolution(monitorController);
				}
			}
		}

		private void setAlarmedLayoutCameraStreamResolution(IMonitorController monitorController)
		{
			// Sets a manual stream resolution on every channel of the given monitor's view.
			monitorController.View.ChannelCollection.Channels.ForEach(
				o => o.ManualStreamResolution = _layoutSelectorController.AlarmedLayoutCameraStreamResolution);
		}

		private void addLocalDesktopLayout()
		{
			var localDesktopLayout = setLocalDesktopLayout();

			// Do not show video wall toolbox if there is only a set of single monitors:
			if (localDesktopLayout.Monitors.Count > 1)
			{
				_toolbar.Add(localDesktopLayout);
			}

			if (_isVideoWallDesktopAvailable)
			{
				_toolbar.Set(_videoWallDesktop);
			}
		}

		private void addDesktopLayout(IDesktopLayout desktopLayout)
		{
			desktopLayout.ArgumentNotNull("desktopLayout");

			// Replaces any earlier entry for the same host and merges its monitors into the
			// virtual desktop.
			_desktopLayouts[desktopLayout.HostName] = desktopLayout;
			updateVideoWallDesktop(desktopLayout);

			// Removing before adding keeps one toolbar button per host.
			_toolbar.Remove(desktopLayout.HostName);
			_toolbar.Add(desktopLayout);
		}

		private void layoutManager_CurrentLayoutChanged(object sender, DataEventArgs<Guid?> e)
		{
			// When an additional form is active, the new current layout and map are pushed to it
			// explicitly; the desktop layout is rebuilt either way.
			if (IsAdditionalMonitorActive())
			{
				_activeFormController.ApplyCurrentLayoutAndMap();
			}

			updateLocalDesktopLayout();
		}

		private void layoutManager_LayoutReplaced(object sender, DataEventArgs<ILayout> e)
		{
			// A replaced alarm layout gets the selected alarm stream resolution again before it is
			// applied anywhere.
			if (e.Data.LayoutGuid == StandardLayoutId.ALARM_GUID)
			{
				var layout = _layoutManager.AlarmLayout;
				if (layout != null)
				{
					layout.Cells.ForEach(
						cell => cell.VideoParameters.StreamResolution = _layoutSelectorController.AlarmedLayoutCameraStreamResolution);
				}
			}

			// A lazy query: Any evaluates it once, and the UI callback evaluates it again when it
			// runs.
			var monitorControllers = _formCreator.FormControllers
				.Where(controller => controller?.MonitorController?.CurrentLayout != null)
				.Select(controller => controller.MonitorController);

			if (monitorControllers.Any())
			{
				// Each monitor showing the replaced layout's GUID re-applies the new version on
				// the UI thread.
				CallHelper.AsyncMarshalToUiIfRequired(() =>
				{
					monitorControllers.ForEach(controller =>
					{
						if (controller.CurrentLayout?.LayoutGuid == e.Data.LayoutGuid)
						{
							controller.ApplyLayout(e.Data);
							if (e.Data.LayoutGuid == StandardLayoutId.ALARM_GUID)
							{
								setAlarmedLayoutCameraStreamResolution(controller);
							}
						}
						// Favorite buttons are refreshed on every monitor that has a layout, not
						// only on monitors showing the favorites layout. Each button is toggled on
						// when the new favorites layout contains that channel's camera.
						if (e.Data.LayoutGuid == StandardLayoutId.FAVORITE_GUID)
						{
							controller.View.ChannelCollection.Channels.ForEach(
								o => o.View.Elements.View.FavoriteButton.IsToggleOn = e.Data.CameraContains(o.Camera.Identity));
						}
					});
				});
			}

			// Remote monitors showing the same layout get a change request, except for the dynamic
			// layout. Each request is sent asynchronously and not awaited.
			foreach (var desktopLayout in _videoWallController.RemoteDesktopLayouts)
			{
				foreach (var monitor in desktopLayout.Monitors)
				{
					if ((monitor.Layout != null) && (monitor.Layout.LayoutGuid == e.Data.LayoutGuid) &&
						(e.Data.LayoutGuid != StandardLayoutId.DYNAMIC_GUID))
					{
						CallHelper.AsyncInvoke(() => { _videoWallController.SendRequestToChangeLayoutAsync(desktopLayout.HostName, monitor.Bounds, e.Data); }, false);
					}
				}
			}
		}

		private void mapManager_ChangesApplied(object sender, EventArgs eventArgs)
		{
			_formCreator.UpdateMapOnAdditionalMonitorControllers();
		}

		private void mapManager_CurrentMapChanged(object sender, DataEventArgs<SetMapOptions> e)
		{
			_activeFormController.UpdateMap(true, e.Data);
		}

		private void formToScreensController_DesktopLayoutChanged(object sender, EventArgs e)
		{
			updateLocalDesktopLayout();
		}

		void updateAlarmLayoutDisplayedState()
		{
			// True when at least one form shows the alarm layout; alarm layout updating in the
			// alert workflow is enabled only while that holds.
			var alarmLayoutissplayed = _formCreator.FormControllers
				.Where(fc => fc.MonitorController?.CurrentLayout != null)
				.Any(fc => fc.MonitorController.CurrentLayout.LayoutGuid == StandardLayoutId.ALARM_GUID);

			ServiceLocator.GetInstance<IBusinessLayerProvider>()
				.AlertWorkflowProcessor.SetAlarmLayoutUpdatingEnabled(alarmLayoutissplayed);
		}

		private void formCreator_CreateFormsCompleted(object sender, EventArgs e)
		{
			Start();
		}

		private void toolbar_SelectedButtonChanged(object sender, EventArgs e)
		{
			// A forced close, so even a pinned drop-down closes; the button stays selected so the
			// panel can reopen for it.
			if (isVideoWallDesktopContainerVisible())
			{
				closeView(force: true, deselectButton: false);
			}

			// The panel reopens only when the toolbar has both a root pane and a selected button.
			var rootPane = _toolbar.GetRootPane();
			var buttonPressed = _toolbar.SelectedButton;
			if ((rootPane != null) && (buttonPressed != null))
			{
				showPanel(rootPane, buttonPressed);
			}
		}

		private void toolbar_Expanded(object sender, EventArgs e)
		{
			// Not forced, so a pinned drop-down stays open when the toolbar expands.
			if (isVideoWallDesktopContainerVisible())
			{
				closeView(force: false);
			}
		}

		/// <summary>
		/// Handles a drop onto a monitor in the panel. A drop onto a specific grid cell of a layout
		/// button edits a copy of that layout; any other drop is dispatched by the type of the
		/// dragged data.
		/// </summary>
		private void panel_DragDropMonitor(object sender, DataEventArgs<Pair<DragEventArgs, Monitor>> e)
		{
			var dragEventArgs = e.Data.First as DragEventArgs;
			var layoutButton = sender as ILayoutButton;
			if (layoutButton != null && layoutButton.DropLayoutGridPosition >= 0)
			{
				// The button's layout is cloned so the edit does not touch the layout the button
				// holds. It is marked temporary, which also makes configuration changes skip
				// re-applying it on additional forms.
				var newLayout = layoutButton.GetLayout().Clone();
				var cell = newLayout.GetCellAtPosition(layoutButton.DropLayoutGridPosition);
				// Dragged data that is not a camera adapter leaves the cell with a null adapter
				// and a null name.
				cell.CameraAdapter = dragEventArgs.Data as ICameraAdapter;
				cell.CameraAdapterNameForResolve = cell.CameraAdapter?.Name;
				newLayout.IsTemporary = true;
				applyLayoutToMonitor(newLayout, e.Data.Second);
				return;
			}
			showSomethingOnMonitor(dragEventArgs.Data, e.Data.Second);
		}

		/// <summary>
		/// A single camera becomes a one-camera layout, a list of cameras becomes a generated
		/// layout, and an ILayout is cloned. Any other object yields null.
		/// </summary>
		private void showSomethingOnMonitor(object something, Monitor monitor)
		{
			ILayout layoutToApply = null;

			var camera = something as ICameraAdapter;
			if (camera != null)
			{
				layoutToApply = _layoutManager.CreateOneKratorLayoutForCamera(camera);
			}
			else
			{
				var camerasCollection = something as List<ICameraAdapter>;
				if (camerasCollection != null)
				{
					layoutToApply = _layoutManager.CreateLayout(camerasCollection);
				}
				else
				{
					var layoutCell = something as ILayout;
					if (layoutCell != null)
					{
						layoutToApply = layoutCell.Clone();
					}
				}
			}

			applyLayoutToMonitor(layoutToApply, monitor);
		}

		private void applyLayoutToMonitor(ILayout layoutToApply, Monitor monitor)
		{
			// A monitor on another host is handled by a remote change request that is not awaited.
			// A local monitor gets its form created or activated without taking focus.
			if (monitor.HostName != Environment.MachineName)
			{
				CallHelper.AsyncInvoke(() => _videoWallController.SendRequestToChangeLayoutAsync(monitor.HostName, monitor.Bounds, layoutToApply))
					.ConfigureAwait(false);
				return;
			}

			var screen = _systemMonitor.FindScreenForBounds(monitor.Bounds);
			activateOrCreateFormOnScreen(screen, layoutToApply, false);
		}

		private void panel_ChangeLayout(object sender, DataEventArgs<Monitor> e)
		{
			closeView(false, true);
			sendToRemoteMonitor(e.Data);
		}

		/// <summary>
		/// Closes the drop-down, then routes the selection by host.
		/// </summary>
		private void panel_SelectMonitor(object sender, DataEventArgs<Monitor> e)
		{
			closeView(false, true);
			selectRemoteMonitor(e.Data);
		}

		/// <summary>
		/// A remote monitor that already shows a layout has a clone of it loaded as the local
		/// current layout. A remote monitor with no layout is sent the local current layout. A
		/// local monitor is simply selected.
		/// </summary>
		private void selectRemoteMonitor(Monitor monitor)
		{
			if (monitor.HostName != Environment.MachineName)
			{
				if (monitor.Layout != null)
				{
					var layout = monitor.Layout.Clone();
					_layoutManager.RestoreCameraAdaptersForLayoutAsync(layout);
					_layoutManager.CurrentLayout = layout;
				}
				else
				{
					sendToRemoteMonitor(monitor);
				}
			}
			else
			{
				SelectLocalMonitor(monitor);
			}
		}

		/// <summary>
		/// The async work is started and its exceptions are logged; the event handler does not wait
		/// for it.
		/// </summary>
		private void panel_ShowSelectedCamera(object sender, DataEventArgs<Monitor> e)
		{
			CallHelper.AddTaskExceptionLogging(showSelectedCameraOnMonitorAsync(e.Data));
		}

		private async Task showSelectedCameraOnMonitorAsync(Monitor monitor)
		{
			// The drop-down closes first, so the panel is gone before the awaited camera lookup
			// runs.
			closeView(false, true);

			var layoutToApply = await GetLayoutToApplyAsync();

			// Recorded before the layout is applied, so selection changes from then on follow to
			// this monitor.
			_showSelectedCameraMonitor = new Monitor(monitor) { ShowSelectedCamera = true };

			if (monitor.HostName != Environment.MachineName)
			{
				await _videoWallController.SendRequestToChangeLayoutAsync(monitor.HostName, monitor.Bounds, layoutToApply).ConfigureAwait(false);
			}
			else
			{
				var screen = _systemMonitor.FindScreenForBounds(monitor.Bounds);
				activateOrCreateFormOnScreen(screen, layoutToApply, false);
				// The form on that screen, if there is one, is flagged as a copy.
				var c = _formCreator.GetFormController(screen);
				if (c != null)
				{
					c.IsCopy = true;
				}
			}
		}

		private void activeController_SelectedControlChanged(object sender, EventArgs e)
		{
			CallHelper.AddTaskExceptionLogging(showSelectedCameraAsync());
		}

		private async Task showSelectedCameraAsync()
		{
			// Does nothing unless a show-selected-camera monitor is recorded, and nothing while
			// the main form is in layout editing mode.
			if (!_showSelectedCameraMonitor.ShowSelectedCamera
				|| _mainFormController.MonitorController.IsEditingMode)
			{
				return;
			}

			var cameraAdapter = _activeFormController.MonitorController.View.ChannelCollection.SelectedChannel?.Camera;

			// Selected channel may be absent, so try to load camera from combobox
			if (cameraAdapter == null)
			{
				// Without a selected channel, the camera name from the camera selector is resolved
				// instead.
				string cameraName = _activeFormController.MonitorController.View.CameraSelected.Value;
				if (!string.IsNullOrEmpty(cameraName))
				{
					cameraAdapter = await ServiceLocator.GetInstance<IBusinessLayerProvider>().GetCameraAdapterAsync(cameraName);
				}
			}

			// Stops when no camera was found, or when the stored one-camera layout already holds
			// exactly this camera in its single cell, which avoids re-applying the same view.
			if ((cameraAdapter == null) ||
				(_layoutManager.TryGetLayout(StandardLayoutId.XKRATOR_ONE_GUID, out ILayout xkrLayout)
					&& xkrLayout.Cells.Count == 1
					&& xkrLayout.GetCellAtPosition(0).CameraAdapterNameForResolve == cameraAdapter.Name))
			{
				return;
			}

			var oneCameraLayout = _layoutManager.CreateOneKratorLayoutForCamera(cameraAdapter);
			var screen = _systemMonitor.FindScreenForBounds(_showSelectedCameraMonitor.Bounds);
			// The one-camera layout goes to the recorded monitor's screen without taking focus
			// from the active form.
			activateOrCreateFormOnScreen(screen, oneCameraLayout, false);
		}

		/// <summary>
		/// Finds the camera the same way as showSelectedCameraAsync: the selected channel first,
		/// then the name from the camera selector. It then builds a one-camera layout for it.
		/// </summary>
		async Task<ILayout> GetLayoutToApplyAsync()
		{
			var cameraAdapter = _activeFormController.MonitorController.View.ChannelCollection.SelectedChannel?.Camera;
			// Selected channel may be absent, so try to load camera from combobox
			if (cameraAdapter == null)
			{
				string cameraName = _activeFormController.MonitorController.View.CameraSelected.Value;
				if (!string.IsNullOrEmpty(cameraName))
				{
					cameraAdapter = await ServiceLocator.GetInstance<IBusinessLayerProvider>().GetCameraAdapterAsync(cameraName);
				}
			}

			return _layoutManager.CreateOneKratorLayoutForCamera(cameraAdapter);
		}

		private void panel_CloseMonitor(object sender, DataEventArgs<Monitor> e)
		{
			closeView(false, true);
			deleteMonitor(e.Data);
		}

		private void deleteMonitor(Monitor monitor)
		{
			// Deleting the monitor that mirrors the selected camera turns the mirroring off.
			if (_showSelectedCameraMonitor.Index == monitor.Index)
			{
				_showSelectedCameraMonitor.ShowSelectedCamera = false;
			}
			// A remote monitor gets a close request that is not awaited; a local one is closed
			// here.
			if (monitor.HostName != Environment.MachineName)
			{
				CallHelper.AsyncInvoke(async () => await _videoWallController.SendRequestToCloseAdditionalMonitorAsync(monitor.HostName, monitor.Bounds)).ConfigureAwait(false);
				return;
			}
			closeAdditionalMonitor(monitor);
		}

		private void closeAdditionalMonitor(Monitor monitor)
		{
			// Monitors with no layout, or whose bounds match no screen, are left alone. The main
			// form is never closed here, even when its screen matches.
			if (monitor.Layout == null)
			{
				return;
			}

			var screen = _systemMonitor.FindScreenForBounds(monitor.Bounds);
			if (screen == null)
			{
				return;
			}

			var formController = _formCreator.GetFormController(screen);
			if ((formController != null) && (formController != _mainFormController))
			{
				formController.Form.Close();
			}
		}

		// Works for a special case when virtual desktop has not been configured yet and virtual monitors need to be created
		private IVideoWallVirtualDesktop createInitialVideoWallDesktop()
		{
			// Builds a virtual desktop from the local layout alone, each monitor numbered by its
			// own index.
			var desktop = new VideoWallVirtualDesktop(Guid.NewGuid(), string.Empty);

			var localDesktopLayout = LocalDesktopLayout;
			var desktopBounds = localDesktopLayout.TotalBounds;
			var height = 0;

			foreach (var monitor in localDesktopLayout.Monitors)
			{
				var screenBounds = monitor.ScreenBounds;
				// Positions are moved so the desktop's top-left becomes (0,0). Example: with total
				// bounds starting at X = -1920, a monitor at (-1920, 0) becomes (0, 0) and one at
				// (0, 0) becomes (1920, 0).
				screenBounds.Offset(-desktopBounds.X, -desktopBounds.Y);
				height = Math.Max(height, screenBounds.Bottom);

				var virtualMonitor = (Monitor)monitor.Clone();
				virtualMonitor.VideoWallAssignment = new MonitorVideoWallAssignment(monitor.Index, screenBounds.Location);
				desktop.Add(virtualMonitor);
			}

			return desktop;
		}

		/// <summary>
		/// Switches the active form and brings the layout selector, layout manager and listeners up
		/// to date with it.
		/// </summary>
		private void setActiveFormController(IBaseFormController formController)
		{
			_formCreator.SetActiveFormController(formController);
			// The selection handler is moved from the old controller to the new one around the
			// field change, so only the active form's selection triggers mirroring.
			_activeFormController.MonitorController.SelectedControlChanged -= activeController_SelectedControlChanged;

			_activeFormController = formController;
			_activeFormController.UpdateCurrentMap();

			_activeFormController.MonitorController.SelectedControlChanged += activeController_SelectedControlChanged;

			var monitorController = _activeFormController.MonitorController;

			_layoutSelectorController.SetLayoutPagingStatus(monitorController.LayoutPagingActive);
			// The manager's current layout is set to what the new active form last applied, and
			// the selector highlights it, or Guid.Empty when there is none.
			_layoutManager.UpdateCurrentLayoutValue(monitorController.GetLastAppliedLayout());
			_layoutSelectorController.SetSelectedLayout(_layoutManager.CurrentLayout?.LayoutGuid ?? Guid.Empty);
			_layoutSelectorController.SetDefaultLayout(_layoutManager.DefaultLayoutGuid);
			// Only the main form uses the layout manager's default-layout flag.
			_layoutSelectorController.SetUsingDefaultLayout(formController == _mainFormController);
			CallHelper.Call(ActiveMonitorChanged, this);
			setFocusToActiveForm();
		}

		private void monitorController_SelectedControlChanged(object sender, DataEventArgs<bool> e)
		{
			var monitorController = sender.As<IMonitorController>();
			// A cell selection stops paging on that monitor unless its controller allows paging to
			// go on while a cell is selected.
			if (e.Data && !monitorController.CanContinueLayoutPaddingEvenLayoutCellSelected)
			{
				setLayoutPagingState(-1, monitorController);
			}
		}

		private void monitorController_BookmarkListViewVisibleChanged(object sender, EventArgs e)
		{
			var monitorController = sender.As<IMonitorController>();
			// Opening the bookmark list stops paging under the same condition as a cell selection.
			if (monitorController.View.BookmarkListVisible.Value && !monitorController.CanContinueLayoutPaddingEvenLayoutCellSelected)
			{
				setLayoutPagingState(-1, monitorController);
			}
		}

		private void monitorController_SwitchAllCamerasToArchiveRequested(object sender, EventArgs e)
		{
			var monitorController = sender.As<IMonitorController>();
			// A request to switch all cameras to archive stops paging unless the controller allows
			// paging to continue.
			if (!monitorController.CanContinueLayoutPaddingEvenLayoutCellSelected)
			{
				setLayoutPagingState(-1, monitorController);
			}
		}

		private void sendToRemoteMonitor(Monitor monitor)
		{
			// Editing mode is stopped while the current layout is cloned and then restarted, so
			// the clone is taken with editing stopped.
			var wasInEditMode = _mainFormController.MonitorController.IsEditingMode;
			if (wasInEditMode)
			{
				_layoutSelectorController.StopEditing();
			}

			var currentLayout = _layoutManager.CurrentLayout.Clone();

			if (wasInEditMode)
			{
				_layoutSelectorController.StartEditing();
			}

			// The request is started asynchronously and not awaited.
			CallHelper.AsyncInvoke(() => _videoWallController.SendRequestToChangeLayoutAsync(monitor.HostName, monitor.Bounds, currentLayout))
				.ConfigureAwait(false);
		}

		/// <summary>
		/// Shows a layout on a screen, reusing the form already there or creating an additional
		/// form. With makeActive false, the form that was active before is reactivated at the end.
		/// </summary>
		private void activateOrCreateFormOnScreen(ScreenEx screen, ILayout layoutToApply, bool makeActive, int slideShow = -1)
		{
			var existingFormController = _formCreator.GetFormController(screen);
			var newScreen = existingFormController == null;

			// An existing form that is already active and has no layout to apply only gets focus;
			// editing mode and the desktop layout are left alone.
			if (!newScreen && layoutToApply == null && _activeFormController == existingFormController)
			{
				setFocusToActiveForm();
				return;
			}

			// Editing mode is suspended for the whole switch and restored at the end.
			var wasInEditMode = _mainFormController.MonitorController.IsEditingMode;
			if (wasInEditMode)
			{
				_layoutSelectorController.StopEditing();
			}
			var previousFormController = _activeFormController;
			if (!newScreen)
			{
				if (_activeFormController != existingFormController)
				{
					setActiveFormController(existingFormController);
				}
				else
				{
					setFocusToActiveForm();
				}

				if (layoutToApply != null)
				{
					// Setting the manager's current layout after activation applies it to the form
					// that is now active.
					_layoutManager.CurrentLayout = layoutToApply;
				}
			}
			else if (_formCreator.CanAdditionalFormBeCreated())
			{
				if (layoutToApply == null)
				{
					// A new form without a given layout gets a clone of the current layout, with
					// the map arrangement stored for the current map.
					layoutToApply = _layoutManager.CurrentLayout.Clone();
					layoutToApply.MapArrangement = getCurrentMapArrangement(layoutToApply.LayoutGuid);
				}

				var formController = _formCreator.CreateAdditionalForm(screen, layoutToApply, slideShow);

				// The new form's monitor controller is subscribed, registered with the screen
				// tracker under its device name, and then activated.
				subscribeMonitorController(formController.MonitorController);

				_formToScreensController.Add(formController, screen.DeviceName);

				setActiveFormController(formController);

				// The manager is synced to the layout the new form actually applied.
				_layoutManager.CurrentLayout = _activeFormController.MonitorController.GetLastAppliedLayout();

			}
			// Reactivating the previous form lets the layout land on the target screen while focus
			// and selector state return to where they were.
			if (!makeActive && previousFormController != null)
			{
				setActiveFormController(previousFormController);
			}

			// Runs on every path past the early return, even when no additional form could be
			// created.
			updateLocalDesktopLayout();
			updateAlarmLayoutDisplayedState();

			if (wasInEditMode)
			{
				_layoutSelectorController.StartEditing();
			}

		}

		private void setFocusToActiveForm()
		{
			var form = _activeFormController.Form as Form;
			if (form != null)
			{
				// Focus is set after a delay and only when the active form is a WinForms Form.
				CallHelper.Delay(100, () => form.Focus());
			}
		}

		/// <summary>
		/// Returns a clone of the arrangement stored for this layout and the current map, or a new
		/// empty arrangement when there is no current map or nothing is stored.
		/// </summary>
		private MapArrangement getCurrentMapArrangement(Guid currentLayoutId)
		{
			MapArrangement currentMapArrangement = null;
			var mapManager = ServiceLocator.GetInstance<IMapManager>();
			if (mapManager.CurrentMap != null)
			{
				var currentMapId = mapManager.CurrentMap.Id;
				if (mapManager.MapArrangementCollection.TryGetValue(currentLayoutId, currentMapId, out currentMapArrangement))
				{
					currentMapArrangement = currentMapArrangement.Clone();
				}
			}

			return currentMapArrangement ?? new MapArrangement();
		}

		private void closeView(bool force = false, bool deselectButton = true)
		{
			// A pinned drop-down ignores unforced closes, and its toolbar button also stays
			// selected.
			if (!force && _container.IsPinned)
			{
				return;
			}

			_panel.SetFocus(false);

			// The visibility event is raised only when the container was actually attached.
			if (isVideoWallDesktopContainerVisible())
			{
				_container.Close();
				onDropDownPanelVisibleChanged(false);
			}
			if (deselectButton)
			{
				_toolbar.DeselectButton();
			}
		}

		private void showPanel(IBaseRootPane rootPane, ISimpleButton button)
		{
			// The container is placed on the root pane's top layer, aligned with the button's left
			// edge, with Y set to the button's height.
			_panel.SetFocus(button.IsFocused);
			rootPane.Controls.Add(_container);
			rootPane.Controls.BringToFront(_container);

			var point = button.ClientPointToRoot(new Point(0, 0));
			point.Y = button.Height;

			_container.Location = point;

			// A button for one host's layout shows only that layout; any other button shows the
			// whole video wall.
			var desktopLayoutButton = button as IDesktopLayoutButton;
			if (desktopLayoutButton != null)
			{
				viewSingleDesktopLayout(desktopLayoutButton.DesktopLayout);
			}
			else
			{
				viewVideoWallDesktop();
			}

			onDropDownPanelVisibleChanged(true);
		}

		/// <summary>
		/// Rebuilds the local layout, merges it into the virtual desktop, refreshes the toolbar and
		/// persists the forms.
		/// </summary>
		private void updateLocalDesktopLayout()
		{
			var localDesktopLayout = setLocalDesktopLayout();
			updateDesktopLayout(localDesktopLayout);

			if (_isVideoWallDesktopAvailable)
			{
				_toolbar.Set(_videoWallDesktop);
			}

			// A host with only one monitor gets no toolbar button of its own, so a single-monitor
			// local layout removes it.
			if (localDesktopLayout.Monitors.Count > 1)
			{
				_toolbar.Update(localDesktopLayout);
			}
			else
			{
				_toolbar.Remove(localDesktopLayout.HostName);
			}

			_toolbar.InvalidateLayout();

			// Forms are saved on every rebuild, so screen assignments persist after each change.
			_formCreator.SaveForms();
		}

		private void updateDesktopLayout(IDesktopLayout desktopLayout)
		{
			_desktopLayouts[desktopLayout.HostName] = desktopLayout;
			updateVideoWallDesktop(desktopLayout);
		}

		private IDesktopLayout setLocalDesktopLayout()
		{
			// Stored before updateVideoWallDesktop, so createInitialVideoWallDesktop can find the
			// local entry when no virtual desktop exists yet.
			var desktopLayout = _formCreator.GetDesktopLayout();
			_desktopLayouts[desktopLayout.HostName] = desktopLayout;
			updateVideoWallDesktop(desktopLayout);

			updateDesktopLayoutAvailability();

			// The video wall controller is told the local layout so it can offer it to other
			// hosts.
			_videoWallController.SetLocalDesktopLayout(desktopLayout);

			return desktopLayout;
		}

		private void updateDesktopLayoutAvailability()
		{
			// Remote hosts count only when video wall use is licensed and at least one remote
			// layout is known.
			var isSomeoneRemoteAvailable = ServiceLocator.GetInstance<ILicenseTypeService>().IsVideoWallAvailable
										&& _videoWallController.RemoteDesktopLayouts.Any();

			// Example: when not in editing mode, a single-screen machine with one licensed remote
			// host is available. In editing mode nothing is available, which also closes the
			// drop-down.
			IsDesktopLayoutAvailable = !_mainFormController.MonitorController.IsEditingMode && (_formCreator.IsMultiMonitorConfigurationAvailable || isSomeoneRemoteAvailable);
		}

		void globalEvents_GlobalMouseDown(object sender, GlobalMouseEventArgs e)
		{
			// A mouse-down anywhere outside the drop-down and the toolbar closes it, unless it is
			// pinned.
			if (isVideoWallDesktopContainerVisible() && _container.Parent != null)
			{
				if (!e.ControlWithMouse.IsAncestor(_container)
					&& !e.ControlWithMouse.IsAncestor(_toolbar))
				{
					closeView(false, true);
				}
			}
		}

		private void onDesktopLayoutAvailabilityChanged()
		{
			CallHelper.Call(DesktopLayoutAvailabilityChanged, this, IsDesktopLayoutAvailable);
		}

		private void onDropDownPanelVisibleChanged(bool isVisible)
		{
			CallHelper.Call(DropDownPanelVisibleChanged, this, isVisible);
		}

		private void onVideoWallDesktopChanged(IVideoWallVirtualDesktop videoWallDesktop)
		{
			_videoWallDesktop = videoWallDesktop;

			if (!_isVideoWallDesktopAvailable)
			{
				return;
			}

			_toolbar.Set(_videoWallDesktop);

			if (!_container.IsEditMode && isVideoWallDesktopContainerVisible() && !_panel.IsSingleDesktopLayoutViewing)
			{
				viewVideoWallDesktop();
			}
		}

		private void videoWallController_RequestToIdentifyMonitors(object sender, DataEventArgs<bool> e)
		{
			processIdentifyMonitorsRequest(e.Data);
		}

		private void videoWallController_VideoWallCollectionChanged(object sender, KeyValueDataEventArgs<string, bool> e)
		{
			// The key is the host name and the value says whether that host is now available.
			var hostName = e.Key;
			var isAvailable = e.Value;
			updateDesktopLayoutAvailability();

			if (isAvailable)
			{
				var desktopLayout = _videoWallController.RemoteDesktopLayouts.FirstOrDefault(cfg => cfg.HostName == hostName);
				// A known host has its stored layout and toolbar button updated; an unknown host
				// is added.
				if (_desktopLayouts.ContainsKey(hostName))
				{
					updateDesktopLayout(desktopLayout);
					_toolbar.Update(desktopLayout);
				}
				else
				{
					addDesktopLayout(desktopLayout);
				}
			}
			else
			{
				// A departed host loses its button and entry. While editing, only the editor's
				// list of layouts is refreshed; otherwise an open whole-wall view is redrawn.
				_toolbar.Remove(hostName);
				_desktopLayouts.Remove(hostName);

				if (_container.IsEditMode)
				{
					_editor.SetAvailableDesktopLayouts(_desktopLayouts.Values);
				}
				else if (isVideoWallDesktopContainerVisible() && !_panel.IsSingleDesktopLayoutViewing)
				{
					viewVideoWallDesktop();
				}
			}

			if (_isVideoWallDesktopAvailable)
			{
				_toolbar.Set(_videoWallDesktop);
			}

			_toolbar.InvalidateLayout();
		}

		private void updateVideoWallDesktop(IDesktopLayout desktopLayout)
		{
			// The virtual desktop is fetched once from the video wall controller; when it has
			// none, one is built from the local layout.
			if (_videoWallDesktop == null && !_videoWallController.TryGetVideoWallDesktop(out _videoWallDesktop))
			{
				_videoWallDesktop = createInitialVideoWallDesktop();
			}

			// Each monitor of the given layout updates the matching virtual monitor.
			foreach (var monitor in desktopLayout.Monitors)
			{
				_videoWallDesktop.UpdateFrom(monitor);
			}

			// While editing, only the editor's list of layouts is refreshed; the views are not
			// redrawn under the editor.
			if (_container.IsEditMode)
			{
				_editor.SetAvailableDesktopLayouts(_desktopLayouts.Values);
				return;
			}

			// An open drop-down redraws either the whole wall, or the single layout when it
			// belongs to this host.
			if (isVideoWallDesktopContainerVisible())
			{
				if (!_panel.IsSingleDesktopLayoutViewing)
				{
					viewVideoWallDesktop();
				}
				else if (_panel.SingleDesktopLayout.HostName == desktopLayout.HostName)
				{
					viewSingleDesktopLayout(desktopLayout);
				}
			}
		}

		private bool isVideoWallDesktopContainerVisible()
		{
			// The container counts as visible while it is attached to a parent.
			return _container.Parent != null;
		}

		private void videoWallController_RequestToCloseAdditionalMonitor(object sender, DataEventArgs<RectangleF> e)
		{
			// The remote request carries bounds; the local monitor is the one whose bounds contain
			// their center point. Example: for bounds (0, 0, 1920, 1080) the point is (960, 540).
			var center = e.Data.GetCenter();
			if (!_desktopLayouts.TryGetValue(Environment.MachineName, out var layout))
			{
				Log.Error($"Remote request to close monitor cannot be processed. There is no monitor for supplied bounds: {e.Data}");
				return;
			}
			var monitor = layout.Monitors.Where(mon => mon.Bounds.Contains(center)).FirstOrDefault();
			if (monitor != null)
			{
				closeAdditionalMonitor(monitor);
			}
		}

		private void videoWallController_RequestToChangeLayout(object sender, DataEventArgs<KeyValuePair<RectangleF, ILayout>> e)
		{
			var layout = e.Data.Value;

			// Layouts unknown here are kept non-persistent; known ones are updated without saving.
			// Either way the layout is shown without taking focus.
			_layoutManager.RestoreCameraAdaptersForLayoutAsync(layout);

			// One+ layout from another workstation would be processed without saving it
			if (!_layoutManager.Layouts.Any(l => l.LayoutGuid == layout.LayoutGuid))
			{
				_layoutManager.AddOrUpdateNonPersistentLayout(layout);
			}
			else
			{
				_layoutManager.AddOrUpdateLayout(layout, false, saveCommand: null);
			}

			var screen = _systemMonitor.FindScreenForBounds(e.Data.Key);
			if (screen == null)
			{
				Log.Error($"Cannot change layout on selected monitor. Screen for selected monitor {e.Data.Key} is not found.");
				return;
			}

			activateOrCreateFormOnScreen(screen, layout, makeActive: false);
		}

		private void hotKeys_CommandExecuteRequest(object sender, HotKeyCommandEventArgs dataEventArgs)
		{
			var command = dataEventArgs.Command;

			// Number-based commands open the number dialog. Next and previous camera switch the
			// active monitor by +1 or -1. All other commands are ignored here.
			if (!(command is SelectMonitorByNumber) && !(command is ShowLayoutOnMonitor) && !(command is ShowCameraOnMonitor) && !(command is SwitchMonitorToShowSelection) && !(command is DeleteMonitorLayout) && !(command is SelectCameraByNumber) &&
				!(command is ReplaceCameraByNumber) && !(command is SelectLayoutByNumber) && !(command is SelectLayoutById) && !(command is RecallPreset))
			{
				if (command is SelectNextCamera)
				{
					_activeFormController.MonitorController.SwitchCamera(1);
				}
				else if (command is SelectPrevCamera)
				{
					_activeFormController.MonitorController.SwitchCamera(-1);
				}
				return;
			}

			selectByNumber(dataEventArgs.Command, string.Empty);
		}

		private void hotKeysInputManager_DigitKeyPressed(object sender, DataEventArgs<Contracts.DigitKeyInfo> e)
		{
			// If hot keys input dialog has just started to show
			if (_hotKeyCommandDialog != null)
			{
				// A dialog that is already open takes the digits itself.
				return;
			}

			// Digits start camera selection only when an additional form is focused or the layouts
			// tab is open. An edit control that has focus keeps the digits, and an active
			// telemetry session or a numpad key also blocks it.
			if (!isLayoutsTabOpened())
			{
				return;
			}

			var hotKeysInputManager = sender.As<IHotKeysInputManager>();

			// If any text box is focused just input digits here
			if (hotKeysInputManager.AnyEditControlActive())
			{
				return;
			}

			var formController = getFormControllerByActiveForm(Form.ActiveForm);

			// If the user performs telemetry session
			if (formController.TelemetryController.IsSessionActive)
			{
				return;
			}

			if (e.Data.IsNumPad)
			{
				return;
			}

			// The pressed digit becomes the first character of a camera-number dialog.
			var hkCommand = ServiceLocator.GetInstance<HkCommandBuilder>().GetInstance<SelectCameraByNumber>();
			selectByNumber(hkCommand, e.Data.Key);
		}

		private bool isLayoutsTabOpened()
		{
			// True when some window other than the main form is active, or when the main form's
			// layouts tab is open.
			return _mainFormController.Form != Form.ActiveForm || _mainFormController.IsLayoutsTabOpened;
		}

		private void selectByNumber(IHotKeyCommand command, string number)
		{
			var rootPane = _mainFormController.VideoMonitorView.GetRootPane();
			if (rootPane != null)
			{
				// No number dialog opens while an archive position selector or export notes dialog
				// is on the main root pane.
				var isArchivePositionSelectorPresent = rootPane.Controls.Any(c => c is IArchivePositionSelectorDialog || c is IExportNotesDialog);
				if (isArchivePositionSelectorPresent)
				{
					return;
				}
			}

			ensureSelectByNumberForm(command, number);
		}

		private void ensureSelectByNumberForm(IHotKeyCommand command, string number)
		{
			if (_hotKeyCommandDialog != null)
			{
				return;
			}

			var rootPane = _mainFormController.VideoMonitorView.GetRootPane();

			var label = string.Empty;
			// The label depends on whether the number picks a monitor, camera, layout or preset;
			// any other command gets an empty label.
			if (command is SelectMonitorByNumber || command is ShowLayoutOnMonitor || command is ShowCameraOnMonitor || command is SwitchMonitorToShowSelection || command is DeleteMonitorLayout)
			{
				label = StringResources.SelectMonitorByNumberForm_MonitorNumberLabel;
			}
			else if (command is SelectCameraByNumber || command is ReplaceCameraByNumber)
			{
				label = StringResources.SelectCameraByNumberForm_CamNumberLabel;
			}
			else if (command is SelectLayoutByNumber || command is SelectLayoutById)
			{
				label = StringResources.SelectCameraByNumberForm_LayoutNumberLabel;
			}
			else if (command is RecallPreset)
			{
				label = StringResources.RecallPresetForm_PresetNumberLabel;
			}

			_hotKeyCommandDialog = _controlsFactory.CreateHotKeyCommandDialog("{510AA2A7-8CB0-4B21-8344-94DCB03E1425}", command);
			_hotKeyCommandDialog.LabelText = label;
			// Closing the dialog destroys it, which clears the field and lets a new dialog open.
			_hotKeyCommandDialog.OkButtonClicked += hotKeyCommandDialogOnOkButtonClicked;
			_hotKeyCommandDialog.Closed += selectHotKeyCommandDialogClosed;
			_hotKeyCommandDialog.Number = number;

			_hotKeyCommandDialog.ShowMiddleCenter(rootPane);
		}

		/// <summary>
		/// Interprets the entered number according to the command.
		/// </summary>
		private void hotKeyCommandDialogOnOkButtonClicked(object sender, EventArgs e)
		{
			int monitorNumber;
			// Text that does not parse becomes -1, which skips every numbered command below.
			if (!int.TryParse(_hotKeyCommandDialog.Number, out monitorNumber))
			{
				monitorNumber = -1;
			}

			var hkCommand = _hotKeyCommandDialog.Command;
			var formController = getFormControllerByActiveForm(Form.ActiveForm);
			// The display id is built from the raw text, so camera commands still run when the
			// text is not a plain number.
			var displayId = (DisplayId)_hotKeyCommandDialog.Number;

			if (monitorNumber != -1)
			{
				switch (hkCommand)
				{
					case RecallPreset _:
						formController.TelemetryController.RecallPreset(monitorNumber);

						return;
					case SelectLayoutByNumber _:
						formController.MonitorController.SelectLayoutByNumber(monitorNumber);

						return;
					case SelectLayoutById _:
						formController.MonitorController.SelectLayoutById(monitorNumber);

						return;
					case DeleteMonitorLayout _:
						// Monitor commands look up the virtual desktop's monitor by the entered
						// number; an unknown number does nothing.
						if (_videoWallDesktop.TryGetMonitorBy(monitorNumber, out var virtualMonitorToClearLayout))
						{
							deleteMonitor(virtualMonitorToClearLayout);
						}

						return;
					case SwitchMonitorToShowSelection _:
						if (_videoWallDesktop.TryGetMonitorBy(monitorNumber, out var monitorToProvideSelection))
						{
							CallHelper.AddTaskExceptionLogging(showSelectedCameraOnMonitorAsync(monitorToProvideSelection));
						}

						return;
					case ShowCameraOnMonitor _:
						// Needs a selected channel on the active monitor; its camera is shown on
						// the chosen monitor.
						if (ActiveMonitorController.View.ChannelCollection.SelectedChannel != null && _videoWallDesktop.TryGetMonitorBy(monitorNumber, out var monitorToShowCamera))
						{
							showSomethingOnMonitor(ActiveMonitorController.View.ChannelCollection.SelectedChannel.Camera, monitorToShowCamera);
						}

						return;
					case ShowLayoutOnMonitor _:
						if (_videoWallDesktop.TryGetMonitorBy(monitorNumber, out var monitorToShowLayout))
						{
							showSomethingOnMonitor(_mainFormController.MonitorController.CurrentLayout, monitorToShowLayout);
						}

						return;
					case SelectMonitorByNumber _:
						if (_videoWallDesktop.TryGetMonitorBy(monitorNumber, out var monitorToSelect))
						{
							selectRemoteMonitor(monitorToSelect);
						}

						return;
				}
			}

			if (hkCommand is SelectCameraByNumber || hkCommand is ReplaceCameraByNumber)
			{
				// Camera selection is not run here: the dialog is given an async callback that it
				// awaits with its own cancellation token.
				_hotKeyCommandDialog.WaitForAsyncCompletion = async cancellationToken =>
				{
					IFolder folder = _layoutSelectorController.SelectedFolder;
					await formController.MonitorController.SelectCameraByDisplayIdAsync(hkCommand is ReplaceCameraByNumber, displayId, folder, cancellationToken);
				};
			}
		}

		private void destroySelectByNumberForm()
		{
			if (_hotKeyCommandDialog == null)
			{
				return;
			}

			// The field is cleared after disposal so the next hot key can open a new dialog.
			_hotKeyCommandDialog.Closed -= selectHotKeyCommandDialogClosed;
			_hotKeyCommandDialog.Dispose();
			_hotKeyCommandDialog = null;
		}

		private void selectHotKeyCommandDialogClosed(object sender, EventArgs e)
		{
			destroySelectByNumberForm();
		}

		private void viewVideoWallDesktop()
		{
			_container.ViewVideoWallDesktop(_videoWallDesktop, _desktopLayouts.Values);
		}

		private void viewSingleDesktopLayout(IDesktopLayout desktopLayout)
		{
			_container.ViewSingleDesktopLayout(desktopLayout);
		}

		private void editVideoWallDesktop()
		{
			_container.EditVideoWallDesktop(_videoWallDesktop, _desktopLayouts.Values);
		}

		private async Task saveVideoWallDesktopAsync()
		{
			try
			{
				// The editor's desktop becomes the shared one and the view is redrawn before
				// saving. A failed save is logged, and the local state keeps the edited desktop.
				_videoWallDesktop = _editor.VideoWallDesktop;
				_toolbar.Set(_videoWallDesktop);
				viewVideoWallDesktop();
				await _videoWallController.SaveVideoWallDesktopAsync(_videoWallDesktop).ConfigureAwait(false);
			}
			catch (Exception ex)
			{
				Log.Error(ex);
			}
		}

		private void sendRequestToIdentifyMonitors(IdentifyMonitorsEventArgs e)
		{
			// The request goes to the video wall controller with the host name. A null host name
			// or this machine's name also shows the numbers locally, asynchronously.
			_videoWallController.SendRequestToIdentifyMonitors(e.HostName, e.OriginalIdentity);

			if (e.HostName == null || e.HostName == Environment.MachineName)
			{
				CallHelper.AsyncInvoke(() => processIdentifyMonitorsRequest(e.OriginalIdentity));
			}
		}

		/// <summary>
		/// Keeps the drop-down below the selected button and inside the root pane; does nothing
		/// when there is no selected button or the container is detached.
		/// </summary>
		private void correctContainerBounds()
		{
			if (_toolbar.SelectedButton == null || _container.Parent == null)
			{
				return;
			}

			var rootPane = _container.GetRootPane();
			var point = _toolbar.SelectedButton.ClientPointToRoot(new Point(0, _toolbar.SelectedButton.Height));

			var size = _container.Size;

			// Example: with a root pane 1000 wide, a container 400 wide and the button at X 700,
			// 700 + 400 exceeds 1000, so X becomes 600.
			var x = point.X + size.Width > rootPane.Width
				? rootPane.Width - size.Width
				: point.X;

			// Width is capped at the pane's width. Height is capped at the space below the button
			// minus a 16-pixel margin.
			var newSize = new Size(Math.Min(rootPane.Width, size.Width), Math.Min(rootPane.Height - point.Y - 16, size.Height));
			// A negative X means the container is wider than the pane. Example: pane 300 wide,
			// container 400: X would be -100, so the width is capped at 300, X becomes 0, and the
			// 16-pixel margin is added back to the height.
			if (x < 0)
			{
				x = (rootPane.Width - newSize.Width) / 2;
				newSize += new Size(0, 16);
			}

			var newBounds = new Point(x, point.Y);
			_container.Bounds = new Rectangle(newBounds, newSize);

		}

		/// <summary>
		/// Entering or leaving layout editing mode recomputes whether desktop layouts are
		/// available.
		/// </summary>
		private void monitorController_EditingModeChanged(object sender, EventArgs e)
		{
			updateDesktopLayoutAvailability();
		}

		#endregion

		/// <summary>
		/// Adapts subscribeMonitorController to the form-controller list that Start iterates.
		/// </summary>
		private void subscribeFormController(IBaseFormController formController)
		{
			subscribeMonitorController(formController.MonitorController);
		}

		private void setVideoWallDesktopAvailability(bool available)
		{
			if (_isVideoWallDesktopAvailable == available)
			{
				return;
			}

			_isVideoWallDesktopAvailable = available;

			if (_isVideoWallDesktopAvailable)
			{
				_toolbar.Set(_videoWallDesktop);
				return;
			}

			_toolbar.RemoveVideoWallVirtualDesktop();
		}

		private IObservable<IVideoWallVirtualDesktop> loadVideoWallDesktop(Unit unit)
		{
			return Observable.FromAsync(() => Task.Run(() =>
			{
				_videoWallController.TryGetVideoWallDesktop(out var videoWallDesktop);
				return videoWallDesktop;
			}));
		}

		private void onSelectedCameraChanged(string cameraName)
		{
			CallHelper.AddTaskExceptionLogging(showSelectedCameraAsync());
		}
	}
}
