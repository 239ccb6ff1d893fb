using System;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.Contracts.SystemEvents.AsyncProcessor;
using DRAREREX.Framework.Utility;

namespace DRAREREX.System.Video.OpenGL.AsyncProcessor
{
    /// <summary>
    /// Request carrying barcode query parameters for one track, time range and camera; all state
    /// lives in the generic base.
    /// </summary>
    public class BarcodeRequest : AbstractQueryRequest<BarcodeQueryParams>, IBarcodeRequest
    {
        public BarcodeRequest(Guid trackId, BarcodeQueryParams query, TimeRange range, ICameraAdapter camera)
            : base(trackId, query, range, camera)
        {
        }

        /// <summary>
        /// The paged searches ask at full precision, as the parts that read them (DefaultPrecision).
        /// </summary>
        public TimeSpan Precision => TimeSpan.Zero;
    }
}
