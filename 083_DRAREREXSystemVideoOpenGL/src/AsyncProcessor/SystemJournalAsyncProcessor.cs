/*
 * Finds the time gaps in a camera's video stream by reading the system journal, and reports them
 * through RequestPartiallyCompleted. QuerySystemJournalEvents builds a request, narrows its range
 * and queues it. The base class then calls SendRequest, which runs the query on a pool thread.
 * That thread reads the journal in portions and pairs "lost" and "restored" messages into ranges,
 * then raises the event once. It raises the event a second time when an open gap's start is found
 * in the three days before the range. FinishRequest always ends the request, whether it succeeded
 * or failed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.System.Video.Contracts.Model.AsyncProcessor;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.Logging;
using garvito.ngp.BusinessLayer;

namespace DRAREREX.System.Video.OpenGL.AsyncProcessor
{
    public class SystemJournalAsyncProcessor : AbstractAsyncProcessor<ISystemJournalRequest>, ISystemJournalAsyncProcessor
    {
        /// <summary>
        /// Explicit backing delegate for the event, so the raise path can take a local copy of it
        /// before invoking.
        /// </summary>
        private EventHandler<SystemJournalRequestCompletedEventArgs> _requestPartiallyCompleted;

        #region Properties

        public ISystemMessageService MessageService { get; private set; }

        #endregion

        public SystemJournalAsyncProcessor(ISystemMessageService messageService)
        {
            MessageService = Guard.ArgumentNotNull(messageService, "messageService");
        }

        public event EventHandler<SystemJournalRequestCompletedEventArgs> RequestPartiallyCompleted
        {
            add { _requestPartiallyCompleted += value; }
            remove { _requestPartiallyCompleted -= value; }
        }

        /// <summary>
        /// The request is built with the caller's range first because GetOptimizedRequestRange
        /// takes the request as input. Its result then replaces the range.
        /// </summary>
        public void QuerySystemJournalEvents(short viewportId, ICameraAdapter cameraAdapter, TimeRange range, bool isFirstRequest)
        {
            ISystemJournalRequest request = new SystemJournalRequest(viewportId, range, cameraAdapter, isFirstRequest);

            range = GetOptimizedRequestRange(request, range);
            // A range of one second or less is dropped without queuing anything, so no event is
            // raised for it. For example, 10:00:00 to 10:00:01 returns here.
            if (range.Span.TotalSeconds <= 1)
            {
                return;
            }

            request.Range = range;

            AddRequest(request, false);
        }

        protected override void SendRequest(ISystemJournalRequest request)
        {
            base.SendRequest(request);

            // BeginInvoke on a delegate runs the query on a thread-pool thread, so SendRequest
            // returns at once and the journal read never blocks the caller.
            var action = new QuerySystemJournalDelegate(querySystemJournalDelegate);
            action.BeginInvoke(request, null, null);
        }

        private void querySystemJournalDelegate(ISystemJournalRequest request)
        {
            try
            {
                SystemMessageFilter filter = getSystemMessageFilter(request.Range);

                // The enumerator is disposed even if reading or processing throws.
                using (ISystemMessageEnumerator enumerator = MessageService.GetMessageEnumerator(filter, 300))
                {
                    obtainAndProcessResults(request, enumerator, request.Range);
                }
            }
            catch (Exception ex)
            {
                // Exceptions are logged rather than rethrown, because nothing on the pool thread
                // could catch them.
                Guard.RegisterException(ex, "[SystemJournalAsyncProcessor]: Exception trying receive system journal");
            }
            finally
            {
                // In the finally block, so the base class is told the request ended on success, on
                // failure, and on the early return when the request was cancelled.
                FinishRequest(request);
            }
        }

        /// <summary>
        /// Walks every portion from the enumerator and keeps only messages about this camera's
        /// device. A restored message records its local time as the pending end. A later lost
        /// message turns that pending end into a range from the lost time to the restored time,
        /// then clears it.
        /// </summary>
        private void obtainAndProcessResults(ISystemJournalRequest request, ISystemMessageEnumerator enumerator, TimeRange range)
        {
            Log.Debug("[SystemJournalAsyncProcessor]: Start load range {0}", range);
            var result = new List<TimeRange>();

            // DateTime.MinValue means "no restored message waiting for its lost message".
            DateTime lastPart = DateTime.MinValue;

            IEnumerable<ISystemMessage> messages = enumerator.GetNextPortion();
            // The loop ends when a portion is null or empty.
            while (messages != null && messages.Count() > 0)
            {
                foreach (ISystemMessage message in messages)
                {
                    // Checked for each message, so a request cancelled mid-read stops at once. The
                    // return then skips both event raises.
                    if (!IsRequestExist(request))
                    {
                        return;
                    }

                    if (isMessageCorrect(message, request.CameraAdapter.Camera))
                    {
                        if (isSignalRestored(message))
                        {
                            Log.Info("[SystemJournalAsyncProcessor]: Found IpDeviceVideoStreamRestored {0}", message.Date.ToLocalTime());
                            lastPart = message.Date.ToLocalTime();
                        }
                        else if (isSignalLost(message))
                        {
                            Log.Info("[SystemJournalAsyncProcessor]: Found IpDeviceVideoStreamBroken {0}", message.Date.ToLocalTime());
                            // A lost message with no pending restored time adds nothing. For
                            // example, restored at 12:00 followed by lost at 11:30 yields
                            // 11:30–12:00. A second lost at 11:00 is then ignored.
                            if (lastPart != DateTime.MinValue)
                            {
                                result.Add(new TimeRange(message.Date.ToLocalTime(), lastPart));
                                lastPart = DateTime.MinValue;
                            }
                        }
                    }
                }

                messages = enumerator.GetNextPortion();
            }

            // Gaps are sorted with TimeRangeComparer before being reported, so subscribers receive
            // them in that order.
            result.Sort(new TimeRangeComparer());

            onRequestPartiallyCompleted(request, result, request.Range);

            // A leftover restored time means the stream was already down at the start of the
            // range. The three days before range.Begin are searched for the loss that opened that
            // gap.
            if (lastPart != DateTime.MinValue)
            {
                // For example, with range.Begin at 2 p.m. and a stream that broke at 9 a.m. and
                // was restored at 3 p.m., the search finds 9 a.m. The added gap is 9 a.m.–3 p.m.,
                // and the event reports a range widened to start at 9 a.m.
                DateTime tmp = foundSignalLostInPast(new TimeRange(range.Begin.AddDays(-3), range.Begin), request);
                if (tmp != DateTime.MinValue)
                {
                    Log.Info("[SystemJournalAsyncProcessor]: Add part message {0}, {1}", tmp, lastPart);
                    result.Add(new TimeRange(tmp, lastPart));
                    result.Sort(new TimeRangeComparer());
                    onRequestPartiallyCompleted(request, result, new TimeRange(tmp, range.End));
                }
            }
        }

        /// <summary>
        /// Returns the time of the first matching message if it is a loss. Returns MinValue if the
        /// first matching message is a restore, if the request was cancelled, or if nothing
        /// matches.
        /// </summary>
        private DateTime foundSignalLostInPast(TimeRange timeRange, ISystemJournalRequest request)
        {
            SystemMessageFilter filter = getSystemMessageFilter(timeRange);

            using (ISystemMessageEnumerator enumerator = MessageService.GetMessageEnumerator(filter, 300))
            {
                IEnumerable<ISystemMessage> messages = enumerator.GetNextPortion();
                while (messages != null && messages.Count() > 0)
                {
                    foreach (ISystemMessage message in messages)
                    {
                        if (!IsRequestExist(request))
                        {
                            return DateTime.MinValue;
                        }

                        if (isMessageCorrect(message, request.CameraAdapter.Camera))
                        {
                            // A restore met before any loss means the gap being searched for did
                            // not start inside this window.
                            if (isSignalRestored(message))
                            {
                                Log.Info("[SystemJournalAsyncProcessor]: Found end in past {0}", message.Date.ToLocalTime());
                                return DateTime.MinValue;
                            }
                            if (isSignalLost(message))
                            {
                                Log.Info("[SystemJournalAsyncProcessor]: Found start in past {0}", message.Date.ToLocalTime());
                                return message.Date.ToLocalTime();
                            }
                        }
                    }

                    messages = enumerator.GetNextPortion();
                }
            }

            return DateTime.MinValue;
        }

        /// <summary>
        /// Dates are converted to UTC for the filter. Only the two loss and two restore event types
        /// are requested, so no other journal messages reach the pairing logic.
        /// </summary>
        private static SystemMessageFilter getSystemMessageFilter(TimeRange timeRange)
        {
            return new SystemMessageFilter
                       {
                           #region Filtering by praperties of message

                           BeginDate = timeRange.Begin.ToUniversalTime(),
                           EndDate = timeRange.End.ToUniversalTime(),
                           SystemEventTypes = new List<SystemEventType>
                                                  {
                                                      SystemEventType.IpDeviceVideoStreamBroken,
                                                      SystemEventType.VideoStreamCorrupted,
                                                      SystemEventType.IpDeviceRestored,
                                                      SystemEventType.IpDeviceVideoStreamRestored,
                                                  },

                           #endregion
                       };
        }

        /// <summary>
        /// A message belongs to the camera only if one of its TargetDevice parameters equals the
        /// name of the camera's IP device exactly. Messages without that parameter are skipped.
        /// </summary>
        private bool isMessageCorrect(ISystemMessage message, ICamera camera)
        {
            foreach (KeyValuePair<SystemEventParameterType, string> pair in message.EventParameters)
            {
                if (pair.Key == SystemEventParameterType.TargetDevice && pair.Value == camera.IpDevice.Name)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Both event types are treated as the start of a gap.
        /// </summary>
        private static bool isSignalLost(ISystemMessage message)
        {
            return message.EventType == SystemEventType.IpDeviceVideoStreamBroken ||
                    message.EventType == SystemEventType.VideoStreamCorrupted;
        }

        /// <summary>
        /// Either kind of restore ends a gap.
        /// </summary>
        private static bool isSignalRestored(ISystemMessage message)
        {
            return message.EventType == SystemEventType.IpDeviceVideoStreamRestored ||
                    message.EventType == SystemEventType.IpDeviceRestored;
        }

        private void onRequestPartiallyCompleted(ISystemJournalRequest request, IList<TimeRange> data, TimeRange realRange)
        {
            // Copying the delegate to a local prevents a handler removed between the null check
            // and the call from causing a null dereference.
            EventHandler<SystemJournalRequestCompletedEventArgs> requestCompletedFunc = _requestPartiallyCompleted;
            if (requestCompletedFunc != null)
            {
                MarshalRequestResultToUI(requestCompletedFunc, this, new SystemJournalRequestCompletedEventArgs(request, data, realRange));
            }
        }

        private delegate void QuerySystemJournalDelegate(ISystemJournalRequest request);
    }
}
