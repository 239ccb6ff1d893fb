using System;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.Contracts.SystemEvents.AsyncProcessor;
using DRAREREX.Framework.Utility;

namespace DRAREREX.System.Video.OpenGL.AsyncProcessor
{
    /// <summary>
    /// Request carrying face query parameters for one track, time range and camera; all state lives
    /// in the base.
    /// </summary>
    public class FaceRequest : AbstractQueryRequest<FaceQueryParams>, IFaceRequest
    {
        public FaceRequest(Guid trackId, FaceQueryParams query, TimeRange range, ICameraAdapter camera)
            : base(trackId, query, range, camera)
        {
        }

        /// <summary>
        /// The paged searches ask at full precision, as the parts that read them (DefaultPrecision).
        /// </summary>
        public TimeSpan Precision => TimeSpan.Zero;
    }
}
