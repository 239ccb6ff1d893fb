/*
 * Picks the next or previous seek position by merging up to four candidates: alert, detector
 * event, archive fragment and extended alert. Forward search takes the earliest candidate and
 * backward search takes the latest. Each candidate is cached in a field and fetched again only
 * when it is missing, when no position has been selected yet, or when it has not moved past the
 * last selected time in the search direction, so repeated calls step through events one by one.
 * When nothing valid is found, the strategy asks for more data at the range start (forward) or
 * range end (backward), then clears every cached candidate. Backward search also remembers the end
 * time of its first unanswered request and reuses it for later requests near the current time.
 */
using System;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.Utility;
using DRAREREX.System.Video.Contracts.Model;
using DRAREREX.System.Video.Contracts.Model.TrackData;

namespace DRAREREX.System.Video.OpenGL.Archive.UncompletedCommand.PositionSearchStrategies
{
    public class AlertsPositionSearchStrategy: PositionSearchStrategyBase
    {
        /// <summary>
        /// Time of the last returned position; clearCurrentFragments resets it to MinValue, meaning
        /// no position has been selected yet.
        /// </summary>
        private DateTime _lastSelectedEventTime;
        /// <summary>
        /// End time of the first unanswered backward request; MinValue means none is pending, and
        /// it is cleared once a previous position is found.
        /// </summary>
        private DateTime _lastRequestedDateTime = DateTime.MinValue;
        private SearchFragment _currentAlertFragment;
        private SearchFragment _currentExtendedAlertFragment;
        private SearchFragment _currentDetectorFragment;
        /// <summary>
        /// Held as a bare FragmentPosition; it is wrapped in a SearchFragment with Guid.Empty and
        /// null only when candidates are compared.
        /// </summary>
        private FragmentPosition _currentArchiveFragment;

        public AlertsPositionSearchStrategy(ArchiveModel archiveModel, TrackData.ITrackCollection collection, 
                    ITrackDataFilter filter, bool checkCacheAtStart = false)
            : base(archiveModel, collection, filter, checkCacheAtStart)
        {
            clearCurrentFragments();
        }

        protected override bool GetNextPositionInternal(TimeRange range, out SearchFragment newFragmentPosition)
        {
            DateTime newTime = DateTime.MinValue;
            DateTime startTime = range.Begin;
            DateTime endTime = range.End;

            if(SearchFragmentDataFilter.ShowAlerts && Track.TrackParams.HasAlerts)
            {
                // Refetch rule, for example: last selected 10:00, cached alert at 10:00, refetch
                // because of the <= check; cached alert at 10:05, kept, and it may still win the
                // comparison.
                if(_currentAlertFragment == null || _lastSelectedEventTime.IsEmpty() || (_currentAlertFragment.FragmentPosition.Position <= _lastSelectedEventTime))
                {
                    _currentAlertFragment = GetNextAlertFragmentPosition(startTime, endTime);
                }
            }

            if(SearchFragmentDataFilter.ShowDetectorEvents && Track.TrackParams.HasDetectorEvents)
            {
                if(_currentDetectorFragment == null || _lastSelectedEventTime.IsEmpty() || (_currentDetectorFragment.FragmentPosition.Position <= _lastSelectedEventTime))
                {
                    _currentDetectorFragment = GetNextDetectorTriggeringFragmentPosition(startTime, endTime);
                }
            }

            if(SearchFragmentDataFilter.ShowFragments)
            {
                if(_currentArchiveFragment == null || _lastSelectedEventTime.IsEmpty() || (_currentArchiveFragment.Position <= _lastSelectedEventTime))
                {
                    _currentArchiveFragment = GetNextArchiveFragmentPosition(startTime, endTime);
                }
            }
            
            // Extended alerts are queried whatever the filter flags say.
            if(_currentExtendedAlertFragment == null || _lastSelectedEventTime.IsEmpty() || (_currentExtendedAlertFragment.FragmentPosition.Position <= _lastSelectedEventTime))
            {
                _currentExtendedAlertFragment = GetNextExtendedAlertFragmentPosition(startTime, endTime);
            }

            // Merges by SearchFragment.Min; the archive candidate joins only when one exists.
            newFragmentPosition = SearchFragment.Min(_currentDetectorFragment, _currentAlertFragment);
            if(_currentArchiveFragment != null)
            {
                newFragmentPosition =
                    SearchFragment.Min(newFragmentPosition, 
                                             new SearchFragment(_currentArchiveFragment, Guid.Empty, null));
            }
            newFragmentPosition = SearchFragment.Min(newFragmentPosition, _currentExtendedAlertFragment);

            // With no candidate, this branch and the fall-through below both request the next
            // portion and clear the cache; HasHolesInRange only decides which one runs.
            if(newFragmentPosition != null)
            {
                newTime = newFragmentPosition.FragmentPosition.Position;
            }
            else if(HasHolesInRange(range))
            {
                OnNextPortionOfDataRequested(startTime);
                clearCurrentFragments();
                return false;
            }

            // A position at MinValue or MaxValue counts as not found.
            if(newTime > DateTime.MinValue && newTime < DateTime.MaxValue)
            {
                // Storing the returned time makes the next call refetch every candidate at or
                // before it, so the search advances.
                _lastSelectedEventTime = newTime;
                return true;
            }
            OnNextPortionOfDataRequested(startTime);
            clearCurrentFragments();
            return false;
        }

