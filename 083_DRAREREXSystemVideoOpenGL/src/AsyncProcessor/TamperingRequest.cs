/*
 * Bundles a tampering query with its time range, track id and camera by passing all four to the
 * shared query-request base; nothing else is added.
 */
using System;
using DRAREREX.BusinessLayer.Contracts.SystemEvents;
using DRAREREX.BusinessLayer.Contracts.SystemEvents.AsyncProcessor;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.Utility;

namespace DRAREREX.System.Video.OpenGL.AsyncProcessor
{
    public class TamperingRequest : AbstractQueryRequest<TamperingQueryParams>, ITamperingRequest
    {
        public TamperingRequest(Guid trackId, TamperingQueryParams query, TimeRange range, ICameraAdapter camera)
            : base(trackId, query, range, camera)
        {
        }
    }
}
