/*
 * Drives the layout selector. It keeps the view's thumbnail list in step with the layout manager
 * and runs two sessions: layout editing and the separate delete/reorder mode. It also sets the
 * selector menu and the live/archive/search buttons. Start supplies the monitor and desktop layout
 * controllers that most handlers use and wires view, presenter, business-layer and service events;
 * Stop removes most of them again. An edit runs from startEditing through switchOnLayoutEditing
 * and ends either in forceCompleteEditModeAsync, which queues a SaveMapAndLayoutCommand, or in
 * cancelChanges, which returns to the layout held in _lastSelectedLayoutId. While a session is
 * open, PreventDomainChange blocks domain switches from the folder selector, and bursts of channel
 * and licence events are sampled down to one UI update per 500 ms.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Norvivio.Bl.Layout;
using Norvivio.Bl.Security;
using Norvivio.Bl.Tz;
using DynamicData;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.BusinessLayer.Contracts.Domain;
using DRAREREX.BusinessLayer.Contracts.Folder;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.Contracts.Map;
using DRAREREX.BusinessLayer.Contracts.Save;
using DRAREREX.BusinessLayer.Contracts.Security;
using DRAREREX.BusinessLayer.LogicalObjects;
using DRAREREX.BusinessLayer.Model;
using DRAREREX.BusinessLayer.Model.Save;
using DRAREREX.BusinessLayer.Utility;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.Controllers;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Dialog;
using DRAREREX.Framework.UI.Contracts.GraphicControls.LayoutSelector;
using DRAREREX.Framework.UI.Contracts.GraphicControls.ShareLayoutDialog;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel;
using DRAREREX.Framework.UI.Contracts.Zoom;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.DependencyInjector;
using DRAREREX.System.Video.Contracts.Controllers.Monitor;
using DRAREREX.System.Video.Contracts.Controls.Monitor;
using DRAREREX.System.Video.Controllers;
using Timer = System.Threading.Timer;
using TimeZone = Norvivio.Bl.Tz.TimeZone;

namespace DRAREREX.Framework.UI.Controllers
{
	public partial class LayoutSelectorController : ILayoutSelectorController, IDropDownPanelController, IDisposable
	{
		private static readonly ILogger Log = Framework.BaseUtils.Logging.Log.WithContext<LayoutSelectorController>();
		/// <summary>
		/// Sampling window for both subjects below; a burst of triggers inside one 500 ms window
		/// produces a single refresh at its end.
		/// </summary>
		private const int UPDATE_WAIT_MILLISECONDS = 500;
		/// <summary>
		/// Layouts marked in delete mode. They are applied by
		/// saveDeleteOrReorderLayoutsChangesAsync and dropped by revertDeleteOrReorderChanges, and
		/// both clear the list.
		/// </summary>
		private readonly List<ILayout> _layoutsToDelete = new List<ILayout>();
		private readonly IBusinessLayerProvider _businessProvider;
		private readonly ILayoutSelectorButtonPresenter _buttonPresenter;
		private readonly ISaveChangesProcessor _saveChangesProcessor;
		/// <summary>
		/// Raw trigger for the top-button refresh; Start samples it so onUpdateLiveArchiveEnable
		/// runs at most once per UPDATE_WAIT_MILLISECONDS on the main scheduler.
		/// </summary>
		private readonly Subject<Unit> _onLiveArchiveEnableUpdated = new Subject<Unit>();
		private readonly Subject<Unit> _onLicenseTypeChanged = new Subject<Unit>();
		private IDragDropManager _dragDropManager;
		/// <summary>
		/// Guards Start against a second call; the audio handler also checks it so that events
		/// arriving after Stop are ignored.
		/// </summary>
		private bool _isStarted;
		private IDesktopLayoutController _desktopLayoutController;
		private IMonitorController _monitorController;
		/// <summary>
		/// Layout to return to when an edit is cancelled; IsCurrentLayoutChanged also compares
		/// against it.
		/// </summary>
		private Guid _lastSelectedLayoutId;
		/// <summary>
		/// True from preSaveNewLayout until the edit ends. It forces forceCompleteEditModeAsync to
		/// save and add a thumbnail even when the layout equals a stored one.
		/// </summary>
		private bool _isNewLayout;
		private ILicenseTypeService _licenseTypeService;
		/// <summary>
		/// Set once by initPermissions in the constructor. When false, edits can neither start nor
		/// be saved.
		/// </summary>
		private bool _isChangingLayoutsAllowed;
		private bool _isEditingMapAllowed;
		/// <summary>
		/// Order captured when delete/reorder mode opens, used to restore the list on revert.
		/// </summary>
		private List<Guid> _savedLayoutsOrder;
		/// <summary>
		/// Order the user dragged or the manager reported during delete/reorder mode; passed to
		/// DeleteAndOrderLayouts on save.
		/// </summary>
		private List<Guid> _newLayoutsOrder;
		/// <summary>
		/// Share state per role SID for the current layout. It is built lazily when the share
		/// dialog opens and set back to null by clearLayoutSharing whenever an edit starts, is
		/// cancelled or is refused.
		/// </summary>
		private IDictionary<Guid, ILayoutShare> _layoutShares;
		private readonly FolderSelectorController _folderSelectorController;
		/// <summary>
		/// Backing field of PreventDomainChange; while true, folder selection changes do not move
		/// layouts and maps to another domain.
		/// </summary>
		private bool _preventDomainChange;
		/// <summary>
		/// Root whose domain is currently loaded into the layout and map managers; it starts as the
		/// main root.
		/// </summary>
		private IRootContainer _currentRoot;
		/// <summary>
		/// Folder chosen at the last domain switch; handed back to the folder selector when the
		/// block is lifted.
		/// </summary>
		private IFolder _lastSelectedFolder;
		private readonly IUIControlsFactory _controlsFactory;
		private IShareLayoutDialog _shareLayoutDialog;
		/// <summary>
		/// Subscriptions made in Start; Start disposes the old container and creates a new one each
		/// time, and Stop disposes it.
		/// </summary>
		private CompositeDisposable _cleanup = new CompositeDisposable();
		/// <summary>
		/// Time-zone list subscription of the current root, replaced on every domain switch.
		/// </summary>
		private IDisposable _timeZoneManagerSubscription;
		/// <summary>
		/// Fixed main monitor view. It owns the share dialog and is used for the auto-fit reset;
		/// the active view below can differ from it.
		/// </summary>
		private readonly IVideoMonitorView _mainVideoMonitorView;
		/// <summary>
		/// Monitor view whose channels drive the top buttons; it follows the desktop controller's
		/// active monitor.
		/// </summary>
		private IVideoMonitorView _activeVideoMonitorView;
		private IDisposable _activeVideoMonitorViewSubscription;
		private readonly ILayoutSelectorView _view;
		/// <summary>
		/// Last seen sort mode, so that configuration changes rebuild the thumbnails only when the
		/// mode really changes.
		/// </summary>
		private LayoutSortMode _currentLayoutSortMode;
		private readonly ObjectTreePanelController _objectTreeController;
		private ILayoutManager LayoutManager => _businessProvider.LayoutManager;
		private IMapManager MapManager => _businessProvider.MapManager;
		/// <summary>
		/// True when a layout is current and it is either not shared or shared with write access;
		/// false with no current layout.
		/// </summary>
		private bool isEditingAllowed => LayoutManager.CurrentLayout != null
		                                 && (!LayoutManager.IsSharedLayout(LayoutManager.CurrentLayout)
		                                     || LayoutManager.HasWriteAccess(LayoutManager.CurrentLayout));
		/// <summary>
		/// False before Start because _monitorController is still null.
		/// </summary>
		private bool isEditModeOff
			=> _monitorController != null && !_monitorController.IsLayoutEditing;

		public event DataEventHandler<bool> DropDownPanelVisibleChanged;
		/// <summary>
		/// Forwarded straight to the presenter, so subscribers attach to the presenter's event
		/// rather than to a field of this class; the next three events work the same way.
		/// </summary>
		public event DataEventHandler<int> LayoutPagingSwitched
		{
			add { _buttonPresenter.LayoutPagingSwitched += value; }
			remove { _buttonPresenter.LayoutPagingSwitched -= value; }
		}
		public event EventHandler AlarmedLayoutCameraStreamResolutionChanged
		{
			add { _buttonPresenter.AlarmedLayoutCameraStreamResolutionChanged += value; }
			remove { _buttonPresenter.AlarmedLayoutCameraStreamResolutionChanged -= value; }
		}
		public event EventHandler SetAsDefaultClicked
		{
			add { _buttonPresenter.SetAsDefaultClicked += value; }
			remove { _buttonPresenter.SetAsDefaultClicked -= value; }
		}
		public event EventHandler RemoveDefaultClicked
		{
			add { _buttonPresenter.RemoveDefaultClicked += value; }
			remove { _buttonPresenter.RemoveDefaultClicked -= value; }
		}

		/// <summary>
		/// Both view fields start as the given monitor view, and the active one later follows the
		/// active monitor. Permissions are read here once, before Start runs.
		/// </summary>
		public LayoutSelectorController(
			IBusinessLayerProvider businessLayerProvider,
			IUIControlsFactory controlsFactory,
			ILayoutSelectorButtonPresenter buttonPresenter,
			ILayoutSelectorView view,
			FolderSelectorController folderSelectorController,
			IVideoMonitorView videoMonitorView,
			ObjectTreePanelController objectTreeController)
		{
			_businessProvider = businessLayerProvider.ArgumentNotNull(nameof(businessLayerProvider));
			_buttonPresenter = buttonPresenter.ArgumentNotNull(nameof(buttonPresenter));
			_view = view.ArgumentNotNull(nameof(view));
			_mainVideoMonitorView = _activeVideoMonitorView = videoMonitorView.ArgumentNotNull(nameof(videoMonitorView));
			_controlsFactory = controlsFactory;
			// Resolved through the service locator rather than injected; the same processor
			// receives every queued save command.
			_saveChangesProcessor = ServiceLocator.GetInstance<ISaveChangesProcessor>();
			_folderSelectorController = folderSelectorController;
			_currentRoot = _businessProvider.RootCollection.MainRoot;
			_objectTreeController = objectTreeController;
			initPermissions();
		}

		public void SetDefaultLayout(Guid id)
		{
			_view.DefaultLayoutId = id;
		}

		public void SetUsingDefaultLayout(bool allowed)
		{
			_view.CanUseDefaultLayout = allowed;
		}

		public void SetSelectedLayout(Guid id)
		{
			_view.SelectedLayoutId = id;
		}

		public CameraStreamResolution AlarmedLayoutCameraStreamResolution => _buttonPresenter.AlarmedLayoutCameraStreamResolution;

		/// <summary>
		/// Setter only. Setting the current value again does nothing. Lifting the block (true to
		/// false) tells the folder selector to resume, passing the folder remembered at the last
		/// domain switch.
		/// </summary>
		protected bool PreventDomainChange
		{
			set
			{
				if (_preventDomainChange == value)
				{
					return;
				}
				_preventDomainChange = value;
				if (!value)
				{
					_folderSelectorController.StorageChangeResumed(_lastSelectedFolder);
				}
			}
		}

		/// <summary>
		/// Only the first call per start/stop cycle takes effect; a repeated call just logs an
		/// error. The old _cleanup is replaced because Stop leaves it disposed, and a disposed
		/// CompositeDisposable disposes anything added to it at once.
		/// </summary>
		public void Start(IMonitorController monitorController, IDesktopLayoutController desktopLayoutController)
		{
			Log.Debug("Begin starting");
			if (!_isStarted)
			{
				_cleanup.Dispose();
				_cleanup = new CompositeDisposable();

				_desktopLayoutController = desktopLayoutController;
				_monitorController = monitorController;

				// Sort mode is read before the first thumbnail build so the view's reorder
				// permission matches the list it shows.
				_currentLayoutSortMode = _businessProvider.MainConfigurationManager.UIOptions.LayoutSortMode;
				updateCanReorderLayouts();

				// A 60-second refresh timer is created only when at least one shown layout is
				// shared. Its callback runs off the UI thread and passes onlyCamerasUpdated as
				// true.
				if (initLayoutThumbnails())
				{
					_timer = new Timer(
						x => { updateLayoutThumbnailsAsync(true); },
						null,
						60_000,
						60_000);
				}

				UpdateLayoutMenu();

				// Preselects the layout that is already current; currentLayoutChanged keeps the
				// selection in step afterwards.
				if (_businessProvider.LayoutManager.CurrentLayout != null)
				{
					_view.SelectedLayoutId = _businessProvider.LayoutManager.CurrentLayout.LayoutGuid;
				}

				// Detached only in Dispose, not in Stop; the handler itself does nothing while
				// _isStarted is false.
				_businessProvider.GeneralAudioSourceController.AudioSourcePropertyChanged += GeneralAudioSourceController_audioSourcePropertyChanged;

				subscribeToView();
				subscribeToBusinessProvider();
				_licenseTypeService = ServiceLocator.GetInstance<ILicenseTypeService>();
				_licenseTypeService.LicenseTypeChanged += licenseTypeService_LicenseTypeChanged;
				_folderSelectorController.SelectedFolderChanged += folderSelectorController_SelectedFolderChanged;
				_dragDropManager = ServiceLocator.GetInstance<IDragDropManager>();
				_dragDropManager.DragStopped += dragDropManager_DragStopped;

				Log.Debug("End starting");
				_isStarted = true;

				_monitorController.SearchFragmentsController.SelectedCameras
					.CollectionChanged += channelCollection_ChannelStateChanged;
				_businessProvider.MainConfigurationManager.ConfigurationChanged
					+= configurationManager_ConfigurationChanged;
				// The cleanup delegate re-checks both sources for null before unhooking, because
				// it runs at the next Stop or Start.
				_cleanup.Add(Disposable.Create(() =>
				{
					if (_monitorController.SearchFragmentsController != null)
					{
						_monitorController.SearchFragmentsController.SelectedCameras
							.CollectionChanged -= channelCollection_ChannelStateChanged;
					}

					if (_businessProvider.MainConfigurationManager != null)
					{
						_businessProvider.MainConfigurationManager.ConfigurationChanged
							-= configurationManager_ConfigurationChanged;
					}
				}));

				// Sample keeps only the last trigger in each 500 ms window before hopping to the
				// main scheduler. For example, ten channel events inside one window give one
				// onUpdateLiveArchiveEnable call.
				_cleanup.Add(_onLiveArchiveEnableUpdated
					.Sample(TimeSpan.FromMilliseconds(UPDATE_WAIT_MILLISECONDS))
					.ObserveOnMain()
					.Subscribe(_ => onUpdateLiveArchiveEnable()));

				_cleanup.Add(_onLicenseTypeChanged
					.Sample(TimeSpan.FromMilliseconds(UPDATE_WAIT_MILLISECONDS))
					.ObserveOnMain()
					.Subscribe(_ => onLicenseTypeChange()));
			}
			else
			{
				Log.Error("Controller was started earlier");
			}
		}

		/// <summary>
		/// Undoes Start group by group; when not started it only logs. _timer is null when no
		/// shared layout was shown at Start.
		/// </summary>
		public void Stop()
		{
			Log.Debug("Begin stopping.");
			if (_isStarted)
			{
				_cleanup.Dispose();

				_timer?.Dispose();
				unsubscribeFromBusinessProvider();
				unsubscribeFromView();
				_licenseTypeService.LicenseTypeChanged -= licenseTypeService_LicenseTypeChanged;
				_folderSelectorController.SelectedFolderChanged -= folderSelectorController_SelectedFolderChanged;
				_dragDropManager.DragStopped -= dragDropManager_DragStopped;
				_isStarted = false;
			}

			Log.Debug("End stopping.");
		}
		/// <summary>
		/// Assumes a current layout. After a drag ends on the dynamic layout in edit mode, edit
		/// mode switches off as soon as any cell holds a board or a non-empty camera; an all-empty
		/// dynamic layout stays in edit mode.
		/// </summary>
		private void dragDropManager_DragStopped(object sender, EventArgs e)
		{
			
			if (LayoutManager.CurrentLayout.IsDynamic && LayoutManager.IsEditingMode)
			{
				if (LayoutManager.CurrentLayout.Cells.Any(o => o.BoardSettings != null || !o.CameraAdapter.IsEmpty))
				{
					LayoutManager.SwitchToOffEditingMode(LayoutManager.CurrentLayout);
				}
			}

		}

		public void SetLayoutPagingStatus(int isLayoutPagingActive)
		{
			_buttonPresenter.SetLayoutPagingStatus(isLayoutPagingActive);
		}

		/// <summary>
		/// A permanent copy becomes current through preSaveNewLayout, which remembers the previous
		/// layout and marks it new so the next save adds it. A temporary copy only becomes current
		/// and selected; initLayoutThumbnails leaves temporary layouts out of the list.
		/// </summary>
		public void CreateLayoutFrom(ILayout layout, bool temporary = false)
		{
			var newLayout = LayoutManager.CreateLayout(layout);
			newLayout.IsTemporary = temporary;
			if (!temporary)
			{
				preSaveNewLayout(newLayout);
			}
			else
			{
				LayoutManager.CurrentLayout = newLayout;
				_view.SelectedLayoutId = newLayout.LayoutGuid;
			}
		}

		/// <summary>
		/// forceCompleteEditModeAsync contains no await, so the whole save path completes before
		/// this call returns.
		/// </summary>
		public void StopEditing()
		{
			forceCompleteEditModeAsync();
		}

		public void StartEditing()
		{
			startEditing(false, false, true);
		}

		/// <summary>
		/// The domain is locked first, delete mode is closed and paging is stopped on every monitor
		/// before editing begins; the menu is refreshed last so it reflects edit mode. presaved
		/// means preSaveNewLayout has already recorded the layout to return to.
		/// </summary>
		private void startEditing(bool presaved, bool newLayout, bool copyVideoParams)
		{
			PreventDomainChange = true;
			_view.IsDeleteLayoutMode = false;
			ServiceLocator.GetInstance<IDesktopLayoutController>().StopLayoutPagingForAllMonitors();
			switchOnLayoutEditing(presaved, newLayout, true, copyVideoParams);
			UpdateLayoutMenu();
		}

		/// <summary>
		/// Outside edit mode this is always false. A new layout always counts as changed; otherwise
		/// the monitor's last applied layout is compared with the stored copy of the layout the
		/// edit started from.
		/// </summary>
		public bool IsCurrentLayoutChanged()
		{
			if (_monitorController.IsLayoutEditing)
			{
				var layout = _monitorController.ConvertLastAppliedLayoutToMonitoringLayout();
				return _isNewLayout || !Equals(layout, LayoutManager.GetLayout(_lastSelectedLayoutId));
			}
			return false;
		}

		/// <summary>
		/// An unknown id does nothing. The thumbnail leaves the view at once, but the layout is
		/// only queued for deletion, and only when it is user-defined, favourite, alarm or dynamic.
		/// Storage changes wait for saveDeleteOrReorderLayoutsChangesAsync.
		/// </summary>
		public void DeleteLayout(Guid layoutId)
		{
			if (!LayoutManager.TryGetLayout(layoutId, out var layout))
			{
				return;
			}
			_view.RemoveBy(layout.LayoutGuid, out var ind);
			// A negative index means no thumbnail was found under the layout's own GUID, so
			// removal is retried with the requested id.
			if (ind < 0)
			{
				_view.RemoveBy(layoutId, out ind);
			}
			if (layout.IsUserDefined
			    || layout.LayoutGuid == StandardLayoutId.FAVORITE_GUID
			    || layout.LayoutGuid == StandardLayoutId.ALARM_GUID
			    || layout.IsDynamic || layout.LayoutGuid == LayoutManager.AlarmLayoutGuid)
			{
				_layoutsToDelete.Add(layout);
			}
			UpdateLayoutMenu();
		}

		public IFolder SelectedFolder => _folderSelectorController.SelectedFolder;

		public bool IsLayoutMenuVisible => _buttonPresenter.DropDownMenuButton.DropDownMenu.IsVisible;

		/// <summary>
		/// Does not call Stop. It drops the time-zone subscription and the audio handler that Stop
		/// leaves attached.
		/// </summary>
		public void Dispose()
		{
			_timeZoneManagerSubscription?.Dispose();
			_businessProvider.GeneralAudioSourceController.AudioSourcePropertyChanged -= GeneralAudioSourceController_audioSourcePropertyChanged;
		}

		/// <summary>
		/// Builds the main list from every layout except alarm, favourite, alarm template, the
		/// configured alarm layout, dynamic and temporary ones. It sorts them around the default
		/// layout id and tags each with whether it is shared. The special alarm, favourite and
		/// dynamic entries are then added separately when enabled and not yet shown. The return
		/// value is whether any shared layout remains, which decides whether Start creates the
		/// refresh timer.
		/// </summary>
		private bool initLayoutThumbnails(bool onlyCamerasUpdated = false)
		{
			
			// The selector button stays hidden until cameras are loaded, and this is re-evaluated
			// on every rebuild.
			_buttonPresenter.IsButtonVisible = _businessProvider.IsCamerasLoaded;
			var layouts = LayoutManager.SelectLayouts(l => l.LayoutGuid != StandardLayoutId.ALARM_GUID
				&& l.LayoutGuid != StandardLayoutId.FAVORITE_GUID
				&& l.LayoutGuid != StandardLayoutId.ALARM_TEMPLATE_GUID
				&& l.LayoutGuid != LayoutManager.AlarmLayoutGuid
				&& !l.IsDynamic 
				&& !l.IsTemporary).ToList();
			var sortMode = _businessProvider.MainConfigurationManager.UIOptions.LayoutSortMode;
			var list = LayoutSorter
				.SortLayouts(layouts, sortMode, _desktopLayoutController.DefaultLayoutId)
				.ToList()
				.Select(o => new KeyValuePair<ILayout, bool>(o, LayoutManager.IsSharedLayout(o)))
				.ToList();

			// Shared layouts that the time-zone rule does not allow are removed. The caller's
			// onlyCamerasUpdated survives only if nothing was removed; for example, a timer
			// refresh that drops one shared layout reaches the view as false.
			onlyCamerasUpdated = list.RemoveAll(l => l.Value && !LayoutManager.IsLayoutAllowedByTZ(l.Key)) == 0
			                     && onlyCamerasUpdated;

			_view.InitLayoutThumbnails(list, onlyCamerasUpdated);
			_view.DefaultLayoutId = _desktopLayoutController.DefaultLayoutId;
			if (LayoutManager.IsAlarmLayoutEnabled && !_view.IsLayoutAdded(StandardLayoutId.ALARM_GUID))
			{
				_view.Add(LayoutManager.AlarmLayout, false);
			}
			if (LayoutManager.IsFavoriteLayoutEnabled && !_view.IsLayoutAdded(StandardLayoutId.FAVORITE_GUID))
			{
				_view.Add(LayoutManager.FavoriteLayout, false);
			}
			if (LayoutManager.IsDynamicLayoutEnabled && !_view.IsLayoutAdded(StandardLayoutId.DYNAMIC_GUID))
			{
				_view.Add(LayoutManager.DynamicLayout, false);
			}

			return list.Any(l => l.Value);
		}

		/// <summary>
		/// Reruns the rebuild and reselects the current layout through
		/// CallHelper.AsyncMarshalToUiIfRequired, because callers include the timer thread and
		/// layout manager events.
		/// </summary>
		private async Task updateLayoutThumbnailsAsync(bool onlyCamerasUpdated = false)
		{
			try
			{
				CallHelper.AsyncMarshalToUiIfRequired(() =>
				{
					initLayoutThumbnails(onlyCamerasUpdated);
					if (LayoutManager.CurrentLayout != null)
					{
						_view.SelectedLayoutId = LayoutManager.CurrentLayout.LayoutGuid;
					}
				});
			}
			catch (Exception e)
			{
				Log.Error(e, "Failed to update layout thumbnails");
			}
		}

		private void subscribeToBusinessProvider()
		{
			LayoutManager.CurrentLayoutChanged += currentLayoutChanged;
			LayoutManager.SwitchCurrentLayoutToOnEditingMode += switchLayout_To_OnEditingModeChanged;
			LayoutManager.LayoutConfigurationChanged += layoutManager_LayoutConfigurationChanged;
			LayoutManager.LayoutsOrderChanged += layoutManager_LayoutsOrderChanged;
		}
		
		/// <summary>
		/// A service main root serves every folder; otherwise the folder's domain root is used.
		/// Nothing happens when there is no root, when the root is already loaded, or while
		/// PreventDomainChange is set. In that last case _lastSelectedFolder keeps the older
		/// folder, and that folder is what the block's release passes on.
		/// </summary>
		private async void folderSelectorController_SelectedFolderChanged(object sender, EventArgs e)
		{
			try
			{
				var folder = _folderSelectorController.SelectedFolder;
				var domain = folder?.Domain;
				var root = _businessProvider.RootCollection.MainRoot.IsService
					? _businessProvider.RootCollection.MainRoot
					: _businessProvider.RootCollection.GetRoot(domain);
				if (root == null || ReferenceEquals(_currentRoot, root))
				{
					return;
				}

				if (_preventDomainChange)
				{
					return;
				}

				// Stored before the awaits, so a second event for the same root during the switch
				// hits the ReferenceEquals check and returns.
				_currentRoot = root;
				_lastSelectedFolder = folder;
				// Layouts switch domain before maps; the menu then refreshes, and zone changes of
				// the new root refresh it again through the replaced subscription.
				await LayoutManager.SetCurrentDomainAsync(root);
				await MapManager.SetCurrentDomainAsync(root);

				UpdateLayoutMenu();

				_timeZoneManagerSubscription?.Dispose();
				_timeZoneManagerSubscription = _currentRoot.TimeZoneManager.TimeZones.Connect()
					.ObserveOnMain()
					.Subscribe(_ => UpdateLayoutMenu());
			}
			catch (Exception exception)
			{
				Log.Error(exception, "Can`t change domain");
			}
		}

		private void unsubscribeFromBusinessProvider()
		{
			LayoutManager.CurrentLayoutChanged -= currentLayoutChanged;
			LayoutManager.SwitchCurrentLayoutToOnEditingMode -= switchLayout_To_OnEditingModeChanged;
			LayoutManager.LayoutConfigurationChanged -= layoutManager_LayoutConfigurationChanged;
			LayoutManager.LayoutsOrderChanged -= layoutManager_LayoutsOrderChanged;
		}

		private void subscribeToView()
		{
			_view.LayoutsOrderChanged += view_LayoutsOrderChanged;
			_view.DeleteLayoutClicked += view_DeleteLayoutClicked;
			_view.LayoutDisplayNameChanged += view_LayoutDisplayNameChanged;
			_view.LayoutDisplayIDChanged += view_LayoutDisplayIDChanged;
			_view.LayoutMustApplied += view_LayoutMustApplied;
			_view.PanelExpandedChanged += view_PanelExpandedChanged;
			_buttonPresenter.MenuShowing += buttonPresenter_MenuShowing;
			_buttonPresenter.LiveArchButtonClicked += buttonPresenter_LiveArchButtonClicked;
			_buttonPresenter.SearchButtonClicked += buttonPresenter_SearchButtonClicked;
			_buttonPresenter.BookmarkListButtonClicked += buttonPresenter_BookmarkListButtonClicked;
			_buttonPresenter.SaveChanges += buttonPresenter_SaveChanges;
			_buttonPresenter.CreateLayoutCopyItemClicked += buttonPresenter_CreateLayoutCopyItemClicked;
			_buttonPresenter.DeleteReorderLayoutsItemClicked += buttonPresenter_DeleteReorderLayoutsItemClicked;
			_buttonPresenter.FavoriteLayoutGuidChanged += buttonPresenter_FavoriteLayoutGuidChanged;
			_buttonPresenter.DynamicLayoutGuidChanged += buttonPresenter_DynamicLayoutGuidChanged;
			_buttonPresenter.AlarmLayoutGuidChanged += buttonPresenter_AlarmLayoutGuidChanged;
			_buttonPresenter.CreateNewLayoutItemClicked += buttonPresenter_CreateNewLayoutItemClicked;
			_buttonPresenter.EditModeItemClicked += buttonPresenter_EditModeItemClicked;
			_buttonPresenter.RevertChanges += buttonPresenter_RevertChanges;
			_buttonPresenter.DropDownMenuButton.DropDownMenu.VisibleChanged += dropDownMenu_VisibleChange;
			_buttonPresenter.ChangeBroadcasting += buttonPresenter_ChangeBroadcasting;
			_buttonPresenter.IsForAlarmChanged += buttonPresenter_IsForAlarmChanged;
			_buttonPresenter.IsAlarmModeChanged += buttonPresenter_IsAlarmModeChanged;
			_buttonPresenter.ShareLayoutClicked += buttonPresenter_ShareLayoutClicked;
			_desktopLayoutController.ActiveMonitorChanged += desktopLayoutController_OnActiveMonitorChange;
			subscribeVideoMonitorView(_activeVideoMonitorView);
		}

		/// <summary>
		/// Both view events and the bookmark-visibility stream feed the sampled top-button refresh.
		/// Their teardown is stored in _activeVideoMonitorViewSubscription so an active-monitor
		/// change or Stop can detach them.
		/// </summary>
		private void subscribeVideoMonitorView(IVideoMonitorView view)
		{
			view.MonitoringModeChanged += channelCollection_ChannelStateChanged;
			view.ChannelCollection.ChannelStateChanged += channelCollection_ChannelStateChanged;
			var bookmarkSubscription = view.BookmarkListVisible
				.Subscribe(value => updateLiveArchiveEnable());

			var cleanupViewHooks = Disposable.Create(() =>
			{
				view.MonitoringModeChanged -= channelCollection_ChannelStateChanged;
				view.ChannelCollection.ChannelStateChanged -= channelCollection_ChannelStateChanged;
			});

			_activeVideoMonitorViewSubscription = new CompositeDisposable(bookmarkSubscription, cleanupViewHooks);
		}

		/// <summary>
		/// Share states are built once per edit session from the current root's roles, sorted by
		/// name. Each opening saves a copy of every share, and closing with any result but OK
		/// restores those copies. The dialog is created once and reused until clearLayoutSharing
		/// disposes it. Bind runs after Show, and a failure there is only logged.
		/// </summary>
		private void buttonPresenter_ShareLayoutClicked(object sender, EventArgs e)
		{
			if (_layoutShares == null)
			{
				// ToDictionary throws if two roles report the same SID.
				_layoutShares = getLayoutShares()
					.ToDictionary(share => share.Role.Sid);
			}

			if (_shareLayoutDialog == null)
			{
				_shareLayoutDialog = _controlsFactory.CreateShareLayoutDialog();
				_shareLayoutDialog.Closed += (s, l) =>
				{
					if (_shareLayoutDialog.DialogResult != DialogResult.OK)
					{
						_layoutShares.Values.ForEach(share => share.CancelChanges());
					}
				};
			}

			_layoutShares.Values.ForEach(share => share.SaveCopy());
			_shareLayoutDialog.Show(_mainVideoMonitorView);
			try
			{
				_shareLayoutDialog.Bind(_layoutShares.Values, Array.Empty<TimeZone>());
			}
			catch (Exception exception)
			{
				Log.Error(exception, "");
			}
		}
		/// <summary>
		/// Menu items are recomputed right before the menu opens, so permissions and modes reflect
		/// the current layout.
		/// </summary>
		private void buttonPresenter_MenuShowing(object sender, EventArgs e)
		{
			setMenuState();
		}

		private void unsubscribeFromView()
		{
			_view.LayoutsOrderChanged -= view_LayoutsOrderChanged;
			_view.DeleteLayoutClicked -= view_DeleteLayoutClicked;
			_view.LayoutDisplayIDChanged -= view_LayoutDisplayIDChanged;
			_view.LayoutDisplayNameChanged -= view_LayoutDisplayNameChanged;
			_view.LayoutMustApplied -= view_LayoutMustApplied;
			_view.PanelExpandedChanged -= view_PanelExpandedChanged;
			_buttonPresenter.MenuShowing -= buttonPresenter_MenuShowing;
			_buttonPresenter.LiveArchButtonClicked -= buttonPresenter_LiveArchButtonClicked;
			_buttonPresenter.SearchButtonClicked -= buttonPresenter_SearchButtonClicked;
			_buttonPresenter.BookmarkListButtonClicked -= buttonPresenter_BookmarkListButtonClicked;
			_buttonPresenter.SaveChanges -= buttonPresenter_SaveChanges;
			_buttonPresenter.CreateLayoutCopyItemClicked -= buttonPresenter_CreateLayoutCopyItemClicked;
			_buttonPresenter.DeleteReorderLayoutsItemClicked -= buttonPresenter_DeleteReorderLayoutsItemClicked;
			_buttonPresenter.FavoriteLayoutGuidChanged -= buttonPresenter_FavoriteLayoutGuidChanged;
			_buttonPresenter.DynamicLayoutGuidChanged -= buttonPresenter_DynamicLayoutGuidChanged;
			_buttonPresenter.AlarmLayoutGuidChanged -= buttonPresenter_AlarmLayoutGuidChanged;
			_buttonPresenter.CreateNewLayoutItemClicked -= buttonPresenter_CreateNewLayoutItemClicked;
			_buttonPresenter.EditModeItemClicked -= buttonPresenter_EditModeItemClicked;
			_buttonPresenter.RevertChanges -= buttonPresenter_RevertChanges;
			_buttonPresenter.DropDownMenuButton.DropDownMenu.VisibleChanged -= dropDownMenu_VisibleChange;
			_buttonPresenter.ChangeBroadcasting -= buttonPresenter_ChangeBroadcasting;
			_buttonPresenter.IsForAlarmChanged -= buttonPresenter_IsForAlarmChanged;
			_buttonPresenter.IsAlarmModeChanged -= buttonPresenter_IsAlarmModeChanged;
			_buttonPresenter.ShareLayoutClicked -= buttonPresenter_ShareLayoutClicked;
			_desktopLayoutController.ActiveMonitorChanged -= desktopLayoutController_OnActiveMonitorChange;
			_activeVideoMonitorViewSubscription?.Dispose();
		}

		/// <summary>
		/// Hooks on the old active view are always dropped. New ones are attached only when the
		/// desktop controller is a DesktopLayoutController, and the buttons are then refreshed for
		/// the new view.
		/// </summary>
		private void desktopLayoutController_OnActiveMonitorChange(object o, EventArgs e)
		{
			_activeVideoMonitorViewSubscription?.Dispose();
			if (!(_desktopLayoutController is DesktopLayoutController controller))
			{
				return;
			}

			_activeVideoMonitorView = controller.ActiveMonitorController.VideoMonitorView;
			subscribeVideoMonitorView(_activeVideoMonitorView);
			updateLiveArchiveEnable();
		}

		private void channelCollection_ChannelStateChanged(object sender, EventArgs e)
			=> updateLiveArchiveEnable();

		private void updateLiveArchiveEnable()
		{
			_onLiveArchiveEnableUpdated.OnNext(Unit.Default);
		}

		/// <summary>
		/// Derives the top buttons from the active view. Restriction is flagged when any channel is
		/// in Restriction state. Live is enabled in search mode, or in normal mode when some Hidden
		/// channel has an archive source. Archive is enabled in normal mode when any channel has an
		/// archive source. For example, normal mode with one Hidden channel that has archive
		/// enables both. Only channels with a non-empty camera are passed on.
		/// </summary>
		private void onUpdateLiveArchiveEnable()
		{
			var channels = _activeVideoMonitorView.ChannelCollection.Channels.ToList();
			var switchLimit = _businessProvider.MainConfigurationManager.UIOptions.ArchiveModeSwitchLimit;
			var isRestriction = channels.Any(channel => channel.State == VideoChannelStateType.Restriction);
			var enableLiveState = (_activeVideoMonitorView.MonitoringMode.IsNormal
				&& channels.Any(channel => channel.State == VideoChannelStateType.Hidden && channel.IsArchiveDataSourceAvailable))
				|| _activeVideoMonitorView.MonitoringMode.IsSearching;
			var enableArchiveState = _activeVideoMonitorView.MonitoringMode.IsNormal
				&& channels.Any(channel => channel.IsArchiveDataSourceAvailable);
			var visibleBookmarksListState = _activeVideoMonitorView.BookmarkListVisible.Value;
			_buttonPresenter.UpdateTopButtonsState(
				isRestriction,
				enableLiveState,
				enableArchiveState,
				visibleBookmarksListState,
				channels.Where(c => !c.Camera.IsEmpty),
				switchLimit,
				_activeVideoMonitorView.MonitoringMode);
		}

		/// <summary>
		/// Toggles the audio source, then refreshes the menu so the item shows the new text from
		/// getBroadcastingText.
		/// </summary>
		private void buttonPresenter_ChangeBroadcasting(object sender, EventArgs e)
		{
			_businessProvider.GeneralAudioSourceController.ChangeAudioSourceState();
			UpdateLayoutMenu();
		}

		/// <summary>
		/// The assignment flips IsAlarmMode on the monitor's current layout and passes the new
		/// value to the menu item in one expression; the next handler does the same for IsForAlarm.
		/// </summary>
		private void buttonPresenter_IsAlarmModeChanged(object sender, EventArgs e) =>
			_buttonPresenter.UpdateAlarmModeItem(_monitorController.CurrentLayout.IsAlarmMode
				= !_monitorController.CurrentLayout.IsAlarmMode);

		private void buttonPresenter_IsForAlarmChanged(object sender, EventArgs e) =>
			_buttonPresenter.UpdateForAlarmItem(_monitorController.CurrentLayout.IsForAlarm
				= !_monitorController.CurrentLayout.IsForAlarm);

		/// <summary>
		/// Remembers the outgoing layout as the cancel target, then makes the given layout current
		/// and marks it new. With no current layout, the earlier _lastSelectedLayoutId is kept.
		/// </summary>
		private void preSaveNewLayout(ILayout layoutToSave)
		{
			if (LayoutManager.CurrentLayout != null)
			{
				_lastSelectedLayoutId = LayoutManager.CurrentLayout.LayoutGuid;
			}
			LayoutManager.CurrentLayout = layoutToSave;
			_isNewLayout = true;
		}

		/// <summary>
		/// Leaves edit mode without applying (false), drops map edits and share changes, and
		/// returns to the remembered layout. If the manager no longer has that layout, the edited
		/// one stays current.
		/// </summary>
		private void cancelLayoutChanges()
		{
			_monitorController.SwitchOffEditingMode(false);
			MapManager.CancelChanges();
			clearLayoutSharing();
			_isNewLayout = false;
			var layout = LayoutManager.GetLayout(_lastSelectedLayoutId);
			if (layout != null)
			{
				LayoutManager.CurrentLayout = layout;
			}
		}

		/// <summary>
		/// Edit mode takes priority over delete/reorder mode, and only one of them is cancelled.
		/// The domain block is always lifted and the menu refreshed afterwards.
		/// </summary>
		private void cancelChanges()
		{
			if (_monitorController.IsLayoutEditing)
			{
				cancelLayoutChanges();
			}
			else if (_view.IsDeleteLayoutMode)
			{
				revertDeleteOrReorderChanges();
			}
			PreventDomainChange = false;
			UpdateLayoutMenu();
		}

		/// <summary>
		/// Ends edit mode keeping changes and makes the edited layout current. When the layout is
		/// not new, equals its stored copy, no share changed and maps are unchanged, only the map
		/// edits are dropped. Without manage-layouts permission the edits stay current but unsaved.
		/// Otherwise one SaveMapAndLayoutCommand collects map, layout and share changes and is
		/// queued, and a new layout is inserted first among the thumbnails.
		/// </summary>
		private async Task forceCompleteEditModeAsync()
		{
			if (isEditModeOff)
			{
				return;
			}
			_monitorController.SwitchOffEditingMode(true);
			// The stored copy is read before CurrentLayout is replaced by the edited one. A
			// missing copy (null) means the layout must be saved.
			LayoutManager.TryGetLayout(LayoutManager.CurrentLayout.LayoutGuid, out var oldLayout);
			LayoutManager.CurrentLayout = _monitorController.CurrentLayout;
			// The alarm layout is updated when either the old or the edited layout is marked for
			// alarms, so clearing the flag also triggers an update.
			var wasForAlarm = (oldLayout != null && oldLayout.IsForAlarm) || _monitorController.CurrentLayout.IsForAlarm;
			var needToSaveLayout = oldLayout == null || !oldLayout.Equals(LayoutManager.CurrentLayout);
			var needToApplyLayoutShare = _layoutShares != null && _layoutShares.Values.Any(share => share.IsModified);
			bool isNeedToSaveLayout = _isNewLayout || needToSaveLayout;
			if (!isNeedToSaveLayout
			    && !needToApplyLayoutShare
			    && MapManager.MapCollection.EditingStatus == EditingStatus.Unchanged)
			{
				MapManager.CancelChanges();
				PreventDomainChange = false;
				UpdateLayoutMenu();
				return;
			}
			if (!_isChangingLayoutsAllowed)
			{
				clearLayoutSharing();
				_isNewLayout = false;
				PreventDomainChange = false;
				UpdateLayoutMenu();
				return;
			}
			var command = new SaveMapAndLayoutCommand(_businessProvider.LayoutManager, MapManager);
			MapManager.ApplyChanges(command);
			if (_isNewLayout)
			{
				// Index 0 puts the new layout at the top of the list.
				_view.Add(LayoutManager.CurrentLayout, false, 0);
				_view.SelectedLayoutId = LayoutManager.CurrentLayout.LayoutGuid;
			}
			_view.Update(LayoutManager.CurrentLayout, false);
			if (isNeedToSaveLayout)
			{
				LayoutManager.AddOrUpdateLayout(LayoutManager.CurrentLayout, _isNewLayout, command);
				LayoutSaved?.Invoke(this, EventArgs.Empty);
			}
			if (needToApplyLayoutShare)
			{
				LayoutManager.SetLayoutShare(LayoutManager.CurrentLayout, _layoutShares.Values, command);
			}
			// Dynamic layouts and empty commands are never sent for saving. Only a queued command
			// subscribes to completion, which then lifts the domain block; otherwise it is lifted
			// at once.
			if (!LayoutManager.CurrentLayout.IsDynamic && !command.IsEmpty)
			{
				_saveChangesProcessor.SaveProcessCompleted += saveChangesProcessor_SaveProcessCompleted;
				_saveChangesProcessor.AddCommand(command);
			}
			else
			{
				PreventDomainChange = false;
			}
			_isNewLayout = false;
			UpdateLayoutMenu();
			
			// Alarm-layout edits run on a template copy (see buttonPresenter_EditModeItemClicked).
			// Once saved, it becomes the alarm template, and the layout current before editing is
			// selected again.
			var isAlarmTemplate = LayoutManager.CurrentLayout.LayoutGuid == StandardLayoutId.ALARM_TEMPLATE_GUID;
			if (isAlarmTemplate)
			{
				LayoutManager.AlarmLayoutTemplate = LayoutManager.CurrentLayout;
				LayoutManager.CurrentLayout = LayoutManager.GetLayout(_lastSelectedLayoutId);
			}
			if (wasForAlarm || isAlarmTemplate)
			{
				_businessProvider.AlertWorkflowProcessor.UpdateAlarmLayout();
			}
		}

		/// <summary>
		/// The menu updates at once; the live/archive buttons follow after the sampling window.
		/// </summary>
		public void UpdateLayoutMenu()
		{
			setMenuState();
			updateLiveArchiveEnable();
		}

		/// <summary>
		/// The user-defined check sits behind isEditingAllowed, which is false with no current
		/// layout, so CurrentLayout is not dereferenced when null here. The default-layout flag
		/// compares the ids the view holds.
		/// </summary>
		private void setMenuState()
		{
			_buttonPresenter.SetMenuState(
				LayoutManager,
				!isEditModeOff,
				isEditingAllowed && LayoutManager.CurrentLayout.IsUserDefined,
				_isChangingLayoutsAllowed,
				isShareLayoutAllowed(),
				_isEditingMapAllowed,
				_view.IsDeleteLayoutMode,
				_businessProvider.GeneralAudioSourceController.IsBroadcastingAvailable,
				getBroadcastingText,
				_view.DefaultLayoutId == _view.SelectedLayoutId,
				_view.CanUseDefaultLayout);
		}

		private bool isShareLayoutAllowed()
		{
			return LayoutManager.IsOwnedByCurrentUser(LayoutManager.CurrentLayout);
		}

		/// <summary>
		/// Deferred: the Select runs when the result is enumerated, by ToDictionary when the share
		/// dialog opens, against whatever layout is current at that moment.
		/// </summary>
		private IEnumerable<ILayoutShare> getLayoutShares()
		{
			return _currentRoot.SecurityManager.Roles.OrderBy(role => role.Name)
				.Select(role =>
				{
					var isChecked = LayoutManager.IsLayoutSharedForRole(LayoutManager.CurrentLayout, role.Sid, out SharedRolesSettings forWhom);
					return new LayoutShare(role, isChecked, forWhom);
				});
		}

		/// <summary>
		/// Returns the turn-on text both when broadcasting is unavailable and when it is off; the
		/// turn-off text appears only when broadcasting is available and on.
		/// </summary>
		private string getBroadcastingText
		{
			get
			{
				if (!_businessProvider.GeneralAudioSourceController.IsBroadcastingAvailable)
				{
					return StringResources.LayoutSelectorController_TurnOnBroadcasting;
				}
				if (!_businessProvider.GeneralAudioSourceController.IsBroadcastingOn)
				{
					return StringResources.LayoutSelectorController_TurnOnBroadcasting;
				}
				return StringResources.LayoutSelectorController_TurnOffBroadcasting;
			}
		}

		/// <summary>
		/// Does nothing without permission or a current layout. A temporary layout is made
		/// permanent and treated as new. Otherwise, unless the caller already presaved, the current
		/// layout becomes the cancel target. Share state is reset so the share dialog is rebuilt
		/// for this edit.
		/// </summary>
		private void switchOnLayoutEditing(bool presaved, bool newLayout, bool enableEditMode, bool copyVideoParams)
		{
			if (!_isChangingLayoutsAllowed || LayoutManager.CurrentLayout == null)
			{
				return;
			}
			if (LayoutManager.CurrentLayout.IsTemporary)
			{
				LayoutManager.CurrentLayout.IsTemporary = false;
				preSaveNewLayout(LayoutManager.CurrentLayout);
			}
			else if (!presaved)
			{
				_lastSelectedLayoutId = LayoutManager.CurrentLayout.LayoutGuid;
			}
			_monitorController.SwitchOnEditingModeIfNeed(LayoutManager.CurrentLayout, newLayout, enableEditMode, copyVideoParams);
			MapManager.SwitchOnEditMode();
			clearLayoutSharing();
		}

		private void clearLayoutSharing()
		{
			_layoutShares = null;
			_shareLayoutDialog?.Dispose();
			_shareLayoutDialog = null;
		}

		/// <summary>
		/// Layout permission is checked against the main domain only; map permission comes from the
		/// map manager. Both are read once, at construction.
		/// </summary>
		private void initPermissions()
		{
			_isChangingLayoutsAllowed = SecurityPermissionChecker.CheckFeatureAccessForMainDomain(EFeatureAccess.AccessFeatureManageLayouts);
			_isEditingMapAllowed = MapManager.IsMapChangingPermitted;
		}

		/// <summary>
		/// Both menu visibility and panel expansion raise this same event.
		/// </summary>
		private void onDropDownPanelVisibleChanged(bool isVisible)
		{
			DropDownPanelVisibleChanged.Call(this, isVisible);
		}

		#region Event Handlers


		/// <summary>
		/// Runs through the UI marshal helper and reads the manager's current layout rather than
		/// the event data. Alarm, favourite and dynamic layouts can be current without a thumbnail,
		/// so a missing one is inserted at the top. The bookmark list is hidden on every switch.
		/// </summary>
		private void currentLayoutChanged(object sender, DataEventArgs<Guid?> e)
		{
			CallHelper.AsyncMarshalToUiIfRequired(() =>
			{
				if (LayoutManager.CurrentLayout.LayoutGuid == StandardLayoutId.ALARM_GUID
					|| LayoutManager.CurrentLayout.LayoutGuid == StandardLayoutId.FAVORITE_GUID
					|| LayoutManager.CurrentLayout.IsDynamic)
				{
					if (!_view.IsLayoutAdded(LayoutManager.CurrentLayout.LayoutGuid))
					{
						_view.Add(LayoutManager.CurrentLayout, false, 0);
					}
				}

				_view.SelectedLayoutId = LayoutManager.CurrentLayout.LayoutGuid;
				_activeVideoMonitorView.HideBookmarkListView(false);
				UpdateLayoutMenu();
			});
		}

		/// <summary>
		/// Full thumbnail rebuild (onlyCamerasUpdated false) plus a sampled button refresh.
		/// </summary>
		private void layoutManager_LayoutConfigurationChanged(object sender, EventArgs e)
		{
			updateLayoutThumbnailsAsync().ConfigureAwait(false);
			updateLiveArchiveEnable();
		}

		/// <summary>
		/// Matters only in delete/reorder mode. It records the manager's order as the pending order
		/// and rebuilds the thumbnails, but skips when the order equals the one already pending,
		/// such as an order view_LayoutsOrderChanged has just stored.
		/// </summary>
		private void layoutManager_LayoutsOrderChanged(object sender, EventArgs e)
		{
			if (!_view.IsDeleteLayoutMode)
			{
				return;
			}
			var layoutsOrder = LayoutManager.SelectLayouts().Select(l => l.LayoutGuid).ToList();
			if (CollectionHelper.CollectionEquals(_newLayoutsOrder, layoutsOrder))
			{
				return;
			}
			_newLayoutsOrder = layoutsOrder;
			updateLayoutThumbnailsAsync().ConfigureAwait(false);
		}

		/// <summary>
		/// sender is used as the layout to edit; a sender that is not an ILayout becomes null. A
		/// false value ends editing through the save path.
		/// </summary>
		private void switchLayout_To_OnEditingModeChanged(object sender, DataEventArgs<bool> e)
		{
			if (e.Data)
			{
				_monitorController.SwitchOnEditingModeIfNeed(sender as ILayout, false, e.Data, true);
			}
			else
			{
				StopEditing();
			}
		}

		/// <summary>
		/// The view shows the new name at once, and the manager renames the stored layout. The next
		/// handler does the same for the display ID.
		/// </summary>
		private void view_LayoutDisplayNameChanged(object sender, KeyValueDataEventArgs<Guid, string> e)
		{
			_view.SetDisplayName(e.Key, e.Value);
			LayoutManager.RenameLayout(e.Key, e.Value);
		}

		private void view_LayoutDisplayIDChanged(object sender, KeyValueDataEventArgs<Guid, string> e)
		{
			_view.SetDisplayID(e.Key, e.Value);
			LayoutManager.ChangeLayoutID(e.Key, e.Value);
		}

		/// <summary>
		/// The dragged order reaches the manager at once; _savedLayoutsOrder still holds the order
		/// to restore on revert.
		/// </summary>
		private void view_LayoutsOrderChanged(object sender, DataEventArgs<List<Guid>> e)
		{
			_newLayoutsOrder = e.Data;
			LayoutManager.RestoreLayoutsOrder(_newLayoutsOrder);
			UpdateLayoutMenu();
		}

		/// <summary>
		/// The copy becomes current with BeforeLayoutEditing set around the switch. Editing starts
		/// as presaved, so the layout shown before the copy stays the cancel target, and
		/// _isNewLayout makes the save add the copy.
		/// </summary>
		private void buttonPresenter_CreateLayoutCopyItemClicked(object sender, EventArgs e)
		{
			var newLayout = LayoutManager.CreateLayout(LayoutManager.CurrentLayout);
			LayoutManager.BeforeLayoutEditing = true;
			preSaveNewLayout(newLayout);
			LayoutManager.BeforeLayoutEditing = false;
			startEditing(presaved : true, newLayout : false, copyVideoParams : true);
		}

		/// <summary>
		/// Choosing the current alarm layout again clears it to Guid.Empty; another id replaces it.
		/// For example, with A set, clicking A gives Empty and clicking B gives B.
		/// </summary>
		private void buttonPresenter_AlarmLayoutGuidChanged(object sender, DataEventArgs<Guid> e)
		{
			LayoutManager.AlarmLayoutGuid = LayoutManager.AlarmLayoutGuid != e.Data ? e.Data : Guid.Empty;
			_businessProvider.AlertWorkflowProcessor.UpdateAlarmLayout();
		}

		private void buttonPresenter_FavoriteLayoutGuidChanged(object sender, DataEventArgs<Guid> e)
		{
			// Same toggle as the alarm layout; the monitor then refreshes the favourite layout.
			LayoutManager.FavoriteLayoutGuid = LayoutManager.FavoriteLayoutGuid != e.Data ? e.Data : Guid.Empty;
			_monitorController.UpdateFavoriteLayout();
		}

		private void buttonPresenter_DynamicLayoutGuidChanged(object sender, DataEventArgs<Guid> e)
		{
			_monitorController.UpdateDynamicLayout();
		}

		/// <summary>
		/// Any open session is cancelled first. The alarm, favourite and dynamic ids enable and
		/// show those special layouts without editing. Any other known id is a template: it is
		/// cloned, given camera adapters, saved as a new layout and opened for editing. An unknown
		/// id does nothing beyond the cancel.
		/// </summary>
		private async void buttonPresenter_CreateNewLayoutItemClicked(object sender, DataEventArgs<Guid> e)
		{
			cancelChanges();
			var layoutId = e.Data;
			if (layoutId == StandardLayoutId.ALARM_GUID)
			{
				_businessProvider.AlertWorkflowProcessor.UpdateAlarmLayout();
				LayoutManager.IsAlarmLayoutEnabled = true;
				LayoutManager.TryGetLayout(StandardLayoutId.ALARM_GUID, out var layout);
				LayoutManager.CurrentLayout = layout;
			}
			else if (layoutId == StandardLayoutId.FAVORITE_GUID)
			{
				// The favourite layout is rebuilt from FavoriteLayoutGuid with an empty camera
				// list, under the fixed favourite id, replacing the stored one.
				var newLayout = LayoutManager.CreateLayout(LayoutManager.FavoriteLayoutGuid, new List<ICameraAdapter>());
				newLayout.LayoutGuid = StandardLayoutId.FAVORITE_GUID;
				newLayout.DisplayName = StringResources.LayoutSelectorView_MarkedCameras;
				LayoutManager.ReplaceLayout(newLayout);
				LayoutManager.IsFavoriteLayoutEnabled = true;
				LayoutManager.CurrentLayout = newLayout;
			}
			else if (layoutId == StandardLayoutId.DYNAMIC_GUID)
			{
				LayoutManager.CreateEmptyDynamicLayout();
			}
			else if (LayoutManager.TryGetLayout(layoutId, out var layout) &&
			         layout != null)
			{
				LayoutManager.BeforeLayoutEditing = true;
				try
				{
					var newLayout = layout.Clone();
					PredefinedLayoutBuilder.AssignCameraAdapters(newLayout, _businessProvider);
					CreateLayoutFrom(newLayout);
				}
				finally
				{
					LayoutManager.BeforeLayoutEditing = false;
				}

				startEditing(
					presaved : true,
					newLayout : true,
					copyVideoParams : false);
				// SwitchAutoFit is called on each main-view channel whose auto-fit is enabled.
				_mainVideoMonitorView.ChannelCollection.Channels
					.Where(x => x.View.ZoomController.AutoFitEnabled)
					.ForEach(o => o.View.ZoomController.SwitchAutoFit());
			}
		}

		/// <summary>
		/// In delete/reorder mode Save commits deletions and order; otherwise it finishes the edit
		/// session.
		/// </summary>
		private async void buttonPresenter_SaveChanges(object sender, EventArgs e)
		{
			if (_view.IsDeleteLayoutMode)
			{
				await saveDeleteOrReorderLayoutsChangesAsync();
			}
			else
			{
				await forceCompleteEditModeAsync();
			}
		}

		/// <summary>
		/// One-shot: it unsubscribes itself, then keeps the domain block only if an edit or delete
		/// session is open when the save ends.
		/// </summary>
		private void saveChangesProcessor_SaveProcessCompleted(object sender, SaveProcessCompletedEventArgs e)
		{
			_saveChangesProcessor.SaveProcessCompleted -= saveChangesProcessor_SaveProcessCompleted;
			PreventDomainChange = _monitorController.IsLayoutEditing || _view.IsDeleteLayoutMode;
		}

		/// <summary>
		/// Refused when the manager has no layouts, or only one empty dynamic layout, and the view
		/// shows only the dynamic layout. Otherwise paging stops, the order is saved for revert,
		/// the domain is locked, the view and object tree enter delete mode, and slideshow copies
		/// go to the presenter.
		/// </summary>
		private void buttonPresenter_DeleteReorderLayoutsItemClicked(object sender, EventArgs e)
		{
			var layouts = LayoutManager.SelectLayouts().ToArray();
			if (
				(layouts.IsNullOrEmpty() || (layouts.Length == 1 && layouts.First().IsDynamic && layouts.First().ContainedCameras.IsNullOrEmpty()))
				&& _view.HasOnlyDynamicLayout)
			{
				return;
			}

			ServiceLocator.GetInstance<IDesktopLayoutController>().StopLayoutPagingForAllMonitors();
			_savedLayoutsOrder = new List<Guid>(layouts.Select(o => o.LayoutGuid));
			PreventDomainChange = true;
			_view.IsDeleteLayoutMode = true;
			_objectTreeController.IsDeleteLayoutMode = true;
			_buttonPresenter.SlideShowLayouts = LayoutManager.SlideshowLayouts.Select(o => new Slideshow(o)).ToList();
			UpdateLayoutMenu();
		}

		/// <summary>
		/// Thumbnails are rebuilt only when RestoreLayoutsOrder returns true or deletions were
		/// pending, because DeleteLayout already removed thumbnails from the view. Pending state is
		/// then cleared and the tree rebuilt. As an async void method, its caller continues before
		/// the rebuild finishes.
		/// </summary>
		private async void revertDeleteOrReorderChanges()
		{
			if ((_savedLayoutsOrder != null && LayoutManager.RestoreLayoutsOrder(_savedLayoutsOrder))
				|| _layoutsToDelete.Count > 0)
			{
				updateLayoutThumbnailsAsync().ConfigureAwait(false);
				updateLiveArchiveEnable();
			}
			_layoutsToDelete.Clear();
			_newLayoutsOrder = null;
			_savedLayoutsOrder = null;
			_view.IsDeleteLayoutMode = false;
			_objectTreeController.IsDeleteLayoutMode = false;
			try
			{
				await _objectTreeController.RebuildTreeAsync();
			}
			catch (Exception e)
			{
				Log.Error(e, "Failed to rebuild tree after revert");
			}
		}

		/// <summary>
		/// Special layouts are disabled rather than deleted: favourite and alarm also get their ids
		/// set to XKRATOR_NINE_GUID, and dynamic is just disabled. The rest go to
		/// DeleteAndOrderLayouts with the pending order and slideshows. When that returns true, the
		/// domain block waits for save completion; otherwise it lifts now.
		/// </summary>
		private async Task saveDeleteOrReorderLayoutsChangesAsync()
		{
			if (_layoutsToDelete.Any(l => l.LayoutGuid == StandardLayoutId.FAVORITE_GUID))
			{
				LayoutManager.IsFavoriteLayoutEnabled = false;
				LayoutManager.FavoriteLayoutGuid = StandardLayoutId.XKRATOR_NINE_GUID;
			}
			if (_layoutsToDelete.Any(l => l.LayoutGuid == StandardLayoutId.ALARM_GUID))
			{
				LayoutManager.IsAlarmLayoutEnabled = false;
				LayoutManager.AlarmLayoutGuid = StandardLayoutId.XKRATOR_NINE_GUID;
			}
			if (_layoutsToDelete.Any(l => l.IsDynamic))
			{
				LayoutManager.IsDynamicLayoutEnabled = false;
			}
			var list = _layoutsToDelete
				.Where(l => l.LayoutGuid != StandardLayoutId.ALARM_GUID
				            && l.LayoutGuid != StandardLayoutId.FAVORITE_GUID
				            && !l.IsDynamic)
				.ToList();
			if (LayoutManager.DeleteAndOrderLayouts(list, _newLayoutsOrder, _buttonPresenter.SlideShowLayouts))
			{
				_saveChangesProcessor.SaveProcessCompleted += saveChangesProcessor_SaveProcessCompleted;
			}
			else
			{
				PreventDomainChange = false;
			}

			if (_layoutsToDelete.Any(layout => layout.IsForAlarm))
			{
				_businessProvider.AlertWorkflowProcessor.UpdateAlarmLayout();
			}

			_layoutsToDelete.Clear();
			_newLayoutsOrder = null;
			// When every thumbnail is gone and the current layout is dynamic, its thumbnail is put
			// back at the top.
			if (_view.HasNoThumbnails && LayoutManager.CurrentLayout.IsDynamic)
			{
				_view.Add(LayoutManager.CurrentLayout, false, 0);
			}

			_view.Invalidate();
			_view.IsDeleteLayoutMode = false;
			_objectTreeController.IsDeleteLayoutMode = false;
			UpdateLayoutMenu();
		}

		/// <summary>
		/// With hidden-channels or maximised-channel zoom and a selected channel, only that channel
		/// changes, and only when its state allows the requested switch. Otherwise all cameras
		/// switch: archive asynchronously, live immediately. Errors are logged, since this is an
		/// async void handler.
		/// </summary>
		private async void buttonPresenter_LiveArchButtonClicked(object sender, DataEventArgs<bool> e)
		{
			try
			{
				if (_activeVideoMonitorView.MonitorZoomController.Step.In(
					ZoomStep.HiddenChannels,
					ZoomStep.MaximizedChannel))
				{
					var channel = _activeVideoMonitorView.ChannelCollection.SelectedChannel;
					if (channel != null)
					{
						if (e.Data
							&& channel.State == VideoChannelStateType.Hidden
							&& channel.IsArchiveDataSourceAvailable)
						{
							// была установка в live - переключаем в archive
							channel.ConnectToArchive(null, null);
						}
						else if (!e.Data && channel.State != VideoChannelStateType.Hidden)
						{
							// была установка в archive - переключаем в live
							channel.SetState(VideoChannelStateType.Hidden);
						}

						return;
					}
				}

				if (e.Data)
				{
					// была установка в live - переключаем в archive
					await _desktopLayoutController.SwitchAllCamerasToArchiveAsync().ConfigureAwait(false);
				}
				else
				{
					// была установка в archive - переключаем в live
					_desktopLayoutController.SwitchAllCamerasToLive();
				}
			}
			catch (Exception exception)
			{
				Log.Error(exception, "Can`t switch all cameras view mode");
			}
		}
		/// <summary>
		/// Both buttons act on every monitor through the desktop layout controller, not on the
		/// active view alone.
		/// </summary>
		private void buttonPresenter_BookmarkListButtonClicked(object sender, EventArgs e)
		{
			_desktopLayoutController.ShowBookmarkListView();
		}
		private void buttonPresenter_SearchButtonClicked(object sender, EventArgs e)
		{
			_desktopLayoutController.SwitchAllCamerasToSearch();
		}

		private void view_DeleteLayoutClicked(object sender, DataEventArgs<Guid> e)
		{
			DeleteLayout(e.Data);
		}
		/// <summary>
		/// forceCompleteEditModeAsync has no await, so any open edit is finished before the
		/// requested layout is applied.
		/// </summary>
		private async void view_LayoutMustApplied(object sender,
			ApplyLayoutArgs eventArgs)
		{
			try
			{
				forceCompleteEditModeAsync();
				LayoutManager.ApplyLayout(eventArgs.LayoutId);
			}
			catch (Exception e)
			{
				Log.Error(e, "Can`t apply layout");
			}
		}
		private void buttonPresenter_RevertChanges(object sender, EventArgs e)
		{
			cancelChanges();
		}
		/// <summary>
		/// The alarm layout is never edited directly: a template built from AlarmLayoutGuid under
		/// ALARM_TEMPLATE_GUID becomes current, with _isNewLayout reset so saving adds no
		/// thumbnail. A current layout the manager does not list is copied and presaved as new.
		/// Both cases start editing as presaved, keeping the earlier layout as the cancel target.
		/// </summary>
		private void buttonPresenter_EditModeItemClicked(object sender, EventArgs e)
		{
			var isFromAlarm = false;
			if (LayoutManager.CurrentLayout.LayoutGuid == StandardLayoutId.ALARM_GUID)
			{
				var alarmLayoutTemplate =
					LayoutManager.CreateLayout(LayoutManager.AlarmLayoutGuid, new List<ICameraAdapter>());
				alarmLayoutTemplate.LayoutGuid = StandardLayoutId.ALARM_TEMPLATE_GUID;
				alarmLayoutTemplate.DisplayName = StringResources.LayoutSelectorView_AlarmedCameras;
				preSaveNewLayout(alarmLayoutTemplate);
				_isNewLayout = false;
				isFromAlarm = true;
			}
			else if (LayoutManager.CurrentLayout != null
			         && !LayoutManager.Layouts.Any(l => l.LayoutGuid == LayoutManager.CurrentLayout.LayoutGuid))
			{
				var newLayout = LayoutManager.CreateLayout(LayoutManager.CurrentLayout);
				LayoutManager.BeforeLayoutEditing = true;
				preSaveNewLayout(newLayout);
				LayoutManager.BeforeLayoutEditing = false;
				isFromAlarm = true;
			}

			startEditing(presaved : isFromAlarm, newLayout : false, copyVideoParams : true);
		}

		private void dropDownMenu_VisibleChange(object sender, EventArgs e)
		{
			onDropDownPanelVisibleChanged(IsLayoutMenuVisible);
		}

		private void view_PanelExpandedChanged(object sender, DataEventArgs<bool> e)
		{
			onDropDownPanelVisibleChanged(e.Data);
		}

		/// <summary>
		/// Sampled like the channel events; the result runs on the main scheduler.
		/// </summary>
		private void licenseTypeService_LicenseTypeChanged(object sender, EventArgs e)
		{
			_onLicenseTypeChanged.OnNext(Unit.Default);
		}

		/// <summary>
		/// An open layout edit is left alone. Otherwise any delete/reorder session is reverted, the
		/// domain block is lifted and the menu refreshed.
		/// </summary>
		private void onLicenseTypeChange()
		{
			if (_monitorController.IsLayoutEditing)
			{
				return;
			}

			cancelChanges();
		}
		
		/// <summary>
		/// Updates only the broadcasting item, not the whole menu, with availability and the
		/// matching text.
		/// </summary>
		private void GeneralAudioSourceController_audioSourcePropertyChanged(object sender, EventArgs e)
		{
			if(_isStarted)
			_buttonPresenter.UpdateBroadcastingItem(_businessProvider.GeneralAudioSourceController.IsBroadcastingAvailable, getBroadcastingText);
		}

		/// <summary>
		/// Only UI settings matter. The buttons always refresh; the reorder permission, thumbnail
		/// list and menu are rebuilt only when the sort mode actually changed.
		/// </summary>
		private void configurationManager_ConfigurationChanged(
			object sender,
			DataEventArgs<ConfigurationSettingsGroup> eventArgs)
		{
			if (eventArgs.Data != ConfigurationSettingsGroup.UISettings) return;
			updateLiveArchiveEnable();

			var mode = _businessProvider.MainConfigurationManager.UIOptions.LayoutSortMode;
			if (_currentLayoutSortMode == mode) return;

			_currentLayoutSortMode = mode;
			updateCanReorderLayouts();
			initLayoutThumbnails();
			UpdateLayoutMenu();
		}

		/// <summary>
		/// Manual reordering is allowed in every sort mode except ByName, and the presenter is told
		/// the mode so its menu matches.
		/// </summary>
		private void updateCanReorderLayouts()
		{
			var value = _currentLayoutSortMode != LayoutSortMode.ByName; 
			Log.Debug($"updateCanReorderLayouts: LayoutSortMode={_currentLayoutSortMode}, CanReorder={value}");
			_view.CanReorderLayouts = value;
			_buttonPresenter.UpdateLayoutSortMode(_currentLayoutSortMode);
		}

		#endregion

		/// <summary>
		/// Thumbnail refresh timer, created in Start only when shared layouts are shown and
		/// disposed in Stop.
		/// </summary>
		private IDisposable _timer;
	}
}
