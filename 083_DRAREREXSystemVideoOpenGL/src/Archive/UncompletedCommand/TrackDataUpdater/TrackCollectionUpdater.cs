/*
 * Keeps one TrackDataUpdater per track, each holding the parts built for that track's current
 * parameters. Start stores the part builders and starts a one-second timer, so it must come before
 * AddTrack or UpdateTrackParams. Adding or changing a track's parameters drops the parts that no
 * longer fit, builds the missing ones, and creates or removes the track's updater as needed.
 * Events from each updater are passed up as collection-wide events. When a range finishes loading,
 * it is handed to the UncompletedCommandStrategy.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.Utility;
using DRAREREX.System.Video.Contracts.Model;
using DRAREREX.System.Video.Contracts.Model.TrackData;
using DRAREREX.System.Video.OpenGL.TrackData;

namespace DRAREREX.System.Video.OpenGL.Archive.UncompletedCommand.TrackDataUpdater
{
	public class TrackCollectionUpdater
	{
		/// <summary>
		/// Period of the timer that raises UpdateTimerTick, used both as its first delay and as its
		/// repeat interval.
		/// </summary>
		private const int SMALL_ARCHIVE_TIME_UPDATE_INTERVAL_IN_MILLISECONDS = 1000;
		private IEnumerable<ITrackDataUpdaterPartBuilder> _trackUpdaterPartBuilders;
		private readonly UncompletedCommandStrategy _uncompletedCommandStrategy;
		private readonly ITrackCollection _trackCollection;
		private Timer _timeUpdateTimer;
		private readonly ArchiveParams _archiveParams;
		private bool _isStarted;
		/// <summary>
		/// Filter with every flag set, so loading checks ask whether any kind of data for a range
		/// is still being loaded.
		/// </summary>
		private readonly TrackParams _loadingFilter = new TrackParams(true, true, true, true, true);
		/// <summary>
		/// Holds one updater per track id, and at most one, because TryAdd in createUpdater refuses
		/// a second one for the same id.
		/// </summary>
		private readonly ConcurrentDictionary<Guid, TrackDataUpdater> _trackUpdaters;

		public TrackCollectionUpdater(ITrackCollection trackCollection, ArchiveParams archiveParams, UncompletedCommandStrategy uncompletedCommandStrategy)
		{
			_trackCollection = trackCollection.ArgumentNotNull(nameof(trackCollection));
			_archiveParams = archiveParams.ArgumentNotNull(nameof(archiveParams));
			_uncompletedCommandStrategy = uncompletedCommandStrategy.ArgumentNotNull(nameof(uncompletedCommandStrategy));
			_trackUpdaters = new ConcurrentDictionary<Guid, TrackDataUpdater>();
		}

		/// <summary>
		/// True when any track's updater reports that one of its parts is updating.
		/// </summary>
		public bool IsTracksUpdating => _trackUpdaters.Values.Any(t => t.IsTracksUpdating);

		public event EventHandler DataLoadStarted;

		public event EventHandler DataLoadFinished;

		public event KeyValueDataEventHandler<TimeRange, Pair<Guid, ITrackParams>> TrackCollectionChanged;

		public event EventHandler UpdateTimerTick;

		public event DataEventHandler<ProgressInfo> TrackCollectionUpdaterProgressChanged;

		/// <summary>
		/// A second call while running is ignored, so the builders can only be replaced after Stop.
		/// </summary>
		public void Start(IEnumerable<ITrackDataUpdaterPartBuilder> trackUpdaterPartBuilders)
		{
			if (_isStarted)
				return;

			_trackUpdaterPartBuilders = trackUpdaterPartBuilders.ArgumentNotNull(nameof(trackUpdaterPartBuilders));
			_timeUpdateTimer = new Timer(timeUpdateTimer, null, SMALL_ARCHIVE_TIME_UPDATE_INTERVAL_IN_MILLISECONDS, SMALL_ARCHIVE_TIME_UPDATE_INTERVAL_IN_MILLISECONDS);
			_isStarted = true;
		}

		public void Stop()
		{
			if (!_isStarted)
				return;

			// Each removal unsubscribes the updater, cancels its requests and disposes it before
			// the dictionary is cleared.
			_trackUpdaters.Keys.ForEach(RemoveTrack);
			_trackUpdaters.Clear();
			_timeUpdateTimer.Dispose();
			_timeUpdateTimer = null;
			_isStarted = false;
		}

		public void AddTrack(Guid trackId, ITrackParams trackParams)
		{
			updateTrackDataUpdater(trackId, trackParams);
		}

		public void UpdateTrackParams(Guid trackId, ITrackParams trackParams, bool reinit = false)
		{
			updateTrackDataUpdater(trackId, trackParams, reinit);
		}

		/// <summary>
		/// Once the requests are cancelled, DataLoadFinished may be raised if nothing else is still
		/// loading the current archive range.
		/// </summary>
		public void CancelAllRequests(Guid trackId)
		{
			if (!_trackUpdaters.TryGetValue(trackId, out var updater))
				return;

			updater.CancelAllRequests();
			CheckForCurrentRangeDataLoaded();
		}

		public void RemoveTrack(Guid trackId)
		{
			removeUpdater(trackId);
		}

		/// <summary>
		/// Tracks that are not in the collection are ignored, so the later indexing of
		/// _trackCollection by this id cannot miss.
		/// </summary>
		private void updateTrackDataUpdater(Guid trackId, ITrackParams trackParams, bool reinit = false)
		{
			if (!_trackCollection.TryGetValue(trackId, out var track)) // проверим на наличие трека
				return;

			IEnumerable<ITrackDataUpdaterPart> trackUpdaterParts = Enumerable.Empty<ITrackDataUpdaterPart>();
			if (_trackUpdaters.TryGetValue(trackId, out var updater)) // проверим, есть ли уже обновлятор для трека
			{
				// Unsupported parts are removed first, so the parts read back next are only those
				// that survive the new parameters.
				removeUpdaterPartsByTrackParams(updater, trackParams, reinit);
				trackUpdaterParts = updater.GetTrackUpdaterParts();
			}

			// Only builders whose part type is not already present are used, so a surviving part
			// is never duplicated.
			var partsForCreate = createUpdaterPartsByTrackParams(track, trackParams, trackUpdaterParts); // проверим, нужно добавить часть для трека
			// For example, with one surviving part and no new ones the sum is 1 and the updater is
			// kept, while with zero and zero the existing updater is removed.
			if (trackUpdaterParts.Count() + partsForCreate.Count > 0) // если части есть, то 
			{
				if (updater == null) // если обновлятор не создан
				{
					createUpdater(trackId, track, partsForCreate);
				}
				else // обновлятор есть, нужно только добавить часть
				{
					foreach (var part in partsForCreate)
					{
						updater.AddPart(part);
					}
				}
			}
			else if (updater != null) // если частей нет
			{
				removeUpdater(trackId);
			}

			// Runs even when the updater was kept or removed, clearing stored fragments for data
			// kinds the new parameters turn off.
			clearTrackFragmentsByTrackParams(trackId, trackParams);
		}

		private void removeUpdaterPartsByTrackParams(TrackDataUpdater updater, ITrackParams trackParams, bool reinit)
		{
			(reinit
					? updater.GetTrackUpdaterParts() // при переинициализации удалим все части
					: updater.GetTrackUpdaterParts() // получим всевозможные части обновлятора для трека
						.Where(part => !part.IsSupported(trackParams))) // отфильтруем только неподходящие по текущим настройкам
				.CreateBufferedIterator() // создадим копию коллекции, чтоб можно было удалять элементы
				.ForEach(updater.RemovePart); // удалим элементы
		}

		/// <summary>
		/// Returns a list, so Count does not re-run the builders, and each Build call happens once
		/// per call here.
		/// </summary>
		private IList<ITrackDataUpdaterPart> createUpdaterPartsByTrackParams(Track track, ITrackParams trackParams, IEnumerable<ITrackDataUpdaterPart> existParts)
		{
			return _trackUpdaterPartBuilders
				// проверим, настройки есть и если нет, то любых частей данного типа для трека
				.Where(builder => builder.Enabled && builder.IsSupported(trackParams) && !existParts.Any(part => part.GetType() == builder.ConstructingType))
				.Select(builder => builder.Build(track)).ToList();
		}

		private void clearTrackFragmentsByTrackParams(Guid trackId, ITrackParams trackParams)
		{
			if (!trackParams.HasAlerts)
			{
				_trackCollection[trackId].AlertEventFragments.Clear();
			}

			if (!trackParams.HasDetectorEvents)
			{
				_trackCollection[trackId].DetectorTriggeringFragments.Clear();
			}

			if (!trackParams.HasExtendedData)
			{
				_trackCollection[trackId].ExtendedAlertEventFragments.Clear();
			}
		}

		private void trackDataUpdater_TrackDataUpdaterPartProgressChanged(object sender,
			DataEventArgs<ProgressInfo> dataEventArgs)
		{
			CallHelper.Call(TrackCollectionUpdaterProgressChanged, this, dataEventArgs.Data);
		}

		/// <summary>
		/// If another updater was added for this id first, TryAdd fails and the new updater is left
		/// without subscriptions.
		/// </summary>
		private void createUpdater(Guid trackId, Track track, IList<ITrackDataUpdaterPart> parts)
		{
			var updater = new TrackDataUpdater(track, parts);
			if (_trackUpdaters.TryAdd(trackId, updater))
			{
				updater.FragmentDownloaded += trackDataUpdater_FragmentDownloaded;
				updater.RequestStarted += trackDataUpdater_RequestStarted;
				updater.RequestCompleted += trackDataUpdater_RequestCompleted;
				updater.TrackDataUpdaterPartProgressChanged += trackDataUpdater_TrackDataUpdaterPartProgressChanged;
			}
		}

		/// <summary>
		/// Handlers are detached before cancelling and disposing, so events raised during teardown
		/// do not reach this class.
		/// </summary>
		private void removeUpdater(Guid trackId)
		{
			if (_trackUpdaters.TryRemove(trackId, out var updater))
			{
				updater.FragmentDownloaded -= trackDataUpdater_FragmentDownloaded;
				updater.RequestStarted -= trackDataUpdater_RequestStarted;
				updater.RequestCompleted -= trackDataUpdater_RequestCompleted;
				updater.TrackDataUpdaterPartProgressChanged -= trackDataUpdater_TrackDataUpdaterPartProgressChanged;
				updater.CancelAllRequests();
				updater.Dispose();
			}
		}

		/// <summary>
		/// Returns false without sending when the archive limit is zero or below, or when the track
		/// has no updater; otherwise it returns whether any part sent a request.
		/// </summary>
		public bool SendTrackDataUpdateRequest(Guid trackId, TimeRange rangeToRequest, bool sendExtendedRequest = false, bool anyway = false)
		{
			return _archiveParams.Limit > 0 && _trackUpdaters.TryGetValue(trackId, out var updater) && updater.SendTrackDataRequest(rangeToRequest, _archiveParams, sendExtendedRequest, anyway);
		}

		public void UpdateTrackBordersAsync(Guid trackId)
		{
			if (_archiveParams.Limit <= 0)
				return;

			if (_trackUpdaters.TryGetValue(trackId, out var updater))
			{
				// Asks for borders only when the track's updater has an archive part; otherwise
				// nothing happens.
				updater.GetTrackDataPartByType<TrackDataUpdaterArchivePart>()?.SendTrackBordersRequest();
			}
		}

		/// <summary>
		/// Does nothing for a track without an updater; the part is not checked against the track's
		/// parameters here.
		/// </summary>
		public void AddUpdater(Guid trackId, ITrackDataUpdaterPart updaterPart)
		{
			if (_trackUpdaters.TryGetValue(trackId, out var updater))
			{
				updater.AddPart(updaterPart);
			}
		}

		public void RemoveUpdater<T>(Guid trackId)
			where T : ITrackDataUpdaterPart
		{
			if (_trackUpdaters.TryGetValue(trackId, out var updater))
			{
				updater.RemovePart<T>();
			}
		}

		/// <summary>
		/// Raises DataLoadFinished only when no updater is loading the current archive range and no
		/// uncompleted command is running.
		/// </summary>
		public void CheckForCurrentRangeDataLoaded()
		{
			if (!isCurrentRangeDataLoading())
			{
				CallHelper.Call(DataLoadFinished, this);
			}
		}

		/// <summary>
		/// Builds a part with the first builder for T but does not add it; it returns default when
		/// the track, a builder for T, or the track's updater is missing, so callers pass the
		/// result to AddUpdater.
		/// </summary>
		public T CreateUpdater<T>(Guid trackId)
			where T : ITrackDataUpdaterPart
		{
			T updater = default(T);
			var updaterPartBuilder = _trackUpdaterPartBuilders.Where(builder => builder.ConstructingType == typeof(T)).FirstOrDefault();
			if (_trackCollection.TryGetValue(trackId, out var track) && updaterPartBuilder != null && _trackUpdaters.ContainsKey(trackId))
			{
				updater = (T)updaterPartBuilder.Build(track);
			}

			return updater;
		}

		public T GetUpdaterPartByType<T>(Guid trackId)
			where T : ITrackDataUpdaterPart
		{
			return _trackUpdaters.TryGetValue(trackId, out var updater) ? updater.GetTrackDataPartByType<T>() : default(T);
		}

		private void trackDataUpdater_FragmentDownloaded(object sender, KeyValueDataEventArgs<TimeRange, ITrackParams> e)
		{
			// Sender is cast to TrackDataUpdater, because only updaters created here are
			// subscribed to this handler.
			onTrackCollectionChanged(sender as TrackDataUpdater, e.Key, e.Value);
			processDownloadedRange(sender as TrackDataUpdater, e.Key);
		}

		private void trackDataUpdater_RequestStarted(object sender, EventArgs e)
		{
			checkForCurrentRangeDataLoadStarted();
		}

		private void trackDataUpdater_RequestCompleted(object sender, DataEventArgs<TimeRange> e)
		{
			CheckForCurrentRangeDataLoaded();
			processDownloadedRange(sender as TrackDataUpdater, e.Data);
		}

		/// <summary>
		/// The strategy gets the range only if the track still has an updater and none of its parts
		/// is loading that range, so a range is processed once it is fully loaded.
		/// </summary>
		private void processDownloadedRange(TrackDataUpdater trackDataUpdater, TimeRange timeRange)
		{
			if (!_trackUpdaters.TryGetValue(trackDataUpdater.Track.Id, out var currentTrackDataUpdater) || currentTrackDataUpdater.IsRangeLoading(_loadingFilter, timeRange))
				return;

			_uncompletedCommandStrategy.ProcessDownloadedRange(trackDataUpdater.Track.Id, timeRange);
		}

		private void checkForCurrentRangeDataLoadStarted()
		{
			// An uncompleted command in progress alone is enough to report that loading has
			// started.
			if (isCurrentRangeDataLoading() || _uncompletedCommandStrategy.IsUncompletedCommandInProgress())
				CallHelper.Call(DataLoadStarted, this);
		}

		private bool isCurrentRangeDataLoading()
		{
			return _trackUpdaters.Values.Where(trackDataUpdater => isRangeDataLoading(trackDataUpdater.Track.Id, _archiveParams.Range)).Any();
		}

		private bool isRangeDataLoading(Guid trackId, TimeRange range)
		{
			return isRangeDataLoading(trackId, range, _loadingFilter);
		}

		private bool isRangeDataLoading(Guid trackId, TimeRange range, ITrackParams trackParamsFilter)
		{
			if (!_trackUpdaters.TryGetValue(trackId, out var trackDataUpdater))
				return false;

			// A track without an updater counts as not loading, even while an uncompleted command
			// runs.
			return trackDataUpdater.IsRangeLoading(trackParamsFilter, range) || _uncompletedCommandStrategy.IsUncompletedCommandInProgress();
		}

		/// <summary>
		/// Runs on a timer thread; ticks are skipped while the track collection is empty.
		/// </summary>
		private void timeUpdateTimer(object state)
		{
			if (_trackCollection.Count == 0)
				return;
			CallHelper.Call(UpdateTimerTick, this);
		}

		private void onTrackCollectionChanged(TrackDataUpdater trackDataUpdater, TimeRange downloadedRange, ITrackParams trackParams)
		{
			CallHelper.Call(TrackCollectionChanged, this, downloadedRange, new Pair<Guid, ITrackParams>(trackDataUpdater.Track.Id, trackParams));
		}
	}
}