        protected override bool GetPreviousPositionInternal(TimeRange range, out SearchFragment newFragmentPosition)
        {
            DateTime newTime = DateTime.MinValue;
            DateTime startTime = range.Begin;
            DateTime endTime = range.End;
            // Cap for backward searches: ten seconds before the current clock.
            DateTime expectedRangeMaxEndTime = DateTime.Now.AddMilliseconds(-10000);
            // Example: now 12:00:30 and range end 12:00:25, which is later than 12:00:20, so
            // endTime becomes the kept request time if there is one, else 12:00:20.
            if(endTime > expectedRangeMaxEndTime)//requesting the earlier events
            {
                endTime = _lastRequestedDateTime != DateTime.MinValue ? _lastRequestedDateTime : expectedRangeMaxEndTime;
            }
            if(SearchFragmentDataFilter.ShowAlerts && Track.TrackParams.HasAlerts)
            {
                // Mirror of the forward rule: candidates at or after the last selected time are
                // replaced.
                if(_currentAlertFragment == null || _lastSelectedEventTime.IsEmpty() || (_currentAlertFragment.FragmentPosition.Position >= _lastSelectedEventTime))
                {
                    _currentAlertFragment = GetPreviousAlertFragmentPosition(startTime, endTime);
                }
            }
            if(SearchFragmentDataFilter.ShowDetectorEvents && Track.TrackParams.HasDetectorEvents)
            {
                if(_currentDetectorFragment == null || _lastSelectedEventTime.IsEmpty() || (_currentDetectorFragment.FragmentPosition.Position >= _lastSelectedEventTime))
                {
                    _currentDetectorFragment = GetPreviousDetectorTriggeringFragmentPosition(startTime, endTime);
                }
            }
            if(SearchFragmentDataFilter.ShowFragments)
            {
                if(_currentArchiveFragment == null || _lastSelectedEventTime.IsEmpty() || (_currentArchiveFragment.Position >= _lastSelectedEventTime))
                {
                    _currentArchiveFragment = GetPreviousArchiveFragmentPosition(startTime, endTime);
                }
            }
            
            if(_currentExtendedAlertFragment == null || _lastSelectedEventTime.IsEmpty() || (_currentExtendedAlertFragment.FragmentPosition.Position >= _lastSelectedEventTime))
            {
                _currentExtendedAlertFragment = GetPreviousExtendedAlertFragmentPosition(startTime, endTime);
            }

            // The latest candidate wins in backward search.
            newFragmentPosition = SearchFragment.Max(_currentDetectorFragment, _currentAlertFragment);
            if(_currentArchiveFragment != null)
            {
                newFragmentPosition =
                    SearchFragment.Max(newFragmentPosition, 
                                             new SearchFragment(_currentArchiveFragment, Guid.Empty, null));
            }
            newFragmentPosition = SearchFragment.Max(newFragmentPosition, _currentExtendedAlertFragment);
            if(newFragmentPosition != null)
            {
                newTime = newFragmentPosition.FragmentPosition.Position;
            }
            if(newTime > DateTime.MinValue && newTime < DateTime.MaxValue)
            {
                Log.Debug(string.Format("GetPreviousPositionInternal - previous position found, " +
                           "requested range {0}, currentTime - {1}, " +
                           "_currentAlertFragment found={2}, _currentArchiveFragment found={3}, " +
                           "_currentDetectorFragment found={4}", 
                           range.ToShortString(), 
                           endTime.ToShortString(), 
                           _currentAlertFragment != null, 
                           _currentArchiveFragment != null, 
                           _currentDetectorFragment != null));
                // A position was found, so the pending request time is dropped before the selected
                // time is recorded.
                clearRequestedDateTime();
                _lastSelectedEventTime = newTime;
                return true;
            }
            // Only the first miss is kept; later misses leave the earlier value in place, and the
            // end-time cap above reuses it.
            keepRequestDateTime(endTime);
            // Backward requests use the range end, whereas forward requests use the range start.
            OnPreviousPortionOfDataRequested(endTime);
            clearCurrentFragments();
            return false;
        }

        private void keepRequestDateTime(DateTime requestedDateTime)
        {
            // Keeps the first value until clearRequestedDateTime runs.
            if (_lastRequestedDateTime == DateTime.MinValue)
            {
                _lastRequestedDateTime = requestedDateTime;
                Log.Debug("keepRequestDateTime - New request for previous data loading, " +
                          $"keep requested time - {requestedDateTime.ToShortString()}.");
            }
        }

        private void clearRequestedDateTime()
        {
            _lastRequestedDateTime = DateTime.MinValue;
        }

        /// <summary>
        /// Clears candidates and the selected time but leaves _lastRequestedDateTime as it is.
        /// </summary>
        private void clearCurrentFragments()
        {
            _lastSelectedEventTime = DateTime.MinValue;
            _currentAlertFragment = null;
            _currentExtendedAlertFragment = null;
            _currentDetectorFragment = null;
            _currentArchiveFragment = null;
        }
    }
}
