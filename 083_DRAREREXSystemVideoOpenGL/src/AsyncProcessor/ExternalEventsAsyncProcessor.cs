using System;
using System.Linq;
using System.Threading.Tasks;
using Norvivio.Bl.Events;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.Utility;
using DRAREREX.System.Video.Contracts.Controllers.Archive;
using DRAREREX.System.Video.Contracts.Model.AsyncProcessor;

namespace DRAREREX.System.Video.OpenGL.AsyncProcessor
{
    /// <summary>
    /// Searches the event history for the camera's text (title) events holding the searched text and answers with
    /// the time of each, as a range of ALERT_ARCHIVE_DELAY.
    /// </summary>
    public class ExternalEventsAsyncProcessor : AbstractAsyncProcessor<ExternalEventsRequest>, IExternalEventsAsyncProcessor
    {
        public event EventHandler<ExternalEventsRequestCompletedEventArgs> RequestPartiallyCompleted;

        public void QueryEvents(Guid trackId, string titleText, TitleSearchType titleSearchTyp, ICameraAdapter cameraAdapter, TimeRange range,
            bool force = false)
        {
            AddRequest(new ExternalEventsRequest(trackId, titleText, titleSearchTyp, range, cameraAdapter) { Force = force });
        }

        protected override async Task SendRequestAsync(ExternalEventsRequest request)
        {
            if (request.Cancellation.IsDisposed || SystemEventsHistoryManager == null)
            {
                return;
            }

            var filter = new SearchFilter { Type = EEventType.EtTextEvent, Subjects = { request.Camera.Name } };
            if (!string.IsNullOrEmpty(request.TitleText))
            {
                filter.Texts.Add(request.TitleText);
            }

            try
            {
                var events = await SystemEventsHistoryManager.RequestEventsAsync(request.Camera.Root, request.Range.Begin, request.Range.End,
                    new SearchFilterArray { Filters = { filter } }, request.Cancellation.Token).ConfigureAwait(false);
                var ranges = events.Select(e => new TimeRange(e.EventTime, e.EventTime + Constants.ALERT_ARCHIVE_DELAY)).ToList();
                if (ranges.Count > 0 && !request.Cancellation.IsDisposed)
                {
                    RequestPartiallyCompleted?.Invoke(this, new ExternalEventsRequestCompletedEventArgs(request, ranges));
                }
            }
            catch (Exception e)
            {
                LogError(request.TraceId, e, "QueryEvents failed");
            }
        }
    }
}
