/*
 * Runs archive fragment search for the selected video channel and the cameras picked alongside it.
 * The constructor wires a search panel container, a result view, an archive controller and helper
 * controllers together through events, and Dispose releases them. A search request goes through
 * rememberAndPerformSearch, which may persist the selected query, records the camera set in
 * history, and then either starts performsSearch or stops the running search. performsSearch tears
 * down the previous run, expands the filter per camera, creates a fragment search controller per
 * camera track and a fresh SearchResultController, and tracks unfinished tracks until their
 * SearchFinished events arrive. Two flags hold back a search until results exist or the search
 * parameters become valid.
 */
using DRAREREX.BusinessLayer.Contracts.ArchiveSearchQueryManager;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.System.Video.Contracts.Controllers;
using DRAREREX.System.Video.Contracts.Controllers.Archive;
using DRAREREX.System.Video.Controllers.Archive.ChannelArchive;
using DRAREREX.System.Video.OpenGL;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.Utility;
using DRAREREX.System.Video.Contracts.Controls.Monitor;
using DRAREREX.System.Video.Contracts.Model;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.SideToolbar;
using DRAREREX.BusinessLayer.Contracts.Configuration.Camera;
using DRAREREX.Framework.UI.Contracts.GraphicControls.ArchivePanel.SearchFragments;
using DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules.ArchiveSearch;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Utility;
using DRAREREX.Framework.UI.GraphicControls.ArchivePanel.SearchFragments;
using DRAREREX.Framework.UI.GraphicControls.ControlToolbar;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.BusinessLayer.Contracts.Domain;
using DRAREREX.System.Video.Contracts;
using System.Reactive.Disposables;
using System.Reactive.Subjects;
using System.Reactive.Concurrency;
using ArchiveDataSource = DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules.ArchiveSearch.ArchiveDataSource;
using DependencyInjector = DRAREREX.Framework.Utility.DependencyInjector;

namespace DRAREREX.System.Video.Controllers.Archive.SearchFragments
{
	public class SearchFragmentsController : ISearchFragmentsController
	{
		private const int WAIT_MILLISECONDS = 250;


		#region Fields

		private readonly IVideoMonitorModelProxy _videoModel;
		private readonly ArchiveController _archiveController;
		private readonly Map.Contracts.IMapViewController _mapController;
		private readonly SearchFragmentsControlContainer _view;
		private readonly ModeSwitcher _modeSwitcher;
		private readonly ISearchResultView _searchResultView;
		private readonly ArchiveSearchModeSwitcherController _archiveSearchModeSwitcherController;
		private readonly SearchFragmentHistoryManager _searchFragmentHistoryManager;
		private readonly IVideoMonitorView _videoMonitorView;
		private readonly ICameraConfigurationRepository _cameraConfiguration;
		private readonly IVideoChannelCollection _channelCollection;

		/// <summary>
		/// Keyed by track id. recreateArchiveSearchFragmentControllers fills it and
		/// clearSearchResult empties it. setHeatMapIfRequired looks up the selected camera's track
		/// here to find the heat map to show.
		/// </summary>
		private readonly IDictionary<Guid, ArchiveSearchFragmentController> _archiveSearchFragmentControllers = new Dictionary<Guid, ArchiveSearchFragmentController>();
		/// <summary>
		/// Track ids of fragment searches that have not reported SearchFinished yet. The result
		/// view's search indicator is stopped only once this list becomes empty.
		/// </summary>
		private readonly List<Guid> _activeSearchTracks = new List<Guid>();

		/// <summary>
		/// Set when performsSearch is asked to run but has no cameras, or is not forced and the
		/// result view holds no items. searchResultController_ItemCountChanged retries the search
		/// once items appear.
		/// </summary>
		private bool _isSearchRequested;

		/// <summary>
		/// Replaced on every performsSearch and disposed by clearSearchResult and by a
		/// searching-mode change. Its three event handlers must be moved along with it through
		/// unsubscribe and subscribe, or the old instance keeps calling in.
		/// </summary>
		private SearchResultController _searchResultController;
		private readonly ISideToolbarManager _sideToolbarManager;
		private readonly CompositeDisposable _cleanup = new CompositeDisposable();
		/// <summary>
		/// Set by PerformSearchWhenReady and cleared by performsSearch once a search actually
		/// starts. While set, onSearchAvailabilityChanged runs the search as soon as the data
		/// source parameters become valid.
		/// </summary>
		private bool _searchWhenReady;

		/// <summary>
		/// Read live from the monitor view, so it reflects the current searching state rather than
		/// a cached value.
		/// </summary>
		private bool isSearchingOn => _videoMonitorView.IsSearchingOn;
		#endregion

