/*
 * Searches the event history in the background for plateRecognized detector events that match a
 * text, and hands them to UI subscribers. QueryLPR wraps its arguments in an LPRRequest and queues
 * it through the base class. SendRequest then starts a task that queries one camera's history over
 * the request range and collects the results while the request is still registered. The task
 * raises RequestPartiallyCompleted once through MarshalRequestResultToUI, after which
 * FinishRequest is chained.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.Model.SystemEvents;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.Utility;
using DRAREREX.System.Video.Contracts.Model.AsyncProcessor;
using garvito.ngp.BusinessLayer;
using System.Collections.Generic;
using DRAREREX.System.Video.OpenGL.TrackData;
using DRAREREX.BusinessLayer.Model;

namespace DRAREREX.System.Video.OpenGL.AsyncProcessor
{
    public class LPRAsyncProcessor: AbstractAsyncProcessor<ILPRRequest>, ILPRAsyncProcessor
    {
        private const int MAX_PORTION_SIZE = 300;
        public event EventHandler<LPRRequestCompletedEventArgs> RequestPartiallyCompleted;

        public void QueryLPR(int viewportId, string lprText, ICameraAdapter cameraAdapter, TimeRange range, TimeSpan precision)
        {
            ILPRRequest request = new LPRRequest(viewportId, lprText, range, cameraAdapter, precision);
            AddRequest(request);
        }

        protected override void SendRequest(ILPRRequest request)
        {
            // A camera adapter with no Camera returns before the base call, so no query task is
            // started for it.
            if (request.CameraAdapter.Camera == null) return;

            base.SendRequest(request);

            Log.Debug("[QueryDetectorTriggeringAsyncProcessor]: SendRequest - Call QueryDetectorEvents for Camera<{0}> - range raised {1}",
                                    request.CameraAdapter.Camera.Name, request.Range);            

            // Exceptions from the task go to Guard.RegisterException, and FinishRequest is chained
            // after the exception logging.
            CallHelper.AddTaskExceptionLogging(Task.Factory.StartNew(() =>
                {
                    // The query is lazy and runs only when enumerated. Cast throws
                    // InvalidCastException at that point if an element is not a
                    // DetectorSystemEvent, and the exception ends up in the task.
                    IEnumerable<DetectorEventArgs> detectorEventArgsEnumerable =
                        new LprSystemEventsHistory(request.CameraAdapter.Host,
                                                                      request.Range.Begin,
                                                                      request.Range.End,
                                                                      getSearchFilters(request),
                                                                      request.LPRText).Cast<DetectorSystemEvent>().Select(e => e.Details);
                    obtainAndProcessResults(request, detectorEventArgsEnumerable);
                }, CancellationToken.None, TaskCreationOptions.PreferFairness, TaskScheduler.Default), task =>
                    Guard.RegisterException(task.Exception, "[QueryDetectorTriggeringAsyncProcessor]: Exception trying call QueryDetectorEvents")).ContinueWith(_ => FinishRequest(request));
        }

        /// <summary>
        /// Builds a single filter limited to Detector events, with the camera adapter's name as
        /// subject and plateRecognized as value. The search text is passed to the history query
        /// separately.
        /// </summary>
        private IEnumerable<garvito.ngp.BusinessLayer.SearchFilter> getSearchFilters(ILPRRequest request)
        {
            List<garvito.ngp.BusinessLayer.SearchFilter> searchFilter = new List<garvito.ngp.BusinessLayer.SearchFilter>();
            searchFilter.Add(new garvito.ngp.BusinessLayer.SearchFilter
                                 {
                                     type = EEventType.Detector.ToString(),
                                     subjects = new[]
                                                    {
                                                        request.CameraAdapter.Name
                                                    },
                                                    values = new []
                                                                 {
                                                                     "plateRecognized"
                                                                 }
                                 });
            return searchFilter;
        }

        /// <summary>
        /// Enumerating here runs the query. If IsRequestExist reports the request gone at any
        /// result, the method returns without raising the event. An empty result set still raises
        /// the event with an empty list.
        /// </summary>
        private void obtainAndProcessResults(ILPRRequest request, IEnumerable<DetectorEventArgs> results)
        {
            IList<DetectorEventArgs> augmentedResults = new List<DetectorEventArgs>();
            foreach (DetectorEventArgs result in results)
            {
                if (!IsRequestExist(request))
                {
                    Log.Debug("[QueryDetectorTriggeringAsyncProcessor]: obtainAndProcessResults - request was terminated.");
                    return;
                }
                augmentedResults.Add(result);
            }
            onRequestPartiallyCompleted(request, augmentedResults);
        }

        private void onRequestPartiallyCompleted(ILPRRequest request, IList<DetectorEventArgs> data)
        {
            // Reads the handler once, so an unsubscribe on another thread cannot null it between
            // the check and the call.
            var handler = RequestPartiallyCompleted;
            if (handler != null) MarshalRequestResultToUI(handler, this, new LPRRequestCompletedEventArgs(request, data));
        }
    }
}
