/*
 * Pairs an alert with the camera adapter it came from and caches the alert id and its raise time
 * converted to local time. CompareTo orders records by that time, which List.Sort in
 * AlertCollection relies on.
 */
using System;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.BaseUtils;
using garvito.ngp.BusinessLayer;

namespace DRAREREX.System.Video.Controllers.AlertPanel
{
    public class AlertData: IComparable
    {
        public readonly Guid AlertId;

        public AlertData(ICameraAdapter cameraAdapter, IAlert alert)
        {
            CameraAdapter = Guard.ArgumentNotNull(cameraAdapter, "cameraAdapter");
            Alert = Guard.ArgumentNotNull(alert, "alert");

            AlertId = Alert.Id;
            LocalTimeRiseAt = Alert.RaisedAt.ToLocalTime();
        }

        #region Properties

        public DateTime LocalTimeRiseAt { get; private set; }

        public ICameraAdapter CameraAdapter { get; private set; }

        public IAlert Alert { get; private set; }

        #endregion

        public int CompareTo(object obj)
        {
            var alert = obj as AlertData;
            if (alert == null)
            {
                // A null or non-AlertData argument compares as smaller, so it sorts ahead of this
                // record.
                return 1;
            }
            return LocalTimeRiseAt.CompareTo(alert.LocalTimeRiseAt);
        }
    }
}