		#region constructor
		public SearchFragmentsController(IVideoMonitorModelProxy model, IArchiveController archiveController, ISearchFragmensControlContainer view, ISearchResultView searchResultView, IVideoMonitorView videoMonitorView, IChannelArchiveController channelArchiveController, Map.Contracts.IMapViewController mapController, ISideToolbarManager sideToolbarManager)
		{
			_videoModel = model;
			_archiveController = Guard.ArgumentNotNull(archiveController as ArchiveController, nameof(archiveController));
			_view = Guard.ArgumentNotNull(view as SearchFragmentsControlContainer, nameof(view));
			_sideToolbarManager = Guard.ArgumentNotNull(sideToolbarManager, nameof(sideToolbarManager));
			// Seeds the panel with the archive range. Afterwards archiveController_RangeChanged
			// keeps the panel in step, and view_SearchPanel_RangeChanged pushes panel edits back
			// to the archive.
			_view.SearchPanel.TimeRange = _archiveController.ArchiveRange;
			_view.SearchPanel.ObjectTreePanelRequested += objectTreePanelRequestedRequested;
			// The removal is registered in _cleanup, so Dispose detaches this handler together
			// with the other composite entries.
			_cleanup.Add(Disposable.Create(() => _view.SearchPanel.ObjectTreePanelRequested -= objectTreePanelRequestedRequested));
			_searchResultView = Guard.ArgumentNotNull(searchResultView, nameof(searchResultView));
			_mapController = mapController;
			subscribeToSearchResultView();
			_modeSwitcher = new ModeSwitcher(_view, searchResultView, archiveController, channelArchiveController);
			// The mode switcher, the search-mode switcher and the history manager are all owned
			// here and disposed through _cleanup at the end of Dispose.
			_cleanup.Add(_modeSwitcher);
			_modeSwitcher.SearchingModeChanged += modeSwitcher_SearchingModeChanged;
			_archiveSearchModeSwitcherController = new ArchiveSearchModeSwitcherController(_view.SearchPanel, videoMonitorView, _archiveController, searchResultView.ControlsFactory);
			_cleanup.Add(_archiveSearchModeSwitcherController);
			subscribeToArchiveSearchModeSwitcherController();
			// The history manager receives this controller while the constructor is still running,
			// before _videoMonitorView and the result controller are assigned.
			_searchFragmentHistoryManager = new SearchFragmentHistoryManager(this, archiveController, _view, _archiveSearchModeSwitcherController, _searchResultView);
			_cleanup.Add(_searchFragmentHistoryManager);
			// Members that read _videoMonitorView, such as isSearchingOn and getSearchCameras,
			// depend on this assignment.
			_videoMonitorView = Guard.ArgumentNotNull(videoMonitorView, nameof(videoMonitorView));
			_channelCollection = _videoMonitorView.ChannelCollection;
			subscribeToModeSwitcher();
			subscribeToContainerView();
			subscribeToArchiveController();

			// This first result controller has no fragment controllers. performsSearch replaces it
			// with one built over the per-track controllers.
			_searchResultController = new SearchResultController(_videoModel, videoMonitorView, _searchResultView, _archiveController, _mapController);
			subscribeToSearchResultController();

			// Resolved from the service locator rather than taken as a parameter, but checked with
			// Guard just like the injected arguments.
			_cameraConfiguration = Guard.ArgumentNotNull(DependencyInjector.ServiceLocator.GetInstance<ICameraConfigurationRepository>(), "Instance of CameraClientConfigurationStorage");

			SelectedCameras = new ObservableCollection<ICameraAdapter>();
			// Bursts of CollectionChanged are sampled every 250 ms and marshalled to the main
			// thread. A Clear followed by an Add, as in modeSwitcher_ChannelAdded, therefore
			// yields a single onSelectedCamerasCollectionChanged for that window instead of one
			// call per change.
			_cleanup.Add(Observable.FromEventPattern<NotifyCollectionChangedEventArgs>(SelectedCameras, nameof(SelectedCameras.CollectionChanged)).Sample(TimeSpan.FromMilliseconds(250)).ObserveOnMain().Subscribe(_ => onSelectedCamerasCollectionChanged()));
		}

		private void objectTreePanelRequestedRequested(object sender, EventArgs e)
		{
			_sideToolbarManager.Show(SidePanelsType.SelectCameraSearchEvents);
		}

		/// <summary>
		/// Does nothing outside searching mode. With the bookmark list hidden, the selected channel
		/// is re-added with the current selection, or removed when no channel is selected. With the
		/// bookmark list shown, only the search panel's camera list is updated. The search button
		/// is enabled only when at least one search camera exists and the search-mode switcher
		/// reports search as available.
		/// </summary>
		private void onSelectedCamerasCollectionChanged()
		{
			if (!isSearchingOn)
				return;

			_view.SearchPanel.UpdateSelectedCameras(SelectedCameras.Count);
			if (!_videoMonitorView.BookmarkListVisible.Value)
			{
				if (_channelCollection.SelectedChannel == null)
				{
					_archiveSearchModeSwitcherController.RemoveChannel();
				}
				else
				{
					_archiveSearchModeSwitcherController.AddChannel(_channelCollection.SelectedChannel, SelectedCameras);
				}
			}
			else
			{
				if (_channelCollection.SelectedChannel != null)
				{
					_archiveSearchModeSwitcherController.SetCamerasToSearchPanel(SelectedCameras);
				}
			}

			_view.SearchEnable(getSearchCameras().Any() && _archiveSearchModeSwitcherController.IsSearchAvailable());
		}

		/// <summary>
		/// Whichever way the mode switches, the current result controller is detached and disposed.
		/// A new one is created only by the next performsSearch.
		/// </summary>
		private void modeSwitcher_SearchingModeChanged(object sender, DataEventArgs<bool> e)
		{
			unsubscribeFromSearchResultController();
			_searchResultController.Dispose();
		}

		#endregion

		#region SearchFragmentsController Members
		public ObservableCollection<ICameraAdapter> SelectedCameras { get; set; }

