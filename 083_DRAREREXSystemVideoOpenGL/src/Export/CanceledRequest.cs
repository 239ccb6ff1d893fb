/*
 * Records a canceled request's camera adapter, archive, viewport id and time, all fixed at
 * construction, with the time kept in UTC.
 */
using System;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using garvito.ngp.BusinessLayer;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.System.Video.Contracts.Model.Export;
using garvito.ngp.BusinessLayer.Archive;
using DRAREREX.Framework.BaseUtils;

namespace DRAREREX.System.Video.OpenGL.Export
{
    public class CanceledRequest : ICanceledRequest
    {
        public ICameraAdapter CameraAdapter { get; private set; }
		public IArchive Archive { get; private set; }
        public short ViewportId { get; private set; }
        public DateTime RequestTime { get; private set; }

        public CanceledRequest(ICameraAdapter cameraAdapter, IArchive archive, short viewportId, DateTime requestTime)
        {
            // Only the camera adapter is checked; the archive may be null.
            CameraAdapter = Guard.ArgumentNotNull(cameraAdapter, nameof(cameraAdapter));
            Archive = archive;
            ViewportId = viewportId;
            // A local time is converted to UTC and a UTC time is kept as it is; a time of
            // unspecified kind is treated as local.
            RequestTime = requestTime.ToUniversalTime();
        }
    }
}
