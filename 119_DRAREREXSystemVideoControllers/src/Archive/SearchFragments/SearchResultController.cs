/*
 * Connects one or more archive search-fragment controllers to a thumbnail list view, archive
 * playback, the monitor's zoom and side panels, and the map. Found fragments are keyed by
 * SearchFragmentKey and pushed through a subject observed with ObserveOnMain. They are then cached
 * and turned into thumbnails added to the view. When the view reports which thumbnails are
 * visible, images are requested or cancelled per track, and the Images event fills the matching
 * thumbnails. Archive position updates select the nearest thumbnail, with a 500 ms preference for
 * the user's last click. All of this shares the thumbnail, cached-fragment, visible and
 * map-requested collections, and Clear or Dispose empties them.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Configuration.Camera;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.Contracts.Security;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.GraphicControls.ArchivePanel.SearchFragments;
using DRAREREX.Framework.UI.Contracts.GraphicControls.SideToolbar;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame;
using DRAREREX.Framework.UI.Contracts.Zoom;
using DRAREREX.Framework.Utility;
using DRAREREX.System.Map.Contracts;
using DRAREREX.System.Video.Contracts.Controllers.Archive;
using DRAREREX.System.Video.Contracts.Controls.Monitor;
using DRAREREX.System.Video.Contracts.Model;
using DRAREREX.System.Video.OpenGL.Archive;
using static DRAREREX.System.Video.OpenGL.Archive.ImagesReceiver;
using Pair = DRAREREX.Framework.Utility.Pair<System.Collections.Generic.IEnumerable<DRAREREX.System.Video.Contracts.Model.SearchFragment>, bool>;

namespace DRAREREX.System.Video.Controllers.Archive.SearchFragments
{
    public class SearchResultController : IDisposable
    {
        /// <summary>
        /// Sent to the view's progress bar instead of a percentage whenever the archive controller
        /// reports ProgressInfo.Empty.
        /// </summary>
        private const int EMPTY_PROGRESS = -1;

        private static readonly ILogger Log = DRAREREX.Framework.BaseUtils.Logging.Log.WithContext<SearchResultController>();
        private readonly IVideoMonitorModelProxy _videoModel;
        private readonly ISearchResultView _view;
        private readonly IVideoMonitorView _videoMonitorView;
        private readonly ArchiveController _archiveController;
        private readonly IEnumerable<ArchiveSearchFragmentController> _archiveSearchFragmentControllers;

        /// <summary>
        /// Set only by PerformSearch; onSearchFragmentCompleted reads MqBounds and ShowBookmarks
        /// from it, so a search must be started before fragments arrive.
        /// </summary>
        private SearchFragmentEventFilter _filter;
        /// <summary>
        /// Thumbnail the user clicked last; findNearestThumbnail keeps returning it while the
        /// nearest match lies within 500 ms of it, and it is reset whenever playback selects a
        /// different thumbnail.
        /// </summary>
        private ISearchFragmentThumbnail _lastSelectedThumbnail;
        /// <summary>
        /// Every thumbnail currently shown, by key; a key whose FragmentPosition is
        /// DateTime.MaxValue is the placeholder that loads the next result portion.
        /// </summary>
        private readonly ConcurrentDictionary<SearchFragmentKey, ISearchFragmentThumbnail> _thumbnails =
            new ConcurrentDictionary<SearchFragmentKey, ISearchFragmentThumbnail>();
        /// <summary>
        /// Fragment data by key, stored even when no thumbnail is built; imageRequested needs an
        /// entry here as well as a thumbnail before it asks for an image.
        /// </summary>
        private readonly ConcurrentDictionary<SearchFragmentKey, SearchFragment> _cachedFragments =
            new ConcurrentDictionary<SearchFragmentKey, SearchFragment>();
        /// <summary>
        /// Thumbnails that are on screen or requested by the map; only these get digital zoom
        /// updates and image requests, and removal from here cancels a pending request.
        /// </summary>
        private readonly ConcurrentDictionary<SearchFragmentKey, ISearchFragmentThumbnail> _visibleThumbnails =
            new ConcurrentDictionary<SearchFragmentKey, ISearchFragmentThumbnail>();
        /// <summary>
        /// Keys the map asked to display; updateVisibleThumbnailImages treats them as visible even
        /// when the list view has them scrolled out.
        /// </summary>
        private readonly HashSet<SearchFragmentKey> _externalRequestedThumbnails = new HashSet<SearchFragmentKey>();
        private readonly IMapViewController _mapController;
        /// <summary>
        /// Carries batches from FragmentsFound to onSearchFragmentCompleted through ObserveOnMain,
        /// so thumbnails are built on the observed side rather than on the raising side.
        /// </summary>
        private readonly global::System.Reactive.Subjects.Subject<IList<(SearchFragmentKey key, SearchFragment fragment)>> _onSearchFragmentCompleted;

        /// <summary>
        /// True only while checkRightPanel itself hid the search info panel, so that it reopens the
        /// panel later only when it was the one that closed it.
        /// </summary>
        private bool _isAutoHidden;
        /// <summary>
        /// Normalized frame rectangle; (0, 0, 1, 1) is the full frame with no digital zoom.
        /// </summary>
        private RectangleF _digitalZoomBounds = new RectangleF(0, 0, 1, 1);
        private readonly global::System.Reactive.Disposables.CompositeDisposable _cleanup = new global::System.Reactive.Disposables.CompositeDisposable();
        /// <summary>
        /// Last zoom type from ZoomProcessRequested; checkRightPanel hides the panel only in
        /// WindowZoom and reopens it only in Standard.
        /// </summary>
        private ZoomType _zoomType;

        /// <summary>
        /// Keys of all thumbnails, the next-portion placeholder included.
        /// </summary>
        public ICollection<SearchFragmentKey> SearchFragments { get {return _thumbnails.Keys;} }

        /// <summary>
        /// Raised by a double click in slice-collect mode with the time range between the two
        /// thumbnails the view passes.
        /// </summary>
        public event DataEventHandler<TimeRange> IntervalSearchRequested;
        /// <summary>
        /// Subscriptions go straight to the view; the controller keeps no handler list of its own.
        /// </summary>
        public event EventHandler ItemCountChanged{add { _view.ItemCountChanged += value;}remove { _view.ItemCountChanged -= value;}
        }

        public event EventHandler ThumbnailsChanged{add { _view.ThumbnailsChanged += value;}
            remove { _view.ThumbnailsChanged -= value; }
        }

        /// <summary>
        /// Uses the single search-fragment controller owned by the archive controller, which must
        /// be an ArchiveController.
        /// </summary>
        public SearchResultController(IVideoMonitorModelProxy videoModel, IVideoMonitorView videoMonitorView, ISearchResultView view, IArchiveController archiveController, IMapViewController mapController)
            : this(videoModel, videoMonitorView, view, archiveController, new[] {archiveController.As<ArchiveController>().ArchiveSearchFragmentController}, mapController)
        {
        }

        /// <summary>
        /// Subscribes to the view, monitor, zoom controller, archive controller and every
        /// search-fragment controller; Dispose removes the same handlers. videoModel and
        /// mapController are stored without a null check, and a null videoModel is tolerated later
        /// in fragmentSelected.
        /// </summary>
        public SearchResultController(IVideoMonitorModelProxy videoModel, IVideoMonitorView videoMonitorView, ISearchResultView view, IArchiveController archiveController, IEnumerable<ArchiveSearchFragmentController> archiveSearchFragmentControllers, IMapViewController mapController)
        {
            _videoModel = videoModel;
            _view = view.ArgumentNotNull("view");
            _archiveController = archiveController.As<ArchiveController>().ArgumentNotNull("archiveController");
            _videoMonitorView = videoMonitorView.ArgumentNotNull("videoMonitorView");
            _mapController = mapController;

            _videoMonitorView.ViewModeChanged += videoMonitorView_ViewModeChanged;

            _view.ClearButtonClicked += view_ClearButtonClicked;
            _view.ZoomOnObjectChanged += view_ZoomOnObjectChanged;
            _view.ThumbnailSelected += view_ThumbnailSelected;
            _view.ThumbnailDoubleClick += view_ThumbnailDoubleClick;
            _view.VisibleThumbnailsChanged += view_VisibleThumbnailsChanged;
            _view.ClientSizeChanged += view_ClientSizeChanged;
            _view.VisibleChanged += view_VisibleChanged;

            _videoMonitorView.MonitorZoomController.ZoomProcessRequested += _monitorZoomController_ZoomProcessRequested;
            _videoMonitorView.MonitorZoomController.SideToolbarManager.SidePanelVisibilityChanged += sideToolbarManager_SidePanelVisibilityChanged;

            // Copied into a list so subscribe, search and unsubscribe all walk the same
            // controllers.
            _archiveSearchFragmentControllers = archiveSearchFragmentControllers.ToList();
            _archiveSearchFragmentControllers.ForEach(c =>
                                                          {
                                                              c.SearchStarted += archiveSearchFragmentController_SearchStarted;
                                                              c.FragmentsFound += archiveSearchFragmentController_FragmentsFound;
                                                              c.Images += archiveSearchFragmentController_Images;
                                                          });

            _archiveController.ProgressChanged += archiveController_ArchiveControllerOnProgressChanged;
            _archiveController.ArchivePositionUpdated += archiveController_ArchivePositionUpdated;
            _videoMonitorView.DigitalZoomBoundsChanged += videoMonitorView_digitalZoomBoundsChanged;
            // Starts from the selected channel's current digital zoom, or the full frame when no
            // channel is selected.
            _digitalZoomBounds = _videoMonitorView.ChannelCollection.SelectedView?.VideoFrame.DigitalZoomPresenter.GetCurrentSizeAndPosition() ?? new RectangleF(0, 0, 1, 1);

            _onSearchFragmentCompleted = new global::System.Reactive.Subjects.Subject<IList<(SearchFragmentKey key, SearchFragment fragment)>>();
            // Both the subscription and the subject go into _cleanup, so Dispose stops delivery of
            // batches still queued for onSearchFragmentCompleted.
            _cleanup.Add(_onSearchFragmentCompleted.ObserveOnMain().Subscribe(onSearchFragmentCompleted));
            _cleanup.Add(_onSearchFragmentCompleted);
        }

        /// <summary>
        /// Clears results first, while the view and map are still connected, then ends the fragment
        /// pipeline before detaching every event handler.
        /// </summary>
        public void Dispose()
        {
            Clear();
            _cleanup.Dispose();

            _archiveSearchFragmentControllers.ForEach(c =>
                                                          {
                                                              c.SearchStarted -= archiveSearchFragmentController_SearchStarted;
                                                              c.FragmentsFound -= archiveSearchFragmentController_FragmentsFound;
                                                              c.Images -= archiveSearchFragmentController_Images;
                                                          });

            _archiveController.ProgressChanged -= archiveController_ArchiveControllerOnProgressChanged;
            _archiveController.ArchivePositionUpdated -= archiveController_ArchivePositionUpdated;
            _videoMonitorView.DigitalZoomBoundsChanged -= videoMonitorView_digitalZoomBoundsChanged;
            _videoMonitorView.ViewModeChanged -= videoMonitorView_ViewModeChanged;

            _videoMonitorView.MonitorZoomController.ZoomProcessRequested -= _monitorZoomController_ZoomProcessRequested;
            _videoMonitorView.MonitorZoomController.SideToolbarManager.SidePanelVisibilityChanged -= sideToolbarManager_SidePanelVisibilityChanged;

            _view.ClearButtonClicked -= view_ClearButtonClicked;
            _view.ZoomOnObjectChanged -= view_ZoomOnObjectChanged;
            _view.ThumbnailDoubleClick -= view_ThumbnailDoubleClick;
            _view.ThumbnailSelected -= view_ThumbnailSelected;
            _view.VisibleThumbnailsChanged -= view_VisibleThumbnailsChanged;
            _view.ClientSizeChanged -= view_ClientSizeChanged;
            _view.VisibleChanged -= view_VisibleChanged;
        }

        /// <summary>
        /// Stores the filter for thumbnail creation and starts a search on each controller; returns
        /// true if at least one reports IsSearchStarted. Earlier thumbnails are not removed here.
        /// </summary>
        public bool PerformSearch(SearchFragmentEventFilter filter, TimeRange searchRange)
        {
            bool ret = false;
            _filter = filter;
            _archiveSearchFragmentControllers.ForEach(c =>
                                                          {
                                                              c.Search(filter, searchRange, _archiveController);
                                                              ret |= c.IsSearchStarted;
                                                          });
            return ret;
        }

        /// <summary>
        /// Hides favorite buttons if favorite mode is on, then empties every collection; passing
        /// null to showResultsOnMap clears the map results and the map-requested keys.
        /// </summary>
        public void Clear()
        {
            if (_view.IsClearButtonVisible)
            {
                _view.IsClearButtonVisible = false;
                _thumbnails.ForEach(x => x.Value.ShowFavoriteButton = false);
            }

            _cachedFragments.Clear();
            _lastSelectedThumbnail = null;
            _visibleThumbnails.Clear();
            _thumbnails.Clear();
            showResultsOnMap(null);

            _view.HideProgress();
            _view.Clear();
        }

        /// <summary>
        /// Sends the thumbnails the view now holds to the map.
        /// </summary>
        public void SearchFinished()
        {
            showResultsOnMap(_view.GetThumbnails());
        }

        /// <summary>
        /// Asks every search-fragment controller for its next portion of results.
        /// </summary>
        public void NextResultPortionRequested()
        {
            _archiveSearchFragmentControllers.ForEach(c => c.GetNextResultPortion());
        }

        /// <summary>
        /// Runs for each archive position update. Example: fragments at 10:00 and 10:05 plus the
        /// placeholder, position 10:07, so 10:05 &lt; 10:07 and the next portion is requested
        /// instead of a selection.
        /// </summary>
        private void selectResultByTime(DateTime date)
        {
            if (_thumbnails.Count == 0)
            {
                return;
            }
            if (_thumbnails.Keys.Any(k => k.FragmentPosition == DateTime.MaxValue))
            {
                // DateTime.MaxValue marks the placeholder thumbnail for the next result portion,
                // so it is left out of the maximum. If every loaded fragment lies before the
                // playback position, the next portion is requested instead of selecting anything.
                // When the placeholder is the only thumbnail, the next portion is requested as
                // well.
                if (_thumbnails.Keys.Select(key => key.FragmentPosition).Except(new[] {DateTime.MaxValue}).DefaultIfEmpty(DateTime.MinValue).Max() < date) // любой из найденных роликов еще не загружен
                {
                    NextResultPortionRequested();
                    return;
                }
            }
            // Ties in distance go to the camera of the thumbnail already selected, so playback
            // does not jump between cameras with fragments at the same time.
            ISearchFragmentThumbnail fragmentThumbnail = findNearestThumbnail(date, _view.SelectedThumbnail?.CameraAdapter);
            if (fragmentThumbnail == null)
            {
                return;
            }
            // Reselects only on a change; the user's last click is dropped so later position
            // updates follow playback freely.
            if (fragmentThumbnail != _view.SelectedThumbnail)
            {
                _view.SelectThumbnail(fragmentThumbnail, _archiveController.IsArchivePlaying());
                _lastSelectedThumbnail = null;
            }
        }

        /// <summary>
        /// Progress comes from the archive controller and is applied to the view through
        /// AsyncMarshalToUiIfRequired.
        /// </summary>
        private void archiveController_ArchiveControllerOnProgressChanged(object sender, DataEventArgs<ProgressInfo> dataEventArgs)
        {
            CallHelper.AsyncMarshalToUiIfRequired(() => _view.UpdateProgress(dataEventArgs.Data.Equals(ProgressInfo.Empty) ? EMPTY_PROGRESS : dataEventArgs.Data.Percent));
        }

        /// <summary>
        /// Selection is run through AsyncInvoke rather than inside the archive controller's event.
        /// </summary>
        private void archiveController_ArchivePositionUpdated(object sender, DataEventArgs<DateTime> e)
        {
            CallHelper.AsyncInvoke(() => selectResultByTime(e.Data));
        }

        /// <summary>
        /// Only visible thumbnails are updated now; others get the current bounds when they become
        /// visible in updateVisibleThumbnailImages.
        /// </summary>
        private void setDigitalZoomBounds(RectangleF digitalZoomBounds)
        {
            if (_digitalZoomBounds != digitalZoomBounds)
            {
                _digitalZoomBounds = digitalZoomBounds;
                foreach (var thumbnail in _visibleThumbnails)
                {
                    thumbnail.Value.ApplyDigitalZoomBounds(_digitalZoomBounds);
                }
            }
        }

        private void videoMonitorView_digitalZoomBoundsChanged(object sender, DataEventArgs<RectangleF> e)
        {
            setDigitalZoomBounds(e.Data);
        }

        /// <summary>
        /// Fragments are cached before the size check; when the view is 10 pixels wide or less, or
        /// has no height, the batch builds no thumbnails.
        /// </summary>
        private void onSearchFragmentCompleted(IList<(SearchFragmentKey key, SearchFragment fragment)> fragments)
        {
            fragments.ForEach(f => _cachedFragments[f.key] = f.fragment);

            if (_view.Width <= 10 || _view.Height == 0)
            {
                return;
            }
            //Для архива здесь надо обновить миниатюру
            var updatedThumbnails = fragments.Where(f => f.key.FragmentPosition == DateTime.MaxValue).ToList();
            var removedThumbnails = _thumbnails.Where(thumbnail => thumbnail.Key.FragmentPosition == DateTime.MaxValue).ToList();
            if (removedThumbnails.Any())
            {
                removedThumbnails.ForEach(t => _thumbnails.TryRemove(t.Key, out _));
                _view.RemoveThumbnails(removedThumbnails.Select(f => f.Value));
            }
            // With nothing visible every placeholder is dropped, then the first is added back,
            // leaving one; with visible thumbnails the first one appears twice, and the second
            // copy is skipped by ContainsKey because Where is evaluated as the loop adds entries.
            if (_visibleThumbnails.Any() == false)
            {
                fragments = fragments.ToList().Except(updatedThumbnails).ToList();
            }
            if (updatedThumbnails.Any())
            {
                fragments.Add(updatedThumbnails.First());
            }

            // MqBounds from the filter is passed as the zoom bounds of regular thumbnails.
            var previewDuration = _filter.MqBounds;
            var useZoomOnObject = _view.UseZoomOnObject;
            var addedThumbnails = new List<ISearchFragmentThumbnail>();
            foreach (var frag in fragments.Where(f => !_thumbnails.ContainsKey(f.key)))
            {
                if (!_thumbnails.ContainsKey(frag.key))
                {
                    try
                    {
                        // A fragment whose track has no camera stays cached but gets no thumbnail.
                        var camera = _archiveController.ArchiveModel.GetCameraAdapter(frag.key.TrackId);
                        if (camera == null)
                        {
                            continue;
                        }
                        // Bookmark searches build comment thumbnails with the bookmark message;
                        // otherwise createSearchThumbnail picks by the fragment title.
                        var thumbnail = _filter.ShowBookmarks
                            ? createSearchCommentThumbnail(frag.key.TrackId, camera, frag.fragment, useZoomOnObject)
                            : createSearchThumbnail(frag.key.TrackId, camera, frag.fragment, useZoomOnObject, previewDuration);
                        if (!frag.fragment.ToolTipTitle.IsNullOrEmpty())
                        {
                            thumbnail.ToolTipInfo.Title = frag.fragment.ToolTipTitle;
                            thumbnail.ToolTipInfo.Text = frag.fragment.ToolTipText;
                        }
                        // New thumbnails start hidden; the view reports them through
                        // VisibleThumbnailsChanged, and only then is an image requested.
                        thumbnail.IsVisible = false;
                        thumbnail.SortBy = frag.fragment.SortBy;
                        // Thumbnails added while favorite mode is on get the favorite button like
                        // the existing ones.
                        if (_view.IsClearButtonVisible)
                        {
                            thumbnail.ShowFavoriteButton = true;
                        } 
                        _thumbnails[frag.key] = thumbnail;
                        addedThumbnails.Add(thumbnail);
                    }
                    catch (Exception e)
                    {
                        Log.Error(e, "");
                    }
                }
            }
            if (addedThumbnails.Any())
            {
                // All new thumbnails go to the view in a single call.
                _view.AddThumbnails(addedThumbnails);
            }
        }

        private void archiveSearchFragmentController_SearchStarted(object sender, DataEventArgs<TimeRange> e)
        {
            _view.ShowProgress();
        }

        /// <summary>
        /// The track id comes from the sender, so each key ties the fragment to the controller that
        /// found it; the second value of the pair is not read.
        /// </summary>
        private void archiveSearchFragmentController_FragmentsFound(object sender, DataEventArgs<Pair> e)
        {
            Guid trackId = sender.As<ArchiveSearchFragmentController>().TrackId;
            var fragments = e.Data.First.Select(f => (key: new SearchFragmentKey(f.SortBy, f.FragmentPosition.Position, f.EventId, trackId, f.DetectorEventArgs), fragment: f)).ToList();
            _onSearchFragmentCompleted.OnNext(fragments);
        }

        private void view_ClientSizeChanged(object sender, EventArgs e)
        {
            checkRightPanel();
        }

        /// <summary>
        /// Only stored; checkRightPanel reads it on the next size change.
        /// </summary>
        private void _monitorZoomController_ZoomProcessRequested(object o, DataEventArgs<ZoomType> e)
        {
            _zoomType = e.Data;
        }

        /// <summary>
        /// Acts only while searching. Example with MinSize 200 and archive panel width 300: the
        /// panel hides below 200 in window zoom and reopens only above 500 in standard zoom, so
        /// widths in between change nothing.
        /// </summary>
        private void checkRightPanel()
        {
            if (!_videoMonitorView.IsSearchingOn)
            {
                return;
            }
            if (_zoomType == ZoomType.WindowZoom 
                && _videoMonitorView.MonitorZoomController.SideToolbarManager.IsRightPanelVisible(SidePanelsType.MediaSearchInfoPanelType) 
                && _view.Width < _view.MinSize)
            {
                _videoMonitorView.MonitorZoomController.SideToolbarManager.HideRight();
                _isAutoHidden = true;
            }
            else if (_isAutoHidden
                     && _zoomType == ZoomType.Standard
                     && !_videoMonitorView.MonitorZoomController.SideToolbarManager.IsRightPanelVisible(SidePanelsType.MediaSearchInfoPanelType)
                     && _view.Width > _view.MinSize + _archiveController.ArchivePanel.Width)
            {
                _videoMonitorView.MonitorZoomController.SideToolbarManager.Show(SidePanelsType.MediaSearchInfoPanelType);
                _isAutoHidden = false;
            }
        }

        /// <summary>
        /// When the search info panel is opened while the view is narrower than MinSize plus the
        /// archive panel, the monitor zooms out, and the panel no longer counts as auto-hidden.
        /// </summary>
        private void sideToolbarManager_SidePanelVisibilityChanged(object o, DataEventArgs<SidePanelsType> e)
        {
            if (e.Data == SidePanelsType.MediaSearchInfoPanelType
                && _videoMonitorView.IsSearchingOn
                && _videoMonitorView.MonitorZoomController.SideToolbarManager.IsRightPanelVisible(SidePanelsType.MediaSearchInfoPanelType)
                && _view.Width < _view.MinSize + _archiveController.ArchivePanel.Width)
            {
                _isAutoHidden = false;
                _videoMonitorView.MonitorZoomController.ZoomOutRequest();
            }
        }

        /// <summary>
        /// Each image goes to every thumbnail of the sender's track at the same position that has
        /// no texture yet. CaptureTexture is called once for each such thumbnail, and a texture no
        /// thumbnail takes is disposed here.
        /// </summary>
        private void archiveSearchFragmentController_Images(object sender, DataEventArgs<IEnumerable<ImageResult>> e)
        {
            Guid trackId = sender.As<ArchiveSearchFragmentController>().TrackId;
            
            e.Data.ForEach(imageData =>
               {
                   DateTime position = imageData.Request.Position;
                   IVideoTexture videoTexture = imageData.Texture;
                   bool isTextureCaptured = false;
                   IEnumerable<IDetectorTrackingObject> trackingObjects = imageData.TrackingObjects;
                   IPrivacyMaskSettings privacyMaskSettings = imageData.PrivacyMaskSettings;
                   
                   _thumbnails.Where(thumbnail => thumbnail.Value.Texture == null && thumbnail.Key.FragmentPosition == position && thumbnail.Key.TrackId == trackId).ToList().ForEach(
                       t =>
                       {
                           isTextureCaptured = true;
                           videoTexture?.CaptureTexture("SearchResultController");
                           
                           t.Value.SetContent(position, videoTexture, trackingObjects, privacyMaskSettings, t.Value.CameraAdapter.Watermark);
                       });
                   if (!isTextureCaptured)
                   {
                       videoTexture?.Dispose();
                   }
               });
        }

        /// <summary>
        /// Picks the thumbnail closest to date in milliseconds, the first found unless a later one
        /// is closer or equally close on preferredCamera. Example: the last click was 10:00:00.000
        /// and the nearest is 10:00:00.300, which is within 500 ms, so the clicked thumbnail is
        /// returned. At 10:00:01 the nearest wins.
        /// </summary>
        private ISearchFragmentThumbnail findNearestThumbnail(DateTime date, ICameraAdapter preferredCamera)
        {
            ISearchFragmentThumbnail fragmentThumbnail = null;
            var diff = long.MaxValue;
            foreach (var item in _thumbnails)
            {
                long interval = Convert.ToInt64(Math.Abs((item.Key.FragmentPosition - date).TotalMilliseconds));
                if (fragmentThumbnail == null || diff > interval || (diff == interval && item.Value.CameraAdapter == preferredCamera))
                {
                    diff = interval;
                    fragmentThumbnail = item.Value;
                }
            }

            if (_lastSelectedThumbnail != null && fragmentThumbnail != null && _lastSelectedThumbnail != fragmentThumbnail)
            {
                if (Convert.ToInt64(Math.Abs((_lastSelectedThumbnail.FragmentPosition - fragmentThumbnail.FragmentPosition).TotalMilliseconds)) > 500)
                {
                    return fragmentThumbnail;
                }
                fragmentThumbnail = _lastSelectedThumbnail;
            }
            return fragmentThumbnail;
        }

        /// <summary>
        /// Applies the view's zoom-on-object setting to every thumbnail, hidden ones included.
        /// </summary>
        private void view_ZoomOnObjectChanged(object sender, EventArgs e)
        {
            _thumbnails.Values.ForEach(v => v.SetUseZoomOnAlertObject(_view.UseZoomOnObject));
        }

        /// <summary>
        /// Keeps the favorites and removes the rest. The removal list and the event ids sent to
        /// Stop are read before the toggles are reset, since the reset turns every toggle off.
        /// </summary>
        private void view_ClearButtonClicked(object sender, EventArgs e)
        {
            var thumbnailsToRemove = _thumbnails.Where(o => o.Value.IsFavoriteButtonToggleOn == false).ToList();
            _archiveSearchFragmentControllers.ForEach(c =>
                                                          {
                                                              c.Stop(_thumbnails.Where(o => o.Value.IsFavoriteButtonToggleOn).Select(v=>v.Key.EventId));
                                                          });
            _view.IsClearButtonVisible = false;
            _thumbnails.ForEach(x => { x.Value.IsFavoriteButtonToggleOn = false; x.Value.ShowFavoriteButton = false; });
            _view.RemoveThumbnails(thumbnailsToRemove.Select(o => o.Value));
            thumbnailsToRemove.ForEach(o =>
                                           {
                                               _cachedFragments.TryRemove(o.Key, out _);
                                               _thumbnails.TryRemove(o.Key, out _);
                                               if (o.Value == _lastSelectedThumbnail) { _lastSelectedThumbnail = null; }
                                               _visibleThumbnails.TryRemove(o.Key, out _);
                                           });
            showResultsOnMap(null);
        }

        /// <summary>
        /// In slice-collect mode a pair of thumbnails starts an interval search; otherwise the
        /// first double click turns on favorite mode with buttons on every thumbnail.
        /// </summary>
        private void view_ThumbnailDoubleClick(object sender, DataEventArgs<Pair<ISearchFragmentThumbnail, ISearchFragmentThumbnail>> e)
        {
            if (_archiveSearchFragmentControllers.Any(c => c.IsSliceCollectStrategy))
            {
                if (e.Data.Second != null)
                {
                    onIntervalSearchRequested(new TimeRange(e.Data.First.FragmentPosition, e.Data.Second.FragmentPosition));
                }
            }
            else if (!_view.IsClearButtonVisible)
            {
                _view.IsClearButtonVisible = true;
                _thumbnails.ForEach(o => o.Value.ShowFavoriteButton = true);
            }
        }

        /// <summary>
        /// Clicking the placeholder loads the next portion. Otherwise the clicked thumbnail is
        /// stored only after the position change is issued, and from then on findNearestThumbnail
        /// keeps it against neighbours within 500 ms.
        /// </summary>
        private void view_ThumbnailSelected(object sender, DataEventArgs<ISearchFragmentThumbnail> e)
        {
            if (e.Data.FragmentPosition == DateTime.MaxValue)
            {
                NextResultPortionRequested();
                return;
            }

            _lastSelectedThumbnail = null;
            _view.SelectThumbnail(e.Data, false);
            fragmentSelected(e.Data);
            _lastSelectedThumbnail = e.Data;
        }

        /// <summary>
        /// Resends results to the map when the monitor's view mode changes.
        /// </summary>
        private void videoMonitorView_ViewModeChanged(object sender, EventArgs e)
        {
            showResultsOnMap(_view.GetThumbnails());
        }

        /// <summary>
        /// Null clears the map and the map-requested keys. A non-empty list is sent in time order
        /// when a map mode is active, and the thumbnails the map returns become requested so their
        /// images load. A null map result clears the requested keys.
        /// </summary>
        private void showResultsOnMap(IEnumerable<ISearchFragmentThumbnail> thumbnails)
        {
            if (thumbnails != null && (_videoMonitorView.ViewMode.MapViewMode == MapViewMode.None || !thumbnails.Any()))
            {
                return;
            }
            var thumbnailToSelectOnMap = _mapController.ShowSearchResults(thumbnails?.OrderBy(o => o.FragmentPosition).ToList());
            if (thumbnails != null && thumbnailToSelectOnMap != null)
            {
                thumbnailToSelectOnMap.ForEach(t => _externalRequestedThumbnails.Add(new SearchFragmentKey(t)));
                updateVisibleThumbnailImages(thumbnailToSelectOnMap);
                return;
            }
            _externalRequestedThumbnails.Clear();
        }

        /// <summary>
        /// The view sends the thumbnails whose visibility changed.
        /// </summary>
        private void view_VisibleThumbnailsChanged(object sender, DataEventArgs<IEnumerable<ISearchFragmentThumbnail>> e)
        {
            updateVisibleThumbnailImages(e.Data);
        }

        /// <summary>
        /// Rechecks every thumbnail when the whole view is shown or hidden.
        /// </summary>
        private void view_VisibleChanged(object sender, EventArgs e)
        {
            updateVisibleThumbnailImages(_thumbnails.Values);
        }

        /// <summary>
        /// Handles only transitions: a thumbnail entering the visible set gets the zoom bounds and
        /// an image request if it has no texture and is not the placeholder. One that leaves is
        /// removed and, if still without texture, its request is cancelled. Cancellations are sent
        /// before new requests.
        /// </summary>
        private void updateVisibleThumbnailImages(IEnumerable<ISearchFragmentThumbnail> changedThumbnails)
        {
            IList<SearchFragmentKey> newVisibleThumbs = new List<SearchFragmentKey>();
            IList<SearchFragmentKey> newInvisibleThumbs = new List<SearchFragmentKey>();
            foreach (var thumbnail in changedThumbnails.ToList())
            {
                var key = new SearchFragmentKey(thumbnail);
                bool thumbnailVisible = _visibleThumbnails.ContainsKey(key);
                if (thumbnail.IsVisible || _externalRequestedThumbnails.Contains(key))
                {
                    if (!thumbnailVisible)
                    {
                        _visibleThumbnails[key] = thumbnail;
                        thumbnail.ApplyDigitalZoomBounds(_digitalZoomBounds);
                        if (thumbnail.Texture == null && thumbnail.FragmentPosition != DateTime.MaxValue)
                        {
                            newVisibleThumbs.Add(key);
                        }
                    }
                }
                else if (thumbnailVisible)
                {
                    _visibleThumbnails.TryRemove(key, out _);
                    if (thumbnail.Texture == null)
                    {
                        newInvisibleThumbs.Add(key);
                    }
                }
            }
            if (newInvisibleThumbs.Count > 0)
            {
                imageRequestCanceled(newInvisibleThumbs);
            }
            if (newVisibleThumbs.Count > 0)
            {
                imageRequested(newVisibleThumbs);
            }
        }

        /// <summary>
        /// Untitled fragments get a regular thumbnail with zoomBounds; titled ones get a comment
        /// thumbnail showing the title, which takes no zoom bounds.
        /// </summary>
        private ISearchFragmentThumbnail createSearchThumbnail(Guid trackId, ICameraAdapter camera, SearchFragment fragment, bool useZoomOnAlertObject, RectangleF zoomBounds)
        {
            return fragment.Title.IsNullOrEmpty()
                       ? _view.ControlsFactory.CreateSearchFragmentThumbnail(string.Empty, trackId, camera, fragment.EventId, new TimeRange(fragment.FragmentPosition.Position), fragment.Alert, useZoomOnAlertObject, zoomBounds, fragment.DetectorEventArgs)
                       : _view.ControlsFactory.CreateSearchCommentFragmentThumbnail(string.Empty, trackId, camera, fragment.EventId, fragment.FragmentPosition.Position, fragment.Alert, fragment.Title, useZoomOnAlertObject, fragment.DetectorEventArgs);
        }

        /// <summary>
        /// Used when the filter shows bookmarks; the fragment's bookmark message becomes the
        /// comment text.
        /// </summary>
        private ISearchFragmentThumbnail createSearchCommentThumbnail(Guid trackId, ICameraAdapter camera, SearchFragment fragment, bool useZoomOnAlertObject)
        {
            return _view.ControlsFactory.CreateSearchCommentFragmentThumbnail(string.Empty, trackId, camera, fragment.EventId, fragment.FragmentPosition.Position, fragment.Alert, fragment.Bookmark.Message, useZoomOnAlertObject, fragment.DetectorEventArgs);
        }

        private void fragmentSelected(ISearchFragmentThumbnail selectedThumbnail)
        {
            if (_videoModel != null) // чтобы не ломать _videoMonitorView.IsSearchingOn
            {
                _videoMonitorView.SelectSearchFragmentWithCamera(selectedThumbnail.CameraAdapter);
            }

            // Playback target is the fragment position plus the view's PreviewSeconds; with 3, a
            // fragment at 12:00:00 plays from 12:00:03.
            DateTime dateTime = selectedThumbnail.FragmentPosition.AddSeconds(_view.PreviewSeconds);
            // For a thumbnail marked NotFound the archive is not moved; it leaves the visible set
            // and is cleared so updateVisibleThumbnailImages can request its image again if it is
            // still visible.
            if (selectedThumbnail.ArchiveState == ThumbnailArchiveState.NotFound)
            {
                var key = new SearchFragmentKey(selectedThumbnail);
                if (_visibleThumbnails.TryRemove(key, out _))
                {
                    selectedThumbnail.ClearContent();
                    updateVisibleThumbnailImages(new[] { selectedThumbnail });
                }
            }
            else
            {
                _archiveController.ChangeArchivePosition(dateTime, selectedThumbnail.Metadata.DetectorEventArgs, true, false);
            }
        }

        /// <summary>
        /// Raises IntervalSearchRequested with this controller as sender.
        /// </summary>
        private void onIntervalSearchRequested(TimeRange range)
        {
            IntervalSearchRequested.Call(this, range);
        }

        /// <summary>
        /// Requests are grouped by track and sent to the controller with that TrackId. Only keys
        /// with both a thumbnail and a cached fragment are requested, cleared and given detector
        /// metadata. A metadata failure is logged, and the image is still requested in SortBy
        /// order.
        /// </summary>
        private void imageRequested(IEnumerable<SearchFragmentKey> requests)
        {
            requests.GroupBy(r => r.TrackId).ForEach(viewportRequests =>
            {
                var archiveSearchFragmentController = _archiveSearchFragmentControllers.FirstOrDefault(c => c.TrackId == viewportRequests.Key);
                var searchKeys = new List<SearchFragmentKey>();
                viewportRequests.Distinct().ForEach(request =>
                {
                    if (_thumbnails.TryGetValue(request, out var thumbnail) && _cachedFragments.TryGetValue(request, out var fragment))
                    {
                        searchKeys.Add(request);
                        thumbnail.ClearContent();
                        if (fragment.DetectorEventArgs != null)
                        {
                            try
                            {
                                thumbnail.UpdateMetadata(DetectorMetadataBuilder.CreateMetadataForEvents(thumbnail.CameraAdapter, fragment.DetectorEventArgs), fragment.Bookmark);
                            }
                            catch (Exception e)
                            {
                                Log.Error(e, $"Can't UpdateMetadata thumbnail");
                            }
                        }
                    }
                });
                archiveSearchFragmentController?.GetImagesAsync(searchKeys.OrderBy(r => r.SortBy).Select(f => (f.FragmentPosition, f.DetectorEvent)));
            });
        }

        /// <summary>
        /// Cancellations are grouped by track like requests; a track with no matching controller is
        /// skipped.
        /// </summary>
        private void imageRequestCanceled(IEnumerable<SearchFragmentKey> requests)
        {
            requests.GroupBy(r => r.TrackId).ForEach(
                viewportRequests =>
                {
                    var archiveSearchFragmentController = _archiveSearchFragmentControllers.FirstOrDefault(c => c.TrackId == viewportRequests.Key);
                    archiveSearchFragmentController?.CancelGetImageAsync(viewportRequests.Select(f => (f.FragmentPosition, f.DetectorEvent)));
                });
        }
    }
}