		/// <summary>
		/// The selection change reaches the search panel through the sampled CollectionChanged
		/// pipeline, up to 250 ms later, while the history manager is updated immediately.
		/// </summary>
		public void ReassignCamera(ICameraAdapter camera)
		{
			SelectedCameras.ReplaceWith(camera);
			_searchFragmentHistoryManager.ReassignCamera(camera);
		}

		/// <summary>
		/// Stops and clears the search first, so no fragment controller keeps reporting results
		/// once normal monitoring resumes.
		/// </summary>
		public void SwitchToMonitoringMode()
		{
			stopSearchAndClearResult();
			_modeSwitcher.SwitchToNormalMonitoringMode();
		}

		public void SetSearchPeriod(ArchiveSearchPeriod period)
		{
			_view.SearchPanel.SetSearchPeriod(period);
		}

		/// <summary>
		/// The request is flagged first. If the data source already has valid parameters the search
		/// runs at once; otherwise onSearchAvailabilityChanged runs it later. Here save defaults to
		/// false, unlike rememberAndPerformSearch.
		/// </summary>
		public void PerformSearchWhenReady(bool force = false, bool save = false)
		{
			_searchWhenReady = true;
			if (_archiveSearchModeSwitcherController.ArchiveDataSource is ArchiveDataSource dataSource
				&& dataSource.IsValidParams)
			{
				rememberAndPerformSearch(force, save);
			}
		}

		#endregion

		/// <summary>
		/// Results are cleared first, so fragment controllers are stopped and unhooked before the
		/// event sources are released. _cleanup goes last, disposing the owned helpers only after
		/// their events are removed.
		/// </summary>
		public void Dispose()
		{
			clearSearchResult();
			unsubscribeFromModeSwitcher();
			_searchFragmentHistoryManager.ClearHistory();
			unsubscribeFromSearchResultView();
			unsubscribeFromContainerView();
			unsubscribeFromVideoMonitorView();
			unsubscribeFromArchiveController();
			unsubscribeFromArchiveSearchModeSwitcherController();
			_cleanup.Dispose();
		}

		private void subscribeToSearchResultView()
		{
			_searchResultView.ZoomOnObjectChanged += searchResultView_ZoomOnObjectChanged;
			_searchResultView.ScrollPanelControlVisibilityChanged += searchResultView_ScrollPanelControlVisibilityChanged;
		}

		private void unsubscribeFromSearchResultView()
		{
			_searchResultView.ZoomOnObjectChanged -= searchResultView_ZoomOnObjectChanged;
			_searchResultView.ScrollPanelControlVisibilityChanged -= searchResultView_ScrollPanelControlVisibilityChanged;
		}

		private void subscribeToArchiveSearchModeSwitcherController()
		{
			_archiveSearchModeSwitcherController.SearchAvailabilityChanged += onSearchAvailabilityChanged;
			_archiveSearchModeSwitcherController.QueryChanged += onQueryChanged;
			_archiveSearchModeSwitcherController.SelectedArchiveChanged += onSelectedArchiveChanged;
		}

		private void unsubscribeFromArchiveSearchModeSwitcherController()
		{
			_archiveSearchModeSwitcherController.SearchAvailabilityChanged -= onSearchAvailabilityChanged;
			_archiveSearchModeSwitcherController.QueryChanged -= onQueryChanged;
			_archiveSearchModeSwitcherController.SelectedArchiveChanged -= onSelectedArchiveChanged;
		}

		private void subscribeToModeSwitcher()
		{
			_modeSwitcher.ChannelAdded += modeSwitcher_ChannelAdded;
			_modeSwitcher.ChannelRemoved += modeSwitcher_ChannelRemoved;
		}

		private void unsubscribeFromModeSwitcher()
		{
			_modeSwitcher.ChannelAdded -= modeSwitcher_ChannelAdded;
			_modeSwitcher.ChannelRemoved -= modeSwitcher_ChannelRemoved;
		}

		private void subscribeToContainerView()
		{
			_view.SearchRequest += view_SearchRequest;
			_view.SearchPanel.RangeChanged += view_SearchPanel_RangeChanged;
			_view.ExpandToggled += view_ExpandToggled;
		}

		private void unsubscribeFromContainerView()
		{
			_view.SearchRequest -= view_SearchRequest;
			_view.SearchPanel.RangeChanged -= view_SearchPanel_RangeChanged;
			_view.ExpandToggled -= view_ExpandToggled;
		}

		/// <summary>
		/// The handlers attach to the archive controller's own fragment controller, not to the
		/// per-track controllers, which are hooked individually in
		/// recreateArchiveSearchFragmentControllers.
		/// </summary>
		private void subscribeToArchiveController()
		{
			_archiveController.ArchiveSearchFragmentController.SearchStarted += archiveSearchFragmentController_SearchStarted;
			_archiveController.ArchiveSearchFragmentController.SearchFinished += archiveSearchFragmentController_SearchFinished;
			_archiveController.RangeChanged += archiveController_RangeChanged;
		}

		private void unsubscribeFromArchiveController()
		{
			_archiveController.ArchiveSearchFragmentController.SearchStarted -= archiveSearchFragmentController_SearchStarted;
			_archiveController.ArchiveSearchFragmentController.SearchFinished -= archiveSearchFragmentController_SearchFinished;
			_archiveController.RangeChanged -= archiveController_RangeChanged;
		}

