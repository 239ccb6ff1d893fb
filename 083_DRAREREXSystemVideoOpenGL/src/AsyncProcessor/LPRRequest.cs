/*
 * Carries the parameters of one plate-text search and decides which queued requests count as the
 * same search.
 */
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.Utility;
using DRAREREX.System.Video.Contracts.Model.AsyncProcessor;

namespace DRAREREX.System.Video.OpenGL.AsyncProcessor
{
    public class LPRRequest : ILPRRequest
    {
        public int ViewportId { get; private set; }
        public TimeRange Range { get; set; }
        public ICameraAdapter CameraAdapter { get; private set; }
        public global::System.TimeSpan Precision { get; private set; }
        public string LPRText { get; set; }

        public LPRRequest(int viewportId, string lprText, TimeRange range, ICameraAdapter adapter, global::System.TimeSpan precision)
        {
            ViewportId = viewportId;
            Range = range;
            CameraAdapter = adapter;
            LPRText = lprText;
            Precision = precision;
        }

        /// <summary>
        /// Matches only another LPRRequest with the same viewport and the same text, compared
        /// ordinally, with two nulls matching. Range, camera and precision are ignored. Example:
        /// viewport 3 with text ABC matches any viewport 3 ABC request, whatever its range.
        /// </summary>
        public bool Parity(IViewportIdRequest request)
        {
            var semanticRequest = request as LPRRequest;
            return (semanticRequest != null)
                   && (ViewportId == semanticRequest.ViewportId)
                   && LPRText == semanticRequest.LPRText;
        }
    }
}
