/*
 * Read-only data for one detected object: ids, a timestamp, four edge coordinates as doubles, a
 * type, a string id and a temperature. Clone copies it.
 */
using DRAREREX.BusinessLayer.Contracts.DetectorEventDetails;
using DRAREREX.BusinessLayer.Contracts.MediaSource;
using System;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame
{
    public interface IVmdaObjectInfo
    {
        int ObjectId { get; }
        /// <summary>
        /// Nullable, unlike ObjectId, so an object may carry no value here.
        /// </summary>
        int? UniqueVmdaObjectId { get; }
        int NgpViewportId { get; }
        DateTime Timestamp { get; }

        double Left { get; }
        double Right { get; }
        double Top { get; }
        double Bottom { get; }

        VmdaObjectType ObjectType { get; }
        string UniqueId { get; }
        Temperature ObjectTemperature { get; }

        IVmdaObjectInfo Clone();
    }
}