		private void subscribeToSearchResultController()
		{
			_searchResultController.IntervalSearchRequested += searchResultController_IntervalSearchRequested;
			_searchResultController.ItemCountChanged += searchResultController_ItemCountChanged;
			_searchResultController.ThumbnailsChanged += searchResultController_ThumbnailsChanged;
		}

		private void unsubscribeFromSearchResultController()
		{
			_searchResultController.IntervalSearchRequested -= searchResultController_IntervalSearchRequested;
			_searchResultController.ItemCountChanged -= searchResultController_ItemCountChanged;
			_searchResultController.ThumbnailsChanged -= searchResultController_ThumbnailsChanged;
		}

		/// <summary>
		/// Dereferences SelectedChannel without a null check, so a channel must be selected. It is
		/// called when a channel enters search mode and is paired with
		/// unsubscribeFromVideoMonitorView on removal.
		/// </summary>
		private void subscribeToVideoMonitorView()
		{
			_videoMonitorView.AfterChannelCameraAdapterChange += videoMonitorView_AfterChannelCameraAdapterChange;
			_videoMonitorView.BeforeChannelCameraAdapterChange += videoMonitorView_BeforeChannelCameraAdapterChange;
			_videoMonitorView.ChannelCollection.SelectedChannel.VideoZoomController.ZoomStrategy.CurrentZoomChanged += onCurrentZoomChanged;
			_videoMonitorView.ChannelCollection.SelectedChannel.View.VideoFrame.ContentReceivedChanged += videoFrame_ContentReceivedChanged;
			_videoMonitorView.ChannelCollection.SelectedChannel.View.VideoFrame.SizeChanged += videoFrame_SizeChanged;
		}

		/// <summary>
		/// Channel-level handlers are detached from whichever channel is selected at the time of
		/// the call, and only if there is one.
		/// </summary>
		private void unsubscribeFromVideoMonitorView()
		{
			_videoMonitorView.AfterChannelCameraAdapterChange -= videoMonitorView_AfterChannelCameraAdapterChange;
			_videoMonitorView.BeforeChannelCameraAdapterChange -= videoMonitorView_BeforeChannelCameraAdapterChange;
			if (_videoMonitorView.ChannelCollection.SelectedChannel != null)
			{
				_videoMonitorView.ChannelCollection.SelectedChannel.VideoZoomController.ZoomStrategy.CurrentZoomChanged -= onCurrentZoomChanged;
				_videoMonitorView.ChannelCollection.SelectedChannel.View.VideoFrame.ContentReceivedChanged -= videoFrame_ContentReceivedChanged;
				_videoMonitorView.ChannelCollection.SelectedChannel.View.VideoFrame.SizeChanged -= videoFrame_SizeChanged;
			}
		}

		/// <summary>
		/// The archive then raises RangeChanged, and archiveController_RangeChanged writes the
		/// resulting ArchiveRange back to the panel.
		/// </summary>
		private void view_SearchPanel_RangeChanged(object sender, DataEventArgs<Framework.Utility.TimeRange> e)
		{
			_archiveController.ChangeArchiveRange(e.Data);
		}

		private void archiveController_RangeChanged(object sender, EventArgs e)
		{
			_view.SearchPanel.TimeRange = _archiveController.ArchiveRange;
		}

		/// <summary>
		/// Resets the counter text and the results, then starts the view's search indicator for the
		/// reported range.
		/// </summary>
		private void archiveSearchFragmentController_SearchStarted(object sender, DataEventArgs<Framework.Utility.TimeRange> e)
		{
			_view.EventsCount = string.Empty;
			_searchResultController.Clear();
			_searchResultView.StartFragmentSearch(e.Data, _archiveController.ArchiveSearchFragmentController.ShowBookmarksInResults);
		}

		/// <summary>
		/// May be raised off the UI thread, so all work is marshalled. The sender must be an
		/// ArchiveSearchFragmentController. With two cameras, two track ids are listed: the first
		/// finish leaves one id and the view keeps searching, and the second empties the list,
		/// stopping the indicator and finishing the result controller.
		/// </summary>
		private void archiveSearchFragmentController_SearchFinished(object sender, DataEventArgs<Framework.Utility.TimeRange> e)
		{
			CallHelper.AsyncMarshalToUiIfRequired(() =>
			{
				_ = _activeSearchTracks.Remove(sender.As<ArchiveSearchFragmentController>().TrackId);
				if (_activeSearchTracks.Count == 0)
				{
					_searchResultView.StopFragmentSearch();
					_searchResultController.SearchFinished();
				}
				setHeatMapIfRequired();
				_view.SearchAvailable(_archiveSearchModeSwitcherController.IsSearchAvailable());
			});
		}

		/// <summary>
		/// Requires a selected channel. A non-empty camera whose track has a fragment controller
		/// gets that controller's current heat map. A missing or empty camera clears the heat map.
		/// A camera with no matching controller leaves the heat map unchanged.
		/// </summary>
		private void setHeatMapIfRequired()
		{
			var channel = _channelCollection.SelectedChannel;
			if (channel.Camera?.IsEmpty == false)
			{
				var trackData = _archiveController.ArchiveModel.GetTrack(channel.Camera);
				if (trackData != null && _archiveSearchFragmentControllers.TryGetValue(trackData.Id, out var fragmentsSearchController))
				{
					channel.View.Elements.View.SetCurrentHeatMap(fragmentsSearchController.GetCurrentHeatMap());
				}
			}
			else
			{
				channel.View.Elements.View.SetCurrentHeatMap(null);
			}
		}

