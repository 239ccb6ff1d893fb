/*
 * Keeps a timeline track's alert layer filled by querying an async processor for alerts over time
 * ranges and storing the answers as alert event fragments on the track. The constructor subscribes
 * to the processor's partial-result events for alerts and for comments, and Dispose unsubscribes
 * them. Each result for this track either becomes an empty fragment for its range or is converted:
 * alerts become event data whose segment type comes from the reason mask, with a severity flag for
 * closed alerts, while comments are handed on as bookmarks. Changing the query text cancels
 * outstanding requests and clears stored fragments before later requests use the new text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Norvivio.Bl.Bookmarks;
using Bookmark = Norvivio.Bl.Bookmarks.Bookmark;
using Norvivio.Bl.Events;
using DRAREREX.BusinessLayer.Contracts.Domain;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.Contracts.SystemEvents.AsyncProcessor;
using DRAREREX.BusinessLayer.Utility;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.Archive.Data;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Timeline.TrackUI;
using DRAREREX.Framework.Utility;
using DRAREREX.System.Video.Contracts.Model.AsyncProcessor;
using DRAREREX.System.Video.Contracts.Model.TrackData;
using DRAREREX.System.Video.OpenGL.TrackData.Data;
using DRAREREX.System.Video.OpenGL.TrackData.Fragment;

namespace DRAREREX.System.Video.OpenGL.Archive.UncompletedCommand.TrackDataUpdater
{
    public class TrackDataUpdaterAlertPart : TrackDataUpdaterPartBase<IQueryReactedAlertsAsyncProcessor>
    {
        #region Private fields

        /// <summary>
        /// Query text sent with every alert request; it changes only through SetQuery.
        /// </summary>
        private string _query;

        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="TrackDataUpdaterAlertPart"/> class.
        /// </summary>
        /// <param name="track">The track.</param>
        /// <param name="processor">Async Processor to use.</param>
        public TrackDataUpdaterAlertPart(ITrack track, IQueryReactedAlertsAsyncProcessor processor)
            : base(track, processor)
        {
            // The handlers filter by track id, so results for requests belonging to another track
            // are ignored.
            Processor.RequestAlertPartiallyCompleted += queryReactedAlertsAsyncProcessor_RequestAlertPartiallyCompleted;
            Processor.RequestCommentPartiallyCompleted += queryReactedAlertsAsyncProcessor_RequestCommentPartiallyCompleted;
        }

        /// <summary>
        /// Releases resources used by the <see cref="TrackDataUpdaterAlertPart"/>.
        /// </summary>
        public override void Dispose()
        {
            // Repeated Dispose calls return here, so the handlers are removed and the base
            // disposed only once.
            if (IsDisposed)
                return;

            Processor.RequestAlertPartiallyCompleted -= queryReactedAlertsAsyncProcessor_RequestAlertPartiallyCompleted;
            Processor.RequestCommentPartiallyCompleted -= queryReactedAlertsAsyncProcessor_RequestCommentPartiallyCompleted;

            base.Dispose();
        }

        /// <summary>
        /// Set query and resets internal TrackUpdaterPart state.
        /// </summary>
        public void SetQuery(string query)
        {
            // Setting the same text again keeps existing fragments and pending requests intact.
            if (_query == query)
                return;

            // Cancelling first also clears the alert fragments, so ranges loaded under the old
            // query are not kept alongside results for the new one.
            CancelAllRequestsForViewportId();
            _query = query;
        }

        /// <summary>
        /// Request Alert analytics data.
        /// </summary>
        protected override void SendTrackDataRequest(TimeRange rangeToRequest, int limit, bool force)
        {
            // The request carries the track id, which the completion handlers compare against to
            // accept only this track's results.
            Processor.QueryAlertsAsync(Track.Id, Track.Camera, rangeToRequest, _query, force);
        }

        /// <summary>
        /// Cancel request in progress.
        /// </summary>
        public override void CancelAllRequestsForViewportId()
        {
            base.CancelAllRequestsForViewportId();
            // After the base cancellation, fragments already stored for the track are dropped as
            // well.
            Track.AlertEventFragments.Clear();
        }

        /// <summary>
        /// Determines whether the specified trackParams is supported.
        /// </summary>
        /// <param name="trackParams">The track parameters.</param>
        /// <returns></returns>
        public override bool IsSupported(ITrackParams trackParams)
        {
            return trackParams.HasAlerts;
        }

        #region Events handlers

        private void queryReactedAlertsAsyncProcessor_RequestAlertPartiallyCompleted(object sender, KeyValueDataEventArgs<IQueryReactedAlertsRequest, IEnumerable<IAlert>> e)
        {
            // True means the event was ignored or its empty result was already recorded, so there
            // is nothing left to add.
            if (processRequestCompleted(e))
                return;

            addUpdatedAlertsToCache(e.Value, e.Key.Range);
        }

        private void queryReactedAlertsAsyncProcessor_RequestCommentPartiallyCompleted(object sender, KeyValueDataEventArgs<IQueryReactedAlertsRequest, IEnumerable<Bookmark>> e)
        {
            if (processRequestCompleted(e))
                return;

            // The comments are materialised into an array before being added for the request's
            // range.
            AddBookmarks(e.Value.ToArray(), e.Key.Range);
        }

        #endregion

        #region Private methods

        private bool processRequestCompleted<T>(KeyValueDataEventArgs<IQueryReactedAlertsRequest, IEnumerable<T>> e) where T : class
        {
            // Results arriving after disposal or for another track are discarded without touching
            // the track.
            if (IsDisposed || e.Key.TrackId != Track.Id)
                return true;

            // A null or empty result still records an empty fragment covering the requested range,
            // so that range is stored as holding no alerts.
            if (e.Value == null || !e.Value.GetEnumerator().MoveNext())
            {
                addFragment(e.Key.Range, Enumerable.Empty<ITimelineTrackAlertEventData>());
                return true;
            }

            return false;
        }

        private void addUpdatedAlertsToCache(IEnumerable<IAlert> updatedAlertList, TimeRange alertsRange)
        {
            // The camera's display id with name is read once and reused as the tooltip title for
            // every alert in the batch.
            string tooltipTitle = ((IFriendlyNamedComponent)Track.Camera).DisplayIdWithName;
            // Conversion yields null for an alert whose reason is not recognised or whose
            // conversion raised an exception, and those entries are filtered out, so one bad alert
            // does not discard the rest.
            List<ITimelineTrackAlertEventData> segmentList = updatedAlertList
                .Select(alert => convertAlertToTrackAlertEventData(tooltipTitle, Track.Camera, alert))
                .Where(trackAlertEventData => trackAlertEventData != null)
                .ToList();

            addFragment(alertsRange, segmentList);
        }

        private void addFragment(TimeRange range, IEnumerable<ITimelineTrackAlertEventData> content)
        {
            // The fragment spans the whole requested range regardless of how many alerts it holds.
            var alertEventsFragment = new AlertEventsFragment(range, content);
            Track.AlertEventFragments.AddFragment(alertEventsFragment, DefaultPrecision);

            OnFragmentDownloaded(range, AlertTrackParams);
        }

        private ITimelineTrackAlertEventData convertAlertToTrackAlertEventData(string tooltipTitle, ICameraAdapter cameraAdapter, IAlert alert)
        {
            try
            {
                SegmentType trackSegmentType;
                // An alert with an unrecognised reason yields false here and falls through to the
                // null return.
                if (tryGetTrackSegmentType(alert, out trackSegmentType))
                {
                    ITimelineTrackFlagData flagData = null;
                    // Only closed alerts get a flag; open alerts are shown as segments without
                    // one.
                    if (alert.Closed)
                    {
                        // Alarm is the starting value; each handled severity assigns its own type,
                        // with Notice and Unclassified sharing one.
                        var flagType = FlagType.Alarm;
                        switch (alert.State.Severity)
                        {
                            case AlertState.Types.ESeverity.SvAlarm:
                                flagType = FlagType.Alarm;
                                break;
                            case AlertState.Types.ESeverity.SvWarning:
                                flagType = FlagType.Warning;
                                break;
                            case AlertState.Types.ESeverity.SvFalse:
                                flagType = FlagType.False;
                                break;
                            case AlertState.Types.ESeverity.SvNotice:
                            case AlertState.Types.ESeverity.SvUnclassified:
                                flagType = FlagType.Unclassified;
                                break;
                            default:
                                // Any exception raised while converting, including one from here,
                                // is caught below, and the alert is skipped.
                                Guard.ThrowValueNotSupported(alert.State.Severity, "Severity");
                                break;
                        }

                        // The flag sits at the detector time, which is also the start of the
                        // segment built below.
                        DateTime startFlagTime = alert.GetDetectorTime();
                        var text = AlertTooltip.GetAlertTooltipText(alert, alert.DetectorEvent, cameraAdapter);
                        flagData = new TrackFlagData(cameraAdapter, flagType, startFlagTime, alert.Id, tooltipTitle, text, alert.UserComment) {Alert = alert};
                    }
                    
                    // An open alert's segment has no end: for example, an alert detected at 10:00
                    // and still open spans 10:00 to DateTime.MaxValue, while one classified at
                    // 10:05 spans 10:00 to 10:05.
                    DateTime stopDetectorTime = !alert.Closed ? DateTime.MaxValue : alert.ClassifiedAt;
                    return new TrackAlertEventData(cameraAdapter, alert.State.State, alert.Id, new TimeRange(alert.GetDetectorTime(), stopDetectorTime), trackSegmentType, flagData, null);
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Exception trying process alert collection.");
            }

            return null;
        }

        private bool tryGetTrackSegmentType(IAlert alert, out SegmentType segmentType)
        {
            // The out parameter must be assigned before any return, so a default is set here even
            // for the false path.
            segmentType = SegmentType.CreatedByOperator;

            // An operator's alert takes precedence: an alert whose mask has both the user and the
            // rule bits is shown as the operator's.
            if (alert.CheckReasonMask(AlertReasonMask.UserAlert))
            {
                segmentType = SegmentType.CreatedByOperator;
                return true;
            }

            if (alert.CheckReasonMask(AlertReasonMask.RuleAlert))
            {
                // Rule alerts default to the video-detector type unless the origin check below
                // picks the sensor type.
                segmentType = SegmentType.CreatedByVideoDetector;
                // Origin comparison is case-insensitive substring matching, so any origin
                // containing the text in any case counts as a ray (sensor) intrusion.
                if (alert.DetectorEvent != null && alert.DetectorEvent.Origin.ToLower().Contains("Ray".ToLower()))
                    segmentType = SegmentType.CreatedBySensor;

                return true;
            }

            // Alerts with none of the recognised reason bits are logged and skipped rather than
            // shown with the default operator type (a macro alert among them).
            Log.Error(string.Format("Unknown alert reason - '{0}'", alert.ReasonMask));
            return false;
        }

        #endregion
    }
}
