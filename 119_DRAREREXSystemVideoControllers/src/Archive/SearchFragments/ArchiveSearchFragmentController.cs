namespace DRAREREX.System.Video.Controllers.Archive.SearchFragments
{
    using global::System;
    using global::System.Collections.Generic;
    using global::System.Linq;
    using DRAREREX.BusinessLayer.Contracts;
    using DRAREREX.BusinessLayer.Contracts.DetectorEventDetails;
    using DRAREREX.Framework.UI.Contracts;
    using DRAREREX.Framework.Utility;
    using DRAREREX.System.Video.Contracts.Controllers.Archive;
    using DRAREREX.System.Video.Contracts.Model;
    using DRAREREX.System.Video.Controllers.Archive.SearchStrategies;
    using DRAREREX.System.Video.OpenGL.Archive;
    using Pair = DRAREREX.Framework.Utility.Pair<global::System.Collections.Generic.IEnumerable<DRAREREX.System.Video.Contracts.Model.SearchFragment>, bool>;

    /// <summary>
    /// Runs the fragment search of one archive track (declared nowhere; written from SearchFragmentsController and
    /// SearchResultController, which keep one per searched camera, and from the collect strategies it drives): a
    /// search picks the strategy the filter asks for (FragmentsCollectStrategiesFactory) and passes its portions on,
    /// with this controller as sender; the thumbnails' images come from an ImagesReceiver over the track's camera.
    /// </summary>
    public partial class ArchiveSearchFragmentController : IDisposable
    {
        private readonly Dictionary<(DateTime, DetectorEventArgs), ArchiveImageRequest> _imageRequests = new Dictionary<(DateTime, DetectorEventArgs), ArchiveImageRequest>();
        private readonly List<SearchFragment> _foundFragments = new List<SearchFragment>();
        private IArchiveModel _model;
        private ImagesReceiver _imagesReceiver;
        private ICollectFragmentStrategy _strategy;

        public event DataEventHandler<TimeRange> SearchStarted;

        public event DataEventHandler<TimeRange> SearchFinished;

        public event DataEventHandler<Pair> FragmentsFound;

        public event DataEventHandler<IEnumerable<ImagesReceiver.ImageResult>> Images;

        public Guid TrackId { get; private set; }

        public bool ShowBookmarksInResults { get; private set; }

        public bool IsSearchStarted { get; private set; }

        public bool IsSliceCollectStrategy => _strategy is SliceFragmentsCollectStrategy;

        /// <summary>
        /// Found fragments of the current search; the caller resets it when a multi-camera search starts.
        /// </summary>
        public int MultiCameraSearchResultsCount { get; set; }

        /// <summary>
        /// camerasCount, the number of cameras searched together, sizes the image receiver.
        /// </summary>
        public void Start(IArchiveModel model, Guid trackId, int camerasCount)
        {
            _model = model;
            TrackId = trackId;
            _imagesReceiver = new ImagesReceiver("ASF", Math.Max(camerasCount, 1), global::System.Drawing.Size.Empty, true);
            _imagesReceiver.Images += imagesReceiver_Images;
        }

        public void Stop()
        {
            CancelSearch();
            if (_imagesReceiver != null)
            {
                _imagesReceiver.Images -= imagesReceiver_Images;
                _imagesReceiver.Dispose();
                _imagesReceiver = null;
            }

            _imageRequests.Clear();
        }

        /// <summary>
        /// Stops the search and drops the found fragments from the track's cache, except those of the given events.
        /// </summary>
        public void Stop(IEnumerable<Guid> keptEventIds)
        {
            CancelSearch();
            var kept = keptEventIds.ToList();
            var removed = _foundFragments.Select(f => f.EventId).Except(kept).ToList();
            _foundFragments.RemoveAll(f => removed.Contains(f.EventId));
            _model?.RemoveFromExtendedCacheData(TrackId, kept);
        }

        public void CancelSearch()
        {
            if (_strategy == null)
            {
                return;
            }

            _strategy.SearchStarted -= strategy_SearchStarted;
            _strategy.SearchFinished -= strategy_SearchFinished;
            _strategy.FragmentsFound -= strategy_FragmentsFound;
            _strategy.Dispose();
            _strategy = null;
        }

        public void Dispose()
        {
            Stop();
        }

        /// <summary>
        /// A track without a record in the range starts no search (IsSearchStarted stays false).
        /// </summary>
        public void Search(SearchFragmentEventFilter filter, TimeRange searchRange, IArchiveController archiveController)
        {
            CancelSearch();
            _foundFragments.Clear();
            ShowBookmarksInResults = filter.ShowBookmarks;
            IsSearchStarted = _model != null && _model.HasRecord(TrackId, searchRange);
            if (!IsSearchStarted)
            {
                return;
            }

            _strategy = createStrategy(filter, searchRange, archiveController);
            _strategy.SearchStarted += strategy_SearchStarted;
            _strategy.SearchFinished += strategy_SearchFinished;
            _strategy.FragmentsFound += strategy_FragmentsFound;
            _strategy.SearchForFragments();
        }

        public void GetNextResultPortion()
        {
            _strategy?.GetNextResultPortion();
        }

        public Dictionary<DateTime, int[]> GetCurrentHeatMap()
        {
            return (_strategy as AlertFragmentsCollectStrategy)?.GetCurrentHeatMap()
                ?? (_strategy as MqFragmentsCollectStrategy)?.GetCurrentHeatMap();
        }

        public void GetImagesAsync(IEnumerable<(DateTime position, DetectorEventArgs detectorEvent)> fragments)
        {
            if (_imagesReceiver == null)
            {
                return;
            }

            var camera = _model.GetCameraAdapter(TrackId);
            var archives = _model.GetArchives(TrackId).ToArray();
            var requests = new List<ArchiveImageRequest>();
            foreach (var fragment in fragments)
            {
                var request = new ArchiveImageRequest(camera, archives, fragment.position, Guid.NewGuid(), fragment.detectorEvent?.Detector);
                _imageRequests[fragment] = request;
                requests.Add(request);
            }

            _imagesReceiver.RequestImages(requests);
        }

        public void CancelGetImageAsync(IEnumerable<(DateTime position, DetectorEventArgs detectorEvent)> fragments)
        {
            var requests = new List<ArchiveImageRequest>();
            foreach (var fragment in fragments)
            {
                if (_imageRequests.TryGetValue(fragment, out var request))
                {
                    _imageRequests.Remove(fragment);
                    requests.Add(request);
                }
            }

            _imagesReceiver?.CancelRequests(requests);
        }

        private ICollectFragmentStrategy createStrategy(SearchFragmentEventFilter filter, TimeRange range, IArchiveController archiveController)
        {
            if (filter.SliceSearch)
            {
                return FragmentsCollectStrategiesFactory.CreateSliceCollectStrategy(_model, archiveController, TrackId, filter.ResultCount, filter.SliceInterval, range);
            }

            if (filter.MqQuery != null)
            {
                return FragmentsCollectStrategiesFactory.CreateMqCollectStrategy(_model, archiveController, TrackId, filter.VmdaSource, filter.MqQuery, range, filter.ShowHeatMap);
            }

            if (!string.IsNullOrEmpty(filter.TitleText))
            {
                return FragmentsCollectStrategiesFactory.CreateExternalEventsCollectStrategy(_model, archiveController, TrackId, filter.TitleText, filter.TitleSearchType, range);
            }

            if (!string.IsNullOrEmpty(filter.BarcodeText))
            {
                return FragmentsCollectStrategiesFactory.CreateBarcodeCollectStrategy(_model, archiveController, TrackId, filter.BarcodeText, range);
            }

            if (filter.Temperature != null)
            {
                return FragmentsCollectStrategiesFactory.CreateTemperatureCollectStrategy(_model, archiveController, TrackId, filter.Temperature, filter.TemperatureUnit, range);
            }

            return FragmentsCollectStrategiesFactory.CreateAlertCollectStrategy(_model, archiveController, TrackId, filter, range, filter.ShowHeatMap);
        }

        private void strategy_SearchStarted(object sender, DataEventArgs<TimeRange> e)
        {
            SearchStarted.Call(this, e.Data);
        }

        private void strategy_SearchFinished(object sender, DataEventArgs<TimeRange> e)
        {
            SearchFinished.Call(this, e.Data);
        }

        private void strategy_FragmentsFound(object sender, DataEventArgs<Pair> e)
        {
            // A portion that is not the last ends with the terminating fragment at DateTime.MaxValue.
            _foundFragments.Clear();
            _foundFragments.AddRange(e.Data.First.Where(f => f.FragmentPosition.Position != DateTime.MaxValue));
            MultiCameraSearchResultsCount = _foundFragments.Count;
            FragmentsFound.Call(this, e.Data);
        }

        private void imagesReceiver_Images(object sender, DataEventArgs<IEnumerable<ImagesReceiver.ImageResult>> e)
        {
            Images.Call(this, e.Data);
        }
    }
}