		/// <summary>
		/// Collapses and resets the panel, stops the search-mode switcher, detaches the channel
		/// handlers, drops the extra camera tracks, and then removes the channel from the switcher.
		/// </summary>
		private void modeSwitcher_ChannelRemoved(object sender, EventArgs e)
		{
			_view.ResetPanelStateForNewCamera();
			_videoMonitorView.Substrate.SearchSubstrate.SearchPanelExpanded = false;
			_archiveSearchModeSwitcherController.Stop();
			unsubscribeFromVideoMonitorView();
			_archiveController.ClearCameraTracks();
			_archiveSearchModeSwitcherController.RemoveChannel();
		}

		/// <summary>
		/// When e.Value is false, the switcher starts, the channel handlers attach, and the channel
		/// is added with the current selection. If its camera is not selected, other selected
		/// cameras that have channels return to Live, and the selection shrinks to this camera.
		/// When e.Value is true, the channel is added with only its own camera, and a forced search
		/// runs after the detector parameters are applied.
		/// </summary>
		void modeSwitcher_ChannelAdded(object sender, KeyValueDataEventArgs<IVideoChannel, bool> e)
		{
			if (!e.Value)
			{
				_archiveSearchModeSwitcherController.Start();

				subscribeToVideoMonitorView();
				_view.EventsCount = String.Empty;
				_archiveSearchModeSwitcherController.AddChannel(e.Key, SelectedCameras);

				if (!SelectedCameras.Contains(e.Key.Camera))
				{
					SelectedCameras.Where(o => _videoMonitorView.ChannelCollection.GetChannelBy(o) != null)
						.ForEach(oo => _videoMonitorView.ChannelCollection.GetChannelBy(oo).SetState(VideoChannelStateType.Live, ""));
					SelectedCameras.Clear();
					SelectedCameras.Add(e.Key.Camera);
					_searchResultController.Clear();
				}
			}
			else
			{
				_archiveSearchModeSwitcherController.AddChannel(e.Key, new List<ICameraAdapter>() { e.Key.Camera }.AsEnumerable());
			}

			var isEnabled = _archiveSearchModeSwitcherController.IsSearchAvailable();
			_view.SearchAvailable(!isEnabled);
			_view.SearchEnable(isEnabled);

			updateDetectorParams();


			if (e.Value)
			{
				rememberAndPerformSearch(true);
			}

			syncSearchPanelLayoutForSelectedChannel();
		}

		/// <summary>
		/// Needs a selected channel whose camera has a track. The other selected cameras receive
		/// that track's parameters before the search, so every camera is searched with the same
		/// settings.
		/// </summary>
		private void view_SearchRequest(object sender, EventArgs e)
		{
			var channel = _videoMonitorView.ChannelCollection.SelectedChannel;
			if (channel == null)
				return;

			var track = _archiveController.ArchiveModel.GetTrack(channel.Camera);
			if (track == null)
				return;

			var cameras = SelectedCameras.Where(camera => camera != channel.Camera);
			_archiveController.SetCameraTracks(cameras, track.TrackParams);
			rememberAndPerformSearch();
		}

		/// <summary>
		/// When save is true, the selected query is written to the camera configuration only if it
		/// differs from the stored one, and the storage for the channel camera's domain is then
		/// saved asynchronously. The cameras are taken into an array once, so the history and the
		/// search use the same set.
		/// </summary>
		private void rememberAndPerformSearch(bool force = false, bool save = true)
		{
			if (save)
			{
				if (_view.SearchPanel.DataSource is ArchiveDataSource dataSource)
				{
					var query = dataSource.QueryManager.SelectedQuery;
					if (_cameraConfiguration.GetSelectedQuery(query.Key.Name, query.Key.Domain)
												!= dataSource.QueryManager.SelectedQuery.Value)
					{
						_cameraConfiguration.SetSelectedQuery(query.Key.Name, query.Key.Domain, query.Value);
						_cameraConfiguration.SaveCameraClientStorageAsync(dataSource.Channel.Camera.Domain);
					}
				}
			}
			var cameras = getSearchCameras().ToArray();
			_searchFragmentHistoryManager.AddNewSearch(cameras);
			if (_view.IsSearchAvailable)
			{
				performsSearch(force, cameras);
			}
			else
			{
				stopSearch();
			}
		}

