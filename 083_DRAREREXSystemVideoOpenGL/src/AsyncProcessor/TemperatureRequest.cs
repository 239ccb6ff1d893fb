using System;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.Contracts.SystemEvents;
using DRAREREX.BusinessLayer.Contracts.SystemEvents.AsyncProcessor;
using DRAREREX.Framework.Utility;

namespace DRAREREX.System.Video.OpenGL.AsyncProcessor
{
    /// <summary>
    /// Carries temperature query parameters to the base request with no extra state, so camera,
    /// track and time range handling all stay in the base class.
    /// </summary>
    public class TemperatureRequest : AbstractQueryRequest<TemperatureQueryParams>, ITemperatureRequest
    {
        public TemperatureRequest(Guid trackId, TemperatureQueryParams query, TimeRange range, ICameraAdapter camera) : base(trackId, query, range, camera)
        {
        }

        /// <summary>
        /// The paged searches ask at full precision, as the parts that read them (DefaultPrecision).
        /// </summary>
        public TimeSpan Precision => TimeSpan.Zero;

        public ValueRange<int> TemperatureSpan => Query.Span;
    }
}
