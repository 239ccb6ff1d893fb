/*
 * Decides which timeline items match a search-fragment request. Each check accepts an item when
 * any Initiator of the wrapped SearchFragmentEventFilter accepts it, so an empty Initiators
 * collection hides everything those checks cover. Detector events and alerts whose event name is
 * "TargetLifeEvent" are rejected before initiators are consulted. Alert checks reuse
 * TrackDataFilter's static flag-type and segment-type tests. When the request asks for bookmarks,
 * bookmark presence alone decides.
 */
using System;
using System.Linq;
using Norvivio.Bl.Bookmarks;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.DetectorEventDetails;
using DRAREREX.BusinessLayer.Contracts.Domain.Archive;
using DRAREREX.BusinessLayer.Utility;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts.Archive.Data;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility;
using DRAREREX.System.Video.Contracts.Model;
using SeekPosition = garvito.ngp.BusinessLayer.SeekPosition;
using EventFilter = DRAREREX.BusinessLayer.Contracts.EventFilter;

namespace DRAREREX.System.Video.OpenGL
{
    public class SearchFragmentDataFilter : ITrackDataFilter
    {
        private readonly SearchFragmentEventFilter _userEventFilter;

        public SearchFragmentDataFilter(SearchFragmentEventFilter filter)
        {
            _userEventFilter = filter;
        }

        /// <summary>
        /// True only when the filter equals a freshly constructed SearchFragmentEventFilter, so the
        /// result depends on that type's Equals.
        /// </summary>
        public bool ShowAll => _userEventFilter.Equals(new SearchFragmentEventFilter());

        public bool ShowAlerts => _userEventFilter.Initiators.Any(i => i.AlertFlagType != EventFilter.None);

        /// <summary>
        /// A non-empty LPRText enables detector events even when no initiator has DetectorEvents
        /// set.
        /// </summary>
        public bool ShowDetectorEvents => _userEventFilter.Initiators.Any(i => i.DetectorEvents) || _userEventFilter.LPRText != string.Empty;

        public bool ShowFragments => _userEventFilter.Initiators.Any(i => i.StartRecord || i.EndRecord);

        public bool ShouldDetectorEventBeDisplayed(ITimelineTrackDetectorTriggeringData data)
        {
            // The null-conditional lets a null data pass the exclusion test with a null event
            // type.
            var detectorEventType = data?.DetectorEventType;

            if (isExcludedFromSearch(detectorEventType))
                return false;

            // The initiator must have DetectorEvents set. If both Detector and DetectorEvent are
            // set, both must match. If only Detector is set, it must be the initiator. If only
            // DetectorEvent is set, the event type must equal its Id. If neither is set, a
            // Searcher decides if one is set, otherwise a Ray decides if one is set, otherwise the
            // initiator matches only if its TextSearch or SearchByImage bit is set.
            return _userEventFilter.Initiators.Any(i => i.DetectorEvents && (i.Detector == null || i.DetectorEvent == null ?
                                                        i.Detector == null ?
                                                        i.DetectorEvent == null ?
                                                        i.Searcher == SearcherType.None ?
                                                        i.Ray == null ?
                                                        i.Initiators.IsSet(EventFilter.TextSearch) || i.Initiators.IsSet(EventFilter.SearchByImage) : i.Ray.IsInitiatorOfEvent(data.DetectorEventArgs) :
                                                              isSearcherOfEvent(i, data.DetectorEventArgs) : data.DetectorEventType == i.DetectorEvent.Id :
                                                        i.Detector.IsInitiatorOfEvent(data.DetectorEventArgs) :
                                                        data.DetectorEventType == i.DetectorEvent.Id &&
                                                        i.Detector.IsInitiatorOfEvent(data.DetectorEventArgs)));
        }