		/// <summary>
		/// Expands each initiator to the given cameras; AlertFlagType and Comment are taken from
		/// the first initiator for all of them. Example: two cameras and one detector-type
		/// initiator of type X, where camera A has two detectors of type X and camera B has one,
		/// yields three initiators. Detector initiators match by AccessPoint instead, and any other
		/// searcher yields one copy per camera. With no initiators, the copy is returned with none.
		/// </summary>
		private SearchFragmentEventFilter correctFilter(SearchFragmentEventFilter initialFilter, IEnumerable<ICameraAdapter> cameras)
		{
			var result = initialFilter.CopyWithoutInitiators();

			if (initialFilter.Initiators.Any())
			{
				var first = initialFilter.Initiators.First();
				var alertFlagType = first.AlertFlagType;
				var comment = first.Comment;
				foreach (var initiator in initialFilter.Initiators)
				{
					if (initiator.Searcher.In(SearcherType.DetectorType, SearcherType.DetectorTypeEventInfo))
						result.Initiators.AddRange(cameras.SelectMany(camera =>
							camera.Camera.NblDetectors.Where(detector => detector.Type == initiator.DetectorType).Select(detector => new SearchFragmentEventFilter.Initiator
							{ AlertFlagType = alertFlagType, Comment = comment, Detector = detector, DetectorEvent = initiator.DetectorEvent })));
					else if (initiator.Searcher.In(SearcherType.Detector, SearcherType.DetectorEventInfo)
						&& initiator.Detector != null)
						result.Initiators.AddRange(cameras.SelectMany(camera =>
							camera.Camera.NblDetectors.Where(detector => detector.AccessPoint == initiator.Detector.AccessPoint).Select(detector => new SearchFragmentEventFilter.Initiator { AlertFlagType = alertFlagType, Comment = comment, Detector = detector, DetectorEvent = initiator.DetectorEvent })));
					else
						result.Initiators.AddRange(cameras.Select(camera => new SearchFragmentEventFilter.Initiator
						{ AlertFlagType = alertFlagType, Comment = comment, Initiators = initiator.Initiators, DetectorEvent = initiator.DetectorEvent, Searcher = initiator.Searcher, SearcherList = initiator.SearcherList, Ray = initiator.Ray }));
				}
			}

			// The current item count of the result view travels with the filter.
			result.ResultCount = _searchResultView.ItemCount;
			return result;
		}

		/// <summary>
		/// The selected channel's camera comes first when it is non-empty, followed by the other
		/// selected cameras, with the channel camera excluded by reference. Example: channel camera
		/// A and selection {B, A} give [A, B]. With no selected channel, the whole selection is
		/// returned.
		/// </summary>
		private IEnumerable<ICameraAdapter> getSearchCameras()
		{
			var result = new List<ICameraAdapter>();
			var channel = _videoMonitorView.ChannelCollection.SelectedChannel;
			if (channel != null && channel.Camera?.IsEmpty == false)
			{
				result.Add(channel.Camera);
			}

			result.AddRange(SelectedCameras.Where(camera => camera != channel?.Camera));
			return result;
		}

		/// <summary>
		/// Only cameras with a track get a controller, but each controller is started with the
		/// count of all cameras. For example, three cameras where one has no track give two
		/// controllers, each started with 3. Each track id is also added to _activeSearchTracks so
		/// SearchFinished can count down.
		/// </summary>
		private void recreateArchiveSearchFragmentControllers(IEnumerable<ICameraAdapter> cameras)
		{
			var camerasCount = cameras.Count();
			foreach (var camera in cameras)
			{
				var track = _archiveController.ArchiveModel.GetTrack(camera);
				if (track == null)
					continue;

				var fragmentsSearchController = new ArchiveSearchFragmentController();
				fragmentsSearchController.SearchFinished += archiveSearchFragmentController_SearchFinished;
				fragmentsSearchController.Start(_archiveController.ArchiveModel, track.Id, camerasCount);

				_archiveSearchFragmentControllers[track.Id] = fragmentsSearchController;
				_activeSearchTracks.Add(fragmentsSearchController.TrackId);
			}
		}

		/// <summary>
		/// Cancels all archive requests and every fragment search, but keeps the controllers and
		/// the results. The UI side is marshalled, because the view and the heat map must be
		/// updated on the UI thread.
		/// </summary>
		private void stopSearch()
		{
			_archiveController.ArchiveModel.CancelAllRequests();
			_archiveSearchFragmentControllers.ForEach(o => o.Value.CancelSearch());
			CallHelper.AsyncMarshalToUiIfRequired(() =>
			{
				_searchResultView.StopFragmentSearch();
				_searchResultController.SearchFinished();
				setHeatMapIfRequired();
				_view.SearchAvailable(true);
			});
		}

		private void stopSearchAndClearResult()
		{
			clearSearchResult();
			_view.SearchAvailable(true);
		}

		/// <summary>
		/// Detaches and disposes the current result controller, unhooks and stops every fragment
		/// controller, and empties both collections. It does not create a replacement result
		/// controller.
		/// </summary>
		private void clearSearchResult()
		{
			unsubscribeFromSearchResultController();
			_searchResultController.Dispose();
			_archiveSearchFragmentControllers.ForEach(o =>
			{
				o.Value.SearchFinished -= archiveSearchFragmentController_SearchFinished;
				o.Value.Stop();
			});
			_activeSearchTracks.Clear();
			_archiveSearchFragmentControllers.Clear();
		}

