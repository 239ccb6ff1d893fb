/*
 * Carries a vehicle query with its time range, track id and camera through the shared request
 * base, and exposes a zero precision and LPR fields read straight from the query.
 */
using System;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.Contracts.SystemEvents;
using DRAREREX.BusinessLayer.Contracts.SystemEvents.AsyncProcessor;
using DRAREREX.Framework.Utility;

namespace DRAREREX.System.Video.OpenGL.AsyncProcessor
{
    public class VehicleRequest : AbstractQueryRequest<VehicleQueryParams>, IVehicleRequest
    {
        public VehicleRequest(Guid trackId, VehicleQueryParams query, TimeRange range, ICameraAdapter camera)
            : base(trackId, query, range, camera)
        {
        }

        /// <summary>
        /// The paged searches ask at full precision, as the parts that read them (DefaultPrecision).
        /// </summary>
        public TimeSpan Precision => TimeSpan.Zero;

        /// <summary>
        /// These three properties hold no state of their own; each access reads the matching member
        /// of Query.
        /// </summary>
        public bool IsLPR => Query.IsLPR;

        public string LPRText => Query.VehicleNumber;

        public string DetectorTypeName => Query.DetectorTypeName;
    }
}