        public bool ShouldAlertEventBeDisplayed(ITimelineTrackAlertEventData alertEventData)
        {
            Guard.ArgumentNotNull(alertEventData, nameof(alertEventData));

            // Archive record segments and entries without a flag are never shown here; the
            // assert only logs if such a segment unexpectedly carries flag data.
            if (alertEventData.SegmentType == Framework.UI.Contracts.GraphicControls.Timeline.TrackUI.SegmentType.WithArchiveRecord ||
                alertEventData.SegmentType == Framework.UI.Contracts.GraphicControls.Timeline.TrackUI.SegmentType.WithoutArchiveRecord ||
                alertEventData.AlertFlag == null)
            {
                Guard.LogAndAssert(alertEventData.AlertFlag == null, "Archive record fragment shouldn't contain flag data.");
                return false;
            }

            // In bookmark mode the exclusion list and initiators are skipped entirely.
            if (_userEventFilter.ShowBookmarks)
                return isBookmarkAcceptableByRequest(alertEventData);

            if (isExcludedFromSearch(alertEventData.AlertFlag.Alert?.DetectorEvent?.EventName))
                return false;

            // Tests run in a fixed order per initiator: flag type, then comment, then detector
            // event, then detector, then searcher, then ray, then segment type. The first test
            // that applies gives that initiator's answer.
            return _userEventFilter.Initiators.Any(i =>
            {
                if (!TrackDataFilter.IsAlertFlagTypeApplicable(i.AlertFlagType, alertEventData))
                    return false;

                // The comment filter is a case-insensitive substring match that is ignored when
                // the filter is empty or "*". For example, "Door" matches the user comment "front
                // door opened". It is checked only when an Alert exists.
                if (alertEventData.AlertFlag.Alert != null && !i.Comment.IsNullOrEmpty() && i.Comment != "*" &&
                    !alertEventData.AlertFlag.Alert.UserComment.ToLowerInvariant().Contains(i.Comment.ToLowerInvariant()))
                    return false;

                // The requested event Id may match either the enum name of the event Type or its
                // EventName.
                if (i.DetectorEvent != null &&
                    (alertEventData.AlertFlag.Alert?.DetectorEvent != null))
                    return alertEventData.AlertFlag.Alert.DetectorEvent.Type.ToString() == i.DetectorEvent.Id ||
                           alertEventData.AlertFlag.Alert.DetectorEvent.EventName == i.DetectorEvent.Id;

                if (i.Detector != null)
                    return i.Detector.IsInitiatorOfAlert(alertEventData.AlertFlag.Alert);

                if (i.Searcher != SearcherType.None && alertEventData.AlertFlag.Alert != null)
                    return alertEventData.AlertFlag.Alert.DetectorEvent is { } eventArgs && isSearcherOfEvent(i, eventArgs);

                if (i.Ray != null)
                    return alertEventData.AlertFlag.Alert != null && i.Ray.IsInitiatorOfEvent(alertEventData.AlertFlag.Alert.DetectorEvent);

                return TrackDataFilter.IsSegmentTypeApplicable(i.Initiators, alertEventData.SegmentType);
            });
        }

        public bool ShouldFragmentPositionBeDisplayed(SeekPosition? position = null)
        {
            return _userEventFilter.Initiators.Any(i =>
            {
                // A null position accepts either kind of initiator. SeekPosition.None counts as a
                // start, and SeekPosition.End needs EndRecord.
                if ((position == null || position == SeekPosition.None) && i.StartRecord)
                    return true;

                return (position == null || position == SeekPosition.End) && i.EndRecord;
            });
        }

        private bool isBookmarkAcceptableByRequest(ITimelineTrackAlertEventData alertEventData)
            => !alertEventData.Bookmark.IsEmpty();

        /// <summary>
        /// Exact, case-sensitive comparison.
        /// </summary>
        private static bool isExcludedFromSearch(string eventType)
            => eventType == "TargetLifeEvent";

        /// <summary>
        /// Face events need a Face searcher and LPR events need an LPR searcher. A null
        /// SearcherList accepts any list; otherwise the listed info's ListId must equal it. Other
        /// detector types never match.
        /// </summary>
        private bool isSearcherOfEvent(SearchFragmentEventFilter.Initiator initiator, DetectorEventArgs eventArgs)
        {
            return eventArgs.Type is DetectorType.eFaceDetection &&
                   initiator.Searcher == SearcherType.Face &&
                   (initiator.SearcherList == null ||
                    eventArgs.GetListedFaceDetectedInfoIfPresent(out var faceInfo) && faceInfo.ListId == initiator.SearcherList) ||

                   eventArgs.Type is DetectorType.eLPRDetection &&
                   initiator.Searcher == SearcherType.LPR &&
                   (initiator.SearcherList == null ||
                    eventArgs.GetListedLPRDetectedInfoIfPresent(out var lprInfo) && lprInfo.ListId == initiator.SearcherList);
        }
    }
}