		/// <summary>
		/// Defers the search when there are no cameras, or when force is false and the view holds
		/// no items, because &amp;&amp; binds tighter than ||. Example: force is false and
		/// ItemCount is 0, so only _isSearchRequested is set, and
		/// searchResultController_ItemCountChanged runs the search once items arrive.
		/// </summary>
		private void performsSearch(bool force = false, IEnumerable<ICameraAdapter> cameras = null)
		{
			var searchCameras = cameras ?? getSearchCameras();
			if (!searchCameras.Any() || force is false && _searchResultView.ItemCount == 0)
			{
				_isSearchRequested = true;
				return;
			}

			// Any previous run is torn down before starting, so its controllers and SearchFinished
			// handlers cannot keep reporting into the new result set.
			clearSearchResult();
			_searchWhenReady = false;
			_isSearchRequested = false;


			// The panel's data source must be an ArchiveDataSource, because the next lines
			// dereference it without a check.
			var dataSource = _view.SearchPanel.DataSource as ArchiveDataSource;
			var filter = correctFilter(dataSource.Filter, searchCameras);
			// The filter is set on the archive model before the fragment controllers are created
			// and started against that model.
			dataSource.ArchiveController.ArchiveModel.SetSearchFilter(new SearchFragmentDataFilter(filter));

			recreateArchiveSearchFragmentControllers(searchCameras);

			_searchResultController = new SearchResultController(_videoModel, _videoMonitorView, _searchResultView, _archiveController, _archiveSearchFragmentControllers.Values, _mapController);
			subscribeToSearchResultController();
			_view.EventsCount = String.Empty;
			// Resets the per-controller counts that searchResultController_ThumbnailsChanged uses
			// to decide whether the counter is shown as approximate.
			_archiveSearchFragmentControllers.ForEach(o => o.Value.MultiCameraSearchResultsCount = 0);
			var searchStarted = _searchResultController.PerformSearch(filter, _view.SearchPanel.TimeRange);
			// SearchAvailable is passed false while a search has started, and true if the start
			// failed.
			_view.SearchAvailable(!searchStarted);
			if (searchStarted)
			{
				_searchResultView.StartFragmentSearch(_view.SearchPanel.TimeRange, _archiveController.ArchiveSearchFragmentController.ShowBookmarksInResults);
			}
			dataSource.Channel.TitlesSearchText = filter.TitleText;
		}

		/// <summary>
		/// Narrows the archive range to the requested interval, then reruns the search with the
		/// defaults: the query is saved and the search is not forced.
		/// </summary>
		private void searchResultController_IntervalSearchRequested(object sender, DataEventArgs<Framework.Utility.TimeRange> e)
		{
			_archiveController.ChangeArchiveRange(e.Data);
			rememberAndPerformSearch();
		}

		/// <summary>
		/// Only changes on the selected channel matter. The channel is removed from the switcher
		/// and the results are cleared before its camera is swapped.
		/// </summary>
		private void videoMonitorView_BeforeChannelCameraAdapterChange(object sender, DataEventArgs<IVideoChannel> e)
		{
			if (e.Data == _channelCollection.SelectedChannel)
			{
				_archiveSearchModeSwitcherController.RemoveChannel();
				_searchResultController.Clear();
			}
		}

		/// <summary>
		/// Re-adds the selected channel after the swap when searching is on. As in
		/// modeSwitcher_ChannelAdded, if the new camera is not selected, the other cameras return
		/// to Live and the selection shrinks to the new camera.
		/// </summary>
		private void videoMonitorView_AfterChannelCameraAdapterChange(object sender, DataEventArgs<IVideoChannel> e)
		{
			if (e.Data == _channelCollection.SelectedChannel && isSearchingOn)
			{
				_archiveSearchModeSwitcherController.AddChannel(_channelCollection.SelectedChannel, SelectedCameras);
				if (!SelectedCameras.Contains(_channelCollection.SelectedChannel.Camera))
				{
					SelectedCameras.Where(o => _videoMonitorView.ChannelCollection.GetChannelBy(o) != null)
						.ForEach(oo => _videoMonitorView.ChannelCollection.GetChannelBy(oo).SetState(VideoChannelStateType.Live, ""));
					SelectedCameras.Clear();
					SelectedCameras.Add(_channelCollection.SelectedChannel.Camera);
					_searchResultController.Clear();
				}

				_view.SearchAvailable(_archiveSearchModeSwitcherController.IsSearchAvailable());

				_videoMonitorView.ModifierType = _modeSwitcher.ModifierType;
			}
		}

		/// <summary>
		/// Retries a deferred search once items exist. The query is saved only when the request did
		/// not come through PerformSearchWhenReady.
		/// </summary>
		private void searchResultController_ItemCountChanged(object sender, EventArgs e)
		{
			if (_searchResultView.ItemCount != 0 && _isSearchRequested)
			{
				rememberAndPerformSearch(false, !_searchWhenReady);
			}
		}

		/// <summary>
		/// Counter text: more than 9999 fragments shows "9999+". If a fragment sits at
		/// DateTime.MaxValue and some controller's count is non-zero and not a multiple of 100, the
		/// count is rounded down to hundreds with a minimum of 100. For example, 250 shows "200+"
		/// and 50 shows "100+". Otherwise the exact count is shown.
		/// </summary>
		private void searchResultController_ThumbnailsChanged(object sender, EventArgs e)
		{
			var searchFragments = _searchResultController.SearchFragments;
			var count = searchFragments.Count;
			var result = count > 9999 ? $"{9999}+" :
				(searchFragments.Any(f => f.FragmentPosition == DateTime.MaxValue) &&
				_archiveSearchFragmentControllers.Any(a => a.Value.MultiCameraSearchResultsCount != 0 && a.Value.MultiCameraSearchResultsCount % 100 != 0)
					? $"{(count < 100 ? 100 : (count / 100) * 100)}+" : $"{count}");
			_view.EventsCount = StringResources.ArchiveFragmentsSearch_EventsCount + result;
		}
		/// <summary>
		/// Use zoom on alert object value must be (once) initialize in camera settings.
		/// After that this value will be used on search result as initial toggle state.
		/// </summary>
		private void setUseZoomOnAlertObjectValueToConfig()
		{
			// Writes into the settings object of the selected camera.
			// initSearchResultViewZoomOnObjectValue reads the same setting back.
			var camera = _channelCollection.SelectedChannel?.Camera;
			if (camera == null)
				return;
			var searchSettings = _cameraConfiguration.GetFragmentsSearchSettings(camera.Name, camera.Domain);
			if (searchSettings != null)
				searchSettings.UseZoomOnAlertObject = _searchResultView.UseZoomOnObject;
		}

