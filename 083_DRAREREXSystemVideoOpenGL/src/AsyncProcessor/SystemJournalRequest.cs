/*
 * Carries one system-journal query: the viewport it is for, the camera, the time range and whether
 * it is the first request. Parity treats two requests as the same job when both are
 * SystemJournalRequest instances with equal ViewportId.
 */
using System;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.System.Video.Contracts.Model.AsyncProcessor;
using DRAREREX.Framework.Utility;

namespace DRAREREX.System.Video.OpenGL.AsyncProcessor
{
    public class SystemJournalRequest : ISystemJournalRequest
    {
        #region Properties

        public int ViewportId { get; private set; }

        /// <summary>
        /// Settable because the processor replaces the caller's range with the narrowed one after
        /// construction.
        /// </summary>
        public TimeRange Range { get; set; }

        public ICameraAdapter CameraAdapter { get; private set; }

        /// <summary>
        /// Always false for journal requests.
        /// </summary>
        public bool UpdateByTime { get { return false; } }

        public bool IsFirstRequest { get; private set; }

        #endregion

        #region Construction

        public SystemJournalRequest(int viewportId, TimeRange range, ICameraAdapter adapter, bool isFirstRequest)
        {
            ViewportId = viewportId;
            Range = range;
            CameraAdapter = adapter;
            IsFirstRequest = isFirstRequest;
        }

        #endregion

        #region IAsyncProcessorRequest implementation

        /// <summary>
        /// Range, camera and IsFirstRequest are ignored. Any other request type, or null, never
        /// matches.
        /// </summary>
        public bool Parity(IViewportIdRequest request)
        {
            var systemJournalRequest = request as SystemJournalRequest;
            return systemJournalRequest != null && ViewportId == systemJournalRequest.ViewportId;
        }

        #endregion
    }
}
