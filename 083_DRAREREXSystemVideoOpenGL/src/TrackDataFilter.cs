/*
 * Combines a bit-flag user filter (UserEventFilter) with a replaceable search filter
 * (SearchFilter, initially the shared pass-through default). Detector-event and fragment decisions
 * go entirely to SearchFilter. An alert must first pass SearchFilter and then the user bits. The
 * static IsSegmentTypeApplicable and IsAlertFlagTypeApplicable map each segment or flag type to
 * its filter bit and are also used by SearchFragmentDataFilter. Enum values without a case are
 * passed to Guard.ThrowValueNotSupported.
 */
using System;
using Norvivio.Bl.Bookmarks;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Domain.Archive;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts.Archive.Data;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Timeline.TrackUI;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility;
using DRAREREX.System.Video.Contracts.Model;
using SeekPosition = garvito.ngp.BusinessLayer.SeekPosition;
using EventFilter = DRAREREX.BusinessLayer.Contracts.EventFilter;

namespace DRAREREX.System.Video.OpenGL
{
    public class TrackDataFilter : ITrackDataFilter
    {
        public static ITrackDataFilter Default { get; }

        static TrackDataFilter()
        {
            Default = new DefaultTrackDataFilter();
        }

        public TrackDataFilter()
        {
            // int.MaxValue sets every bit except the sign bit, which ShowAll reads as no user
            // restriction.
            UserEventFilter = (EventFilter) int.MaxValue;
            SearchFilter = Default;
        }

        /// <summary>
        /// Requires exactly int.MaxValue, so clearing any single bit makes ShowAll false.
        /// </summary>
        public bool ShowAll => SearchFilter.ShowAll && (int) UserEventFilter == int.MaxValue;

        /// <summary>
        /// A value of zero means no bits are set, which hides alerts.
        /// </summary>
        public bool ShowAlerts => SearchFilter.ShowAlerts && (int)UserEventFilter != 0;

        public bool ShowDetectorEvents => SearchFilter.ShowDetectorEvents;

        public bool ShowFragments => SearchFilter.ShowFragments;

        public bool ShouldDetectorEventBeDisplayed(ITimelineTrackDetectorTriggeringData data)
        {
            return SearchFilter.ShouldDetectorEventBeDisplayed(data);
        }

        public bool ShouldFragmentPositionBeDisplayed(SeekPosition? position = null)
        {
            return SearchFilter.ShouldFragmentPositionBeDisplayed(position);
        }

        public bool ShouldAlertEventBeDisplayed(ITimelineTrackAlertEventData alertEventData)
        {
            // SearchFilter is consulted before the null guard. With the default filter, a null
            // argument gets past it and is caught by Guard.ArgumentNotNull.
            if (!SearchFilter.ShouldAlertEventBeDisplayed(alertEventData))
                return false;

            Guard.ArgumentNotNull(alertEventData, nameof(alertEventData));

            if (alertEventData.SegmentType == SegmentType.WithArchiveRecord ||
                alertEventData.SegmentType == SegmentType.WithoutArchiveRecord ||
                alertEventData.AlertFlag == null)
            {
                Guard.LogAndAssert(alertEventData.AlertFlag == null, "Archive record fragment shouldn't contain flag data.");
                // Unlike SearchFragmentDataFilter, record segments and flagless entries pass here,
                // so SearchFilter alone decides them.
                return true;
            }

            // A bookmark match is enough on its own. Otherwise both bits must be set; for example,
            // an Alarm flag on an operator-created segment needs both AlarmFlag and
            // InitiatedByOperator.
            return isSearchByBookmarkApplicable(UserEventFilter, alertEventData) ||
                   (IsAlertFlagTypeApplicable(UserEventFilter, alertEventData) && IsSegmentTypeApplicable(UserEventFilter, alertEventData.SegmentType));
        }

        public EventFilter UserEventFilter { get; set; }