		private void searchResultView_ZoomOnObjectChanged(object sender, EventArgs e)
		{
			setUseZoomOnAlertObjectValueToConfig();
		}

		/// <summary>
		/// The sender must be a ControlPanel and e.Data must not be empty. When the hidden part
		/// below the visible area is no taller than the first control, the next portion is
		/// requested. Example: height 1000, visible 400 and Y -550 leave 50, which is within an
		/// 80-high item, so a portion is requested.
		/// </summary>
		private void searchResultView_ScrollPanelControlVisibilityChanged(object sender, DataEventArgs<IEnumerable<IGraphicControl>> e)
		{
			var scrollPanel = sender.As<ControlPanel>();
			if (scrollPanel.Height - scrollPanel.ParentVisibleArea.Height + scrollPanel.Location.Y <= e.Data.First().Height)
			{
				_searchResultController.NextResultPortionRequested();
			}
		}

		private void videoFrame_SizeChanged(object sender, EventArgs e)
		{
			// sync search panel lauout because it becomes visible after initial resize.
			syncSearchPanelLayoutForSelectedChannel();
		}

		/// <summary>
		/// Does nothing when no channel is selected. Otherwise the expandable panel is sized from
		/// the channel's frame and the monitor height.
		/// </summary>
		private void syncSearchPanelLayoutForSelectedChannel()
		{
			var selectedChannel = _channelCollection.SelectedChannel;
			if (selectedChannel != null)
			{
				_view.UpdateExpandableView(selectedChannel.View.VideoFrame.Size, _videoMonitorView.Height);
			}
		}
		private void view_ExpandToggled(object sender, EventArgs e)
		{
			// The sender must be an IToggleButton, because the cast result is dereferenced without
			// a check.
			_videoMonitorView.Substrate.SearchSubstrate.SearchPanelExpanded = (sender as Framework.UI.Contracts.GraphicControls.Button.ToggleButton.IToggleButton).IsToggleOn;
		}
		private void onCurrentZoomChanged(object sender, EventArgs e)
		{
			// Any zoom change on the selected channel collapses the expandable panel.
			_view.CollapseExpandPanel();
		}

		private void videoFrame_ContentReceivedChanged(object sender, EventArgs e)
		{
			_videoMonitorView.XKratorLayout?.UpdateLayoutSprings();
		}

		/// <summary>
		/// A change of archive and a change of query both refresh through updateQuery.
		/// </summary>
		private void onSelectedArchiveChanged(object sender, DataEventArgs<bool> e)
		{
			updateQuery();
		}

		private void onQueryChanged(object sender, EventArgs e)
		{
			updateQuery();
		}

		/// <summary>
		/// Unlike PerformSearchWhenReady, this reads ArchiveDataSource directly through the
		/// switcher's property. A pending search runs here without saving the query.
		/// </summary>
		private void onSearchAvailabilityChanged(object sender, EventArgs e)
		{
			_view.SearchEnable(_archiveSearchModeSwitcherController.IsSearchAvailable());
			if (_searchWhenReady && _archiveSearchModeSwitcherController.ArchiveDataSource.IsValidParams)
			{
				rememberAndPerformSearch(false, false);
			}
		}

		/// <summary>
		/// Refreshes search enablement and zoom-on-object availability, loads the stored zoom
		/// toggle for the camera, and then reapplies the detector tracks.
		/// </summary>
		private void updateQuery()
		{
			_view.SearchEnable(_archiveSearchModeSwitcherController.IsSearchAvailable());
			_searchResultView.IsZoomOnObjectAvailable = _archiveSearchModeSwitcherController.IsZoomOnObjectAvailable();
			initSearchResultViewZoomOnObjectValue();
			updateDetectorParams();
		}

		private void updateDetectorParams()
		{
			if (_view.SearchPanel.DataSource is ArchiveDataSource dataSource)
			{
				dataSource.ApplySelectedDetectorTracks();
			}
		}

		/// <summary>
		/// Does nothing without a selected camera or stored settings. Otherwise the checkbox takes
		/// the value that setUseZoomOnAlertObjectValueToConfig stores.
		/// </summary>
		private void initSearchResultViewZoomOnObjectValue()
		{
			var camera = _channelCollection.SelectedChannel?.Camera;
			if (camera == null)
				return;
			var searchSettings = _cameraConfiguration.GetFragmentsSearchSettings(camera.Name, camera.Domain);
			if (searchSettings != null)
				_searchResultView.InitUseZoomOnObjectCheckbox(searchSettings.UseZoomOnAlertObject);
		}
	}
}