        public ITrackDataFilter SearchFilter { get; set; }

        public static bool IsSegmentTypeApplicable(EventFilter filter, SegmentType segmentType)
        {
            var applicable = true;
            switch (segmentType)
            {
                case SegmentType.CreatedByOperator:
                    applicable = filter.IsSet(EventFilter.InitiatedByOperator);
                    break;
                case SegmentType.CreatedByVideoDetector:
                case SegmentType.CreatedByExtendedSearch:
                    applicable = filter.IsSet(EventFilter.InitiatedByVideoDetector);
                    break;
                case SegmentType.CreatedByAudioDetector:
                    applicable = filter.IsSet(EventFilter.InitiatedByAudioDetector);
                    break;
                case SegmentType.CreatedBySensor:
                    applicable = filter.IsSet(EventFilter.InitiatedBySensor);
                    break;
                case SegmentType.Bookmark:
                case SegmentType.BookmarkWithProtection:
                    applicable = filter.IsSet(EventFilter.Bookmark);
                    break;
                // Normal archive segments are never shown as events.
                case SegmentType.WithArchiveRecord:
                    applicable = false;
                    break;
                case SegmentType.WithoutArchiveRecord:
                    // Applicable whatever bits are set.
                    applicable = true;
                    break;
                default:
                    Guard.ThrowValueNotSupported(segmentType, nameof(Framework.UI.Contracts.GraphicControls.Timeline.TrackUI.SegmentType));
                    break;
            }

            return applicable;
        }

        public static bool IsAlertFlagTypeApplicable(EventFilter filter, ITimelineTrackAlertEventData alertEventData)
        {
            var applicable = true;
            // Dereferences AlertFlag without a check. Both callers in this code return early when
            // it is null.
            switch (alertEventData.AlertFlag.Type)
            {
                case FlagType.Alarm:
                    applicable = filter.IsSet(EventFilter.AlarmFlag);
                    break;
                case FlagType.Warning:
                    applicable = filter.IsSet(EventFilter.WarningFlag);
                    break;
                case FlagType.False:
                    applicable = filter.IsSet(EventFilter.FalseFlag);
                    break;
                case FlagType.Unclassified:
                    applicable = filter.IsSet(EventFilter.UnclassifiedFlag);
                    break;
                case FlagType.Title:
                    applicable = filter.IsSet(EventFilter.Title);
                    break;
                case FlagType.LPR:
                    applicable = filter.IsSet(EventFilter.LPR);
                    break;
                case FlagType.Face:
                    applicable = filter.IsSet(EventFilter.Face);
                    break;
                case FlagType.Bookmark:
                case FlagType.BookmarkWithProtection:
                    applicable = filter.IsSet(EventFilter.Bookmark);
                    break;
                // The other detector flags have no filter bit and are always shown.
                case FlagType.MqEvent:
                case FlagType.TimeSlice:
                case FlagType.Vehicle:
                case FlagType.Temperature:
                case FlagType.Barcode:
                case FlagType.PAR:
                case FlagType.Tampering:
                case FlagType.Blip:
                    applicable = true;
                    break;
                default:
                    Guard.ThrowValueNotSupported(alertEventData.AlertFlag.Type, nameof(FlagType));
                    break;
            }

            return applicable;
        }

        /// <summary>
        /// An empty bookmark is rejected first. The Bookmark bit then accepts any other bookmark.
        /// Without that bit, the bookmark is shown only if it has an area type other than None for
        /// this camera.
        /// </summary>
        private static bool isSearchByBookmarkApplicable(EventFilter filter, ITimelineTrackAlertEventData alertEventData)
        {
            if (alertEventData.Bookmark.IsEmpty())
                return false;

            if (filter.IsSet(EventFilter.Bookmark))
                return true;

            var area = alertEventData.Bookmark?.GetAreaType(alertEventData.Camera);
            return area != EAreaType.None;
        }
    }
}
